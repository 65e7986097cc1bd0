/*
 * Routes touches from a container down to its child controls, and accepts Control children besides
 * whatever the base Component accepts. A child gets a touch only if it does not ignore input and
 * either ignores its size or contains the touch point. Each child gets its own copy of the event,
 * and the container's base handler runs after every child.
 */
using System;
using UnityEngine;
using Lanvovio.Mobile.UI.Converter;

namespace Lanvovio.Mobile.UI
{
	public class Container : Control
	{
		public Container (string name = null) : base(name) {}

		#region implemented abstract members of Lanvovio.Mobile.UI.Component
		public override bool AcceptsChild (object child)
		{
			// if we accept the default types (components) or acts a control, return true;
			return base.AcceptsChild (child) || child is Control;
		}
        protected override void SetParent (object child, IContainer value)
        {
            // Controls get Parent assigned directly, which moves their parent size subscription
            // and resets their cached global position; other children use the base handling.
            var control = child as Control;

            if(control != null)
                control.Parent = value;
            else
                base.SetParent (child, value);
        }
		#endregion

		protected internal override void OnTouchesBegan (TouchEvent args) {
			
			foreach(Control tEvent in _Children)
			{
			if(tEvent!=null && !tEvent.IgnoreInput && (tEvent.InputIgnoreSize || tEvent.Contains(args.TouchPoint)))
						tEvent.OnTouchesBegan(args.Clone(null));
			}
			
			base.OnTouchesBegan(args);
		}
		
		protected internal override void OnTouchesMoved (TouchEvent args) {
			foreach(Control tEvent in _Children)
			{
				if(tEvent!=null && !tEvent.IgnoreInput && (tEvent.InputIgnoreSize || tEvent.Contains(args.TouchPoint)))
						tEvent.OnTouchesMoved(args.Clone(null));
			}
			
			base.OnTouchesMoved(args);
		}
		
		protected internal override void OnTouchesEnded (TouchEvent args) {
			
			foreach(Control tEvent in _Children)
			{
				if(tEvent!=null && !tEvent.IgnoreInput && (tEvent.InputIgnoreSize || tEvent.Contains(args.TouchPoint)))
						tEvent.OnTouchesEnded(args.Clone(null));
			}
			
			base.OnTouchesEnded(args);
		}
	}
}
