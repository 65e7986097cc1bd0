using Evolution.IndianHunter.Character.NPC.AI;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	/// <summary>
	/// Tells the herd to flee (GroupFleesCondition then succeeds).
	/// </summary>
	internal class TellGroupToFleeAction : ActionNode
	{
		public TellGroupToFleeAction (string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute ()
		{
			groupBlackboard.shouldFlee = true;

			return NodeState.success;
		}

		

	}
}
