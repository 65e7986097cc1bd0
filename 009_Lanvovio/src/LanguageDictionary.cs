/*
 * Keeps one shared set of localized texts, filled from key=value lines of a stream and read back
 * by key or by key prefix. Each load replaces every text and then raises LanguageChanged, so
 * listeners can refresh after the new texts are in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;

namespace Lanvovio
{
	/// <summary>
	///  Holds the localized texts of the game, loaded from lines of the form key=value
	/// </summary>
	public class LanguageDictionary
	{       
        /// <summary>
        /// Each key is the text before the first '=' of a line, and its value is the rest of that
        /// line with "#n" turned into a newline.
        /// </summary>
        private Dictionary<string ,string> _Texts = new Dictionary<string, string>();

        public event Action LanguageChanged
        {
            add { _LanguageChanged += value; }
            remove { _LanguageChanged -= value; }
        }
        private Action _LanguageChanged;

        private LanguageDictionary()
        {
        }

		private static LanguageDictionary _Instance;
        /// <summary>
        /// Creates the instance on first call; the private constructor keeps every caller on this
        /// one object.
        /// </summary>
        public static LanguageDictionary GetInstance()
        {
			if (_Instance == null)
				_Instance = new LanguageDictionary();
            return _Instance;
        }

		public void LoadFromStream(MemoryStream stream)
		{
			// Clearing first makes a load a full replacement rather than a merge, so keys missing
			// from the new stream disappear.
			_Texts.Clear();

			TextReader reader = new StreamReader(stream);
			string line = null;
			while ((line = reader.ReadLine()) != null)
			{
				// With a limit of 2 the line splits only at its first '='. For example, "a=b=c"
				// gives key "a" and value "b=c". An empty line, or a line without '=', gives one
				// part and is logged as not valid.
				string[] parts = line.Split(new string[] { "=" }, 2, StringSplitOptions.None);
				if (parts.Length == 2)
				{					
					// The first occurrence of a key wins, and later lines with the same key are
					// logged and skipped.
					if (_Texts.ContainsKey(parts[0]) == false)
						_Texts.Add(parts[0], parts[1].Replace("#n", System.Environment.NewLine));
					else						
						Debug.Log("LanguageDict - Line: " + line + "already in the dictionary!");
				}else
					Debug.Log("LanguageDict - Line: " + line + " is not valid");
			}

			// Handlers run after the texts are filled, and before the reader (and with it the
			// stream) is closed.
			if (_LanguageChanged != null)
				_LanguageChanged();

			reader.Close();
		}

		/// <summary>
		/// An unknown key returns null and is logged, so callers must handle null.
		/// </summary>
		public string GetText(string key)
		{
			string value = null;
			_Texts.TryGetValue(key, out value);

			if (value == null)
				Debug.Log("key does not exist: " + key);

			return value;
		}

		public string[] GetKeys(string prefix)
		{       
            // An empty prefix matches every key. The query is deferred, so it runs once for Count
            // and again in the loop, and its results are sorted by default string order.
            var result = _Texts.Keys.Where(t => t.StartsWith(prefix) && _Texts[t] != null).OrderBy(t => t);
            string[] keys = new string[result.Count()];
            int i = 0;
            foreach (string key in result)
            {
                keys[i] = key;
                i++;
            }

            return keys;
		}
	}
}
