/*
 * Leaves the current level through StateManager.LeaveLevel, passing both flags false, when the
 * button is clicked; the click handler is attached in Initialize and removed in Deinitialize.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class LeaveGameBehaviour : BehaviourGenericBase<IHButton>
	{
		protected override void Deinitialize(IHButton target) {
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize(IHButton target) {
			target.Click += HandleTargetClicked;
		}

		private void HandleTargetClicked() {
			StateManager.LeaveLevel(false, false);
		}
	}
}
