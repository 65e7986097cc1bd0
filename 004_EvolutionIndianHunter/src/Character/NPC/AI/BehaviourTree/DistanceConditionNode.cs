/*
 * Succeeds when the NPC is strictly closer than Distance to the foe stored on the internal
 * blackboard, and fails otherwise.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class DistanceConditionNode : ConditionNode
	{
		/// <summary>
		/// distance below which the condition succeeds
		/// </summary>
		public float Distance
		{
			get { return distance; }
			set { distance = value; }
		}
		/// <summary>
		/// Defaults to 0, at which the condition can never succeed.
		/// </summary>
		private float distance;
		
		public DistanceConditionNode(string name = null) :base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute()
		{
			// Any state but ready gives error.
			if(State == NodeState.ready)
			{
				if (Vector3.Distance(body.transform.position, internalBlackboard.lastNoticedFoe.transform.position) < distance)
				{
					return NodeState.success;
				}
				else
				{
					return NodeState.fail;
				}
			}
			return NodeState.error;
		}
	}
}
