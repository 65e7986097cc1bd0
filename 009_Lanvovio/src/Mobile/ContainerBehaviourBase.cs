/*
 * A behaviour that also holds an ordered list of child objects. AddChild asks the abstract
 * AcceptsChild and skips objects already in the list. For an IChild that already has a parent it
 * throws. Otherwise it inserts the child, calls the SetParent hook for IChild children and raises
 * ChildAdded. RemoveChild undoes this, calling SetParent with null and raising ChildRemoved.
 * SetParent does nothing here; subclasses override it to link a child to its container.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvovio.Mobile
{
	public abstract class ContainerBehaviourBase : BehaviourBase, IContainer
	{
		protected List<object> _Children = new List<object> ();
		public virtual bool HasChildren {
			get { return _Children.Count > 0; }
		}

		public virtual int ChildCount {
			get { return _Children.Count; }
		}

		public virtual object[] Children {
			// Returns a copy, so changing the array leaves the list unchanged.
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

		public virtual bool AddChild (object child)
		{
			// Passing Count as the index appends the child at the end.
			return AddChild (child, _Children.Count);
		}

		/// <summary>
		/// Starts at false and ORs, so the result is true only if at least one child was added.
		/// </summary>
		public virtual bool AddChild (params object[] childs)
		{
			bool result = false;
			foreach (var child in childs)			
				result |= AddChild (child);			

			return result;
		}

		public virtual bool RemoveChild (object child)
		{
			// The index is taken before removal, and ChildRemoved reports that old position.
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

		public virtual IEnumerable<T> RemoveChilds<T>(bool dispose = false)
		{
			// The matching children are first copied to a separate list, because RemoveChild
			// changes _Children while the loop runs. The copy is returned whether or not its items
			// were disposed.
			var childs = new List<T> (_Children.OfType<T> ());
			foreach (T child in childs)
			{
				RemoveChild (child);

                var disposable = child as IDisposable;
                // Disposes removed IDisposable children only when dispose is true.
                if (dispose && disposable != null)
					disposable.Dispose ();
			}

			return childs;
		}

		public virtual bool AddChild (object child, int index)
		{
			// A rejected child, or one already in the list, returns false without an exception.
			// Only an IChild that already has a parent throws.
			if (AcceptsChild (child) == false)
				return false;

			if (HasChild (child))
				return false;

			var ichild = child as IChild;
			if (ichild != null && ichild.HasParent)
				throw new CoreException ("Child has already a parent");

			// An index past the end is clamped. For example, with 3 children and index 10, the
			// child is appended at 3 and ChildAdded reports 3. A negative index makes Insert
			// throw.
			if (index >= _Children.Count) {
				index = _Children.Count;
				_Children.Add (child);

			} else
				_Children.Insert (index, child);

			// SetParent runs after insertion, so the hook already finds the child in the list.
			if (ichild != null)
				SetParent (child, this);

			if (_ChildAdded != null)
				_ChildAdded (this, child, index);

            return true;
		}

		public abstract bool AcceptsChild (object child);

		protected virtual void SetParent (object child, IContainer value)
		{
		}

		#region Events

		private ChildHandler _ChildAdded;
		private ChildHandler _ChildRemoved;

		#endregion Events
	}
}
