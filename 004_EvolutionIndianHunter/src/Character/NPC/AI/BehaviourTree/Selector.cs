/*
 * Tries children in order each tick and returns the first success or running. If every child fails
 * or errors, it returns fail. The child that returned running is remembered, and Stop forwards to
 * it.
 */
using System;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class Selector : Node
	{
		private Node lastRunningNode;
		
		public Selector(string name = null) : base(name)
		{
		}
		
		public override NodeState Execute ()
		{
			if(DebugOutput)
			{
				Debug.Log ("I am a Selector  and i got Called: " + name);
				Debug.Log ("ChildCount: " + children.Count);
				foreach (var child in children) {
					Debug.Log("Child: " + child.name);
				}
			}
			
			NodeState r;

			if (this.children == null)
				return NodeState.error;
			
			foreach (var child in this.children)
			{
				r = child.Execute();
				// Only a selector named Root stops the remembered child when another child becomes
				// running or ready; other selectors just overwrite what they remember.
				if (name=="Root")
				if ((r == NodeState.running||r==NodeState.ready) && lastRunningNode!=null && child!=lastRunningNode)
				{
					Debug.Log("Stop here : " + name);
					lastRunningNode.Stop();
				}
				
				// Cleared once that child has run again, and set again below if it is still
				// running.
				if (child == lastRunningNode)
					lastRunningNode = null;
				
				if (r == NodeState.success)
				{
					return NodeState.success;
				}
					
				
				if (r == NodeState.running)
				{
					lastRunningNode = child;
					return NodeState.running; 
				}
				else if (r == NodeState.fail)
					continue; // fallback to normal selector behavior
				else if (r == NodeState.error)
				{
					// An error is logged and then treated like fail, moving on to the next child.
					Debug.LogWarning("Error in Selector " + name + " in Child: " + child.name);
				}	
				else
				{
					// Any other result, such as ready, ends the selector with error.
					Debug.LogWarning("Error in Selector Node child - returning error");
					return NodeState.error;
				}	

				

			}
			
			return NodeState.fail;
			
			
		}

		public override void Stop()
		{
			if (lastRunningNode != null)
				lastRunningNode.Stop ();
		}
	}
}
