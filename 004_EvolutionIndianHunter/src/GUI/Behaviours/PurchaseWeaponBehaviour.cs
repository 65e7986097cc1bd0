/*
 * Handles a weapon shop button. If no upgrade is available and the weapon is not one of the four
 * starter identifiers, the click requests a purchase of one unit through IAPManager. Otherwise,
 * the click makes this button the active weapon.
 */
using System;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile;
using Evolution.IAP;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class PurchaseWeaponBehaviour : BehaviourGenericBase<WeaponShopButton>
	{
		private WeaponShopButton _Target;
		private Action _ActiveWeaponChanged;

		protected override void Deinitialize (WeaponShopButton target)
		{
			target.Click -= HandleTargetClicked;
			_Target = null;
		}

		protected override void Initialize (WeaponShopButton target)
		{
			target.Click += HandleTargetClicked;
			_Target = target;			
		}
		
		private void HandleTargetClicked()
		{
			if(_Target == null)
			{
				Debug.LogWarning("No Target in + " +this);
			}
			
			// Tomahawk0, Spear0, Bow0 and Arrow0 always take the selection branch, whatever
			// IsUpgradeAvailable reports.
			if (!StateManager.IsUpgradeAvailable(_Target.Identifier) && _Target.Identifier != IAPIdentifier.Tomahawk0 && _Target.Identifier != IAPIdentifier.Spear0 && _Target.Identifier != IAPIdentifier.Bow0 && _Target.Identifier != IAPIdentifier.Arrow0)
			{
				IAPManager iapm = IAPManager.Instance;
				if(iapm != null)
				{
					iapm.purchaseProduct(_Target.Identifier, 1);
				}
			}
			else
			{
				// Clicking a weapon that is already active changes nothing.
				if(!_Target.IsActive)
				{
					// Every button in the list is cleared first, so afterward _Target is the only
					// active one among them.
					foreach(WeaponShopButton button in _Target.GetWeaponList())
					{
						button.IsActive = false;
					}
					_Target.IsActive = true;
				}
			}			
		}
	}
}
