/*
 * Awards 150 hunt points once, when the moving ring's trigger meets a moving weapon item that is
 * not itself a Weidenring.
 */
namespace Evolution.IndianHunter.World.Weapons {
	using System;
	using UnityEngine;
	using Evolution.Components.Character.Items;

	[AddComponentMenu("! EVO !/Items/Weapons/Weidenring")]
	public class Weidenring : MonoBehaviour {
		public const Single Speed = 10f;

		private Boolean _AlreadyHit = false;

		void FixedUpdate() {

		}

		public void Push(Vector3 direction) {
			// Impulse changes velocity at once by force divided by mass. A unit direction times
			// Speed 10 gives a body of mass 1 a velocity change of 10 units per second.
			this.rigidbody.AddForce((direction) * Speed, ForceMode.Impulse);
		}

		void OnTriggerEnter(Collider other) {
		    if(!this._AlreadyHit && this.gameObject.transform.rigidbody.velocity.magnitude > 0f) {
				ItemTypeInfo itemTypeInfo = other.collider.GetComponent<ItemTypeInfo>();
				if(itemTypeInfo != null && other.collider.rigidbody.velocity.magnitude > 0f) {
					if(!this._AlreadyHit && ItemLibrary.GetItem(itemTypeInfo.ItemType) is WeaponInfo && (itemTypeInfo.ItemType != IH_ItemType.IH_LEVEL_01_WEIDENRING)) {
						this._AlreadyHit = true;
						StateManager.LevelStates.HuntPoints += 150;
					}
				}
			}
		}
	}
}
