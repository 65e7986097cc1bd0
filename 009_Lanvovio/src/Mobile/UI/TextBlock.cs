/*
 * A text control that draws its Text as a label over its full rectangle. It shows nothing for null
 * text and draws with GUIStyle.none, which has no skin background, when no Style is set.
 */
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Lanvovio.Mobile.UI {
    public class TextBlock : TextControl {
        private GUIStyle _Style;
        [XmlTypeConverter(typeof(StyleConverter))]
        public virtual GUIStyle Style {
            get {
                return _Style;
            }
            set {
                _Style = value;
            }
        }
        public TextBlock(string name = null) : base(name) {

        }
        protected override void DrawInternal() {
            Vector2 position = GlobalPosition;
            Vector2 size = Size;
            GUI.Label(new Rect(position.x, position.y, size.x, size.y), Text ?? "", _Style ?? GUIStyle.none);
        }
    }
}
