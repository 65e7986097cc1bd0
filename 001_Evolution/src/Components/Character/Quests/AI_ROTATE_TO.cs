using System;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// Turns towards the object named Target within Time seconds.
	/// </summary>
	[Serializable]
	public class AI_ROTATE_TO : AIWork
	{
		public override AIWorkType Type { get { return AIWorkType.AI_ROTATE_TO; } }
		public string Target { get; private set; }
		public float Time { get; private set; }

		public AI_ROTATE_TO(string target, float time)
		{
			Target = target;
			Time = time;
		}
	}
}
