using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// The live part of a DisplayedConditionInfo: completed on start, as it only gives the goal
    /// text its value.
    /// </summary>
    class DisplayedCondition : Condition
    {
        public DisplayedConditionInfo Info { get; private set; }

        public DisplayedCondition(QuestContext context, DisplayedConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
            base.Start();
            Completed = true;
        }

        protected override void Stop()
        {
        }

        protected override void Pause()
        {
        }

        protected override void Resume()
        {
        }
    }
}
