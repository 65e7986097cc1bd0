using System;
using System.Linq;
using Evolution.Quests;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character;
using Evolution.Components.Character;
using UnityEngine;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which is completed when the learn box of a certain item
    /// is closed.
    /// </summary>
    class LearnboxClosedCondition : Condition
    {
        private LearnboxClosedConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public LearnboxClosedConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="LearnboxClosedCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public LearnboxClosedCondition(QuestContext context, LearnboxClosedConditionInfo info)
            : base(context)
        {
            Info = info;
        }
        
        protected override void Start()
        {

            base.Start();
            Resume();

            // An item already registered completes the condition at once; the close handler is
            // still attached below.
            if (StateManager.ItemRegistered(Info.Type))
            {
                Completed = true;
            }

        }

        public void HandleLearnboxClosed(ItemInfo item)
        {
            // Only closing the box for this type's library entry counts; closing it for any other
            // item is ignored.
            if(item == ItemLibrary.GetItem(Info.Type))
            {
                Completed = true;
            }
        }

        protected override void Stop()
        {
            UIContext.Instance.GetComponent<ItemInfoBox>("learnbox").LearnBoxClosed -= HandleLearnboxClosed;

		}

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            // The learn box is looked up by the fixed ID "learnbox" both here and in Stop.
            UIContext.Instance.GetComponent<ItemInfoBox>("learnbox").LearnBoxClosed += HandleLearnboxClosed;
        }
    }
}
