/*
 * Info panel for the challenge results screen. It listens for UI state changes, and when the
 * challenge highscore state becomes active it shows itself, points the repeat button at the
 * current level, loads the score icons and fills in hunt, timer and challenge points from the
 * level state. Any other state hides it.
 */
using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
     class ChallengeHighscoreInfoBox : Container
    {
		
		public ChallengeHighscoreInfoBox(string name)
            : base(name)
        {
			
			StateManager.ActiveUIChanged += this.HandleActiveUIChanged;

        }
		void HandleActiveUIChanged (UIState oldActiveUi, UIState newActiveUi)
		{
			
			if (UIState.ChallengeHighscores == newActiveUi) {
				
				Debug.Log ("Got Here in Challenge HighscoreScreen");
				this.Visible = true;
				
				var lvl = StateManager.LevelStates.Level;
				
				var repButton = Lanvovio.Mobile.UIContext.Instance
				.GetComponent<IHButton>("levelRepeatChallenge", true);

				// Every SceneChangeBehaviour on the repeat button gets the current level as its
				// scene, so the button targets the level just played.
				foreach (var behaviour in repButton.Behaviours)
				{
					if(behaviour is Evolution.IndianHunter.GUI.Behaviours.SceneChangeBehaviour)
					((Evolution.IndianHunter.GUI.Behaviours.SceneChangeBehaviour) behaviour).Scene = 
										(string) lvl;
				}
				
				repButton.Visible = true;
			
				var huntImage = Lanvovio.Mobile.UIContext.Instance
				.GetComponent<Image>("hunting-image-challenge", true);

			
				var timeImage = Lanvovio.Mobile.UIContext.Instance
				.GetComponent<Image>("time-image-challenge", true);

			
				timeImage.Texture = Resources.Load("UI/time-points") as Texture;
			
				huntImage.Texture = Resources.Load("UI/hunting-points") as Texture;

			
				var timerText = Lanvovio.Mobile.UIContext.Instance
				.GetComponent<IHTextBlock>("timerScore-challenge", true);

			
				var lvlText = Lanvovio.Mobile.UIContext.Instance
				.GetComponent<IHTextBlock>("levelScore-challenge", true);

			
				var huntText = Lanvovio.Mobile.UIContext.Instance
				.GetComponent<IHTextBlock>("huntScore-challenge", true);

			
				// The scores are copied once when the state is entered and are not refreshed while
				// the screen stays open.
				huntText.Text = StateManager.LevelStates.HuntPoints.ToString();
				timerText.Text = StateManager.LevelStates.TimerPoints.ToString();
				lvlText.Text =  StateManager.LevelStates.ChallengePoints.ToString();
				
			}
			else
			{
				this.Visible = false;
			}
		}
    }
}
