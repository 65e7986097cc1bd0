using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Level play (issue 8): choosing and loading a level, the player, weapons, animals, spirit guide, horse, in-game menu.</summary>
    public class LevelPlayTests
    {
        /// <summary>Leaves the level and goes back to the main menu.</summary>
        private static void LeaveToMainMenu()
        {
            StateManager.LeaveLevel(false, false);
            GameSession.Run("wait 2");
            StateManager.ActiveUI = UIState.MainMenu;
            GameSession.Run("wait 0.1");
        }

        [Fact]
        public void J11_ALevelLoadsWithThePlayerInIt()
        {
            StateManager.LoadLevel(Level.Level_01, true);
            GameSession.Run("wait 1");
            Assert.Equal("IH_Level_01", Engine.LoadedScene);
            Assert.NotNull(StateManager.CurrentPlayerCharacter);
            Assert.Equal(UIType.Game, StateManager.UIType);
            LeaveToMainMenu();
            Assert.Equal("IN_Empty", Engine.LoadedScene);
        }
    }
}
