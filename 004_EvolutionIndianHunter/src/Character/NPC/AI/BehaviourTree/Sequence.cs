/*
 * Runs children in order and succeeds only when all of them succeed; the first fail or error is
 * returned at once. A child that returns running is remembered, so the next tick skips the
 * children before it and resumes there.
 */
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class Sequence : Node
	{
		public Sequence(string name = null) : base(name)
		{
		}

		private Node lastRunningNode;
		
		public override NodeState Execute ()
		{
			if(DebugOutput)
			{
				Debug.Log ("I am a Sequence  and i got Called: " + name);
			}
			
			if (this.children == null)
				return NodeState.error;
			
			foreach (Node child in children)
			{
				if (lastRunningNode != null && child != this.lastRunningNode)
					continue;
				
				this.lastRunningNode = null;

				var r = child.Execute();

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
			
			return NodeState.success;
		}

		/// <summary>
		/// Resets the resume point and stops every child.
		/// </summary>
		public override void Stop()
		{
			lastRunningNode = null;
			foreach (var child in children)
				child.Stop();
		}
	}
}
