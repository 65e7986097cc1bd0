using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.Host
{
	/// <summary>
	/// Does the engine's part for the game: registers the scenes, builds the first one, runs the frames and turns the
	/// player's commands into input.
	/// </summary>
	public sealed class GameHost
	{
		private readonly TextWriter _Output;

		/// <param name="dataDirectory">The device's data folder (save file, preferences); a folder beside the program when null.</param>
		public GameHost(string dataDirectory, TextWriter output)
		{
			_Output = output;
			Debug.Output = output;
			Application.persistentDataPath = Path.GetFullPath(dataDirectory ?? Path.Combine(AppContext.BaseDirectory, "data"));
			Directory.CreateDirectory(Application.persistentDataPath);
			Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		/// <summary>Builds the preloader scene and runs frames until the preloader has handed over to the main menu.</summary>
		public void Start()
		{
			Scenes.Register();
			Engine.LoadScene(Scenes.First);
			for (int i = 0; i < 60 * 30 && !(Evolution.IndianHunter.Preloader.Preloader.Completed && GameObject.Find("Preloader") == null); i++)
				Engine.Frame();
			Engine.Frame();
		}

		public void Quit() { Engine.Quit(); }

		/// <summary>Runs one command; false when the command ends the run.</summary>
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			switch (words[0].ToLowerInvariant())
			{
				case "tap":
					Vector2 point;
					if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out point.x)
						&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out point.y))
						Engine.Tap(point.x, point.y);
					else if (!TryFind(string.Join(" ", words.Skip(1)), out point))
					{
						_Output.WriteLine("No control named " + string.Join(" ", words.Skip(1)));
						return true;
					}
					else Engine.Tap(point.x, point.y);
					RunInput();
					break;
				case "drag":
					Engine.Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), Number(words[5]));
					RunInput();
					break;
				case "key":
					Engine.HoldKey(Key(words[1]), Engine.FrameTime);
					RunInput();
					break;
				case "hold":
					Engine.HoldKey(Key(words[1]), Number(words[2]));
					RunInput();
					break;
				case "type":
					Engine.TypeText(line.Trim().Substring(4).TrimStart().Replace("\\b", "\b"));
					Engine.Frame();
					break;
				case "wait":
					Wait(Number(words[1]));
					break;
				case "screen":
					_Output.WriteLine(Screen());
					break;
				case "quit":
					return false;
				default:
					_Output.WriteLine("Unknown command: " + words[0]);
					break;
			}
			return !Application.QuitRequested;
		}

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		/// <summary>What the GUI drew in the last frame, one line a call.</summary>
		public string Screen()
		{
			return string.Join(Environment.NewLine, Engine.GuiDraws.Select(d => d.ToString()));
		}

		/// <summary>The centre of a named UI control, where the last frame drew it.</summary>
		public bool TryFind(string name, out Vector2 point)
		{
			point = Vector2.zero;
			var control = UIContext.Instance.Contains(name) ? UIContext.Instance[name] as Control : null;
			if (control == null) return TryFindObject(name, out point);
			var rect = new Rect(control.GlobalPosition.x, control.GlobalPosition.y, control.Size.x, control.Size.y);
			GuiDraw drawn = Engine.GuiDraws.FirstOrDefault(d => d.Rect == rect);
			point = drawn != null ? drawn.ScreenRect.center : rect.center;
			return true;
		}

		/// <summary>Where the main camera shows a named object of the scene (its collider's centre), in screen points.</summary>
		private static bool TryFindObject(string name, out Vector2 point)
		{
			point = Vector2.zero;
			GameObject go = GameObject.Find(name);
			Camera camera = Camera.main;
			if (go == null || camera == null) return false;
			Collider shape = go.GetComponentInChildren<Collider>();
			Vector3 screen = camera.WorldToScreenPoint(shape != null ? shape.bounds.center : go.transform.position);
			if (screen.z <= 0f) return false;
			point = new Vector2(screen.x, UnityEngine.Screen.height - screen.y);
			return true;
		}

		private static void RunInput()
		{
			while (Engine.InputPending) Engine.Frame();
			Engine.Frame();
		}

		private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		private static KeyCode Key(string word) { return (KeyCode)Enum.Parse(typeof(KeyCode), word, true); }
	}
}
