// Stand-in for Unity's UnityEngine.Application and Debug: the device is an Android phone; levels are the scenes
// the host registered; the log goes to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class Application
	{
		private static readonly List<string> _LevelNames = new List<string>();

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }

		/// <summary>The folder of the save files and preferences; the host sets it.</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "evolution-data");

		/// <summary>The device's language; the host may set it.</summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>Set when the game asked to quit; the host ends its run.</summary>
		public static bool QuitRequested { get; private set; }

		public static int loadedLevel { get { return LevelIndex(Engine.LoadedScene); } }

		public static bool isLoadingLevel { get; internal set; }

		private static int LevelIndex(string name)
		{
			if (name == null) return -1;
			if (!_LevelNames.Contains(name)) _LevelNames.Add(name);
			return _LevelNames.IndexOf(name);
		}

		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestScene(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var operation = new AsyncOperation();
			Engine.RequestScene(name, operation);
			return operation;
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			QuitRequested = true;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian
	}

	public static partial class Debug
	{
		/// <summary>Where the log goes; standard output unless the host says otherwise.</summary>
		public static TextWriter Output { get; set; } = Console.Out;

		public static void Log(object message) { Output.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Output.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Output.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Output.WriteLine("Exception: " + exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}
}
