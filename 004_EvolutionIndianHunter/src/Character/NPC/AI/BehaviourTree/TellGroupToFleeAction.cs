using Evolution.IndianHunter.Character.NPC.AI;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	/// <summary>
	/// Sets shouldMove, not shouldFlee.
	/// </summary>
	internal class TellGroupToFleeAction : ActionNode
	{
		public TellGroupToFleeAction (string name = null) : base(name)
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
