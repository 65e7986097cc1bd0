/*
 * Carries one touch: a handle and point fixed at construction, plus an optional Control that is
 * set only through Clone, which copies handle and point into a new event.
 */
using UnityEngine;

namespace Lanvovio.Mobile.UI
{
	public class TouchEvent
	{
		public int Handle { get; private set; }
		
		public Vector2 TouchPoint { get; private set; }

		public Control Control { get; private set; }
		
		
		public TouchEvent(int handle, Vector2 touchPoint)
		{
			Handle = handle;
			TouchPoint = touchPoint;
		}
		
		public TouchEvent Clone(Control control)
		{
			var t = new TouchEvent(Handle, TouchPoint);
			t.Control = control;
			return t;	
		}
		
		public override string ToString ()
		{
			return string.Format ("[TouchEvent: Handle={0}, TouchPoint={1}, Control={2}]", Handle, TouchPoint, Control);
		}
	}

}
