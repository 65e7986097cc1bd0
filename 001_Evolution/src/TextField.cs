/*
 * A control that draws an editable Unity text box at its global position and size.
 */
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution
{
	public class TextField : Control
	{
		public string Text { get; protected set; }

		public TextField(string name = null)
			: base(name)
		{
			Text = "";
		}

		protected override void DrawInternal()
		{
			var pos = GlobalPosition;
			var s = Size;
			// GUI.TextField returns the edited string, capped at 255 characters, so storing it
			// keeps Text current.
			Text = GUI.TextField(new Rect(pos.x, pos.y, s.x, s.y), Text, 255);
		}
	}
}
