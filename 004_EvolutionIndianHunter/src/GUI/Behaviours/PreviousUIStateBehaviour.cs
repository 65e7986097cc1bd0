/*
 * Wires a button so that clicking it switches the active UI back to the one recorded as previous.
 * Initialize attaches the click handler and Deinitialize detaches it.
 */
namespace Evolution.IndianHunter.GUI.Behaviours {
	using Lanvovio.Mobile;
	using Evolution.IndianHunter.GUI.Controls;
	
	internal class PreviousUIStateBehaviour : BehaviourGenericBase<IHButton> {
		protected override void Deinitialize(IHButton target) {
			target.Click -= this.HandleTargetClicked;
		}

		protected override void Initialize(IHButton target) {
			target.Click += this.HandleTargetClicked;
		}

		private void HandleTargetClicked() {
			StateManager.ActiveUI = StateManager.PreviousActiveUI;
		}
	}
}
