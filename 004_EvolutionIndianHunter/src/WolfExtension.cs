using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Lanvovio.Mobile;


using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;

using Evolution.Achievements;

using Evolution.IndianHunter.GUI.Controls;


/// <summary>
/// Wolf behaviour on top of AttackBehaviour; in hideout_mini the wolf runs to the hunter, circles
/// at targetCircleDistance and attacks at random instead of using the base follow logic.
/// </summary>
public class WolfExtension : AttackBehaviour
{
	// distance the wolf should keep from the hunter before it attacks
	public float targetCircleDistance;
	//	distance the player has to move so that the wolves have to readjust their circle way point
	public float PlayerMovedThreshhold;

	//	flag which stores if the wolves should be fleeing or not
	public bool DoFleeOnContact = false;

	//	is set to true if wolves circles around the hunter
	private bool IsCircling = false;

	//	chance to attack is x as high as attack is this value
	private int reciprocalAttackChance = 2;

	/// <summary>
	/// Backing delegate for WolfDied, invoked once at the end of Die after the base death handling.
	/// </summary>
	private Action _WolfDied;

	private GameObject targetFoe;
	private Vector3 lastFoePosition;
	//	random number generator to generate circle waypoints on the fly
	private UnityEngine.Random rand;
	/// <summary>
	/// One shared waypoint whose position is moved for every circle or approach target, so each
	/// call to the waypoint getters replaces the previous target.
	/// </summary>
	private GameObject wayPointObject;

	/// <summary>
	/// Current circle angle in degrees; 0 means not yet chosen, so the first circle waypoint picks
	/// a random start.
	/// </summary>
	private float intitialCircleAngle = 0.0f;

	//	distance between hunter and wolf before the wolf starts following
	public float WolfAproachThreshhold;
	
	#region unity methods
	// Use this for initialization
	private void Awake()
	{
		// add level specific waypoints to waypoint container
		AddWaypointsToContainer("WolfWaypoint");
		
		// init rand and wayPointObject to add new waypoints to (when wolves circle around hunter)
		rand = new UnityEngine.Random();
		// Created here so the approach and circle getters never have to create objects per call.
		wayPointObject = new GameObject();
		wayPointObject.AddComponent<BisonWaypoint>();
		
		base.Awake();
	}
	#endregion
	
	#region events
	public event Action WolfDied
	{
		add
		{
			_WolfDied += value;
		}
		remove
		{
			_WolfDied -= value;
		}	
	}
	#endregion
	
	#region autonomous moves
	/*
	 *  get the next "near" waypoint from the current position
	 */
	protected override global::Evolution.IndianHunter.Character.NPC.BisonWaypoint GetNextWaypointFromHere()
	{
		// Wolves pick a nearby waypoint rather than any in the container.
		return GetANearWaypointFromHere(this.gameObject.transform.position);
	}

	/*
	 * 	get the minimum/maximum waypoint waitinf time
	 */
	protected override float GetMinMaxWaypointWaitTime(bool isMin)
	{
		// Wolves wait between 10 and 52 seconds at a waypoint.
		return (isMin ? 10 : 52);
	}
	
	/*
	 *  check if wolf can move to next way point
	 */
	protected override bool CanMoveToNextWaypoint()
	{
		// A fleeing wolf must not resume its waypoint route.
		return base.CanMoveToNextWaypoint() && !IsFleeing;
	}
	#endregion
	
	#region NPC behaviour
	/*
	 * hunter aproached to wolf, flee or attack hunter
	 */
	protected override void FleeOrAttack(GameObject theFoe)
	{
		// Influenced of the wolf pack by the hunted man behind the lake
		if (global::Evolution.IndianHunter.StateManager.LevelStates.Level.LevelID == global::Evolution.IndianHunter.Types.LevelID.hideout_mini && IsFleeing)
		{
			// In hideout_mini a fleeing wolf starts a flee move here, and the contact check below
			// still runs afterwards.
			Flee (_GetFleePoint());
		}
		
		if (!DoFleeOnContact)
		{
			// With DoFleeOnContact false the base class decides between flee and attack.
			base.FleeOrAttack(theFoe);
		}
		else
		{
			BisonWaypoint myFleeWaypoint = _GetFleePoint();
			Flee(myFleeWaypoint);
		}
	}
	
