/*
 * Sets the player's selected weapon to the one named in the info.
 */
using Evolution.Quests;
using Evolution.IndianHunter;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class ChangeWeaponTrigger : Trigger
	{
		public ChangeWeaponTriggerInfo Info { get; private set; }
		
		public ChangeWeaponTrigger (QuestContext context, ChangeWeaponTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		/// <summary>
		/// The cast requires EvoApplication.PlayerCharacter to be this game's PlayerCharacter; any
		/// other type throws InvalidCastException.
		/// </summary>
		protected override void Execute ()
		{
            ((IndianHunter.Character.Player.PlayerCharacter)EvoApplication.PlayerCharacter).SelectedWeapon = Info.Weapon;
        }
	}
}
