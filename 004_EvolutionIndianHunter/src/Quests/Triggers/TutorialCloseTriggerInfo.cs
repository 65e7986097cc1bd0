/*
 * Holds the tutorial ID that TutorialCloseTrigger sends on the tutorial channel, and creates that
 * trigger for a quest context.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class TutorialCloseTriggerInfo : TriggerInfo
	{
		public string TutorialID {get; private set;}
		
        public TutorialCloseTriggerInfo (string tutorialID)
		{
            this.TutorialID = tutorialID;
		}

		protected override Trigger CreateConditionObject (QuestContext context)
		{
			return new TutorialCloseTrigger (context, this);
		}
	}
}
