/*
 * Plays or stops this object's particle system when an action named ActionName arrives on the
 * PARTICLES channel with Enter or Exit state. Other names and states are ignored.
 */
namespace Evolution.IndianHunter.World.Items {
	using System;
	using UnityEngine;

	[RequireComponent(typeof (ParticleSystem))]
	[AddComponentMenu("! EVO !/Items/Particle Action-Receiver")]
	public class ParticleEmitterActionReceiver : MonoBehaviour {
		public String ActionName;
		private ParticleSystem _ParticleSystem;

		void Awake() {
			this._ParticleSystem = this.GetComponent<ParticleSystem>();
			// Subscribed here and removed in OnDestroy, so a destroyed emitter is no longer
			// called.
			EvoApplication.ActionChannels["PARTICLES"].Add(this.HandleActionData);
		}

		void OnDestroy() {
			EvoApplication.ActionChannels["PARTICLES"].Remove(this.HandleActionData);
		}

		void HandleActionData(ActionData data) {
			if (data.Name == this.ActionName) {
				if (data.State == ActionState.Enter) {
					this._ParticleSystem.Play();
				}
				else if (data.State == ActionState.Exit) {
					this._ParticleSystem.Stop();
				}
			}
		}
	}
}
