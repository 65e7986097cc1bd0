/*
 * Scores weapon hits on a target board while an action on the MISC channel has switched it on.
 * Enter and Exit messages named ActionName toggle the active flag, and collisions count only while
 * the board is active.
 */
namespace Evolution.IndianHunter.World.Items {
	using System;
	using UnityEngine;
	using Evolution.Components.Character.Items;

	[AddComponentMenu("! EVO !/Items/Level 01/Darthboard")]
	public class Darthboard : MonoBehaviour {
		public String ActionName;
		private Boolean _IsActive = false;
		private Int32 _Count = 0;

		void Awake() {
			// Registration here is paired with removal in OnDestroy, so the channel stops calling
			// the board once it is destroyed.
			EvoApplication.ActionChannels["MISC"].Add(this.HandleActionData);
		}

		void HandleActionData(ActionData data) {
			if (data.Name == this.ActionName) {
				if (data.State == ActionState.Enter) {
					this._IsActive = true;
				}
				else if (data.State == ActionState.Exit) {
					this._IsActive = false;
				}
			}
		}

		void OnDestroy() {
			EvoApplication.ActionChannels["MISC"].Remove(this.HandleActionData);
		}

		void OnCollisionEnter(Collision other) {
			if (this._IsActive) {
				Debug.Log("GotHit");
				ItemTypeInfo itemTypeInfo = other.collider.GetComponent<ItemTypeInfo>();
				if (itemTypeInfo != null) {
					Debug.Log("GotHit and ItemInfo !=null");
					if (ItemLibrary.GetItem(itemTypeInfo.ItemType) is WeaponInfo) {
						Debug.Log("GotHit and ItemInfo !=null && isWaepon");
						// The first contact is taken into board space. Only its x and y give the
						// distance from the centre, and points are (1.2 - distance) * 200
						// truncated. For example, a distance of 0.2 gives 200 points and 1.2 gives
						// 0.
						Vector3 localHit = this.transform.InverseTransformPoint(other.contacts[0].point);
						Single distance = Mathf.Sqrt(localHit.x*localHit.x + localHit.y*localHit.y);
						Int32 value = (Int32)((1.2f-distance)*200f);
						StateManager.LevelStates.HuntPoints += value;
						// _Count is incremented before the message is built, so the first hit
						// sends 1.
						new ActionData(this, "LEVEL_01_TARGET_HITS", ActionState.Updated, this._Count += 1).Send("MISC");
					}
				}
			}
		}
	}
}
