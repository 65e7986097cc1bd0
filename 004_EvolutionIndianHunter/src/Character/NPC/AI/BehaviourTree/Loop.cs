/*
 * Runs its children in order like a sequence, resuming at the child that last returned running. It
 * never returns success: once every child has succeeded in a pass, it reports running so the
 * parent ticks it again. A fail or error from any child ends it with that result.
 */
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class Loop : Node
	{ 
		public Loop(string name = null) : base(name)
		{
		}

		/// <summary>
		/// Kept between ticks so the next Execute skips the earlier children; it is cleared just
		/// before that child runs again.
		/// </summary>
		private Node lastRunningNode;

		
		
		public override NodeState Execute ()
		{

			if (this.children == null)
			{
				Debug.LogWarning("No Valid Children in SequenceNode");
				return NodeState.error;
			}
			
			// Returns only on running, fail or error; after one full pass of successes it returns
			// running and the next tick starts over from the first child.
			bool passDone = false;
			while (true) {
				if (passDone)
					return NodeState.running;
				passDone = true;

				foreach (Node child in children)
				{
					
					if (lastRunningNode != null && child != this.lastRunningNode)
						continue;
					
					this.lastRunningNode = null;

					var r = child.Execute();

					if (child.name.Length > 0 && DebugOutput)
					{
						Debug.Log("Called Named Child: " + child.name);
					}

					// Extra logging applies only to a node named AttackAnimationSequence.
					if (r == NodeState.ready && name == "AttackAnimationSequence")
					{
						Debug.Log("Called child in Sequence " + child.ToString() + " " + r.ToString());
					}

					
					if (r == NodeState.running)
					{
						lastRunningNode = child;
						
						return NodeState.running; 
					}
					else if (r == NodeState.fail) return NodeState.fail;
					else if (r== NodeState.error)
					{
						return NodeState.error;
					}	
					
				}
				
				
			}
			
		}

		/// <summary>
		/// Clears the resume point and stops every child, whether or not it was running.
		/// </summary>
		public override void Stop()
		{
			lastRunningNode = null;
			foreach (var child in children)
				child.Stop();
		}
	}
}
