/*
 * Holds the settings for leaving a level from a quest: how long to wait, whether the level counts
 * as failed, and whether to end with the death sequence or a fade to black. CreateConditionObject
 * builds the LeaveGameTrigger that reads them.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests
{
    public sealed class LeaveGameTriggerInfo : TriggerInfo
    {
        public float DelayInSeconds { get; private set; }
        public bool Failed { get; private set; }
        public bool Death { get; private set; }
        public bool FadeToBlack { get; private set; }

        /// <summary>
        /// Death and FadeToBlack both default to false, which gives a plain delayed exit.
        /// </summary>
        public LeaveGameTriggerInfo (float delayInSeconds, bool failed = false, bool Death = false, bool FadeToBlack = false)
        {
            this.DelayInSeconds = delayInSeconds;
            this.Failed = failed;
            this.Death = Death;
            this.FadeToBlack = FadeToBlack;
        }

        protected override Trigger CreateConditionObject (QuestContext context)
        {
            return new LeaveGameTrigger (context, this);
        }
    }
}
