/*
 * Per-character state that behaviour tree nodes pass between themselves, such as the waypoint
 * GotoNextWaypoint walks to and the foe that LOSCondition checks.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI
{
	public class InternalBlackboard
	{
		public Vector3 nextDestination;
		
		public float nextDestinationMaxDistance;

		public float LastNoticedDistance = float.MaxValue;

		public bool EnemySensed = false;

		public GameObject lastNoticedFoe = null;
		
		public BisonWaypoint NextGotoWaypoint = null;

		public InternalBlackboard()
		{
			
		}
	}	
}
