/*
 * Copies the group's shared waypoint into this character's NextGotoWaypoint for GotoNextWaypoint.
 * A null waypoint is copied too, and the node still succeeds.
 */
using Evolution.IndianHunter.Character.NPC.AI;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class SelectGroupFleeNodeAction : ActionNode
	{
		public SelectGroupFleeNodeAction (string name = null) : base(name)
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
