/*
 * Succeeds when the foe on the internal blackboard is nearer than the distance recorded when it
 * was sensed by more than Threshold, or is within Threshold.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	class EnemyGotCloserCondition : ConditionNode
	{

		/// <summary>
		/// distance the enemy must have closed in
		/// </summary>
		public float Threshold
		{
			get { return threshold; }
			set { threshold = value; }
		}
		private float threshold = 0.2f;
		
		public EnemyGotCloserCondition(string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute()
		{
			if(State == NodeState.ready)
			{
				// E.g. recorded 10 and threshold 0.2: now 9.7 gives 9.9 < 10, success; now 9.9
				// gives 10.1, fail.
				if ((Vector3.Distance(body.transform.position, internalBlackboard.lastNoticedFoe.transform.position) +threshold < internalBlackboard.LastNoticedDistance) || Vector3.Distance(body.transform.position, internalBlackboard.lastNoticedFoe.transform.position) < threshold)
				{
					return NodeState.success;
				}
				else
				{
					return NodeState.fail;
				}
			}
			return NodeState.error;
		}
	}
}
