/*
 * An image that can pulse. Like AnimatedButton, it draws with a rectangle offset and shrunk by the
 * local position of a helper GameObject, which Animate punches in an endless one-second iTween
 * loop.
 */
using System.Collections;

using UnityEngine;

using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

namespace Lanvovio.Mobile.UI
{
	
	public class AnimatedImage : Image
	{
		private GameObject tweenObject;
		
		public AnimatedImage (string name = null) : base(name)
		{
			this.tweenObject = new GameObject();
			
			// The helper is kept across scene loads and destroyed only in Dispose.
			Object.DontDestroyOnLoad(this.tweenObject);
		}
		
		protected override void DrawInternal ()
		{
			
			var x = tweenObject.transform.localPosition.x;
			var y = tweenObject.transform.localPosition.y;
			// Nothing is drawn until a texture is assigned; GUI.color is restored afterwards so
			// the alpha does not carry over into later GUI calls.
			if(this._Texture != null)
	        {
	            var p = this.GlobalPosition;
	            var s = this.Size;
				
	            var c = GUI.color;
	            GUI.color = new Color( c.r, c.g, c.b, this.Alpha );
				
	            GUI.DrawTexture( new Rect( p.x + x, p.y + y, s.x - 2 * x, s.y - 2 * y ), this._Texture, ScaleMode.StretchToFill );
	            GUI.color = c;
	        }
		}
		
		public void Animate()
		{
			var parameters = new Hashtable();
			
			parameters.Add("looptype", iTween.LoopType.loop);
			parameters.Add("amount", new Vector3(15, 15, 0));
			parameters.Add("time", 1f);
			
			iTween.PunchPosition(this.tweenObject, parameters);
		}
		
		public override void Dispose ()
		{
			Object.Destroy(this.tweenObject);
			base.Dispose();
		}
		
		public override void UnLoadAssets ()
		{
			base.UnLoadAssets();
		}
		
		public override void LoadAssets ()
		{
			base.LoadAssets();
		}
	}
}
