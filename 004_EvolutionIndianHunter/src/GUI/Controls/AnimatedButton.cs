/*
 * A button that wobbles when clicked: an iTween punch animates an invisible helper GameObject, and
 * each draw reads its local position to offset and shrink the button's rectangle.
 */
using System;

using UnityEngine;

using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Controls
{
	public class AnimatedButton : IHButton
	{
		private GameObject tweenObject;
		
		public AnimatedButton (string name = null) : base(name)
		{
			this.tweenObject = new GameObject();
			
			// The helper survives scene loads, so it is destroyed explicitly in Dispose.
			UnityEngine.Object.DontDestroyOnLoad(this.tweenObject);
		}
		
		public override void Dispose ()
		{
			UnityEngine.Object.Destroy(this.tweenObject);
			base.Dispose();
		}
		
		protected override void DrawInternal ()
		{
			var x = tweenObject.transform.localPosition.x;
			var y = tweenObject.transform.localPosition.y;
			
		    if(!this.overridingAlpha)
            this.Alpha = this.IsDisabled ? 0.25f : 1f;
		
		    var p = this.GlobalPosition;
            var s = this.Size;
			
		    var c = UnityEngine.GUI.color;
		    UnityEngine.GUI.color = new Color( c.r, c.g, c.b, this.Alpha );
			
            // An offset of (5, 5) on a 200 x 80 button draws it at p + 5 with size 190 x 70, which
            // keeps it centred while it shrinks. The punch starts even when the button is
            // disabled, but the Click handlers run only when it is enabled.
            if( UnityEngine.GUI.Button( new Rect( p.x + x, p.y + y, s.x - 2* x, s.y - 2* y ), this.Texture, this.Style ?? GUIStyle.none ))
			{
				
				iTween.PunchPosition(this.tweenObject,  new Vector3(15f,15f,0), 2);
				var clicked = this._Clicked;
		
	            if(clicked != null && !this.IsDisabled)
	            {
	                clicked();
	            }
			}
			UnityEngine.GUI.color = c;
			
            if( !string.IsNullOrEmpty( this.Text ) )
            {
                UnityEngine.GUI.Label( new Rect( p.x, p.y, s.x, s.y ), this.Text, this._TextStyle );
            }
		}
	}
}
