/*
 * Describes a quest trigger that reports progress on an achievement, with progress defaulting to
 * 100. It creates a ReportAchievementTrigger bound to the quest context and to this info object
 * itself.
 */
using System;
using Evolution.Achievements;
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class ReportAchievementTriggerInfo : TriggerInfo
    {
        public AchievementIdentifier identifier;
        public Single progress = 100f;
        
        public ReportAchievementTriggerInfo( AchievementIdentifier identifier, Single progress = 100f )
        {
            this.progress = progress;
        	this.identifier = identifier;
        }

        protected override Trigger CreateConditionObject( QuestContext context ) => new ReportAchievementTrigger( context, this );
    }
}
