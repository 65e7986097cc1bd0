/*
 * Binds audio clips to animation events. At Start, each clip index that has a matching animation
 * name and time gets an event calling PlayAudioClip with that index. PlayAudioClip plays the clip
 * as a one-shot with random pitch and a volume scaled by the effects volume. Entries at the same
 * index across the parallel arrays describe one sound.
 */
using System;
using UnityEngine;
namespace Evolution.IndianHunter.Character
{
	[RequireComponent(typeof(AudioSource))]
	public class SoundController : MonoBehaviour
	{
		//Variables for Audio Assignments
		public AudioClip[] AudioClips;
		
		public float[] AnimationEventTimes;
		
		public string[] AnimationNames;
		
		public float[] AudioVolumes;
		
		public bool[] AudioRandoms;
		
		//Variables you don't need to worry about 
		private AudioSource AudioPlayer;
		
		private static int _OneShotPlays;
		public string CharacterName = "";
		
		public void Start()
		{
			AudioPlayer = GetComponent<AudioSource>();
			
			if (AudioPlayer != null)
			{
				//Add animation Events
				for(int i = 0; i < AudioClips.Length; i++)
				{
					// Indices past the name or time arrays are skipped; the volume and random-flag
					// arrays are not length-checked here.
					if(AnimationNames.Length > i && AnimationEventTimes.Length > i)
					{
						if(AudioClips[i] != null && AnimationNames[i] != "")
						{
							if (animation[AnimationNames[i]] != null)
							{
								AnimationEventData data = new AnimationEventData(CharacterName, AnimationNames[i], AnimationEventTimes[i]);
								// The event is added only when IHData.AddAnimEvent accepts the
								// data for this character, animation and time.
								if (IHData.AddAnimEvent(data))
								{
									// Times of 0, or at or past the clip length, are rejected and
									// logged.
									if (AnimationEventTimes[i] != 0 && AnimationEventTimes[i] < animation.GetClip(AnimationNames[i]).length)//Cant have it at 0 bc then it cant be played
									{
										AnimationEvent evt = new AnimationEvent();
										evt.time = AnimationEventTimes[i];
										evt.intParameter = i;
										evt.messageOptions = SendMessageOptions.RequireReceiver;
										evt.functionName = "PlayAudioClip";
										animation.GetClip(AnimationNames[i]).AddEvent(evt);
									}
									else
									{
										Debug.Log("ERROR: AnimationEvent " + AnimationNames[i] + " from " + CharacterName + " could not be added. Wrong time. Max Time: " + animation.GetClip(AnimationNames[i]).length);
									}
								}
							}
						}
					}
				}				
			}
		}
		
		public void OnDestroy()
		{
		}
		
		private void PlayNotOneShot (AudioClip theClip, float volume)
		{
			AudioSource tempAS = gameObject.GetComponent<AudioSource>();
			if (tempAS != null)
			{
				tempAS.clip = theClip;
				tempAS.volume = volume;
				tempAS.Play();
			}
		}
		
		
		public void PlayAudioClip(int index)
		{
			if (AudioClips != null)
			{
				if(AudioClips.Length > index)
				{
					if(AudioClips[index] != null)
					{
						AudioPlayer.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
						
						// Clips flagged random are skipped about 40% of the time; the pitch has
						// already been changed even when skipped.
						if (AudioRandoms[index] && UnityEngine.Random.value > 0.6)
						{
							return;
						}
						if (AudioPlayer.enabled)
							AudioPlayer.PlayOneShot(AudioClips[index], UnityEngine.Random.Range(AudioVolumes[index] - 0.1f, AudioVolumes[index] + 0.1f) * StateManager.EffectsVolume);
						_OneShotPlays++;
					}
				}
			}
		}
	}
}
