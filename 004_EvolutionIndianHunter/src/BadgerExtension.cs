using UnityEngine;

using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;

// set to prairie dog extension for behaviour but badger model
public class BadgerExtension : PrairieDogExtension
{	
	#region Unity methods
	/// <summary>
	/// Badger uses the prairie dog behaviour; its own waypoints are added after base setup.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		// add level specific waypoints to waypoint container
		AddWaypointsToContainer("BadgerWaypoint");
	}	
	#endregion
}
