/*
 * Describes an attachable item of the Ability usage type, bound to an IAPIdentifier. The protected
 * parameterless constructor leaves the base defaults unset.
 */
using Evolution.IndianHunter.Types;

namespace Evolution.Components.Character.Abilities
{
    public class CharacterAbilityInfo : ItemInfo
    {
        public IAPIdentifier IAPIdentifier
        {
            get;
            private set;
        }

        public CharacterAbilityInfo(uint id, IAPIdentifier theIAPIdentifier)
            : base(id)
        {
            IAPIdentifier = theIAPIdentifier;
            this.UsageType = UsageType.Ability;
            this.IsAttachable = true;
        }

        protected CharacterAbilityInfo()
            : base()
        {
        }
    }
}
