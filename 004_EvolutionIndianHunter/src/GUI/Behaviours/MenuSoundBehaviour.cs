/*
 * Plays a sound setting made from the behaviour's SoundTrack children each time the target
 * container becomes visible. Initialize builds the setting and subscribes to VisibleChanged.
 * Hiding the container does nothing.
 */
using Lanvovio;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;
using Evolution.IndianHunter.GUI.Utilities;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class MenuSoundBehaviour : ContainerBehaviourGenericBase<Container, SoundTrack>
	{
		public SoundSetting Setting {
			get;
			private set;
		}

		protected override void Deinitialize(Container target) {
			target.VisibleChanged -= HandleVisibleChanged;
		}


		protected override void Initialize(Container target)
		{
			// The behaviour's SoundTrack children make its setting.
			Setting = new SoundSetting();
			Setting.AddChild(Children);
			target.VisibleChanged += HandleVisibleChanged;
		}
		
		private void HandleVisibleChanged(Control sender, bool value)
		{
			  if (value) {
                // Setting stays null until Initialize has run.
                if (Setting != null)
                    Setting.Play();
			  }
		}
	}
}