	public void Flee()
	{
		IsFleeing = true;
		Debug.Log("START FLEEING");
		// Stops the hideout_mini loop by name; this only takes effect if that loop was started by
		// name.
		StopCoroutine("AttackFoe");
		StopCoroutine("CirclePlayer");
		
		StopFollowing();
		
		BisonWaypoint myFleeWaypoint = _GetFleePoint();
		Flee(myFleeWaypoint);
	}

	/*
	 * 	Let the wolf make some sounds and prepare to escape from the threatening foe
	 */
	protected IEnumerator BeAttendive(GameObject foe, float timesPlayed)
	{
		if (NPCPart != null && !IsAttendive)
		{
			LookToFoe(foe);
			
			PrepareRestorePrePostPlayAnimationState(true);
			
			Animation attendiveAnimation = _GetRandomAttendiveAnimation();
			
			// Example: a 2 s clip with timesPlayed 1.5 stays attendive for at least 3 s.
			float playUntilTime = Time.time + (attendiveAnimation.clip.length * timesPlayed);
			float distanceInitialFoe = Vector3.Distance(gameObject.transform.position, foe.transform.position);
			
			while (ShouldStayAttendive (foe, playUntilTime, distanceInitialFoe))
			{
				if (!animation.IsPlaying(attendiveAnimation.clip.name))
				{
					PlayAnimation(attendiveAnimation.clip.name, false);
				}
				
				// The loop condition is rechecked only once a second, so leaving this state can
				// lag by up to a second.
				yield return new WaitForSeconds(1f);
			}		
			
			PrepareRestorePrePostPlayAnimationState(false);
			
			if (DoFleeOrAttack) FleeOrAttack(foe); else PlayAnimation("", true);
			// Reset so a later attendive phase does not react from a stale request.
			DoFleeOrAttack = false;
		}		
	}
	#endregion
	
	#region Foe reached and react as foe was noticed methods
	/*
	 * set wolf to foe reached or let the wolf follow that fucker
	 */
	protected override void ReactAsFoeWasNoticed(GameObject foe)
	{
		// different logic for wolf attack in hideout_mini. the wolf surrounds the ring
		if (global::Evolution.IndianHunter.StateManager.LevelStates.Level.LevelID == global::Evolution.IndianHunter.Types.LevelID.hideout_mini)
		{
			if (targetFoe == null)
			{
				// Only the first noticed foe starts the attack loop; later foes are ignored while
				// targetFoe is set.
				targetFoe = foe; // this way it is more universal where the Hunter is aproaching from
				// there could be other foes in the level that have the wolf attack as well ... but since there is only one hunter this should be ok
				StartCoroutine("AttackFoe");
			}
		}
		else
		{
			base.ReactAsFoeWasNoticed(foe);
		}
	}
	
	/*
	 * 	check the distance between NPC and foe and dependent on the distance
	 * 	set foe as reached or ask the NPC to go on the way
	 */
	protected override IEnumerator _CheckDistanceBetweenNPCAndFoe(GameObject theFoe)
	{
		if (theFoe != null)
		{
			// Polled every frame until the foe is within DistanceForFoeReached; if the foe is
			// destroyed mid-loop, its transform access fails.
			while (Vector3.Distance(gameObject.transform.position, theFoe.transform.position) > DistanceForFoeReached)
			{
				yield return null;
			}
			
			FoeReached(theFoe);
		}		
	}
	
	/*
	 * known bisons reached given foe, let the NPC look to foe and start bison reaction animation
	 */
	protected override void FoeReached(GameObject foe)
	{
		StopFollowing();
		// Clears the path so the wolf does not keep walking while it attacks.
		NPCPart.ResetCurrentPath();
		
		LookToFoe(foe);
		
		StartCoroutine(_StartFoeReachedAnimation(foe));
	}
	
