/*
 * A container that draws a single texture across its full area at the control's alpha. It raises
 * change events when its Texture or Text is replaced. Both setters compare first, so assigning the
 * current value raises nothing, and handlers receive the new value followed by the old one.
 */
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Lanvovio.Mobile.UI
{
    public class Panel : Container
    {
        private GUIStyle _Style;
        private string _Text;
		private Texture _Texture;

		[XmlTypeConverter(typeof(TextureConverter))]
		public Texture Texture
		{
			get { return _Texture; }
			set
			{
				if (value != _Texture)
				{
					var oldvalue = _Texture;
					_Texture = value;
					// Copying the delegate to a local means a handler removed between the null
					// check and the call cannot cause a null invocation.
					TextureChangedHandler evt = _TextureChanged;
					if (evt != null) evt(_Texture, oldvalue);
				}
			}
		}
        public string Text {
            get {
                return _Text;
            }
            set {
                if (_Text != value) {
                    var oldvalue = _Text;
                    _Text = value;
                    TextChangedHandler evt = _TextChanged;
                    if (evt != null) evt(_Text, oldvalue);
                }
            }
        }

        [XmlTypeConverter(typeof(StyleConverter))]
        public GUIStyle Style {
            get {
                return _Style;
            }
            set {
                _Style = value;
            }
        }
        private TextureChangedHandler _TextureChanged;
        /// <summary>
        /// The explicit accessors only forward to the private delegate that the Texture setter
        /// invokes.
        /// </summary>
        public event TextureChangedHandler TextureChanged {
            add {
                _TextureChanged += value;
            }
            remove {
                _TextureChanged -= value;
            }
        }

        private TextChangedHandler _TextChanged;
        public event TextChangedHandler TextChanged {
            add {
                _TextChanged += value;
            }
            remove {
                _TextChanged -= value;
            }
        }
        public Panel(string name = null) : base(name) {

        }
        protected override void DrawInternal() {
            Vector2 position = GlobalPosition;
            Vector2 size = Size;
			Color col = GUI.color;
			// Only the alpha channel is replaced, and the previous GUI colour is put back after
			// the draw.
			GUI.color = new Color(col.r, col.g, col.b, Alpha); ;
            GUI.DrawTexture(new Rect(position.x, position.y, size.x, size.y), Texture);
			GUI.color = col;
        }

    }
}
