/*
 * Holds the bison object name for BisonWoundedCondition and creates that condition bound to these
 * settings.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Conditions
{
	public class BisonWoundedConditionInfo : ConditionInfo {
		
		public string BisonName 
		{
			get; 
			private set;
		}

		public BisonWoundedConditionInfo(string firstBisonName)
		{
			BisonName = firstBisonName;
		}
		
		protected override Condition CreateConditionObject(QuestContext context)
		{
			return new BisonWoundedCondition(context, this);
		}
	}
}
