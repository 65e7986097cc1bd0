/*
 * Stores a waypoint the body picks near the last noticed foe's current position as
 * NextGotoWaypoint. It succeeds even when none is found, but the foe itself must be set.
 */
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class SelectWaypointNearFoeNoticedPositionAction : ActionNode
	{
		public SelectWaypointNearFoeNoticedPositionAction (string name = null) : base(name)
		{
			this.State = NodeState.ready;
		}
		
		public override NodeState Execute ()
		{
			internalBlackboard.NextGotoWaypoint=body.GetANearWaypointFromHere(internalBlackboard.lastNoticedFoe.transform.position);
			
			if (internalBlackboard.NextGotoWaypoint == null) UnityEngine.Debug.Log("NextGotoWaypoint");
					
			return NodeState.success;
		}
		
	}
}
