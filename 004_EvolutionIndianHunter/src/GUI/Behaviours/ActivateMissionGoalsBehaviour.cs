/*
 * Toggles the mission goals display from a button. Each click flips a visibility flag, swaps the
 * button between ActiveTexture and InactiveTexture, and shows or hides the MissionGoalsDisplay.
 * Initialize and Deinitialize add and remove the click and level-loading handlers.
 */
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	internal class ActivateMissionGoalsBehaviour : BehaviourGenericBase<IHButton>
	{
		private IHButton _Target;
		private MissionGoalsDisplay _MgDisplay;
		
		#region Texture Properties
		
		[XmlTypeConverter(typeof(TextureConverter))]
		public Texture ActiveTexture { get; set; }
		
		[XmlTypeConverter(typeof(TextureConverter))]
		public Texture InactiveTexture { get; set; }
		
		#endregion
		
		#region Lanvovio-generated Methods
		
		protected override void Deinitialize(IHButton target)
		{
			target.Click -= HandleTargetClicked;
			_Target = null;
			_MgDisplay = null;
			StateManager.LevelLoading -= OnLevelLoading;
		}

		protected override void Initialize(IHButton target)
		{
			target.Click += HandleTargetClicked;
			
			_Target = target;
			
			// The display is looked up once by name, and clicks use this cached reference.
			_MgDisplay = UIContext.Instance.GetComponent<MissionGoalsDisplay>("IH_MissionGoalsDisplay", true);
			
			StateManager.LevelLoading += OnLevelLoading;
		}
		
		#endregion
		
		#region Private Methods
		
		private void HandleTargetClicked()
		{
			StateManager.ButtonClicked();
			
			if (_MissionGoalsVisible)
			{
				_Target.Texture = InactiveTexture;
				_MissionGoalsVisible = false;
			}
			else
			{
				_Target.Texture = ActiveTexture;
				_MissionGoalsVisible = true;
			}

			_MgDisplay.Visible = _MissionGoalsVisible;
		}
		#endregion
		
		#region Fields
		
		private bool _MissionGoalsVisible = false;
		
		#endregion

		/// <summary>
		/// Resets only the button texture and the flag, not the display, so the next click after a
		/// level load sets InactiveTexture and hides the display.
		/// </summary>
		private void OnLevelLoading(Level level)
		{
			Debug.Log("missiongoals button level loading");
			_Target.Texture = ActiveTexture;
			_MissionGoalsVisible = true;
		}
	}
}
