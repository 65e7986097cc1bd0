/*
 * Fills the shared input axes from on-screen controls found through UIContext: a joystick drives
 * movement, a camera touch zone drives the camera axes, and a swipe area fires a shot. Awake
 * registers every handler, so the controls must exist before it runs. Outside combat, movement
 * gets a 1.2 speed bonus while the run upgrade is owned; that ownership flag is cached and
 * refreshed after each purchase.
 */
using UnityEngine;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Evolution.IAP;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Components;

namespace Evolution.IndianHunter.Character.Player
{
    /// <summary>
    /// For mobile devices, input may be generated via screen gestures.
    /// </summary>
    [AddComponentMenu("")]
    public class MobileInputController : InputController 
    {
        private Joystick _Joystick;
        /// <summary>
        /// Cached so that movement updates need not ask StateManager each time.
        /// </summary>
        private bool _HasIAPRunAbility = false;

        protected override void Awake()
        {
            // initialize and register joystick input update
            _Joystick = UIContext.Instance.GetComponent<Joystick>("MobileJoystick", true);
            _Joystick.UpdateInput += new InputUpdateHandler(HandleMovementUpdate); 
            
            // initialize and register for camera control
            CameraTouchZone cameraZone = UIContext.Instance.GetComponent<CameraTouchZone>("CameraTouchZone", true);
            cameraZone.CameraUpdate += new CameraUpdateHandler(HandleCameraUpdate);

            // an upward swipe on the swipe area throws, as the shoot button does
            ShootSwipe shootSwipe = UIContext.Instance.GetComponent<ShootSwipe>("ShootSwipe", true);
            shootSwipe.UpdateInput += new InputUpdateHandler(HandleShootSwipe);

            _HasIAPRunAbility = _IsUpgradeIndianRunAbilityAvailable();
            IAPManager.Instance.ProductSuccessfullyPurchased += new ProductSuccessfullyPurchasedEventHandler(HandleIAPManagerInstanceProductSuccessfullyPurchased);
        }

        private bool _IsUpgradeIndianRunAbilityAvailable()
        {
            return StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeIndianRunAbility);
        }

        /// <summary>
        /// Refreshes the flag after any purchase, whatever the product.
        /// </summary>
        private void HandleIAPManagerInstanceProductSuccessfullyPurchased(IAPIdentifier productIdentifier, int quantity)
        {
            _HasIAPRunAbility = _IsUpgradeIndianRunAbilityAvailable();
        }
        
        /// <summary>
        /// Example: 0.5 with the ability gives 0.6; without it, the value stays 0.5.
        /// </summary>
        public static float CalculateEffectiveSpeed(float originalValue, bool haveRunAbility)
        {
            float result = originalValue;

            if (haveRunAbility)
            {
                result = result * 1.2f;
            }

            return result;
        }

        private float _AddIAPRunAbility(float originalValue)
        {
            return CalculateEffectiveSpeed(originalValue, _HasIAPRunAbility);
        }

        /// <summary>
        /// In combat, forward input is scaled by 700 unless WalkInCombatMode is set, which passes
        /// it through unchanged; strafing gets no bonus. Outside combat, both axes get the run
        /// bonus, so a full stick of 1 gives 1.2.
        /// </summary>
        void HandleMovementUpdate(float horizontalValue, float verticalValue)
        {
            if (CombatMode)
            {
                VerticalInput = verticalValue * 700f;
                
                if (StateManager.WalkInCombatMode)
                {
                    VerticalInput = verticalValue;
                }
                
                HorizontalInput = horizontalValue;
            }
            else
            {
                VerticalInput = _AddIAPRunAbility(verticalValue);
                HorizontalInput = _AddIAPRunAbility(horizontalValue);
            }
        } 
        
        /// <summary>
        /// The swipe direction is ignored; any update shoots.
        /// </summary>
        void HandleShootSwipe(float horizontalValue, float verticalValue)
        {
            StateManager.Shoot();
        }

        /// <summary>
        /// Combat halves the camera gain: a 0.5 horizontal touch gives 2 in combat and 4 otherwise.
        /// The InputController setters announce each changed value as a CAMERA action.
        /// </summary>
        void HandleCameraUpdate(float horizontalValue, float verticalValue)
        {
            //For the combat-mode we are reducing the Horizontal/-Update is looking easier
            if (CombatMode)
            {
                CameraHorizontalInput = horizontalValue * 4.0f;
                CameraVerticalInput = verticalValue * 2.0f;
            }
            else
            {
                CameraHorizontalInput = horizontalValue * 8.0f;
                CameraVerticalInput = verticalValue * 4.0f;
            }
        }
    }
}
