/*
 * Settings for NPCDistanceCondition: the player object name, an array of NPC names (any one of
 * which can satisfy the condition, with empty entries skipped), and the distance within which it
 * completes.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Conditions
{
	public class NPCDistanceConditionInfo : ConditionInfo {
		
		public string PlayerCharacterName 
		{
			get; 
			private set;
		}

		public string[] NPCNames 
		{
			get; 
			private set;
		}

		public float TheDistance 
		{
			get; 
			private set;
		}

		public NPCDistanceConditionInfo(string playerCharacterName, string[] npcNames, float theDistance)
		{
			PlayerCharacterName = playerCharacterName;
			NPCNames = npcNames;
			TheDistance = theDistance;
		}
		protected override Condition CreateConditionObject(QuestContext context)
		{
			return new NPCDistanceCondition(context, this);
		}
	}
}
