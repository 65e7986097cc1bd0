/*
 * Plays its clips in order, in an endless loop, each after a random delay, with random pitch and
 * the global effects volume applied. A coroutine started in Awake drives playback and may first
 * run a RandomThunderPlayer light effect. A clip is skipped while any listed animation is playing.
 * Update keeps the source volume in step with StateManager.EffectsVolume.
 */
namespace Evolution.IndianHunter.World.Items {
	using System;
	using System.Collections;
	using UnityEngine;

	[RequireComponent(typeof (AudioSource))]
	[AddComponentMenu("! EVO !/Sounds/RandomSoundPlayer")]
	public class RandomSoundPlayer : MonoBehaviour {
		public Single MinimumDelay = 3f;
		public Single MaximumDelay = 10f;
		public Single Volume = 1f;
		public Single MinimumPitch = 0.9f;
		public Single MaximumPitch = 1f;
		public AudioClip[] Clips;
		public String[] AnimationNames;

		private Single _OriginalVolume = 0f;
		/// <summary>
		/// Holds the effects volume last applied, so Update rescales the source only when the
		/// global value changes.
		/// </summary>
		private Single _OldEffectsVolume = 0f;

		void Awake() {
			this.StartCoroutine(this.PlaySounds());
		}

		void Start() {
			this._OriginalVolume = this.audio.volume;
			this.audio.volume = this._OriginalVolume*StateManager.EffectsVolume;
		}

		void Update() {
			if (this._OldEffectsVolume != StateManager.EffectsVolume) {
				this.audio.volume = this._OriginalVolume*StateManager.EffectsVolume;
				this._OldEffectsVolume = StateManager.EffectsVolume;
			}
		}

		private IEnumerator PlaySounds() {
			AudioSource audioSource = this.GetComponent<AudioSource>();
			RandomThunderPlayer randomThunderPlayer = this.GetComponent<RandomThunderPlayer>();
			
			if (this.Clips != null && this.Clips.Length > 0) {
				while (true) {
					for (Int32 index = 0; index < this.Clips.Length; index++) {
						yield return new WaitForSeconds(UnityEngine.Random.Range(this.MinimumDelay, this.MaximumDelay));

						if (randomThunderPlayer != null) {
							// Waits for the thunder light coroutine to finish before the clip is
							// considered.
							yield return this.StartCoroutine(randomThunderPlayer.PlayLights());
						}

						if (!this._IsAnyAnimationPlaying()) {
							audioSource.clip = this.Clips[index];
							audioSource.pitch = UnityEngine.Random.Range(this.MinimumPitch, this.MaximumPitch);
							audioSource.volume = this.Volume * StateManager.EffectsVolume;

							if (audioSource.enabled)
								audioSource.Play();
						}

						// Waits for the clip's length even when the clip was skipped, so the
						// loop's timing does not depend on whether it played.
						yield return new WaitForSeconds(this.Clips[index].length);
					}
				}
			}
			else {
				Debug.Log("No Clips in Random Sound Player Defined!");
			}
		}

		private Boolean _IsAnyAnimationPlaying() {
			if (this.AnimationNames != null) {
				String[] iterator = this.AnimationNames;
				for (Int32 i = 0; i < iterator.Length; i++) {
					String animationName = iterator[i];
					if (this.animation.IsPlaying(animationName)) {
						return true;
					}
				}
			}

			return false;
		}
	}
}
