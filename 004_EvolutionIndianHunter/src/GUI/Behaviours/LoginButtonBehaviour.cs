using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Logs in with the name and password typed into the text fields Username and Password (set
	/// from the layout by component name) when the button is clicked. m_bLoggedIn tells the
	/// result; a login keeps the name in PlayerPrefs "IH_USERNAME".
	/// </summary>
	public abstract class LoginButtonBehaviour : BehaviourGenericBase<Button>
	{
		protected bool m_bLoggedIn;

		public TextField Username { get; set; }

		public TextField Password { get; set; }

		protected override void Initialize(Button target)
		{
			target.Click += HandleTargetClicked;
		}

		protected override void Deinitialize(Button target)
		{
			target.Click -= HandleTargetClicked;
		}

		protected virtual void HandleTargetClicked()
		{
			m_bLoggedIn = DatabaseConnector.Instance.Login(Username.Text, MD5sumExtension.Md5Sum(Password.Text));
			if (m_bLoggedIn)
			{
				PlayerPrefs.SetString("IH_USERNAME", DatabaseConnector.Instance.Username);
				PlayerPrefs.Save();
			}
		}
	}
}
