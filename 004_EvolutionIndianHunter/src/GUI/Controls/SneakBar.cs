/*
 * A vertical progress bar that shows the player's noise level, taken from the NoiseSystem
 * component on the player's game object. It changes the fill texture between quiet, middle and
 * loud according to two thresholds. When the player changes, it hooks CharacterInitialized, and
 * only then subscribes to NoiseChanged.
 */
using Lanvovio.Mobile.UI;
using UnityEngine;
using Evolution.Components.Character;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.Player;
using Lanvovio.Mobile.UI.Converter;

namespace Evolution.IndianHunter.GUI.Controls
{
	public class SneakBar : ProgressBar
	{
		#region Fields

		// Images
		private Texture _ProgressLoud;
		private Texture _ProgressQuiet;
		private Texture _ProgressMid;
        /// <summary>
        /// Noise strictly above the loud threshold uses the loud texture, and noise strictly below
        /// the quiet threshold uses the quiet one.
        /// </summary>
        private int _LoudThreshold; 
        private int _QuietThreshold; 
		#endregion

		#region Properties

        [XmlTypeConverter(typeof(TextureConverter))]
		public Texture ProgressLoud
		{
			get { return _ProgressLoud; }
			set
			{
				if (value != _ProgressLoud)
				{
					_ProgressLoud = value;
				}
			}
		}

        [XmlTypeConverter(typeof(TextureConverter))]
		public Texture ProgressQuiet
		{
			get { return _ProgressQuiet; }
			set
			{
				if (value != _ProgressQuiet)
				{
					_ProgressQuiet = value;
				}
			}
		}

        [XmlTypeConverter(typeof(TextureConverter))]
		public Texture ProgressMid
		{
			get { return _ProgressMid; }
			set
			{
				if (value != _ProgressMid)
				{
					_ProgressMid = value;
				}
			}
		}

        public int LoudThreshold { get { return _LoudThreshold; } set { _LoudThreshold = value; } }
        public int QuietThreshold { get { return _QuietThreshold; } set { _QuietThreshold = value; } }
		#endregion

		#region Ctor

		public SneakBar(string name)
			: base(name)
		{
            EvoApplication.PlayerCharacterChanged += PlayerCharacterChanged;
            Vertical = true;
		}

		#endregion

        /// <summary>
        /// Unhooks the noise handler from the old character only when that character has a
        /// NoiseSystem.
        /// </summary>
        public void PlayerCharacterChanged(ICharacter oldChar)
        {
            if (oldChar != null)
            {
                (oldChar as CharacterBase).CharacterInitialized -= HandleCharacterInitialized;
                NoiseSystem oldNoise = (oldChar as CharacterBase).gameObject.GetComponent<NoiseSystem>();
                if (oldNoise != null)
                {
                    oldNoise.NoiseChanged -= NoiseChanged;
                }
            }

            if (EvoApplication.PlayerCharacter != null)
            {
                (EvoApplication.PlayerCharacter as CharacterBase).CharacterInitialized += HandleCharacterInitialized;
            }

        }

        /// <summary>
        /// Assumes the initialized player has a NoiseSystem component.
        /// </summary>
        public void HandleCharacterInitialized()
        {
            (EvoApplication.PlayerCharacter as CharacterBase).gameObject.GetComponent<NoiseSystem>().NoiseChanged += NoiseChanged;
        }

        /// <summary>
        /// Example with LoudThreshold 15 and QuietThreshold 5: noise 16 is loud, 4 is quiet, and 5,
        /// 10 or 15 use the middle texture.
        /// </summary>
        public void NoiseChanged(NoiseSystem system, float noise)
        {
            if (noise > LoudThreshold)
            {
                ProgressBarFull = ProgressLoud;
            }
            else if (noise < QuietThreshold)
            {
                ProgressBarFull = ProgressQuiet;
            }
            else
            {
                ProgressBarFull = ProgressMid;
            }
            // Noise is scaled by 20, so a noise of 10 gives 0.5 and a noise of 20 fills the bar.
            progress = noise/20;
        }
	}
}
