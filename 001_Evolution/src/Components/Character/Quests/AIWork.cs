using System;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// One step of an NPC's quest work; Type tells which AI_ class it is.
	/// </summary>
	[Serializable]
	public abstract class AIWork
	{
		public abstract AIWorkType Type { get; }
	}
}
