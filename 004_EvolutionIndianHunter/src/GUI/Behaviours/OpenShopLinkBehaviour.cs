/*
 * Opens a fixed store address with Application.OpenURL on each click. Unlike OpenLinkBehaviour,
 * the address cannot be configured.
 */
using UnityEngine;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class OpenShopLinkBehaviour : BehaviourGenericBase<IHButton>
    {
        protected override void Deinitialize(IHButton target) {
            target.Click -= HandleTargetClicked;
        }

        protected override void Initialize(IHButton target) {
            target.Click += HandleTargetClicked;
        }

        private void HandleTargetClicked() {
            Application.OpenURL("https://itunes.apple.com/de/app/evolution-indian-hunter/id639518341?mt=8");
        }
    }
}
