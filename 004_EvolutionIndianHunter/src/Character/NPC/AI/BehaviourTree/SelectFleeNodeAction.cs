using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	/// <summary>
	/// Flees to the hiding place unless it is already the nearest waypoint, in which case a far
	/// waypoint is used.
	/// </summary>
	internal class SelectFleeNodeAction : ActionNode
	{
		public SelectFleeNodeAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			Debug.Log ("Selecting FLee Node");

			BisonWaypoint waypointCandidate = null;

			//Zuerst testen ob Hide Place and if it is not the nearest do this or on hide place

			if (body.HidingPlace != null && body.GetNearestWaypointFromHere (body.gameObject.transform.position) != body.HidingPlace) {
				waypointCandidate = body.HidingPlace;
			} else {
			
				//Canditate B
				waypointCandidate = body.GetAFarWaypointFromHere (body.gameObject.transform.position);
			}
			


			internalBlackboard.NextGotoWaypoint = waypointCandidate;
			 
			return NodeState.success;
		}

		

	}
	

}
