using Evolution.Data;

using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
	/// <summary>
	/// Waypoint with a facing direction and optional sitting spot.
	/// </summary>
	public class CrowLevel_11_Waypoint : BisonWaypoint
	{		
		//this waypoint marks a spot where a bison shoud lookAt
		public Vector3 LookAtDirection;

		public Transform SitTransform;
		
		void OnDrawGizmos() 
		{
			// Draws the reach radius and look direction in the editor.
			Gizmos.DrawWireSphere(transform.position, MaxDistance);
			Gizmos.DrawLine(transform.position, transform.position + LookAtDirection);
		}
		
	}
}
