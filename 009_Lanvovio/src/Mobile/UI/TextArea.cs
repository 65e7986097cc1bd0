using UnityEngine;
using Lanvovio.Mobile.UI.Converter;

namespace Lanvovio.Mobile.UI
{
	public class TextArea : Control
	{	
		private string _Text;
		
		private GUIStyle _Style;
		
		private TextChangedHandler _TextChanged;

		public virtual string Text
		{
			get
			{
				return _Text;
			}
			set
			{
				if (_Text != value)
				{
					string oldText = _Text;
					_Text = value;
					
					if (_TextChanged != null)
					{
						_TextChanged(_Text, oldText);
					}
				}
			}
		}
		
		public GUIStyle Style
		{
			get
			{
				return _Style;
			}
			set
			{
				_Style = value;
			}
		}
		
		/// <summary>
		/// Occurs when text changed.
		/// </summary>
		public event TextChangedHandler TextChanged
		{
			add
			{
				_TextChanged += value;
			}
			remove
			{
				_TextChanged -= value;
			}
		}
		
		public TextArea(string name = null) : base(name)
		{
		}
		
		protected override void DrawInternal ()
		{
			// Setting wrap changes the shared style object, so every user of that style is
			// affected.
			if (Style != null)
				Style.wordWrap = true;

			var gpos = GlobalPosition;
			var size = Size;


			// A null text is shown as empty. Edits are written back to Text, so TextChanged
			// fires for typed changes as well as assignments from code.
			string newText = GUI.TextArea(new Rect(gpos.x, gpos.y, size.x, size.y), _Text ?? "", Style ?? GUIStyle.none);
			if (newText != (_Text ?? ""))
				Text = newText;
		}
	}
	
}
