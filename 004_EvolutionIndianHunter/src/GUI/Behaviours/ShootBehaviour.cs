/*
 * Shows the shoot button only while StateManager reports combat mode, and turns each click into
 * StateManager.Shoot. Initialize hides the button and subscribes to CombatModeChanged and Click;
 * Deinitialize removes both subscriptions and clears _Target.
 */
namespace Evolution.IndianHunter.GUI.Behaviours
{
    using Lanvovio;
    using Lanvovio.Mobile;
    using Lanvovio.Mobile.UI;
    using Lanvovio.Mobile.UI.Converter;
    using Evolution;
    using Evolution.IndianHunter;
    using Evolution.IndianHunter.GUI.Controls;
    using Evolution.IndianHunter.Character;
    using Evolution.IndianHunter.Character.Player;
    using Evolution.IndianHunter.Quests;
    using UnityEngine;
    using Evolution.IndianHunter.Quests.Conditions;
    using Evolution.IndianHunter.GUI;
	
	public class ShootBehaviour : BehaviourGenericBase<Evolution.IndianHunter.GUI.Controls.IHButton>
    {
        private Evolution.IndianHunter.GUI.Controls.IHButton _Target;

        protected override void Deinitialize(Evolution.IndianHunter.GUI.Controls.IHButton target)
        {
            target.Click -= HandleTargetClicked;
			StateManager.CombatModeChanged -= HandleCombatModeChanged;

            _Target = null;
        }

        protected override void Initialize(Evolution.IndianHunter.GUI.Controls.IHButton target)
        {
            StateManager.CombatModeChanged += HandleCombatModeChanged;
			
            target.Click += HandleTargetClicked;

            _Target = target;

			// Hidden until the first CombatModeChanged event, whatever the current mode is.
			_Target.Visible = false;
        }

        /// <summary>
        /// Visibility simply mirrors the flag, so repeated events with the same value are harmless.
        /// </summary>
        void HandleCombatModeChanged(bool combatMode)
        {
			_Target.Visible = combatMode;
        }		

        void HandleTargetClicked()
        {
            StateManager.Shoot();
        }
    }
}
