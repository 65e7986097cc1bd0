/*
 * Builds a TutorialDisabledCondition, which needs no settings.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    class TutorialDisabledConditionInfo : ConditionInfo
    {
        public TutorialDisabledConditionInfo() :
            base()
        {   
        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            // Only the context is passed, because the condition's constructor takes no info
            // object.
            return new TutorialDisabledCondition(context);
        }
    }
}
