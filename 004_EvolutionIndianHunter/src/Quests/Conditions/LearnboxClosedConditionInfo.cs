/*
 * Holds the item type that a quest condition targets. Given a QuestContext, it builds a
 * LearnboxClosedCondition and passes this info along with the context.
 */
using System;
using UnityEngine;
using Evolution.Quests;
using Evolution.Components.Character.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    internal class LearnboxClosedConditionInfo : ConditionInfo
    {
        public IH_ItemType Type { get; private set; }

        public LearnboxClosedConditionInfo(IH_ItemType type)
        {
            Type = type;
        }

        /// <summary>
        /// Each call creates a new condition object, and nothing is cached here.
        /// </summary>
        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new LearnboxClosedCondition(context, this);
        }
    }
}
