/*
 * Tries children in order like a selector, but a child's success makes it return running, so the
 * parent keeps ticking it. A running child is remembered. When a different child later returns
 * running or ready, the remembered child is stopped first.
 */
using UnityEngine;



namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class LoopSelector : Node
	{

		private Node lastRunningNode;
		
		public LoopSelector(string name = null) : base(name)
		{
		}

		public override NodeState Execute ()
		{
			if (this.children == null)
				return NodeState.error;
			
			while (true)
			{
				foreach (var child in this.children)
				{
					// Each tick starts again from the first child; no resume point skips children.
					var r = child.Execute();

					if ((r == NodeState.running||r==NodeState.ready) && lastRunningNode!=null && child!=lastRunningNode)
					{
						Debug.Log("Stop here : " + name);
						lastRunningNode.Stop();
					}

					if (child == lastRunningNode)
						lastRunningNode = null;

					if (r == NodeState.success)
					{
						Debug.Log(child.name + " returned Success in" + name);
						return NodeState.running;
					}
						
					
					if (r== NodeState.running)
					{
						lastRunningNode = child;
						return NodeState.running;
					}
					else if (r == NodeState.fail)
						continue; // fallback to normal selector behavior
					else if (r== NodeState.error)
					{
						// An error is logged and the next child is tried.
						Debug.LogWarning("Error in Selector Node child - continuing");
					}	
					else
					{
						Debug.LogWarning("Error in Selector Node child - returning error");
						return NodeState.error;
					}
				}
				// Reached when every child failed or errored, so the enclosing while loop never
				// repeats.
				return NodeState.error;
			}
		}
		public override void Stop()
		{
			if (lastRunningNode != null)
				lastRunningNode.Stop();
		}

	}
}
