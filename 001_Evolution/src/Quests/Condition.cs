using UnityEngine;
using Lanvovio;
namespace Evolution.Quests
{
    /// <summary>
    /// Handlers receive the condition itself plus its new boolean state.
    /// </summary>
    public delegate void ConditionStateChangedHandler(Condition sender, bool state);

	/// <summary>
	/// The live part of a quest's task, created by its ConditionInfo for one quest. The quest starts,
	/// pauses, resumes and stops it and listens to StateChanged.
	/// </summary>
	public abstract class Condition
	{
		#region Fields
		private ConditionStateChangedHandler _StateChanged;
		private bool _Completed;
		#endregion

		#region Properties
		public QuestContext Context { get; private set; }

		/// <summary>
		/// StateChanged is raised only when the value really changes, so setting it twice reports once.
		/// </summary>
		public bool Completed
		{
			get { return _Completed; }
			protected set
			{
				if (_Completed != value)
				{
					_Completed = value;
					ConditionStateChangedHandler snapshot = _StateChanged;
					if (snapshot != null) snapshot(this, value);
				}
			}
		}
		#endregion

		public event ConditionStateChangedHandler StateChanged
		{
			add { _StateChanged += value; }
			remove { _StateChanged -= value; }
		}

		protected Condition(QuestContext context)
		{
			Context = context;
		}

		#region Methods
		/// <summary>
		/// Subclasses call it first and then start listening; some listen before calling it, so it
		/// changes nothing.
		/// </summary>
		protected internal virtual void Start()
		{
		}

		protected internal abstract void Stop();

		protected internal abstract void Pause();

		protected internal abstract void Resume();
		#endregion
	}
}
