// Stand-in for Unity's UnityEngine.Component and Behaviour: what is attached to a GameObject.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		[NonSerialized] internal GameObject _GameObject;
		[NonSerialized] internal bool _Awoken;
		[NonSerialized] internal bool _Started;

		public Component()
		{
			_GameObject = Engine.PendingOwner;
		}

		public GameObject gameObject { get { return _GameObject; } }

		public Transform transform { get { return _GameObject == null ? null : _GameObject.transform; } }

		public override string name
		{
			get { return _GameObject == null ? base.name : _GameObject.name; }
			set { if (_GameObject == null) base.name = value; else _GameObject.name = value; }
		}

		public string tag
		{
			get { return _GameObject.tag; }
			set { _GameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return _GameObject.tag == tag; }

		public Component GetComponent(Type type) { return _GameObject.GetComponent(type); }

		public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }

		public Component GetComponent(string type) { return _GameObject.GetComponent(type); }

		public Component[] GetComponents(Type type) { return _GameObject.GetComponents(type); }

		public T[] GetComponents<T>() { return _GameObject.GetComponents<T>(); }

		public Component GetComponentInChildren(Type type) { return _GameObject.GetComponentInChildren(type); }

		public T GetComponentInChildren<T>() { return _GameObject.GetComponentInChildren<T>(); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _GameObject.GetComponentsInChildren(type, includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _GameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return _GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			_GameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			_GameObject.BroadcastMessage(methodName, parameter, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			_GameObject.SendMessageUpwards(methodName, value, options);
		}
	}

	public partial class Behaviour : Component
	{
		[NonSerialized] private bool _Enabled = true;

		/// <summary>Switching sends OnEnable / OnDisable while the object is active.</summary>
		public bool enabled
		{
			get { return _Enabled; }
			set
			{
				if (_Enabled == value) return;
				_Enabled = value;
				if (gameObject != null && gameObject.IsLive && _Awoken)
					Engine.Invoke(this, value ? "OnEnable" : "OnDisable", null);
			}
		}

		public bool isActiveAndEnabled { get { return _Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}
}
