/*
 * Applies a noise modifier to each NoiseSystem inside this trigger on every stay callback.
 * NoiseInDecibel becomes an absolute value only when positive, and Modifier becomes a damping only
 * when non-zero. Otherwise each is sent as null.
 */
namespace Evolution.IndianHunter.World.Triggers {
	using System;
	using UnityEngine;
	using Evolution.IndianHunter.Character;

	[AddComponentMenu("! EVO !/Triggers/NoiseTrigger")]
	public class NoiseTrigger : MonoBehaviour {
		public Boolean RemoveWhenTriggered = false;
		public Single NoiseInDecibel = 0f;
		public Single Modifier = 0f;

		void OnTriggerEnter(Collider other) {
			if (this.RemoveWhenTriggered) {
				NoiseSystem noiseSystem = other.GetComponent<NoiseSystem>();
				if (noiseSystem != null) {
					noiseSystem.AddModifier(new NoiseModifierImp {
						AbsoluteValue = this.NoiseInDecibel > 0f ? this.NoiseInDecibel : (Single?)null,
						Damping = this.Modifier != 0f ? this.Modifier : (Single?)null
					});
				}

				// Removes only this script, leaving the object and its collider in place. When
				// RemoveWhenTriggered is set, the entering collider first gets one modifier.
				Destroy(this);
			}
		}

		void OnTriggerStay(Collider other) {
			NoiseSystem noiseSystem = other.GetComponent<NoiseSystem>();
			if (noiseSystem != null) {
				noiseSystem.AddModifier(new NoiseModifierImp {
					AbsoluteValue = this.NoiseInDecibel > 0f ? this.NoiseInDecibel : (Single?)null,
					Damping = this.Modifier != 0f ? this.Modifier : (Single?)null
				});
			}
		}

		private class NoiseModifierImp : INoiseModifier {
			public Single? AbsoluteValue { get; set; }
			public Single? Damping { get; set; }
		}
	}
}
