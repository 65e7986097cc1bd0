/*
 * Wires a button so that each click restarts the current level through StateManager. The handler
 * is attached in Initialize and removed in Deinitialize.
 */
namespace Evolution.IndianHunter.GUI.Behaviours {
	using Lanvovio.Mobile;
	using Evolution.IndianHunter.GUI.Controls;

	public class SceneRestartBehaviour : BehaviourGenericBase<IHButton> {
		protected override void Deinitialize(IHButton target) {
			target.Click -= this.HandleTargetClicked;
		}

		protected override void Initialize(IHButton target) {
			target.Click += this.HandleTargetClicked;
		}

		private void HandleTargetClicked() {
			StateManager.RestartLevel();
		}
	}
}
