/*
 * Raises the group's enemySensed flag and shares this character's lastNoticedFoe, which
 * GroupSensedEnemyCondition copies into members.
 */
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class TellGroupEnemySensed : ActionNode
	{
		public TellGroupEnemySensed (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			groupBlackboard.enemySensed = true;
			groupBlackboard.lastNoticedFoe=internalBlackboard.lastNoticedFoe;

			return NodeState.success;
		}
	}
}
