/*
 * Completes as soon as the lead wolf or any one of four pack wolves dies. Start locates the wolves
 * by scene object name and subscribes to their AnimalDied events; either death handler sets
 * Completed and detaches every handler. Pause reuses Stop to detach all handlers, and Resume
 * attaches them again unless the condition has already completed, so a finished condition stays
 * unsubscribed.
 */
using System.Collections.Generic;
using System.Linq;
using Evolution.Quests;
using UnityEngine;
using Evolution.Components.Character.Quests;


namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which is completed when a wolf of the wolf group or the
    /// lead wolf is killed.
    /// </summary>
    /// 
    class TwoWolfsKilledCondition : Condition
    {
        private TwoWolfsKilledConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public TwoWolfsKilledConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }

        /// <summary>
        /// Counts pack wolf deaths seen while subscribed; the lead wolf's death is not counted
        /// here.
        /// </summary>
        private int deadWolfCount = 0;

        /// <summary>
        /// AnimalExtension components of the four pack wolves, filled by _FindLeadWolf.
        /// </summary>
        private List<AnimalExtension> _Wolfes = null;
        private AnimalExtension leadWolfExt = null;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="TwoWolfsKilledCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public TwoWolfsKilledCondition(QuestContext context,
            TwoWolfsKilledConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
            base.Start();
            _FindLeadWolf();

        }
        /// <summary>
        /// Removes both handler kinds; removing a handler that is not attached leaves a C# event
        /// unchanged, so calling Stop after completion has no effect.
        /// </summary>
        protected override void Stop()
        {
            if (_Wolfes != null)
            {
                foreach (AnimalExtension wolf in _Wolfes)
                {
                    wolf.AnimalDied -= HandleWolfDied;

                }
            }

            if (leadWolfExt != null)
            {
                leadWolfExt.AnimalDied -= HandleLeadWolfDied;
            }
        }

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            // Skipping re-attachment after completion keeps the death handlers from running again
            // once they have detached themselves.
            if (Completed)
            {
                return;
            }

            if (leadWolfExt != null)
            {
                leadWolfExt.AnimalDied += HandleLeadWolfDied;
            }

            if (_Wolfes != null)
            {
                foreach (AnimalExtension wolf in _Wolfes)
                {
                    wolf.AnimalDied += HandleWolfDied;
                }
            }
        }

        /// <summary>
        /// triggers after killing one wolf
        /// </summary>
        private void HandleWolfDied()
        {
            // Logs the count before it is incremented, so the first death prints 0.
            Debug.Log("wolf died:" + deadWolfCount);
            deadWolfCount++;

            // With the threshold at 1, the first pack wolf death already completes: the count goes
            // from 0 to 1, and 1 >= 1.
            if (deadWolfCount >= 1)
            {

                Completed = true;


                // Detaches both handler kinds so later deaths of other wolves do nothing further.
                if (_Wolfes != null)
                {
                    foreach (AnimalExtension wolf in _Wolfes)
                    {
                        wolf.AnimalDied -= HandleWolfDied;

                    }
                }

                if(leadWolfExt != null)
                {
                    leadWolfExt.AnimalDied -= HandleLeadWolfDied;
                }

            }
            
        }

        private void HandleLeadWolfDied()
        {
            Debug.Log("Lead Wolf Died");
            // The lead wolf completes the condition directly, without touching deadWolfCount.
            Completed = true;

            if (leadWolfExt != null)
            {
                leadWolfExt.AnimalDied -= HandleLeadWolfDied;
            }

            if (_Wolfes != null)
            {
                foreach (AnimalExtension wolf in _Wolfes)
                {
                    wolf.AnimalDied -= HandleWolfDied;
                }
            }

        }

        private void _FindLeadWolf()
        {
            _Wolfes = new List<AnimalExtension>();
            // The pack is looked up by four fixed object names; each found object's
            // AnimalExtension is added in that order.
            GameObject[] _WolfObject = new GameObject[] {  GameObject.Find("anml_wolf_1"),
                                                            GameObject.Find("anml_wolf_2"),
                                                            GameObject.Find("anml_wolf_3"),
                                                            GameObject.Find("anml_wolf_4") };
            foreach(GameObject _wolfes in _WolfObject)
            {
                _Wolfes.Add(_wolfes.GetComponent<AnimalExtension>());
            }

            // The lead wolf gets its own handler so its death completes the condition regardless
            // of the pack count.
            leadWolfExt = GameObject.Find("anml_lead_wolf").GetComponent<AnimalExtension>();
            leadWolfExt.AnimalDied += HandleLeadWolfDied;

            if (_Wolfes != null)
            {
                foreach (AnimalExtension wolf in _Wolfes)
                {
                    wolf.AnimalDied += HandleWolfDied;

                }
            }
        }
    }
}
