/*
 * Clears the group's flee request and shared waypoint and returns success. After it runs,
 * GroupFleesCondition fails until something sets shouldFlee again.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class ResetGroupFleeNodeAction : ActionNode
	{
		public ResetGroupFleeNodeAction(string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			Debug.Log ("Resetting Group Flee-Node");
			groupBlackboard.shouldFlee = false;
			groupBlackboard.nextGroupWaypoint = null;
			return NodeState.success;
		}
	}
}
