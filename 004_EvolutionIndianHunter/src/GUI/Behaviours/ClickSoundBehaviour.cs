/*
 * Plays the shared button-click clip each time the attached IHButton is clicked, subscribing on
 * Initialize and unsubscribing on Deinitialize.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    /// <summary>
    /// Plays the button click sound.
    /// </summary>
    public class ClickSoundBehaviour : BehaviourGenericBase<IHButton>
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
            // Plays as a one-shot at the world origin, scaled by the current effects volume.
            AudioSource.PlayClipAtPoint(Evolution.IndianHunter.IHData.Instance.ButtonClickSound, Vector3.zero, StateManager.EffectsVolume);
        }
    }
}
