/*
 * Forwards raycast hits and mouse clicks on the info box to its InfoItem. Clicks are ignored while
 * time is paused.
 */
namespace Evolution.IndianHunter.World.Items {
	using UnityEngine;

	public class InfoItemCollider : MonoBehaviour, IRaycastReceiver {
		public InfoItem InfoItem { get; set; }

		public void ProcessRaycastHit(RaycastHit hit) {
			this.InfoItem.NotifyHit();
		}

		void OnMouseUp() {
			if (Time.timeScale > 0) {
				this.InfoItem.NotifyHit();
			}
		}
	}
}
