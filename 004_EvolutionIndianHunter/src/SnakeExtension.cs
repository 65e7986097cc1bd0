using UnityEngine;

using Evolution.IndianHunter.Types;

using Evolution.IndianHunter.Character.NPC;


/// <summary>
/// Snake behaviour: a waiting attacker with a short approach threshold and short waypoint waits.
/// </summary>
public class SnakeExtension : AttackBehaviour
{
	#region unity methods
	// Use this for initialization
	private void Awake()
	{
		// add level specific waypoints to waypoint container
		AddWaypointsToContainer("SnakeWaypoint");

        // set the approach threshold so that foes don't pass the snake too easily without it attacking ... (for example shooting in hideout level)
        this.approachThreshold = 0.3f;

		// Called after approachThreshold is set, so base setup sees the snake's value.
		base.Awake();
	}
	#endregion

	#region autonomous and far distance AI methods
	/*
	 *  get the next "near" waypoint from the current position
	 */
	protected override global::Evolution.IndianHunter.Character.NPC.BisonWaypoint GetNextWaypointFromHere()
	{
		return GetANearWaypointFromHere(this.gameObject.transform.position);
	}
	
	/*
	 * 	get the minimum/maximum waypoint waitinf time
	 */
	protected override float GetMinMaxWaypointWaitTime(bool isMin)
	{
		// Snakes wait between 10 and 20 seconds at a waypoint.
		return (isMin ? 10 : 20);
	}
	#endregion
	
	#region OverRidden methods
	
	/*
	 * 	override this method to deselect the foe if it was set before.
	 * 	otherwise a snake would follow forever
	 */
	protected override void StopFollowing()
	{
		// NPCPart can be null here, so it is checked before the snake is set back to idle
		// animation and walking.
		base.StopFollowing();
		
		// if we are not null, then allow automatic idle animation, because this snake may have played a prephase attack animation before it runs to the hunter or a foe
		if (NPCPart != null)
		{
			NPCPart.AllowAutomaticIdleAnimation = true;
			
			SetRunning(false);
		}
	}
	#endregion
}
