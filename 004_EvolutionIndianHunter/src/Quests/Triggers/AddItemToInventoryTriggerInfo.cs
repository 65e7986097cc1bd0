/*
 * Stores the item type and amount for AddItemToInventoryTrigger. Both are public fields, so they
 * can be changed after construction, and the trigger reads them when it runs.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class AddItemToInventoryTriggerInfo : TriggerInfo
	{
		public IH_ItemType type;
		public int count;

		public AddItemToInventoryTriggerInfo(IH_ItemType type, int count)
		{
			this.type = type;
			this.count = count;
		}

		protected override Trigger CreateConditionObject (QuestContext context)
		{
			return new AddItemToInventoryTrigger(context, this);
		}
	}
}
