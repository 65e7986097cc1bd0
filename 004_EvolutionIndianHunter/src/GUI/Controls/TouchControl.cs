using UnityEngine;
using Lanvovio;
using Lanvovio.Mobile.UI;
using Evolution.Common;

namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// An image that follows one finger: a touch that starts on it locks its finger to it, and
    /// ProcessFinger gets that finger's touches until it is lifted.
    /// </summary>
    public abstract class TouchControl : Image, ITouchListener
    {
        /// <summary>
        /// Figer ID associated to the touch input.
        /// The value is -1 when no input is given.
        /// </summary>
        int _LastFingerId = -1;

        protected TouchControl(string name) : base(name)
        {
            TouchManager.Instance.AddListener(this);
        }

        /// <summary>
        /// The control's place in the touch manager's order (read once, when it registers).
        /// </summary>
        protected abstract int Priority { get; }

        /// <summary>
        /// A touch of the control's finger; lifted is true for its last one.
        /// </summary>
        protected abstract void ProcessFinger(Touch touch, bool lifted);

        int IPriorityItem.Priority
        {
            get { return Priority; }
        }

        bool ITouchListener.IsInRange(Touch touch)
        {
            if (!Visible) return false;

            // Allow controls which are already locked.
            if (touch.fingerId == _LastFingerId) return true;

            Vector2 pos = touch.position;
            pos.y = Screen.height - pos.y;
            Vector2 min = GlobalPosition;
            Vector2 max = GlobalPosition + Size;
            return min.x <= pos.x && pos.x <= max.x && min.y <= pos.y && pos.y <= max.y;
        }

        bool ITouchListener.ProcessTouchInput(Touch touch)
        {
            if (_LastFingerId == -1)
            {
                _LastFingerId = touch.fingerId;
                TouchManager.Instance.AddLock(_LastFingerId, this);
            }

            // Only one touch location responding per control
            if (_LastFingerId == touch.fingerId)
            {
                bool lifted = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                if (lifted)
                {
                    TouchManager.Instance.RemoveLock(_LastFingerId);
                    _LastFingerId = -1;
                }
                ProcessFinger(touch, lifted);
            }

            return true;
        }
    }
}
