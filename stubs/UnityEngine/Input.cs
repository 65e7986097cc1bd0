// Stand-in for Unity's UnityEngine.Input (touches, mouse, keys), fed by the host through Engine.Tap, Drag, HoldKey
// and TypeText. Positions given to the host are GUI points (origin top left); Input reports them from the bottom
// left, as Unity does. On the device a touch also moves the mouse (button 0).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Input
	{
		private struct PointerFrame
		{
			public TouchPhase Phase;
			public Vector2 Point;
		}

		private static readonly Queue<PointerFrame> _Pointer = new Queue<PointerFrame>();
		private static readonly Dictionary<KeyCode, int> _HeldKeys = new Dictionary<KeyCode, int>();
		private static readonly Dictionary<KeyCode, int> _PendingKeys = new Dictionary<KeyCode, int>();
		private static readonly HashSet<KeyCode> _Down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _Up = new HashSet<KeyCode>();
		private static Touch[] _Touches = new Touch[0];
		private static Vector2 _LastPoint;
		private static string _Typed = "";
		private static string _TypedQueue = "";

		/// <summary>The GUI point and phase of this frame's touch, if any.</summary>
		internal static Vector2? GuiPoint { get; private set; }
		internal static TouchPhase GuiPhase { get; private set; }

		public static Touch[] touches { get { return (Touch[])_Touches.Clone(); } }
		public static int touchCount { get { return _Touches.Length; } }
		public static Touch GetTouch(int index) { return _Touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Vector3 mousePosition { get { return ToInput(_LastPoint); } }
		public static string inputString { get { return _Typed; } }
		public static bool anyKey { get { return _HeldKeys.Count > 0 || _Touches.Length > 0; } }
		public static bool anyKeyDown { get { return _Down.Count > 0 || GetMouseButtonDown(0); } }

		public static bool GetMouseButton(int button) { return button == 0 && _Touches.Length > 0; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _Touches.Length > 0 && _Touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _Touches.Length > 0 && _Touches[0].phase == TouchPhase.Ended; }

		public static bool GetKey(KeyCode key) { return _HeldKeys.ContainsKey(key); }
		public static bool GetKeyDown(KeyCode key) { return _Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		private static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "left shift": return KeyCode.LeftShift;
			}
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		private static Vector3 ToInput(Vector2 guiPoint) { return new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0f); }

		#region Feeding, by the host through Engine
		internal static void QueueTap(Vector2 point)
		{
			_Pointer.Enqueue(new PointerFrame { Phase = TouchPhase.Began, Point = point });
			_Pointer.Enqueue(new PointerFrame { Phase = TouchPhase.Ended, Point = point });
		}

		internal static void QueueDrag(Vector2 from, Vector2 to, float seconds)
		{
			int frames = Math.Max(2, (int)Math.Round(seconds / Engine.FrameTime));
			_Pointer.Enqueue(new PointerFrame { Phase = TouchPhase.Began, Point = from });
			for (int i = 1; i < frames; i++)
				_Pointer.Enqueue(new PointerFrame { Phase = TouchPhase.Moved, Point = Vector2.Lerp(from, to, i / (float)(frames - 1)) });
			_Pointer.Enqueue(new PointerFrame { Phase = TouchPhase.Ended, Point = to });
		}

		internal static void QueueKey(KeyCode key, float seconds)
		{
			_PendingKeys[key] = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
		}

		internal static void QueueText(string text) { _TypedQueue += text; }

		/// <summary>True while queued touches remain.</summary>
		internal static bool Busy { get { return _Pointer.Count > 0 || _PendingKeys.Count > 0 || _HeldKeys.Count > 0; } }

		internal static void NextFrame()
		{
			_Typed = _TypedQueue;
			_TypedQueue = "";
			_Up.Clear();
			_Down.Clear();
			foreach (KeyCode key in _HeldKeys.Keys.ToArray())
			{
				if (--_HeldKeys[key] > 0) continue;
				_HeldKeys.Remove(key);
				_Up.Add(key);
			}
			foreach (var pending in _PendingKeys)
			{
				_HeldKeys[pending.Key] = pending.Value;
				_Down.Add(pending.Key);
			}
			_PendingKeys.Clear();
			if (_Pointer.Count == 0)
			{
				_Touches = new Touch[0];
				GuiPoint = null;
				return;
			}
			PointerFrame frame = _Pointer.Dequeue();
			Vector2 delta = frame.Phase == TouchPhase.Began ? Vector2.zero : (Vector2)(ToInput(frame.Point) - ToInput(_LastPoint));
			_LastPoint = frame.Point;
			_Touches = new[] { new Touch { fingerId = 0, phase = frame.Phase, position = ToInput(frame.Point), deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1 } };
			GuiPoint = frame.Point;
			GuiPhase = frame.Phase;
		}

		internal static void Reset()
		{
			_Pointer.Clear();
			_HeldKeys.Clear();
			_Down.Clear();
			_Up.Clear();
			_PendingKeys.Clear();
			_Touches = new Touch[0];
			GuiPoint = null;
			_Typed = _TypedQueue = "";
		}
		#endregion
	}

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public static partial class Engine
	{
		/// <summary>A tap at a GUI point (origin top left): the finger goes down in the next frame and up in the one after.</summary>
		public static void Tap(float x, float y) { Input.QueueTap(new Vector2(x, y)); }

		/// <summary>A finger drawn from one GUI point to another over the given time.</summary>
		public static void Drag(float x1, float y1, float x2, float y2, float seconds) { Input.QueueDrag(new Vector2(x1, y1), new Vector2(x2, y2), seconds); }

		/// <summary>A key pressed in the next frame and held for the given time (at least one frame).</summary>
		public static void HoldKey(KeyCode key, float seconds) { Input.QueueKey(key, seconds); }

		/// <summary>Text typed on the keyboard: it goes to the focused text field in the next frame.</summary>
		public static void TypeText(string text) { Input.QueueText(text); }

		/// <summary>Whether queued touches are still to come.</summary>
		public static bool InputPending { get { return Input.Busy; } }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Menu = 319
	}
}
