/*
 * Builds a character's ability list from the upgrades the game state reports as available. Every
 * public call first resolves the CharacterAbilities item in the character sheet's "ABILITIES"
 * slot, creating and attaching one when the slot is empty. SynchronizeCharacterAbilities clears
 * that list and then adds each available identifier through AddAbilityToCharacter, which skips
 * duplicates.
 */
using UnityEngine;
using Evolution;
using Evolution.Components;
using Evolution.Components.Character;
using Evolution.IAP;
using Evolution.Components.Character.Abilities;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter
{
	public static class AbilityManager
	{

		private static CharacterAbilities _GetCurrentCharacterAbilities(CharacterBase cb)
		{
			// Stays null when the character, its sheet or the "ABILITIES" slot is missing, or when
			// the slot holds an item that is not a CharacterAbilities.
			CharacterAbilities theAbilities = null;
			
			if (cb != null && cb.Sheet != null)
			{
				CharacterSheetSlot theAbilitiesSlot = cb.Sheet["ABILITIES"];
				
				if (theAbilitiesSlot != null)
				{
					if (theAbilitiesSlot.Item == null)
					{
						CharacterAbilities theNewAbilities = new CharacterAbilities(13666);
						// Attaching the new item to the slot lets later calls find it there rather
						// than create another.
						cb.Sheet.AttachItem(theNewAbilities, theAbilitiesSlot);
					}
					
					theAbilities = theAbilitiesSlot.Item as CharacterAbilities;
				}
			}
			
			return theAbilities;
		}

		public static void SynchronizeCharacterAbilities(CharacterBase cb)
		{
			CharacterAbilities theAbilities = AbilityManager._GetCurrentCharacterAbilities(cb);

			if(theAbilities != null)
			{
				theAbilities.Abilities.Clear();
			}

            // Walks identifier values 1 to 58 by casting the loop index. If no ability list could
            // be resolved, the loop still runs but each add does nothing.
            for(int i = 1; i < 59; i++)
			{
                bool abilityAvailable = StateManager.IsUpgradeAvailable((IAPIdentifier)i);
                if (abilityAvailable)
				{
					AddAbilityToCharacter(cb, (IAPIdentifier)i);
				}
			}
        }

        public static void AddAbilityToCharacter(CharacterBase cb, IAPIdentifier identifier)
        {
            CharacterAbilities theAbilities = AbilityManager._GetCurrentCharacterAbilities(cb);

            if (theAbilities != null)
            {
                if (!theAbilities.ContainsAbility(identifier))
                {
                    // The identifier's numeric value doubles as the ability id.
                    CharacterAbilityInfo abilityInformation = new CharacterAbilityInfo((uint)identifier, identifier);
                    theAbilities.Abilities.Add(abilityInformation);
                }
            }
        }
    }
}
