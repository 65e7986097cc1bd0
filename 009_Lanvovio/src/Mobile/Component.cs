#define TRACE
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using Lanvovio.Mobile.UI;

namespace Lanvovio.Mobile
{
	public abstract class Component : IComponent, IDisposable, IBehaviourContainer, IContainer
	{     
		/// <summary>
		/// Order matters: the index passed to ChildAdded and ChildRemoved is the position in this
		/// list.
		/// </summary>
		protected List<object> _Children = new List<object> ();
		protected List<BehaviourBase> _Behaviours = new List<BehaviourBase> ();
		private ChildHandler _ChildAdded;
		private ChildHandler _ChildRemoved;
		private UIContext _Context;
		private string _Name;
		private bool _Enabled;
		private object _Tag;
		private bool _IsUpdating = false;
		public UIContext Context {
			get { return _Context; }
			private set { _Context = value; }
		}
		public string Name {
			get { return _Name; }
			private set { _Name = value; }
		}
		public bool Enabled {
			get { return _Enabled; }
			set { _Enabled = value; }
		}
		public object Tag {
			get { return _Tag; }
			set { _Tag = value; }
		}
		public virtual bool HasChildren {
			get { return _Children.Count > 0; }
		}
		public virtual int ChildCount {
			get { return _Children.Count; }
		}
		/// <summary>
		/// Returns a snapshot array, so changing the array or the list afterwards does not affect
		/// the other.
		/// </summary>
		public virtual Object[] Children {
			get { return _Children.ToArray (); }
		}
		public virtual bool HasBehaviours {
			get { return _Behaviours.Count > 0; }
		}
		public virtual int BehaviourCount {
			get { return _Behaviours.Count; }
		}
		public virtual BehaviourBase[] Behaviours {
			get { return _Behaviours.ToArray (); }
		}
		public event ChildHandler ChildAdded {
			add { _ChildAdded += value; }
			remove { _ChildAdded -= value; }
		}
		public event ChildHandler ChildRemoved {
			add { _ChildRemoved += value; }
			remove { _ChildRemoved -= value; }
		}
		/// <summary>
		/// A null or whitespace-only name is replaced by an auto ID such as "_AUTO_0". Any other
		/// name is stored untrimmed. A duplicate name makes AddComponent throw before Context and
		/// Enabled are set.
		/// </summary>
		protected Component (string name)		
		{
			if (name == null || name.Trim ().Length == 0)
				name = UIContext.Instance.UniqueID;
			Name = name;
			UIContext.Instance.AddComponent (this);
			Context = UIContext.Instance;
			Enabled = true;
		}

		public virtual bool HasChild (object child)
		{
			return _Children.Contains (child);
		}
		
		public virtual bool AcceptsChild (object child)
		{
			return child is Control;
		}

		public virtual bool AddChild (object child)
		{
			return AddChild (child, _Children.Count);
		}

		/// <summary>
		/// Tries every child, even after one fails, and returns true if at least one was added. For
		/// example, (a, a) adds a once and returns true.
		/// </summary>
		public virtual bool AddChild (params object[] childs)
		{
			bool res = false;
			foreach (var child in childs)
				res |= AddChild (child);
			return res;
		}
		
		/// <summary>
		/// An index at or past the end is clamped to an append. For example, with 2 children, index
		/// 5 inserts at 2 and the handler receives 2. A negative index reaches Insert, which throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public virtual bool AddChild (object child, int index)
		{
			if (AcceptsChild (child) && !HasChild (child)) {
				IChild iChild = child as IChild;
				// A child that already has a parent is rejected rather than moved, so callers must
				// remove it from its old container first.
				if (iChild != null && iChild.HasParent)
					throw new CoreException ("Child has already a parent");
				if (index >= _Children.Count) {
					index = _Children.Count;
					_Children.Add (child);
				} else
					_Children.Insert (index, child);
				if (iChild != null)
					SetParent (child, this);
				// Copying the delegate to a local first means an unsubscribe between the null
				// check and the call cannot leave a null handler.
				var handler = _ChildAdded;
				if (handler != null)
					handler (this, child, index);
				return true;
			} else
				return false;
		}

		public virtual bool AcceptsBehaviour (BehaviourBase behaviour)
		{
			return true;
		}
		public virtual  bool HasBehaviour (BehaviourBase behaviour)
		{
			return _Behaviours.Contains (behaviour);
		}
		
		public virtual bool AddBehaviour (BehaviourBase behaviour)
		{
			// Behaviours are only stored and given a Parent. Unlike children, no event is raised.
			if (AcceptsBehaviour (behaviour) && !HasBehaviour (behaviour)) {
				_Behaviours.Add (behaviour);
				behaviour.Parent = this;
				return true;
			} else
				return false;
		}
		
