/*
 * Turns the character to face the last noticed foe over one second using a coroutine on the
 * character. The first ready tick starts the turn; while it runs, Execute only returns running.
 * Once the coroutine sets success, the next tick returns success.
 */
using System.Collections;
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;



namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class LookToFoeAction : ActionNode
	{
		public LookToFoeAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			// The null check reads body.lastNoticedFoe, while the turn itself targets the internal
			// blackboard's lastNoticedFoe.
			if (body.lastNoticedFoe == null)
				return NodeState.fail;

			if (this.State == NodeState.ready) {
				
				character.StartCoroutine (RotateTo (internalBlackboard.lastNoticedFoe.transform, 1.0f));
				State = NodeState.running;
			}

			if (this.State == NodeState.running) {
				return NodeState.running;
			} 

			// Reached only once the coroutine has set success; State goes back to ready, so
			// a later call starts a new turn.
			State = NodeState.ready;
			return NodeState.success;
			
		}

		private IEnumerator RotateTo (Transform target, float time)
		{
			yield return 0;
			
			// Holds the end time, not the start. The Slerp factor 1 - (end - now) / time rises to
			// 1; halfway through a 1 s turn it is 0.5.
			var startTime = Time.timeSinceLevelLoad + time;
			var direction = target.position - character.transform.position;
			// Zeroing y keeps the turn horizontal.
			direction.y = 0;
			var toRotation = Quaternion.LookRotation (direction);
 
			do {
				character.transform.rotation = Quaternion.Slerp (
					character.transform.rotation,
					toRotation,
					1f - (startTime - Time.timeSinceLevelLoad) / time);
				yield return 0;
			} while (Time.timeSinceLevelLoad < startTime);
			this.State = NodeState.success;
		}
	}
	
	
}
