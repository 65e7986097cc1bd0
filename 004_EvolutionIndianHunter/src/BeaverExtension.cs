using UnityEngine;

using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;

public class BeaverExtension : PrairieDogExtension
{	
	#region unity methods
	/// <summary>
	/// Beaver waypoints are added after the prairie dog setup has run.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		// add level specific waypoints to waypoint container
		AddWaypointsToContainer("BeaverWaypoint");
	}	
	#endregion
}
