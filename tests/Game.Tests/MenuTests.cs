/*
 * Drives the game through scripted sessions: each test sends commands such as tap, type, drag and
 * wait to GameSession.Run, then checks the recorded GUI draws in Engine.GuiDraws, the sound log,
 * PlayerPrefs and StateManager. Shows, Tap and TapText are the helpers the tests build on, and
 * they match draws by their exact text. Where a setting must survive a restart,
 * GameSession.RunProgram starts a separate run on a copy of the data, and the test searches the
 * screen text it returns. GameSession and StateManager are static, so a value left by one test is
 * seen by the next. For that reason, tests that change the language, volume, difficulty or weapon
 * put the old value back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evolution;
using Evolution.Data;
using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The menu jobs (J1-J10), started from the main menu as a player would, each back in the main menu at its end.</summary>
    public class MenuTests
    {
        /// <summary>
        /// True when any draw recorded in Engine.GuiDraws carries exactly this text; a draw that
        /// only contains the text, or differs in casing, does not count.
        /// </summary>
        private static bool Shows(string text) { return Engine.GuiDraws.Any(d => d.Text == text); }

        /// <summary>
        /// Each name becomes a "tap name" command, and all of them go to GameSession.Run in one
        /// call in the given order, so Tap("A", "B") taps A and then B.
        /// </summary>
        private static void Tap(params string[] names) { GameSession.Run(names.Select(n => "tap " + n).ToArray()); }

        /// <summary>Taps the cell of an open list that shows the text.</summary>
        private static void TapText(string text)
        {
            // Last picks the most recent draw with that text, so when the text was drawn more than
            // once the latest copy is hit; with no such draw, Last throws and the test fails.
            Vector2 centre = Engine.GuiDraws.Last(d => d.Text == text).ScreenRect.center;
            // The invariant culture keeps a decimal point in the coordinates; under a culture such
            // as de-DE, which StateTests switches to, a centre of 112.5 would be written 112,5.
            GameSession.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", centre.x, centre.y));
        }

        [Fact]
        public void J1_StartShowsLogoCoverAndTheMainMenuInTheSystemLanguage()
        {
            string log = GameSession.Log.ToString();
            Assert.True(Evolution.IndianHunter.Preloader.Preloader.Completed);
            Assert.Contains("Cover Asigned", log);
            Assert.Contains("Main Level Loaded", log);
            Assert.Contains("UI Successfully loaded", log);
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            Assert.Equal(SystemLanguage.English, StateManager.Language);
            // The draws are checked only after a short wait; the background texture is expected as
            // the first draw and the three main buttons under their English labels.
            GameSession.Run("wait 0.1");
            Assert.Equal("bg_menu", Engine.GuiDraws[0].Texture);
            Assert.True(Shows("Play") && Shows("Options") && Shows("Log in"));
        }

        [Fact]
        public void J2_ButtonsSwitchScreensWithClickSoundsAndMenuMusic()
        {
            // The log is cleared first so the count below holds only this test's sounds: four taps
            // (Play, Story, level back, mode back) give four clicks.
            Engine.SoundLog.Clear();
            Tap("MainMenuPlayButton");
            Assert.Equal(UIState.ModeSelectionMenu, StateManager.ActiveUI);
            Tap("ModeStoryButton");
            Assert.Equal(UIState.LevelMenu, StateManager.ActiveUI);
            Assert.True(Shows("Story"));
            Tap("LevelMenuBackButton", "ModeBackButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            Assert.Equal(4, Engine.SoundLog.Count(s => s == "click"));
            AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal("menu_music", music.clip.name);

            // Starts Level_01 from the story menu. Playback is sampled inside the level but
            // asserted only after the next Run has left the level, so a failed check does not
            // leave the session in the level.
            GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton", "tap LevelButton_Level_01", "wait 1", "tap LoadingScreen", "wait 0.5");
            bool playsInLevel = music.isPlaying;
            GameSession.Run("tap menubutton", "tap leavebutton", "wait 3", "tap SummaryButcherBackButton");
            Assert.False(playsInLevel);
            Assert.True(music.isPlaying && StateManager.ActiveUI == UIState.MainMenu);
        }

        [Fact]
        public void J3_LanguageChoiceReloadsTheTextsAndIsRemembered()
        {
            // The combo box lists the languages as text cells, so TapText picks a cell by its
            // label.
            Tap("MainMenuOptionsButton", "LanguageComboBox");
            Assert.True(Shows("Deutsch") && Shows("Polski"));
            TapText("Deutsch");
            try
            {
                Assert.Equal(SystemLanguage.German, StateManager.Language);
                GameSession.Run("wait 0.1");
                Assert.True(Shows("Zurück") && Shows("Sprache"));
                // RunProgram starts a second run on a copy of the saved data and returns its
                // screen text; finding the German label there shows the choice was stored.
                string restarted = GameSession.RunProgram(GameSession.CopyOfData(), "screen", "quit");
                Assert.Contains("\"Spielen\"", restarted);
            }
            finally
            {
                // English is chosen again even when an assertion failed, because later tests look
                // for English labels.
                Tap("LanguageComboBox");
                TapText("English");
                Tap("OptionBackButton");
            }
            Assert.Equal(SystemLanguage.English, StateManager.Language);
            Assert.True(Shows("Play"));
        }

        [Fact]
        public void J4_VolumeSlidersChangeAndRememberTheVolumes()
        {
            Tap("MainMenuOptionsButton");
            // The volumes are saved first and written back in finally.
            float music = StateManager.MusicVolume, effects = StateManager.EffectsVolume;
            try
            {
                // The screen dump places the music slider at x 562 and the effects slider at
                // 562,400, both 300 wide. Ending the drag at x 622 is 60 of 300 px, or 0.2, and
                // tapping x 802 is 240 of 300, or 0.8, matching the values asserted.
                GameSession.Run("drag 600 360 622 360 0.3", "tap 802 420");
                Assert.Equal(0.2f, StateManager.MusicVolume, 3);
                Assert.Equal(0.8f, StateManager.EffectsVolume, 3);
                // PlayerPrefs holds the music value under KEY_MUSIC_VOLUME, and the restarted run
                // shows it again in the slider.
                Assert.Equal(0.2f, PlayerPrefs.GetFloat("KEY_MUSIC_VOLUME"), 3);
                string restarted = GameSession.RunProgram(GameSession.CopyOfData(), "tap MainMenuOptionsButton", "screen", "quit");
                Assert.Contains("HorizontalSlider [562,340 300x40] \"0.2\"", restarted);
                Assert.Contains("HorizontalSlider [562,400 300x40] \"0.8\"", restarted);
            }
            finally
            {
                StateManager.MusicVolume = music;
                StateManager.EffectsVolume = effects;
                Tap("OptionBackButton");
            }
        }

        [Fact]
        public void J5_DifficultyStepsThroughTheStagesFromTheDataAndIsRemembered()
        {
            Tap("MainMenuOptionsButton");
            // NORMAL is the expected start; the next button goes to HARD, and a second press wraps
            // round to EASY.
            Assert.Equal(DifficultyStages.IH_DIFF_NORMAL, Difficulty.Chosen.Stage);
            try
            {
                Tap("DifficultyNextButton");
                Assert.Equal(DifficultyStages.IH_DIFF_HARD, Difficulty.Chosen.Stage);
                // HARD carries a high-score factor of 1.33, and its enum value is stored under
                // DIFFICULTY.
                Assert.Equal(1.33f, Difficulty.Chosen.HighScoreFactor);
                Assert.Equal((int)DifficultyStages.IH_DIFF_HARD, PlayerPrefs.GetInt("DIFFICULTY"));
                Assert.True(Shows("Hard"));
                // The absence of a "No XML Found" line in the log shows the stages were read from
                // the data.
                Assert.DoesNotContain("No XML Found", GameSession.Log.ToString());
                string restarted = GameSession.RunProgram(GameSession.CopyOfData(), "tap MainMenuOptionsButton", "screen", "quit");
                Assert.Contains("\"Hard\"", restarted);
                Tap("DifficultyNextButton");
                Assert.Equal(DifficultyStages.IH_DIFF_EASY, Difficulty.Chosen.Stage);
            }
            finally
            {
                // Steps back once, then keeps stepping until NORMAL, so the loop ends at the start
                // stage whichever stage the try reached.
                Tap("DifficultyPreviousButton");
                while (Difficulty.Chosen.Stage != DifficultyStages.IH_DIFF_NORMAL) Tap("DifficultyPreviousButton");
                Tap("OptionBackButton");
            }
        }

        [Fact]
        public void J6_LexiconButtonsShowAnEntrysPictureAndText()
        {
            // Opening the lakota category lists its entry titles; entry 1-2 then opens a detail
            // view with a texture named image, its title and a body text containing the quoted
            // phrase.
            Tap("MainMenuLexiconButton", "LexiconCategory_lakota");
            Assert.Equal(UIState.Lexicon_Submenu, StateManager.ActiveUI);
            Assert.True(Shows("Hunting practice") && Shows("The bison hunt"));
            Tap("LexiconEntry_1-2");
            Assert.Equal(UIState.Lexicon_Detailview, StateManager.ActiveUI);
            Assert.Contains(Engine.GuiDraws, d => d.Kind == "Texture" && d.Texture == "image");
            Assert.True(Shows("The bison hunt"));
            Assert.Contains(Engine.GuiDraws, d => d.Text != null && d.Text.Contains("food, clothing and tools"));
            // Each back button climbs one level: detail to submenu, submenu to lexicon, lexicon to
            // main menu.
            Tap("LexiconDetailBackButton");
            Assert.Equal(UIState.Lexicon_Submenu, StateManager.ActiveUI);
            Tap("LexiconSubmenuBackButton", "LexiconBackButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
        }

        [Fact]
        public void J7_RegisterLogOutLogInAndGuest()
        {
            // A random ten-hex-digit suffix gives each run a new account name, so repeated runs
            // register different names.
            string user = "j7" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Tap("MainMenuNameButton");
            Assert.Equal(UIState.LoginMenu, StateManager.ActiveUI);
            Tap("ToRegistrationButton");
            Assert.Equal(UIState.RegistrationMenu, StateManager.ActiveUI);
            // Registration logs the user in at once: the main menu shows the name and IH_USERNAME
            // holds it.
            GameSession.Run("tap RegisterUsername", "type " + user, "tap RegisterPassword", "type secret", "tap RegisterEmail", "type j7@example.org", "tap RegisterButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            Assert.True(Shows(user));
            Assert.Equal(user, PlayerPrefs.GetString("IH_USERNAME"));

            Tap("MainMenuNameButton", "MainMenuLogOutButton");
            Assert.Equal(UIState.LoginMenu, StateManager.ActiveUI);
            Assert.Null(DatabaseConnector.Instance.Username);
            GameSession.Run("tap LoginUsername", "type " + user, "tap LoginPassword", "type wrong", "tap LoginButton");
            Assert.True(((Panel)UIContext.Instance["LoginFailBox"]).Visible);
            Assert.True(Shows("Name or password incorrect."));
            // The five \b match the length of "wrong", so with each one erasing a character the
            // password field holds secret before the retry.
            GameSession.Run("tap LoginFailOkButton", "tap LoginPassword", "type \\b\\b\\b\\b\\bsecret", "tap LoginButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            Assert.True(DatabaseConnector.Instance.IsVerified);
            Assert.True(Shows(user));

            // Guest login goes straight back to the main menu, where the name button shows "Log
            // in" again instead of a user name.
            Tap("MainMenuNameButton", "MainMenuLogOutButton", "GuestLoginButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            Assert.Equal("Guest", DatabaseConnector.Instance.Username);
            Assert.True(Shows("Log in"));
        }

        [Fact]
        public void J8_ShopBuysGoToTheStoreWhichAnswersUnpaidAndOwnedTiersCanBeSelected()
        {
            // With nothing paid, restoring purchases logs a "Not paid" failure for riding and the
            // upgrade stays unavailable.
            Tap("MainMenuShopButton", "ShopTile_Riding", "RestorePurchasesButton");
            Assert.Contains("purchase failed with error: Not paid: riding", GameSession.Log.ToString());
            Assert.False(StateManager.IsUpgradeAvailable(IAPIdentifier.Riding));
            // Tapping an unbought spear tier leaves the weapon pref at Spear0 (the default covers
            // an unset key) and marks the tile with NotBoughtBorder.
            Tap("ShopWeaponsButton", "WeaponTile_Spear1");
            Assert.Equal("Spear0", PlayerPrefs.GetString("WEAPON_Spear_0_NAME", "Spear0"));
            Assert.Contains(Engine.GuiDraws, d => d.Texture == "NotBoughtBorder");

            // Once the store holds spear1 as owned, a fresh restore makes the Spear1 upgrade
            // available and tapping its tile selects it.
            GoogleIAB.MarkOwned("spear1");
            Tap("WeaponShopBackButton", "RestorePurchasesButton", "ShopWeaponsButton", "WeaponTile_Spear1");
            try
            {
                Assert.True(StateManager.IsUpgradeAvailable(IAPIdentifier.Spear1));
                Assert.Equal("Spear1", PlayerPrefs.GetString("WEAPON_Spear_0_NAME"));
            }
            finally
            {
                // Spear0 is selected again even if a check failed, so the weapon pref is back at
                // Spear0 afterwards.
                Tap("WeaponTile_Spear0", "WeaponShopBackButton", "ShopBackButton");
            }
            Assert.Equal("Spear0", PlayerPrefs.GetString("WEAPON_Spear_0_NAME"));
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
        }

        [Fact]
        public void J9_CodeFieldRunsTheKnownCodesAndRejectsOthers()
        {
            Tap("MainMenuCodeButton");
            GameSession.Run("tap PromotionCode", "type letmein", "tap ValidateCodeButton");
            // An unknown code writes nothing to validationOutput; a null Text counts as empty.
            Assert.Equal("", ((TextBlock)UIContext.Instance["validationOutput"]).Text ?? "");
            // Seven \b clear "letmein". The quality codes set the fog: low turns it off, high
            // turns it on.
            GameSession.Run("tap PromotionCode", "type \\b\\b\\b\\b\\b\\b\\bSetLowQuality", "tap ValidateCodeButton");
            Assert.True(Shows("Set Low!"));
            Assert.False(RenderSettings.fog);
            // Ten \b remove "LowQuality" from "SetLowQuality" and leave "Set", so typing
            // HighQuality completes "SetHighQuality".
            GameSession.Run("tap PromotionCode", "type \\b\\b\\b\\b\\b\\b\\b\\b\\b\\bHighQuality", "tap ValidateCodeButton");
            Assert.True(Shows("Set High!"));
            Assert.True(RenderSettings.fog);
            Tap("CodeBackButton");

            // The code runs in a separate program on a copy of the data. The expected reply must
            // appear in its output, and the part of the output from the last "Story" on must hold
            // no alpha= entry.
            string freed = GameSession.RunProgram(GameSession.CopyOfData(), "tap MainMenuCodeButton", "tap PromotionCode", "type sesamoeffnedich",
                "tap ValidateCodeButton", "screen", "tap CodeBackButton", "tap MainMenuPlayButton", "tap ModeStoryButton", "screen", "quit");
            Assert.Contains("\"Tritt ein!\"", freed);
            Assert.DoesNotContain("alpha=", freed.Substring(freed.LastIndexOf("\"Story\"")));
        }

        [Fact]
        public void J10_RankingShowsTheServersOrTheCachedScoresAndTheLeaderboard()
        {
            // In the running session the overall ranking shows its column heads, and the
            // leaderboard path leads back to the main menu.
            Tap("MainMenuRankingButton", "OverallRankingButton");
            Assert.Equal(UIState.Ranking_Main, StateManager.ActiveUI);
            Assert.True(Shows("Rank") && Shows("Points"));
            Tap("RankingBackButton", "LeaderboardButton", "RankingSelectionBackButton");
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);

            // A copy of the data gets a save file holding one cached overall entry; in a run with
            // HIGHSCORE_DB_PORT set to 1, the ranking screen must show that cached name and score.
            string offline = GameSession.CopyOfData();
            var data = new Data();
            data.CachedHighscore[(int)LevelID.AllLevels] = new[] { new HighscoreUser().SetUser("CachedHunter", 4242, 1) };
            new LoadSaveProtoBuff(Path.Combine(offline, "MyNewPlayerData.byte")).Serialize(data);
            string shown = GameSession.RunProgram(offline, new Dictionary<string, string> { { "HIGHSCORE_DB_PORT", "1" } },
                "tap MainMenuRankingButton", "tap OverallRankingButton", "screen", "quit");
            Assert.Contains("\"CachedHunter\"", shown);
            Assert.Contains("\"4242\"", shown);

            // A Level_05 mission is on no other level's board; a first online visit caches the overall board for offline.
            string name = "j10" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var db = new DatabaseConnector("127.0.0.1");
            Assert.True(db.Register(name, "hash", name + "@example.org"));
            db.InsertMissionData(LevelID.Level_05, DifficultyStages.IH_DIFF_NORMAL, new LevelStatesWrapper { Points = 777 }, MissionState.Won, 90);
            // Asking for the users around 776 points on Level_03 must not return the new name.
            Assert.DoesNotContain(db.GetSurroundingUser(new HighscoreUser().SetUser("me", 776), LevelID.Level_03, PointType.Overall, 2), u => u != null && u.Name == name);
            // A fresh temp folder starts with no cached data. After the first run, a second run
            // with HIGHSCORE_DB_PORT set to 1 must show the current overall leader.
            string visited = Path.Combine(Path.GetTempPath(), "evolution-tests-" + Guid.NewGuid().ToString("N"));
            GameSession.RunProgram(visited, "wait 215", "quit");
            shown = GameSession.RunProgram(visited, new Dictionary<string, string> { { "HIGHSCORE_DB_PORT", "1" } }, "tap MainMenuRankingButton", "tap OverallRankingButton", "screen", "quit");
            Assert.Contains("\"" + db.GetTopHighscoreUsers(10, LevelID.AllLevels)[0].Name + "\"", shown);
        }
    
        [Fact]
        public void LevelOneIsAlwaysOpenAndASucceededLevelStaysOpen()
        {
            try
            {
                // On a new store, level one and challenge one read as succeeded, and level 18 does
                // not.
                var states = new SavedLevelSucceededStates();
                Assert.True(states["IH_LEVEL_01"]);
                Assert.False(states["ih_level_18"]);
                Assert.True(states["IH_CHALLENGE_01"]);
                // Setting level 18 to true and then false leaves it true, so writing false does
                // not undo a success; a new instance reads the value back from PlayerPrefs.
                states["IH_LEVEL_18"] = true;
                states["IH_LEVEL_18"] = false;
                Assert.True(states["IH_LEVEL_18"]);
                Assert.True(new SavedLevelSucceededStates()["IH_LEVEL_18"]);
            }
            finally
            {
                // The stored key is removed so level 18 is not succeeded again before the menu
                // check and for later runs.
                PlayerPrefs.DeleteKey("IH_LEVEL_SUCCEEDED_IH_LEVEL_18");
            }
            GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton");
            try
            {
                // The level menu must draw the button at 112,170 fully opaque and the one at
                // 392,170 translucent; tapping Level_02 leaves the level menu open.
                Assert.Contains(Engine.GuiDraws, d => d.Kind == "Button" && d.Rect.position == new Vector2(112, 170) && d.Color.a == 1f);
                Assert.Contains(Engine.GuiDraws, d => d.Kind == "Button" && d.Rect.position == new Vector2(392, 170) && d.Color.a < 1f);
                GameSession.Run("tap LevelButton_Level_02");
                Assert.Equal(UIState.LevelMenu, StateManager.ActiveUI);
            }
            finally
            {
                GameSession.Run("tap LevelMenuBackButton", "tap ModeBackButton");
            }
        }
    }
}
