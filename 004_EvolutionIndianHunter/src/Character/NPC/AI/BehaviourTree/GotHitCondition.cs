/*
 * Latches the character's GotHit event: the handler stores the foe on the internal blackboard, and
 * Execute then returns success once before going back to ready, failing otherwise.
 */
using UnityEngine;
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	class GotHitCondition : ConditionNode
	{	
		public override NpcCharacter Character
		{ 
			get { return base.Character; }
			set { 
				base.Character = value;
				body.GotHit += HandleGotHit;
			}
		}

		public GotHitCondition(string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute()
		{
			if (State == NodeState.success)
			{
				State = NodeState.ready;
				return NodeState.success;
			}
			else if (State == NodeState.ready)
			{
				return NodeState.fail;
			}

			return State;
			
		}

		void HandleGotHit()
		{
			Debug.Log("Got Hit");
			State = NodeState.success;
			// Distance is not recorded here, unlike on PlayerSensed.
			internalBlackboard.lastNoticedFoe = body.lastNoticedFoe;
		}
	}
}
