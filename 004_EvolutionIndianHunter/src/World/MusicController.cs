/*
 * Plays MusicTracks on the attached AudioSource, delaying a switch until the playing track
 * finishes its current pass. It can chain one following track, which then loops.
 */
using UnityEngine;
using System.Collections;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.World
{
	public class MusicController : MonoBehaviour 
	{
		private float _TrackLength = 0.0f;
		
		private int _Index = 0;
		private float _TimeToWait = 0;
		
		public AudioClip[] MusicTracks;
		private bool _Loop;
		
		public void PlayMusic(bool Loop, int Index,bool StartNext)
		{
			if(Index < MusicTracks.Length)
			{
				_TimeToWait = 0;	
				
				if(audio.isPlaying == true)
				{
					// Time left in the current pass: a 60-second track at audio.time 130 gives 60
					// - 10 = 50 seconds.
					_TimeToWait = _TrackLength - (audio.time % _TrackLength);
				}	

				// Both coroutines are started by name so they can be cancelled here by name; a
				// newer call replaces any pending switch.
				StopCoroutine("_WaitForMusic");
				StopCoroutine("_WaitForNextMusic");	
				
				_Loop = Loop;
				_Index = Index;

				StartCoroutine("_WaitForMusic");
				
				if(StartNext == true)
				{					
					if(Loop == false)
					{
						if((Index + 1) < MusicTracks.Length)
						{
							StartCoroutine("_WaitForNextMusic");	
						}
					}
				}
			}
		}
		
		public void StopMusic()
		{
			if(audio != null)
			{
				if(audio.clip != null)
				{
					audio.Stop ();
				}
			}
		}		
		
		private IEnumerator _WaitForMusic()
		{
	        yield return new WaitForSeconds(_TimeToWait);
			
			PlaySound();
		}		
		
		private IEnumerator _WaitForNextMusic()
		{
			// Waits for the new track to start, then its length.
			yield return new WaitForSeconds(_TimeToWait + MusicTracks[_Index].length);

			_Loop = true;
			++_Index;
			
			PlaySound ();

		}
		
		private void PlaySound()
		{
			audio.clip = MusicTracks[_Index];
			audio.loop = _Loop;
			// Volume is read from StateManager when a track starts, not afterwards.
			audio.volume = StateManager.MusicVolume;
			_TrackLength = audio.clip.length;
			audio.Play ();	
		}
		
	}
}
