using System;
using Evolution.Quests;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// Describes an action of a quest; the quest creates a Trigger from it and executes it.
	/// </summary>
	[Serializable]
	public abstract class TriggerInfo
	{
		protected internal abstract Trigger CreateConditionObject(QuestContext context);
	}
}
