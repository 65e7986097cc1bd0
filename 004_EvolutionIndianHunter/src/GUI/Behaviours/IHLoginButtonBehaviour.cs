/*
 * Extends LoginButtonBehaviour's click handling. After the base handler runs, m_bLoggedIn decides
 * the outcome. On success, it opens the main menu, shows DatabaseConnector's username on the name
 * button and stores a PlayerPrefs flag. On failure, it shows LoginFailBox with a message chosen by
 * whether the connection is open.
 */
using Lanvovio.Mobile.UI;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	class IHLoginButtonBehaviour : LoginButtonBehaviour
	{
		protected override void Initialize (Button target)
		{
			base.Initialize (target);
		}

		protected override void HandleTargetClicked ()
		{
			base.HandleTargetClicked ();
			// m_bLoggedIn is read only after base.HandleTargetClicked, which runs the login
			// attempt first.
			if (m_bLoggedIn)
			{
				StateManager.ActiveUI = UIState.MainMenu;
                ((Evolution.IndianHunter.GUI.Controls.IHButton)UIContext.Instance["MainMenuNameButton"]).Text = DatabaseConnector.Instance.Username;
				// The key joins the prefix with the string form of IAPIdentifier.indHunt; the
				// value 1 marks it as set.
				PlayerPrefs.SetInt ("IH_PFI_DONE_" + IAPIdentifier.indHunt, 1);
			}
			else
			{
				((Panel)UIContext.Instance["LoginFailBox"]).Visible = true;
				// A closed connection gets the no-connection text; an open one gets the
				// incorrect-login text.
				if(!DatabaseConnector.Instance.IsOpened)
				{
					Debug.Log("No internet");
					((TextBlock)UIContext.Instance["LoginFailText"]).TextKey = "IH_MENU_SERVER_NO_CONNECTION";
				}
				else
				{
					Debug.Log("Wrong Login");
					((TextBlock)UIContext.Instance["LoginFailText"]).TextKey = "IH_MENU_SERVER_INCORRECT";
				}
			}
		}
	}
}
