using System.Linq;
using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void J1_StartShowsTheMainMenuInTheSystemLanguage()
        {
            Assert.True(Evolution.IndianHunter.Preloader.Preloader.Completed);
            Assert.Contains("Main Level Loaded", GameSession.Log.ToString());
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
            Assert.Equal(SystemLanguage.English, StateManager.Language);
            GameSession.Run("wait 0.1");
            Assert.Contains(Engine.GuiDraws, d => d.Text == "Play");
        }
    }
}
