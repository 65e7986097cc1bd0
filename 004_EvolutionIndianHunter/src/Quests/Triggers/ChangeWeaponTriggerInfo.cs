/*
 * Carries the weapon that ChangeWeaponTrigger selects for the player. Weapon is a public field, so
 * it can be replaced before the trigger runs.
 */
using Evolution.Components.Character.Items;
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class ChangeWeaponTriggerInfo : TriggerInfo
	{
        public WeaponInfo Weapon;

        public ChangeWeaponTriggerInfo(WeaponInfo Weapon)
        {
            this.Weapon = Weapon;
        }

		protected override Trigger CreateConditionObject (QuestContext context)
		{
			return new ChangeWeaponTrigger (context, this);
		}
	}
}
