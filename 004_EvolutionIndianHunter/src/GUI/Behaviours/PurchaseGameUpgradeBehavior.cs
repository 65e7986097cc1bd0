/*
 * Starts an in-app purchase of one unit of a ShopButton's product when the button is clicked.
 * Initialize subscribes to the click and remembers the button, and Deinitialize undoes both. The
 * second speargun upgrade is gated on the first: a click on it does nothing unless
 * SPEARGUN_I_UPGRADE is already available.
 */
using Lanvovio.Mobile.UI.Converter;
using Evolution.IndianHunter;
using Evolution.IAP;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Types;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class PurchaseGameUpgradeBehavior : BehaviourGenericBase<ShopButton>
    {
        private ShopButton _Target;

        protected override void Deinitialize(ShopButton target)
        {
            target.Click -= HandleTargetClicked;
            _Target = null;
        }

        protected override void Initialize(ShopButton target)
        {
            target.Click += HandleTargetClicked;
            _Target = target;
        }

        private void HandleTargetClicked()
        {
            IAPManager theIAPManager = IAPManager.Instance;
            // Without an IAPManager instance, the click is ignored.
            if (theIAPManager != null)
            {
                if (_Target.Identifier == IAPIdentifier.SPEARGUN_II_UPGRADE)
                {
                    if (StateManager.IsUpgradeAvailable(IAPIdentifier.SPEARGUN_I_UPGRADE))
                    {
                        // When the first upgrade is not yet owned, this call is skipped and no
                        // feedback is given.
                        theIAPManager.purchaseProduct(_Target.Identifier, 1);
                    }
                }
                else
                {
                    theIAPManager.purchaseProduct(_Target.Identifier, 1);
                }
            }
        }
    }
}
