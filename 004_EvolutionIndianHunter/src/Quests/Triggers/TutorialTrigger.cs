/*
 * Opens a tutorial hint by configuring the UI's Tutorial component with the info looked up for the
 * configured ID.
 */
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.World;
using Evolution.Quests;
using Lanvovio.Mobile;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class TutorialTrigger : Trigger
	{
		public TutorialTriggerInfo Info { get; private set; }
		
		public TutorialTrigger (QuestContext context, TutorialTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		protected override void Execute ()
		{
            // When tutorials are turned off, the trigger fires without any effect.
            if (StateManager.TutorialsEnabled)
            {
                Evolution.IndianHunter.GUI.Controls.Tutorial tutorial = UIContext.Instance.GetComponent<Evolution.IndianHunter.GUI.Controls.Tutorial>("Tutorial", true);
                tutorial.configureTutorial(TutorialInfo.GetTutorialInfo(Info.TutorialID));
            }
        }
	}
}
