/*
 * Looks up an item by its type when the trigger fires and registers it with StateManager as an
 * info item.
 */
using System;
using Evolution.Quests;
using Evolution.Components.Character;
using Evolution.Components.Character.Items;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class LearnboxTrigger : Trigger
	{
		public LearnboxTriggerInfo Info { get; private set; }
		
		public LearnboxTrigger (QuestContext context, LearnboxTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		protected override void Execute ()
		{
			ItemInfo item = ItemLibrary.GetItem (Info.Type);
			
			// An unknown type yields no item, and the trigger then does nothing.
			if (item != null) {
				StateManager.RegisterInfoItem (item, 50);
			}
		}
	}
}
