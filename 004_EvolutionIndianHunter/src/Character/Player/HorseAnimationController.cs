/*
 * Plays horse animation clips that follow the player character's movement state. Awake subscribes
 * to that character's MovementStateChanged event, and each change cross-fades to a clip named
 * after the new state, while Idle plays a variant clip with "B" appended to its name instead.
 * OnDestroy removes the handler.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.Player
{
    [AddComponentMenu( "" )]
    public class HorseAnimationController : MonoBehaviour
    {
        private CharacterBase _Character;
        private float _walkSpeed = 0.5f;
        private float _trotSpeed = 0.75f;
        private float _runSpeed = 1.0f;

        private void Awake()
        {
            _Character = EvoApplication.PlayerCharacter as CharacterBase;
            _Character.MovementStateChanged += HandleMovementStateChanged;
        }

        private void Start()
        {
        }

        private void OnDestroy()
        {
            // The handler is removed from the player character it was added to in Awake, which may
            // differ from the current one.
            if ( _Character != null )
                _Character.MovementStateChanged -= HandleMovementStateChanged;
        }

        private void HandleMovementStateChanged( CharacterBase character , MovementState state )
        {
            if ( state == MovementState.Idle )
            {
                StartSpecialIdleAnimation( state );
            }
            else
            {
                // The clip name is the enum name, so a state named Run needs a clip called "Run";
                // the fade takes 0.2 seconds.
                animation.CrossFade( state.ToString() , 0.2f );
            }
        }

        public void StartSpecialIdleAnimation( MovementState state = MovementState.Idle )
        {
            // With the default argument this plays "IdleB", using a slower 0.4 second fade than
            // normal state changes.
            animation.CrossFade( state.ToString() + "B" , 0.4f );
        }
    }
}
