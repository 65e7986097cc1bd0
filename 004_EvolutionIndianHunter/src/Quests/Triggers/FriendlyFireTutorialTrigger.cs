/*
 * Tutorial trigger for friendly fire that adds no behaviour to TutorialTrigger. It keeps the typed
 * info, which the base also receives, and Execute defers entirely to the base.
 */
namespace Evolution.IndianHunter.Quests.Triggers
{
    using Evolution;
    using Evolution.Quests;
    using Evolution.Components.Character.Quests;
	using Evolution.IndianHunter.Types;

    /// <summary>
    /// FriendlyFireTutorialTrigger Trigger.
    /// </summary>
    
    internal class FriendlyFireTutorialTrigger : TutorialTrigger
	{

        public FriendlyFireTutorialTriggerInfo Info
        {
            get;
            private set;
        }

        public FriendlyFireTutorialTrigger(QuestContext context, FriendlyFireTutorialTriggerInfo info) : 
            base(context,info)
        {
            Info = info;
        }		
		
		protected override void Execute()
		{
			base.Execute();
		}
	
	}
}
