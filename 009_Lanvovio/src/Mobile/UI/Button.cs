using UnityEngine;
using Lanvovio.Mobile.UI.Converter;

namespace Lanvovio.Mobile.UI
{
	public class Button : TextControl, ITextureComponent
	{
		
		protected System.Action _Clicked;

		protected TextureChangedHandler _TextureChanged;
		
		private Texture _Texture;
		
		protected GUIStyle _Style;

		protected GUIStyle _TextStyle;

		protected bool overridingAlpha = false;
		
		
		[XmlTypeConverter(typeof(TextureConverter))]
		public Texture Texture
		{
			get
			{
				return _Texture;
			}
			set
			{
				if (value != _Texture)
				{
					Texture oldTexture = _Texture;
					_Texture = value;
					
					if (_TextureChanged != null)
					{
						_TextureChanged(_Texture, oldTexture);
					}
				}
			}
		}
				
		[XmlTypeConverter(typeof(StyleConverter))]
		public GUIStyle Style
		{
			get
			{
				return _Style;
			}
			// A separate text style copies only the font, colour, wrap, alignment and padding, so
			// the label draws without the button's backgrounds. A null style will throw here.
			set
			{
				_Style = value;

				_TextStyle = new GUIStyle();
				_TextStyle.font = _Style.font;
				_TextStyle.normal.textColor = _Style.normal.textColor;
				_TextStyle.wordWrap = _Style.wordWrap;
				_TextStyle.alignment = _Style.alignment;
				_TextStyle.padding = _Style.padding;
			}
		}

		public new float Alpha {
			get {
				return base.Alpha;
			}
			set {
				// Once Alpha is set explicitly, the automatic dimming of disabled buttons stops.
				overridingAlpha = true;
				base.Alpha = value;
			}
		}


		/// <summary>
		/// Occurs when clicked
		/// </summary>
		public override event System.Action Click {
			add {
				_Clicked += value;	
			}
			remove {
				_Clicked -= value;	
			}
		}

		/// <summary>
		/// Occurs when texture changed.
		/// </summary>
		public event TextureChangedHandler TextureChanged
		{
			add
			{
				_TextureChanged += value;
			}
			remove
			{
				_TextureChanged -= value;
			}
		}
		
		
		public Button(string name = null) : base(name)
		{
		}
		
		protected override void DrawInternal ()
		{
			if(!overridingAlpha)
				base.Alpha = IsDisabled ? 0.25f : 1f;

			var gpos = GlobalPosition;
			var size = Size;

			Color previousColor = GUI.color;
			GUI.color = new Color(previousColor.r, previousColor.g, previousColor.b, Alpha);

			// draw the button, if clicked, raise the event
			if (GUI.Button(new Rect(gpos.x, gpos.y, size.x, size.y), Texture, Style ?? GUIStyle.none))
			{
				var handler = _Clicked;
				// if we have a handler and we don't signal is disabled
				if(handler != null && !IsDisabled)
				{
					handler();	
				}
			}

			// The tint is restored before the label is drawn, so the text is not faded.
			GUI.color = previousColor;

			// if we have text, display that too
			if (!string.IsNullOrEmpty(Text))
			{
				GUI.Label(new Rect(gpos.x, gpos.y, size.x, size.y), Text, _TextStyle);
			}
		}
		
		protected internal override void OnTouchesBegan(TouchEvent args)
		{
			var s = Size;
			var g = GlobalPosition;

			// this test is a bit cheap, and doesn't test against styled buttons etc, the default contains test works off the rect of the object.
			if(new Rect(g.x, g.y, s.x, s.y).Contains(args.TouchPoint))
			{
				var handler = _Clicked;
				// if they've clicked us and we've got a clicked event on us, send that event
				if(handler != null && !IsDisabled)
				{
					handler();
				}
			}
		}

		/// <summary>
		/// Sets the texture.
		/// </summary>
		/// <param name="texture">A texture.</param>
		public void SetTexture (Texture texture)
		{
			Texture = texture;
		}
	}
}
