/*
 * Describes the friendly-fire tutorial trigger by a tutorial ID, which is handed to the
 * TutorialTriggerInfo base constructor. CreateConditionObject builds a FriendlyFireTutorialTrigger
 * around the given context and this info.
 */
namespace Evolution.IndianHunter.Quests.Triggers
{
    using Evolution;
    using Evolution.Components.Character.Quests;
    using Evolution.Common;
    using Evolution.Quests;


    /// <summary>
    /// FriendlyFireTutorialTrigger TriggerInfo.
    /// </summary>
    
    internal class FriendlyFireTutorialTriggerInfo : TutorialTriggerInfo
	{
        public string TutorialID
        {
            get;
            private set;
        }

        public FriendlyFireTutorialTriggerInfo(string tutorialID) : base(tutorialID)
        {
            
        }

        protected override Trigger CreateConditionObject(QuestContext context)
        {
            return new FriendlyFireTutorialTrigger(context, this);
        }
	}
}
