/*
 * Extends RegisterButtonBehaviour. After the base click handler, a successful login switches to
 * the main menu and puts DatabaseConnector's username on the name button. A failure with a closed
 * connection is only logged.
 */
using Lanvovio.Mobile.UI;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	class IHRegisterButtonBehaviour : RegisterButtonBehaviour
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
			base.HandleTargetClicked ();
			// m_bLoggedIn is read after the base handler so that it reflects this click's attempt.
			if (m_bLoggedIn)
			{
				StateManager.ActiveUI = UIState.MainMenu;
                ((Evolution.IndianHunter.GUI.Controls.IHButton)UIContext.Instance["MainMenuNameButton"]).Text = DatabaseConnector.Instance.Username;
			}
			else
			{
				// A failure while the connection is open changes nothing here.
				if(!DatabaseConnector.Instance.IsOpened)
				{
					UnityEngine.Debug.Log ("No Connection");
				}
			}
		}
	}
}
