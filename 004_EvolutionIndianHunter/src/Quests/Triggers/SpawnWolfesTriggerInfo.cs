/*
 * Carries no settings; it only creates a SpawnWolfesTrigger for the given quest context.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class SpawnWolfesTriggerInfo : TriggerInfo
	{
		protected override Trigger CreateConditionObject (QuestContext context)
		{
			return new SpawnWolfesTrigger (context, this);
		}
	}
}
