/*
 * Declares the base classes for condition and decorator nodes, and a decorator that runs its first
 * child under a time limit.
 */
using Evolution.IndianHunter.Character.NPC.AI.BehaviourTree;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public  class ConditionNode : Node
	{
		public ConditionNode (string name = null) : base(name)
		{
		}
	}

	public class Decorator : Node 
	{
		public Decorator(string name = null) : base(name)
		{
		}
	}

	/// <summary>
	/// Succeeds once WaitTime seconds pass while the child is still running; e.g. with WaitTime 3
	/// started at time 10, it succeeds on the first tick after 13.
	/// </summary>
	class CountDownDecorator : Decorator
	{
		public float WaitTime
		{
			get { return waitTime; }
			set { waitTime = value; }
		}

		private float waitTime = 3;

		private float StartTime;

		public CountDownDecorator(string name = null) : base(name)
		{
			State = NodeState.ready;
			StartTime = UnityEngine.Time.time;
		}

		public override NodeState Execute()
		{
			if(State == NodeState.ready)
			{
				StartTime = UnityEngine.Time.time;
				State = NodeState.running;
			}

			if(State == NodeState.running)
			{
				if((UnityEngine.Time.time - StartTime) > WaitTime)
				{
					Stop();
					State = NodeState.ready;
					return NodeState.success;
				}
				else
				{
					NodeState state = children[0].Execute();
					if(state == NodeState.running)
					{

					}
					else if(state == NodeState.success || state == NodeState.fail)
					{
						// A finished child resets the state, so the next call restarts the timer;
						// Execute needs at least one child.
						State = NodeState.ready;
					}


					return state;
				}
				
			}
			return NodeState.error;
		}

		public override void Stop()
		{
			if (children.Count > 0)
				children[0].Stop();

			State = NodeState.ready;
		}


	}

}
