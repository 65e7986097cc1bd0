/*
 * On click, returns from the highscore screen: to the level menu if the previously active UI was
 * the in-game HUD, and to the main menu otherwise.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class QuitHighscoreBehaviour : BehaviourGenericBase<IHButton>
	{
		protected override void Deinitialize(IHButton target) {
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize(IHButton target) {
			target.Click += HandleTargetClicked;
		}

		private void HandleTargetClicked() {
            if (StateManager.PreviousActiveUI == UIState.IngameHUD)
            {
                StateManager.ActiveUI = UIState.LevelMenu;
            }
		    else
            {
                StateManager.ActiveUI = UIState.MainMenu;
            }
		}
	}
}
