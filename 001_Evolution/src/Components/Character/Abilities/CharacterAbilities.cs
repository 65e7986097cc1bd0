/*
 * Describes an attachable item whose usage type is ability, carrying a list of ability entries
 * that callers look up by store identifier. ContainsAbility and GetAbility run the same linear
 * search, taking the first entry whose identifier matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evolution.IndianHunter.Types;

namespace Evolution.Components.Character.Abilities
{
    public class CharacterAbilities : ItemInfo
    {
        #region Constructors & Overrides
        public CharacterAbilities(UInt32 id)
            : base(id)
        {
            UsageType = Character.UsageType.Ability;
            IsAttachable = true;
        }

        /// <summary>
        /// The parameterless constructor leaves UsageType and IsAttachable as the base type sets
        /// them; only the id constructor marks the item as an attachable ability.
        /// </summary>
        protected CharacterAbilities()
        {
        }

        #endregion
        #region Properties
        /// <summary>
        /// Hands out the list field itself, so entries callers add or remove change this object.
        /// </summary>
        public IList<CharacterAbilityInfo> Abilities
        {
            get { return abilities; }
        }

        public Int32 NumberOfAbilities
        {
            get { return abilities.Count; }
        }

        #endregion
        #region Members

        private IList<CharacterAbilityInfo> abilities = new List<CharacterAbilityInfo>();

        #endregion

        public bool ContainsAbility(IAPIdentifier iapIdentifier)
        {
            CharacterAbilityInfo item = abilities.FirstOrDefault(ability => ability.IAPIdentifier == iapIdentifier);

            return item != null;
        }

        /// <summary>
        /// Returns null when no entry matches; with duplicate identifiers only the first in list
        /// order is found.
        /// </summary>
        public CharacterAbilityInfo GetAbility(IAPIdentifier iapIdentifier)
        {
            CharacterAbilityInfo item = abilities.FirstOrDefault(ability => ability.IAPIdentifier == iapIdentifier);

            return item;
        }

    }
}
