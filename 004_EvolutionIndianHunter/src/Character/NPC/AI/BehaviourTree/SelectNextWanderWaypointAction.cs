/*
 * Asks the body for its next wander waypoint and stores it as NextGotoWaypoint. It succeeds even
 * when that waypoint is null, which is only logged.
 */
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{


	internal class SelectNextWanderWaypointAction : ActionNode
	{
		public SelectNextWanderWaypointAction (string name = null) : base(name)
		{
			this.State = NodeState.ready;
		}
		
		public override NodeState Execute ()
		{
			internalBlackboard.NextGotoWaypoint=body.GetNextWanderWaypoint();
			
			if (internalBlackboard.NextGotoWaypoint == null) UnityEngine.Debug.Log("NextGotoWaypoint");
					
			return NodeState.success;
		}
		
	}
	
	
}
