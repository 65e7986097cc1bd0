/*
 * Scripts the level 12 ending, in which two NPCs walk to each other, hug, walk to their horses,
 * mount and ride off while the camera fades out. One instance runs _PlayCutScene as controller and
 * drives its partner, reached through AkechetaNPC, by setting the partner's state and waypoints.
 * DestinationReached moves each instance from a walking state to the next one. The coroutine polls
 * those states every 0.1 seconds to know when to go on. Mounting ends in
 * _MountOnHorseAndRideIntoSunset, which sets the riding state that releases the last wait.
 */
using UnityEngine;
using System.Collections;
using Evolution.IndianHunter.Character.Player;
using System.Collections.Generic;

namespace Evolution.IndianHunter.Character.NPC
{
	[RequireComponent(typeof(NpcCharacter))]
	public class CutSceneExtension :  CrowExtension {
	
		public GameObject AkechetaNPC;
		
		public GameObject AkechetaWaypoint_WalkTo_1;
		public GameObject AkechetaWaypoint_WalkTo_2;
		public GameObject AkechetaWaypoint_RideTo;
		public GameObject AkechetaHorse_WalkTo;
		
		public GameObject ChaytonWaypoint_WalkTo_1;
		public GameObject ChaytonWaypoint_RideTo_1;
		public GameObject ChaytonWaypoint_WalkTo_2;
		public GameObject ChaytonHorse_WalkTo;
		
		public GameObject CameraPosition;
		
		public enum CharacterMovementStateLevel12 {
			IsRidingToAkecheta,
			IsMountingOff,
			IsWalkingToAkecheta,
			IsReadyForEmbracing,
			IsEmbrassingAkecheta,
			IsWalkingToHorse,
			IsMountingOnHorse,
			IsRidingToSunsets,
		}
		
		public enum AkechetaCharacterMovementStateLevel12 {
			IsWalkingToChayton,
			IsReadyForEmbracing,
			IsEmbrassingChayton,
			IsWalkingToHorse,
			IsMountingOnHorse,
			IsRidingToSunsets,
		}
		private CharacterMovementStateLevel12 ChaytonMovementState = CharacterMovementStateLevel12.IsRidingToAkecheta;
		private AkechetaCharacterMovementStateLevel12 AkechetaMovementState = AkechetaCharacterMovementStateLevel12.IsWalkingToChayton;
		
		private CameraController _Camera = null;
		
		/// <summary>
		/// Set to true by _PlayCutScene on the instance running the cutscene. It picks which of the
		/// two state fields DestinationReached and the mount code advance on this instance.
		/// </summary>
		public bool IsController = false;
		
		/// <summary>
		/// Advances only from a walking state, so arrivals in any other state change nothing. The
		/// two checks in a branch cannot chain, because the ready state set by the first is not
		/// tested by the second. Only the partner starts its own mount here; the controller's mount
		/// is started by _PlayCutScene once it sees the mounting state.
		/// </summary>
		protected override void DestinationReached(BisonWaypoint theWayPoint)
		{
			Debug.Log("DestinationReached: "+gameObject.name);
			if(IsController) {
				if(ChaytonMovementState == CharacterMovementStateLevel12.IsWalkingToAkecheta) {
					ChaytonMovementState = CharacterMovementStateLevel12.IsReadyForEmbracing;
				}
				if(ChaytonMovementState == CharacterMovementStateLevel12.IsWalkingToHorse ) {
					ChaytonMovementState = CharacterMovementStateLevel12.IsMountingOnHorse;
				}
				
			} else {
				if(AkechetaMovementState == AkechetaCharacterMovementStateLevel12.IsWalkingToChayton) {
					AkechetaMovementState = AkechetaCharacterMovementStateLevel12.IsReadyForEmbracing;
				}
				if(AkechetaMovementState == AkechetaCharacterMovementStateLevel12.IsWalkingToHorse ) {
					AkechetaMovementState = AkechetaCharacterMovementStateLevel12.IsMountingOnHorse;
					StartMountForEndsequence();
				}
				
			}
		}
		
		public void StartCutScene(CameraController Camera) {
			_Camera = Camera;
			StartCoroutine(_PlayCutScene());
		}

		/// <summary>
		/// Replaces the base coroutine with one that waits one frame and ends.
		/// </summary>
		protected override IEnumerator InitFollowCharacterInLevel12() {
			yield return null;
		}
	
