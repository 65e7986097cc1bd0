/*
 * Draws an immediate-mode button tinted by the control's Alpha that calls the _Clicked handler
 * only while the button is not disabled. While Active is false, it also prints the Cooldown value
 * as a whole number over the button.
 */
using System;
using Lanvovio;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
    public class ProgressButton : IHButton
    {
        private Texture bgTexture;
        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture BackgroundTexture
        {
            get
            {
                return bgTexture;
            }
            set
            {
                bgTexture = value;
            }
        }
        public float Cooldown = 1f;
        public bool Active = true;

        public ProgressButton(string name = null)
            : base(name)
        {
            Active = true;
        }
        protected override void DrawInternal()
        {
            Vector2 globalPosition = this.GlobalPosition;
            Vector2 size = this.Size;
            // The global GUI colour is saved here and restored at the end, so the tint does not
            // spread to other controls.
            Color lastColor = UnityEngine.GUI.color;
            UnityEngine.GUI.color = new Color(lastColor.r, lastColor.g, lastColor.b, Alpha);
            if (UnityEngine.GUI.Button(new Rect(globalPosition.x, globalPosition.y, size.x, size.y), Texture, Style ?? GUIStyle.none))
            {
                Debug.Log("Button Clicked");
                Action pAction = _Clicked;
                if (pAction != null && !IsDisabled)
                {
                    pAction();
                }
            }
            if (!Active)
            {
                // Cooldown is truncated, not rounded, so 2.7 shows as 2. It is drawn a third of
                // the size in from the top left, which is 30, 30 for a 90-pixel button.
                UnityEngine.GUI.Label(new Rect(globalPosition.x + size.x / 3f, globalPosition.y + size.y / 3f, size.x, size.y), ((int)Cooldown).ToString(), _Style ?? GUIStyle.none);
            }
            UnityEngine.GUI.color = lastColor;
        }
    }
}
