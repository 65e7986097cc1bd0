/*
 * Quest condition that completes when StateManager raises FriendlyFire for an object tagged
 * "Humans". Start subscribes through Resume; Pause and Stop both unsubscribe, and Resume
 * subscribes again. Calls to Resume must therefore alternate with Pause or Stop, or the handler is
 * added twice.
 */
namespace Evolution.IndianHunter.Quests.Conditions
{
    using Evolution.IndianHunter.GUI;
	using Evolution.IndianHunter.Character.Player;
	using Evolution.IndianHunter.Character;
	using Evolution.IndianHunter.World;

	using Evolution;
	using Evolution.Quests;
	using Evolution.Common;
	using Evolution.Components.Character.Quests;
	
    using UnityEngine;
	
	using Evolution.IndianHunter.Types;

	public class HumanFriendlyFireCondition : Condition
    {
        public HumanFriendlyFireConditionInfo Info
        {
            get;
            private set;
        }

        public HumanFriendlyFireCondition(QuestContext context, HumanFriendlyFireConditionInfo info) :
            base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
			base.Start();
            Resume();
        }

        void HandleStateManagerFriendlyFire(GameObject obj)
        {
			// Null objects and any other tag are ignored, and the tag match is exact and
			// case-sensitive. Once Completed is set, the handler stays subscribed until Stop or
			// Pause.
			if(obj != null)
			{
				if(obj.tag == "Humans")
				{
					Completed = true;
				}
			}
        }

        void HandleCameraAction(ActionData data)
        {

        }

        protected override void Stop() 
		{
			StateManager.FriendlyFire -= HandleStateManagerFriendlyFire;
		}

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        { 
			StateManager.FriendlyFire += HandleStateManagerFriendlyFire;
        }
	}
}
