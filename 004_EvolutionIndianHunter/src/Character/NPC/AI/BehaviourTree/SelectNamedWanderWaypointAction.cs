/*
 * Looks up a scene object by WaypointName and stores its BisonWaypoint component as
 * NextGotoWaypoint. It succeeds even when the object or component is missing and null is stored; a
 * following GotoNextWaypoint then fails.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class SelectNamedWanderWaypointAction : Node
	{
		
		
		
		
		public string WaypointName{
			get { return waypointName; }
			set { waypointName = value; }
		}
		private string waypointName;
		
		public SelectNamedWanderWaypointAction(string name=null) : base(name)
		{
			State = NodeState.ready;
		}
		
		public override NodeState Execute()
		{
			Debug.Log("Setting Named Waypoint to: "+waypointName);
			
			var waypointObject = GameObject.Find(waypointName);
			internalBlackboard.NextGotoWaypoint = waypointObject != null ? waypointObject.GetComponent<BisonWaypoint>() : null;
			
			if (internalBlackboard.NextGotoWaypoint == null)
				
			{ Debug.Log("Named Waypoint not Found... name: " + waypointName);
			}
			return NodeState.success;
		}
		
		
	}
}
