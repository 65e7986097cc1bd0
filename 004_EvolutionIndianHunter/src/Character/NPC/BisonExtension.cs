/*
 * Bison behaviour layered on the escape behaviour. It turns sightings, sounds, smells and spear
 * hits into fleeing, and it scores kills by bison type. It unlocks achievements and can carry a
 * Level 2 wound over into Level 4. In group levels one bison is lead: it picks waypoints, wait
 * times and flee targets, and it pushes them to the rest of the herd through SetCurrentWaypoint
 * and Flee. Awake must fill the herd list before FindLead runs, because lead election reads that
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UnityEngine;

using Evolution;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.Quests;
using Evolution.Achievements;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.Character.NPC
{
[RequireComponent(typeof(NpcCharacter))]

public class BisonExtension : EscapeBehaviour, ISeeSenseCallback, IHearSenseCallback, ISmellSenseCallback 
{
	/// <summary>
	/// Subscribers get the spear that hit, the body part, the hit point and the direction.
	/// </summary>
	public delegate void BisonHitDelegate(GameObject bySpear, GameObject which, Vector3 point, Vector3 direction);
	/// <summary>
	/// The backing delegate is static, so a handler added through any bison receives hits on every
	/// bison.
	/// </summary>
	public event BisonHitDelegate BisonHit
	{
		add
		{
			_BisonHitDelegate += value;
		}
		remove
		{
			_BisonHitDelegate -= value;
		}
	}

	/// <summary>
	/// Raised only from Die, and only outside Level 2.
	/// </summary>
	public event System.Action BisonDied
	{
		add
		{
			_BisonDied += value;
		}
		remove
		{
			_BisonDied -= value;
		}
	}

	public string BelongsToGroupTag = "";
	public bool IsWounded = false;
	public bool IsWhiteBison = false;
	public bool IsMale = true;
	public int lifePoints = 12;
	public bool IsChild = false;

	private System.Action _BisonDied = null;

	/// <summary>
	/// Shared across all instances; see BisonHit.
	/// </summary>
	private static BisonHitDelegate _BisonHitDelegate = null;

	/// <summary>
	/// Both flags are set when the LEVEL02_HUNT_BISON quest action starts; stopping it clears only
	/// the points flag, so the special escape stays armed.
	/// </summary>
	private bool _Level2PointsActive = false;
	private bool _Level2SpecialEscapeActive = false;

	/// <summary>
	/// Herd members. The list may include this bison, and entries may be null when a tagged object
	/// has no BisonExtension, so every loop checks for null.
	/// </summary>
	private List<BisonExtension> Bisons = new List<BisonExtension>();

	private bool _IsLead = false;
	private BisonExtension _Lead = null;

	private Seeker _Seeker = null;

	/// <summary>
	/// With an empty group tag every BisonExtension in the scene forms one herd; otherwise only
	/// objects carrying that tag do, so this bison is in its own list only if it has the tag
	/// itself.
	/// </summary>
	private void _FillBisonsContainer()
	{
		if(BelongsToGroupTag.Length == 0)
		{
			Bisons = FindObjectsOfType(typeof(BisonExtension)).Cast<BisonExtension>().ToList<BisonExtension>();
		}
		else
		{
			GameObject[] bisonSearch = GameObject.FindGameObjectsWithTag(BelongsToGroupTag);
			if(bisonSearch != null)
			{
				foreach(GameObject aBison in bisonSearch)
				{
					if(aBison != null)
					{
						Bisons.Add(aBison.GetComponent<BisonExtension>());
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores a Level 2 hit in Level 4: the bison must already be marked wounded and tagged
	/// Level4BisonGroup2. The saved part name is searched in head, then chest, then the remaining
	/// parts, and the saved spear is attached there.
	/// </summary>
	private void _WoundBisonIfNeccessary()
	{
		if(_IsLevel4() && IsWounded && gameObject.tag == "Level4BisonGroup2" && StateManager.Level2BisonWoundState.HitBodyPart != "")
		{
			GameObject aBodyPart = _FindBodyPart(StateManager.Level2BisonWoundState.HitBodyPart, CollisionBodyPartsHead);
			aBodyPart = aBodyPart == null ? _FindBodyPart(StateManager.Level2BisonWoundState.HitBodyPart, CollisionBodyPartsChest) : aBodyPart;
			aBodyPart = aBodyPart == null ? _FindBodyPart(StateManager.Level2BisonWoundState.HitBodyPart, CollisionBodyPartsRest) : aBodyPart;

			if(aBodyPart != null)
			{
				_AttachSavedWeaponToNPC(StateManager.Level2BisonWoundState.LocalSpearRotation, StateManager.Level2BisonWoundState.SpearLocalDirection, aBodyPart, StateManager.Level2BisonWoundState.SpearLocalPosition, true);
			}

			IsWounded = true;
		}
	}

	protected override void Awake()
	{
		// Waypoints are registered before base.Awake runs.
		AddWaypointsToContainer("BisonWaypoint");

		base.Awake();
		_FillBisonsContainer();
		FindLead();

		_WoundBisonIfNeccessary();

		// Expects a Seeker on the same object; failed paths come back through HandlePathCallback.
		_Seeker = GetComponent<Seeker>();
		_Seeker.pathCallback += HandlePathCallback;

		EvoApplication.ActionChannels["QUESTS"].Add(HandleQuestActionData);
	}

	private bool _UseRandomIdleClipPositionSet = false;

	private void Update()
	{
		base.Update();

		// Runs once, on the first Update; the flag stops it from repeating.
		if(!_UseRandomIdleClipPositionSet)
		{
			gameObject.GetComponent<NPCAnimationController>().UseRandomIdleClipPosition = true;
			_UseRandomIdleClipPositionSet = true;
		}
	}

	/// <summary>
	/// The first bison whose list holds no lead becomes lead and points every listed bison at
	/// itself. Example: A, B and C awake in that order with a shared tag; A finds no lead and takes
	/// over, then B and C find A.
	/// </summary>
	protected override void FindLead()
	{
		_Lead = Bisons.FirstOrDefault(p => p._IsLead == true);
		if(_Lead == null)
		{
			_IsLead = true;

			foreach(BisonExtension bison in Bisons)
			{
				if(bison != null)
				{
					bison._Lead = this;
					Debug.Log("Lead Found");
				}
			}
		}
	}

	protected override bool IsLead()
	{
		return _IsLead;
	}

	private void _BeWoundedAndFlee(GameObject theSpear)
	{
		IsWounded = true;

		Destroy(theSpear);
		Flee();
	}

	/// <summary>
	/// Only the first matching case applies, so a male child loses half: 5 points become -2 by
	/// integer division. White bisons subtract the full amount and females add it. Adult males add
	/// nothing in Level 2 unless the hunt quest is running.
	/// </summary>
	protected override void _AddPoints(int points)
	{
		if(IsWhiteBison)
		{
			StateManager.LevelStates.HuntPoints -= points;
		}
		else if(!IsMale)
		{
			StateManager.LevelStates.HuntPoints += points / 1;
		}
		else if(IsChild)
		{
			StateManager.LevelStates.HuntPoints -= points / 2;
		}
		else
		{
			if(!_IsLevel2() || (_IsLevel2() && _Level2PointsActive))
			{
				StateManager.LevelStates.HuntPoints += points;
			}
		}
	}

	private void _SaveWoundStateToPlayerPrefs(Vector3 localPosition, Vector3 spearDirection, Quaternion localRotation, string woundedPartName)
	{
		spearDirection.Normalize();
		StateManager.Level2BisonWoundState = new Level2BisonWoundState(localPosition , spearDirection, localRotation, woundedPartName);
	}

	/// <summary>
	/// In Level 2 the whole override is skipped, base.Die included.
	/// </summary>
	protected override void Die()
	{
		if(!_IsLevel2())
		{
			base.Die();

			if(_BisonDied != null)
			{
				_BisonDied();
			}

			var achievementUnlockRecord = new List<KeyValuePair<AchievementIdentifier, double>>();

			// The kill achievement is reported with progress 100 only while it is incomplete, and
			// a window is shown for each reported entry.
			if(!AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.General_Kill_Bison))
			{
				achievementUnlockRecord.Add(new KeyValuePair<AchievementIdentifier, double>(AchievementIdentifier.General_Kill_Bison, 100));
			}

			if(achievementUnlockRecord != null) AchievementManager.Instance.AddAchievementsProgress(achievementUnlockRecord);

			foreach (var kvp in achievementUnlockRecord)
			{
				UIContext.Instance.GetComponent<UIStateContainer>("IH:Ingame", true).AddChild(new AchievementWindow(kvp.Key.ToString()));
			}
		}
	}

	public override bool WeWereHit(GameObject theHitBodyPart, GameObject theCollider, Vector3 thePoint, Vector3 direction)
	{
		bool wePassedHitCheck = base.WeWereHit(theHitBodyPart, theCollider, thePoint, direction);
		// Group levels clear IsFleeing first because Flee returns early while it is set; this lets
		// a hit redirect the whole herd.
		if(_IsLevelWithBisonGroup())
		{
			IsFleeing = false;
		}

		if(wePassedHitCheck)
		{
			if(_BisonHitDelegate != null)
			{
				_BisonHitDelegate(gameObject, theHitBodyPart, thePoint, direction);
			}

			// The special escape records the Level 2 achievement and saves the wound. It removes
			// the senses and a child box collider, then runs to the object named EscapePoint on
			// the LevelBorderMask layer.
			if(_IsLevel2() && _Level2SpecialEscapeActive)
			{
				var achievementUnlockRecord = new List<KeyValuePair<AchievementIdentifier, double>>();

				if(!AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.Level_2_Bison))
				{
					achievementUnlockRecord.Add(new KeyValuePair<AchievementIdentifier, double>(AchievementIdentifier.Level_2_Bison, 100));
				}

				AchievementManager.Instance.AddAchievementsProgress(achievementUnlockRecord);

				foreach (var kvp in achievementUnlockRecord)
				{
					UIContext.Instance.GetComponent<UIStateContainer>("IH:Ingame", true).AddChild(new AchievementWindow(kvp.Key.ToString()));
				}

				// Point and spear direction are stored in the hit part's local space, so Level 4
				// can reattach the spear to the part with the same name.
				_SaveWoundStateToPlayerPrefs(theHitBodyPart.transform.worldToLocalMatrix.MultiplyPoint(thePoint), theHitBodyPart.transform.worldToLocalMatrix.MultiplyVector(theCollider.transform.forward), theCollider.transform.localRotation, theHitBodyPart.name);

				Destroy(GetComponent<NPCHearSense>());
				Destroy(GetComponent<NPCSeeSense>());
				Destroy(GetComponent<NPCSmellSense>());
				Destroy(GetComponentInChildren<BoxCollider>());

				var escapeWayPoint = GameObject.Find("EscapePoint").GetComponent<BisonWaypoint>();
				FleeToNewWaypoint(escapeWayPoint);

				int levelBorderMaskLayer =  LayerMask.NameToLayer("LevelBorderMask");
				gameObject.layer = levelBorderMaskLayer;
			}
			else
			{
				Flee();
			}
		}

		return wePassedHitCheck;
	}

	private void HandlePathCallback(Pathfinding.Path path)
	{
		if(path.error)
		{
			Debug.Log("Need a new path");
			if(IsFleeing)
			{
				Flee();
			}
		}
	}

	private void HandleQuestActionData(ActionData data)
	{
		if(data.Name == "LEVEL02_HUNT_BISON")
		{
			if (data.State == ActionState.Started)
			{
				_Level2PointsActive = true;
				_Level2SpecialEscapeActive = true;
			}
			else if (data.State == ActionState.Stopped)
			{
				_Level2PointsActive = false;
			}
		}
	}

	/// <summary>
	/// In group levels the target is the waypoint farthest from the lead, and every herd member is
	/// sent there; a lone bison uses its own position.
	/// </summary>
	protected override void Flee()
	{
		if(!IsFleeing)
		{
			if(_IsLevelWithBisonGroup())
			{
				GameObject use = _IsLead ? gameObject : _Lead.gameObject;
				BisonWaypoint whereTo = GetFarthestWaypointFromHere(use.transform.position);

				foreach(BisonExtension bison in Bisons)
				{
					if(bison != null)
					{
						bison.FleeToNewWaypoint(whereTo);
					}
				}
			}
			else
			{
				FleeToNewWaypoint(GetFarthestWaypointFromHere(gameObject.transform.position));
			}
		}
	}

	/// <summary>
	/// Sense reactions are ignored within one second of the last waypoint change.
	/// </summary>
	public void HasSeen(GameObject who)
	{
		if(Time.time - GetLastWaypointChangeTimeStamp() > 1.0f)
		{
			Flee();
		}
	}

	public void HasHeard(GameObject who)
	{
		if(!IsFleeing)
		{
			if(Time.time - GetLastWaypointChangeTimeStamp() > 1.0f)
			{
				Flee();
			}
		}
	}

	public void HasSmelled(GameObject who)
	{
		if(Time.time - GetLastWaypointChangeTimeStamp() > 1.0f)
		{
			Flee();
		}
	}

	private static bool _IsLevel2()
	{
		return StateManager.LevelStates.Level.LevelID == LevelID.Level_02;
	}

	private static bool _IsLevel4()
	{
		return StateManager.LevelStates.Level.LevelID == LevelID.Level_04;
	}

	/// <summary>
	/// Herd behaviour applies in Levels 4, 5, 6 and 13.
	/// </summary>
	private static bool _IsLevelWithBisonGroup()
	{
		return _IsLevel4() || StateManager.LevelStates.Level.LevelID == LevelID.Level_05 || StateManager.LevelStates.Level.LevelID == LevelID.Level_06 || StateManager.LevelStates.Level.LevelID == LevelID.Level_13;
	}

	protected override BisonWaypoint GetNextWaypointFromHere()
	{
		BisonWaypoint returnWaypoint = null;

		if(_IsLevelWithBisonGroup())
		{
			// Followers get no waypoint of their own; they receive the lead's choice through
			// SetCurrentWaypoint.
			returnWaypoint = _IsLead ? _GetAWaypointFromHere(gameObject.transform.position, false, 1) : null;
		}
		else
		{
			// Outside group levels a far or a near waypoint is chosen with equal odds.
			returnWaypoint = UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5 ? GetAFarWaypointFromHere(gameObject.transform.position) : GetANearWaypointFromHere(gameObject.transform.position);
		}

		return returnWaypoint;
	}

	private float _TheOldDistance = 0.0f;
	private bool _IsNotMoving  = false;
	private float _NotMovingStartTimeStamp = 0.0f;

	/// <summary>
	/// Counts as stalled when the distance changes by at most 0.035 per call and is under 15.
	/// Example: 10.00 then 9.98 starts the timer; after more than 2 seconds the bison is told to
	/// stop where it stands, and true is returned once.
	/// </summary>
	protected override bool IsNotMovingAnymore(float theDistance)
	{
		bool notMoving = false;

		if(Math.Abs(theDistance - _TheOldDistance) <= 0.035 && theDistance < 15.0f)
		{
			if(!_IsNotMoving)
			{
				_NotMovingStartTimeStamp = Time.time;
				_IsNotMoving = true;
			}
			else
			{
				if(Time.time - _NotMovingStartTimeStamp > 2.0f)
				{
					NotMovingAnymore();
					_Character.SetDestination(_Character.transform.position, 4.0f, 0.4f);
					_IsNotMoving = false;
					notMoving = true;
				}
			}
		}
		else
		{
			// Any real movement, or any distance of 15 or more, resets the stall timer.
			_IsNotMoving = false;
			_NotMovingStartTimeStamp = Time.time;
		}

		_TheOldDistance = theDistance;
		return notMoving;
	}

	/// <summary>
	/// Group lead waits 40 to 65, followers 0 so they move at once, and bisons outside group levels
	/// wait 3 to 10.
	/// </summary>
	protected override float GetMinMaxWaypointWaitTime(bool isMin)
	{
		int theWaitTime = 10;

		if(_IsLevelWithBisonGroup())
		{
			if(_IsLead)
			{
				theWaitTime = isMin ? 40 : 65;
			}
			else
			{
				theWaitTime = 0;
			}
		}
		else
		{
			theWaitTime = isMin ? 3 : 10;
		}

		return theWaitTime;
	}

	protected override void DestinationReached(BisonWaypoint theWayPoint)
	{
		IsFleeing = false;
		SetRunning(false);
		if(_IsLevelWithBisonGroup())
		{
			// A follower drops its waypoint on arrival and waits for the lead's next one.
			if(!_IsLead)
			{
				SetCurrentWaypoint(null);
			}
		}
	}

	protected override GameObject GetLead()
	{
		return _Lead != null ? _Lead.gameObject : null;
	}

	protected override void SetCurrentWaypoint(BisonWaypoint theWaypoint)
	{
		// Only the lead propagates, and it skips itself. Followers are not lead, so their own call
		// does not recurse further.
		if(_IsLevelWithBisonGroup() && _IsLead)
		{
			foreach(BisonExtension bison in Bisons)
			{
				if(bison != null && bison != this)
				{
					bison.SetCurrentWaypoint(theWaypoint);
					bison.IsFleeing = IsFleeing;
				}
			}
		}

		base.SetCurrentWaypoint(theWaypoint);
	}

	/// <summary>
	/// Some weapons kill outright: the listed ones on a head or chest hit, the others anywhere. The
	/// current arrow type counts only when a bow made the hit.
	/// </summary>
	protected override void _Wound(GameObject theHitBodyPart, WeaponBase weapon)
	{
		// Read before base._Wound; it gives the currently selected arrow type, which matters only
		// for bow hits below.
		WeaponStats bowStats = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Arrow);

		base._Wound(theHitBodyPart, weapon);
		// Both checks run after base._Wound and override the life it left. Example: Bow9 on a leg
		// fails this check but still kills below if the arrow is Arrow3.
		if
		(
			(weapon.Stats.name == "Spear9" || weapon.Stats.name == "Tomahawk8" || weapon.Stats.name == "Bow9" || weapon.Stats.name == "Bow10") &&
			 (CollisionBodyPartsChest.Contains(theHitBodyPart) || CollisionBodyPartsHead.Contains(theHitBodyPart))
		)
		{
			Lifepoints = 0;
		}

		// Contains matches every weapon whose name includes Bow, such as Bow9 and Bow10.
		if
		(
			(weapon.Stats.name.Contains("Bow") && (bowStats.name == "Arrow4" || bowStats.name == "Arrow5" || bowStats.name == "Arrow3"))
			||
			(weapon.Stats.name == "Spear10" || weapon.Stats.name == "Tomahawk9" || weapon.Stats.name == "Tomahawk10")
		)
		{
			Lifepoints = 0;
		}
	}
}
}
