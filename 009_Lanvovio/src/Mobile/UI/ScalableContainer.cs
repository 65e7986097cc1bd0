using UnityEngine;

namespace Lanvovio.Mobile.UI
{
	public class ScalableContainer : Container
	{
		public ScalableContainer(string name = null) : base(name) {}

		/// <summary>
		/// The scale is taken from screen height against a 768 pixel reference; a 1536 high screen
		/// gives 2. Aligned content is placed by its Size scaled by this ratio.
		/// </summary>
		public static float Ratio {
			get {
				return (Screen.height)/768f;
			}
		}

		public override void Draw () {				
			Vector3 translation = new Vector3(1, 1, 1);

			float y = 0;
			float x = 0;

			if (HAlign == HorizontalAlignment.Center)
				x = ((Screen.width-Size.x*Ratio)/2);
			else if (HAlign == HorizontalAlignment.Right)
				x = ((Screen.width-Size.x*Ratio));

			if (VAlign == VerticalAlignment.Center)
				y = ((Screen.height-Size.y*Ratio)/2);
			else if (VAlign == VerticalAlignment.Bottom)
				y = ((Screen.height-Size.y*Ratio));
			
			translation = new Vector3(x, y, 0);
			GUI.matrix = Matrix4x4.TRS(translation, Quaternion.identity, new Vector3(Ratio, Ratio, 1));
			
			base.Draw ();
			
			// The matrix is reset after drawing so later IMGUI calls are not scaled.
			GUI.matrix = Matrix4x4.identity;
		}
	}
}
