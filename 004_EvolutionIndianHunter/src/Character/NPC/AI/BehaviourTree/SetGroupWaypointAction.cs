/*
 * Sets the group's shared waypoint to this body's next wander waypoint, which the select-group
 * actions later copy to each member. It succeeds even when that waypoint is null.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class SetGroupWaypointAction : ActionNode
	{
		public SetGroupWaypointAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			groupBlackboard.nextGroupWaypoint = body.GetNextWanderWaypoint();
			
			if (groupBlackboard.nextGroupWaypoint == null) Debug.Log("NextGotoWaypoint");
					
			return NodeState.success;
		}
	}
}
