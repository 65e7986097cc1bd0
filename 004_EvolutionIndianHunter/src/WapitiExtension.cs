using UnityEngine;

using Evolution.IndianHunter.Types;

using Evolution.IndianHunter.Character.NPC;


public class WapitiExtension : EscapeBehaviour
{
	#region unity methods
	// Use this for initialization
	protected override void Awake()
	{
		// Base escape setup runs first, then the wapiti waypoints are added.
		base.Awake();
		
		// add level specific waypoints to waypoint container
		AddWaypointsToContainer("WapitiWaypoint");
	}	
	#endregion
}
