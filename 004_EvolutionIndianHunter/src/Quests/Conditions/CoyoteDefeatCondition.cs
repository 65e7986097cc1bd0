using System.Linq;
using Evolution.Quests;
using Evolution.Components.Character.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which completes when the a Coyote was killed.
    /// </summary>
    public class CoyoteDefeatCondition : Condition
    {
        private CoyoteDefeatConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public CoyoteDefeatConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }

        Evolution.IndianHunter.Character.NPC.CoyoteSneakBehaviour coyoteBehaviour = null;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CoyoteDefeatCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public CoyoteDefeatCondition(QuestContext context,
            CoyoteDefeatConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
            // Handlers are attached before base.Start runs.
            FindCoyoteAndRegisterHandles();

            base.Start();
        }

        protected override void Stop()
        {
            // Null when Start never ran; removing a handler that is no longer attached is a no-op
            // for a C# event.
            if (coyoteBehaviour != null)
            {
                coyoteBehaviour.GotHit -= HandleCoyoteGotHit;
            }
        }

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            if (coyoteBehaviour != null)
            {
                coyoteBehaviour.GotHit -= HandleCoyoteGotHit;
                coyoteBehaviour.GotHit += HandleCoyoteGotHit;
            }
        }

        private void FindCoyoteAndRegisterHandles()
        {
            // The coyote is found by this fixed scene object name; GameObject.Find returns only
            // active objects.
            coyoteBehaviour = GameObject.Find("anml_Coyote_Sneaking").GetComponent<Evolution.IndianHunter.Character.NPC.CoyoteSneakBehaviour>();

            coyoteBehaviour.GotHit += HandleCoyoteGotHit;
        }

        /// <summary>
        /// Any hit counts: the first GotHit completes the condition and detaches the handler, so
        /// later hits do nothing here.
        /// </summary>
        private void HandleCoyoteGotHit()
        {
            if(coyoteBehaviour != null)
            {
                coyoteBehaviour.GotHit -= HandleCoyoteGotHit;
            }

            Completed = true;
        }

    }
}
