/*
 * Tells whether a sender object matches, judged within a quest context.
 */
using UnityEngine;
using Lanvovio;
using Evolution.Quests;

namespace Evolution.Components.Character.Quests.Conditions
{
	public interface ISenderFilter
    {
        bool IsMatching(object sender, QuestContext context);
	}
}
