/*
 * Trigger zone that retargets any FishAI entering it: the fish's waypoint list is refilled from
 * NewFishWaypointParentName, and its stream target becomes NewFishStreamTowardsTarget.
 */
using UnityEngine;

namespace Evolution.IndianHunter.AI
{
	public class FishMovementChangeZone : MonoBehaviour {
	
	public Transform NewFishStreamTowardsTarget;
	public string NewFishWaypointParentName;
	
	void OnTriggerEnter(Collider enteredCollider)
	{
		FishAI lFish = enteredCollider.gameObject.GetComponent<FishAI>();
		if (lFish != null)
		{
			ActionNewFishWaypointParentName(lFish);
			ActionNewFishStreamTowardsTarget(lFish);
		}
	}
	
	private void ActionNewFishStreamTowardsTarget(FishAI fish)
	{
		fish.StreamFloatsTowards = NewFishStreamTowardsTarget;
	}
	
	private void ActionNewFishWaypointParentName(FishAI fish)
	{
		// Clearing first keeps the old waypoints out of the random pick.
		fish.ClearFishWaypoints();
		fish.FetchFishWaypointsAfterObjectName(NewFishWaypointParentName);
	}
}
}
