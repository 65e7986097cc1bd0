/*
 * Succeeds while the group blackboard's shouldFlee flag is set and fails otherwise. It changes no
 * state, so it stays ready for the next check.
 */
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class GroupFleesCondition : ConditionNode
	{
		public GroupFleesCondition (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			if (State == NodeState.ready)
			{
				
				if (groupBlackboard.shouldFlee)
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
