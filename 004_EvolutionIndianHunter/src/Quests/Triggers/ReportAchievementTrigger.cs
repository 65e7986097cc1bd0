/*
 * A quest trigger that, when the quest system runs Execute, passes one achievement and its
 * progress value, both read from the info given at construction, to the shared AchievementManager
 * instance.
 */
using System.Collections.Generic;
using Evolution.Achievements;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
    /// <summary>
    /// Reports the info's progress of its achievement to the achievement manager.
    /// </summary>
    internal class ReportAchievementTrigger : Trigger
    {
        public ReportAchievementTriggerInfo Info { get; private set; }

        public ReportAchievementTrigger(QuestContext context, ReportAchievementTriggerInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Execute()
        {
            // The manager takes a list of identifier and progress pairs, so this trigger builds a
            // new one-entry list each time it executes.
            AchievementManager.Instance.AddAchievementsProgress(new List<KeyValuePair<AchievementIdentifier, double>>
            {
                new KeyValuePair<AchievementIdentifier, double>(Info.identifier, Info.progress)
            });
        }
    }
}
