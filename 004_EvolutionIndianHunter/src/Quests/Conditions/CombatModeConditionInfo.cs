using Evolution.Components.Character.Quests;
using Evolution.Quests;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character;
using Evolution.Components.Character;
using UnityEngine;
using Lanvovio.Mobile;
using Evolution;

namespace Evolution.IndianHunter.Quests.Conditions
{
	/// <summary>
	/// Dismisses the quest if the combat mode of the player changes (torch is drawn).
	/// </summary>
	class CombatModeConditionInfo : ConditionInfo
	{
		public CombatModeConditionInfo()
		{
		}
		/// <summary>
		/// Each call builds a new CombatModeCondition bound to the given quest context, with this
		/// info passed along as its description.
		/// </summary>
		protected override Condition CreateConditionObject(QuestContext context)
		{
			return new CombatModeCondition(context, this);
		}
	}
}
