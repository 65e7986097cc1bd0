/*
 * Registers the game's scenes with the engine by name and builds their objects when a scene is
 * loaded: the preloader, the main scene, an empty scene and the levels. BuildMain builds the
 * camera, fills the shared data container through BuildData, then adds the store, the achievements
 * and the HUD object. Prefabs.MainSceneData comes last because it finds the data container by name
 * and adds to it. Style gives every text style the same base look.
 */
using Evolution.Achievements;
using Evolution.IAP;
using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.Host
{
	/// <summary>
	/// The scenes' contents, as the game's scene files would hold them: the preloader scene, the main scene with the
	/// HUD and the game's data objects, the empty scene, and the levels (Levels.cs).
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// The name BuildPreloader is registered under in Register.
		/// </summary>
		public const string First = "Preloader";

		/// <summary>
		/// The builder given for "IN_Empty" adds no objects.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterScene(First, BuildPreloader);
			Engine.RegisterScene("IN_Main", BuildMain);
			Engine.RegisterScene("IN_Empty", () => { });
			RegisterLevels();
		}

		/// <summary>
		/// The MainCamera tag lets Unity's Camera.main find this camera, and the AudioListener
		/// makes it the point that sounds are heard from.
		/// </summary>
		private static Camera NewCamera(string name)
		{
			var go = new GameObject(name) { tag = "MainCamera" };
			go.AddComponent<AudioListener>();
			return go.AddComponent<Camera>();
		}

		/// <summary>The first scene: a camera, the preloader with its logo, logo sound and cover.</summary>
		private static void BuildPreloader()
		{
			Camera camera = NewCamera("PreloaderCamera");
			var go = new GameObject("Preloader");
			var preloader = go.AddComponent<Evolution.IndianHunter.Preloader.Preloader>();
			preloader.MainCamera = camera;
			preloader.Logo = Resources.Load<Texture2D>("UI/Backgrounds/logo");
			preloader.Cover = Resources.Load<Texture2D>("UI/Backgrounds/cover");
			preloader.LogoSound = Resources.Load<AudioClip>("Sounds/logo");
		}

		/// <summary>The main scene: the HUD object "UI", the game's data container, the store and achievements, the camera.</summary>
		private static void BuildMain()
		{
			NewCamera("Main Camera");
			// This must run before Prefabs.MainSceneData, which looks up "IHData" by name; in the
			// other order the lookup returns null and its GetComponent call throws.
			BuildData();
			new GameObject("IAPManager").AddComponent<IAPManager>();
			new GameObject("AchievementManager").AddComponent<AchievementManager>();
			var ui = new GameObject("UI");
			ui.AddComponent<UIContainer>();
			ui.AddComponent<GameHUD>();
			Prefabs.MainSceneData(ui);
		}

		/// <summary>The data container: the styles the layouts name, its sounds and the animals' and humans' materials (blank art).</summary>
		private static void BuildData()
		{
			// The name "IHData" is the one Prefabs.MainSceneData looks up.
			var data = new GameObject("IHData").AddComponent<IHData>();
			Font font = Resources.Load<Font>("Fonts/regular");
			data.RegularText = Style("RegularText", font, 14, TextAnchor.UpperLeft);
			data.RegularTextAlignMiddle = Style("RegularTextAlignMiddle", font, 14, TextAnchor.MiddleCenter);
			data.QuestDisplayTitle = Style("QuestDisplayTitle", font, 18, TextAnchor.UpperLeft);
			data.QuestDisplayDescription = Style("QuestDisplayDescription", font, 14, TextAnchor.UpperLeft);
			data.MenuButtons = Style("MenuButtons", font, 22, TextAnchor.MiddleCenter);
			data.MenuButtons_2 = Style("MenuButtons_2", font, 18, TextAnchor.MiddleCenter);
			data.TimerButton = Style("TimerButton", font, 18, TextAnchor.MiddleCenter);
			data.RegularText_14 = Style("RegularText_14", font, 14, TextAnchor.UpperLeft);
			data.RegularText_15 = Style("RegularText_15", font, 15, TextAnchor.UpperLeft);
			data.RegularText_16 = Style("RegularText_16", font, 16, TextAnchor.UpperLeft);
			data.RegularText_18 = Style("RegularText_18", font, 18, TextAnchor.UpperLeft);
			data.RegularText_22 = Style("RegularText_22", font, 22, TextAnchor.UpperLeft);
			data.PointText_25 = Style("PointText_25", font, 25, TextAnchor.MiddleCenter);
			data.HighscoreBox = Style("HighscoreBox", font, 14, TextAnchor.UpperLeft);
			data.ButtonClickSound = Resources.Load<AudioClip>("Sounds/click");
			data.ItemClickSound = Resources.Load<AudioClip>("Sounds/item");
			data.PointsAddSound = Resources.Load<AudioClip>("Sounds/points_add");
			data.PointsRemoveSound = Resources.Load<AudioClip>("Sounds/points_remove");
			data.ButtonActive = Resources.Load<AudioClip>("Sounds/button_active");
			// Both inactive-button fields load the same clip, "Sounds/button_inactive".
			data.ButtonInactive_1 = Resources.Load<AudioClip>("Sounds/button_inactive");
			data.ButtonInactive_2 = Resources.Load<AudioClip>("Sounds/button_inactive");
			data.Bong = Resources.Load<AudioClip>("Sounds/bong");
			data.AudioNames = new[] { "menu_music" };
			data.AudioClips = new[] { Resources.Load<AudioClip>("Sounds/menu_music") };
			// Each of the five character materials is a separate Material built with no shader.
			data.BisonMat = new Material((Shader)null);
			data.HumanMat = new Material((Shader)null);
			data.HumanGlowMat = new Material((Shader)null);
			data.HorseMat = new Material((Shader)null);
			data.HorseGlowMat = new Material((Shader)null);
		}

		private static GUIStyle Style(string name, Font font, int size, TextAnchor alignment)
		{
			// Only the name, font, size and alignment vary; every style wraps words and draws
			// white text. For example, MenuButtons is 22 points and centred, and RegularText is 14
			// points and anchored top-left.
			var style = new GUIStyle { name = name, font = font, fontSize = size, alignment = alignment, wordWrap = true };
			style.normal.textColor = Color.white;
			return style;
		}
	}
}
