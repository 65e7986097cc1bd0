/*
 * Succeeds while the group blackboard's shouldMove flag is set and fails otherwise. It never
 * changes its own State, so repeated calls keep checking the flag.
 */
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class GroupMovesOnCondition : ConditionNode
	{
		public GroupMovesOnCondition (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			if (State == NodeState.ready)
			{
				
				if (groupBlackboard.shouldMove)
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
