/*
 * A Node subclass that adds nothing beyond the base constructor.
 */
using System;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class Random : Node
	{
		public Random(string name=null) : base(name)
		{
		}
	}
}
