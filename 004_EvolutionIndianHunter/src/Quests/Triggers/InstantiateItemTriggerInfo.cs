/*
 * Holds the item type and world position used by InstantiateItemTrigger, both set once in the
 * constructor.
 */
using Evolution.Quests;
using Evolution.Components.Character.Quests;
using Evolution.Data;
using Evolution.Components.Character;

using UnityEngine;
using Evolution.Components.Character.Items;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class InstantiateItemTriggerInfo : TriggerInfo
    {
        public IH_ItemType Item
        {
            get;
            private set;
        }
        
        public Vector3 Position
        {
            get;
            private set;
        }

        /// <summary>
        /// The position is required, while the item type defaults to TEST_Stone, so a caller that
        /// passes only a position spawns that item.
        /// </summary>
        public InstantiateItemTriggerInfo(Vector3 position, IH_ItemType item = IH_ItemType.TEST_Stone)
        {
            Item = item;
            Position = position;
        }

        protected override Trigger CreateConditionObject(QuestContext context)
        {
            return new InstantiateItemTrigger(context, this);
        }
    }
}
