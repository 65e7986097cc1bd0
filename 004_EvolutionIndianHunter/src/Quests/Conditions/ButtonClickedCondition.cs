using System.Linq;
using Evolution.Quests;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character;
using Evolution.Components.Character;
using UnityEngine;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which is completed when the certain iHButton is clicked.
    /// </summary>
    class ButtonClickedCondition : Condition
    {
        private ButtonClickedConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public ButtonClickedConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ButtonClickedCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public ButtonClickedCondition(QuestContext context, ButtonClickedConditionInfo info)
            : base(context)
        {
            Info = info;
        }
        
        protected override void Start()
        {

            base.Start();

            // The button is looked up by ID again in Stop, so the ID must resolve to the same
            // IHButton for the handler to be removed.
            UIContext.Instance.GetComponent<IHButton>(Info.ButtonID).Click += HandleClick;
            Resume();

        }

        public void HandleClick()
        {
            // Completion only sets the flag; the handler stays attached until Stop or Pause
            // detaches it.
            Completed = true;
        }

        protected override void Stop()
        {

            UIContext.Instance.GetComponent<IHButton>(Info.ButtonID).Click -= HandleClick;
        }

        /// <summary>
        /// Pause shares Stop's teardown, and Resume subscribes again.
        /// </summary>
        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            IHButton button = UIContext.Instance.GetComponent<IHButton>(Info.ButtonID);
            button.Click -= HandleClick;
            button.Click += HandleClick;
        }
    }
}
