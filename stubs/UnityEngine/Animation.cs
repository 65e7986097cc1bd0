// Stand-in for Unity's legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent): no poses are
// computed; states keep their time, weight and wrap mode, advance with the frame, and clip events send their
// messages. A clip name the component does not hold gets a blank clip of one second (missing art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class AnimationClip : Object
	{
		[NonSerialized] internal readonly List<AnimationEvent> _Events = new List<AnimationEvent>();
		public float length = 1f;
		public WrapMode wrapMode;
		public float frameRate = 30f;

		public void AddEvent(AnimationEvent evt) { _Events.Add(evt); }

		public AnimationEvent[] events { get { return _Events.ToArray(); } }
	}

	public sealed partial class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
		public AnimationState animationState { get; internal set; }
	}

	public sealed partial class AnimationState : TrackedReference
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float length { get { return clip == null ? 0f : clip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public partial class TrackedReference { }

	public partial class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] private readonly List<AnimationState> _States = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		public AnimationClip[] clips = new AnimationClip[0];

		private IEnumerable<AnimationState> States
		{
			get
			{
				foreach (AnimationClip c in clips.Concat(new[] { clip }).Where(c => c != null))
					if (!_States.Any(s => s.clip == c)) _States.Add(new AnimationState { name = c.name, clip = c, wrapMode = c.wrapMode });
				return _States;
			}
		}

		public AnimationState this[string name] { get { return State(name); } }

		/// <summary>
		/// Unlike Unity, where the indexer and GetClip give null for a name the component does not
		/// hold, an unknown name here adds a state over a blank clip.
		/// </summary>
		private AnimationState State(string name)
		{
			AnimationState s = States.FirstOrDefault(x => x.name == name);
			if (s == null)
			{
				var blank = new AnimationClip { name = name };
				s = new AnimationState { name = name, clip = blank };
				_States.Add(s);
			}
			return s;
		}

		public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }

		public bool isPlaying { get { return States.Any(s => s.enabled); } }

		public AnimationClip GetClip(string name) { return State(name).clip; }

		public bool IsPlaying(string name)
		{
			AnimationState s = States.FirstOrDefault(x => x.name == name);
			return s != null && s.enabled;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(PlayMode mode) { return Play(); }

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState target = State(animation);
			foreach (AnimationState s in States)
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) Halt(s);
			if (!target.enabled) target.time = 0f;
			target.enabled = true;
			target.weight = 1f;
			// Always true here; Unity returns false when no clip of that name is held.
			return true;
		}

		/// <summary>
		/// fadeLength is ignored: the target jumps to full weight and the others stop at once,
		/// unlike Unity, which fades over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }

		/// <summary>
		/// fadeLength is ignored here too: the weight is set at once, where Unity moves it toward
		/// targetWeight over fadeLength seconds.
		/// </summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState s = State(animation);
			s.enabled = targetWeight > 0f;
			s.weight = targetWeight;
		}

		public void Stop()
		{
			foreach (AnimationState s in States) Halt(s);
		}

		public void Stop(string name) { Halt(State(name)); }

		private static void Halt(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			s.weight = 0f;
		}

		/// <summary>
		/// Does nothing here; Unity's Sample applies the states' current poses to the object.
		/// </summary>
		public void Sample() { }

		private void Awake()
		{
			if (playAutomatically && clip != null) Play();
		}

		/// <summary>Advances the playing states and sends the clip events passed on the way.</summary>
		internal void Advance(float dt)
		{
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.enabled) continue;
				float before = s.time;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				foreach (AnimationEvent e in s.clip._Events.ToArray())
					if (e.time > before && e.time <= s.time || before == 0f && e.time == 0f && s.time > 0f) Fire(e, s);
				if (s.time < s.length) continue;
				// PingPong wraps like Loop here, always running forward; Unity plays every other
				// pass backward.
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) s.time = s.length > 0f ? s.time % s.length : 0f;
				else if (mode == WrapMode.ClampForever) s.time = s.length;
				else Halt(s);
			}
		}

		private void Fire(AnimationEvent e, AnimationState s)
		{
			e.animationState = s;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				var m = Engine.FindMethod(mb.GetType(), e.functionName);
				// A component without the method is skipped and messageOptions is never read; with
				// RequireReceiver, Unity logs an error when nothing on the object receives the
				// event.
				if (m == null) continue;
				Type p = m.GetParameters().Select(x => x.ParameterType).FirstOrDefault();
				object arg = p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? e.stringParameter
					: p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
				Engine.Invoke(mb, e.functionName, arg);
			}
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum AnimationBlendMode
	{
		Blend,
		Additive
	}

	/// <summary>A sound source: playing lasts the clip's length (scaled by pitch) unless it loops.</summary>
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public int priority = 128;
		[NonSerialized] private bool _Playing;
		[NonSerialized] private float _Time;

		public bool isPlaying { get { return _Playing; } }

		public float time
		{
			get { return _Time; }
			set { _Time = value; }
		}

		public void Play()
		{
			_Playing = clip != null;
			_Time = 0f;
			if (clip != null) Engine.SoundPlayed(clip, this);
		}

		/// <summary>
		/// The delay is ignored and playing starts at once; Unity waits before starting.
		/// </summary>
		public void Play(ulong delay) { Play(); }

		public void Stop()
		{
			_Playing = false;
			_Time = 0f;
		}

		public void Pause() { _Playing = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null) Engine.SoundPlayed(clip, this);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			if (clip != null) Engine.SoundPlayed(clip, null);
		}

		private void Awake()
		{
			if (playOnAwake && clip != null) Play();
		}

		internal void Advance(float dt)
		{
			if (!_Playing || clip == null) return;
			_Time += dt * Math.Abs(pitch);
			if (_Time < clip.length) return;
			if (loop) _Time = clip.length > 0f ? _Time % clip.length : 0f;
			else if (!loop) Stop();
		}
	}

	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public static partial class Engine
	{
		private static readonly List<string> _Sounds = new List<string>();

		/// <summary>The clips started since the host last cleared the list, as "clip" or "clip (on object)".</summary>
		public static List<string> SoundLog { get { return _Sounds; } }

		internal static void SoundPlayed(AudioClip clip, AudioSource source)
		{
			_Sounds.Add(source == null ? clip.name : clip.name + " (on " + source.name + ")");
		}

		/// <summary>Time passes for animations and sounds.</summary>
		internal static void AdvanceMedia(float dt)
		{
			foreach (Animation a in FindObjects(typeof(Animation)).Cast<Animation>()) if (a.enabled) a.Advance(dt);
			foreach (AudioSource s in FindObjects(typeof(AudioSource)).Cast<AudioSource>()) s.Advance(dt);
		}
	}

	public partial class Component
	{
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}

	public sealed partial class GameObject
	{
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}
}
