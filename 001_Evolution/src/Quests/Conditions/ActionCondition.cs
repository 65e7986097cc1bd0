using System;
using System.Collections;
using UnityEngine;
using Lanvovio;
using Evolution.Components.Character.Quests.Conditions;

namespace Evolution.Quests.Conditions
{
	/// <summary>
	/// Completes on an action of the info's channel with the info's name, and its state, tag and
	/// sender where the info asks for them; Delay seconds later when a delay is set.
	/// </summary>
	public class ActionCondition : Condition
	{
		public ActionConditionInfo Info { get; private set; }

		public ActionCondition(QuestContext context, ActionConditionInfo info) : base(context)
		{
			Info = info;
		}

		protected internal override void Start()
		{
			base.Start();
			Resume();
		}

		private void HandleAction(ActionData data)
		{
			if (data.Name != Info.Name) return;
			if (Info.State.HasValue && data.State != Info.State.Value) return;
			if (Info.TagFilter != null && !Info.TagFilter.IsMatching(data.Tag, Context)) return;
			if (Info.SenderFilter != null && !Info.SenderFilter.IsMatching(data.Sender, Context)) return;

			if (Info.Delay > 0)
				TouchManager.Instance.StartCoroutine(CompleteDelayed());
			else
				Completed = true;
		}

		private IEnumerator CompleteDelayed()
		{
			yield return new WaitForSeconds(Info.Delay);
			Completed = true;
		}

		protected internal override void Stop()
		{
			EvoApplication.ActionChannels[Info.Channel].Remove(HandleAction);
		}

		protected internal override void Pause()
		{
			Stop();
		}

		protected internal override void Resume()
		{
			EvoApplication.ActionChannels[Info.Channel].Add(HandleAction);
		}
	}
}
