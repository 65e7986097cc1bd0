/*
 * A control that shows a draggable slider between LowerLimit and UpperLimit. It picks horizontal
 * or vertical layout from its shape and writes the GUI result back into Value on each draw.
 * Because the Value setter ignores equal values, ValueChanged fires only when the thumb actually
 * moves or code assigns a different number.
 */
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Lanvovio.Mobile.UI
{
    public class Slider : Control
    {

        public float Value {
            get {
                return _Value;
            }
            set {
                if (value == _Value) return;
                float oldValue = _Value;
                _Value = value;
                SliderValueChanged evt = _ValueChanged;
                // Handlers get the slider, the new value and the previous one.
                if (evt != null) evt(this, _Value, oldValue);
            }
        }

        public float LowerLimit {
            get {
                return _LowerLimit;
            }
            // Limits are stored as given, with no check against each other or against the current
            // Value.
            set {
                _LowerLimit = value;
            }
        }

        public float UpperLimit {
            get {
                return _UpperLimit;
            }
            set {
                _UpperLimit = value;
            }
        }

        [XmlTypeConverter(typeof(StyleConverter))]
        public GUIStyle Style {
            get {
                return _SliderStyle;
            }
            set {
                _SliderStyle = value;
            }
        }

        [XmlTypeConverter(typeof(StyleConverter))]
        public GUIStyle ThumbStyle {
            get {
                return _ThumbStyle;
            }
            set {
                _ThumbStyle = value;
            }
        }
        
        /// <summary>
        /// By default the range is 0 to 1 and the value starts at 0.
        /// </summary>
        private float _Value = 0f;
        private float _LowerLimit = 0f;
        private float _UpperLimit = 1f;
        

        private GUIStyle _SliderStyle;
        private GUIStyle _ThumbStyle;

        private SliderValueChanged _ValueChanged;
        public event SliderValueChanged ValueChanged {
            add {
                _ValueChanged += value;
            }
            remove {
                _ValueChanged -= value;
            }
        }
        
        public Slider(string name = null) : base(name) {

        }
        protected override void DrawInternal() {
            Vector2 position = GlobalPosition;
            Vector2 size = Size;
            Rect rect = new Rect(position.x, position.y, size.x, size.y);
            // A rect wider than it is tall gives a horizontal slider, for example 200×20. A tall
            // or square rect, for example 20×200 or 50×50, gives a vertical one.
            if(size.x > size.y) {
                // Null styles fall back to the active skin's slider styles for the chosen
                // orientation.
                Value = GUI.HorizontalSlider(rect, Value, LowerLimit, UpperLimit, Style ?? GUI.skin.horizontalSlider, ThumbStyle ?? GUI.skin.horizontalSliderThumb);
            } else {
                Value = GUI.VerticalSlider(rect, Value, LowerLimit, UpperLimit, Style ?? GUI.skin.verticalSlider, ThumbStyle ?? GUI.skin.verticalSliderThumb);
            }
        }
    }
}
