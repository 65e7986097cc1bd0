using UnityEngine;
using Evolution.Life;
using Evolution.IndianHunter.Types;
using Evolution.Life.Animals;
using Evolution.Life.Animals.Behaviors;

namespace Evolution.Quests
{
	public enum QuestState
	{
		/// <summary>
		/// Inactive is zero, so an unset state reads as Inactive; Any stays last.
		/// </summary>
		Inactive, Active, Completed, Failed, Any
	}
    /// <summary>
    /// Passes the quest along with the state it changed to.
    /// </summary>
    public delegate void QuestStateChangedHandler(Quest quest, QuestState state);
    public delegate void QuestManagerStateHandler(Quest quest);
}
