/*
 * Completes at Start when tutorials are disabled in StateManager; otherwise it stays open, since
 * it subscribes to nothing and Stop and Resume are empty, so nothing later in this class sets
 * Completed.
 */
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    class TutorialDisabledCondition : Condition
    {
        public TutorialDisabledCondition(QuestContext context)
            : base(context)
        {
        }

        protected override void Start()
        {
            base.Start();
            Resume();

            if (!StateManager.TutorialsEnabled)
            {
                Completed = true;
            }
        }

        protected override void Stop()
        {
        }

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
        }
    }
}
