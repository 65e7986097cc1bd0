/*
 * Extends the attendive NPC so that a foe who closes in is chased, struck once on arrival, and
 * fled from when the NPC is wounded. FleeOrAttack starts two coroutines at the same time:
 * _FollowAndAttack sets the running state and follows the foe, and _CheckDistanceBetweenNPCAndFoe
 * polls the distance and calls FoeReached. FoeReached stops following and starts the strike
 * coroutine. IsAttacking is true while the strike plays, which blocks waypoint movement and new
 * notices. WeWereHit picks a flee point and starts _FleeToNewWaypoint, and DestinationReached
 * later clears IsFleeing.
 */
using System;
using System.Collections;
using UnityEngine;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;

/*
 * This is a statemachine for an attending animal, that alsoa handles attacking animals
 * 
 */
 
public class AttackBehaviour : AttendiveBehaviour
{
	public float MaxTimeToFollow = 1000;
	public Animation AttackAnimation = null;
	public float EscapePointWaitTime = 100f ;
	
	/// <summary>
	/// Checked once, halfway through the strike, so a foe who backs out of this range during the
	/// wind-up is not wounded.
	/// </summary>
	protected float DistanceForFoeHit = 1.5f ;
	protected bool IsAttacking = false;
	
	/// <summary>
	/// The polling coroutine calls FoeReached once the foe is within this range.
	/// </summary>
	protected float DistanceForFoeReached = 1.5f;
	
	protected Boolean IsFollowingAndAttacking = false;
	
	public event Action FollowTarget ;
	public event Action PlayerHit ;
	
	/// Follow and maybe attack 
	protected IEnumerator _FollowAndAttack(GameObject foe)
	{
		if(NPCPart != null)
		{
			IsFollowingAndAttacking = true;
			
			LookToFoe(foe);
			NPCPart.MovementState = MovementState.Run;
			NPCPart.Speed = 1.0f;
			IsFollowing = true;
			SetRunning(true);
			
			Debug.Log(name + " Following Player " + foe.name );
			if (FollowTarget != null)
			{
				FollowTarget();
			}
			
			// FollowTarget is raised before the follow starts, and IsFollowing is set only when
			// NPCPart exists.
			yield return StartCoroutine(FollowGameObject(foe,MaxTimeToFollow,1.5f,true,false));
		}	
	}

	protected virtual IEnumerator _CheckDistanceBetweenNPCAndFoe(GameObject theFoe)
	{
		if (theFoe != null)
		{
			// Polled each frame; starting to flee also ends the wait, and the attack is then
			// skipped.
			while(Vector3.Distance(gameObject.transform.position,theFoe.transform.position) > DistanceForFoeReached && IsFleeing == false)
			{
				yield return null;
			}
			
			if (IsFleeing == false)
				FoeReached(theFoe);
			else
				IsFollowingAndAttacking = false;
		}
	}
	
	protected virtual MovementState GetMovementStateForFollow()
	{
		return MovementState.Run;
	}
	
	protected virtual IEnumerator _StartFoeReachedAnimation(GameObject foe)
	{
		
		if(NPCPart != null && AttackAnimation != null)
		{											
			// Disables NpcCharacter and sets IsAttendive, so CanMoveToNextWaypoint returns false
			// and ReactAsFoeWasNoticed starts no BeAttendive during the strike.
			PrepareRestorePrePostPlayAnimationState(true);
			///// start the attack here
			IsAttacking = true ;
			NPCPart.Speed = 0.0f;
			NPCPart.MovementState = MovementState.Idle;
			PlayAnimation(AttackAnimation.clip.name,false);			
			// The distance check comes after 1.5 clip lengths and the strike ends after 3. For
			// example, a 1 s clip resolves the hit at 1.5 s and ends the attack at 3 s.
			yield return new WaitForSeconds(AttackAnimation.clip.length * 1.5f);
				
			if (Vector3.Distance(gameObject.transform.position,foe.transform.position) <= DistanceForFoeHit)
				foe.GetComponent<CharacterBase>().Wound();
			
			yield return new WaitForSeconds(AttackAnimation.clip.length * 1.5f);
			/////// ending the attack here
			PrepareRestorePrePostPlayAnimationState(false);
			IsAttacking = false ;
			// The strike clears this flag here, and a flight that interrupts the chase clears it
			// in the distance poll.
			IsFollowingAndAttacking = false;
			NPCPart.MovementState = MovementState.Idle;
		}
	}
	
	protected virtual void FoeReached(GameObject foe)
	{
		StopFollowing();
		NPCPart.ResetCurrentPath();
		
		LookToFoe(foe);
		
		StartCoroutine(_StartFoeReachedAnimation(foe));
	}
		
	protected IEnumerator _FleeToNewWaypoint(BisonWaypoint destinationWaypoint)
	{
		SetRunning(true);
		IsFleeing = true;
		SetCurrentWaypoint(destinationWaypoint);
		// Stopping GotoWaypoint by name before restarting it keeps only one waypoint walk running
		// toward the new destination.
		StopCoroutine("GotoWaypoint");
		StartCoroutine("GotoWaypoint");
		// The flight does not end here, because IsFleeing is cleared only when DestinationReached
		// runs.
		yield return new WaitForSeconds(EscapePointWaitTime);
	}
		
	protected override void StopFollowing()
	{
		SetRunning(false);
		StopCoroutine("GotoWaypoint");
	}
	

	//// move to next waypoint , on reach for instance.
	protected override void DestinationReached (BisonWaypoint theWayPoint)
	{
		Debug.Log("DestinationReached" );
		if (IsFleeing)
		{
			IsFleeing = false;
		}

		// The NPC keeps running when it reaches a waypoint while still chasing.
		if (!IsFollowing)
		{
			SetRunning(false);
		}
	}

	protected override bool CanMoveToNextWaypoint ()
	{
		return base.CanMoveToNextWaypoint () && !IsAttacking;
	}

	protected override void FleeOrAttack (GameObject theFoe)
	{
		// IsFollowing guards against starting a second chase and a second distance poll while one
		// is already running.
		if (!IsFollowing)
		{
			StartCoroutine(_FollowAndAttack(theFoe));
			StartCoroutine(_CheckDistanceBetweenNPCAndFoe(theFoe));
		}
	}
	
	protected override bool Attacks()
	{
		return IsAttacking;
	}
	
	protected void Flee(BisonWaypoint fleeWayPoint)
	{
		StartCoroutine(_FleeToNewWaypoint(fleeWayPoint));
	}
	
	
	public override bool WeWereHit(GameObject hitBy, GameObject which, Vector3 point, Vector3 direction)
	{
		bool wasHit = base.WeWereHit(hitBy,which,point,direction);
		
		// The NPC flees only if the base reports a hit, a HidingPlace is set and it is not dead.
		// _GetFleePoint returns the HidingPlace unless the nearest waypoint already is the
		// HidingPlace, and a far waypoint otherwise.
		if (wasHit == true && HidingPlace != null)
		{
			if (!(gameObject.GetComponent<NpcCharacter>().State == CharacterState.Dead))
			{
				BisonWaypoint lFleeWayPoint = _GetFleePoint();
				Flee(lFleeWayPoint);
			}
		}
		return wasHit ;
	}
}
