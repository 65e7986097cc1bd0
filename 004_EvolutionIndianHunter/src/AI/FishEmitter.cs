/*
 * Spawns a copy of FishPrefab at the emitter's position and rotation every CooldownForNextEmit
 * seconds, the first a full cooldown after Start. Each new fish gets its stream target, waypoint
 * group name and travel speed, then fetches its waypoints.
 */
using UnityEngine;


namespace Evolution.IndianHunter.AI
{
	public class FishEmitter : MonoBehaviour {
	
	public GameObject FishPrefab;
	public float  CooldownForNextEmit = 10.0f;
	public Transform SetStreamFloatsTowards;
	public string SetFishWaypointsParentObjName = "";
	public float SetTravelSpeed = 0.8f;
	
	private float timestampLastEmit = 0.0f;
	
	void Start () {
		timestampLastEmit = Time.time;
	}
	
	void Update () {
		
		if (Time.time > timestampLastEmit + CooldownForNextEmit)
		{
			timestampLastEmit = Time.time;
			_createFish();	
		}
	}
	
	private void _createFish()
	{
		GameObject lCreatedFish = Instantiate(FishPrefab, transform.position, transform.rotation) as GameObject;
		FishAI lFish = lCreatedFish.GetComponent<FishAI>();
		lFish.StreamFloatsTowards = SetStreamFloatsTowards;
		lFish.FishWaypointsParentObjName = SetFishWaypointsParentObjName;
		lFish.TravelSpeed = SetTravelSpeed;
		lFish.FetchFishWaypointsAfterObjectName(SetFishWaypointsParentObjName);
	}
}
}