		public virtual bool RemoveBehaviour (BehaviourBase behaviour)
		{
			// If the behaviour is not in the list, its Parent is left unchanged.
			if (_Behaviours.Remove (behaviour)) {
				behaviour.Parent = null;
				return true;
			} else
				return false;
		}

		public virtual bool RemoveChild (object child)
		{
			// The index is taken before removal so that ChildRemoved reports the position the
			// child held.
			var index = _Children.IndexOf (child);
			if (index > -1) {
				_Children.RemoveAt (index);
				var iChild = child as IChild;
				if (iChild != null) {
					SetParent (child, null);
				}
				var handler = _ChildRemoved;
				if (handler != null) { 
					handler (this, child, index);
				}
				return true;
			} else
				return false;
		}

		public virtual  IEnumerable<object> RemoveChilds (bool dispose = false)
		{
             // Iterates a copy because RemoveChild changes _Children. When dispose is true, each
             // removed child that implements IDisposable is disposed.
             var childs = new List<object>(  _Children);
				foreach (var child in childs)
				  {
					RemoveChild (child);

					var disposable = child as IDisposable;
					if (dispose && child is IDisposable )
						disposable.Dispose ();
				}
			return childs;
		}

		public virtual IEnumerable<T> RemoveChilds<T> (bool dispose = false)
		{
			// Only children of type T are removed, and the rest stay in place. The returned list
			// holds just those removed.
			var childs = new List<T> (_Children.OfType<T> ());
			foreach (var child in childs)
			  {
				RemoveChild (child);
				var disposable = child as IDisposable;
				if (dispose && child is IDisposable)
					disposable.Dispose ();
				}
			return childs;
		}
		
		/// <summary>
		/// Only Control children get a parent here. Any other type throws CoreException, so
		/// subclasses that accept other child types must override this.
		/// </summary>
		protected virtual void SetParent (object child, IContainer value)
		{
			var control = child as Control;
			var behaviour = child as BehaviourBase;
			if (control != null) {
				control.Parent = value; 
			} else {
				throw new CoreException (string.Format ("SetParent not implemented for type \"{0}\" in type \"{1}\"", child.GetType (), GetType ()));
			}
		}

		public void Update ()
		{
			// _IsUpdating stops re-entry while UpdateInternal runs, which updates the children
			// (Control.UpdateInternal). A disabled component skips its children too.
			if (!_IsUpdating &&Enabled) {
				try {
					_IsUpdating = true;
					UpdateInternal ();
				} finally {
					_IsUpdating = false;
				}
			}
		}
		
		/// <summary>
		/// Hook for subclasses. It runs only through Update, which adds the re-entry and Enabled
		/// checks.
		/// </summary>
		protected virtual void UpdateInternal ()
		{
		}
		
		/// <summary>
		/// Unregistering looks the component up by Name and requires the same object. A second
		/// Dispose therefore throws UIContextException from RemoveComponent.
		/// </summary>
		public virtual void Dispose ()
		{
			if (Context == null)
				throw new ObjectDisposedException (GetType ().Name);
			try {
			} finally {
				Context.RemoveComponent (this);
			}
		}

		public virtual void LoadAssets ()		
		{
			// Iterates a snapshot. Every child is cast to Control, so a non-Control child makes
			// the cast throw InvalidCastException.
			var children = _Children.ToArray ();
			for (int i = 0; i < children.Length; i++) {
				var c = (Control)children [i];
				c.LoadAssets ();
			}
		}

		public virtual void UnLoadAssets ()
		{
		}
	}

	/// <summary>
	/// Thrown for tree errors such as a child that already has a parent, an unsupported SetParent
	/// type, or a failed strict GetComponent lookup.
	/// </summary>
	public class CoreException : Exception
	{
		public CoreException ()
		{
		}
		
		public CoreException (string message) : base (message)
		{
		}
		
		public CoreException (string message, Exception inner) : base (message, inner)
		{
		}
	}

	/// <summary>
	/// A single instance is created in the static constructor, and the private constructor prevents
	/// any others. Every Component registers with this instance.
	/// </summary>
	public sealed class UIContext : IEnumerable<IComponent>
	{
		/// <summary>
		/// Static and incremented after it is read, so successive UniqueID reads give "_AUTO_0",
		/// "_AUTO_1", and so on. Reading the property always uses up a number.
		/// </summary>
		private static uint UniqueCounter = 0;
		private UIContextEventHandler _ComponentAdded;
		private UIContextEventHandler _ComponentRemoved;
		private static UIContext _Instance;
		public static UIContext Instance{
			get{return _Instance;}
			private set{ _Instance=value;}
		}
		static UIContext ()
		{
			Instance = new UIContext ();
		}

