/*
 * Rate-limits its first child: it fails without running the child until WaitTime seconds have
 * passed since construction or since the child's last success.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class TimerDecorator : Decorator
	{
		public TimerDecorator(string name = null) : base(name)
		{
			lastExecTimestamp = Time.time;
		}

		public float WaitTime
		{
			get { return waitTime; }
			set { waitTime = value; }
		}

		private float lastExecTimestamp;
		private float waitTime = 10f; // Seconds

		public override NodeState Execute()
		{
			if (Time.time - lastExecTimestamp < WaitTime) return NodeState.fail;

			var r = this.children[0].Execute();

			// Only a success restarts the wait. For example, with WaitTime 10, a child that fails
			// at 12 s runs again on the next tick.
			if (r == NodeState.success)
				this.lastExecTimestamp = Time.time;

			return r;
		}

		public override void Stop()
		{
			if (children.Count > 0) children[0].Stop();
		}
	}
}
