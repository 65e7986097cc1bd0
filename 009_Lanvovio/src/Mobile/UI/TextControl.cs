/*
 * Holds a control's text and can take it from LanguageDictionary by key. Each instance subscribes
 * to the dictionary's LanguageChanged in its constructor and reloads the keyed text when the
 * language changes. TextChanged fires only when the text actually differs.
 */
using Lanvovio.Mobile.UI.Converter;

namespace Lanvovio.Mobile.UI
{
	/// <summary>
	/// An object that contains text
	/// </summary>
	public class TextControl : Control
	{

		private string _Text;
		protected string _TextKey;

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

        public virtual string TextKey 
        {
            private get
            {
                return _TextKey;
            }
            set
            {
                // Setting a key looks its text up at once; a null key clears Text, and a missing
                // entry leaves the current text as it is. The private getter makes the key
                // write-only from outside.
                if(_TextKey != value)
                {
                    _TextKey = value;

                    if(_TextKey != null)
                    {
                        var newText = LanguageDictionary.GetInstance().GetText(_TextKey);

                        if( newText != null)
                        {
                            Text = newText;
                        }
                    }
                    else
                    {
                        Text = null;
                    }
                }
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

		public TextControl(string name = null) : base(name)
		{
            LanguageDictionary.GetInstance().LanguageChanged += HandleLanguageChanged; 
		}

		public void HandleLanguageChanged() {
            // Controls without a key keep their text across language changes.
            if(_TextKey != null)
            {
                var newText = LanguageDictionary.GetInstance().GetText(_TextKey);

                if (newText != null)
                {
                    Text = newText;
                }
            }
		}
	}
}
