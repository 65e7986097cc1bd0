/*
 * One-shot music zone. When a collider carrying PlayerCharacter or PlayerRideCharacter enters, it
 * asks the MusicController on MusicControllerObject to play MusicTrackIndex with the configured
 * loop and chaining flags.
 */
using UnityEngine;

namespace Evolution.IndianHunter.World.Triggers
{
	using Evolution.IndianHunter.Character.Player;
	using Evolution.Common;
	using Evolution.IndianHunter.Character;
	
	[AddComponentMenu("! EVO !/Triggers/MusicTrigger")]
	public class MusicTrigger : MonoBehaviour 
	{
		public GameObject MusicControllerObject;
		
		public bool LoopMusic = false, StartNextOnEnd = false;
		public int MusicTrackIndex = 0;
		
		private bool _IsUsed = false;
		
		void OnTriggerEnter(Collider other)
		{			
			if(_IsUsed == false)
			{
				PlayerRideCharacter RidingPlayer = other.GetComponent<PlayerRideCharacter>();
				
				PlayerCharacter pl = other.GetComponent<PlayerCharacter>();
				if(pl != null || RidingPlayer != null)
				{
					if(MusicControllerObject != null)
					{
						MusicController _MusicController = MusicControllerObject.GetComponent<MusicController>();
						
						if(_MusicController != null)
						{
							_MusicController.PlayMusic(LoopMusic,MusicTrackIndex,StartNextOnEnd);	
							// Marked used only after a call succeeds, so a missing controller
							// leaves the trigger armed for later entries.
							_IsUsed = true;
						}
					}
				}		
			}		
		}
	}
}
