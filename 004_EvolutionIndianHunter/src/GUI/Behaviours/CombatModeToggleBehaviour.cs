using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Switches combat mode on and off when the button is clicked.
	/// </summary>
	public class CombatModeToggleBehaviour : BehaviourGenericBase<IHButton>
	{
		protected override void Deinitialize(IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize(IHButton target)
		{
			target.Click += HandleTargetClicked;
		}

		private void HandleTargetClicked()
		{
			StateManager.ButtonClicked();
			StateManager.CombatMode = !StateManager.CombatMode;
		}
	}
}
