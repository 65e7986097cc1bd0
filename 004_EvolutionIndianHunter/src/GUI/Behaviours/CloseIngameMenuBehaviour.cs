using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

using Evolution.IndianHunter.World;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    /// <summary>
    /// Hides Ingame menu and resumes Game Playing
    /// </summary>
    public class CloseIngameMenuBehaviour : BehaviourGenericBase<IHButton>
    {
        /// <summary>
        /// If this is not null, the game is paused and the name of the pausing source
        /// is stored.
        /// </summary>
        private string _PausedSourceName = null;

        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
            EvoApplication.ActionChannels["PAUSE"].Remove(HandlePauseAction);
            StateManager.LevelLoading -= HandleLevelLoading;
        }

        protected override void Initialize(IHButton target)
        {
            target.Click += HandleTargetClicked;
            EvoApplication.ActionChannels["PAUSE"].Add(HandlePauseAction);
            StateManager.LevelLoading += HandleLevelLoading;
        }

        private void HandleTargetClicked()
        {
            // The tutorial channel gets this message first, even when the menu is not open.
            new ActionData(this, "senses2", ActionState.On, null).Send("TUTORIAL");
            StateManager.ButtonClicked();

            if (StateManager.UIType == UIType.IngameMenu)
            {
                StateManager.UIType = UIType.Game;

                // Time stays stopped when another source paused the game.
                if (_PausedSourceName == null)
                {
                    Time.timeScale = 1;
                }

                RaycastListener.Instance.Active = true;
            }
        }

        /// <summary>
        /// Handle pause activations.
        /// </summary>
        /// <param name="data">
        /// The action data.
        /// </param>
        private void HandlePauseAction(ActionData data)
        {
            // Only the first pausing sender is kept, by type name. Only a Stopped from that same type
            // clears it; anything else just logs.
            if (data.State == ActionState.Started && _PausedSourceName == null)
            {
                _PausedSourceName = data.Sender.GetType().Name;
            }
            else if (data.State == ActionState.Stopped
                && _PausedSourceName == data.Sender.GetType().Name)
            {
                _PausedSourceName = null;
            }
            else
            {
                Debug.Log("Bug in Pause framework. Compared types: " + _PausedSourceName + " - " + data.Sender.GetType().Name);
            }
        }

        /// <summary>
        /// Clear out any pause sources when new level is loaded.
        /// </summary>
        /// <param name="level">
        /// The level being loaded.
        /// </param>
        private void HandleLevelLoading(Level level)
        {
            // Pause state is dropped on level load, since the sources may no longer exist.
            _PausedSourceName = null;
        }
    }
}
