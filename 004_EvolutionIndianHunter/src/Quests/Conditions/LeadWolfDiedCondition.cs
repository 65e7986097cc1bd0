using System.Linq;
using Evolution.Quests;
using UnityEngine;
using Evolution.Components.Character.Quests;


namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which complets if the lead wolf died for the Tier 2 quests.
    /// It alows that the following wolfes can still be
    /// alive for the quest
    /// </summary>
    /// 
    public class LeadWolfDiedCondition : Condition
    {
        private LeadWolfDiedConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public LeadWolfDiedConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }

        private WolfExtension wolfExt = null;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="LeadWolfDiedCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public LeadWolfDiedCondition(QuestContext context,
            LeadWolfDiedConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
            base.Start();
            // The wolf is looked up after base.Start, unlike the coyote and animal conditions.
            _FindLeadWolf();

        }
        protected override void Stop()
        {
            if(wolfExt != null)
            {
                wolfExt.WolfDied -= this.HandleWolfDied;

            }
        }

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            if (wolfExt != null) wolfExt.WolfDied += HandleWolfDied;
        }

        /// <summary>
        /// Only the lead wolf is subscribed, so the other wolves of the group may still be alive
        /// when this completes.
        /// </summary>
        private void HandleWolfDied()
        {
            

            if (wolfExt != null)
            {
                wolfExt.WolfDied -= HandleWolfDied;
            }

            Completed = true;
        }

        private void _FindLeadWolf()
        {

            // With no info or no name nothing is subscribed, and the condition cannot complete
            // through this class.
            if (Info != null && Info.wolfNames != null)
            {
                GameObject leadWolf = GameObject.Find(Info.wolfNames);
                // A missing object leaves wolfExt null, which Stop and HandleWolfDied both check
                // before detaching.
                if (leadWolf != null)
                {
                    wolfExt = leadWolf.GetComponent<WolfExtension>();
                    wolfExt.WolfDied += this.HandleWolfDied;
                }
            }

        }

    }
}
