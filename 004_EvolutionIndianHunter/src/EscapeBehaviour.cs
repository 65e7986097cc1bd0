using System.Collections;
using System.Collections.Generic;
using Evolution;
using Evolution.IndianHunter.Character.NPC;
using UnityEngine;

//@COMPONENT(Level4Extension)

public class EscapeBehaviour : AttendiveBehaviour
{
	
	#region Public Properties
	//@PROPERTY @HAS_CON
	public string BelongsToRefugeeGroupTag = "";
	//@PROPERTY
	public bool IsAlwaysRunning = true;

	#endregion
	
	
	#region private properties
	private BisonWaypoint _CurrentFleeWaypoint = null;
	
	/// <summary>
	/// Every object with the group tag is listed, including this one and entries without an
	/// EscapeBehaviour. Both are skipped when fleeing.
	/// </summary>
	private List<EscapeBehaviour> Refugees = new List<EscapeBehaviour>();
	#endregion
	
	#region Private Methods
	private void _FillRefugeesContainer()
	{
		if (BelongsToRefugeeGroupTag.Length > 0)
		{
			var	RefugeeGroupGameObjects = GameObject.FindGameObjectsWithTag(BelongsToRefugeeGroupTag);
			
			if (RefugeeGroupGameObjects != null)
			{
				foreach (var tGO in RefugeeGroupGameObjects)
				{
					if (tGO != null)
					{
						Refugees.Add(tGO.GetComponent<EscapeBehaviour>());
					}				
				}
			}
		}
	}
	
	protected void TellTheOthersToFleeToFleePoint(BisonWaypoint fleePoint)
	{
		foreach (var tRefugee in Refugees)
		{
			if (tRefugee != this && tRefugee != null)
			{
				// The base version runs its body at the call and returns null. A subclass's coroutine
				// version is run on the refugee by name, so the refugee's own next flee can stop it.
				if (tRefugee.FleeToNewWaypoint(fleePoint) != null)
				{
					tRefugee.StopCoroutine("FleeToNewWaypoint");
					tRefugee.StartCoroutine("FleeToNewWaypoint", fleePoint);
				}
			}
		}
	}
	
	
	
	#endregion
	
	protected override void Awake()
	{
		// The base setup has to run before the group is collected.
		base.Awake();			// set animation back up and other stuff (Do not remove)
		_FillRefugeesContainer();
	}
	
	//@INTERFACE
	protected virtual IEnumerator FleeToNewWaypoint(BisonWaypoint fleePoint)
	{	
		// Set New animation speed to Running
		SetRunning (true);
			
		// leave the cooldown movement phase
		IsFleeing = true;
		
		SetCurrentWaypoint(fleePoint);
		_CurrentFleeWaypoint = fleePoint;
		
		// The running GotoWaypoint coroutine is stopped before a new one starts, so only one
		// path-follow loop drives the animal.
		StopCoroutine("GotoWaypoint");
		StartCoroutine("GotoWaypoint");
		
		return null;			
	}
	
	protected virtual void Flee()
	{
		
		if (!IsFleeing)
		{			
			BisonWaypoint fleePoint = _GetFleePoint();
			FleeToNewWaypoint( fleePoint);
		}
	}
	
	protected override void FleeOrAttack( GameObject theFoe)
	{
		Flee();
	}
	
	protected virtual bool DoFleeOnHit()
	{
		return true;	
	}
	
	//@OVERRIDE
	public override bool WeWereHit(GameObject hitBy, GameObject which, Vector3 point, Vector3 direction)
	{
		bool wasHit = base.WeWereHit(hitBy, which, point, direction);
		
		if (wasHit && DoFleeOnHit())
		{
			// After a hit the animal runs to the waypoint farthest from where it stands now.
			FleeToNewWaypoint(GetFarthestWaypointFromHere(gameObject.transform.position));
		}
		
		return wasHit;
	}
	
	protected override void DestinationReached(BisonWaypoint theWayPoint)
	{
		// When our own destination is reached ... stop fleeing...
		if (IsFleeing && theWayPoint == _CurrentFleeWaypoint)
		{
			IsFleeing = false;
			SetRunning(false);
		}
	}
}
