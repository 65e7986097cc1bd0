/*
 * Names three completion outcomes for a quest: success, fail or ignore.
 */
using UnityEngine;
using Lanvovio;
using Evolution.Components.Character.Quests.Triggers;
using Evolution.Quests;

namespace Evolution.Components.Character.Quests
{
	public enum QuestCompleteResult
	{
		Success, Fail, Ignore
	}
}
