/*
 * Picks a random point inside the circle around the group's shared waypoint. It stores that point
 * and the waypoint's MaxDistance as the character's next destination, then succeeds.
 */
using System;
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class SelectGroupWaypointAction : ActionNode
	{
		public SelectGroupWaypointAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			// The group's nextGroupWaypoint must be set, because both lines read it without a null
			// check.
			internalBlackboard.nextDestination=GetCircleWaypointOnTarget();
			internalBlackboard.nextDestinationMaxDistance=groupBlackboard.nextGroupWaypoint.MaxDistance;
			
			return NodeState.success;
		}

		protected Vector3 GetCircleWaypointOnTarget()
		{
			Vector3 targetPosition;
			float angleInDegrees=0f;
			// Between 0 and the waypoint's MaxDistance.
			float radius = UnityEngine.Random.Range(0f, groupBlackboard.nextGroupWaypoint.MaxDistance);
			
			// Angles are drawn from 0 to 350 degrees.
			angleInDegrees = UnityEngine.Random.Range(0f, 350f);
				
			
			
			// The circle lies on the x/z ground plane, and the waypoint's y is reused for height.
			var _posOnCircle = PointOnCircle(radius, angleInDegrees, new Vector2(groupBlackboard.nextGroupWaypoint.transform.position.x, 
			groupBlackboard.nextGroupWaypoint.transform.position.z));
			targetPosition = new Vector3(_posOnCircle.x, groupBlackboard.nextGroupWaypoint.transform.position.y,
			                             _posOnCircle.y);
			
			return targetPosition;
		}
		
		
		protected static Vector2 PointOnCircle(float radius, float angleInDegrees, Vector2 origin)
		{
			
			// For example, with radius 2 and angle 90, cos is about 0 and sin is 1, so the point
			// is the origin plus (0, 2).
			float x = (float)(radius * System.Math.Cos(angleInDegrees * System.Math.PI / 180F)) + origin.x;
			float y = (float)(radius * System.Math.Sin(angleInDegrees * System.Math.PI / 180F)) + origin.y;
			
			return new Vector2(x, y);
		}

	}
}
