/*
 * Lets a particle effect run for Time seconds, then stops emission and destroys the object three
 * seconds later. The extra time lets particles already emitted finish.
 */
namespace Evolution.IndianHunter.World.Items {
	using System.Collections;
	using UnityEngine;

	[AddComponentMenu("! EVO !/Items/Destroy-Particles-After-Seconds")]
	[RequireComponent(typeof (ParticleSystem))]
	public class DestroyParticlesAfterSeconds : MonoBehaviour {
		public float Time = 4f;

		void Start() {
			this.StartCoroutine(this.StopAndDestroy());
		}

		private IEnumerator StopAndDestroy() {
			yield return new WaitForSeconds(this.Time);
			this.GetComponent<ParticleSystem>().Stop();
			Destroy(this.gameObject, 3f);
		}
	}
}
