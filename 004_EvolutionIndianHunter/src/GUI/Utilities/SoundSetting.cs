using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Utilities
{
	/// <summary>
	/// A named music setting: its SoundTrack children, the names of IHData's sounds. Registers
	/// itself under its name. Play plays the first track as music, looped, on the one music
	/// source, so it replaces the music playing.
	/// </summary>
	public class SoundSetting : Lanvovio.Mobile.Component
	{
		private static readonly Dictionary<string, SoundSetting> _Settings = new Dictionary<string, SoundSetting>();
		private static AudioSource _Music;

		public SoundSetting(string name = null)
			: base(name)
		{
			_Settings[Name] = this;
		}

		/// <summary>
		/// Null for a name no setting has.
		/// </summary>
		public static SoundSetting GetSettings(string name)
		{
			SoundSetting result;
			_Settings.TryGetValue(name, out result);
			return result;
		}

		public override bool AcceptsChild(object child)
		{
			return child is SoundTrack;
		}

		/// <summary>
		/// A track whose clip is already playing goes on, at the track's volume times the music
		/// volume.
		/// </summary>
		public void Play()
		{
			SoundTrack track = _Children.OfType<SoundTrack>().FirstOrDefault();
			AudioClip clip;
			if (track == null || !IHData.Instance.GetSound(track.Name, out clip)) return;

			if (_Music == null)
			{
				GameObject go = new GameObject("Music", typeof(AudioSource));
				Object.DontDestroyOnLoad(go);
				_Music = go.GetComponent<AudioSource>();
				_Music.loop = true;
				// The menu music stops when a level loads; the menu plays it again when it shows.
				StateManager.LevelLoading += level => _Music.Stop();
			}
			_Music.volume = track.Volume * StateManager.MusicVolume;
			if (_Music.clip != clip || !_Music.isPlaying)
			{
				_Music.clip = clip;
				_Music.Play();
			}
		}
	}
}
