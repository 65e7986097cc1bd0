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
    /// A Condition which is completed when the player gets attacked by a animal.
    /// </summary>
    class HitByAnimalCondition : Condition
    {
        /// <summary>
        /// AttackBehaviours whose PlayerHit event is subscribed, filled at Start in the order of
        /// the info's names.
        /// </summary>
        private List<AttackBehaviour> _Animals;

        private HitByAnimalConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public HitByAnimalConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }


        /// <summary>
        /// A flag to determine if the HitByAnimal Condition is currently
        /// paused.
        /// </summary>
        private bool _Paused = false;


        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="HitByAnimalCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public HitByAnimalCondition(QuestContext context,
            HitByAnimalConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {

            _FindAnimals();

            base.Start();


        }
        protected override void Stop()
        {
            if (_Animals != null)
            {
                foreach (AttackBehaviour ani in _Animals)
                {
                    ani.PlayerHit -= HandlePlayerHit;
                }
            }
        }
        protected override void Pause()
        {
            // Unlike the other conditions, Pause keeps every handler attached and only sets a flag
            // that HandlePlayerHit checks.
            _Paused = true;
        }
        protected override void Resume()
        {
            _Paused = false;
        }

        private void HandlePlayerHit()
        {
            // Hits arriving while paused are dropped without completing.
            if (_Paused == false)
            {
                Completed = true;

                // After the first counted hit all handlers are detached, including the one on the
                // manager's character, so further hits do nothing.
                if (_Animals != null)
                {
                    foreach (var ani in _Animals)
                    {
                        ani.PlayerHit -= HandlePlayerHit;
                    }
                }

                ((Evolution.IndianHunter.Character.CharacterBase)Context.Manager.Character).PlayerHit -= HandlePlayerHit;

            }

        }

        /// <summary>
        /// Subscribes to PlayerHit on every found animal and on the quest manager's character, so a
        /// hit reported by either source completes.
        /// </summary>
        private void _FindAnimals()
        {
            _Animals = new List<AttackBehaviour>();

            foreach (string animalname in Info.animalNames)
            {
                // An animal counts only if its object carries an AttackBehaviour; names without
                // one are logged and skipped.
                if (UnityEngine.GameObject.Find(animalname) != null && UnityEngine.GameObject.Find(animalname).GetComponent<AttackBehaviour>() != null)
                {
                    _Animals.Add(UnityEngine.GameObject.Find(animalname).GetComponent<AttackBehaviour>());
                }
                else
                    UnityEngine.Debug.Log("Tier wurde nicht gefunden.");
            }

           
            if (_Animals != null)
            {
                foreach (var ani in _Animals)
                {
                    ani.PlayerHit += HandlePlayerHit;
                }

            }
            ((Evolution.IndianHunter.Character.CharacterBase)Context.Manager.Character).PlayerHit += HandlePlayerHit;
        }

    }
}
