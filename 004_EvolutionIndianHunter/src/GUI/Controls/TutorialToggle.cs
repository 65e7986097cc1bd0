/*
 * Draws an immediate-mode checkbox bound directly to StateManager.TutorialsEnabled. Each draw
 * reads the flag, shows it beside the label text and writes the toggle's result back. Style, which
 * can be set from XML through StyleConverter, supplies the font, size and text colour.
 */
using System;
using UnityEngine;
using Evolution.IndianHunter.Quests;
using Lanvovio.Mobile.UI;
using Lanvovio;
using Evolution.IndianHunter.GUI.Behaviours;
namespace Evolution.IndianHunter.GUI.Controls
{
    class TutorialToggle : TextControl
    {

        GUIStyle _Style;

        [Lanvovio.Mobile.UI.Converter.XmlTypeConverter(typeof(Lanvovio.Mobile.UI.Converter.StyleConverter))]
        public virtual GUIStyle Style
        {
            get { return _Style; }
            set { _Style = value; }
        }

        public TutorialToggle(string name = null) : base(name)
        {
        
        }

        protected override void DrawInternal()
        {
            // Starts from the skin's toggle style so the checkbox graphics are kept. The same text
            // colour is then copied into every state so the label does not change colour on hover,
            // focus or when checked. Style must be set before drawing because its font is read
            // directly.
            GUIStyle mystyle = new GUIStyle(UnityEngine.GUI.skin.toggle);
            mystyle.font = _Style.font;
            mystyle.fontSize = _Style.fontSize;

            mystyle.focused.textColor = mystyle.onNormal.textColor = mystyle.onHover.textColor = mystyle.onActive.textColor = mystyle.hover.textColor = mystyle.normal.textColor = mystyle.onFocused.textColor = _Style.normal.textColor; 

            Vector2 pos = GlobalPosition;
            Vector2 size = Size;

            StateManager.TutorialsEnabled = UnityEngine.GUI.Toggle(new Rect(pos.x, pos.y, size.x, size.y), StateManager.TutorialsEnabled," "+Text,mystyle);

        }

    }
}
