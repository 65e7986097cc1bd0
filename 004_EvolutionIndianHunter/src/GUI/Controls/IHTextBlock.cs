/*
 * Extends TextBlock so that a language change in the dictionary re-applies the block's style and
 * replaces its text with the entry for its text key. The constructor makes the subscription.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
	public class IHTextBlock : TextBlock
	{
		public IHTextBlock(string name = null)
			: base(name) {
		
			Lanvovio.LanguageDictionary.GetInstance().LanguageChanged += HandleLanguageChanged2;

		} 

		public void HandleLanguageChanged2() {
            if (Style != null) {
                // Assigning the style to itself runs the Style setter again.
                Style = Style;
            }
            if (_TextKey != null) {
                var TextKeyString = Lanvovio.LanguageDictionary.GetInstance().GetText(_TextKey);
                // With no key, or with no entry for the key, the current text stays.
                if (TextKeyString != null) {
                    Text = TextKeyString;
                }
		    }
		} 
	}
}
