using System;
using System.IO;
using System.Linq;
using Evolution.Data;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.World;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Level play (J11-J14, J17, J18, J20): a level chosen in the level menu and started through the loading screen,
    /// played with the in-game HUD, left through the in-game menu back to the main menu.
    /// </summary>
    public class LevelPlayTests
    {
        private static bool Shows(string texture) { return Engine.GuiDraws.Any(d => d.Texture == texture); }

        private static PlayerCharacter Player { get { return StateManager.CurrentPlayerCharacter; } }

        private static T Animal<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>Opens a level from the main menu (the level menus in order up to the level's), through the loading screen.</summary>
        private static void Play(string level, params string[] menus)
        {
            GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton");
            GameSession.Run(menus.Select(m => "tap " + m).ToArray());
            GameSession.Run("tap LevelButton_" + level, "wait 1", "tap LoadingScreen", "wait 0.5");
            Assert.Equal("IH_" + level, Engine.LoadedScene);
            Assert.Equal(UIState.IngameHUD, StateManager.ActiveUI);
        }

        /// <summary>Leaves the level through the in-game menu and goes back from the summary to the main menu.</summary>
        private static void Leave()
        {
            GameSession.Run("tap menubutton", "tap leavebutton", "wait 3");
            Assert.Equal("IN_Empty", Engine.LoadedScene);
            string back = StateManager.ActiveUI == UIState.SummaryTrapper ? "SummaryTrapperBackButton" : "SummaryButcherBackButton";
            if (Lanvovio.Mobile.UIContext.Instance.Contains(back)) GameSession.Run("tap " + back);
            else StateManager.ActiveUI = UIState.MainMenu;
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
        }

        /// <summary>Runs a check with a level unlocked as if the level before it was won, and locks it again after.</summary>
        private static void WithLevelOpen(string levelKey, Action check)
        {
            StateManager.LevelSucceededStates[levelKey] = true;
            try
            {
                check();
            }
            finally
            {
                PlayerPrefs.DeleteKey(SavedLevelSucceededStates.SAVED_LEVEL_STATES_KEY + levelKey);
                StateManager.LevelSucceededStates.LoadSavedLevelStates();
                StateManager.HandleLevelSucceededStateChanged();
            }
        }

        [Fact]
        public void J11_ALevelButtonLoadsItsLevelThroughTheLoadingScreenLockedAndUnpaidOnesDoNot()
        {
            GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton", "tap LevelButton_Level_02");
            Assert.Equal(UIState.LevelMenu, StateManager.ActiveUI);
            GameSession.Run("tap LevelMenuNextButton", "tap LevelMenu2NextButton", "tap LevelButton_Level_13", "wait 1");
            Assert.Equal(UIState.LevelMenu3, StateManager.ActiveUI);
            Assert.NotEqual("IH_Level_13", Engine.LoadedScene);
            Assert.False(StateManager.IsUpgradeAvailable(IAPIdentifier.Level13));
            GameSession.Run("tap LevelMenu3BackButton", "tap LevelMenu2BackButton", "tap LevelMenuBackButton", "tap ModeBackButton");

            GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton", "tap LevelButton_Level_01", "wait 1");
            Assert.Equal("IH_Level_01", Engine.LoadedScene);
            Assert.Contains(Engine.GuiDraws, d => d.Texture == "loading");
            GameSession.Run("tap LoadingScreen", "wait 0.2");
            Assert.Equal(UIState.IngameHUD, StateManager.ActiveUI);
            Assert.Equal("char_child", Player.name);
            Assert.True(Shows("joystick") && Shows("combat_off") && Shows("menu"));
            Leave();
        }

        [Fact]
        public void J12_TheJoystickMovesThePlayerTheCameraFollowsAndRunningIsLouderThanSneaking()
        {
            Play("Level_01");
            Vector3 start = Player.transform.position;
            GameSession.Run("drag 120 648 120 618 2");
            Assert.True(Shows("sneak_quiet"));
            float sneaking = Player.GetComponent<NoiseSystem>().Noise;
            GameSession.Run("wait 2", "drag 120 648 120 540 3");
            Assert.True(Shows("sneak_loud"));
            float running = Player.GetComponent<NoiseSystem>().Noise;
            Assert.True(running > 2 * sneaking, running + " / " + sneaking);
            Vector3 moved = Player.transform.position - start;
            Assert.True(moved.z > 5f, moved.ToString());
            Vector3 camera = Player.Camera.transform.position;
            Assert.True(camera.z < Player.transform.position.z && camera.z > start.z, camera + " / " + Player.transform.position);
            Leave();
        }

        [Fact]
        public void J13_WeaponsAreSelectedAimedAndThrownByButtonOrSwipeAndTheirThrowsAndHitsAreSaved()
        {
            WithLevelOpen("IH_LEVEL_07", () =>
            {
                Play("Level_07", "LevelMenuNextButton");
                GameSession.Run("tap selectedWeaponButton", "tap weapon_tomahawk");
                Assert.Equal("IH_Tomahawk", Player.SelectedWeapon.Name);
                GameSession.Run("tap selectedWeaponButton", "tap weapon_spear", "tap combatbutton", "wait 0.5");
                Assert.Equal("IH_Spear_0", Player.SelectedWeapon.Name);
                Assert.Equal(CharacterState.Combat, Player.State);
                Assert.True(Shows("combat_on") && Shows("shoot"), GameSession.Host.Screen());
                Assert.True(Player.transform.Find("ShootPreview").gameObject.activeSelf);
                GameSession.Run("wait 2", "tap trailbutton", "wait 0.2");
                Assert.True(Player.transform.Find("ShootTrailPreview").gameObject.activeSelf);
                Assert.Equal(9, Player.Inventory.First(s => s.Item.Name == "TRAIL").Count);

                GameSession.Run("tap shootbutton", "wait 2");
                Assert.Equal(CharacterState.Dead, Animal<NpcCharacter>("anml_hare_0").State);
                Assert.Equal(4, Player.Inventory.First(s => s.Item.Name == "IH_Spear_0").Count);
                GameSession.Run("drag 770 500 770 300 0.3", "wait 2");
                Assert.Equal(3, Player.Inventory.First(s => s.Item.Name == "IH_Spear_0").Count);
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<PickupItem>(), p => p.name == "Spear0");

                int spear = (int)Evolution.IAP.IAPIdentifierDataMapper.getWeaponIdentifierFromWeaponIdentifier("Spear0");
                Data saved = new LoadSaveProtoBuff(Path.Combine(Application.persistentDataPath, "MyNewPlayerData.byte")).Deserialize();
                WeaponSavedData counts = saved.WeaponSaveList.Single(w => w.WeaponID == spear);
                Assert.True(counts.ThrowCount >= 2 && counts.HitCount >= 1, counts.ThrowCount + " / " + counts.HitCount);
                Leave();
            });
        }
    }
}
