/*
 * Plays levels of the running game by typing commands into the shared session: taps on named
 * buttons, joystick drags, waits and keys. Results are read from StateManager, the scene's
 * objects, the engine's GUI draws and sound log, and the save file. Play is the frame for most
 * tests. It navigates from the main menu into a level, seeds the random draws, runs the checks,
 * and always leaves through the in-game menu back to the main menu, so the next test finds the
 * screen it expects. WithLevelOpen unlocks a level only in memory and reloads the saved state
 * afterwards. Two tests check the behaviour tree's Selector and Sequence on fixed-answer nodes
 * without any level.
 */
using System;
using System.IO;
using System.Linq;
using Evolution.Data;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.NPC.AI.BehaviourTree;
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
        /// <summary>
        /// Levels on the first level page need no extra menu taps.
        /// </summary>
        private static readonly string[] NoMenus = new string[0];

        /// <summary>
        /// True if any recorded GUI draw used the texture.
        /// </summary>
        private static bool Shows(string texture) { return Engine.GuiDraws.Any(d => d.Texture == texture); }

        private static PlayerCharacter Player { get { return StateManager.CurrentPlayerCharacter; } }

        /// <summary>
        /// Finds the object by name and returns the component; an object missing from the scene
        /// ends in a NullReferenceException.
        /// </summary>
        private static T Animal<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>Whether each animal gets more than 2 m from where it stood, within the given seconds (they idle a while at times).</summary>
        private static bool EachMoves(int seconds, params (string name, Vector3 from)[] animals)
        {
            bool[] moved = new bool[animals.Length];
            // Checks every animal, then waits a second, and stops once all have moved. With 20
            // seconds that is at most 21 checks. Flags are OR-ed, so an animal that wandered back
            // still counts as moved.
            for (int s = 0; s <= seconds && moved.Contains(false); s++, GameSession.Run("wait 1"))
                for (int i = 0; i < animals.Length; i++)
                    moved[i] |= Vector3.Distance(animals[i].from, Animal<Transform>(animals[i].name).position) > 2f;
            return !moved.Contains(false);
        }

        /// <summary>
        /// Opens a level from the main menu (through the level menus named, up to the level's), through the loading
        /// screen, plays it, and leaves it through the in-game menu back to the main menu, also when the play fails.
        /// </summary>
        private static void Play(string level, string[] menus, Action play)
        {
            GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton");
            // Walks through the level pages that lie before the level's own page.
            GameSession.Run(menus.Select(m => "tap " + m).ToArray());
            // The level's chance draws start alike whichever tests ran before.
            UnityEngine.Random.seed = 0;
            // Waits for the loading screen, taps it to go on, and lets the level start.
            GameSession.Run("tap LevelButton_" + level, "wait 1", "tap LoadingScreen", "wait 0.5");
            try
            {
                // Scene names carry the IH_ prefix before the level name.
                Assert.Equal("IH_" + level, Engine.LoadedScene);
                Assert.Equal(UIState.IngameHUD, StateManager.ActiveUI);
                play();
            }
            finally
            {
                // The in-game menu is opened only if a check did not leave it open already.
                if (StateManager.UIType != UIType.IngameMenu) GameSession.Run("tap menubutton");
                GameSession.Run("tap leavebutton", "wait 3");
                // Leaving goes through a summary screen. If its back button is not there, the UI
                // is set to the main menu directly so later tests are not stranded.
                string back = StateManager.ActiveUI == UIState.SummaryTrapper ? "SummaryTrapperBackButton" : "SummaryButcherBackButton";
                if (Lanvovio.Mobile.UIContext.Instance.Contains(back)) GameSession.Run("tap " + back);
                else StateManager.ActiveUI = UIState.MainMenu;
            }
            // These run only when play returned normally; after a failure, the finally block
            // cleans up and the original exception propagates.
            Assert.Equal("IN_Empty", Engine.LoadedScene);
            Assert.Equal(UIState.MainMenu, StateManager.ActiveUI);
        }

        /// <summary>Runs a check with a level unlocked as if the level before it was won, and locks it again after.</summary>
        private static void WithLevelOpen(string levelKey, Action check)
        {
            // The success flag is set only in memory. The finally block deletes the saved key,
            // reloads from saves and runs the change handler, so the state reverts to what is
            // stored.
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
            // Level_02 is still locked, so the tap keeps the level menu open.
            GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton", "tap LevelButton_Level_02");
            Assert.Equal(UIState.LevelMenu, StateManager.ActiveUI);
            // Level_13 is unpaid: the menu stays, its scene does not load, and no upgrade is
            // offered.
            GameSession.Run("tap LevelMenuNextButton", "tap LevelMenu2NextButton", "tap LevelButton_Level_13", "wait 1");
            Assert.Equal(UIState.LevelMenu3, StateManager.ActiveUI);
            Assert.NotEqual("IH_Level_13", Engine.LoadedScene);
            Assert.False(StateManager.IsUpgradeAvailable(IAPIdentifier.Level13));
            // Backs out to the main menu so the unlocked check starts from there.
            GameSession.Run("tap LevelMenu3BackButton", "tap LevelMenu2BackButton", "tap LevelMenuBackButton", "tap ModeBackButton");
            WithLevelOpen("IH_LEVEL_02", () =>
            {
                GameSession.Run("tap MainMenuPlayButton", "tap ModeStoryButton");
                // The draw is read before backing out but asserted after, so a failing assert does
                // not leave the menus open.
                bool drawnEnabled = Engine.GuiDraws.Any(d => d.Kind == "Button" && d.Rect.position == new Vector2(392, 170) && d.Color.a == 1f);
                GameSession.Run("tap LevelMenuBackButton", "tap ModeBackButton");
                Assert.True(drawnEnabled);
            });
            // Tapping an unpaid challenge level only logs the message; the taps after it back out
            // again.
            Assert.Contains("Not paid: challengemap3", GameSession.Run("tap MainMenuPlayButton", "tap ModeChallengeButton", "tap LevelButton_Challenge_03", "tap ChallengeMenuBackButton", "tap ModeBackButton"));

            Play("Level_01", NoMenus, () =>
            {
                Assert.Equal("char_child", Player.name);
                Assert.True(Shows("joystick") && Shows("combat_off") && Shows("menu"));
            });

            // A level without contents of its own (the plain level) loads too ("Next" after Level_01: J21).
            Play("Challenge_02", new[] { "LevelMenuBackButton", "ModeChallengeButton" }, () => { });
        }

        [Fact]
        public void J12_TheJoystickMovesThePlayerTheCameraFollowsAndRunningIsLouderThanSneaking()
        {
            Play("Level_01", NoMenus, () =>
            {
                Vector3 start = Player.transform.position;
                // A short upward drag from the joystick's spot sneaks. The longer drag after it
                // runs and must make more than twice the noise.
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
                // The camera stays behind the player but has moved past the start, which means it
                // follows.
                Assert.True(camera.z < Player.transform.position.z && camera.z > start.z, camera + " / " + Player.transform.position);
            });
            // In Level_03 the player walks searching.
            WithLevelOpen("IH_LEVEL_03", () => Play("Level_03", NoMenus, () =>
            {
                bool searching = false;
                // Records SearchWalk at any state change, because it may play only briefly.
                Player.MovementStateChanged += (character, state) => searching |= Player.animation.IsPlaying("SearchWalk");
                GameSession.Run("drag 120 648 120 570 1");
                Assert.True(searching);
            }));
        }

        [Fact]
        public void J13_WeaponsAreSelectedAimedAndThrownByButtonOrSwipeAndTheirThrowsAndHitsAreSaved()
        {
            WithLevelOpen("IH_LEVEL_07", () => Play("Level_07", new[] { "LevelMenuNextButton" }, () =>
            {
                GameSession.Run("tap selectedWeaponButton", "tap weapon_tomahawk");
                Assert.Equal("IH_Tomahawk", Player.SelectedWeapon.Name);
                GameSession.Run("tap selectedWeaponButton", "tap weapon_spear", "tap combatbutton", "wait 0.5");
                Assert.Equal("IH_Spear_0", Player.SelectedWeapon.Name);
                Assert.Equal(CharacterState.Combat, Player.State);
                Assert.True(Shows("combat_on") && Shows("shoot"));
                Assert.True(Player.transform.Find("ShootPreview").gameObject.activeSelf);
                // After the trail tap, the trail preview shows and 9 TRAIL items remain.
                GameSession.Run("wait 2", "tap trailbutton", "wait 0.2");
                Assert.True(Player.transform.Find("ShootTrailPreview").gameObject.activeSelf);
                Assert.Equal(9, Player.Inventory.First(s => s.Item.Name == "TRAIL").Count);

                // The button throw kills hare_0 and leaves 4 spears. The swipe throws one more, 3
                // are left, and the spear lies in the level as a pickup named Spear0.
                GameSession.Run("tap shootbutton", "wait 2");
                Assert.Equal(CharacterState.Dead, Animal<NpcCharacter>("anml_hare_0").State);
                Assert.Equal(4, Player.Inventory.First(s => s.Item.Name == "IH_Spear_0").Count);
                GameSession.Run("drag 770 500 770 300 0.3", "wait 2");
                Assert.Equal(3, Player.Inventory.First(s => s.Item.Name == "IH_Spear_0").Count);
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<PickupItem>(), p => p.name == "Spear0");

                // Reads the save file from disk, so the throw and hit counts must already have
                // been written during play.
                int spear = (int)Evolution.IAP.IAPIdentifierDataMapper.getWeaponIdentifierFromWeaponIdentifier("Spear0");
                Data saved = new LoadSaveProtoBuff(Path.Combine(Application.persistentDataPath, "MyNewPlayerData.byte")).Deserialize();
                WeaponSavedData counts = saved.WeaponSaveList.Single(w => w.WeaponID == spear);
                Assert.True(counts.ThrowCount >= 2 && counts.HitCount >= 1, counts.ThrowCount + " / " + counts.HitCount);

                // Thrown high back over the level's border: the camera follows the spear, then, still in its flight, leaves it.
                Player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                Player.LeanForwardAngle = 45f;
                CameraController camera = Player.Camera.GetComponent<CameraController>();
                GameSession.Run("wait 1", "tap shootbutton", "wait 1");
                Assert.True(camera.IsCameraFollowWeapon());
                GameSession.Run("wait 1.4");
                Assert.True(UnityEngine.Object.FindObjectOfType<WeaponBase>().transform.position.z < -18f && !camera.IsCameraFollowWeapon());
            }));

            // Level_01's target board: after the walk its practice runs, and a hit on it counts (hunt points).
            Play("Level_01", NoMenus, () =>
            {
                // Three drags finish the walking goal before combat, which starts the target
                // practice. The aim is one unit below the target's origin.
                GameSession.Run("drag 120 648 120 570 1", "drag 120 648 120 570 1", "drag 120 648 120 570 1", "wait 0.5", "tap combatbutton", "wait 2");
                Player.transform.LookAt(GameObject.Find("IH_LEVEL_01_TARGET").transform.position - Vector3.up);
                string log = GameSession.Run("tap shootbutton", "wait 3");
                // The failure message carries the log, the position, the weapon and the wind, to
                // show why the throw missed.
                Assert.True(StateManager.LevelStates.HuntPoints > 0, log + Player.transform.position + Player.SelectedWeapon.Name + WindObject.GetWindStrength());
            });
        }

        [Fact]
        public void J14_AnimalsSenseFleeOrAttackAndAHitAnimalDiesForPointsAndVultures()
        {
            WithLevelOpen("IH_LEVEL_07", () => Play("Level_07", new[] { "LevelMenuNextButton" }, () =>
            {
                int wounds = 0;
                Player.PlayerHit += () => wounds++;
                // Start positions are kept to check later that these animals moved.
                Vector3 coyote = Animal<Transform>("anml_coyote").position, beaver = Animal<Transform>("anml_beaver").position;
                Vector3 bird = UnityEngine.Object.FindObjectOfType<Evolution.IndianHunter.AI.BirdAI>().Bird.transform.position;
                GameSession.Run("tap combatbutton", "wait 2", "tap shootbutton", "wait 3", "tap combatbutton");
                Assert.Equal(CharacterState.Dead, Animal<NpcCharacter>("anml_hare_0").State);
                Assert.Equal(0, Animal<AnimalExtension>("anml_hare_0").Lifepoints);
                // A kill on default difficulty gives 200 points; the easy test below expects 100
                // for the same shot.
                Assert.Equal(200, StateManager.LevelStates.HuntPoints);

                // Running (on the spot, against the carcass) is heard: the hares flee, the cougar comes and attacks.
                Vector3 hare = Animal<Transform>("anml_hare_2").position;
                // Running hard in place is heard: hare_2 must move more than 5 m, the player is
                // wounded, vultures appear and the bird moves.
                GameSession.Run("drag 120 648 120 560 8", "wait 6");
                Assert.True(Vector3.Distance(hare, Animal<Transform>("anml_hare_2").position) > 5f);
                Assert.True(wounds > 0);
                Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<VultureBehaviour>());
                Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Evolution.IndianHunter.AI.FishAI>());
                Assert.NotEqual(bird, UnityEngine.Object.FindObjectOfType<Evolution.IndianHunter.AI.BirdAI>().Bird.transform.position);

                // The coyote and the beaver wander their waypoints; fish that swim into the stream's turn follow it to its end and leave.
                var fish = UnityEngine.Object.FindObjectsOfType<Evolution.IndianHunter.AI.FishAI>();
                // Some fish must be destroyed by now. `!f` is true for a destroyed component,
                // because Unity's equality treats destroyed objects as null.
                GameSession.Run("wait 30");
                Assert.True(EachMoves(20, ("anml_coyote", coyote), ("anml_beaver", beaver)));
                Assert.Contains(fish, f => !f);
            }));

            // The wapiti herd walks with its steps and its herd sound, a carcass calls the vultures, the womblee walks and idles.
            WithLevelOpen("IH_LEVEL_09", () => Play("Level_09", new[] { "LevelMenuNextButton" }, () =>
            {
                // Vultures are expected right at the start of this level.
                Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<VultureBehaviour>());
                Vector3 wapiti = Animal<Transform>("anml_wapiti_1").position, womblee = Animal<Transform>("anml_womblee").position;
                GameSession.Run("wait 10");
                Assert.True(EachMoves(20, ("anml_wapiti_1", wapiti), ("anml_womblee", womblee)));
                Assert.Contains("wapiti_step (on anml_wapiti_0)", Engine.SoundLog);
                Assert.Contains("wapiti_step (on anml_wapiti_1)", Engine.SoundLog);
                Assert.Contains("wapiti_herd_walk (on WapitiHerdSound)", Engine.SoundLog);
                bool idles = false;
                // Polls up to 20 times, 0.3 s apart, because idling happens only at times.
                for (int i = 0; i < 20 && !idles; i++, GameSession.Run("wait 0.3"))
                    idles = new[] { "IdleA", "IdleB", "IdleC" }.Any(Animal<Animation>("anml_womblee").IsPlaying);
                Assert.True(idles);
            }));

            // Walking up to the rattlesnake: it rattles and bites; the prairie dogs and the badger run about their waypoints.
            WithLevelOpen("IH_LEVEL_10", () => Play("Level_10", new[] { "LevelMenuNextButton" }, () =>
            {
                Vector3 dog = Animal<Transform>("anml_prairiedog_0").position, badger = Animal<Transform>("anml_badger").position;
                // Walking toward the snake should trigger both the rattle and the bite sounds.
                GameSession.Run("drag 120 648 120 560 4", "wait 6");
                Assert.Contains("snake_rattle (on anml_rattlesnake)", Engine.SoundLog);
                Assert.Contains("snake_bite (on anml_rattlesnake)", Engine.SoundLog);
                Assert.True(EachMoves(20, ("anml_prairiedog_0", dog), ("anml_badger", badger)));
            }));
        }

        [Fact]
        public void J17_TheSpiritGuideRunsToTheActiveGoalsPlaceThenCoolsDown()
        {
            Play("Level_01", NoMenus, () =>
            {
                // The first goal (walking) done, the next one (the stone) has a place.
                GameSession.Run("drag 120 648 120 570 3", "wait 0.5");
                // The spirit is parked far below the level while inactive. A tap brings it within
                // 3 m of the player, and after 3 s it is parked again with the button inactive.
                Transform spirit = GameObject.Find("SpiritAnimal(Clone)").transform;
                Assert.True(spirit.position.y < -1000f);
                GameSession.Run("tap spiritbutton", "wait 0.1");
                Assert.True(Vector3.Distance(spirit.position, Player.transform.position) < 3f, spirit.position.ToString());
                GameSession.Run("wait 3");
                Assert.True(spirit.position.y < -1000f);
                var button = (Evolution.IndianHunter.GUI.Controls.ProgressButton)Lanvovio.Mobile.UIContext.Instance["spiritbutton"];
                Assert.False(button.Active);
                // A tap on the inactive button is answered with its inactive sound.
                Assert.Contains("Playing Inactive Sound", GameSession.Run("tap spiritbutton"));
            });
        }

        [Fact]
        public void J18_WithTheRidingUpgradeThePlayerMountsRidesAndLeavesTheHorse()
        {
            WithLevelOpen("IH_LEVEL_06", () => Play("Level_06", NoMenus, () =>
            {
                GameSession.Run("drag 120 648 120 560 3", "wait 1");
                // Without the upgrade, no mount button is drawn.
                Assert.False(Shows("mount"));
                try
                {
                    // The test's own mark of the riding upgrade as bought (what a purchase records).
                    PlayerPrefs.SetInt("IH_PFI_DONE_Riding", 1);
                    // The level is restarted so that the upgrade mark set above is taken into
                    // account.
                    GameSession.Run("tap menubutton", "tap restartbutton", "wait 1", "tap LoadingScreen", "wait 0.5");
                    GameSession.Run("drag 120 648 120 560 3", "wait 1");
                    Assert.True(Shows("mount"));
                    GameObject horse = GameObject.Find("anml_mustang");
                    GameSession.Run("tap mountbutton", "wait 3");
                    Assert.True(Player.IsRiding);
                    // While riding, the horse is parented to the player. Dismounting unparents it
                    // and enables its NPC again.
                    Assert.Equal(Player.transform, horse.transform.parent);
                    Vector3 start = horse.transform.position;
                    GameSession.Run("drag 120 648 120 560 4");
                    Assert.True(Vector3.Distance(start, horse.transform.position) > 5f);
                    GameSession.Run("tap mountbutton", "wait 3");
                    Assert.False(Player.IsRiding);
                    Assert.Null(horse.transform.parent);
                    Assert.True(horse.GetComponent<NpcCharacter>().enabled);
                }
                finally
                {
                    // The mark is removed even when an assert fails, so other tests run without
                    // the upgrade.
                    PlayerPrefs.DeleteKey("IH_PFI_DONE_Riding");
                }
            }));
        }

        [Fact]
        public void AHitTakesLifeByItsZoneAndGivesPointsOnlyForTheLifeLostAndLifeFollowsTheDifficulty()
        {
            // On easy, the hare has 2 life and the kill gives 100 points instead of 200, so points
            // follow the life lost. The key is deleted in the finally block.
            PlayerPrefs.SetInt("DIFFICULTY", (int)DifficultyStages.IH_DIFF_EASY);
            try
            {
                WithLevelOpen("IH_LEVEL_07", () => Play("Level_07", new[] { "LevelMenuNextButton" }, () =>
                {
                    Assert.Equal(2, Animal<AnimalExtension>("anml_hare_0").Lifepoints);
                    Assert.Equal(6, Animal<AnimalExtension>("anml_cougar").Lifepoints);
                    GameSession.Run("tap combatbutton", "wait 2", "tap shootbutton", "wait 3");
                    Assert.Equal(CharacterState.Dead, Animal<NpcCharacter>("anml_hare_0").State);
                    Assert.Equal(100, StateManager.LevelStates.HuntPoints);
                }));
            }
            finally
            {
                PlayerPrefs.DeleteKey("DIFFICULTY");
            }
        }

        /// <summary>A node that answers a fixed state and counts its runs.</summary>
        private class Answer : Node
        {
            /// <summary>
            /// Runs counts Execute calls and Stops counts Stop calls; the tests read them to see
            /// which children were visited.
            /// </summary>
            public int Runs, Stops;
            public Answer(NodeState state) { State = state; }
            public override NodeState Execute() { Runs++; return State; }
            public override void Stop() { Stops++; }
        }

        [Fact]
        public void ASelectorTakesTheFirstChildThatDoesNotFailAndASequenceResumesItsRunningChild()
        {
            var fail = new Answer(NodeState.fail);
            var running = new Answer(NodeState.running);
            var later = new Answer(NodeState.success);
            var root = new Selector("Root");
            foreach (var n in new[] { fail, running, later }) root.AddChild(n);
            // The selector skips the failing child and stops at the running one, so the third
            // child never runs.
            Assert.Equal(NodeState.running, root.Execute());
            Assert.Equal(0, later.Runs);
            // A higher child that starts running stops the one that ran before.
            fail.State = NodeState.running;
            root.Execute();
            Assert.Equal(1, running.Stops);

            var first = new Answer(NodeState.success);
            var second = new Answer(NodeState.running);
            var sequence = new Sequence();
            sequence.AddChild(first);
            sequence.AddChild(second);
            // The first child succeeds and the second runs, so the sequence reports running.
            Assert.Equal(NodeState.running, sequence.Execute());
            second.State = NodeState.success;
            // The sequence resumes at the running second child without rerunning the first, so
            // first.Runs stays 1.
            Assert.Equal(NodeState.success, sequence.Execute());
            Assert.Equal(1, first.Runs);
            first.State = NodeState.fail;
            // The sequence, now finished, restarts at the first child, which fails, so the second
            // is not run and its count stays 2.
            Assert.Equal(NodeState.fail, sequence.Execute());
            Assert.Equal(2, second.Runs);
        }

        [Fact]
        public void J20_TheInGameMenuPausesResumesRestartsHidesTheHudAndShowsHitZonesAndSenses()
        {
            Play("Level_01", NoMenus, () =>
            {
                GameSession.Run("tap menubutton");
                Assert.Equal(UIType.IngameMenu, StateManager.UIType);
                // The menu pauses time, so the hare stays put during the wait.
                Assert.Equal(0f, Time.timeScale);
                Vector3 hare = Animal<Transform>("anml_hare_0").position;
                GameSession.Run("wait 1");
                Assert.Equal(hare, Animal<Transform>("anml_hare_0").position);

                // The hit and sense toggles switch the drawing of the hare's body parts and
                // senses; a second tap switches the senses off.
                GameSession.Run("tap VisHit", "tap VisSense");
                Assert.True(Animal<AnimalExtension>("anml_hare_0").VisualizeBodyParts);
                Assert.True(Animal<NPCSeeSense>("anml_hare_0").VisualizeSense);
                GameSession.Run("tap VisSense");
                Assert.False(Animal<NPCSeeSense>("anml_hare_0").VisualizeSense);
                // Hiding dims the HUD to below half alpha rather than removing it.
                GameSession.Run("tap hideuibutton", "wait 0.1");
                Assert.Contains(Engine.GuiDraws, d => d.Texture == "joystick" && d.Color.a < 0.5f);
                GameSession.Run("tap hideuibutton", "tap resumebutton", "wait 0.1");
                Assert.Contains(Engine.GuiDraws, d => d.Texture == "joystick" && d.Color.a == 1f);
                Assert.Equal(UIType.Game, StateManager.UIType);
                Assert.Equal(1f, Time.timeScale);

                // The back key opens the menu and, pressed again while the game stands still, closes it.
                GameSession.Run("key Escape", "wait 1.5");
                Assert.Equal(UIType.IngameMenu, StateManager.UIType);
                GameSession.Run("key Escape", "wait 0.1");
                Assert.Equal(UIType.Game, StateManager.UIType);
                Assert.Equal(1f, Time.timeScale);

                GameObject player = Player.gameObject;
                // The restart shows the loading screen and, after the tap, replaces the player
                // object with a new one at the origin.
                GameSession.Run("drag 120 648 120 560 2", "tap menubutton", "tap restartbutton", "wait 1");
                Assert.Contains(Engine.GuiDraws, d => d.Texture == "loading");
                GameSession.Run("tap LoadingScreen", "wait 0.2");
                Assert.NotSame(player, Player.gameObject);
                Assert.True(Player.transform.position.magnitude < 0.01f);
            });
        }
    }
}
