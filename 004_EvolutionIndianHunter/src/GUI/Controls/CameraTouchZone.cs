using UnityEngine;
using Lanvovio;
using Lanvovio.Mobile.UI;
using Evolution.Common;

namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Screen area that turns the camera: a finger dragged from it gives CameraUpdate its movement
    /// of the frame (pixels, right and up positive), and 0, 0 once the finger is lifted.
    /// </summary>
    public class CameraTouchZone : Image, ITouchListener, IPriorityItem
    {
        public event CameraUpdateHandler CameraUpdate
        {
            add { _CameraUpdateInvoker += value; }
            remove { _CameraUpdateInvoker -= value; }
        }

        #region Variables

        /// <summary>
        /// Figer ID associated to the touch input.
        /// The value is -1 when no input is given.
        /// </summary>
        int _LastFingerId = -1;

        CameraUpdateHandler _CameraUpdateInvoker;

        int IPriorityItem.Priority
        {
            get
            {
                return 0;
            }
        }

        #endregion Variables

        public CameraTouchZone(string name = null) : base(name)
        {
            TouchManager.Instance.AddListener(this);
        }

        bool ITouchListener.IsInRange(Touch touch)
        {
            if (!Visible) return false;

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

            if (_LastFingerId == touch.fingerId)
            {
                Vector2 delta = touch.deltaPosition;
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    TouchManager.Instance.RemoveLock(_LastFingerId);
                    _LastFingerId = -1;
                    delta = Vector2.zero;
                }

                if (_CameraUpdateInvoker != null)
                {
                    _CameraUpdateInvoker(delta.x, delta.y);
                }
            }

            return true;
        }
    }
}
