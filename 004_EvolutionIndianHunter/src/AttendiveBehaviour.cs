using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;

/// <summary>
/// Base for animals that stop and watch a noticed foe, then either return to idle or hand over to
/// FleeOrAttack, which each subclass defines.
/// </summary>
public abstract class AttendiveBehaviour : NPCBaseWithBodyParts, ISeeSenseCallback, IHearSenseCallback, ISmellSenseCallback
{
	public List<Animation> AttendiveAnimations = new List<Animation>();
	public BisonWaypoint HidingPlace = null;
	
	/// <summary>
	/// Index of the clip to play on the next notice; it starts at the first clip and is re-rolled
	/// after each use.
	/// </summary>
	private int _RandomAttendiveAnimationIndex = 0 ;
	/// <summary>
	/// Time of the last accepted notice, used to ignore notices less than half a second apart.
	/// </summary>
	protected float _LastNoticeTimeStamp = 0;
	private bool _UseRandomIdleAnimationsSet = false ;
	
	
	/// <summary>
	/// The foe must get this much closer than where it stood when first noticed to end watching
	/// early, e.g. noticed at 10 units, a flee or attack starts at 8 or less.
	/// </summary>
	protected float approachThreshold = 2.0f;
	protected NpcCharacter NPCPart = null;
	
	protected Boolean IsAttendive = false;
	protected Boolean DoFleeOrAttack = false;
	
	//// game start, some initializations.
	
	protected override void Awake ()
	{
		base.Awake();
		NPCPart = gameObject.GetComponent<NpcCharacter>();
	}
	
	protected void Update ()
	{
		base.Update();
		// Runs every frame, but the flag makes the setup happen only once, on the first Update
		// that runs.
		_InitializeRandomIdleAninmations();
	}
	
	/// callback for attendive eyesense behaviour
	public void HasSeen (GameObject who)
	{
		ReactAsFoeWasNoticed(who);
	}
	
	// callback for attendive earsense behaviour
	public void HasHeard(GameObject who)
	{
		// Sound only counts while the player moves, so a hunter standing still is not heard.
		if (IsPlayerMoving() == true)
		{
			ReactAsFoeWasNoticed(who);
		}
	}
		
	// callback for attendive smellsense behaviour
	public void HasSmelled (GameObject who)
	{
		ReactAsFoeWasNoticed(who);	
	}
	
	
	// for idle animation to play ,we set the randomidleclippostion to true once!
	private void _InitializeRandomIdleAninmations()
	{
		if (_UseRandomIdleAnimationsSet == false)
		{
			NPCAnimationController lAnimationcontroller = GetComponent<NPCAnimationController>();
			if (lAnimationcontroller != null)
			{
				lAnimationcontroller.UseRandomIdleClipPosition = true;
			}
			// Set even without an animation controller, so the lookup is not repeated every frame.
			_UseRandomIdleAnimationsSet = true;
		}
	}
	
	// set the animation name to play and if it is an idle than set the corresponding bool
	protected void PlayAnimation(string animationName, bool isIdle)
	{
		NPCAnimationController lAnimationcontroller = GetComponent<NPCAnimationController>();
		if (lAnimationcontroller != null)
		{
			lAnimationcontroller.PlayAnimation(animationName,isIdle);
		}
	}
	
	
	// Returns the current attendive animation and picks a random one for the next time
	protected Animation _GetRandomAttendiveAnimation()
	{
		Animation lAttendiveAnimation = null;
		// A null or empty list yields null, and BeAttendive then skips the watch.
		if (AttendiveAnimations != null && AttendiveAnimations.Count > 0)
		{
			lAttendiveAnimation = AttendiveAnimations[_RandomAttendiveAnimationIndex];
			// Range with ints excludes the upper bound, so the result is already below Count and
			// the modulo does not change it.
			_RandomAttendiveAnimationIndex = UnityEngine.Random.Range(0,AttendiveAnimations.Count) % AttendiveAnimations.Count;
		}
		
		return lAttendiveAnimation;
	}
	
	/// <summary>
	/// True hands the body over to scripted animation by disabling NpcCharacter and marking the
	/// animal attentive; false gives it back. Calls must come in pairs or the character stays
	/// disabled.
	/// </summary>
	protected void PrepareRestorePrePostPlayAnimationState(bool doPrepare)
	{
		GetComponent<NpcCharacter>().enabled = !doPrepare ;
		IsAttendive = doPrepare;
	}
	
