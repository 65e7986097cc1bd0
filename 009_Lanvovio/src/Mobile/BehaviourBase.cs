using System.Linq;

namespace Lanvovio.Mobile
{
	/// <summary>
	/// Base class for all behaviours
	/// </summary>
	public abstract class BehaviourBase
	{
		/// <summary>
		/// When IBehaviourContainer.Parent is set this method is called with value, this method is supposed to determine if the behaviour
		/// can be used in combination with the parent. If not just return false.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <returns><c>true</c> if this instance accepts parent the specified target; otherwise, <c>false</c>.</returns>
		public abstract bool AcceptsParent (IBehaviourContainer parent);

		/// <summary>
		/// Gets the parent.
		/// </summary>
		public IBehaviourContainer Parent {
			get { return _Parent;}
			// Order matters: the new parent is validated before anything changes, so a rejected
			// parent leaves the old one attached and initialized.
			internal set 
			{ 
				if (value != null && AcceptsParent (value) == false)
					throw new CoreException (
					string.Format ("The behaviour [{0}] does not accepts parents of type [{1}]", this.GetType (), value.GetType ()));

				//in some behaviours a deinitialize only makes sense when we had a Parent before
				if (_Parent != null)
					Deinitialize ();

				// Setting null only detaches; setting the same parent again deinitializes and
				// reinitializes.
				_Parent = value;

				if (_Parent != null)
					Initialize ();
			}
		}

		/// <summary>
		/// Can be used to determine whether the behaviour is also attached to a parent
		/// </summary>
		public bool HasParent {
			get {
				return Parent != null;
			}
		}
		/// <summary>
		/// This function will be called after the Parent has been set and is valid
		/// to use.
		/// </summary>
		protected abstract void Initialize ();

		/// <summary>
		/// This function will be called when the behaviour is removed from its parent or the parent is replaced,
		/// before the new parent is set.
		/// </summary>
		protected abstract void Deinitialize ();
	
		/// <summary>
		/// Often required, because some behaviours need to work within a certain context,
		/// which means, the BehaviourContainer (e.g. a GameObject) calls Update on
		/// all behaviours which have set Enabled to true
		/// </summary>
		protected internal virtual void Update ()
		{
			InternalUpdate ();
		}

		protected virtual void InternalUpdate ()
		{	
		}
	
		private IBehaviourContainer _Parent;

		#region IBehaviour
		protected BehaviourBase ()
		{
		}
		#endregion IBehaviour


	}
}
