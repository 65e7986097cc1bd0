/*
 * Carries no settings; it only builds a MovementTutorialCondition, whose movement threshold of 5
 * units is fixed inside that condition rather than set here.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// Represents the info for a <see cref="MovementTutorialCondition" />.
    /// </summary>
    class MovementTutorialConditionInfo : ConditionInfo
    {
        public MovementTutorialConditionInfo()
            :base()
        {
           
        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new MovementTutorialCondition(context, this);
        }
    }
}
