using UnityEngine;
using Lanvovio;
using Lanvovio.Mobile.UI;
using Evolution.Common;

namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Virtual joystick: a finger held on the image moves the player. UpdateInput gets the
    /// finger's offset from the image centre divided by Radius (-1 to 1 each, up is positive),
    /// and 0, 0 once the finger is lifted.
    /// </summary>
    public class Joystick : Image, ITouchListener, IPriorityItem
    {
        public event InputUpdateHandler UpdateInput
        {
            add { _InputUpdateInvoker += value; }
            remove { _InputUpdateInvoker -= value; }
        }

        #region Variables

        /// <summary>
        /// Distance from the centre, in pixels, that gives full input.
        /// </summary>
        public int Radius { get; set; }

        /// <summary>
        /// Figer ID associated to the touch input.
        /// The value is -1 when no input is given.
        /// </summary>
        int _LastFingerId = -1;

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
        public Joystick(string name = null) : base(name)
        {
            Radius = 50;
            TouchManager.Instance.AddListener(this);
        }

        bool ITouchListener.IsInRange(Touch touch)
        {
            if (!Visible) return false;

            // Allow joysticks which are already locked.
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

            // Only one touch location responding per joystick
            if (_LastFingerId == touch.fingerId)
            {
                Vector2 offset = Vector2.zero;
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    TouchManager.Instance.RemoveLock(_LastFingerId);
                    _LastFingerId = -1;
                }
                else
                {
                    Vector2 pos = touch.position;
                    pos.y = Screen.height - pos.y;
                    offset = (pos - (GlobalPosition + Size * 0.5f)) / Radius;
                    if (offset.magnitude > 1f) offset = offset.normalized;
                }

                if (_InputUpdateInvoker != null)
                {
                    // GUI y grows downwards, so pushing the stick up gives a positive vertical value.
                    _InputUpdateInvoker(offset.x, -offset.y);
                }
            }

            return true;
        }
    }
}
