using Evolution.IndianHunter.Character.Player;
using UnityEngine;

namespace Evolution.IndianHunter.World.Triggers
{
	[AddComponentMenu("! EVO !/Triggers/PlayerMountTrigger")]
	public class PlayerMountTrigger : MonoBehaviour
	{
		public bool AutomaticMount = true;

		public GameObject ObjectToMountOn;
		public GameObject ObjectToMountOnBody;
		public GameObject ObjectToMountOnMountPoint;
		public Animation MountAnimation;
		public Animation UnmountAnimation;

		private bool _PlayerIsMounted = false;
		
		private void Awake() {
			//parent is main charcater - this component is added under a leaf- GameObject in hierarchy
			if(ObjectToMountOn == null) {
				// With no target assigned, the parent object is used; Awake throws if this object
				// has no parent.
				ObjectToMountOn = transform.parent.gameObject;
			}
			//find the hip bone child - this is the body
			if(ObjectToMountOn != null && ObjectToMountOnBody == null) {
				// Only direct children are searched, and the last child with the hip bone name
				// wins.
				foreach(Transform child in ObjectToMountOn.transform) {
					if(child.gameObject.name == "Bone_Ce_Hip_Jnt") {
						ObjectToMountOnBody = child.gameObject;
					}
				}
			}
			
			// Without both a target and a body the trigger can never mount, so its collider is
			// switched off.
			if(ObjectToMountOn == null || ObjectToMountOnBody == null) {
				collider.enabled = false;
			}
		}

		/// <summary>
		/// A manual trigger only offers the mount; the rider decides when to call MountPlayer.
		/// </summary>
		private void OnTriggerEnter( Collider other ) {
			// Check if the colliding object has a PlayerRideCharacter script.
			if(!_PlayerIsMounted) {
				PlayerRideCharacter playerData = other.GetComponent<PlayerRideCharacter>();
				if(playerData != null) {
					// Player mounted automatically
					if(AutomaticMount) {
						MountPlayer(playerData);
					} else {
						// Player plays mount-animation manually
						playerData.SetMountAvailable(this);
					}
				}
			}
		}
		
		private void OnTriggerExit( Collider other ) {
			// Check if the colliding object has a PlayerRideCharacter script.
			PlayerRideCharacter playerData = other.GetComponent<PlayerRideCharacter>();
			// Automatic mounts are never offered, so there is nothing to withdraw on exit.
			if(playerData != null && !AutomaticMount) {
				// Player plays mount-animation manually
				playerData.SetMountUnAvailable(this);
			}
		}

		/// <summary>
		/// Re-enables the collider that MountPlayer turned off, so the trigger can fire again.
		/// </summary>
		public void UnMountPlayer() {
			_PlayerIsMounted = false;
			collider.enabled = true;
		}
		
		/// <summary>
		/// The collider is disabled after mounting so the mounted player cannot retrigger it.
		/// </summary>
		public void MountPlayer(PlayerRideCharacter playerData) {
			playerData.SetMountDataAndMount(ObjectToMountOn, ObjectToMountOnBody, ObjectToMountOnMountPoint, MountAnimation, UnmountAnimation, this);
			_PlayerIsMounted = true;
			collider.enabled = false;
		}
	}
}
