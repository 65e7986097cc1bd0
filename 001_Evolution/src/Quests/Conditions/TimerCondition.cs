using System.Collections;
using UnityEngine;
using Lanvovio;
using Evolution.Components.Character.Quests;

namespace Evolution.Quests.Conditions
{
	/// <summary>
	/// Counts the seconds of a timer info down while the quest runs (not while it is paused) and
	/// completes when they have run out. Tells the timer display on the TIMER channel: the action
	/// name Started with the info as tag when it starts, Stopped when it stops.
	/// </summary>
	public class TimerCondition : Condition
	{
		private float _TimeLeft;
		private bool _Running;
		private bool _CountingDown;

		public ConditionInfo Info { get; private set; }

		public string ActionName { get; private set; }

		public TimerCondition(QuestContext context, ConditionInfo info, string actionName, float time) : base(context)
		{
			Info = info;
			ActionName = actionName;
			_TimeLeft = time;
		}

		protected internal override void Start()
		{
			base.Start();
			new ActionData(this, ActionName, ActionState.Started, Info).Send("TIMER");
			Resume();
		}

		private IEnumerator CountDown()
		{
			_CountingDown = true;
			while (_Running && _TimeLeft > 0)
			{
				yield return null;
				if (_Running) _TimeLeft -= Time.deltaTime;
			}
			_CountingDown = false;
			if (_Running) Completed = true;
		}

		protected internal override void Stop()
		{
			_Running = false;
			new ActionData(this, ActionName, ActionState.Stopped, Info).Send("TIMER");
		}

		protected internal override void Pause()
		{
			_Running = false;
		}

		protected internal override void Resume()
		{
			_Running = true;
			if (!_CountingDown) TouchManager.Instance.StartCoroutine(CountDown());
		}
	}
}
