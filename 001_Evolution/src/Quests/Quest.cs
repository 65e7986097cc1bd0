using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Evolution.Common;
using Evolution.Components.Character.Quests;

namespace Evolution.Quests
{
	/// <summary>
	/// The running state of one QuestInfo and of its child quests. It completes or fails as
	/// Info.StateManager decides from its conditions and children, then runs the triggers and
	/// activations of that result and tells its parent.
	/// </summary>
	public class Quest : IPriorityItem
	{
		#region Fields
		private QuestStateChangedHandler _StateChanged;
		private IList<Quest> _Childs = new List<Quest>();
		private IList<Condition> _Conditions = new List<Condition>();
		/// <summary>
		/// Set while Start or Resume runs, so changes meanwhile are judged once at its end.
		/// </summary>
		private bool _Starting;
		private bool _Paused;
		#endregion

		#region Properties
		public QuestInfo Info { get; private set; }
		public QuestContext Context { get; private set; }
		public QuestManager Manager { get { return Context.Manager; } }
		public Quest Parent { get; private set; }
		public IEnumerable<Quest> Childs { get { return _Childs; } }
		public IEnumerable<Condition> Conditions { get { return _Conditions; } }
		public QuestState State { get; private set; }

		int IPriorityItem.Priority { get { return Info.DefaultPriority; } }
		#endregion

		public event QuestStateChangedHandler StateChanged
		{
			add { _StateChanged += value; }
			remove { _StateChanged -= value; }
		}

		/// <summary>
		/// Builds the child quests at once, so the whole tree exists before anything starts.
		/// </summary>
		internal Quest(QuestContext context, QuestInfo info, Quest parent)
		{
			Context = context;
			Info = info;
			Parent = parent;
			context.Register(this);

			foreach (QuestInfo childInfo in info.Childs)
			{
				var child = new Quest(context, childInfo, this);
				child.StateChanged += HandleChildStateChanged;
				_Childs.Add(child);
			}
		}

		#region Methods
		/// <summary>
		/// Starts an inactive quest: start triggers, then its conditions, then the children that are
		/// active by default. A quest whose conditions and children are already done ends at once.
		/// </summary>
		public void Start()
		{
			if (State != QuestState.Inactive) return;

			// QuestInfos outlive scenes, so the location objects are looked up in the current one.
			if (Info.Location != null)
				Info.LocationObject = Info.Location.Select(p => GameObject.Find(p)).ToArray();

			_Starting = true;
			_Paused = false;
			ChangeState(QuestState.Active);
			ExecuteTriggers(Info.StartTriggers);

			foreach (ConditionInfo conditionInfo in Info.Conditions)
			{
				Condition condition = conditionInfo.CreateConditionObject(Context);
				condition.StateChanged += HandleConditionStateChanged;
				_Conditions.Add(condition);
			}
			foreach (Condition condition in _Conditions.ToArray())
				condition.Start();

			foreach (Quest child in _Childs)
				if (child.Info.IsActiveByDefault) child.Start();

			_Starting = false;
			Evaluate();
		}

		public void Pause()
		{
			if (State != QuestState.Active || _Paused) return;
			_Paused = true;
			foreach (Condition condition in _Conditions) condition.Pause();
			foreach (Quest child in _Childs) child.Pause();
		}

		public void Resume()
		{
			if (State != QuestState.Active || !_Paused) return;
			_Paused = false;
			_Starting = true;
			foreach (Condition condition in _Conditions) condition.Resume();
			foreach (Quest child in _Childs) child.Resume();
			_Starting = false;
			Evaluate();
		}

		/// <summary>
		/// Stops the conditions and running children, runs the stop triggers and makes the quest
		/// inactive again, so it can be started anew.
		/// </summary>
		public void Stop()
		{
			if (State == QuestState.Inactive) return;
			StopConditions();
			foreach (Quest child in _Childs)
				if (child.State == QuestState.Active) child.Stop();
			ExecuteTriggers(Info.StopTriggers);
			ChangeState(QuestState.Inactive);
		}

		internal void Evaluate()
		{
			if (_Starting || State != QuestState.Active) return;

			QuestState result = Info.StateManager.IsQuestCompleted(this);
			if (result == QuestState.Completed || result == QuestState.Failed)
				Finish(result);
		}

		/// <summary>
		/// The parent hears of the result last, after this quest's triggers and activations ran.
		/// </summary>
		private void Finish(QuestState result)
		{
			bool completed = result == QuestState.Completed;

			State = result;
			StopConditions();
			foreach (Quest child in _Childs)
				if (child.State == QuestState.Active) child.Stop();

			SendStateChange(result);
			ExecuteTriggers(completed ? Info.CompleteTriggers : Info.FailedTriggers);
			foreach (QuestReferenceInfo reference in (completed ? Info.CompleteQuestActivations : Info.FailedQuestActivations))
			{
				Quest quest = reference.GetReference(Context);
				if (quest != null)
					quest.Start();
				else
					Debug.LogWarning("Cannot find quest to activate: " + reference);
			}
			RaiseStateChanged(result);
		}

		private void ChangeState(QuestState state)
		{
			State = state;
			SendStateChange(state);
			RaiseStateChanged(state);
		}

		/// <summary>
		/// Posts "STATE_CHANGE" on the "QUESTS" channel with this quest as sender and the state as tag.
		/// </summary>
		private void SendStateChange(QuestState state)
		{
			new ActionData(this, "STATE_CHANGE", state == QuestState.Active ? ActionState.Started : ActionState.Stopped, state).Send("QUESTS");
		}

		private void RaiseStateChanged(QuestState state)
		{
			QuestStateChangedHandler snapshot = _StateChanged;
			if (snapshot != null) snapshot(this, state);
		}

		private void StopConditions()
		{
			foreach (Condition condition in _Conditions)
			{
				condition.StateChanged -= HandleConditionStateChanged;
				condition.Stop();
			}
			_Conditions.Clear();
		}

		private void ExecuteTriggers(IEnumerable<TriggerInfo> triggers)
		{
			foreach (TriggerInfo trigger in triggers)
				trigger.CreateConditionObject(Context).Execute();
		}

		private void HandleConditionStateChanged(Condition sender, bool state)
		{
			if (state) Evaluate();
		}

		private void HandleChildStateChanged(Quest quest, QuestState state)
		{
			if (state == QuestState.Completed || state == QuestState.Failed) Evaluate();
		}
		#endregion

		public override string ToString()
		{
			return string.Format("[Quest Name:{0} State:{1}]", Info.Name, State);
		}
	}
}
