/*
 * Latches the character's PlayerSensed event: the handler records the foe and its distance on the
 * internal blackboard, and the next Execute returns success once before going back to ready.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	class EnemySensedCondition : ConditionNode
	{
	
		public override NpcCharacter Character
		{ 
			get { return base.Character; }
			set { 
				base.Character = value;
				body.PlayerSensed += HandlePlayerSensed;
			}
		}

		public EnemySensedCondition(string name = null) : base(name)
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
				// Fails until the event fires.
				return NodeState.fail;
			}

			return State;
			
		}

		void HandlePlayerSensed()
		{
			Debug.Log("PLAYER SENCED");
			State = NodeState.success;
			// Records the distance that EnemyGotCloserCondition compares against.
			internalBlackboard.LastNoticedDistance = Vector3.Distance(body.transform.position, body.lastNoticedFoe.transform.position);
			internalBlackboard.lastNoticedFoe = body.lastNoticedFoe;
		}
	}
}
