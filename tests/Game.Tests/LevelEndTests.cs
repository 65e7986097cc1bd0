using System;
using System.Linq;
using Evolution.Achievements;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI;
using Evolution.Quests;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Quests, items, world triggers and the level's end (J15, J16, J19, J21-J24): a level chosen in the level menu, its
    /// goals played with the joystick and taps, won, failed or left, and the result screens back to the main menu.
    /// </summary>
    public class LevelEndTests
    {
        private const string Forward = "drag 120 648 120 570 ";

        private static PlayerCharacter Player { get { return StateManager.CurrentPlayerCharacter; } }

        private static bool Shows(string text) { return Engine.GuiDraws.Any(d => d.Text == text || d.Texture == text); }

        private static QuestState Goal(string name)
        {
            return Player.Quests.First().Childs.First(q => q.Info.Name == name).State;
        }

        /// <summary>Opens a level from the main menu (the menus in order up to the level's button), through the loading screen.</summary>
        private static void Play(string level, params string[] menus)
        {
            GameSession.Run(menus.Select(m => "tap " + m).ToArray());
            GameSession.Run("tap LevelButton_" + level, "wait 1", "tap LoadingScreen", "wait 0.5");
            Assert.Equal("IH_" + level, Engine.LoadedScene);
            Assert.Equal(UIState.IngameHUD, StateManager.ActiveUI);
        }

        private static void PlayLevel01() { Play("Level_01", "MainMenuPlayButton", "ModeStoryButton"); }

        /// <summary>Level_01 from its start to the learn box closed: walk, pick up the stone, read the learn box.</summary>
        private static void LearnInLevel01()
        {
            PlayLevel01();
            GameSession.Run(Forward + "3", "wait 0.5", "tap IH_Stone(Clone)", "wait 0.5", "tap IH_LEVEL_01_TIPI", "wait 0.5", "tap learnbox", "wait 0.5");
        }

        /// <summary>Leaves the level through the in-game menu and goes back from the summary to the main menu.</summary>
        private static void Leave()
        {
            GameSession.Run("tap menubutton", "tap leavebutton", "wait 3");
            Assert.Equal(UIState.SummaryButcher, StateManager.ActiveUI);
            GameSession.Run("tap SummaryButcherBackButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
        }

        /// <summary>Runs a check and locks the levels it unlocked again after.</summary>
        private static void Relocking(Action check, params string[] levelKeys)
        {
            try
            {
                check();
            }
            finally
            {
                foreach (string key in levelKeys)
                    PlayerPrefs.DeleteKey(SavedLevelSucceededStates.SAVED_LEVEL_STATES_KEY + key);
                StateManager.LevelSucceededStates.LoadSavedLevelStates();
                StateManager.HandleLevelSucceededStateChanged();
            }
        }

        [Fact]
        public void J15_TheLevelsGoalsStartOneAfterTheOtherTheirTriggersFireAndTheDisplayShowsThem()
        {
            PlayLevel01();
            Assert.Equal(QuestState.Active, Goal("IH_LEVEL_01_WALK"));
            Assert.Equal(QuestState.Inactive, Goal("IH_LEVEL_01_COLLECT"));
            Assert.True(Shows("Walk a few steps.") && Shows("Move with the joystick."));

            GameSession.Run(Forward + "3", "wait 0.5");
            Assert.Equal(QuestState.Completed, Goal("IH_LEVEL_01_WALK"));
            Assert.Equal(QuestState.Active, Goal("IH_LEVEL_01_COLLECT"));
            Assert.NotNull(GameObject.Find("IH_Stone(Clone)"));
            Assert.True(Shows("Pick up the stone that appeared in front of you."));
            Assert.False(Shows("Move with the joystick."));
            Leave();
        }

        [Fact]
        public void J16_ItemsGivePointsAndInventoryAndAnInfoItemOpensTheLearnBoxForFeatherPoints()
        {
            PlayLevel01();
            GameSession.Run(Forward + "3", "wait 0.5");
            Assert.Equal(20, StateManager.LevelStates.TrackPoints);
            Assert.Equal(11, Player.Inventory.First(s => s.Item.Name == "TRAIL").Count);

            GameSession.Run("tap IH_Stone(Clone)", "wait 0.5");
            Assert.Null(GameObject.Find("IH_Stone(Clone)"));
            Assert.Equal(10 + 25, StateManager.LevelStates.MiscPoints);
            Assert.Equal(1, Player.Inventory.First(s => s.Item.Name == "IH_Stone").Count);

            GameSession.Run("tap IH_LEVEL_01_TIPI", "wait 0.5");
            Assert.True(Shows("3_Tipis"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(50, StateManager.LevelStates.FeatherPoints);
            GameSession.Run("tap learnbox", "wait 0.5");
            Assert.False(Shows("3_Tipis"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(QuestState.Completed, Goal("IH_LEVEL_01_LEARN"));
            Leave();
        }

        [Fact]
        public void J21_WinningEndsTheLevelWithItsSummaryHighscoreUnlockAndAchievementThenBackToTheMenu()
        {
            Relocking(() =>
            {
                LearnInLevel01();
                GameSession.Run(Forward + "6", "wait 3", Forward + "3", "wait 3");
                Assert.Equal(UIState.Highscores, StateManager.ActiveUI);
                Assert.Equal("IN_Empty", Engine.LoadedScene);
                Assert.Equal(205, StateManager.LevelStates.Points);
                Assert.True(Shows("205") && Shows("20") && Shows("135") && Shows("50"), GameSession.Host.Screen());
                Assert.True(Shows("lr_4"));
                Assert.True(Shows("Tracking points: for the tracks and things you found on your way."));
                Assert.True(StateManager.Highscores[Level.Level_01] >= 205);
                Assert.Equal(205, PlayerPrefs.GetInt("IH_SCORE_IH_Level_01"));
                Assert.True(StateManager.LevelSucceededStates["IH_LEVEL_02"]);
                Assert.True(AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.Level_1_Done));
                Assert.True(Shows("Level 1 done"));

                GameSession.Run("tap HighscoresBackButton");
                Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            }, "IH_LEVEL_02");
        }
    }
}
