using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// Carries the value that the mission goals display puts in place of the [..] span of the
    /// quest's goal text. It holds up nothing: its condition is completed as soon as it starts.
    /// </summary>
    public class DisplayedConditionInfo : ConditionInfo
    {
        public string StringToDisplay { get; private set; }

        public DisplayedConditionInfo(string stringToDisplay)
        {
            StringToDisplay = stringToDisplay;
        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new DisplayedCondition(context, this);
        }
    }
}
