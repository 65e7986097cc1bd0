/*
 * Holds the character state that a quest condition targets. Given a QuestContext, it builds a
 * CharacterStateChangedCondition that receives both the context and this info.
 */
using UnityEngine;
using Evolution.Quests;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.Character;

namespace Evolution.IndianHunter.Quests.Conditions
{
    internal class CharacterStateChangedConditionInfo : ConditionInfo
    {
        /// <summary>
        /// Assigned only by the constructor, so the target state stays fixed once this info exists.
        /// </summary>
        public CharacterState State { get; private set; }

        public CharacterStateChangedConditionInfo(CharacterState state)
        {
            State = state;
        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new CharacterStateChangedCondition(context, this);
        }
    }
}
