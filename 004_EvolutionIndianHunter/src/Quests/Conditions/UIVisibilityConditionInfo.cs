/*
 * Holds the target visibility that a UIVisibleCondition compares against; that condition derives
 * the UI's current visibility from the hide-UI button's texture on each click and completes when
 * the two match.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    class UIVisibilityConditionInfo : ConditionInfo
    {
        private bool _ShouldBeVisible;
        /// <summary>
        /// Determines whether the UI should be visible or not
        /// </summary>
        public bool ShouldBeVisible
        {
            get { return _ShouldBeVisible; }
            set { _ShouldBeVisible = value; }
        }

        public UIVisibilityConditionInfo(bool shouldBeVisible) :
            base()
        {
            ShouldBeVisible = shouldBeVisible;
        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            // Passes itself so the condition reads ShouldBeVisible.
            return new UIVisibleCondition(context, this);
        }


    }
}
