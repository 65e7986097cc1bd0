using Evolution.Achievements;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;
using Evolution.Components.Character.Quests.Triggers;
using Evolution.IndianHunter.Quests;
using Evolution.IndianHunter.Quests.Conditions;
using Evolution.IndianHunter.Quests.Triggers;
using UnityEngine;

namespace Evolution.IndianHunter
{
	/// <summary>
	/// The quests of the levels and of the NPCs. A level's quest is named "IH_" + the upper-case level id; its goals are
	/// children named after it, one started after the other, and their texts are the language keys "[goal]_GOAL",
	/// "[goal]_COMPLETED" and "[goal]_FAILED". Scene objects a goal names (Location, triggers) are placed by the level.
	/// </summary>
	public static partial class QuestLibrary
	{
		static QuestLibrary()
		{
			Quests[(int)Level.Level_01] = Level01();

			// Akecheta shows the willow ring shot on the first level.
			CreateNPC(NPC.Akecheta)[(int)Level.Level_01] = new QuestInfo(1000)
			{
				Name = "NPC_AKECHETA_LEVEL_01",
				InvisibleToPlayer = true,
				AIInfo = new AIQuestInfo(new AI_ROTATE_TO("char_child", 1f), new AI_SHOOT())
			};
		}

		#region Levels

		/// <summary>
		/// Walk, collect the stone that appears, learn about the tipi, go to the camp.
		/// </summary>
		private static QuestInfo Level01()
		{
			return new QuestInfo(100, new[]
			{
				new QuestInfo(101,
					startTriggers: new TriggerInfo[] { new TutorialTriggerInfo("IH_TUTORIAL_MOVE") },
					conditions: new ConditionInfo[] { new MovementTutorialConditionInfo() },
					completedTriggers: new TriggerInfo[] { new TutorialCloseTriggerInfo("IH_TUTORIAL_MOVE"), new InstantiateItemTriggerInfo(new Vector3(1.5f, 0f, 9f)) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_01_COLLECT" })
					{ Name = "IH_LEVEL_01_WALK", IsActiveByDefault = true },
				new QuestInfo(102,
					conditions: new ConditionInfo[] { new InventoryConditionInfo(ItemLibrary.GetItem(IH_ItemType.TEST_Stone)) },
					completedTriggers: new TriggerInfo[] { new AddPointsTriggerInfo(25) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_01_LEARN" })
					{ Name = "IH_LEVEL_01_COLLECT", Location = new[] { "IH_Stone(Clone)" } },
				new QuestInfo(103,
					conditions: new ConditionInfo[] { new LearnboxClosedConditionInfo(IH_ItemType.IH_LEVEL_01_TIPI) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_01_CAMP" })
					{ Name = "IH_LEVEL_01_LEARN", Location = new[] { "IH_LEVEL_01_TIPI" } },
				new QuestInfo(104,
					conditions: new ConditionInfo[] { new ActionConditionInfo("TRIGGERS", "IH_LEVEL_01_CAMP", ActionState.Enter) },
					completedTriggers: new TriggerInfo[] { new AddPointsTriggerInfo(100), new ReportAchievementTriggerInfo(AchievementIdentifier.Level_1_Accuracy), new LeaveGameTriggerInfo(2f) })
					{ Name = "IH_LEVEL_01_CAMP", Location = new[] { "IH_LEVEL_01_CAMP" } },
				Death(105, "IH_LEVEL_01_DEATH")
			}) { Name = "IH_LEVEL_01" };
		}

		/// <summary>
		/// Fails its level when an animal wounds the player: the player dies and the level is left as failed.
		/// </summary>
		private static QuestInfo Death(uint id, string name)
		{
			return new QuestInfo(id,
				conditions: new ConditionInfo[] { new HitByAnimalConditionInfo(new string[0]) },
				completedTriggers: new TriggerInfo[] { new LeaveGameTriggerInfo(4f, true, true) })
				{ Name = name, IsActiveByDefault = true, InvisibleToPlayer = true, QuestResult = QuestCompleteResult.Fail };
		}

		#endregion
	}
}
