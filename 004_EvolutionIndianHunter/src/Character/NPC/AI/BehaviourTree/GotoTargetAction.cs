/*
 * Walks the character toward a scene object looked up by name on each tick. The destination is set
 * only once, with half of Distance as the radius, while each tick's check uses the object's
 * current position.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class GotoTargetAction : ActionNode
	{
		public string TargetName
		{
			get { return targetName; }
			set { targetName = value; }
		}
		
		public float Distance
		{
			get { return distance; }
			set { distance = value; }
		}
		
		public float Speed
		{
			get { return speed; }
			set { speed = value; }
		}
		
		private float distance;
		private float speed;
		private string targetName;
		
		public GotoTargetAction(string name = null) : base(name)
		{
			State = NodeState.ready;
		}
		public override NodeState Execute()
		{
			// A missing object fails the node and resets it to ready, even in the middle of a
			// walk.
			var r=GameObject.Find(targetName);
			if (r == null) { Debug.Log("Cannot find target with name: " + targetName);
				State = NodeState.ready;
				return NodeState.fail;
			}
			if (State==NodeState.ready)
			{
			character.SetDestination(r.transform.position,distance/2, speed);
				State = NodeState.running;
			}
				
			if (State==NodeState.running)
			{
				// For example, with Distance 4, the character is sent to within 2 of the object
				// but succeeds as soon as it is within 4, or when its path is gone.
				if ((Vector3.Distance(r.transform.position,character.gameObject.transform.position) > distance) && (character.HasPath||character.PathPending))
				{
					return NodeState.running;
				} else {
					State = NodeState.ready;
					return NodeState.success;
				}
				
			}
			return NodeState.error;

			
		}
		
		
	}
	
	
}
