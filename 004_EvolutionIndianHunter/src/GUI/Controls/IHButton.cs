/*
 * Button base for the game's UI that refreshes its style and localised text whenever the language
 * changes.
 */
using UnityEngine;

using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Controls
{
    public class IHButton : Button
    {
        public IHButton ( string name = null ) : base( name )
        {
			LanguageDictionary.GetInstance().LanguageChanged += this.HandleLanguageChanged2;
        }
		public void HandleLanguageChanged2()
		{
			if(this.Style != null)
			{
				this.Style = this.Style;
			}
			
			if(this._TextKey != null)
			{
				var text = LanguageDictionary.GetInstance ().GetText(_TextKey);
				// A key missing from the dictionary keeps the current text.
				if(text != null)
				{
					this.Text = text;
				}
			}
		}
    }
}
