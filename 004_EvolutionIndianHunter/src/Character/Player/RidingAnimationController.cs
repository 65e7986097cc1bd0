using UnityEngine;
using Evolution.IndianHunter.Character.NPC;

namespace Evolution.IndianHunter.Character.Player
{
    /// <summary>
    /// A class which will control the animations while riding an animal
    /// </summary>
    [UnityEngine.AddComponentMenu(@"")]
    public class RidingAnimationController : MonoBehaviour
    {
        private Animation _rideAnimation;

        private CharacterBase _Character;

        /// <summary>
        /// These are playback speeds of the riding clip for each pace; trot is used for any other
        /// state.
        /// </summary>
        private float _walkSpeed = 0.5f;
        private float _trotSpeed = 0.75f;
        private float _runSpeed = 1.0f;

        /// <summary>
        /// Set by EnableController so that set-up runs on the next Update, not at once.
        /// </summary>
        private bool _GetAnimation = false;

        private string RidingAnimationName = "riding_test";
        private string RidingIdleAnimationName = "ridingIdle_test";

        private void Update()
        {
            if (_GetAnimation)
            {
                _InitAnimations();
                
                _GetAnimation = false;
            }
        }

        /// <summary>
        /// Change the RidingAnimation if the player changes his MovementState
        /// </summary>
        /// <param name="character">The player</param>
        /// <param name="state">The MovementState of the player</param>
        private void HandleMovementStateChanged(CharacterBase character, MovementState state)
        {
            // While in combat the pace changes are ignored; HandleStateChanged handles the layers
            // then.
            if (character.State != CharacterState.Combat && character.State != CharacterState.CombatShoot)
            {
                if (_rideAnimation != null)
                {
                    if (character.IsMoving)
                    {
                        float currentSpeed = _trotSpeed;

                        switch (state)
                        {
                            case MovementState.Run:
                                currentSpeed = _runSpeed;
                                break;
                            case MovementState.Walk:
                                currentSpeed = _walkSpeed;
                                break;
                        }

                        // Indexing an Animation by a missing name yields null, and the check skips
                        // those rigs.
                        if (_rideAnimation[RidingAnimationName] != null)
                        {
                            _rideAnimation[RidingAnimationName].speed = currentSpeed;
                            _rideAnimation.CrossFade(RidingAnimationName, 0.2f);
                        }
                    }
                    else
                    {
                        // There is no null check here, so the idle name must exist on this rig.
                        _rideAnimation.CrossFade(RidingIdleAnimationName, 0.2f);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the riding animation immediately (so just the idle-animation will be played
        /// </summary>
        public void StartRideAnimationImmediatly()
        {
            if (_rideAnimation == null)
            {
                GetRideAnimation();
            }

            // Play makes idle the running clip first, and the cross-fade then blends into riding
            // from it.
            _rideAnimation.Play(RidingIdleAnimationName);
            _rideAnimation.CrossFade(RidingAnimationName, 0.2f);
        }

        /// <summary>
        /// Sets the animation stuff for the player (cause the player-animations are in just one .animations file, in contrast to the
        /// animations of the npc's
        /// </summary>
        public void GetRideAnimationForPlayerCharacter()
        {
            _rideAnimation = animation;
            // The loop mode and layer 11 must match those set in GetRideAnimation so both paths
            // behave alike.
            _rideAnimation[RidingAnimationName].wrapMode = WrapMode.Loop;
            _rideAnimation[RidingIdleAnimationName].wrapMode = WrapMode.Loop;

            _rideAnimation[RidingAnimationName].layer = 11;
            _rideAnimation[RidingIdleAnimationName].layer = 11;

            // Stop clears whatever the player was playing before idle starts.
            _rideAnimation.Stop();
            _rideAnimation.Play(RidingIdleAnimationName);
        }

        /// <summary>
        /// Gets the references to the involved animations
        /// </summary>
        private void GetRideAnimation()
        {
            // Player names are used when there is no NpcCharacter component on this object.
            _SetAnimationNames(GetComponent<NpcCharacter>() == null);

            // Each direct child is searched; a later child with both clips replaces an earlier
            // match.
            foreach (Transform child in transform)
            {
                Animation[] childAnimationsArray = child.GetComponentsInChildren<Animation>();

                Animation rideAnimation = null;

                foreach (Animation singleAnimation in childAnimationsArray)
                {
                    // Both riding clips must exist on the same Animation for it to be taken.
                    if (singleAnimation[RidingAnimationName] != null && singleAnimation[RidingIdleAnimationName] != null)
                    {
                        rideAnimation = singleAnimation;
                    }
                }

                if (rideAnimation != null)
                {
                    _rideAnimation = rideAnimation;
                }
            }

            // When no child matches, _rideAnimation stays null and any later Play call on it
            // fails.
            if (_rideAnimation != null)
            {
                _rideAnimation[RidingAnimationName].wrapMode = WrapMode.Loop;
                _rideAnimation[RidingAnimationName].layer = 11;

                _rideAnimation[RidingIdleAnimationName].wrapMode = WrapMode.Loop;
                _rideAnimation[RidingIdleAnimationName].layer = 11;
            }
        }

        /// <summary>
        /// Disables the RidingAnimationcontroller
        /// </summary>
        public void DisableController()
        {
            // _Character is only set in _InitAnimations, so this needs EnableController and an
            // Update to have run first.
            _Character.MovementStateChanged -= HandleMovementStateChanged;
            _Character.StateChanged -= HandleStateChanged;

            enabled = false;
        }

        /// <summary>
        /// Enables the Ridingcontroller again
        /// (will trigger the Update-Method to get the references
        /// </summary>
        public void EnableController()
        {
            enabled = true;
            // Every enable also subscribes again in _InitAnimations; without a matching disable,
            // the handlers get attached twice.
            _GetAnimation = true;
        }

        /// <summary>
        /// When the state changes to combat the animation of the animals should be riding animations, when he relaxes it should be the normal ridingAnimation
        /// </summary>
        /// <param name="character"></param>
        /// <param name="state"></param>
        private void HandleStateChanged(CharacterBase character, CharacterState state)
        {
            if (state == CharacterState.Combat || state == CharacterState.CombatShoot)
            {
                // In combat the riding clips move down to layer 4. Clips on higher layers then
                // take priority over them.
                _rideAnimation[RidingIdleAnimationName].layer = 4;
                _rideAnimation[RidingAnimationName].layer = 4;
            }
            else
            {
                _rideAnimation[RidingIdleAnimationName].layer = 11;
                _rideAnimation[RidingAnimationName].layer = 11;
            }
        }

        /// <summary>
        /// Just setting references, animations etc depending on the current Character
        /// </summary>
        private void _InitAnimations()
        {
            NpcCharacter character = GetComponent<NpcCharacter>();

            if (character == null)
            {
                // With no NpcCharacter, the rider is taken to be the player character.
                _Character = EvoApplication.PlayerCharacter as CharacterBase;
            }
            else
            {
                _Character = character;
            }

            // The names must be set before GetRideAnimation, since that search matches clips by
            // these names.
            _SetAnimationNames(character == null);

            _Character.MovementStateChanged += HandleMovementStateChanged;
            _Character.StateChanged += HandleStateChanged;

            if (_rideAnimation == null)
            {
                GetRideAnimation();

                // When no matching Animation was found, _rideAnimation is still null at this
                // point.
                _rideAnimation.Stop();
                _rideAnimation.Play(RidingIdleAnimationName);
            }
            else
            {
                _rideAnimation.Stop();
                _rideAnimation.Play(RidingIdleAnimationName);
            }

        }

        private void _SetAnimationNames(bool isPlayer)
        {
            if (isPlayer)
            {
                // Player rigs use the _test clip names; NPC rigs use Riding and RidingIdle.
                RidingAnimationName = "riding_test";
                RidingIdleAnimationName = "ridingIdle_test";
            }
            else
            {
                RidingAnimationName = "Riding";
                RidingIdleAnimationName = "RidingIdle";
            }
        }
    }
}
