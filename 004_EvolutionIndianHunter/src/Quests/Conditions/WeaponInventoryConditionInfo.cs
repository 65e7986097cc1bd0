/*
 * Stores an item type, a count and an exactness flag, set once in the constructor, and passes
 * itself with the quest context to each new WeaponInventoryCondition it creates.
 */
using Evolution.Components.Character;
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    public class WeaponInventoryConditionInfo : ConditionInfo
    {
        public ItemInfo ItemType { get; private set; }
        public int Count { get; private set; }
        public bool Exactly { get; private set; }

        /// <summary>
        /// With only an item type given, Count is 1 and Exactly is false.
        /// </summary>
        public WeaponInventoryConditionInfo(ItemInfo itemType, int count = 1, bool exactly = false)
        {
            this.ItemType = itemType;
            this.Exactly = exactly;
            this.Count = count;
        }

        /// <summary>
        /// Each call builds a fresh condition and hands it this info object along with the context.
        /// </summary>
        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new WeaponInventoryCondition(context, this);
        }
    }
}
