using System;
using System.Collections.Generic;
using System.Linq;
using Evolution.Quests;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character; //required for event handler
using Lanvovio.Mobile;
using Evolution;


namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which is completed when the tutorial action with the
    /// given ID is triggered.
    /// </summary>
    class TutorialCondition : Condition
    {
        private TutorialConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public TutorialConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="TutorialCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public TutorialCondition(QuestContext context, TutorialConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
            base.Start();
            Resume();

            // With tutorials disabled the condition completes at once, and the channel handler is
            // still registered below.
            if (!StateManager.TutorialsEnabled) //quest has to be canceled
            {
                Completed = true;
            }

            // Any action on the "TUTORIAL" channel is delivered here; only a matching name
            // completes.
            EvoApplication.ActionChannels["TUTORIAL"].Remove(new Action<ActionData>(HandleTutorialAction));
            EvoApplication.ActionChannels["TUTORIAL"].Add(new Action<ActionData>(HandleTutorialAction));
        }
        private void HandleTutorialAction(ActionData data)
        {
            // Exact, case-sensitive string comparison of the action name.
            if(data.Name == Info.TutorialID)
            {
                Completed = true;
            }
            
        }

        protected override void Stop()
        {
            // A new delegate is passed to Remove; delegate equality compares target and method, so
            // it equals the one added in Start.
            EvoApplication.ActionChannels["TUTORIAL"].Remove(new Action<ActionData>(HandleTutorialAction));
        }

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            EvoApplication.ActionChannels["TUTORIAL"].Remove(new Action<ActionData>(HandleTutorialAction));
            EvoApplication.ActionChannels["TUTORIAL"].Add(new Action<ActionData>(HandleTutorialAction));
        }
    }
}
