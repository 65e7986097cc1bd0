// Stand-in for Unity's UnityEngine.PlayerPrefs: keyed preferences, written to a file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		private static Dictionary<string, object> _Values;
		private static string _LoadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		/// <summary>Each line is "key<TAB>type<TAB>value", type i, f or s, the value escaped.</summary>
		private static Dictionary<string, object> Values
		{
			get
			{
				if (_Values != null && _LoadedFrom == FilePath) return _Values;
				_LoadedFrom = FilePath;
				_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3) continue;
						string value = Uri.UnescapeDataString(parts[2]);
						if (parts[1] == "i") _Values[parts[0]] = int.Parse(value, CultureInfo.InvariantCulture);
						else if (parts[1] == "f") _Values[parts[0]] = float.Parse(value, CultureInfo.InvariantCulture);
						else _Values[parts[0]] = value;
					}
				}
				return _Values;
			}
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
				+ Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}
	}
}
