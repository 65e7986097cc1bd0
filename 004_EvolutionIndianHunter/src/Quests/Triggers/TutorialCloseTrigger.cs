using Evolution.Quests;
using UnityEngine;
using Lanvovio;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class TutorialCloseTrigger : Trigger
	{
		public TutorialCloseTriggerInfo Info { get; private set; }
		
		public TutorialCloseTrigger (QuestContext context, TutorialCloseTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		protected override void Execute ()
		{
            // The On state on the "TUTORIAL" channel tells the tutorial UI to close the hint
            // with this ID.
            ActionData TutorialActionData = new ActionData(this, Info.TutorialID, ActionState.On);
            TutorialActionData.Send("TUTORIAL");

        }
    }
}
