/*
 * Gives this character the group's shared waypoint as its NextGotoWaypoint and succeeds, even when
 * that waypoint is null.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class SelectGroupWanderWaypointAction : ActionNode
	{
		public SelectGroupWanderWaypointAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			internalBlackboard.NextGotoWaypoint=groupBlackboard.nextGroupWaypoint;

			return NodeState.success;
		}

	}
}
