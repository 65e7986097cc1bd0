/*
 * A button behaviour whose click asks IAPManager to restore all completed transactions, doing
 * nothing when no manager instance exists. Initialize and Deinitialize add and remove the click
 * handler. The Identifier property is filled from XML through PurchaseManagementConverter; the
 * click handler does not read it.
 */
using Lanvovio.Mobile.UI.Converter;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IAP;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class PurchaseManagementBehavior : BehaviourGenericBase<IHButton>
    {
        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
        }

        protected override void Initialize(IHButton target)
        {
            target.Click += HandleTargetClicked;
        }
        
        void HandleTargetClicked()
        {
            IAPManager theIAPManager = IAPManager.Instance;
            
            if (theIAPManager != null)
            {
                theIAPManager.restoreAllCompletedTransactions();
            }
        }
        
        private PurchaseManagementIdentifier _identifier;

        [XmlTypeConverter(typeof(PurchaseManagementConverter))]
        public PurchaseManagementIdentifier Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }
    }
}
