/*
 * Spawns an item's prefab into the scene at a configured position when the trigger fires.
 */
using System;
using Evolution.Quests;
using UnityEngine;
using Evolution.Components.Character;
using Evolution.Components.Character.Items;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;
using Lanvovio;
using Evolution.IndianHunter.Quests;
using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class InstantiateItemTrigger : Trigger
    {
        public InstantiateItemTriggerInfo Info { get; private set; }

        public InstantiateItemTrigger(QuestContext context, InstantiateItemTriggerInfo info)
            : base(context)
        {
            this.Info = info;
        }

        protected override void Execute()
        {
            // The prefab is found in two steps: the item type resolves to its item info, and that
            // info resolves to a prefab.
            GameObject obj = ItemLibrary.GetItemPrefab (ItemLibrary.GetItem(Info.Item));
            // When no prefab is found, nothing is spawned; a log message only asks for the item
            // and prefab to be added to the level's character setup.
            if (obj != null) {
                UnityEngine.Object.Instantiate (obj, Info.Position, Quaternion.LookRotation (Vector3.zero));
            } else {
                Debug.Log ("misconfiguration to instantiate item. Item info is: " + Info.Item
                + ". Add the item and prefab to the corresponding character in the level ");
            }
        }

    }
}
