// Stand-in for the Unity engine's player loop: the host program calls Engine.Frame() once a frame. It sends the
// script messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, ...), runs coroutines and delayed calls,
// steps the plain physics, loads the scenes the host registered and destroys objects at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		private static readonly List<GameObject> _Objects = new List<GameObject>();
		private static readonly List<Component> _Behaviours = new List<Component>();
		private static readonly List<KeyValuePair<Object, float>> _ToDestroy = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, Action> _Scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> _Methods = new Dictionary<string, MethodInfo>();
		private static List<Component> _Deferred;
		private static string _PendingScene;
		private static AsyncOperation _PendingOperation;

		internal static GameObject PendingOwner;
		internal static bool BuildingAsset;

		/// <summary>The fixed length of a frame, in seconds of unscaled time.</summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>The name of the scene built last.</summary>
		public static string LoadedScene { get; private set; }

		/// <summary>Registers what a scene holds: the builder creates its objects when the scene loads.</summary>
		public static void RegisterScene(string name, Action build) { _Scenes[name] = build; }

		/// <summary>Builds a scene at once (the host's first scene); later loads go through Application.LoadLevel.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in _Objects.Where(g => g.transform.parent == null && !g._DontDestroy).ToArray())
				DestroyNow(go);
			Action build;
			if (!_Scenes.TryGetValue(name, out build))
				throw new ArgumentException("Scene '" + name + "' is not registered");
			LoadedScene = name;
			Time.LevelLoaded();
			RunDeferred(build);
			foreach (Component c in _Behaviours.ToArray())
				if (!c._Destroyed && c.gameObject.IsLive) Invoke(c, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static void RequestScene(string name, AsyncOperation operation)
		{
			if (!_Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			_PendingScene = name;
			_PendingOperation = operation;
		}

		/// <summary>Runs a build step with the messages of every component it adds held back until it is done (as a scene or Instantiate does).</summary>
		internal static void RunDeferred(Action build)
		{
			List<Component> outer = _Deferred;
			var deferred = _Deferred = new List<Component>();
			try
			{
				build();
			}
			finally
			{
				_Deferred = outer;
			}
			foreach (Component c in deferred) Wake(c);
		}

		#region Objects
		internal static void Register(GameObject go)
		{
			if (!go._IsAsset) _Objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects() { return _Objects.Where(g => g.IsLive).ToArray(); }

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject)) return LiveObjects().Cast<Object>();
			return LiveObjects().SelectMany(g => g.GetComponents(type)).Cast<Object>();
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
				if (t != null) return t;
			}
			throw new ArgumentException("No component type named " + name);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject._IsAsset) return;
			if (c is MonoBehaviour || c is Behaviour) _Behaviours.Add(c);
			if (_Deferred != null) _Deferred.Add(c);
			else Wake(c);
		}

		/// <summary>Sends Awake and OnEnable to a component of an active object.</summary>
		private static void Wake(Component c)
		{
			if (c._Destroyed || c._Awoken || !c.gameObject.IsLive) return;
			c._Awoken = true;
			Invoke(c, "Awake", null);
			var b = c as Behaviour;
			if (b != null && b.enabled && !c._Destroyed) Invoke(c, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go._Components.ToArray())
			{
				if (active)
				{
					if (!c._Awoken) Wake(c);
					else if (c is Behaviour && ((Behaviour)c).enabled) Invoke(c, "OnEnable", null);
				}
				else
				{
					if (c._Awoken && c is Behaviour && ((Behaviour)c).enabled) Invoke(c, "OnDisable", null);
					var mb = c as MonoBehaviour;
					if (mb != null) mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform._Children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static void ScheduleDestroy(Object obj, float time) { _ToDestroy.Add(new KeyValuePair<Object, float>(obj, time)); }

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj._Destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform._Children.ToArray()) DestroyNow(child.gameObject);
				bool live = go.IsLive;
				foreach (Component c in go._Components.ToArray()) DestroyComponent(c, live);
				if (go.transform.parent != null) go.transform.parent._Children.Remove(go.transform);
				_Objects.Remove(go);
				go.OnDestroyInternal();
				return;
			}
			var component = obj as Component;
			if (component != null)
			{
				if (component is Transform) { DestroyNow(component.gameObject); return; }
				DestroyComponent(component, component.gameObject.IsLive);
				component.gameObject._Components.Remove(component);
				return;
			}
			obj.OnDestroyInternal();
		}

		private static void DestroyComponent(Component c, bool live)
		{
			if (c._Destroyed) return;
			if (live && c._Awoken)
			{
				if (c is Behaviour && ((Behaviour)c).enabled) Invoke(c, "OnDisable", null);
				Invoke(c, "OnDestroy", null);
			}
			var mb = c as MonoBehaviour;
			if (mb != null) mb.StopAllCoroutines();
			_Behaviours.Remove(c);
			c.OnDestroyInternal();
		}
		#endregion

		#region Messages
		/// <summary>The most derived method of that name, public or not, taking no argument or one.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if (m != null) break;
			}
			_Methods[key] = m;
			return m;
		}

		/// <summary>Calls a message on a component; false when it has no such method.</summary>
		internal static bool Invoke(Component target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			Call(target, m, arg);
			return true;
		}

		internal static object Call(Component target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			return Call(target, m, arg);
		}

		private static object Call(Component target, MethodInfo m, object arg)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				if (ThrowExceptions) throw e.InnerException;
				return null;
			}
		}

		/// <summary>When set, an exception in a script message goes on to the caller instead of only being logged.</summary>
		public static bool ThrowExceptions;

		private static void Broadcast(string name, Func<Component, bool> filter = null)
		{
			foreach (Component c in _Behaviours.ToArray())
			{
				if (c._Destroyed || !c.gameObject.IsLive) continue;
				var b = c as Behaviour;
				if (b != null && !b.enabled) continue;
				if (filter != null && !filter(c)) continue;
				Invoke(c, name, null);
			}
		}
		#endregion

		#region Player loop
		/// <summary>Runs one frame: input, physics, Start, Update, coroutines, LateUpdate, OnGUI, scene loads, destruction.</summary>
		public static void Frame()
		{
			Time.NextFrame();
			Input.NextFrame();
			Broadcast("FixedUpdate");
			Physics.Step(Time.deltaTime);
			AdvanceMedia(Time.deltaTime);
			foreach (Component c in _Behaviours.ToArray())
			{
				var b = c as Behaviour;
				if (c._Destroyed || c._Started || !c._Awoken || !c.gameObject.IsLive || (b != null && !b.enabled)) continue;
				c._Started = true;
				Invoke(c, "Start", null);
			}
			SendMouseEvents();
			Broadcast("Update", c => c._Started);
			foreach (Component c in _Behaviours.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || c._Destroyed || !c.gameObject.IsLive) continue;
				mb.RunInvokes();
				mb.StepCoroutines();
			}
			Broadcast("LateUpdate", c => c._Started);
			GUI.BeginFrame();
			foreach (Component c in _Behaviours.ToArray())
			{
				var b = c as Behaviour;
				if (c._Destroyed || !c.gameObject.IsLive || (b != null && !b.enabled) || FindMethod(c.GetType(), "OnGUI") == null) continue;
				GUI.BeginCall();
				Invoke(c, "OnGUI", null);
			}
			GUI.EndFrame();
			foreach (var entry in _ToDestroy.ToArray())
			{
				if (entry.Value > Time.time) continue;
				_ToDestroy.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (_PendingScene != null)
			{
				string scene = _PendingScene;
				AsyncOperation operation = _PendingOperation;
				_PendingScene = null;
				_PendingOperation = null;
				LoadScene(scene);
				if (operation != null) operation._IsDone = true;
			}
		}

		/// <summary>Ends the program's run: OnApplicationQuit is sent and the preferences are written.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Destroys every object and forgets the scene (a fresh start for another run in this process).</summary>
		public static void Reset()
		{
			foreach (GameObject go in _Objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
			_Objects.Clear();
			_Behaviours.Clear();
			_ToDestroy.Clear();
			_PendingScene = null;
			_PendingOperation = null;
			LoadedScene = null;
			Input.Reset();
			Time.Reset();
		}
		#endregion
	}
}
