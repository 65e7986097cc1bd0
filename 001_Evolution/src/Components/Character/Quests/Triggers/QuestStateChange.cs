/*
 * Names three state changes for a quest, matching Condition's Pause, Resume and Stop.
 */
using UnityEngine;
using Lanvovio;


using Evolution.Quests;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;

namespace Evolution.Components.Character.Quests.Triggers
{
	public enum QuestStateChange
	{
		Pause,
		Resume,
		Stop
	}
}
