/*
 * A guest login button that first runs GuestLoginBehaviour's click handling. It then resets the
 * text key of the main menu name button to the log-in key and switches to the main menu.
 */
using Lanvovio.Mobile.UI;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	class IHGuestLoginButtonBehaviour : GuestLoginBehaviour
	{
		protected void Initialize (Evolution.IndianHunter.GUI.Controls.IHButton target)
		{
			target.Click += this.HandleTargetClicked;
		}
		
		protected void Deinitialize (Evolution.IndianHunter.GUI.Controls.IHButton target)
		{
			target.Click -= this.HandleTargetClicked;
		}

		protected override void HandleTargetClicked ()
		{
			// The base handler runs first. Setting an empty key before the log-in key means the
			// log-in key is assigned as a new value even when the button already held it.
			base.HandleTargetClicked ();
            
            ((Evolution.IndianHunter.GUI.Controls.IHButton)UIContext.Instance["MainMenuNameButton"]).TextKey = "";
            ((Evolution.IndianHunter.GUI.Controls.IHButton)UIContext.Instance["MainMenuNameButton"]).TextKey = "IH_MENU_SERVER_LOG_IN";
			StateManager.ActiveUI = UIState.MainMenu;		
		}
	}
}
