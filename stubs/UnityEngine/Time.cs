// Stand-in for Unity's UnityEngine.Time and Screen: time advances a fixed step a frame, scaled by timeScale.
namespace UnityEngine
{
	public static partial class Time
	{
		private static float _TimeScale = 1f;
		private static float _LevelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Advances by the fixed frame step, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
		public static float fixedTime { get { return time; } }
		public static float timeSinceLevelLoad { get { return time - _LevelLoadTime; } }
		/// <summary>
		/// The raw deltaTime with no smoothing, unlike Unity's averaged value.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }

		public static float timeScale
		{
			get { return _TimeScale; }
			set { _TimeScale = value < 0f ? 0f : value; }
		}

		internal static void NextFrame()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameTime;
			unscaledTime += Engine.FrameTime;
			deltaTime = Engine.FrameTime * _TimeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded() { _LevelLoadTime = time; }

		internal static void Reset()
		{
			_TimeScale = 1f;
			deltaTime = 0f;
			_LevelLoadTime = time;
		}
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		/// <summary>
		/// A fixed value; Unity reports the display's own dpi.
		/// </summary>
		public static float dpi { get { return 132f; } }
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation,
		Landscape = LandscapeLeft
	}
}
