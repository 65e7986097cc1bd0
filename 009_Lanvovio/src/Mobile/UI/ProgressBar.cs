/*
 * Draws a progress bar as an empty texture stretched over the whole control with a full texture
 * drawn over it, both tinted by the control's Alpha. Horizontal bars widen the full texture from
 * the left edge as progress grows; vertical bars fill the area given by InnerPos and InnerSize
 * from its bottom up. Progress is clamped to 0..1 before use, and nothing is filled when
 * ProgressBarFull is null.
 */
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Lanvovio.Mobile.UI
{
	public class ProgressBar : Control {
		Texture _ProgressBarEmpty;
		public Texture _ProgressBarFull;
		protected float progress = 0f;
        public bool Vertical { get; set; }
        private Vector2 _InnerSize;
        [XmlTypeConverter(typeof(Vector2Converter))]
        public virtual Vector2 InnerSize {
            get
            {
                return _InnerSize;
            }

            set
            {
                _InnerSize = value;
            }

        }
        private Vector2 _InnerPos;
        [XmlTypeConverter(typeof(Vector2Converter))]
        public virtual Vector2 InnerPos {
            get {
                return _InnerPos;
            }

            set {
                _InnerPos = value;
            }
        }
		[XmlTypeConverter(typeof(TextureConverter))]
        public Texture ProgressBarEmpty
        {
            get
            {
                return _ProgressBarEmpty;
            }
            set
            {
                // The texture setters only store the new value; no event is raised.
                if (value != _ProgressBarEmpty)
                {
                    Texture oldTexture = _ProgressBarEmpty;
                    _ProgressBarEmpty = value;
                }
            }
        }
		[XmlTypeConverter(typeof(TextureConverter))]
		public Texture ProgressBarFull
		{
			get
			{
				return _ProgressBarFull;
			}
			set
			{
				if (value != _ProgressBarFull)
				{
					Texture oldTexture = _ProgressBarFull;
					_ProgressBarFull = value;
				}
			}
		}
		public ProgressBar(string name) : base(name) {}

		protected override void DrawInternal ()
		{
			Color previousColor = GUI.color;
			GUI.color = new Color(previousColor.r, previousColor.g, previousColor.b, Alpha);

			// the empty bar covers the whole control
			GUI.DrawTexture(new Rect(GlobalPosition.x, GlobalPosition.y, Size.x, Size.y), _ProgressBarEmpty);

			if (_ProgressBarFull != null)
			{
				float amount = Mathf.Clamp01(progress);

				if (Vertical)
				{
					// vertical bars fill upwards inside the inner area
					float filled = _InnerSize.y * amount;
					GUI.DrawTexture(new Rect(GlobalPosition.x + _InnerPos.x, GlobalPosition.y + _InnerPos.y + _InnerSize.y - filled, _InnerSize.x, filled), _ProgressBarFull);
				}
				else
				{
					// Horizontal fill ignores InnerPos and InnerSize: progress 0.5 on a 200-wide
					// control draws 100 wide from the left edge.
					GUI.DrawTexture(new Rect(GlobalPosition.x, GlobalPosition.y, Size.x * amount, Size.y), _ProgressBarFull);
				}
			}

			// Restores the colour so later controls are not drawn with this tint.
			GUI.color = previousColor;
		}
	}
}
