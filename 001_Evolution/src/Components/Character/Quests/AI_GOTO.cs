using System;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// Walks to the object named Target at Speed until it is within Distance.
	/// </summary>
	[Serializable]
	public class AI_GOTO : AIWork
	{
		public override AIWorkType Type { get { return AIWorkType.AI_GOTO; } }
		public string Target { get; private set; }
		public float Distance { get; private set; }
		public float Speed { get; private set; }

		public AI_GOTO(string target, float distance, float speed)
		{
			Target = target;
			Distance = distance;
			Speed = speed;
		}
	}
}
