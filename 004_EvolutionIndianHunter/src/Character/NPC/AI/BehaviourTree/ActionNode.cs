/*
 * Base for action leaf nodes; adds nothing beyond Node.
 */
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class ActionNode : Node
	{
		public ActionNode(string name = null) : base(name)
		{
		}
	}
}
