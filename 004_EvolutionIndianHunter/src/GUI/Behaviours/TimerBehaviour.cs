/*
 * Shows a countdown on a button, driven by actions on the TIMER channel. A started "timer" action
 * reads the duration from its TimerConditionInfo tag, records Time.time and shows the button; a
 * stopped one hides it. A started "timerpoints" action with an int tag turns the time left into
 * points on the level's TimerPoints and hides the button. Every update writes the remaining time
 * as MM:SS and hides the button once it has run out.
 */
using System.Linq;
using Lanvovio;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;
using Evolution.IndianHunter.GUI.Utilities;
using Lanvovio.Mobile.UI;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.GUI.Behaviours {
	class TimerBehaviour : BehaviourGenericBase<IHButton>
	{
		float _StartTime = 0f;
		float _CountDownTime = 0f;
		IHButton _Target = null;

		protected override void Deinitialize(IHButton target) {
			EvoApplication.ActionChannels["TIMER"].Remove(HandleAction);
			_Target.Visible = false;
			_Target = null;
		}

		protected override void Initialize(IHButton target) {
			EvoApplication.ActionChannels["TIMER"].Add(HandleAction);
			_Target = target;
			_Target.Visible = false;
		}

		private void HandleAction(ActionData data) {
			if ("timer" == data.Name && data.State == ActionState.Started) {
				// The cast requires started "timer" actions to carry a TimerConditionInfo tag; any
				// other tag type throws InvalidCastException.
				var info = (Evolution.Components.Character.Quests.Conditions.TimerConditionInfo)data.Tag;
				_CountDownTime = info.Time;
				Debug.Log("set timer to " + _CountDownTime + " from " + data.Sender);
				_Target.Visible = true;
				_StartTime = Time.time;
			}
			if ("timer" == data.Name && data.State == ActionState.Stopped) {
				_Target.Visible = false;
			}
			if ("timerpoints" == data.Name && data.State == ActionState.Started && data.Tag is int) {
				// Example: duration 60, 20 s elapsed, tag 10, TimeAdjustment 1 gives time 41. The
				// divisor is Mathf.Min(0.5, 1) = 0.5, so the points are (int)(41 * 10 / 0.5) =
				// 820. Once the time is past its end the product is negative and Max turns it into
				// 0.
				float time = _CountDownTime - (Time.time - _StartTime) + 1;
				StateManager.LevelStates.TimerPoints+=Mathf.Max(0, (int)(time * ((int)data.Tag) / Mathf.Min(0.5f, Difficulty.Chosen.TimeAdjustment)));
				_Target.Visible = false;
			}
		}

		protected override void InternalUpdate() {
			// The +1 keeps 00:00 on screen for one more second before the value drops below zero.
			// Example: duration 90 with 15.5 s elapsed gives 75.5, shown as 01:15.
			float elapsedTime = _CountDownTime - (Time.time - _StartTime) + 1;
			if (elapsedTime >= 0) {
				int mintues = Mathf.Max(0, (int)(elapsedTime / 60));
				int seconds = (int)Mathf.Max(0, elapsedTime - mintues * 60);
				_Target.Text = mintues.ToString("D2") + ":" + seconds.ToString("D2");
			}
			if (elapsedTime < 0) {
				_Target.Visible = false;
			}
		}
	}
}
