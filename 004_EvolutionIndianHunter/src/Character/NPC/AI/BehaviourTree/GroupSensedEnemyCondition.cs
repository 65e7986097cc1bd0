/*
 * Succeeds when the group reports a sensed enemy, first copying the group's lastNoticedFoe into
 * this character's internal blackboard so later nodes can read it. Fails otherwise.
 */
using Evolution.IndianHunter.Character.NPC.AI;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class GroupSensedEnemyCondition : ConditionNode
	{
		public GroupSensedEnemyCondition(string name = null) : base(name)
		{
			State=NodeState.ready;
		}

		public override NodeState Execute()
		{
			if (State==NodeState.ready)
			{
				
				if (groupBlackboard.enemySensed)
				{
					internalBlackboard.lastNoticedFoe=groupBlackboard.lastNoticedFoe;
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
