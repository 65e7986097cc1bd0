// Stand-in for Unity's Object.Instantiate: copies an object's hierarchy with the fields Unity would serialize
// (public or [SerializeField]; every field of the engine's own components), references inside the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceObject == null)
			{
				var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				// Private fields without SerializeField are copied too, because allFields is true;
				// Unity's Instantiate of such an object copies only its serialized fields.
				CopyFields(original, copy, new Dictionary<object, object>(), true);
				// The copy keeps the original's name unchanged here; Unity appends "(Clone)" to
				// it, as is done for game objects below.
				copy.name = original.name;
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			RunDeferred(() =>
			{
				bool asset = BuildingAsset;
				BuildingAsset = false;
				try
				{
					clone = CreateCopies(sourceObject, null, map);
					foreach (var pair in map.ToArray())
						if (pair.Key is Component && !(pair.Key is Transform))
							CopyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == typeof(Object).Assembly);
				}
				finally
				{
					BuildingAsset = asset;
				}
				clone.name = sourceObject.name + "(Clone)";
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			});
			return original is GameObject ? clone : (Object)map[original];
		}

		private static GameObject CreateCopies(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (!source.activeSelf) copy.SetActive(false);
			foreach (Component c in source._Components)
			{
				if (c is Transform || c._Destroyed) continue;
				Component cc = copy.AttachComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
				map[c] = cc;
			}
			foreach (Transform child in source.transform._Children) CreateCopies(child.gameObject, copy.transform, map);
			foreach (Component c in copy._Components) if (!(c is Transform)) ComponentAdded(c);
			return copy;
		}

		private static void CopyFields(object source, object target, Dictionary<object, object> map, bool allFields)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!allFields && !engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value = f.GetValue(source);
					if (!Copyable(value, allFields || engineType)) continue;
					f.SetValue(target, CopyValue(value, map));
				}
			}
		}

		private static bool Copyable(object value, bool engineType)
		{
			if (value == null || value is Object || value is string || value.GetType().IsValueType) return true;
			if (value is Array || value is IList) return true;
			return engineType || value.GetType().IsSerializable;
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			var array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value.GetType().IsSerializable && !(value is Delegate))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
				// A plain serializable object reached through several fields is copied once and
				// shared by all of them; Unity's serializer gives each field its own copy of such
				// a class.
				map[value] = copy;
				CopyFields(value, copy, map, true);
				return copy;
			}
			return value;
		}
	}
}
