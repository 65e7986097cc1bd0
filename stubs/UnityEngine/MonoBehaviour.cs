// Stand-in for Unity's UnityEngine.MonoBehaviour: script components with coroutines and delayed calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal readonly List<Coroutine> _Coroutines = new List<Coroutine>();
		[NonSerialized] internal readonly List<KeyValuePair<string, float>> _Invokes = new List<KeyValuePair<string, float>>();

		public bool useGUILayout = true;

		/// <summary>Runs the routine up to its first yield now, the rest in the frames that follow.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object routine = Engine.Call(this, methodName, value);
			return StartCoroutine(routine as IEnumerator, methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var c = new Coroutine(this, routine, methodName);
			if (gameObject != null && !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.Finished = true;
				return c;
			}
			_Coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Stops the coroutines that were started by this method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _Coroutines.ToArray())
				if (c.MethodName == methodName) c.Finished = true;
			_Coroutines.RemoveAll(c => c.Finished);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in _Coroutines.ToArray())
				if (c.Routine == routine) c.Finished = true;
			_Coroutines.RemoveAll(c => c.Finished);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.Finished = true;
			_Coroutines.Remove(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in _Coroutines) c.Finished = true;
			_Coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			_Invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
		}

		/// <summary>Runs the delayed calls that are due; called once a frame by the player loop.</summary>
		internal void RunInvokes()
		{
			foreach (var invoke in _Invokes.ToArray())
			{
				if (invoke.Value > Time.time || !_Invokes.Contains(invoke)) continue;
				_Invokes.Remove(invoke);
				Engine.Invoke(this, invoke.Key, null);
			}
		}

		/// <summary>Advances every running coroutine by one frame.</summary>
		internal void StepCoroutines()
		{
			foreach (Coroutine c in _Coroutines.ToArray())
			{
				if (!c.Finished && c.Ready()) c.Step();
			}
			_Coroutines.RemoveAll(c => c.Finished);
		}
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		private readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		private readonly MonoBehaviour _Owner;
		private object _Waiting;
		internal readonly IEnumerator Routine;
		internal readonly string MethodName;
		internal bool Finished;
		private int _LastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			_Owner = owner;
			Routine = routine;
			MethodName = methodName;
			if (routine == null) Finished = true;
			else _Stack.Push(routine);
		}

		internal override bool IsDone { get { return Finished; } }

		/// <summary>Whether what the routine last yielded lets it go on in this frame.</summary>
		internal bool Ready()
		{
			if (_LastFrame == Time.frameCount) return false;
			object w = _Waiting;
			if (w == null) return true;
			if (w is YieldInstruction) return ((YieldInstruction)w).IsDone;
			return true;
		}

		internal void Step()
		{
			_LastFrame = Time.frameCount;
			while (_Stack.Count > 0 && !Finished)
			{
				IEnumerator top = _Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finished = true;
					return;
				}
				if (!moved)
				{
					_Stack.Pop();
					_Waiting = null;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					_Stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds) ((WaitForSeconds)current).Begin();
				_Waiting = current;
				return;
			}
			Finished = true;
		}
	}

	public partial class YieldInstruction
	{
		/// <summary>
		/// WaitForEndOfFrame and WaitForFixedUpdate inherit this true value. A routine that yields
		/// either one resumes at its next frame step, not at the end of the current frame or at the
		/// next physics step as in Unity.
		/// </summary>
		internal virtual bool IsDone { get { return true; } }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		private readonly float _Seconds;
		private float _Until;

		public WaitForSeconds(float seconds) { _Seconds = seconds; }

		internal void Begin() { _Until = Time.time + _Seconds; }

		internal override bool IsDone { get { return Time.time >= _Until; } }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction { }

	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public partial class AsyncOperation : YieldInstruction
	{
		internal bool _IsDone;

		public bool isDone { get { return _IsDone; } }

		/// <summary>
		/// Reports only 0 or 1, while Unity reports partial progress as the operation runs.
		/// </summary>
		public float progress { get { return _IsDone ? 1f : 0f; } }

		public bool allowSceneActivation = true;

		internal override bool IsDone { get { return _IsDone; } }
	}
}
