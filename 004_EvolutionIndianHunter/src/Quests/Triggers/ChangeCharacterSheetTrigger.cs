/*
 * Swaps the item in one character sheet slot of the quest's character. It keeps the inventory
 * balanced by returning the old item and taking one of the new item.
 */
using Evolution.Quests;
using Evolution.Components.Character;
using Evolution.IndianHunter;

namespace Evolution.IndianHunter.Quests.Triggers
{
    public class ChangeCharacterSheetTrigger : Trigger
    {
        public ChangeCharacterSheetTriggerInfo Info { get; private set; }

        public ChangeCharacterSheetTrigger(QuestContext context, ChangeCharacterSheetTriggerInfo info)
            : base (context)
        {
            this.Info = info;
        }

        protected override void Execute()
        {
            // If the character has no slot for this usage type, nothing changes.
            if (base.Context.Manager.Character.Sheet.FindSlot(Info.UsageType, out CharacterSheetSlot slot))
            {
                if (slot.Item != null)
                {
                    // Example: changing a slot that holds item A to item B adds one A to the
                    // inventory, removes one B, then puts B in the slot. With a null Info.Item the
                    // slot is just emptied.
                    base.Context.Manager.Character.Inventory.CreateSlot(slot.Item).Count ++;
                }

                if (Info.Item != null)
                {
                    base.Context.Manager.Character.Inventory.CreateSlot(Info.Item).Count --;
                }

                slot.Item = Info.Item;
            }
        }

    }
}
