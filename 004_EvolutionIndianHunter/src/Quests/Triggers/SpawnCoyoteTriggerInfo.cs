/*
 * Has no settings of its own; it only creates a SpawnCoyoteTrigger for the quest context.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class SpawnCoyoteTriggerInfo : TriggerInfo
    {

        protected override Trigger CreateConditionObject(QuestContext context)
        {
            return new SpawnCoyoteTrigger(context, this);
        }
    }
}
