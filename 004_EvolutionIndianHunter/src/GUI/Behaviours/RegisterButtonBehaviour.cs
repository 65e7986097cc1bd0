using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Registers the name, password and email typed into the text fields Username, Password and
	/// Email (set from the layout by component name) when the button is clicked, and logs in
	/// with them. m_bLoggedIn tells the result; a login keeps the name in PlayerPrefs
	/// "IH_USERNAME".
	/// </summary>
	public abstract class RegisterButtonBehaviour : BehaviourGenericBase<Button>
	{
		protected bool m_bLoggedIn;

		public TextField Username { get; set; }

		public TextField Password { get; set; }

		public TextField Email { get; set; }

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
			m_bLoggedIn = DatabaseConnector.Instance.Register(Username.Text, MD5sumExtension.Md5Sum(Password.Text), Email.Text);
			if (m_bLoggedIn)
			{
				PlayerPrefs.SetString("IH_USERNAME", DatabaseConnector.Instance.Username);
				PlayerPrefs.Save();
			}
		}
	}
}
