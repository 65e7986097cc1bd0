using UnityEngine;

using Evolution.IndianHunter.Types;

using Evolution.IndianHunter.Character.NPC;

using Evolution.IndianHunter.StateManager.GameController;
using Evolution.IndianHunter.StateManager.LevelStates;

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
