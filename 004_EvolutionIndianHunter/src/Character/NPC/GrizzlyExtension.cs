/*
 * Grizzly bear behaviour built on AttackBehaviour. On wake it registers "GrizzlyWaypoint"
 * waypoints and wanders between nearby ones, pausing 10 to 52 seconds. A hit makes it attack if it
 * is attentive; otherwise it first runs away from the throw and then watches the foe. A cub never
 * attacks: it flees and hands the foe to MotherGrizzly. Some weapons remove half the original life
 * points on top of base damage. A kill credits the bear achievement once.
 */
using System;
using System.Collections;

using Evolution.IndianHunter.Quests.Conditions; 
using Evolution.Achievements;
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
	[RequireComponent(typeof(NpcCharacter))]
	public class GrizzlyExtension : AttackBehaviour, INPCDistanceConditionCallback
	{
		void Awake()
		{
			base.Awake();
			AddWaypointsToContainer("GrizzlyWaypoint");
		}
	
		protected override BisonWaypoint GetNextWaypointFromHere ()
		{	
			return GetANearWaypointFromHere(gameObject.transform.position);
		}
		
		protected override float GetMinMaxWaypointWaitTime(bool isMin)
		{
			return isMin ? 10f : 52f;
		}

		//we need to stop the bear from moving when it is fleeing!!!!!!
		protected override bool CanMoveToNextWaypoint()
		{
			// A fleeing bear keeps its flee path even when the base rules would send it on to a
			// waypoint.
			return base.CanMoveToNextWaypoint() && !IsFleeing;
		}
		
		protected override void StopFollowing() 
		{
			base.StopFollowing();
			
			// Idle animation and walking pace are restored only when NPCPart exists.
			if(NPCPart != null)
			{
				NPCPart.AllowAutomaticIdleAnimation = true;
				SetRunning(false);
			}
		}
	
		protected override void Die()
		{
			System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Evolution.Achievements.AchievementIdentifier, double>> achievementProgress;
		
			achievementProgress = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Evolution.Achievements.AchievementIdentifier, double>>();
			// The list gets an entry only while the achievement is incomplete, so later kills show
			// no achievement window.
			if(AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.General_Kill_Bear) == false)
			{
				achievementProgress.Add(new System.Collections.Generic.KeyValuePair<Evolution.Achievements.AchievementIdentifier, double>(AchievementIdentifier.General_Kill_Bear, 100));
			}
			AchievementManager.Instance.AddAchievementsProgress(achievementProgress);
			
			foreach(System.Collections.Generic.KeyValuePair<Evolution.Achievements.AchievementIdentifier, double> progress in achievementProgress)
			{
				((Lanvovio.Mobile.UIContext.Instance).GetComponent<UIStateContainer>("IH:Ingame", true)).AddChild(new Evolution.IndianHunter.GUI.Controls.AchievementWindow(progress.Key.ToString()));
			}
			
			base.Die();
		}
		
		public void GameObjectReached(GameObject theGameObject)
		{
			FoeReached(theGameObject);
		}

		protected override void _Wound(GameObject theHitBodyPart, WeaponBase weapon)
		{
			
			WeaponStats arrowStats;
			
			arrowStats = StateManager.GetWeaponStats(new Nullable<IH_ItemType>(IH_ItemType.WEAPON_Arrow));
			
			base._Wound(theHitBodyPart, weapon);

			// With OriginalLifepoints 100, any of these four cases takes an extra 50 after base
			// damage. The arrow check reads StateManager's arrow stats, not the stats of the
			// weapon that hit.
			if(weapon.Stats.name.Contains("Bow") && arrowStats.name == "Arrow4") 
			{
				Debug.Log("Shots Fired!");
				Lifepoints -= (OriginalLifepoints/2);
			}
			else if(weapon.Stats.name.Contains("Bow") && arrowStats.name == "Arrow5") 
			{
				Debug.Log("Shots Fired!");
				Lifepoints -= (OriginalLifepoints/2);
			}
			else if(weapon.Stats.name == "Spear10") 
			{
				Debug.Log("Shots Fired!");
				Lifepoints -= (OriginalLifepoints/2);
			}
			else if(weapon.Stats.name == "Tomahawk9")
			{
				Debug.Log("Shots Fired!");
				Lifepoints -= (OriginalLifepoints/2);
			}
		}
		
		public bool IsBabyGrizzly = false;
		public GrizzlyExtension MotherGrizzly = null;

		public override bool WeWereHit(GameObject hitBy, GameObject which, Vector3 point, Vector3 direction)
		{
			// The reactions run only when the base class accepts the hit, and the foe is always
			// looked up by the object name "char_child".
			bool ret = base.WeWereHit(hitBy, which, point, direction);
			if(ret)
			{
				if(IsAttendive && !IsFleeing && NPCPart != null)
				{
					GameObject theFoe = GameObject.Find("char_child");
					if(theFoe != null)
						FleeOrAttack(theFoe);
				}
				else if(!IsFleeing && NPCPart != null)
				{
					BecomeAggressive(hitBy, which, point, direction);
				}
			}
			return ret;
		}

		void BecomeAggressive(GameObject hitBy, GameObject which, Vector3 point, Vector3 direction)
		{
			// The throw direction is reversed and flattened, so a spear flying east sets a
			// destination 6 units west of the bear at the same height.
			Vector3 directionOfDanger = direction.normalized;
			directionOfDanger *= -1;
			directionOfDanger.y = 0;
			NPCPart.ResetCurrentPath();
			SetRunning(true);
			NPCPart.SetDestination(transform.position + (directionOfDanger*6.0f), 0.2f, 1f);
			StartCoroutine(_CheckDistanceBetweenNPCAndBecomeAggressiveDestination(transform.position + (directionOfDanger*6.0f)));
		}

		IEnumerator _CheckDistanceBetweenNPCAndBecomeAggressiveDestination(Vector3 Destination) 
		{
			if(IsBabyGrizzly)
			{
				Flee(_GetFleePoint());
				yield return new WaitForSeconds(1.0f);
			}
			int time = 0;
		    // Waits until the bear is within 0.2 of the destination or three one-second checks
		    // have passed, then starts watching the foe.
		    while (Vector3.Distance(gameObject.transform.position, Destination) > 0.2f && time < 3) 
			{
				time++;
		        yield return new WaitForSeconds(1);
		    }
		
			GameObject theFoe = GameObject.Find("char_child");
			if(theFoe != null)
				StartCoroutine(BeAttendive(theFoe));	
		}

		protected override void FleeOrAttack(GameObject theFoe) 
		{
			if(!IsFollowing && !IsBabyGrizzly) 
			{
				StartCoroutine(_FollowAndAttack(theFoe));
				StartCoroutine(_CheckDistanceBetweenNPCAndFoe(theFoe));
			}
			else if(IsBabyGrizzly)
			{
				FleeAndTellMotherToAttack(theFoe);
			}
		}
		
		/// <summary>
		/// MotherGrizzly must be set on a cub. She is not a cub herself, so her FleeOrAttack starts
		/// a real attack.
		/// </summary>
		protected virtual void FleeAndTellMotherToAttack(GameObject theFoe)
		{
			Flee(_GetFleePoint());
			MotherGrizzly.FleeOrAttack(theFoe);
		}
		
		protected override void ReactAsFoeWasNoticed(GameObject foe)
		{
			if(IsBabyGrizzly)
			{
				FleeAndTellMotherToAttack(foe);
			}
			else
				base.ReactAsFoeWasNoticed(foe);

		}
	}
}
