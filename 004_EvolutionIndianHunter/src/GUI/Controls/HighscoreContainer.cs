/*
 * Fixes the highscore screen's container to UIState.Highscores. Reads of State always return that
 * value and writes are dropped, so the screen manager cannot assign this container to another
 * screen. Visible passes only actual changes on to the base container.
 */
using UnityEngine;
using Lanvovio.Mobile.UI.Converter;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile;
using Evolution.IndianHunter.Character.Player;
using Lanvovio;
using Evolution.IndianHunter.GUI.Behaviours;

namespace Evolution.IndianHunter.GUI.Controls
{
    public class HighscoreContainer : UIStateContainer
    {
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Only a change is forwarded, so setting the current value again never reaches
                // base.Visible.
                if (value != base.Visible)
                {
                    if (value == true)
                    {
                        base.Visible = true;
                    }
                    else
                    {
                        base.Visible = false;
                    }
                }

            }
        }
        public override UIState State
        {
            get
            {
                return UIState.Highscores;
            }
            set
            {
                //UIState value is ignored, because HighscoreContainer is tied to UIState.Highscores
            }
        }
        public HighscoreContainer(string name = null) : base(name)
        {

        }
    }
}
