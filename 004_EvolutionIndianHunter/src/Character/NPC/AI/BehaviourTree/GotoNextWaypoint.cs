/*
 * Moves the character to the waypoint stored in the internal blackboard's NextGotoWaypoint. It
 * reports running until the character is close enough or has no path left. The first tick from
 * ready unblocks movement and calls SetDestination; later ticks only check the distance. Arrival
 * calls body.StopGotoWayPoint2 and sets the node back to ready.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;



namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class GotoNextWaypoint : ActionNode
	{
		
		/// <summary>
		/// The default of 0 is passed to SetDestination unless Speed is set.
		/// </summary>
		private float speed = 0;

		public float Speed {
			get { return speed; }
			set { speed = value; }
		}
		
		private BisonWaypoint _gotoWaypoint;

		public GotoNextWaypoint(string name = null) : base(name)
		{
			this.State = NodeState.ready;
		}


		public override NodeState Execute()
		{
			// This is checked on every tick, so clearing the waypoint mid-trip fails the node and
			// resets it to ready.
			if (internalBlackboard.NextGotoWaypoint == null)
			{
				Debug.Log ("No Waypoint specified");
				this.State = NodeState.ready;
				return NodeState.fail;
			}

			if (State == NodeState.ready) {
				character.movementBlocked = false;
				Debug.Log ("GotoWayPointStartet " + this.name);
				character.SetDestination (this.internalBlackboard.NextGotoWaypoint.transform.position, internalBlackboard.NextGotoWaypoint.MaxDistance, speed);
				_gotoWaypoint = internalBlackboard.NextGotoWaypoint;
				State = NodeState.running;
			}

			if (State == NodeState.running) {

				// Running continues only while the character is farther than MaxDistance and a
				// path exists or is pending. For example, with MaxDistance 2, a distance of 5 with
				// a path gives running, and a distance of 1.5 gives success.
				if ((Vector3.Distance (internalBlackboard.NextGotoWaypoint.transform.position, character.gameObject.transform.position) 
				     > this.internalBlackboard.NextGotoWaypoint.MaxDistance) && (character.HasPath || character.PathPending)) {

					return NodeState.running;
				} else {
					
					body.StopGotoWayPoint2();
					
					State = NodeState.ready;
					
					return NodeState.success;
				}

			}

			return NodeState.error;
		}

		/// <summary>
		/// Stops the body's goto only if a trip was running, then always returns to ready.
		/// </summary>
		public override void Stop()
		{
			if (State == NodeState.running)
			{
				Debug.Log("GOTOWAYPOINT STOPPED in Goto Next Waypoint");
				body.StopGotoWayPoint2();
				
			}
			State = NodeState.ready;
		}
	}
}