	/*
	 * start foe attacked behavior for this wolf
	 * - the attack animation is played
	 * - afterwards the wolf goes on circling the foe or flees
	 */
	override protected IEnumerator _StartFoeReachedAnimation(GameObject foe)
	{
		if (NPCPart != null && AttackAnimation != null)
		{
			// make bison look as if he attacks actively
			IsAttacking = true;
			
			NPCPart.Speed = 0f;
			NPCPart.MovementState = MovementState.Idle;
			PlayAnimation(AttackAnimation.clip.name, false);
			
			yield return new WaitForSeconds(AttackAnimation.clip.length * 0.5f);
		}
		
		// Together with the wait above, this waits one full clip length after the attack starts.
		if (AttackAnimation != null)
			yield return new WaitForSeconds(AttackAnimation.clip.length * 0.5f);
		IsAttacking = false;
		IsFollowingAndAttacking = false;
		// Marked circling so DestinationReached below takes the circle branch in hideout_mini
		// instead of the base behaviour.
		IsCircling = true;
		IsRunning = true;
		if (!IsFleeing)
			DestinationReached(this.gameObject.GetComponent<Evolution.IndianHunter.Character.NPC.BisonWaypoint>());
		else
			Flee ();
	}
	#endregion 
	
	#region wolf behavior in hideout_mini
	/*
	 * 	attack foe in given distance.
	 */
	protected IEnumerator AttackFoe()
	{
		while (true)
		{
			// Too far from the hunter: stop circling and run towards the hunter's position.
			if(Vector3.Distance(targetFoe.transform.position,transform.position) > WolfAproachThreshhold && !IsFollowingAndAttacking)
			{
				
				if (IsCircling)
				{
					StopCoroutine("CirclePlayer");
					IsCircling = false;
				}
				IsRunning = true;
				MoveToWaypoint(GetWayPointOnPlayerPosition());
			}
			
			else if (!IsFollowingAndAttacking)
			{
				if (IsFollowing)
				{
					IsFollowing = false;
				}
				
				if (!IsCircling)
				{
					StartCoroutine("CirclePlayer");
					IsCircling = true;
				}
			}
			yield return new WaitForSeconds(.3f);
			// Checked only after the wait, so the loop ends at most 0.3 s after fleeing starts.
			if (IsFleeing)
			{
				break;
			}
		}
	}
	
	
	/*
	 * 	gets a waypoint slightly to the side of the hunter and runs there
	 */
	private BisonWaypoint GetWayPointOnPlayerPosition()
	{
		BisonWaypoint myWayPoint = wayPointObject.GetComponent<BisonWaypoint>();
		// The wolf counts the waypoint as reached within 2 units.
		myWayPoint.MaxDistance = 2;
		myWayPoint.transform.position = targetFoe.transform.position;
		return myWayPoint;
	}
	
	/*
	 * 	rune around player in a radial circle
	 */
	protected IEnumerator CirclePlayer()
	{
		while (!IsFleeing)
		{
			IsCircling = true;
			MoveToWaypoint(GetCircleWaypointOnPlayer());
			// A new circle point is chosen every second, whether or not the last one was reached.
			yield return new WaitForSeconds(1f);
		}
	}
	
	/*
	 * reaches a circle waypoint. either the hunter wins and flees, or hunter steps to close and gets the attack
	 */
	protected override void DestinationReached(BisonWaypoint theWayPoint)
	{
		if (IsCircling 
		    && global::Evolution.IndianHunter.StateManager.LevelStates.Level.LevelID == global::Evolution.IndianHunter.Types.LevelID.hideout_mini 
		    && !IsFleeing)
		{
			IsRunning = false;
			// Range with an int upper bound is exclusive, so with reciprocalAttackChance 2 the
			// wolf attacks on half of the arrivals.
			int attack = UnityEngine.Random.Range(0, reciprocalAttackChance); 
			if (attack == 0)
			{
				FleeOrAttack(targetFoe);
			}
			else
			{
				MoveToWaypoint(GetCircleWaypointOnPlayer());
			}
		}
		else
		{
			base.DestinationReached(theWayPoint);
		}
	}
	
	/*
	 * every 2 seconds or if the player moved towards the activity area, look at him and recalculate the waypoint
	 */
	protected IEnumerator LookToPlayerWaitAndGoToNextWaypoint()
	{
		while (true)
		{
			LookToFoe(targetFoe);
			yield return new WaitForSeconds(2f);
			MoveToWaypoint(GetCircleWaypointOnPlayer());
		}
	}
	
