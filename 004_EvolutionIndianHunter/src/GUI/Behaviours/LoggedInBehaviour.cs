/*
 * Labels the name button with a saved username, or with the log-in text key when none is stored. A
 * click opens the login menu unless DatabaseConnector is verified and has a username; in that
 * case, it reveals the main menu log-out button.
 */
using System;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	class LoggedInBehaviour : BehaviourGenericBase<IHButton>
	{
		protected override void Initialize (IHButton target)
		{
			target.Click += HandleTargetClicked;
			// With a null default, a missing "IH_USERNAME" key yields null and leads to the log-in
			// text key below.
			String username = PlayerPrefs.GetString ("IH_USERNAME", null);
			if(username != null)
			{
                
				target.Text = username;
				Debug.Log ("Username: " + username);
				Debug.Log ("Button Text: " + target.Text);
				target.TextKey = null;
			}
			else
			{
				target.TextKey = "IH_MENU_SERVER_LOG_IN";
			}
		}

		protected override void Deinitialize (IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}
		
		private void HandleTargetClicked()
		{
			// Both conditions must hold to skip the login menu: verified alone, or a username
			// alone, still opens it.
			if(!(DatabaseConnector.Instance.IsVerified && DatabaseConnector.Instance.Username != null))
				StateManager.ActiveUI = UIState.LoginMenu;
			else
				((IHButton)UIContext.Instance["MainMenuLogOutButton"]).Visible = true;
			}
		}
}
