using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	/// <summary>
	/// Same choice as SelectFleeNodeAction, but written to the group blackboard for the whole herd.
	/// </summary>
	internal class SetGroupFleeNodeAction : ActionNode
	{
		public SetGroupFleeNodeAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			Debug.Log ("Selecting Group Flee-Node");

			BisonWaypoint waypointCandidate = null;

			//Zuerst testen ob Hide Place and if it is not the nearest do this or on hide place

			if (body.HidingPlace != null && body.GetNearestWaypointFromHere (body.gameObject.transform.position) != body.HidingPlace) {
				waypointCandidate = body.HidingPlace;
			} else {
			
				//Canditate B
				waypointCandidate = body.GetAFarWaypointFromHere (body.gameObject.transform.position);
			}
			


			groupBlackboard.nextGroupWaypoint = waypointCandidate;
			 
			return NodeState.success;
		}

		

	}
}