	/*
	 * get a waypoint in a circle around the hunter with a distance of targetCircleDistance
	 */
	protected BisonWaypoint GetCircleWaypointOnPlayer()
	{
		if (intitialCircleAngle==0.0f)
			intitialCircleAngle = UnityEngine.Random.Range(0.0f,270.0f);
		// Each step moves 10 to 25 degrees further around the hunter; the modulo keeps the angle
		// in 0 to 360.
		intitialCircleAngle += UnityEngine.Random.Range(10.0f,25.0f);
		intitialCircleAngle %= 360.0f;
		// The circle lies in the x/z plane and the hunter's height is reused for y.
		Vector2 pointOnCircle = PointOnCircle(targetCircleDistance, intitialCircleAngle, new Vector2(targetFoe.transform.position.x, targetFoe.transform.position.z));
		BisonWaypoint myWayPoint = wayPointObject.GetComponent<BisonWaypoint>();
		myWayPoint.MaxDistance = 2;
		myWayPoint.transform.position = new Vector3(pointOnCircle.x, targetFoe.transform.position.y, pointOnCircle.y);
		return myWayPoint;
	}
	
	/*
	 * calculate a point on a barycentric circle
	 */
	protected static Vector2 PointOnCircle(float radius, float angleInDegrees, Vector2 origin)
	{
		// Convert from degrees to radians via multiplication by PI/180        
		float x = (float)(radius * Math.Cos(angleInDegrees * Math.PI / 180F)) + origin.x;
		// Example: radius 5, angle 90 and origin (1,2) give (1,7).
		float y = (float)(radius * Math.Sin(angleInDegrees * Math.PI / 180F)) + origin.y;
		
		return new Vector2(x, y);
	}
	
	/*
	 * 	check if player is moving towards the activity
	 */
	private bool PlayerMoved()
	{
		return (Vector3.Distance(targetFoe.transform.position, lastFoePosition) > PlayerMovedThreshhold);
	}
	#endregion

	#region Attack and Wound related methods
	/*
	 * dead wolves don't move
	 */
	protected override void Die()
	{
		StopCoroutine("AttackFoe");
		StopCoroutine("CirclePlayer");
		
		// Only kill_wolf is added, and only while not complete, so the window shows once per
		// completion.
		List<KeyValuePair<global::Evolution.Achievements.AchievementIdentifier, double>> unlockedAchievements = new List<KeyValuePair<global::Evolution.Achievements.AchievementIdentifier, double>>();
		
		// if wolf is dead, update kill wolf achievement
		if (!global::Evolution.Achievements.AchievementManager.Instance.IsAchievementComplete(global::Evolution.Achievements.AchievementIdentifier.General_Kill_Wolf))
		{
			unlockedAchievements.Add(new KeyValuePair<global::Evolution.Achievements.AchievementIdentifier, double>(global::Evolution.Achievements.AchievementIdentifier.General_Kill_Wolf, 100));
		}		
		
		// The list may be empty here.
		global::Evolution.Achievements.AchievementManager.Instance.AddAchievementsProgress(unlockedAchievements);
		
		foreach (KeyValuePair<AchievementIdentifier, double> anAchievement in unlockedAchievements)
		{
			UIContext.Instance.GetComponent<UIStateContainer>("IH:Ingame", true).AddChild(new AchievementWindow(anAchievement.Key.ToString()));
		}
		
		// Base death runs before listeners are told.
		base.Die();

		// Notify listeners that the wolf just died
		Action temp = _WolfDied;
		
		// Trigger the event		
		if (temp != null)
		{
			temp();
		}
	}
	#endregion
	
	#region OverRidden properties and methods
	
	/*
	 * 	hits are handled by the base behaviour
	 */
	public override bool WeWereHit(GameObject theHitBodyPart, GameObject theCollider, Vector3 thePoint, Vector3 direction)
	{
		bool wasAWeakSpot = base.WeWereHit(theHitBodyPart, theCollider, thePoint, direction);
				
		return (wasAWeakSpot);
	}
	#endregion
	
	#region public methods
	
	/// <summary>
	/// Delays ReactAsFoeWasNoticed by x seconds; while targetFoe is set in hideout_mini, the
	/// delayed call does nothing.
	/// </summary>
	IEnumerator WaitXSecondsThenReactAsFoeWasNoticed(int x, GameObject foe)
	{
		yield return new WaitForSeconds(x);
		
		ReactAsFoeWasNoticed(foe);
	}
	public void AttackFoeInXSeconds(int x, GameObject foe)
	{
		StartCoroutine(WaitXSecondsThenReactAsFoeWasNoticed(x, foe));
	}
	#endregion 
}
