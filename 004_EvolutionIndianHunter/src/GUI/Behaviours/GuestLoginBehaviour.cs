using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Logs in as guest when the button is clicked.
	/// </summary>
	public abstract class GuestLoginBehaviour : BehaviourGenericBase<Button>
	{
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
			DatabaseConnector.Instance.LoginAsGuest();
		}
	}
}
