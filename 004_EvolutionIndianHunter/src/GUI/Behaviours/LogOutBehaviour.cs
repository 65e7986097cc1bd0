/*
 * On click, logs out through DatabaseConnector, hides its own button and switches the UI to the
 * login menu.
 */
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	class LogOutBehaviour : BehaviourGenericBase<IHButton>
	{
		/// <summary>
		/// Kept from Initialize so the click handler can hide the same button it is attached to.
		/// </summary>
		private IHButton thisButton;
		protected override void Initialize (IHButton target)
		{
			thisButton = target;
			target.Click += HandleTargetClicked;
		}

        protected override void Deinitialize(IHButton target) {
            target.Click -= HandleTargetClicked;
        }
		
		private void HandleTargetClicked()
		{
			DatabaseConnector.Instance.LogOut();
			thisButton.Visible = false;
			StateManager.ActiveUI = UIState.LoginMenu;
		}
	}
}
