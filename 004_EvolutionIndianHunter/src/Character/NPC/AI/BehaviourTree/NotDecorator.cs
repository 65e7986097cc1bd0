/*
 * Inverts its first child's result: success becomes fail and fail becomes success. Running, ready
 * and error pass through unchanged.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class NotDecorator : Decorator
	{
		public NotDecorator(string name = null) : base(name)
		{
		}

		public float WaitTime
		{
			get { return waitTime; }
			set { waitTime = value; }
		}

		private float lastExecTimestamp;
		private float waitTime = 10f;

		public override NodeState Execute()
		{
			// Needs at least one child, because children[0] is read without a count check.
			var r = this.children[0].Execute();

			if (r == NodeState.success) return NodeState.fail;
			else if (r == NodeState.fail) return NodeState.success;

			return r;
		}

		public override void Stop()
		{
			if (children.Count > 0) children[0].Stop();
		}
	}
}