		private IEnumerator _PlayCutScene() {
			// start walking to points
			if(_IsLevel12()) {
			Debug.Log("Starting Cutscene in Level 12");
			// Needs AkechetaNPC to carry a CutSceneExtension and each waypoint object to carry an
			// NPCLevel_12_Waypoint. The camera passed to StartCutScene must be set, since it is
			// moved and faded below.
			CutSceneExtension Akecheta = AkechetaNPC.GetComponent<CutSceneExtension>();
			IsController = true;
			IsRunning = true;
			ChaytonMovementState = CharacterMovementStateLevel12.IsWalkingToAkecheta;
			MoveToWaypoint(ChaytonWaypoint_WalkTo_1.GetComponent<NPCLevel_12_Waypoint>());
			
			Akecheta.IsRunning = true;
			Akecheta.SetAkechetaMovementStateLevel12( AkechetaCharacterMovementStateLevel12.IsWalkingToChayton);
			Akecheta.MoveToWaypoint(AkechetaWaypoint_WalkTo_1.GetComponent<NPCLevel_12_Waypoint>());
			
			// wait until both are in place
			while(ChaytonMovementState == CharacterMovementStateLevel12.IsWalkingToAkecheta ||
				 Akecheta.GetAkechetaMovementState() == AkechetaCharacterMovementStateLevel12.IsWalkingToChayton) {
				yield return new WaitForSeconds(0.1f);
			}
			
			// Reached once DestinationReached has moved both walkers out of their walking states.
			IsRunning = false;
			Akecheta.IsRunning = false;
			
			// horses walk towards their riders just to be close to them
			Akecheta.Level6Horse.GetComponent<NpcCharacter>().SetDestination(AkechetaHorse_WalkTo.transform.position, 0.2f, 0.8f);
			Level6Horse.GetComponent<NpcCharacter>().SetDestination(ChaytonHorse_WalkTo.transform.position, 0.2f, 0.8f);	
			
			// disable collider  and local avoidance
			GetComponent<CharacterController>().enabled = false;
			// These are off so the snapped positions below are not pushed apart, and they are
			// switched back on after the hug.
			GetComponent<LocalAvoidance>().enabled = false;
			Akecheta.GetComponent<CharacterController>().enabled = false;
			Akecheta.GetComponent<LocalAvoidance>().enabled = false;
			
			// move to position
			Transform lookTarget = null;
			// A child named CamTarget becomes the look target, with the last match winning;
			// without one, the camera looks at this transform.
			foreach(Transform child in transform) {
				if(child.name == "CamTarget") {
					lookTarget = child;
				}
			}
			
			if(lookTarget == null) {
				lookTarget = transform;
			}
			
			_Camera.SetNewCutSceneTarget(CameraPosition.transform,lookTarget,true);
			
			// Snaps both onto their first waypoints and turns them to face each other. The facing
			// is repeated after 0.2 seconds.
			transform.position = ChaytonWaypoint_WalkTo_1.transform.position;
			Akecheta.transform.position = AkechetaWaypoint_WalkTo_1.transform.position;
			LookAtTarget(AkechetaNPC.transform.position);
			Akecheta.LookAtTarget(transform.position);
			
			// Hug!
			yield return new WaitForSeconds(0.2f);
			LookAtTarget(AkechetaNPC.transform.position);
			Akecheta.LookAtTarget(transform.position);
			Akecheta.SetAkechetaMovementStateLevel12(AkechetaCharacterMovementStateLevel12.IsEmbrassingChayton);
			// Both play AttendiveAnimations[0], but only this instance's run is awaited, so the
			// partner's may still be playing when walking resumes.
			Akecheta.PlayAttendiveAnimation(0);
			yield return StartCoroutine(_PlayAnimation(AttendiveAnimations[0]));
			
			
			// continue walking
			GetComponent<CharacterController>().enabled = true;
			GetComponent<LocalAvoidance>().enabled = true;
			Akecheta.GetComponent<CharacterController>().enabled = true;
			Akecheta.GetComponent<LocalAvoidance>().enabled = true;
			
			ChaytonMovementState = CharacterMovementStateLevel12.IsWalkingToHorse;
			Akecheta.SetAkechetaMovementStateLevel12(AkechetaCharacterMovementStateLevel12.IsWalkingToHorse);
			MoveToWaypoint(ChaytonWaypoint_WalkTo_2.GetComponent<NPCLevel_12_Waypoint>());
			Akecheta.MoveToWaypoint(AkechetaWaypoint_WalkTo_2.GetComponent<NPCLevel_12_Waypoint>());
				
			// while walking set the speed of the riding animals to zero
			Akecheta.Level6Horse.GetComponent<NpcCharacter>().Speed = 0f;
			Level6Horse.GetComponent<NpcCharacter>().Speed = 0f;
			
			while(ChaytonMovementState == CharacterMovementStateLevel12.IsWalkingToHorse) {
				yield return new WaitForSeconds(0.1f);
			}
			
			// The loop above ends when DestinationReached sets IsMountingOnHorse, so the
			// controller's mount starts here.
			StartMountForEndsequence();
			
			while(Akecheta.GetAkechetaMovementState() == AkechetaCharacterMovementStateLevel12.IsWalkingToHorse) {
				yield return new WaitForSeconds(0.1f);
			}
			
			while(ChaytonMovementState == CharacterMovementStateLevel12.IsMountingOnHorse ||
				 Akecheta.GetAkechetaMovementState() == AkechetaCharacterMovementStateLevel12.IsMountingOnHorse) {
				yield return new WaitForSeconds(0.1f);
			}
			
			// Both states leave mounting only when _MountOnHorseAndRideIntoSunset sets the riding
			// state, so both riders are seated before the horses move.
			Akecheta.Level6Horse.GetComponent<NpcCharacter>().SetDestination(AkechetaWaypoint_RideTo.transform.position, 0.2f, 0.8f);
			Level6Horse.GetComponent<NpcCharacter>().SetDestination(ChaytonWaypoint_RideTo_1.transform.position, 0.2f, 0.7f);		
			
	
			yield return new WaitForSeconds(5);
			
			// The fade to black starts five seconds after the horses set off, and the fade in
			// comes eight seconds later.
			_Camera.StartFadeOutAndStayInBlack(5,false);
			yield return new WaitForSeconds(8);
			
			_Camera.StartFadeIn(0,true);
			}
		}
		
