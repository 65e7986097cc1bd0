/*
 * A button with an optional square border image placed 3 pixels up and left of it. The border
 * texture is loaded from the lexicon UI resources along with the button's assets and is cleared
 * again when they unload.
 */
using Lanvovio;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
    public class LexiconButton : IHButton
    {
        public Image _Border;
        private bool _ShowBorder = true;
        public bool ShowBorder
        {
            get
            {
                return _ShowBorder;
            }
            set
            {
                // Takes effect at the next LoadAssets; setting false does not hide or unload a
                // border that is already loaded.
                _ShowBorder = value;
            }
        }

        public LexiconButton(string name = null)
            : base(name)
        {
            _Border = new Image();
            _Border.Size = new Vector2(115, 115);
            _Border.Position = new Vector2(-3, -3);

            this.AddChild(_Border);
        }

        public override void UnLoadAssets()
        {
            _Border.Texture = null;
            base.UnLoadAssets();
        }

        public override void LoadAssets()
        {
            // The border is loaded only when ShowBorder is set; the button's own assets always.
            if (ShowBorder)
            {
                Texture pBorderTexture = Resources.Load("UI/lexikon/buttonborder") as Texture;
                _Border.Visible = true;
                _Border.Texture = pBorderTexture;
            }
            base.LoadAssets();

        }

    }
}
