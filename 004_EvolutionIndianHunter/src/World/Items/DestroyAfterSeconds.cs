/*
 * Destroys its game object Time seconds after it starts, four by default.
 */
namespace Evolution.IndianHunter.World.Items {
	using UnityEngine;

	[AddComponentMenu("! EVO !/Items/Destroy after seconds")]
	public class DestroyAfterSeconds : MonoBehaviour {
		public float Time = 4f;

		void Start() {
			Destroy(this.gameObject, this.Time);
		}
	}
}
