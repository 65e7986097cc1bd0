namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	/// <summary>
	/// Runs all children each tick and fails once enough of them have failed
	/// </summary>
	public class Concurrent : Node
	{
		/// <summary>
		/// constructor
		/// </summary>
		public Concurrent(string name = null) : base(name)
		{
		}

		/// <summary>
		/// number of failed children after which the node fails
		/// </summary>
		public int FailCount
		{
			get
			{
				return _failCount;
			}

			set
			{
				_failCount = value;
			}
		}

		private int _failCount = 2;

		public override NodeState Execute()
		{

			// Failures are counted per tick, so failures from earlier ticks do not accumulate.
			int curFailCount = 0;

			if (children == null)
			{
				return NodeState.error;
			}
			foreach (Node node in children)
			{
				NodeState state = node.Execute();

				// Success and error both let the loop carry on to the other children.
				if (state == NodeState.success)
				{
				}
				else if (state == NodeState.running)
				{
					continue;
				}
				else if (state == NodeState.fail)
				{
					curFailCount++;
					// With the default of 2, the second failing child in one tick stops all
					// children and fails the node.
					if (curFailCount >= _failCount)
					{
						Stop();
						return NodeState.fail;
					}

				}
				else if (state == NodeState.error)
				{
					UnityEngine.Debug.LogWarning("Error in Selector " + name + " in Child: " + node.name);
				}
				else
				{
					UnityEngine.Debug.LogWarning("Error in Selector Node child - returning error");
					return NodeState.error;
				}
			}
			// Never reports success; it runs until enough children fail or the parent stops it.
			return NodeState.running;
		}
		/// <see cref="Node.Stop"/>
		public override void Stop()
		{
			foreach (var node in this.children)
			{
				node.Stop();
			}
		}

	}
}
