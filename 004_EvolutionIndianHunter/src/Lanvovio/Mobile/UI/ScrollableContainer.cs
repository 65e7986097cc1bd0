/*
 * Draws its child controls inside a Unity GUI scroll view that is Width by Height on screen and
 * has content InternHeight tall. Each frame, touch drags add half their vertical movement to the
 * scroll offset. Any action on the LEXICON channel resets the offset to the top.
 */
using System;
using UnityEngine;

using Evolution;

namespace Lanvovio.Mobile.UI {
  /// <summary>
  /// Scrollable container UI element.
  /// </summary>
  public class ScrollableContainer 
  : Control {
    /// <summary>
    /// Event handler registry for the SelectionChanged event.
    /// </summary>
    private Action<String> _SelectionChanged;

		private float _InternHeight;
		public float InternHeight {
			get {
				return _InternHeight;
			}
			set {
				_InternHeight = value;
			}
		}

		protected GUIContent[] comboBoxList;
    
		protected GUIContent buttonContent;
		
		/// <summary>
		/// Raised once the selection changed.
		/// </summary>
		public event Action<String> SelectionChanged {
			add { _SelectionChanged += value; }
			remove { _SelectionChanged -= value; }
		}

    /// <summary>
		/// GUIStyle to use for this control.
    /// </summary>
		private GUIStyle _Style;
    [Converter.XmlTypeConverterAttribute(typeof(Converter.StyleConverter))]
    public GUIStyle Style {
      get { return _Style; }
      set {
        _Style = value;
        // Only the text colour and font of the given style reach listStyle; its other settings
        // keep the values the constructor gave them.
        listStyle.normal.textColor = value.normal.textColor;
        listStyle.font = value.font;
      }
    }

    // -------------------------------------------------------------------------
    /// <summary>
    /// Initializes a new instance of the ScrollableContainer class.
    /// </summary>
    public ScrollableContainer(string name) : base(name){
      listStyle.normal.textColor = Color.white;
      listStyle.onHover.background =
      listStyle.hover.background = new Texture2D(2, 2);
      listStyle.padding.left =
      listStyle.padding.right =
      listStyle.padding.top =
      listStyle.padding.bottom = 4;
			// Registers with the LEXICON action channel so that each lexicon action scrolls the
			// container back to the top.
			EvoApplication.ActionChannels["LEXICON"].Add(HandleLexiconAction);
    }

    private void HandleLexiconAction(ActionData lexiconData) {
      scrollViewVector = UnityEngine.Vector2.zero;
    }

    private void LexiconDataChanged() {
    }

    protected override void DrawInternal() {
    }

		bool forceToUnShow = false;
		int useControlID = -1;
		bool isClickedComboButton = false;

		UnityEngine.Vector2 scrollViewVector = UnityEngine.Vector2.zero;
		protected int selectedItemIndex = 0;
		GUIStyle listStyle = new GUIStyle();

		public override void Draw()
		{

			if (Visible)
			{
				int width = (int)Width;
				int height = (int)Height;
				// The content rect starts at the same global position as the view and is 30 pixels
				// narrower, so there is no horizontal scrolling. Vertical scrolling happens only
				// when InternHeight is larger than Height.
				scrollViewVector = GUI.BeginScrollView(new Rect(GlobalPosition.x, GlobalPosition.y, width, height), scrollViewVector, new Rect(GlobalPosition.x, GlobalPosition.y, width - 30, _InternHeight));
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Moved)
					{
						// Half of each moved touch's vertical delta is added, so a 20-pixel drag
						// scrolls 10. The new offset takes effect at the next frame's
						// BeginScrollView.
						scrollViewVector.y += touch.deltaPosition.y * 0.5f;
					}
					
				}
				// Children are drawn between BeginScrollView and EndScrollView, so they are
				// clipped to the view and shifted by the scroll offset.
				base.Draw();

				GUI.EndScrollView();
			}


		}
  }

}
