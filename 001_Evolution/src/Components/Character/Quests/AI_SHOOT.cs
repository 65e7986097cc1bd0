using System;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// Shoots the weapon in hand.
	/// </summary>
	[Serializable]
	public class AI_SHOOT : AIWork
	{
		public override AIWorkType Type { get { return AIWorkType.AI_SHOOT; } }
	}
}
