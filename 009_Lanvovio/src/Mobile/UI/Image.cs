/*
 * A control that draws one texture over its rectangle at the control's alpha. The texture is
 * either assigned directly or loaded from a Resources path, which LoadAssets and UnLoadAssets load
 * and release.
 */
using Evolution;
using UnityEngine;
using Lanvovio.Mobile.UI.Converter;

namespace Lanvovio.Mobile.UI {
    public class Image : Control, ITextureComponent {
        protected Texture _Texture;
        private string _TexturePath;
        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture Texture {
            get { return _Texture; }
            set { _Texture = value; }
        }

		public string TexturePath
		{
			get { return _TexturePath; }
			set { _TexturePath = value; }
		}
		private bool _ScaleToTexture = true;
		private ScaleMode _TextureScaleMode;
		[XmlTypeConverter(typeof(ScaleModeConverter))]
		public ScaleMode TextureScaleMode {
			get { return _TextureScaleMode; }
			set { _TextureScaleMode = value; }
		}
        public Image(string name = null) : base(name) {
			// Default fitting mode; an XML attribute can override it after construction.
			TextureScaleMode = ScaleMode.ScaleToFit;
        }
        protected override void DrawInternal() {
            if (_Texture != null) {
                Vector2 position = GlobalPosition;
                Vector2 size = Size;
				Color col = GUI.color;
                // Keeps the tint's RGB but replaces its alpha with Alpha, and the saved colour is
                // restored after drawing so later controls are not faded.
                GUI.color = new Color(col.r, col.g, col.b, Alpha);;

                GUI.DrawTexture(new Rect(position.x, position.y, size.x, size.y), _Texture,TextureScaleMode);
				GUI.color = col;
            }
        }
        public override void Dispose() {
            base.Dispose();
        }

		public override void UnLoadAssets()
		{
			// Only a texture that came from a path is dropped; one assigned directly has no path
			// to reload from, so it is kept.
			if(_TexturePath!=null)
				_Texture = null;
			base.UnLoadAssets();
		}
        public override void LoadAssets() {
            if (_TexturePath != null)
                _Texture = Resources.Load(_TexturePath) as Texture;
            base.LoadAssets();
        }

        public void SetTexture(Texture texture) {
            Texture = texture;
        }
    }
}
