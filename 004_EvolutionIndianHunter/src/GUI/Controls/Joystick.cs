using UnityEngine;
using Evolution.Common;

namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Virtual joystick: a finger held on the image moves the player. UpdateInput gets the
    /// finger's offset from the image centre divided by Radius (-1 to 1 each, up is positive),
    /// and 0, 0 once the finger is lifted.
    /// </summary>
    public class Joystick : TouchControl
    {
        public event InputUpdateHandler UpdateInput
        {
            add { _InputUpdateInvoker += value; }
            remove { _InputUpdateInvoker -= value; }
        }

        /// <summary>
        /// Distance from the centre, in pixels, that gives full input.
        /// </summary>
        public int Radius { get; set; }

        InputUpdateHandler _InputUpdateInvoker;

        /// <summary>
        /// Registers input listener and sets default values.
        /// </summary>
        /// <param name="name">Name identifier for debugging.</param>
        public Joystick(string name = null) : base(name)
        {
            Radius = 50;
        }

        protected override int Priority
        {
            get { return 1; }
        }

        protected override void ProcessFinger(Touch touch, bool lifted)
        {
            Vector2 offset = Vector2.zero;
            if (!lifted)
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
    }
}
