/*
 * Sets the group's shouldMove flag so that GroupMovesOnCondition succeeds. The flag stays set
 * until TellGroupToStopAction clears it.
 */
using Evolution.IndianHunter.Character.NPC.AI;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class TellGroupToMoveAction : ActionNode
	{
		public TellGroupToMoveAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			groupBlackboard.shouldMove = true;

			return NodeState.success;
		}

		

	}
}
