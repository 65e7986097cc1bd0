using System.Collections.Generic;
using Lanvovio;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
	/// <summary>
	/// Lists the languages by their own names, as the text IH_MENU_OPTIONS_LANGUAGES gives them,
	/// with the chosen language on the button.
	/// </summary>
	public class LanguageComboBox : ComboBox
	{
		private static readonly Dictionary<string, SystemLanguage> _Languages = new Dictionary<string, SystemLanguage>
		{
			{ "English", SystemLanguage.English },
			{ "Deutsch", SystemLanguage.German },
			{ "Español", SystemLanguage.Spanish },
			{ "Italiano", SystemLanguage.Italian },
			{ "Français", SystemLanguage.French },
			{ "日本語", SystemLanguage.Japanese },
			{ "Türkçe", SystemLanguage.Turkish },
			{ "Русский", SystemLanguage.Russian },
			{ "中文", SystemLanguage.Chinese },
			{ "Nederlands", SystemLanguage.Dutch },
			{ "Polski", SystemLanguage.Polish },
		};

		private string _Values;

		public LanguageComboBox(string name = null)
			: base(name)
		{
			Values = LanguageDictionary.GetInstance().GetText("IH_MENU_OPTIONS_LANGUAGES");
		}

		/// <summary>
		/// The language names, separated by ';'.
		/// </summary>
		public string Values
		{
			get { return _Values; }
			set
			{
				_Values = value;
				string[] names = (value ?? "").Split(';');
				comboBoxList = new GUIContent[names.Length];
				selectedItemIndex = 0;
				for (int i = 0; i < names.Length; i++)
				{
					comboBoxList[i] = new GUIContent(names[i], names[i]);
					if (GetLanguageFromName(names[i]) == StateManager.Language)
					{
						selectedItemIndex = i;
					}
				}
				buttonContent = comboBoxList[selectedItemIndex];
			}
		}

		/// <summary>
		/// Unknown for a name that is none of the game's languages.
		/// </summary>
		public SystemLanguage GetLanguageFromName(string name)
		{
			SystemLanguage language;
			return _Languages.TryGetValue(name, out language) ? language : SystemLanguage.Unknown;
		}
	}
}
