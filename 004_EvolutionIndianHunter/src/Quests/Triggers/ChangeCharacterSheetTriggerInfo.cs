/*
 * Describes which item should be placed in the character sheet slot of a given usage type, and
 * creates the matching ChangeCharacterSheetTrigger.
 */
using Evolution.Quests;
using Evolution.Components.Character.Quests;
using Evolution.Data;
using Evolution.Components.Character;

using Evolution.Components.Character.Items;

namespace Evolution.IndianHunter.Quests.Triggers
{
    public class ChangeCharacterSheetTriggerInfo : TriggerInfo
    {
        public ItemInfo Item
        {
            get;
            private set;
        }

        public UsageType UsageType
        {
            get;
            private set;
        }

        /// <summary>
        /// With no arguments the item is null and the usage type is Exploration, so the trigger
        /// empties the Exploration slot and returns its item to the inventory.
        /// </summary>
        public ChangeCharacterSheetTriggerInfo(ItemInfo item=null, UsageType usageType=UsageType.Exploration)
        {

            this.Item = item;
            this.UsageType = usageType;
        }

        protected override Trigger CreateConditionObject(QuestContext context)
        {
            return new ChangeCharacterSheetTrigger(context, this);
        }
    }
}