		/// <summary>
		/// Lock-free subscription: it combines the handler with the current delegate and uses
		/// CompareExchange to store the result only if the field still holds the value it read. If
		/// another thread changed the field in between, it retries with the newer value.
		/// </summary>
		public event UIContextEventHandler ComponentAdded {
			add {
				UIContextEventHandler handler;
				UIContextEventHandler handler2 = _ComponentAdded;
				do {
					handler = handler2;
					UIContextEventHandler value2 = (UIContextEventHandler)Delegate.Combine (handler, value);
					handler2 = System.Threading.Interlocked.CompareExchange<UIContextEventHandler> (ref _ComponentAdded, value2, handler);
				} while (handler2 != handler);
			}
			remove {
				UIContextEventHandler handler;
				UIContextEventHandler handler2 = _ComponentAdded;
				do {
					handler = handler2;
					UIContextEventHandler value2 = (UIContextEventHandler)Delegate.Remove (handler, value);
					handler2 = System.Threading.Interlocked.CompareExchange<UIContextEventHandler> (ref _ComponentAdded, value2, handler);
				} while (handler2 != handler);
			}
		}
		
		/// <summary>
		/// Same compare-and-retry scheme as ComponentAdded, applied to the removal event.
		/// </summary>
		public event UIContextEventHandler ComponentRemoved {
			add {
				UIContextEventHandler handler;
				UIContextEventHandler handler2 = _ComponentRemoved;
				do {
					handler = handler2;
					UIContextEventHandler value2 = (UIContextEventHandler)Delegate.Combine (handler, value);
					handler2 = System.Threading.Interlocked.CompareExchange<UIContextEventHandler> (ref _ComponentRemoved, value2, handler);
				} while (handler2 != handler);
			}
			remove {
				UIContextEventHandler handler;
				UIContextEventHandler handler2 = _ComponentRemoved;
				do {
					handler = handler2;
					UIContextEventHandler value2 = (UIContextEventHandler)Delegate.Remove (handler, value);
					handler2 = System.Threading.Interlocked.CompareExchange<UIContextEventHandler> (ref _ComponentRemoved, value2, handler);
				} while (handler2 != handler);
			}
		}
		
		private Dictionary<string, IComponent> _Components = new Dictionary<string, IComponent> ();
		
		private UIContext ()
		{
		}
		
		/// <summary>
		/// An unknown name returns null instead of throwing. A null name makes ContainsKey throw
		/// ArgumentNullException.
		/// </summary>
		public IComponent this [string name] {
			get {
				if (Contains (name))
					return _Components [name];
				else
					return null;
			}
		}
		
		/// <summary>
		/// Returns null when the name is missing or the component is not a T, because of the `as`
		/// cast. With safe false, exceptions from the lookup, such as one from a null name, are
		/// wrapped in CoreException.
		/// </summary>
		public T GetComponent<T> (string name, bool safe = true) where T : class, IComponent
		{
			var result = default(T);
			try {
				result = this [name] as T;
			} catch (Exception ex) {
				if (!safe)
					throw new CoreException (string.Format ("Cannot find object with name \"{0}\" of type {1}", name, typeof(T)), ex);
			}
			return result;
		}

		public string UniqueID {
			get { return string.Format ("_AUTO_{0}", UniqueCounter++); }
		}

		public bool Contains (string name)
		{
			return _Components.ContainsKey (name);
		}

		public void AddComponent (IComponent component)
		{
			// The uniqueness check comes before the add so that the clash raises
			// UIContextException and not Dictionary's ArgumentException.
			if (Contains (component.Name))
				throw new UIContextException (this, string.Format ("Duplicated component name \"{0}\" for the current context", component.Name));

			_Components.Add (component.Name, component);

			if (_ComponentAdded != null)
				_ComponentAdded (this, component);
		}
		
		public void RemoveComponent (IComponent component)
		{
			if (!Contains (component.Name))
				throw new UIContextException (this, string.Format ("Cannot find component with name \"{0}\" in the current context", component.Name));

			// Both the name and the object reference must match, so a different component that
			// happens to share the name cannot remove the registered one.
			var foundComponent = _Components [component.Name];
			if (foundComponent != component)
				throw new UIContextException (this, string.Format ("The component with the name \"{0}\" differs from the object contained by the UIContext", component.Name));
			
			_Components.Remove (component.Name);

			if (_ComponentRemoved != null)
				_ComponentRemoved (this, component);
		}
		
		/// <summary>
		/// Empties the registry without raising ComponentRemoved for any entry.
		/// </summary>
		public void Clear ()
		{
			_Components.Clear ();
		}

		public void Initialize ()
		{
		}	

		private void HandleDeviceUpdate ()
		{
			foreach (var comp in _Components.Values) {
			}               
		}

		private void HandlePlatformInitialized (object sender)
		{
		}
		
		/// <summary>
		/// Enumerates the live dictionary values, so adding or removing components during
		/// enumeration, for example by disposing them, throws InvalidOperationException.
		/// </summary>
		public IEnumerator<IComponent> GetEnumerator ()
		{
			return _Components.Values.GetEnumerator ();
		}
		
		#region IEnumerable implementation
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
		
		#endregion
	}

}
