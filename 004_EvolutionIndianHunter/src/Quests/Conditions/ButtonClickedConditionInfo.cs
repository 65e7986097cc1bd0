/*
 * Holds the button ID that a ButtonClickedCondition needs and builds that condition from it; the
 * condition uses ButtonID to look up the IHButton through UIContext and completes on that button's
 * Click event.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character;
using Evolution.Components.Character;

namespace Evolution.IndianHunter.Quests.Conditions
{
    class ButtonClickedConditionInfo : ConditionInfo
    {
        private string _ButtonID;
        /// <summary>
        /// Gets the ID of the button which has to be clicked.
        /// </summary>
        public string ButtonID
        {
            get { return _ButtonID; }
            private set { _ButtonID = value; }
        }

        public ButtonClickedConditionInfo(string buttonID)
            : base()
        {
            this.ButtonID = buttonID;
        }
        
        /// <summary>
        /// Passes itself so the condition reads ButtonID from Info whenever it subscribes.
        /// </summary>
        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new ButtonClickedCondition(context, this);
        }
    }
}
