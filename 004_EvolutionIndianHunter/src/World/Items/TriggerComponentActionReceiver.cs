/*
 * Keeps this object's collider disabled until an action named ActionName with Enter state arrives
 * on the TRIGGERCOMPONENTS channel, and disables it again on Exit.
 */
namespace Evolution.IndianHunter.World.Items {
	using System;
	using UnityEngine;

	[AddComponentMenu("! EVO !/Items/TriggerComponent Action-Receiver")]
	public class TriggerComponentActionReceiver : MonoBehaviour {
		public String ActionName;
		private Collider _Collider;

		void Awake() {
			// A Collider on the same object is needed. It is switched off here, so it stays off
			// until the first Enter arrives.
			this._Collider = this.GetComponent<Collider>();
			this._Collider.enabled = false;
			EvoApplication.ActionChannels["TRIGGERCOMPONENTS"].Add(this.HandleActionData);
		}

		void OnDestroy() {
			EvoApplication.ActionChannels["TRIGGERCOMPONENTS"].Remove(this.HandleActionData);
		}

		void HandleActionData(ActionData data) {
			if (data.Name == this.ActionName) {
				if (data.State == ActionState.Enter) {
					this._Collider.enabled = true;
				}
				else if (data.State == ActionState.Exit) {
					this._Collider.enabled = false;
				}
			}
		}
	}
}
