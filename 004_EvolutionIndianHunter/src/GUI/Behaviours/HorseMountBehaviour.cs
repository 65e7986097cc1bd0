/*
 * Drives the horse mount button. It stays hidden until StateManager.MountAvailable reports a
 * mount, then shows the button. While a mount is available, it swaps the button texture between
 * MountTexture and UnmountTexture whenever the player character's state changes. Each handler
 * reads _Target, which is set only between Initialize and Deinitialize; Deinitialize removes all
 * three subscriptions and clears it. Every handler re-checks _IsAvailable and hides the button
 * instead of acting when the Riding upgrade is missing or the level is Level_12. Clicks are passed
 * to the player's HorseMountButtonPressed.
 */
namespace Evolution.IndianHunter.GUI.Behaviours
{
    using Lanvovio;
    using Lanvovio.Mobile;
    using Lanvovio.Mobile.UI;
    using Lanvovio.Mobile.UI.Converter;
    using Evolution;
    using Evolution.IndianHunter;
    using Evolution.IndianHunter.GUI.Controls;
    using Evolution.IndianHunter.Character;
    using Evolution.IndianHunter.Character.Player;
    using Evolution.IndianHunter.Quests;
    using UnityEngine;
    using Evolution.IndianHunter.Quests.Conditions;
    using Evolution.IndianHunter.GUI;
	using Evolution.IndianHunter.Types;
	
	public class HorseMountBehaviour : BehaviourGenericBase<Evolution.IndianHunter.GUI.Controls.IHButton>
    {
        private Evolution.IndianHunter.GUI.Controls.IHButton _Target;
		
		private Texture _UnmountTexture;
		
		/// <summary>
		/// Setting either texture while attached also pushes it onto the button at once, whatever
		/// the riding state is.
		/// </summary>
		[XmlTypeConverter(typeof(TextureConverter))]
        public Texture MountTexture
        {
            get
            {
                return _MountTexture;
            }
            set
            {
                _MountTexture = value;
                if (_Target != null)
                {
                    _Target.Texture = _MountTexture;
                }
            }
        }
		
        private Texture _MountTexture;
		
		[XmlTypeConverter(typeof(TextureConverter))]
        public Texture UnmountTexture
        {
            get
            {
                return _UnmountTexture;
            }
            set
            {
                _UnmountTexture = value;
                if (_Target != null)
                {
                    _Target.Texture = _UnmountTexture;
                }
            }
        }
				
        /// <summary>
        /// Looks the player up with as and a null check, so teardown still completes when no
        /// PlayerCharacter is present; removing a handler that was never added has no effect.
        /// </summary>
        protected override void Deinitialize(Evolution.IndianHunter.GUI.Controls.IHButton target)
        {
            target.Click -= HandleTargetClicked;
            StateManager.MountAvailable -= HandleMountHorseChanged;
            PlayerCharacter player = EvoApplication.PlayerCharacter as PlayerCharacter;
            if (player != null)
            {
                player.StateChanged -= HandleStateChanged;
            }

            _Target = null;
        }

        protected override void Initialize(Evolution.IndianHunter.GUI.Controls.IHButton target)
        {
            StateManager.MountAvailable += HandleMountHorseChanged;

            target.Click += HandleTargetClicked;

            _Target = target;
			// The button starts hidden with the mount texture until the first MountAvailable event
			// arrives.
			_Target.Texture =  MountTexture;
			
			_Target.Visible = false;
        }

        void HandleMountHorseChanged(bool available)
        {
			// Requires the Riding upgrade and is never shown in Level_12.
			if(_IsAvailable())
            {
				Debug.Log("HandleMountHorseChanged: " + available);
			
                _Target.Visible = available;
				_Target.Texture =  MountTexture;
				
				// The StateChanged subscription is held only while a mount is available, so
				// texture swaps happen only during that time.
				if(available == true)
				{
					((PlayerCharacter)EvoApplication.PlayerCharacter).StateChanged += HandleStateChanged;
					
				}
				else
				{
					((PlayerCharacter)EvoApplication.PlayerCharacter).StateChanged -= HandleStateChanged;
				}
            }
            else
            {
                _Target.Visible = false;
            }
        }
		
		private void HandleStateChanged (CharacterBase character, CharacterState state)
		{
			Debug.Log("Trying to refresh riding Button");
			
			if(_IsAvailable())
            {
				// While riding, the button shows UnmountTexture, otherwise MountTexture;
				// visibility is left unchanged on this path.
				if(((PlayerCharacter)EvoApplication.PlayerCharacter).IsRiding == true)
				{
					Debug.Log("Seeting unmount Texture");
					_Target.Texture =  UnmountTexture;
				}
				else
				{
					Debug.Log("Seeting mount Texture");
					_Target.Texture =  MountTexture;
				}
            }
            else
            {
                _Target.Visible = false;
            }
		}
		
		/// <summary>
		/// Re-evaluated on every event and click rather than cached, so a change of upgrade or
		/// level takes effect at the next one.
		/// </summary>
		private bool _IsAvailable()
		{
			return (StateManager.IsUpgradeAvailable(IAPIdentifier.Riding) && (LevelID.Level_12 != StateManager.LevelStates.Level.LevelID));
		}

        void HandleTargetClicked()
        {
			if(_IsAvailable())
            {
				((PlayerCharacter)EvoApplication.PlayerCharacter).HorseMountButtonPressed();
            }
            else
            {
                _Target.Visible = false;
            }
        }
		
		/// <summary>
		/// Hides the button without touching event subscriptions or textures; a later
		/// MountAvailable event can show it again.
		/// </summary>
		internal void resetButton ()
		{
			Debug.Log("Setting Horse Button Invis");
			_Target.Visible = false;
		}
    }
}
