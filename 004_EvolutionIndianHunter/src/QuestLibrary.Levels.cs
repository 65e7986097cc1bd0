using Evolution.Achievements;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;
using Evolution.Components.Character.Quests.Triggers;
using Evolution.IndianHunter.GUI.Controls;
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
			Quests[(int)Level.Level_02] = Level02();
			Quests[(int)Level.Level_04] = new QuestInfo(400, new[] { WoundBison(401, "IH_LEVEL_04_HUNT", 50, true) }) { Name = "IH_LEVEL_04" };
			Quests[(int)Level.Level_05] = new QuestInfo(500, new[] { WoundBison(501, "IH_LEVEL_05_HUNT", 300, true) }) { Name = "IH_LEVEL_05" };
			Quests[(int)Level.Level_06] = Level06();
			Quests[(int)Level.Level_07] = Level07();
			Quests[(int)Level.Level_08] = Level08();
			Quests[(int)Level.Level_12] = Level12();
			Quests[(int)Level.Challenge_01] = Challenge01();

			// Akecheta shows the willow ring shot on the first level: he turns to the child and shoots while his quest
			// runs, until the child comes to his place.
			CreateNPC(NPC.Akecheta)[(int)Level.Level_01] = new QuestInfo(1000,
				conditions: new ConditionInfo[] { new ActionConditionInfo("TRIGGERS", "IH_LEVEL_01_AKECHETA", ActionState.Enter) })
			{
				Name = "NPC_AKECHETA_LEVEL_01",
				InvisibleToPlayer = true,
				AIInfo = new AIQuestInfo(new AI_ROTATE_TO("char_child", 1f), new AI_SHOOT())
			};
		}

		#region Levels

		/// <summary>
		/// Walk (then the weapons may be thrown, also at the target board), collect the stone that appears, learn about the
		/// tipi, go to the camp (its zone and fire come on).
		/// </summary>
		private static QuestInfo Level01()
		{
			return new QuestInfo(100, new[]
			{
				new QuestInfo(101,
					startTriggers: new TriggerInfo[] { new TutorialTriggerInfo("IH_TUTORIAL_MOVE") },
					conditions: new ConditionInfo[] { new MovementTutorialConditionInfo() },
					completedTriggers: new TriggerInfo[] { new TutorialCloseTriggerInfo("IH_TUTORIAL_MOVE"), new ActionTriggerInfo("GUIINVISIBLE", "firebutton", ActionState.On), new InstantiateItemTriggerInfo(new Vector3(1.5f, 0f, 8f)) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_01_COLLECT", "IH_LEVEL_01_TARGET" })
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
					startTriggers: new TriggerInfo[] { new ActionTriggerInfo("MISC", "IH_LEVEL_01_TARGET", ActionState.Exit), new ActionTriggerInfo("PARTICLES", "IH_LEVEL_01_TARGET", ActionState.Stopped), new ActionTriggerInfo("TRIGGERCOMPONENTS", "IH_LEVEL_01_CAMP", ActionState.Enter), new ActionTriggerInfo("PARTICLES", "IH_LEVEL_01_CAMPFIRE", ActionState.Enter) },
					conditions: new ConditionInfo[] { new ActionConditionInfo("TRIGGERS", "IH_LEVEL_01_CAMP", ActionState.Enter) },
					completedTriggers: new TriggerInfo[] { new AddPointsTriggerInfo(100), new LeaveGameTriggerInfo(2f) })
					{ Name = "IH_LEVEL_01_CAMP", Location = new[] { "IH_LEVEL_01_CAMP" } },
				Death(105, "IH_LEVEL_01_DEATH"),
				// Target practice on the way: the board counts hits from the walk's end until the way to the camp begins,
				// which also puts out its mark.
				new QuestInfo(106,
					startTriggers: new TriggerInfo[] { new ActionTriggerInfo("MISC", "IH_LEVEL_01_TARGET", ActionState.Enter), new ActionTriggerInfo("PARTICLES", "IH_LEVEL_01_TARGET", ActionState.Started) },
					conditions: new ConditionInfo[] { new ActionConditionInfo("MISC", "LEVEL_01_TARGET_HITS", ActionState.Updated) },
					completedTriggers: new TriggerInfo[] { new ActionTriggerInfo("PARTICLES", "IH_LEVEL_01_TARGET", ActionState.Stopped) })
					{ Name = "IH_LEVEL_01_TARGET", InvisibleToPlayer = true }
			}) { Name = "IH_LEVEL_01" };
		}

		/// <summary>
		/// Find the bison herd: that starts the hunt (the herd's LEVEL02_HUNT_BISON action); then wound the bison.
		/// </summary>
		private static QuestInfo Level02()
		{
			return new QuestInfo(200, new[]
			{
				new QuestInfo(201,
					conditions: new ConditionInfo[] { new BisonFoundConditionInfo("char_child", "anml_bison_1", 8f) },
					completedTriggers: new TriggerInfo[] { new ActionTriggerInfo("QUESTS", "LEVEL02_HUNT_BISON", ActionState.Started) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_02_HUNT" })
					{ Name = "IH_LEVEL_02_FIND", IsActiveByDefault = true, Location = new[] { "anml_bison_1" } },
				WoundBison(202, "IH_LEVEL_02_HUNT", 50, false)
			}) { Name = "IH_LEVEL_02" };
		}

		/// <summary>
		/// Wound the bison anml_bison_1 for points; then the level is won.
		/// </summary>
		private static QuestInfo WoundBison(uint id, string name, int points, bool first)
		{
			return new QuestInfo(id,
				conditions: new ConditionInfo[] { new BisonWoundedConditionInfo("anml_bison_1") },
				completedTriggers: new TriggerInfo[] { new AddPointsTriggerInfo(points), new LeaveGameTriggerInfo(3f) })
				{ Name = name, IsActiveByDefault = first, Location = new[] { "anml_bison_1" } };
		}

		/// <summary>
		/// Find the bison herd (on foot or riding) and wound a bison.
		/// </summary>
		private static QuestInfo Level06()
		{
			return new QuestInfo(600, new[]
			{
				new QuestInfo(601,
					conditions: new ConditionInfo[] { new BisonFoundConditionInfo("char_child", "anml_bison_1", 20f) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_06_HUNT" })
					{ Name = "IH_LEVEL_06_FIND", IsActiveByDefault = true, Location = new[] { "anml_bison_1" } },
				new QuestInfo(602,
					conditions: new ConditionInfo[] { new BisonWoundedConditionInfo("anml_bison_1") },
					completedTriggers: new TriggerInfo[] { new AddPointsTriggerInfo(50), new LeaveGameTriggerInfo(3f) })
					{ Name = "IH_LEVEL_06_HUNT", Location = new[] { "anml_bison_1" } }
			}) { Name = "IH_LEVEL_06" };
		}

		/// <summary>
		/// Against the clock: collect the four parts of a bow, build it, read about the beaver. The end of the time fails
		/// the level.
		/// </summary>
		private static QuestInfo Level07()
		{
			return new QuestInfo(700, new[]
			{
				new QuestInfo(701,
					conditions: new ConditionInfo[]
					{
						new InventoryConditionInfo(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_07_BOW_WOOD)),
						new InventoryConditionInfo(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_07_BOW_ORNAMENTS)),
						new InventoryConditionInfo(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_07_BOW_LINEN)),
						new InventoryConditionInfo(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_07_BOW_STRING))
					},
					completedTriggers: new TriggerInfo[] { new ReportAchievementTriggerInfo(AchievementIdentifier.Level_7_Fast_Collect), new ItemBuildInterface.BuildTriggerInfo(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_07_BOW)) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_07_BUILD" })
					{ Name = "IH_LEVEL_07_COLLECT", IsActiveByDefault = true, Location = new[] { "IH_LEVEL_07_BOW_WOOD", "IH_LEVEL_07_BOW_ORNAMENTS", "IH_LEVEL_07_BOW_LINEN", "IH_LEVEL_07_BOW_STRING" } },
				new QuestInfo(702,
					conditions: new ConditionInfo[] { new InventoryConditionInfo(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_07_BOW)) },
					completedTriggers: new TriggerInfo[] { new AddPointsTriggerInfo(100) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_07_LEARN" })
					{ Name = "IH_LEVEL_07_BUILD" },
				new QuestInfo(703,
					conditions: new ConditionInfo[] { new LearnboxClosedConditionInfo(IH_ItemType.IH_LEVEL_07_BIBER) },
					completedTriggers: new TriggerInfo[] { new ActionTriggerInfo("TIMER", "timerpoints", ActionState.Started, 1), new LeaveGameTriggerInfo(2f) })
					{ Name = "IH_LEVEL_07_LEARN", Location = new[] { "IH_LEVEL_07_BIBER" } },
				new QuestInfo(704,
					conditions: new ConditionInfo[] { new TimerConditionInfo(180f) },
					completedTriggers: new TriggerInfo[] { new LeaveGameTriggerInfo(2f, true) })
					{ Name = "IH_LEVEL_07_TIME", IsActiveByDefault = true, InvisibleToPlayer = true, QuestResult = QuestCompleteResult.Fail }
			}) { Name = "IH_LEVEL_07" };
		}

		/// <summary>
		/// Read about the wolves, then kill the lead wolf.
		/// </summary>
		private static QuestInfo Level08()
		{
			return new QuestInfo(800, new[]
			{
				new QuestInfo(801,
					conditions: new ConditionInfo[] { new LearnboxClosedConditionInfo(IH_ItemType.IH_LEVEL_08_INFOWOLF) },
					completeQuestActivations: new QuestReferenceInfo[] { "IH_LEVEL_08_HUNT" })
					{ Name = "IH_LEVEL_08_LEARN", IsActiveByDefault = true, Location = new[] { "IH_LEVEL_08_INFOWOLF" } },
				new QuestInfo(802,
					conditions: new ConditionInfo[] { new LeadWolfDiedConditionInfo("anml_wolf_1") },
					completedTriggers: new TriggerInfo[] { new AddPointsTriggerInfo(100), new LeaveGameTriggerInfo(3f) })
					{ Name = "IH_LEVEL_08_HUNT", Location = new[] { "anml_wolf_1" } }
			}) { Name = "IH_LEVEL_08" };
		}

		/// <summary>
		/// Ride home: reaching Akecheta starts the end sequence (PlayerRideCharacter.StartEndSequenceInLevel12); the level
		/// ends once it has played.
		/// </summary>
		private static QuestInfo Level12()
		{
			return new QuestInfo(1200, new[]
			{
				new QuestInfo(1201,
					conditions: new ConditionInfo[] { new ActionConditionInfo("TRIGGERS", "IH_LEVEL_12_HOME", ActionState.Enter) },
					completedTriggers: new TriggerInfo[] { new LeaveGameTriggerInfo(30f) })
					{ Name = "IH_LEVEL_12_HOME", IsActiveByDefault = true, Location = new[] { "IH_LEVEL_12_HOME" } }
			}) { Name = "IH_LEVEL_12" };
		}

		/// <summary>
		/// Walk over the three tracks before the challenge time runs out; the sooner, the more challenge points. When
		/// the time runs out, the challenge ends with the points earned so far.
		/// </summary>
		private static QuestInfo Challenge01()
		{
			return new QuestInfo(2100, new[]
			{
				new QuestInfo(2101,
					conditions: new ConditionInfo[] { new InventoryConditionInfo(ItemLibrary.GetItem(IH_ItemType.TRAIL), 3) },
					completedTriggers: new TriggerInfo[] { new ActionTriggerInfo("TIMER", "ChallengeTimerpoints", ActionState.Started, 1000), new LeaveGameTriggerInfo(1f) })
					{ Name = "IH_CHALLENGE_01_COLLECT", IsActiveByDefault = true, Location = new[] { "IH_CHALLENGE_01_TRAIL_1", "IH_CHALLENGE_01_TRAIL_2", "IH_CHALLENGE_01_TRAIL_3" } },
				new QuestInfo(2102,
					conditions: new ConditionInfo[] { new ChallengeTimerConditionInfo(120f) },
					completedTriggers: new TriggerInfo[] { new LeaveGameTriggerInfo(1f) })
					{ Name = "IH_CHALLENGE_01_TIME", IsActiveByDefault = true, InvisibleToPlayer = true, QuestResult = QuestCompleteResult.Ignore }
			}) { Name = "IH_CHALLENGE_01" };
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
