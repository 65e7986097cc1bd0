using UnityEngine;
using Evolution;
using Lanvovio;
using Lanvovio.Mobile.UI;
using Evolution.Common;
using Evolution.IndianHunter.GUI;

namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Control which allows the player to advance, aim for and throw weapons.
    /// </summary>
    public class ShootSwipe : Image, ITouchListener, IPriorityItem
    {
        public event InputUpdateHandler UpdateInput
        {
            add { _InputUpdateInvoker += value; }
            remove { _InputUpdateInvoker -= value; }
        }

        #region Variables

        /// <summary>
        /// ShootSwipe swipe-to-throw control: an upward swipe that ends inside its area raises
        /// UpdateInput with the horizontal and upward distances.
        /// </summary>
        public int Radius { get; set; }

        /// <summary>
        /// Figer ID associated to the touch input.
        /// The value is -1 when no input is given.
        /// </summary>
        int _LastFingerId = -1;

        /// <summary>
        /// Defines if the initialization needs to done or not.
        /// </summary>
        bool _IsInitialized = false;

        /// <summary>
        /// Count how many times player tapped on control.
        /// </summary>
        int _TapCount = 0;

        /// <summary>
        /// Defines the time delta that is needed to assume that player tapped two times.
        /// </summary>
        protected static float _TapTimeDelta = 0.3f;

        /// <summary>
        /// Defines the time window that player got to tap twice.
        /// </summary>
        float _TapTimeWindow = 0.0f;

        /// <summary>
        /// Lowest touch inputs position.
        /// </summary>
        Vector2 _Min = Vector2.zero;

        /// <summary>
        /// Biggest touch inputs position.
        /// </summary>
        Vector2 _Max = Vector2.zero;

        /// <summary>
        /// Defines the initial position of the touch input.
        /// </summary>
        Vector2 _InitialPosition = Vector2.zero;

        /// <summary>
        /// Invoker to inform subclasses that the input configuration has changed.
        /// </summary>
        InputUpdateHandler _InputUpdateInvoker;

        int IPriorityItem.Priority
        {
            get
            {
                return 1;
            }
        }

        #endregion Variables

        /// <summary>
        /// Registers input listener and sets default values.
        /// </summary>
        /// <param name="name">Name identifier for debugging.</param>
        public ShootSwipe(string name = null) : base(name)
        {
            TouchManager.Instance.AddListener(this);
            StateManager.CombatModeChanged += CombatModeChanged;
            Visible = StateManager.CombatMode;            
        }

        /// <summary>
        /// Resets the current input locks.
        /// </summary>
        protected void Reset()
        {
            TouchManager.Instance.RemoveLock(_LastFingerId);
            _LastFingerId = -1;
            _InitialPosition = new Vector2(0, 0);
        }

        /// <summary>
        /// A finger that is already locked stays in range even after it leaves the image, so a
        /// swipe is kept to the end.
        /// </summary>
        bool ITouchListener.IsInRange(Touch touch)
        {
            if (!Visible) return false;

            CheckInitialization();

            // Allow joysticks which are already locked.
            if (touch.fingerId == _LastFingerId) return true;

            return IsImageTouched(touch);
        }

        private bool IsImageTouched(Touch touch)
        {
            Vector2 pos = touch.position;
            // Touch positions count from the bottom of the screen and GUI positions from the top,
            // so y is flipped before comparing.
            pos.y = Screen.height - pos.y;

            return _Min.x <= pos.x && pos.x <= _Max.x && _Min.y <= pos.y && pos.y <= _Max.y;
        }

        /// <summary>
        /// Creates virtual joysticks input.
        /// </summary>
        /// <param name="touch">Touch object.</param>
        /// <returns>True if event should be invoked.</returns>
        bool ITouchListener.ProcessTouchInput(Touch touch)
        {
            // The double-tap window shrinks only while touch input comes in, so time with no
            // touches does not count against it.
            if (_TapTimeWindow > 0.0f) _TapTimeWindow -= Time.deltaTime;
            else _TapCount = 0;

            Vector2 pos = touch.position;
            pos.y = Screen.height - pos.y;

            // If not locked, just take this touch
            if (_LastFingerId == -1)
            {
                // The first free finger takes the lock, and all other fingers are ignored until
                // Reset.
                _LastFingerId = touch.fingerId;
                TouchManager.Instance.AddLock(_LastFingerId, this);
                _InitialPosition = pos;

                if (_TapTimeWindow > 0.0f) _TapCount++;
                else
                {
                    _TapCount = 1;
                    _TapTimeWindow = _TapTimeDelta;
                }
            }

            // Only one touch location responding per joystick
            if (_LastFingerId == touch.fingerId)
            {               
                if (touch.phase == TouchPhase.Ended)
                {
                    if (IsImageTouched(touch))
                    {                        
                        // In the flipped y a smaller value lies higher on the screen, so a
                        // negative delta is an upward swipe; the invoker gets the upward distance
                        // as a positive value.
                        if (pos.y - _InitialPosition.y < 0) // only swipe up is allowed
                        {
                           if( _InputUpdateInvoker != null)
                           {                                
                                _InputUpdateInvoker(pos.x - _InitialPosition.x, -1 * (pos.y - _InitialPosition.y));
                           }
                        }                        
                    }
                    // The lock is released whether or not the swipe counted, so the next touch can
                    // take over.
                    Reset();
                }
                else if (touch.phase == TouchPhase.Canceled)
                {
                    Reset();
                }
            }

            // Always returns true, so every touch passed in counts as handled.
            return true;
        }

        /// <summary>
        /// In the first frame the own position can not be measured correctly.
        /// It will be initalized if called.
        /// </summary>
        private void CheckInitialization()
        {
            // The bounds are measured once, on the first range check, and later moves or resizes
            // of the control are not seen.
            if (!_IsInitialized)
            {
                // Get touch input area
                _Min = new Vector2(GlobalPosition.x, GlobalPosition.y);
                _Max = new Vector2(GlobalPosition.x + Size.x, GlobalPosition.y + Size.y);               

                // Set as initialized
                _IsInitialized = true;
            }
        }

        private void CombatModeChanged(bool combatMode)
        {            
            Visible = combatMode;
        }
    }
}
