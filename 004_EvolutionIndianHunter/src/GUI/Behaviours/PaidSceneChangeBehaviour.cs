using UnityEngine;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Types;
using Evolution.IAP;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Unlike its base, this loads the level only when IsAlreadyBought is true. Otherwise, it
	/// requests a purchase through IAPManager and switches the button to purchased mode.
	/// </summary>
	public class PaidSceneChangeBehaviour : SceneChangeBehaviour
	{
		private bool isAlreadyBought = false;
		private IHButton _target;

		/// <summary>
		/// new hides the base Scene property, so the override below reads this class's value and
		/// not the base one.
		/// </summary>
		public new string Scene { get; set; }
		
		public bool IsAlreadyBought
		{
			get{
				return this.isAlreadyBought;
			}
			set{
				this.isAlreadyBought = value;
			}
		}

		protected override void Deinitialize (IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}

		/// <summary>
		/// base.Initialize is not called, so the click handler is attached only once. _target is
		/// kept for the PaidLevelButton casts in the handler.
		/// </summary>
		protected override void Initialize (IHButton target)
		{
			_target = target;
			target.Click += HandleTargetClicked;
		}

		protected override void HandleTargetClicked ()
		{
			Debug.Log("Called HandleTargetClicked in PaidSceneBehaviour");
			if(this.isAlreadyBought == true)
			{
				// Scene is converted to Level by an explicit conversion from string.
				StateManager.LoadLevel((Level)Scene, true);
			}
			else
			{
				IAPManager iapm = IAPManager.Instance;
				// Without an IAPManager instance, the click does nothing.
				if(iapm != null)
				{
					iapm.purchaseProduct(((PaidLevelButton)_target).Identifier, 1);
					((PaidLevelButton)_target).ConfigurePurchasedMode();
				}
			}
		}		
	}
}
