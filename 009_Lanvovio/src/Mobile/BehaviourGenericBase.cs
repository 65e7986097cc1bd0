namespace Lanvovio.Mobile
{
	/// <summary>
	/// Handy base class for behaviours which only work with one (1) type of parent.
	/// It will automatically check whether the right parent is attached to the behaviour.
	/// This removes the need to cast the parent object inside Initialize and Deinitialize.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class BehaviourGenericBase<T> : BehaviourBase
	{
		/// <summary>
		/// Determines whether the specified parent is accepted as a parent for this behaviour instance
		/// This will check if the given parent is of the type T.
		/// </summary>
		/// <returns><c>true</c> if this instance accepts parent the specified target; otherwise, <c>false</c>.</returns>
		/// <param name="parent">Parent.</param>
		public override bool AcceptsParent (IBehaviourContainer parent)
		{
			// Null is never accepted here, but the Parent setter only asks for non-null values.
			return parent is T;
		}

		/// <summary>
		/// Initialize this instance with the type-safe target 
		/// </summary>
		/// <param name="target">Target.</param>
		protected abstract void Initialize (T target);

		/// <summary>
		/// Deinitialize this instance with the type-safe target 
		/// </summary>
		/// <param name="target">Target.</param>
		protected abstract void Deinitialize (T target);

		#region BehaviourBase
		/// <summary>
		/// Handles the Initialize to call Initialize(T)
		/// </summary>
		protected override sealed void Initialize ()
		{		
			// The cast through object is needed because T has no constraint; AcceptsParent
			// guarantees Parent is a T here.
			Initialize ((T)(object)Parent);
		}

		/// <summary>
		/// Handles the Deinitialize to call Deinitialize(T)
		/// </summary>
		protected override sealed void Deinitialize ()
		{		
			// Called before Parent is replaced, so this is the outgoing parent.
			Deinitialize ((T)(object)Parent);
		}
		#endregion BehaviourBase

		#region IBehaviour
		/// <summary>
		/// Initializes a new instance of the <see cref="Lanvovio.Mobile.BehaviourGenericBase`1"/> class.
		/// </summary>
		protected BehaviourGenericBase ()
			: base ()
		{ }
		#endregion IBehaviour		
	}
}
