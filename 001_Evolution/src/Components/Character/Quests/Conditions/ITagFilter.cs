/*
 * Tells whether a tag object matches, judged within a quest context.
 */
using UnityEngine;
using Lanvovio;
using Evolution.Quests;

namespace Evolution.Components.Character.Quests.Conditions
{
	public interface ITagFilter
    {
        bool IsMatching(object tag, QuestContext context);
	}
}
