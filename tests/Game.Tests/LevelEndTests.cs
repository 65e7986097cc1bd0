/*
 * Drives the running game through the host's typed commands (taps on named controls, joystick
 * drags, waits) through whole levels. It checks quests, points, inventory, world triggers, result
 * screens, saved preferences and achievements. Play opens a level through the menus. Playing wraps
 * each scenario and, in its finally block, leaves any open level, returns to the main menu and
 * relocks the named levels, so every test starts from the main menu with the saved unlocks it
 * found. J23 instead runs the program in separate processes on a copy of the data folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Evolution;
using Evolution.Achievements;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI;
using Evolution.IndianHunter.Types;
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
        /// <summary>A second of the joystick pushed forward.</summary>
        private const string Step = "drag 120 648 120 570 1";

        /// <summary>
        /// Steps(6) is six one-second forward drags, about six seconds of walking.
        /// </summary>
        private static string[] Steps(int seconds) { return Enumerable.Repeat(Step, seconds).ToArray(); }

        /// <summary>
        /// Read on each use, because the player character changes with each level loaded.
        /// </summary>
        private static PlayerCharacter Player { get { return StateManager.CurrentPlayerCharacter; } }

        /// <summary>
        /// Matches a draw's text or its texture name in the current frame, so labels and images
        /// such as "3_Tipis" are checked the same way.
        /// </summary>
        private static bool Shows(string text) { return Engine.GuiDraws.Any(d => d.Text == text || d.Texture == text); }

        private static QuestState Goal(string name)
        {
            // Looks among the children of the player's first quest, which is the level's quest;
            // First throws if no goal has that name.
            return Player.Quests.First().Childs.First(q => q.Info.Name == name).State;
        }

        /// <summary>Opens a level from the main menu (the menus in order up to the level's button), through the loading screen.</summary>
        private static void Play(string level, params string[] menus)
        {
            // Taps the menus in order. The level button then shows the loading screen, which needs
            // a tap to continue, and the half-second wait lets the level start.
            GameSession.Run(menus.Select(m => "tap " + m).ToArray());
            GameSession.Run("tap LevelButton_" + level, "wait 1", "tap LoadingScreen", "wait 0.5");
            Assert.Equal("IH_" + level, Engine.LoadedScene);
            Assert.Equal(UIState.IngameHUD, StateManager.ActiveUI);
        }

        private static void PlayLevel01() { Play("Level_01", "MainMenuPlayButton", "ModeStoryButton"); }

        /// <summary>Level_01 from its start to the learn box closed: walk, pick up the stone, read the learn box.</summary>
        private static void LearnInLevel01()
        {
            // Three steps make the stone appear; tapping it, then the tipi, then the learn box
            // finishes collecting and learning.
            PlayLevel01();
            GameSession.Run(Step, Step, Step, "wait 0.5", "tap IH_Stone(Clone)", "wait 0.5", "tap IH_LEVEL_01_TIPI", "wait 0.5", "tap learnbox", "wait 0.5");
        }

        /// <summary>Level_07 from its start to the bow built: walk over its four parts, drag them onto the blueprint in their order.</summary>
        private static void BuildInLevel07()
        {
            // Marks IH_LEVEL_07 as succeeded so Level_07, on the level menu's second page, can be
            // opened; Playing is given the same key to undo it.
            StateManager.LevelSucceededStates["IH_LEVEL_07"] = true;
            Play("Level_07", "MainMenuPlayButton", "ModeStoryButton", "LevelMenuNextButton");
            GameSession.Run(Step, Step, "wait 0.5");
            Assert.True(Shows("bogen_blueprint_solo"));
            // The parts go in this order; the build test shows that a part out of order sends the
            // placed ones back.
            foreach (string part in new[] { "bogen_holz_solo", "bogen_verzierung_solo", "bogen_leinen_solo", "bogen_sehne_solo" })
                DragOntoBlueprint(part);
        }

        private static void DragOntoBlueprint(string part)
        {
            // The icon's centre comes from this frame's draws. InvariantCulture keeps a decimal
            // point in the coordinates under any culture, so the host can parse the command.
            Vector2 icon = Engine.GuiDraws.First(d => d.Texture == part).ScreenRect.center;
            GameSession.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} 700 500 0.5", icon.x, icon.y));
        }

        /// <summary>
        /// Adds the counts of every inventory stack holding the item, since one item can fill
        /// several stacks.
        /// </summary>
        private static int Count(string item) { return Player.Inventory.Where(s => s.Item.Name == item).Sum(s => s.Count); }

        /// <summary>Leaves the level through the in-game menu and goes back from the summary to the main menu.</summary>
        private static void Leave()
        {
            // The three-second wait lets the summary screen open. Which summary appears varies, so
            // its back button is named from the active screen.
            GameSession.Run("tap menubutton", "tap leavebutton", "wait 3");
            UIState summary = StateManager.ActiveUI;
            Assert.True(summary == UIState.SummaryButcher || summary == UIState.SummaryTrapper, summary.ToString());
            GameSession.Run("tap " + summary + "BackButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
        }

        /// <summary>Runs a check and locks the levels it unlocked again after; a check that fails ends back in the main menu.</summary>
        private static void Playing(Action check, params string[] levelKeys)
        {
            // The finally block runs even when an assertion fails, so the game returns to the main
            // menu and later tests do not start inside a level.
            try
            {
                check();
            }
            finally
            {
                // Any scene starting with "IH_" is a level; it is left here without finishing it.
                if (Engine.LoadedScene.StartsWith("IH_")) StateManager.LeaveLevel(false, false);
                // The wait lets running screen changes end before the main menu is forced.
                if (StateManager.ActiveUI != UIState.MainMenu) GameSession.Run("wait 3");
                StateManager.ActiveUI = UIState.MainMenu;
                foreach (string key in levelKeys)
                    PlayerPrefs.DeleteKey(SavedLevelSucceededStates.SAVED_LEVEL_STATES_KEY + key);
                StateManager.LevelSucceededStates.LoadSavedLevelStates();
                StateManager.HandleLevelSucceededStateChanged();
            }
        }

        [Fact]
        public void J15_TheLevelsGoalsStartOneAfterTheOtherTheirTriggersFireAndTheDisplayShowsThem()
        {
            // Three steps complete the walk goal and start the collect goal, which spawns the
            // stone and swaps the hint texts.
            Playing(() =>
            {
                PlayLevel01();
                Assert.Equal(QuestState.Active, Goal("IH_LEVEL_01_WALK"));
                Assert.Equal(QuestState.Inactive, Goal("IH_LEVEL_01_COLLECT"));
                Assert.True(Shows("Walk a few steps.") && Shows("Move with the joystick."));

                GameSession.Run(Step, Step, Step, "wait 0.5");
                Assert.Equal(QuestState.Completed, Goal("IH_LEVEL_01_WALK"));
                Assert.Equal(QuestState.Active, Goal("IH_LEVEL_01_COLLECT"));
                Assert.NotNull(GameObject.Find("IH_Stone(Clone)"));
                Assert.True(Shows("Pick up the stone that appeared in front of you."));
                Assert.False(Shows("Move with the joystick."));
                // The target practice began: its mark over the board (a PARTICLES receiver) glows.
                Assert.True(GameObject.Find("TargetGlow").GetComponent<ParticleSystem>().isPlaying);
                Assert.False(GameObject.Find("IH_LEVEL_01_CAMPFIRE").GetComponent<ParticleSystem>().isPlaying);

                // The camp goal starts: the fire lights and the practice ends, unhit, so its mark goes out.
                GameSession.Run("tap IH_Stone(Clone)", "wait 0.5", "tap IH_LEVEL_01_TIPI", "wait 0.5", "tap learnbox", "wait 0.5");
                Assert.Equal(QuestState.Active, Goal("IH_LEVEL_01_CAMP"));
                Assert.True(GameObject.Find("IH_LEVEL_01_CAMPFIRE").GetComponent<ParticleSystem>().isPlaying);
                Assert.False(GameObject.Find("TargetGlow").GetComponent<ParticleSystem>().isPlaying);
                Leave();
            });
        }

        [Fact]
        public void J16_ItemsGivePointsAndInventoryAndAnInfoItemOpensTheLearnBoxForFeatherPoints()
        {
            Playing(() =>
            {
                PlayLevel01();
                GameSession.Run(Step, Step, Step, "wait 0.5");
                // Walking alone earns 20 track points and 11 TRAIL items before anything is
                // tapped.
                Assert.Equal(20, StateManager.LevelStates.TrackPoints);
                Assert.Equal(11, Player.Inventory.First(s => s.Item.Name == "TRAIL").Count);

                GameSession.Run("tap IH_Stone(Clone)", "wait 0.5");
                Assert.Null(GameObject.Find("IH_Stone(Clone)"));
                Assert.Equal(10 + 25, StateManager.LevelStates.MiscPoints);
                Assert.Equal(1, Player.Inventory.First(s => s.Item.Name == "IH_Stone").Count);

                GameSession.Run("tap IH_LEVEL_01_TIPI", "wait 0.5");
                Assert.True(Shows("3_Tipis"));
                // An open learn box stops the game with a time scale of 0, and closing it restores
                // 1.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(50, StateManager.LevelStates.FeatherPoints);
                GameSession.Run("tap learnbox", "wait 0.5");
                Assert.False(Shows("3_Tipis"));
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(QuestState.Completed, Goal("IH_LEVEL_01_LEARN"));
                // Opening the same learn box a second time shows it again but leaves the feather
                // points at 50.
                GameSession.Run("tap IH_LEVEL_01_TIPI", "wait 0.5");
                Assert.True(Shows("3_Tipis"));
                Assert.Equal(50, StateManager.LevelStates.FeatherPoints);
                GameSession.Run("tap learnbox", "wait 0.5");
                Leave();
            });
        }

        [Fact]
        public void J19_WorldTriggersWorkWhenThePlayerEntersThem()
        {
            Playing(() =>
            {
                PlayLevel01();
                NoiseSystem noise = Player.GetComponent<NoiseSystem>();
                float walking = 0f, stream = 0f;
                // Records the loudest noise while the player is in each z band: 6 to 10 is plain
                // walking and 10 to 14 is the stream, which must be more than 10 louder.
                noise.NoiseChanged += (system, value) =>
                {
                    float z = Player.transform.position.z;
                    if (z > 6f && z < 10f) walking = Math.Max(walking, value);
                    if (z > 10f && z < 14f) stream = Math.Max(stream, value);
                };
                GameSession.Run(Steps(6));
                Assert.True(stream > walking + 10f, stream + " / " + walking);
                Assert.Null(GameObject.Find("Footprints"));
                Assert.Equal(QuestState.Completed, GameObject.Find("char_akecheta").GetComponent<NpcCharacter>().Quests.First().State);
                Assert.NotNull(GameObject.Find("IH_Weidenring(Clone)"));
                Assert.Contains("music_level (on MusicController)", Engine.SoundLog);
                Assert.Contains("event (on SingleEventZone)", Engine.SoundLog);

                // One more step enters the cut-scene trigger: the main camera moves to the
                // cut-scene camera and the character controller stays off until the scene ends.
                GameSession.Run(Step);
                Assert.Null(GameObject.Find("Brushwood"));
                Assert.Equal(GameObject.Find("CutSceneCamera").transform.position, Camera.main.transform.position);
                Assert.False(Player.GetComponent<CharacterController>().enabled);
                GameSession.Run("wait 3");
                Assert.True(Player.GetComponent<CharacterController>().enabled);

                // An NPC sent to a place stops at the distance it is given.
                var akecheta = GameObject.Find("char_akecheta").GetComponent<NpcCharacter>();
                Vector3 goal = akecheta.transform.position + new Vector3(8f, 0f, 0f);
                // Sent 8 units away with a distance of 3, the NPC must stop between 2.5 and 3
                // units from the goal.
                akecheta.SetDestination(goal, 3f, 0.4f);
                GameSession.Run("wait 4");
                Assert.InRange(Vector3.Distance(goal, akecheta.transform.position), 2.5f, 3f);
                Leave();
            });

            Playing(() =>
            {
                StateManager.LevelSucceededStates["IH_LEVEL_06"] = true;
                Play("Level_06", "MainMenuPlayButton", "ModeStoryButton");
                Transform horse = GameObject.Find("anml_mustang").transform;
                CrowExtension crow = GameObject.Find("char_crow").GetComponent<CrowExtension>();
                Vector3 crowHorse = crow.Level6Horse.transform.position;
                float away = Vector3.Distance(horse.position, GameObject.Find("HorsePlace").transform.position);
                // Dragging the stick down (648 to 726) walks backwards; the horse must end at
                // least 3 units closer to its place.
                GameSession.Run("drag 120 648 120 726 1", "drag 120 648 120 726 1", "drag 120 648 120 726 1");
                Assert.True(Vector3.Distance(horse.position, GameObject.Find("HorsePlace").transform.position) < away - 3f);
                Assert.True(crow.transform.parent == crow.Level6HorseBody.transform && Vector3.Distance(crow.Level6Horse.transform.position, crowHorse) > 5f);
                Leave();
            }, "IH_LEVEL_06");
        }

        [Fact]
        public void J21_WinningEndsTheLevelWithItsSummaryHighscoreUnlockAndAchievementThenBackToTheMenu()
        {
            Playing(() =>
            {
                LearnInLevel01();
                GameSession.Run(Steps(4));
                GameSession.Run("wait 3");
                GameSession.Run(Steps(3));
                GameSession.Run("wait 3");
                Assert.Equal(UIState.Highscores, StateManager.ActiveUI);
                Assert.Equal("IN_Empty", Engine.LoadedScene);
                Assert.Equal(205, StateManager.LevelStates.Points);
                Assert.True(Shows("205") && Shows("20") && Shows("135") && Shows("50"), GameSession.Host.Screen());
                Assert.True(Shows("lr_4"));
                Assert.True(Shows("Tracking points: for the tracks and things you found on your way."));
                // A stored highscore may be higher from an earlier win, so this is only checked as
                // a lower bound.
                Assert.True(StateManager.Highscores[Level.Level_01] >= 205);
                Assert.Equal(205, PlayerPrefs.GetInt("IH_SCORE_IH_Level_01"));
                Assert.True(StateManager.LevelSucceededStates["IH_LEVEL_02"]);
                Assert.True(AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.Level_1_Done));
                Assert.True(Shows("Level 1 done"));

                // "Next" loads the next level into the HUD.
                GameSession.Run("tap nextLevel", "wait 1", "tap LoadingScreen", "wait 0.5");
                Assert.Equal("IH_Level_02", Engine.LoadedScene);
                Assert.Equal(UIState.IngameHUD, StateManager.ActiveUI);
                Leave();
            }, "IH_LEVEL_02");

            Playing(() =>
            {
                // Level_12 is on the level menu's second page; the long waits let its closing
                // scene play out before the result screen.
                StateManager.LevelSucceededStates["IH_LEVEL_12"] = true;
                Play("Level_12", "MainMenuPlayButton", "ModeStoryButton", "LevelMenuNextButton");
                GameSession.Run(Steps(10));
                GameSession.Run("wait 18");
                Assert.NotNull(GameObject.Find("char_chayton").transform.parent);
                GameSession.Run("wait 16");
                Assert.Equal(UIState.Highscores, StateManager.ActiveUI);
                // "Next" would open the paid Level_13, which is not bought.
                Assert.False(((Lanvovio.Mobile.UI.Control)Lanvovio.Mobile.UIContext.Instance["nextLevel"]).Visible);
                // No category scored, so no detail page: nothing is left of Level_01's.
                Assert.False(Shows("Tracking points: for the tracks and things you found on your way."), GameSession.Host.Screen());
                GameSession.Run("tap gameOver");
                Assert.Equal(UIState.GameOverScreen, StateManager.ActiveUI);
                Assert.True(Shows("Chayton is home again. Akecheta is proud of him: the story is over. Thank you for playing!"), GameSession.Host.Screen());
                GameSession.Run("tap GameOverBackButton");
                Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            }, "IH_LEVEL_12");

            // The bison levels: the bison hit in Level_02 runs off to the escape point, its wound kept; in Level_04 it carries
            // that spear, a spear hit leaves it alive though the player has a strong arrow (that counts for bow shots only),
            // its herd flees together, and the first win there offers the demo's end, not the next level; five feathers in
            // Level_05 give its achievement.
            string[] hunt = { "tap combatbutton", "wait 2", "tap shootbutton", "wait 1.5" };
            // SetWeaponStats is private and static, so it is reached by reflection; the finally
            // block sets the arrow back to "Arrow0" and deletes every key these scenarios write.
            var setWeapon = typeof(StateManager).GetMethod("SetWeaponStats", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            string[] keys = { "WEAPON_Arrow_DAMAGE", "WEAPON_Arrow_WIND", "WEAPON_Arrow_DISTANCE", "WEAPON_Arrow_NAME", "IH_FIRST_TIME_LEVEL_03", "IH_ACHIEVEMENT_Level_2_Bison", "IH_ACHIEVEMENT_Level_5_Learn", "IH_SCORE_IH_Level_02", "IH_SCORE_IH_Level_04", "IH_SCORE_IH_Level_05" };
            try
            {
                Playing(() =>
                {
                    StateManager.LevelSucceededStates["IH_LEVEL_02"] = StateManager.LevelSucceededStates["IH_LEVEL_04"] = true;
                    Play("Level_02", "MainMenuPlayButton", "ModeStoryButton");
                    // A short forward push (648 to 618) for three seconds brings the player within
                    // reach of the bison before the combat taps.
                    GameSession.Run("drag 120 648 120 618 3", "wait 1");
                    GameSession.Run(hunt);
                    Assert.True(GameObject.Find("anml_bison_1").transform.position.x > 1f);
                    GameSession.Run("wait 3", "tap HighscoresBackButton");
                    // The bison's wound in Level_02 is kept in StateManager for Level_04; the
                    // finally block resets it to an empty state.
                    Assert.Equal("rest", StateManager.Level2BisonWoundState.HitBodyPart);

                    Play("Level_04", "MainMenuPlayButton", "ModeStoryButton");
                    Transform spear = GameObject.Find("anml_bison_1").GetComponentsInChildren<Transform>().First(t => t.name == "HitSpear(Clone)");
                    Assert.True(Vector3.Angle(spear.forward, Vector3.forward) < 45f, "the spear points along its throw");
                    // The stronger arrow is set before the spear hit to show that it does not
                    // raise spear damage.
                    setWeapon.Invoke(null, new object[] { IH_ItemType.WEAPON_Arrow, "Arrow3" });
                    GameSession.Run(hunt);
                    Assert.True(GameObject.Find("anml_bison_1").GetComponent<BisonExtension>().Lifepoints > 0);
                    Assert.All(UnityEngine.Object.FindObjectsOfType<Evolution.IndianHunter.Character.NPC.BisonExtension>(), b => Assert.True(b.IsFleeing));
                    GameSession.Run("wait 3");
                    Assert.False(((Lanvovio.Mobile.UI.Control)Lanvovio.Mobile.UIContext.Instance["nextLevel"]).Visible);
                    GameSession.Run("tap gameOver");
                    Assert.Equal(UIState.DemoEndScreen, StateManager.ActiveUI);
                    Assert.True(Shows("The first part of Chayton's story is over.") && Shows("Next"), GameSession.Host.Screen());
                    GameSession.Run("tap DemoEndBackButton");

                    Play("Level_05", "MainMenuPlayButton", "ModeStoryButton");
                    GameSession.Run(hunt);
                    GameSession.Run("wait 3");
                    Assert.Equal(5, StateManager.LevelStates.Feathers);
                    Assert.True(AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.Level_5_Learn));
                    GameSession.Run("tap HighscoresBackButton");
                }, "IH_LEVEL_02", "IH_LEVEL_03", "IH_LEVEL_04", "IH_LEVEL_05", "IH_LEVEL_06");
            }
            finally
            {
                setWeapon.Invoke(null, new object[] { IH_ItemType.WEAPON_Arrow, "Arrow0" });
                foreach (string key in keys) PlayerPrefs.DeleteKey(key);
                StateManager.Level2BisonWoundState = new Evolution.IndianHunter.Quests.Level2BisonWoundState(Vector3.zero, Vector3.zero, Quaternion.identity, "");
            }
        }

        [Fact]
        public void J22_AChallengeRunsAgainstItsTimerAndEndsOnTheChallengeHighscoreScreen()
        {
            // A score on the server for this challenge, just above what the run can reach: the result's ranking box shows
            // this or an earlier run's such score (only this challenge's board holds them).
            string rival = "j22" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The rival's 1111 points sit just above what the run can score, so the result's
            // ranking box has a "j22" neighbour to show.
            var db = new DatabaseConnector("127.0.0.1");
            Assert.True(db.Register(rival, "hash", rival + "@example.org"));
            db.InsertMissionData(LevelID.Challenge_01, DifficultyStages.IH_DIFF_NORMAL, new LevelStatesWrapper { Points = 1111 }, MissionState.Won, 60);
            Playing(() =>
            {
                Play("Challenge_01", "MainMenuPlayButton", "ModeChallengeButton");
                Assert.True(Shows("00:01") || Shows("00:02"), GameSession.Host.Screen());
                GameSession.Run(Steps(4));
                GameSession.Run("wait 3");
                Assert.Equal(UIState.ChallengeHighscores, StateManager.ActiveUI);
                Assert.Equal(150, StateManager.LevelStates.TrackPoints);
                int timer = StateManager.LevelStates.TimerPoints;
                // The bounds come to 1000-100 = 900 and 1000-40 = 960.
                Assert.InRange(timer, 1000 - 10 * 10, 1000 - 10 * 4);
                Assert.True(Shows(timer.ToString()) && Shows((timer + 150).ToString()) && Shows("Challenge result"));
                Assert.Equal(timer + 150, StateManager.Highscores[Level.Challenge_01]);
                Assert.True(Shows("Rank") && Engine.GuiDraws.Any(d => d.Text != null && d.Text.StartsWith("j22")), GameSession.Host.Screen());

                GameSession.Run("tap ChallengeHighscoresBackButton");
                Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            });
        }

        [Fact]
        public void AWoundFailsTheLevelQuestAndTheLevelEndsFailedWithoutScoreOrUnlock()
        {
            Playing(() =>
            {
                PlayLevel01();
                Quest level = Player.Quests.First();
                var order = new System.Collections.Generic.List<string>();
                // Records quest events in the order they are sent, named by quest and tag, to
                // check the failure order below.
                Evolution.EvoApplication.ActionChannels["QUESTS"].Add(d => { if (d.Sender is Quest) order.Add(((Quest)d.Sender).Info.Name + ":" + d.Tag); });

                // The saved score is read first, so the test can check that a failed level leaves
                // it unchanged.
                int score = PlayerPrefs.GetInt("IH_SCORE_IH_Level_01");
                Player.Wound();
                Assert.Equal(QuestState.Failed, level.State);
                Assert.Equal(new[] { "IH_LEVEL_01_DEATH:Completed", "IH_LEVEL_01_WALK:Inactive", "IH_LEVEL_01:Failed" }, order.ToArray());
                // The message may need one more frame to appear, so a 0.1-second wait runs only
                // when the first check fails.
                Assert.True(Shows("You were wounded. The hunt is over.") || GameSession.Run("wait 0.1") != null && Shows("You were wounded. The hunt is over."));
                GameSession.Run("wait 6");
                Assert.Equal(UIState.Highscores, StateManager.ActiveUI);
                Assert.True(StateManager.LevelStates.Failed);
                Assert.False(Shows("Next"));
                Assert.False(StateManager.LevelSucceededStates["IH_LEVEL_02"]);
                Assert.Equal(score, PlayerPrefs.GetInt("IH_SCORE_IH_Level_01"));
                GameSession.Run("tap HighscoresBackButton");
                Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            });
        }

        [Fact]
        public void J23_StatisticsAndPreferencesSurviveARestart()
        {
            // Works on a copy so the running game's data folder is untouched; both program runs
            // save into the copy in turn.
            string data = GameSession.CopyOfData();
            string[] level01 = { "tap MainMenuPlayButton", "tap ModeStoryButton", "tap LevelButton_Level_01", "wait 1", "tap LoadingScreen", "wait 0.5", Step, Step, Step };
            string[] win = level01.Concat(new[] { "tap IH_Stone(Clone)", "tap IH_LEVEL_01_TIPI", "tap learnbox" }).Concat(Steps(4)).Concat(new[] { "wait 3" })
                .Concat(Steps(3)).Concat(new[] { "wait 3", "screen", "tap HighscoresBackButton" }).ToArray();
            string[] throwOnce = level01.Concat(new[] { "tap combatbutton", "wait 2", "tap shootbutton", "wait 3", "tap menubutton", "tap leavebutton", "wait 3",
                "tap SummaryButcherBackButton" }).ToArray();

            var file = new LoadSaveProtoBuff(Path.Combine(data, "MyNewPlayerData.byte"));
            // Each run below throws once inside throwOnce, so the total throw count saved must
            // rise by one per run.
            int throws = file.Deserialize().WeaponSaveList.Sum(w => w.ThrowCount);
            string first = GameSession.RunProgram(data, win.Concat(throwOnce).Concat(new[] { "quit" }).ToArray());
            Assert.Contains("Hunt result", first);
            Assert.Equal(throws + 1, file.Deserialize().WeaponSaveList.Sum(w => w.ThrowCount));

            string again = GameSession.RunProgram(data, new[] { "tap MainMenuPlayButton", "tap ModeStoryButton", "screen", "tap LevelMenuBackButton", "tap ModeBackButton" }
                .Concat(throwOnce).Concat(new[] { "quit" }).ToArray());
            // The second run prints the level menu's screen after "Story"; one button drawn
            // without alpha and the next with it show that the unlock from the first run's win was
            // saved.
            string[] levelMenu = again.Substring(again.IndexOf("\"Story\"")).Split('\n');
            Assert.DoesNotContain("alpha", levelMenu.First(l => l.StartsWith("Button [392,170 240x150]")));
            Assert.Contains("alpha", levelMenu.First(l => l.StartsWith("Button [672,170 240x150]")));
            Assert.Equal(throws + 2, file.Deserialize().WeaponSaveList.Sum(w => w.ThrowCount));
        }

        [Fact]
        public void J24_AchievementsAreStoredWithoutSignInShownInTheirWindowAndTheirRewardsShowOnThePlayer()
        {
            try
            {
                Playing(() =>
                {
                    // Achievements are checked without sign-in: they are stored in preferences
                    // such as IH_ACHIEVEMENT_Level_7_Fast_Collect.
                    Assert.False(AchievementManager.Instance.IsUserAuthenticated());
                    BuildInLevel07();
                    Assert.Null(GameObject.Find("item_child_quiver(Clone)"));
                    Assert.Equal(1, PlayerPrefs.GetInt("IH_ACHIEVEMENT_Level_7_Fast_Collect"));
                    GameSession.Run("tap 700 500", "wait 0.5", "tap IH_LEVEL_07_BIBER", "wait 0.5", "tap learnbox", "wait 0.5");
                    GameSession.Run("wait 4");
                    Assert.Equal(UIState.Highscores, StateManager.ActiveUI);
                    Assert.True(AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.Level_7_Done));
                    Assert.True(Shows("Level 7 done") && Shows("Quiver") && Shows("achievement_clotheicon"), GameSession.Host.Screen());
                    GameSession.Run("tap HighscoresAchievementsButton", "tap HighscoresBackButton");

                    // The quiver won in Level_07 is a reward that appears on the player in the
                    // next level played.
                    PlayLevel01();
                    Assert.NotNull(GameObject.Find("item_child_quiver(Clone)"));
                    Leave();
                }, "IH_LEVEL_07", "IH_LEVEL_08");
            }
            finally
            {
                PlayerPrefs.DeleteKey("IH_ACHIEVEMENT_Level_7_Done");
                PlayerPrefs.DeleteKey("IH_ACHIEVEMENT_Level_7_Fast_Collect");
            }
        }

        [Fact]
        public void TheBuildInterfaceTakesThePartsInTheirOrderAndStartsAgainAfterAWrongOne()
        {
            Playing(() =>
            {
                StateManager.LevelSucceededStates["IH_LEVEL_07"] = true;
                Play("Level_07", "MainMenuPlayButton", "ModeStoryButton", "LevelMenuNextButton");
                GameSession.Run(Step, Step, "wait 0.5");
                Vector2 wood = Engine.GuiDraws.First(d => d.Texture == "bogen_holz_solo").ScreenRect.center;
                DragOntoBlueprint("bogen_holz_solo");
                // The placed wood leaves its starting place. The wrong part that follows sends it
                // back, and no bow is made.
                Assert.False(Engine.GuiDraws.First(d => d.Texture == "bogen_holz_solo").ScreenRect.Contains(wood));
                DragOntoBlueprint("bogen_sehne_solo");
                Assert.True(Engine.GuiDraws.First(d => d.Texture == "bogen_holz_solo").ScreenRect.Contains(wood));
                Assert.Equal(0, Count("IH_LEVEL_07_BOW"));

                foreach (string part in new[] { "bogen_holz_solo", "bogen_verzierung_solo", "bogen_leinen_solo", "bogen_sehne_solo" })
                    DragOntoBlueprint(part);
                // The right order makes one bow and uses up the linen part.
                Assert.Equal(1, Count("IH_LEVEL_07_BOW"));
                Assert.Equal(0, Count("IH_LEVEL_07_BOW_LINEN"));
                Assert.Equal(QuestState.Completed, Goal("IH_LEVEL_07_BUILD"));
                GameSession.Run("tap 700 500");
                Assert.False(Shows("bogen_blueprint_solo"));
                Leave();
            }, "IH_LEVEL_07");
        }

        [Fact]
        public void LeavingALevelStopsItsQuestsSoTheyDoNotCountInTheNextOne()
        {
            Playing(() =>
            {
                LearnInLevel01();
                Quest level = Player.Quests.First();
                Assert.Equal(QuestState.Active, Goal("IH_LEVEL_01_CAMP"));
                Leave();
                // After leaving, the level quest is inactive and the camp goal holds no
                // conditions, so its triggers cannot count in the next level.
                Assert.Equal(QuestState.Inactive, level.State);
                Assert.Empty(level.Childs.First(q => q.Info.Name == "IH_LEVEL_01_CAMP").Conditions);
            });
        }
    }
}
