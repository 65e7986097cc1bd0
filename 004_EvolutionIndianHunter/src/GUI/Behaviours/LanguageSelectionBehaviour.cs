/*
 * Keeps the game language in step with a LanguageComboBox. Each selection loads a font for the
 * chosen language's script. When the name maps to a known language, it also stores that language
 * in StateManager and refreshes the box's entries. Initialize subscribes and keeps the target, and
 * Deinitialize undoes both.
 */
using Lanvovio.Mobile;
using UnityEngine;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class LanguageSelectionBehaviour : BehaviourGenericBase<LanguageComboBox>
	{
		private LanguageComboBox _Target;

		protected override void Deinitialize(LanguageComboBox target) {
			target.SelectionChanged -= HandleTargetSelectionChanged;
			_Target = null;
		}

		protected override void Initialize(LanguageComboBox target) {
			target.SelectionChanged += HandleTargetSelectionChanged;
			_Target = target;
		}

		private void HandleTargetSelectionChanged(string language) {
			// The displayed name is mapped back to a SystemLanguage. Russian, Polish and Turkish
			// share one font, and anything else, Unknown included, gets the Latin font.
			var languageId = _Target.GetLanguageFromName(language);
			if(languageId == SystemLanguage.Japanese)
				IHData.Instance.loadJapaneseFont();
			else if(languageId == SystemLanguage.Russian || languageId == SystemLanguage.Polish || languageId == SystemLanguage.Turkish)
				IHData.Instance.loadRussianFont();
			else if(languageId == SystemLanguage.Chinese)
				IHData.Instance.loadChineseFont();
			else
				IHData.Instance.loadLatinFont();

			// don't change language if no language selected
			if (languageId != SystemLanguage.Unknown) {
				StateManager.Language = languageId;
				// The option values are fetched from the dictionary again after the new language
				// has been stored.
				_Target.Values = Lanvovio.LanguageDictionary.GetInstance().GetText("IH_MENU_OPTIONS_LANGUAGES");
			}
		}
	}
}
