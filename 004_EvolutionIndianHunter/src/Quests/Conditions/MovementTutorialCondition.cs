using System.Linq;
using Evolution.Quests;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character; //required for event handler
using Lanvovio.Mobile;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which is completed when the player character has moved
    /// a certain distance.
    /// </summary>
    class MovementTutorialCondition : Condition
    {
        private MovementTutorialConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public MovementTutorialConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }
        /// <summary>
        /// Vector3.zero marks that no position has been seen yet, so the first Moved event only
        /// records one.
        /// </summary>
        private UnityEngine.Vector3 oldposition = UnityEngine.Vector3.zero;
        
        private float distance = 0.0f;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MovementTutorialCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public MovementTutorialCondition(QuestContext context, MovementTutorialConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
            base.Start();
            Resume();

            // With tutorials disabled the condition completes at once, yet the Moved handler is
            // still attached below.
            if (!StateManager.TutorialsEnabled) //quest has to be canceled
            {
                Completed = true;
            }
        }
        
        private void HandleCharacterMoved(CharacterBase character)
        {
            var newposition = character.transform.position;
            // A real previous position exactly at the origin also counts as unset, so that step's
            // distance is not added.
            if(oldposition != UnityEngine.Vector3.zero)
            {
                var vector_distance = newposition - oldposition;

                // Path length is summed, not net displacement: 3 units forward and 3 back give 6.
                distance += vector_distance.magnitude;
            }

            oldposition = newposition;

            // Needs strictly more than 5 world units; steps of 2, 2 and 1 give exactly 5 and do
            // not complete.
            if(distance > 5f)
            {
                Completed = true;
            }
        }

        protected override void Stop()
        {
            ((PlayerCharacter)EvoApplication.PlayerCharacter).Moved -= HandleCharacterMoved;
		}

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            ((PlayerCharacter)EvoApplication.PlayerCharacter).Moved += HandleCharacterMoved;
        }
    }
}
