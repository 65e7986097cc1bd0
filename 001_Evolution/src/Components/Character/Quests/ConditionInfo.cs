using System;
using Evolution.Quests;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// Describes a task of a quest; the quest creates one live Condition from it each time it starts.
	/// </summary>
	[Serializable]
	public abstract class ConditionInfo
	{
		protected internal abstract Condition CreateConditionObject(QuestContext context);
	}
}
