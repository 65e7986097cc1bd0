/*
 * Checks game state types: conversions between Level, LevelID, its int value and scene names;
 * LevelStates point totals, difficulty scaling and feathers; Highscores keeping the best score per
 * level in PlayerPrefs; and weapon stats parsed from the data under a culture with a decimal
 * comma. Tests that set the difficulty key or the current culture undo it in finally.
 */
using System.Collections.Generic;
using System.Globalization;
using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI.Utilities;
using Evolution.IndianHunter.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StateTests
    {
        [Fact]
        public void LevelsFollowTheLevelIdsAndConvertToSceneNames()
        {
            // Every index below Level.Count converts from LevelID to Level and back to the same
            // int, and the last index is Challenge_03; AllLevels has no Level and converts to
            // null.
            for (int i = 0; i < Level.Count; i++)
                Assert.Equal(i, (int)(Level)(LevelID)i);
            Assert.Equal(LevelID.Challenge_03, (LevelID)(Level)(LevelID)(Level.Count - 1));
            Assert.Null((Level)LevelID.AllLevels);

            // As a string, a Level gives its scene name. Parsing accepts other casing and returns
            // the same instance, and it accepts challenge names without the IH_ prefix; an unknown
            // scene such as IN_Main gives null.
            Assert.Equal("IH_Level_02", (string)Level.Level_02);
            Assert.Same(Level.Level_02, (Level)"IH_LEVEL_02");
            Assert.Same(Level.Challenge_01, (Level)"Challenge_01");
            Assert.Null((Level)"IN_Main");
        }

        [Fact]
        public void PointsAddUpPerCategoryScaledByDifficultyAndGiveFeathers()
        {
            PlayerPrefs.DeleteKey("DIFFICULTY");
            // The feather limits are set every 100 points; the settings object is disposed in
            // finally.
            var settings = new LevelSettings("st_settings") { OneFeatherLimit = 100, TwoFeatherLimit = 200, ThreeFeatherLimit = 300, FourFeatherLimit = 400, FiveFeatherLimit = 500, Level = LevelID.Level_17 };
            var states = new LevelStates();
            var earned = new List<int>();
            states.PointsEarned += earned.Add;
            try
            {
                // Each change to a category raises PointsEarned with its delta (300, 50, -100),
                // and adding 0 raises nothing. The total, 300 + 50 - 100 = 250, reaches the 200
                // limit, so two feathers.
                states.Reset(Level.Level_17);
                states.HuntPoints += 300;
                states.TrackPoints += 50;
                states.HuntPoints -= 100;
                states.FeatherPoints += 0;
                Assert.Equal(new[] { 300, 50, -100 }, earned);
                Assert.Equal(250, states.Points);
                Assert.Equal(2, states.Feathers);

                // Points are read through the stored difficulty: with EASY, 250 becomes 165, a
                // factor of 0.66. That is under 200, so one feather.
                PlayerPrefs.SetInt("DIFFICULTY", (int)DifficultyStages.IH_DIFF_EASY);
                Assert.Equal(165, states.Points);
                Assert.Equal(1, states.Feathers);

                // Reset to another level clears the points and the failed flag.
                states.Failed = true;
                states.Reset(Level.Level_18);
                Assert.Same(Level.Level_18, states.Level);
                Assert.Equal(0, states.Points);
                Assert.False(states.Failed);
            }
            finally
            {
                PlayerPrefs.DeleteKey("DIFFICULTY");
                settings.Dispose();
            }
        }

        [Fact]
        public void HighscoresKeepTheBestScorePerLevelAndSumThem()
        {
            var scores = new Highscores();
            // A lower score for the same level does not replace 500, and the stored key uses the
            // level's scene name. An unset level reads 0, and the overall score sums the best per
            // level: 500 + 120 = 620.
            scores[Level.Level_16] = 500;
            scores[Level.Level_16] = 300;
            scores[Level.Challenge_02] = 120;

            Assert.Equal(500, scores[Level.Level_16]);
            Assert.Equal(500, PlayerPrefs.GetInt("IH_SCORE_IH_Level_16"));
            Assert.Equal(0, scores[Level.Level_15]);
            Assert.Equal(620, scores.OverallScore);
        }

        [Fact]
        public void WeaponStatsReadTheDataAlikeOnADeviceWithADecimalComma()
        {
            // de-DE writes decimals with a comma; the stats must still read as 1.4 and 16.5, and
            // the old culture is put back in finally.
            CultureInfo before = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                WeaponStats stats = StateManager.GetWeaponStatsFromXML(IH_ItemType.WEAPON_Spear_0, "Spear1");
                Assert.Equal(1.4f, stats.damage, 3);
                Assert.Equal(16.5f, stats.distance, 3);
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }
    }
}
