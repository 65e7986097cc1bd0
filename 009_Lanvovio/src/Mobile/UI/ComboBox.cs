/*
 * Draws a 200 by 40 button at the control's global position that, once pressed, opens a
 * three-column grid of comboBoxList entries under it. Picking a different entry stores its index,
 * copies that entry into buttonContent and raises SelectionChanged with its tooltip. Whether the
 * list is open is kept in isClickedComboButton across draws. comboBoxList and buttonContent are
 * read without null checks, so both must be set before the first draw.
 */
using UnityEngine;
using Lanvovio.Mobile.UI.Converter;

namespace Lanvovio.Mobile.UI {
	public class ComboBox  : Control {

		System.Action<string> _SelectionChanged;
		protected GUIContent[] comboBoxList;

		protected GUIContent buttonContent;

		private GUIStyle _Style;
		private bool forceToUnShow = false;
		private int useControlID = -1;
		private bool isClickedComboButton = false;
		private Vector2 scrollViewVector = Vector2.zero;
		private GUIStyle listStyle = new GUIStyle();
		protected int selectedItemIndex = 0;
		
		public ComboBox(string name) : base(name) {
			
			listStyle.normal.textColor = Color.white;
			listStyle.onHover.background = listStyle.hover.background = new Texture2D(2, 2);
			listStyle.padding.left = listStyle.padding.right = listStyle.padding.top = listStyle.padding.bottom = 4;
		}
		
		public event System.Action<string> SelectionChanged {
			add {
				_SelectionChanged += value;
			}
			remove {
				_SelectionChanged -= value;
			}
		}
		
		[XmlTypeConverter(typeof(StyleConverter))]
		public GUIStyle Style {
			get {
				return _Style;
			}
			set {
				_Style = value;

				listStyle.normal.textColor = value.normal.textColor;
				listStyle.font = value.font;
			}
		}
			
		protected override void DrawInternal ()
		{
			// A flag set during the previous draw closes the list before this draw's events are
			// handled.
			if(forceToUnShow){
				forceToUnShow = false;
				isClickedComboButton = false;
			}
			
			bool done = false;

			int controlID = GUIUtility.GetControlID(FocusType.Passive);

			switch (Event.current.GetTypeForControl(controlID))
			{
			case EventType.MouseUp:
			{
				// On mouse up while the list is open, SelectionChanged fires with the current
				// entry's tooltip even when it did not change, and the list then closes.
				if(isClickedComboButton) {
					if (_SelectionChanged!=null)
						_SelectionChanged(comboBoxList[selectedItemIndex].tooltip);

					done = true;
				}
			}
				break;
			}

			// useControlID keeps the first control ID seen; a press under a different ID sets
			// forceToUnShow, so the list shown now closes at the start of the next draw.
			if(GUI.Button(new Rect(GlobalPosition.x, GlobalPosition.y,200,40),buttonContent.tooltip, Style)){
				if(useControlID == -1){
					useControlID = controlID;
					isClickedComboButton = false;
				} 
				
				if(useControlID != controlID){
					forceToUnShow = true;
					useControlID = controlID;
				}
				
				isClickedComboButton = true;
			}
			
			if(isClickedComboButton){
				int listWidth = 320;
				int listHeight = 160;
				// The 320 by 160 grid is shifted 60 left and 40 down, so it sits under the 200 by
				// 40 button.
				Rect listRect = new Rect(GlobalPosition.x-60,GlobalPosition.y+40, listWidth, listHeight);
				
				int newSelectedItemIndex = GUI.SelectionGrid(listRect, selectedItemIndex, comboBoxList, 3, Style);
				
				if(newSelectedItemIndex != selectedItemIndex){
					selectedItemIndex = newSelectedItemIndex;
					done = true;
					buttonContent = comboBoxList[selectedItemIndex];
					if (_SelectionChanged!=null)
						_SelectionChanged(comboBoxList[selectedItemIndex].tooltip);
				}
				
			}
			
			if(done)
				isClickedComboButton = false;
		}		
	}
}
