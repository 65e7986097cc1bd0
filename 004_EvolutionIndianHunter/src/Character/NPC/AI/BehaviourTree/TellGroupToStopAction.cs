/*
 * Clears the group's move request and shared waypoint and returns success. GroupMovesOnCondition
 * then fails, and the select-group actions would copy null.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class TellGroupToStopAction : ActionNode
	{
		public TellGroupToStopAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			Debug.Log ("Resetting Group Flee-Node");
			groupBlackboard.shouldMove = false;
			groupBlackboard.nextGroupWaypoint = null;
			return NodeState.success;
		}

		

	}
	

}
