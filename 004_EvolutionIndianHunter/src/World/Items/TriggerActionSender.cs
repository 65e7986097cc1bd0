/*
 * Broadcasts trigger contacts on the TRIGGERS channel under this object's name, with the other
 * collider as payload. Stay is sent as Enter, so receivers get Enter on each physics step while
 * overlapping.
 */
namespace Evolution.IndianHunter.World.Items {
	using UnityEngine;

	[AddComponentMenu("! EVO !/Items/Trigger Sender")]
	public class TriggerActionSender : MonoBehaviour {
		void OnTriggerEnter(Collider other) {
			new ActionData(this, this.name, ActionState.Enter, other).Send("TRIGGERS");
		}

		void OnTriggerExit(Collider other) {
			new ActionData(this, this.name, ActionState.Exit, other).Send("TRIGGERS");
		}

		void OnTriggerStay(Collider other) {
			new ActionData(this, this.name, ActionState.Enter, other).Send("TRIGGERS");
		}
	}
}
