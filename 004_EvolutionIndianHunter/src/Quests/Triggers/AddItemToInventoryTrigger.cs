/*
 * Gives the player character an item when the trigger fires, looking the item up by its type and
 * setting the count on the inventory slot created for it.
 */
using Evolution.Quests;
using Evolution.Components.Character;
using Evolution.Components.Character.Items;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class AddItemToInventoryTrigger : Trigger
	{
		public AddItemToInventoryTriggerInfo Info { get; private set; }
		
        public AddItemToInventoryTrigger (QuestContext context, AddItemToInventoryTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		protected override void Execute ()
		{
			ItemInfo itemInfo = IndianHunter.ItemLibrary.GetItem (Info.type);
			InventorySlot itemSlot = EvoApplication.PlayerCharacter.Inventory.CreateSlot(itemInfo);
			// The count is assigned, not added, so the slot ends up holding exactly Info.count.
			itemSlot.Count = Info.count;
        }
	}
}
