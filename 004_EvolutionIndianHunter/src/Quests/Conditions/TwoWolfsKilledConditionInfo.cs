using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition representation which completes the quest when a wolf
    /// of the wolf group or the lead wolf has died.
    /// </summary>
    /// 
    public class TwoWolfsKilledConditionInfo : ConditionInfo
    {

        public TwoWolfsKilledConditionInfo() : base()
        {
        }
        /// <summary>
        /// No parameters: the condition finds the wolves by fixed scene object names when it
        /// starts.
        /// </summary>
        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new TwoWolfsKilledCondition(context, this);
        }
    }
}
