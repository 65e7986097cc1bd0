using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    /// <summary>
    /// Displays the leaderbord
    /// </summary>
    internal class ShowHighscoreBehaviour : BehaviourGenericBase<IHButton>
    {
        private IHButton _Target;

        /// <summary>
        /// stops listening to target clicks
        /// </summary>
        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
            _Target = null;
        }

        /// <summary>
        /// listens to target clicks
        /// </summary>
        protected override void Initialize(IHButton target)
        {
            _Target = target;
            target.Click += HandleTargetClicked;
        }

        /// <summary>
        /// Shows the leaderboard.
        /// </summary>
        private void HandleTargetClicked()
        {
            // The leaderboard UI comes from Unity's Social API, and this button plays no click
            // sound.
            Social.ShowLeaderboardUI();
            
        }
        
    }


}
