using UnityEngine;
using Evolution.Common;

namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Screen area that turns the camera: a finger dragged from it gives CameraUpdate its movement
    /// of the frame (pixels, right and up positive), and 0, 0 once the finger is lifted.
    /// </summary>
    public class CameraTouchZone : TouchControl
    {
        public event CameraUpdateHandler CameraUpdate
        {
            add { _CameraUpdateInvoker += value; }
            remove { _CameraUpdateInvoker -= value; }
        }

        CameraUpdateHandler _CameraUpdateInvoker;

        public CameraTouchZone(string name = null) : base(name)
        {
        }

        protected override int Priority
        {
            get { return 0; }
        }

        protected override void ProcessFinger(Touch touch, bool lifted)
        {
            Vector2 delta = lifted ? Vector2.zero : touch.deltaPosition;
            if (_CameraUpdateInvoker != null)
            {
                _CameraUpdateInvoker(delta.x, delta.y);
            }
        }
    }
}