		public void StartMountForEndsequence() {
			StartCoroutine(StartMountAniForEndsequence());
		}
		
		/// <summary>
		/// Stops the NPC and marks it as following. It then plays the mount animation to its end
		/// with the horse's mounting state on, and seats the rider.
		/// </summary>
		public IEnumerator StartMountAniForEndsequence() {
			_TurnTowardsTheHorse();
			IsFollowing = true;
			NPCPart.Speed = 0;
			NPCPart.MovementState = MovementState.Idle;
			
			
			_StartStopHorseMounting(true);
			yield return StartCoroutine(_PlayAnimation(Level6MountAnimation));
			_StartStopHorseMounting(false);
			_MountOnHorseAndRideIntoSunset();
		}
		
		/// <summary>
		/// Parents to the horse body first, so the fixed local offset and the 90 degree yaw turn
		/// apply in horse space. Without Level6HorseBody nothing happens and the state stays at
		/// mounting, so _PlayCutScene keeps polling. A missing RidingAnimationController skips only
		/// the seating and the ride animation.
		/// </summary>
		protected void _MountOnHorseAndRideIntoSunset() {
			if(Level6HorseBody != null) {
				transform.parent = Level6HorseBody.transform;
				if(Level6Horse != null) {
					RidingAnimationController HorseAnimationController = Level6Horse.GetComponent<RidingAnimationController>();
					if(HorseAnimationController != null) {
						transform.localPosition = new Vector3(1.15f,0.43f,0f);
						transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y-90, transform.eulerAngles.z );
						HorseAnimationController.enabled = true;
						HorseAnimationController.StartRideAnimationImmediatly();
					}
				}
				if(IsController) {
					ChaytonMovementState = CharacterMovementStateLevel12.IsRidingToSunsets;
				} else {
					AkechetaMovementState = AkechetaCharacterMovementStateLevel12.IsRidingToSunsets;
				}
			}
		}
		
		/// <summary>
		/// Starts the animation without waiting for it, and index must lie within
		/// AttendiveAnimations.
		/// </summary>
		public void PlayAttendiveAnimation(int index) {
			StartCoroutine(_PlayAnimation(AttendiveAnimations[index]));
		}
		
		public void SetAkechetaMovementStateLevel12(AkechetaCharacterMovementStateLevel12 newState) {
			AkechetaMovementState = newState;
		}
		
		public AkechetaCharacterMovementStateLevel12 GetAkechetaMovementState() {
			return AkechetaMovementState;
		}
		
		/// <summary>
		/// Uses world up, so a target at another height tilts the character.
		/// </summary>
		public void LookAtTarget(Vector3 target) {
			transform.LookAt(target,Vector3.up);
		}
		
		
	}
} //end namespace
