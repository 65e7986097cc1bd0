// Stand-in for Unity's UnityEngine.Object: the base of every engine object (name, lifetime, instantiate, destroy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Object
	{
		private static int _NextId = 1;
		private readonly int _InstanceId = _NextId++;
		[NonSerialized] internal bool _Destroyed;
		[NonSerialized] private string _Name = "";

		public virtual string name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		public int GetInstanceID() { return _InstanceId; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override int GetHashCode() { return _InstanceId; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && _Destroyed); }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a._Destroyed;
			bool bNull = ReferenceEquals(b, null) || b._Destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._Destroyed; }

		/// <summary>Destroys at the end of the frame, or after t seconds of game time.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!obj) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject._DontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

		/// <summary>The array's element type is the type asked for, so "as T[]" on it works, as in Unity.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Engine.FindObjects(type).ToList();
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T)).Cast<T>().ToArray(); }

		public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type).FirstOrDefault(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		internal virtual void OnDestroyInternal() { _Destroyed = true; }
	}
}
