using Evolution.IndianHunter.Character.Player;
using UnityEngine;

namespace Evolution.IndianHunter.World.Triggers
{
	// ---------------------------------------------------------------------------
	// User Defined Class
	// An class implementing different methods for Triggers.
	// This event can be used for level triggers.
	// ---------------------------------------------------------------------------
	[AddComponentMenu("! EVO !/Triggers/SingleEventTrigger")]
	public class SingleEventTrigger : MonoBehaviour
	{
		
		/// <summary>
		/// play sound or music, or play any animation
		/// </summary>
		public SingleEventType EventType = SingleEventType.Sound;

		/// <summary>
		/// Misc content is never looked up in StateManager, so it is not remembered across loads.
		/// </summary>
		public SingleEventContent EventContent = SingleEventContent.Misc;
		/// <summary>
		/// sound or animation should only be played once at level startup
		/// </summary>
		public bool SingleUse = true;

		private bool alreadyUsed = false;

		#region Monobehaviour
		private void Start ()
		{
			// A named event already fired in saved state disables this component at startup.
			if(EventContent != SingleEventContent.Misc) {
				alreadyUsed = StateManager.IsEventTriggered(EventContent);
			}
			if(alreadyUsed) {
				Debug.Log("SingleEventTrigger: event " + EventContent + " already used, it will be deactivated");
				this.enabled = false;
			}
		}

		private void OnTriggerEnter( Collider other )
		{
			// Only objects carrying a PlayerCharacter fire the event.
			if(other.gameObject.GetComponent<PlayerCharacter>() == null) {
				return;
			}
			
			// With SingleUse off, alreadyUsed never blocks, so the event plays on every entry.
			if(alreadyUsed && SingleUse) {
				return;
			}

			switch(EventType) {
			case SingleEventType.Music:
				if(audio != null) {
					// Volume is read at play time, so a changed setting applies to the next
					// trigger.
					audio.volume = StateManager.MusicVolume;
					if(audio.clip != null) {
						audio.Play();
					}
				}
				break;
			case SingleEventType.Sound:
				if(audio != null) {
					audio.volume = StateManager.EffectsVolume;
					if(audio.clip != null) {
						audio.Play();
					}
				}
				break;
			// Animation events currently do nothing but still count as used.
			case SingleEventType.Animation:
				break;
			}

			// A named event is stored, so Start disables it in later runs.
			if(EventContent != SingleEventContent.Misc) {
				StateManager.SetEventTriggered(EventContent);
			}

			// The component is destroyed here, so the later assignment matters only for repeatable
			// triggers.
			if(SingleUse) {
				collider.enabled = false;
				Destroy(this);
			}

			alreadyUsed = true;
		}
		#endregion
	}
}
