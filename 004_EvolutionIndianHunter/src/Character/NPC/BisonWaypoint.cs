/*
 * Marks a spot an NPC can be sent to and draws its MaxDistance radius as a wire sphere in the
 * editor. The level 12 subclass also draws LookAtDirection as a line.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
	public class NPCLevel_12_Waypoint : BisonWaypoint {
		private enum CharacterWaypoint {
			Chayton,
			Akecheta,
		}
	
		public Vector3 LookAtDirection;
		
		public Transform SitTransform;
		
		private void OnDrawGizmos() {
			Gizmos.DrawWireSphere(transform.position, MaxDistance);
			Gizmos.DrawLine(transform.position, transform.position+LookAtDirection);
		} 
	}

	public class BisonWaypoint : MonoBehaviour {
		public float MaxDistance = 5f;
		
		
		private void OnDrawGizmos() {
			Gizmos.DrawWireSphere(transform.position, MaxDistance);
		}  
	}
}
