using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
	/// <summary>
	/// A text field that shows its text masked with '*'.
	/// </summary>
	public class PasswordTextField : TextField
	{
		public PasswordTextField(string name = null)
			: base(name)
		{
		}

		protected override void DrawInternal()
		{
			var pos = GlobalPosition;
			var s = Size;
			Text = UnityEngine.GUI.PasswordField(new Rect(pos.x, pos.y, s.x, s.y), Text, '*', 255);
		}
	}
}
