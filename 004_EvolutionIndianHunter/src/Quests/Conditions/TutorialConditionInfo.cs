using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// Represents the info for a <see cref="TutorialCondition" />.
    /// </summary>
    class TutorialConditionInfo : ConditionInfo
    {
        /// <summary>
        /// Matched against ActionData.Name on the "TUTORIAL" channel; fixed at construction by the
        /// private setter.
        /// </summary>
        private string _TutorialID;
        /// <summary>
        /// Gets the ID of the tutorial action which completes the condition.
        /// </summary>
        public string TutorialID
        {
            get { return _TutorialID; }
            private set { _TutorialID = value; }
        }

        public TutorialConditionInfo(string tutorialID)
            :base()
        {
            TutorialID = tutorialID;
        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new TutorialCondition(context, this);
        }
    }
}
