using UnityEngine;

namespace Evolution.IndianHunter.Misc
{
	/// <summary>
	/// Plays the spoken texts, one at a time: a new clip replaces the one playing. Created on
	/// first use and kept across scene loads.
	/// </summary>
	public class QuestTextPlayer : MonoBehaviour
	{
		private static QuestTextPlayer _Instance;

		public static QuestTextPlayer Instance
		{
			get
			{
				if (_Instance == null)
				{
					GameObject go = new GameObject("QuestTextPlayer", typeof(AudioSource), typeof(QuestTextPlayer));
					DontDestroyOnLoad(go);
					_Instance = go.GetComponent<QuestTextPlayer>();
				}
				return _Instance;
			}
		}

		/// <summary>
		/// The volume is scaled by the effects volume.
		/// </summary>
		public void PlaySound(AudioClip clip, float volume)
		{
			audio.Stop();
			audio.clip = clip;
			audio.volume = volume * StateManager.EffectsVolume;
			audio.Play();
		}

		public void Stop()
		{
			audio.Stop();
		}
	}
}
