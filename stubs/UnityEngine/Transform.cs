// Stand-in for Unity's UnityEngine.Transform: position, rotation and scale in a parent/child hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		[NonSerialized] private Transform _Parent;
		[NonSerialized] internal readonly List<Transform> _Children = new List<Transform>();
		private Vector3 _LocalPosition = Vector3.zero;
		private Quaternion _LocalRotation = Quaternion.identity;
		private Vector3 _LocalScale = Vector3.one;

		#region Hierarchy
		public Transform parent
		{
			get { return _Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == _Parent) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (_Parent != null) _Parent._Children.Remove(this);
			_Parent = newParent;
			if (newParent != null) newParent._Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
		}

		private static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._Parent != null) t = t._Parent;
				return t;
			}
		}

		public int childCount { get { return _Children.Count; } }

		public Transform GetChild(int index) { return _Children[index]; }

		/// <summary>
		/// Iterates a copy of the child list, so reparenting children inside a foreach still visits
		/// every one; in Unity the live list shifts and children get skipped.
		/// </summary>
		public IEnumerator GetEnumerator() { return _Children.ToArray().GetEnumerator(); }

		/// <summary>A child by name, or a descendant by a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t._Children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t._Parent)
				if (t == parent) return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform child in _Children.ToArray()) child.parent = null;
		}

		#endregion

		#region Local and world placement
		public Vector3 localPosition
		{
			get { return _LocalPosition; }
			set { _LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _LocalRotation; }
			set { _LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _LocalScale; }
			set { _LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _LocalRotation.eulerAngles; }
			set { _LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return _Parent == null ? _LocalPosition : _Parent.TransformPoint(_LocalPosition); }
			set { _LocalPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _Parent == null ? _LocalRotation : _Parent.rotation * _LocalRotation; }
			set { _LocalRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = _LocalScale;
				return _Parent == null ? s : Vector3.Scale(_Parent.lossyScale, s);
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(_LocalPosition, _LocalRotation, _LocalScale);
				return _Parent == null ? local : _Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
		#endregion

		#region Conversions and motion
		public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4(position); }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) _LocalRotation = _LocalRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) _LocalRotation = _LocalRotation * q;
			else rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		#endregion
	}

	public enum Space
	{
		World,
		Self
	}
}
