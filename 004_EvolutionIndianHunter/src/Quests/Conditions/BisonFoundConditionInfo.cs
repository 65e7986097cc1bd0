/*
 * Settings for BisonFoundCondition: the player and bison object names plus the completion
 * distance, which is compared with Vector3.Distance. CreateConditionObject builds a condition
 * bound to this instance.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Conditions
{
	public class BisonFoundConditionInfo : ConditionInfo {
		
		public string PlayerCharacterName 
		{
			get; 
			private set;
		}

		public string BisonName 
		{
			get; 
			private set;
		}

		public float TheDistance 
		{
			get; 
			private set;
		}

		public BisonFoundConditionInfo(string playerCharacterName, string bisonName, float theDistance)
		{
			PlayerCharacterName = playerCharacterName;
			BisonName = bisonName;
			TheDistance = theDistance;
		}
		protected override Condition CreateConditionObject(QuestContext context)
		{
			return new BisonFoundCondition(context, this);
		}
	}
}
