/*
 * A behaviour with a parent of type T that also holds an ordered list of child objects. By default
 * it accepts only children of type C. Adding checks acceptance and duplicates, throws for an
 * IChild that already has a parent, inserts, calls SetParent and raises ChildAdded. Removing
 * undoes these steps and raises ChildRemoved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvovio.Mobile
{
	public abstract class ContainerBehaviourGenericBase<T, C>
		:BehaviourGenericBase<T>, IContainer
	{
		protected List<object> _Children = new List<object> ();
		public virtual bool HasChildren {
			get { return _Children.Count > 0; }
		}

		public virtual int ChildCount {
			get { return _Children.Count; }
		}

		public virtual object[] Children {
			// Returns a copy of the list, so callers can change the container while they walk the
			// array.
			get { return _Children.ToArray (); }
		}

		public event ChildHandler ChildAdded {
			add { _ChildAdded += value; }
			remove { _ChildAdded -= value; }
		}

		public event ChildHandler ChildRemoved {
			add { _ChildRemoved += value; }
			remove { _ChildRemoved -= value; }
		}

		public virtual bool HasChild (object child)
		{
			return _Children.Contains (child);
		}

		public virtual bool AcceptsChild (object child)
		{
			// Subclasses may override this to narrow the check beyond the type test.
			return child is C;
		}

		public virtual bool AddChild (object child)
		{
			return AddChild (child, _Children.Count);
		}

		public virtual bool AddChild (params object[] childs)
		{
			// Starts at false and ORs, so this returns true if any child was added.
			bool result = false;
			foreach (var child in childs)			
				result |= AddChild (child);			

			return result;
		}

		public virtual bool RemoveChild (object child)
		{
			// ChildRemoved receives the position the child had before it was removed.
			int index = _Children.IndexOf (child);
			if (index > -1) {
				_Children.RemoveAt (index);

				var ichild = child as IChild;
				if (ichild != null)
					SetParent (child, null);
	
				if (_ChildRemoved != null)
					_ChildRemoved (this, child, index);			

				return true;
			}

			return false;
		}

		public virtual IEnumerable<T0> RemoveChilds<T0>(bool dispose = false)
		{
			// The type parameter is T0 because T already names the parent type. The matches are
			// copied first, since each RemoveChild call shrinks _Children.
			var childs = new List<T0> (_Children.OfType<T0> ());
			foreach (T0 child in childs)
			{
				RemoveChild (child);

                var disposable = child as IDisposable;
                // Removed IDisposable children are disposed only when the dispose
                // argument requests it.
                if (dispose && disposable != null)
					disposable.Dispose ();
			}

			return childs;
		}

		public virtual bool AddChild (object child, int index)
		{
			// Checks run in order: acceptance, then duplicates, then an existing parent. Only the
			// last one throws.
			if (AcceptsChild (child) == false)
				return false;

			if (HasChild (child))
				return false;

			var ichild = child as IChild;
			if (ichild != null && ichild.HasParent)
				throw new CoreException ("Child has already a parent");

			// For example, with 2 children and index 5, the child is appended at 2, and that index
			// is passed to ChildAdded.
			if (index >= _Children.Count) {
				index = _Children.Count;
				_Children.Add (child);

			} else
				_Children.Insert (index, child);

			if (ichild != null)
				SetParent (child, this);

			if (_ChildAdded != null)
				_ChildAdded (this, child, index);

            return true;
		}

		/// <summary>
		/// Called with this container after an IChild is added, and with null after it is removed.
		/// Here it does nothing.
		/// </summary>
		protected virtual void SetParent (object child, IContainer value)
		{
		}

		#region Events

		private ChildHandler _ChildAdded;
		private ChildHandler _ChildRemoved;

		#endregion Events
	}
}