	// An NPC is notices the presence/scent/sound of a player and responds with getting up and looking toards the player.
	protected virtual IEnumerator BeAttendive(GameObject foe)
	{
		// The IsAttendive check stops a second coroutine from running while one is already
		// watching.
		if(NPCPart != null && IsAttendive == false)
		{
			Animation lAttendiveAnimation = _GetRandomAttendiveAnimation();
			if (lAttendiveAnimation == null)
				yield break;
			LookToFoe(foe);
		
			PrepareRestorePrePostPlayAnimationState(true);
		
			// Watching ends at the latest when one play of the chosen clip has finished.
			float lTimeStampAwareAnimEnds = Time.time + lAttendiveAnimation.clip.length;
			// The distance at the moment of noticing is the baseline that later approaches are
			// measured against.
			float lInitialDistanceToFoe = Vector3.Distance(gameObject.transform.position,foe.transform.position);
		
			// while animation is played
			while (ShouldStayAttendive(foe,lTimeStampAwareAnimEnds,lInitialDistanceToFoe)==true)
			{
				// Checked once a second, so a clip that ends early is restarted until the watch
				// time runs out.
				if (animation.IsPlaying(lAttendiveAnimation.clip.name) == false)
					PlayAnimation(lAttendiveAnimation.clip.name,false);
				
				yield return new WaitForSeconds(1.0f);
			}
		
			// restoring the state that was changed before playing the animation.
			PrepareRestorePrePostPlayAnimationState(false);
			//// call flee or attack
			if (DoFleeOrAttack == true)
				FleeOrAttack(foe);
			else
				PlayAnimation("",true);
				
			// Cleared so the next notice starts undecided.
			DoFleeOrAttack = false;
		}
		
		yield break;
	}
	
	protected virtual bool ShouldStayAttendive(GameObject foe, float timeStampAwareAnimEnds,float initialDistanceToFoe)
	{
		bool lStayAttendive = true ;
		
		// if foe comes near treatened vicinity.
		if(Vector3.Distance(gameObject.transform.position,foe.transform.position) <= (initialDistanceToFoe - approachThreshold))
		{
			DoFleeOrAttack = true ;
			lStayAttendive = false ;
		}
		else if (Time.time - timeStampAwareAnimEnds >= 0)
		{
			DoFleeOrAttack = false ;
			lStayAttendive = false ;
		}
		
		return lStayAttendive ;
	}
	
	protected void LookToFoe(GameObject foe)
	{
		if (NPCPart != null && foe != null)
		{
			// Waypoint travel is stopped so movement does not turn the animal away from the foe
			// again.
			StopGotoWayPoint();
			Vector3 lViewDirection = foe.transform.position - gameObject.transform.position;
			lViewDirection.Normalize();
			Quaternion newRotation = Quaternion.LookRotation(lViewDirection,Vector3.up);
			transform.rotation = newRotation;
		}
	}
	
	protected abstract void FleeOrAttack(GameObject theFoe);
	
	protected virtual void ReactAsFoeWasNoticed(GameObject foe)
	{
		// A fleeing or attacking animal ignores new notices, as does one noticed less than 0.5
		// seconds ago.
		if (IsFleeing == false && Attacks() == false && Time.time - _LastNoticeTimeStamp > 0.5)
		{
			if (IsFollowing == false && IsAttendive ==false)
			{
				// Started by name so WeWereHit can stop it with StopCoroutine("BeAttendive").
				StartCoroutine("BeAttendive", foe);
				_LastNoticeTimeStamp = Time.time;
			}
		}
	}
	
	public BisonWaypoint _GetFleePoint()
	{
		BisonWaypoint lFleeTowards = null;
		// If the animal already stands at its hiding place, a far waypoint is used instead, so
		// fleeing always moves it somewhere else.
		if (HidingPlace != null && GetNearestWaypointFromHere(gameObject.transform.position) != HidingPlace)
		{
			lFleeTowards = HidingPlace;
		}
		else
		{
			lFleeTowards = GetAFarWaypointFromHere(gameObject.transform.position);
		}
		
		return lFleeTowards;
	}
	
	// time to clear the reqd flags that are set in order to run this state
	protected virtual void DoBeforeFleeOrAttackWork()
	{
		PrepareRestorePrePostPlayAnimationState(false);
	}
	
	//// move to next waypoint , on reach for instance.
	protected override bool CanMoveToNextWaypoint ()
	{
		return	!IsFollowing
				&& !IsAttendive 
				&& !IsFleeing
				&& gameObject.GetComponent<NpcCharacter>().State != CharacterState.Dead;
	}
	
	protected virtual bool Attacks()
	{
		return false;
	}
	
	public override bool WeWereHit(GameObject theHitBodyPart, GameObject theCollider, Vector3 thePoint, Vector3 direction)
	{
		bool lWasWounded = base.WeWereHit(theHitBodyPart,theCollider,thePoint, direction);
		// A hit cuts the watch short and gives control back to the character right away.
		if (IsAttendive)
		{
			StopCoroutine("BeAttendive");
			PrepareRestorePrePostPlayAnimationState(false);
		}
		return lWasWounded;
	}
}
