using Lanvovio.Mobile.UI.Converter;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	/// <summary>
	/// Adds no behaviour of its own; it exists so the parser can create a node of this name.
	/// </summary>
	public class AttackAction : ActionNode
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="name">name of the Node</param>
		public AttackAction(string name = null)
			: base(name)
		{
		}
	}
}
