/*
 * Holds the ID of the tutorial to show, set once in the constructor, and creates the
 * TutorialTrigger that looks it up.
 */
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.Character.Player;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class TutorialTriggerInfo : TriggerInfo
	{
		public string TutorialID {get; private set;}
		
        public TutorialTriggerInfo(string tutorialID)
		{
            this.TutorialID = tutorialID;
		}

		protected override Trigger CreateConditionObject (QuestContext context)
		{
			return new TutorialTrigger (context, this);
		}
	}
}
