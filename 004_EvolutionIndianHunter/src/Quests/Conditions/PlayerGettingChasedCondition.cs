using System.Collections.Generic;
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
    /// A Condition which is completed when the player gets chased by a animal.
    /// </summary>
    class PlayerGettingChasedCondition : Condition
    {
        /// <summary>
        /// Holds only the animals found at Start; objects created later under the same names are
        /// not watched.
        /// </summary>
        private List<AttackBehaviour> _Animals;

        private PlayerGettingChasedConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public PlayerGettingChasedConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }


        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PlayerGettingChasedCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public PlayerGettingChasedCondition(QuestContext context,
            PlayerGettingChasedConditionInfo info)
            : base(context)
        {
            Info = info;
        }
        
        protected override void Start()
        {

            // Subscription happens before base.Start runs.
            _FindAnimals();

            base.Start();

           
        }
        protected override void Stop()
        {
            if (_Animals != null)
            {
                foreach (AttackBehaviour ani in _Animals)
                {
                    ani.FollowTarget -= HandleGettingChased;
                }
            }
        }
        /// <summary>
        /// Unlike HitByAnimalCondition, pausing detaches the animal handlers, and Resume attaches
        /// them again.
        /// </summary>
        protected override void Pause()
        {
            Stop();
        }
        protected override void Resume()
        {
            if (_Animals != null) foreach (var ani in _Animals) ani.FollowTarget += HandleGettingChased;
        }

        /// <summary>
        /// The first FollowTarget from any watched animal completes the condition and detaches all
        /// handlers, so later chases do nothing.
        /// </summary>
        private void HandleGettingChased()
        {
            Completed = true;
            if(_Animals != null)
            { 
            foreach (var ani in _Animals)
            {
                    ani.FollowTarget -= HandleGettingChased;
            }
            }
           
        }

        /// <summary>
        /// Looks up each named animal; objects without an AttackBehaviour are logged and skipped.
        /// </summary>
        private void _FindAnimals()
        {
            _Animals = new List<AttackBehaviour>();

            foreach (string animalname in Info.animalNames)
            {
                if (UnityEngine.GameObject.Find(animalname) != null && UnityEngine.GameObject.Find(animalname).GetComponent<AttackBehaviour>() != null)
                {
                    _Animals.Add(UnityEngine.GameObject.Find(animalname).GetComponent<AttackBehaviour>());
                }
                else
                    UnityEngine.Debug.Log("Tier wurde nicht gefunden.");
            }

            // The list was just created, so this check always passes and every found animal is
            // subscribed.
            if (_Animals != null)
            {
                foreach (var ani in _Animals)
                {
                    ani.FollowTarget += HandleGettingChased;
                }
            }

        }
    }
}
