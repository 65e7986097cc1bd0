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
    /// A condition which is completed when the loading screen is closed.
    /// </summary>
    class LoadingScreenClosedCondition : Condition
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="LoadingScreenClosedCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public LoadingScreenClosedCondition(QuestContext context, LoadingScreenClosedConditionInfo info)
            : base(context)
        {}

        /// <summary>
        /// Any close of the LoadingScreen registered as "LoadingScreen" completes this; the info
        /// carries no data and is not stored.
        /// </summary>
        protected override void Start()
        {

            base.Start();
            Resume();


        }

        /// <summary>
        /// Completed is set on every close; the handler stays attached until Stop or Pause.
        /// </summary>
        public void HandleLoadingScreenClosed()
        {
            Completed = true;
        }

        protected override void Stop()
        {

            UIContext.Instance.GetComponent<LoadingScreen>("LoadingScreen").LoadingScreenClosed -= HandleLoadingScreenClosed;
        }

        /// <summary>
        /// Pause detaches the handler, and Resume attaches it again.
        /// </summary>
        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            UIContext.Instance.GetComponent<LoadingScreen>("LoadingScreen").LoadingScreenClosed += HandleLoadingScreenClosed;
        }
    }
}
