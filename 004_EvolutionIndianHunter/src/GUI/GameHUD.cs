/*
 * Sets up the persistent in-game UI object. Awake keeps it alive across scene loads and hands a
 * deferred setup step to the preloader. That step picks an XML layout by version flag, loads it
 * from Resources under a screen-size prefix, and registers every element name the XML parser may
 * instantiate. HandleActiveUIChanged only records state changes reported by
 * StateManager.ActiveUIChanged, and Update applies them on the next frame by switching the menu
 * camera and its audio listener. On Android, Update also maps the Escape key to quitting from the
 * main menu or to toggling a paused in-game menu.
 */
#region

using System;
using System.IO;
using Evolution.Components.Character.Items;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Components;
using Evolution.IndianHunter.GUI.Behaviours;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Preloader;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile.UI;
using UnityEngine;
using Image = Lanvovio.Mobile.UI.Image;

#endregion

namespace Evolution.IndianHunter.GUI {
    /// <summary>
    /// Base class for the ingame gui. It loads the complete xml and constructs the container object.
    /// </summary>
    /// 
    [AddComponentMenu("! EVO !/UI/Hud")]
    [RequireComponent(typeof(UIContainer))]
    public class GameHUD : MonoBehaviour {
        public delegate void WeaponChanged(WeaponInfo SelectedWeapon);

        /// <summary>
        /// Fetched in Awake and again in LoadUI. LoadUI fills it from the XML layout, and the
        /// deferred Awake step then hands it to MenuBackground as its UI parent.
        /// </summary>
        private UIContainer _Container;
        /// <summary>
        /// _LastState is the state Update last applied and _RequiredState is the latest one
        /// reported by HandleActiveUIChanged. Both start as Undefined, so Update changes no camera
        /// until the first differing state arrives.
        /// </summary>
        private UIState _LastState = UIState.Undefined;
        private UIState _RequiredState = UIState.Undefined;
        /// <summary>
        /// Written only as a side effect of GetResourcePrefix, so they hold the screen size from
        /// the moment the layout was chosen.
        /// </summary>
        private float ScreenWidth, ScreenHeight;
        /// <summary>
        /// Real time of the last accepted Escape press. Awake seeds it so that Escape is ignored
        /// during the object's first second.
        /// </summary>
        private float ClickedTime;

        // Update is called once per frame
        private void Update() {
            // Comparing the two states makes the camera work run once per state change rather than
            // every frame.
            if (_RequiredState != _LastState) {
                _LastState = _RequiredState;
                // Hide the main camera if we are ingame...
                var mainCamera = Preloader.Preloader.UIMainCamera;
                if (mainCamera != null) {
                    // The menu camera and its listener stay on in every state except IngameHUD.
                    // For example, MainMenu enables both, while IngameHUD disables both. The
                    // camera is assumed to carry an AudioListener component.
                    mainCamera.enabled = _LastState != UIState.IngameHUD;
                    mainCamera.GetComponent<AudioListener>().enabled = mainCamera.enabled;
                }
            }

            // Escape button handling
            if (Application.platform == RuntimePlatform.Android) {
                // realtimeSinceStartup ignores Time.timeScale, so this one-second gate still runs
                // while the game is paused at timeScale 0. Input.GetKey is true on every frame the
                // key is held, so without the gate a held Escape would toggle the menu each frame.
                if (Time.realtimeSinceStartup - ClickedTime > 1.0f)
                    if (Input.GetKey(KeyCode.Escape)) {
                        ClickedTime = Time.realtimeSinceStartup;
                        // Decisions use _RequiredState, the latest reported state, even if Update
                        // has not yet copied it into _LastState.
                        if (_RequiredState == UIState.MainMenu)
                            Application.Quit();
                        if (_RequiredState == UIState.IngameHUD) {
                            // Opening the in-game menu freezes time and disables the world raycast
                            // listener, and closing it restores timeScale 1 and re-enables the
                            // listener. Both changes are kept together so that taps cannot reach
                            // the world while the game is paused.
                            if (StateManager.UIType != UIType.IngameMenu) {
                                StateManager.UIType = UIType.IngameMenu;
                                Time.timeScale = 0f;
                                World.RaycastListener.Instance.Active = false;
                            } else {
                                StateManager.UIType = UIType.Game;
                                Time.timeScale = 1f;
                                World.RaycastListener.Instance.Active = true;
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// The old state is ignored. Only the new one is stored, and Update applies it on its next
        /// run.
        /// </summary>
        private void HandleActiveUIChanged(UIState oldActiveUi, UIState newActiveUi) {
            _RequiredState = newActiveUi;
        }

        /// <summary>
        /// The resource path is the screen prefix followed by name. For example, "UI" on a screen
        /// matching no size rule loads the resource "UI".
        /// </summary>
        private void LoadUI(string name) {
            Debug.Log("Loading UI");
            _Container = GetComponent<UIContainer>();
            // The resource must exist as a TextAsset. Otherwise the cast yields null and reading
            // bytes below throws.
            var textAsset = Resources.Load(GetResourcePrefix() + name) as TextAsset;
            // The stream wraps the asset bytes and is disposed as soon as LoadXml returns.
            using (var stream = new MemoryStream(textAsset.bytes)) {
                // The callback maps XML element names to component types, so each tag used in the
                // layout file needs a matching registration here.
                _Container.LoadXml(stream, p => {
                    p.RegisterType<SceneChangeBehaviour>("SceneChangeBehaviour");
                    p.RegisterType<PaidSceneChangeBehaviour>("PaidSceneChangeBehaviour");
                    p.RegisterType<SceneRestartBehaviour>("SceneRestartBehaviour");
                    p.RegisterType<MenuChangeBehaviour>("MenuChangeBehaviour");
                    p.RegisterType<IngameMenuBehaviour>("IngameMenuBehaviour");
                    p.RegisterType<ToggleIngameMenuBehaviour>("ToggleIngameMenuBehaviour");
                    p.RegisterType<PreviousUIStateBehaviour>("PreviousUIStateBehaviour");
                    p.RegisterType<CombatModeToggleBehaviour>("CombatModeToggleBehaviour");
                    p.RegisterType<PointDisplayBehaviour>("PointDisplayBehaviour");
                    p.RegisterType<ShootTrailBehaviour>("ShootTrailBehaviour");
                    p.RegisterType<ClickSoundBehaviour>("ClickSoundBehaviour");
                    p.RegisterType<LeaveGameBehaviour>("LeaveGameBehaviour");
                    p.RegisterType<MenuSoundBehaviour>("MenuSoundBehaviour");
                    p.RegisterType<ChangeVolumeBehaviour>("ChangeVolumeBehaviour");
                    p.RegisterType<QuitHighscoreBehaviour>("QuitHighscoreBehaviour");
                    p.RegisterType<LanguageSelectionBehaviour>("LanguageSelectionBehaviour");
                    p.RegisterType<WeaponContextBehaviour>("WeaponContextBehaviour");
                    p.RegisterType<TimerBehaviour>("TimerBehaviour");
                    p.RegisterType<ChallengeTimerBehaviour>("ChallengeTimerBehaviour");
                    p.RegisterType<PurchaseGameUpgradeBehavior>("PurchaseGameUpgradeBehavior");
                    p.RegisterType<PurchaseManagementBehavior>("PurchaseManagementBehavior");
                    p.RegisterType<VisualizeHitZonesBehaviour>("VisualizeHitZonesBehaviour");
                    p.RegisterType<VisualizeSensesBehaviour>("VisualizeSensesBehaviour");
                    p.RegisterType<ShowHighscoreBehaviour>("ShowHighscoreBehaviour");
                    p.RegisterType<ShowAchievementBehaviour>("ShowAchievementBehaviour");
                    p.RegisterType<InactiveBehaviour>("InactiveBehaviour");
                    p.RegisterType<GUIInvisibleBehaviour>("GUIInvisibleBehaviour");
                    p.RegisterType<ThrowDistanceBehaviour>("ThrowDistanceBehaviour");
                    p.RegisterType<CombatModeTextureBehaviour>("CombatModeTextureBehaviour");
                    p.RegisterType<CloseIngameMenuBehaviour>("CloseIngameMenuBehaviour");
                    p.RegisterType<ShootBehaviour>("ShootBehaviour");
                    p.RegisterType<LeaveLevelBehaviour>("LeaveLevelBehaviour");
                    p.RegisterType<OpenShopLinkBehaviour>("OpenShopLinkBehaviour");
                    p.RegisterType<OpenLinkBehaviour>("OpenLinkBehaviour");
                    p.RegisterType<ActivateMissionGoalsBehaviour>("ActivateMissionGoalsBehaviour");
                    p.RegisterType<HorseMountBehaviour>("HorseMountBehaviour");
                    p.RegisterType<ValidateCodeBehaviour>("ValidateCodeBehaviour");
                    p.RegisterType<PurchaseWeaponBehaviour>("PurchaseWeaponBehaviour");
                    p.RegisterType<LexiconButtonBehaviour>("LexiconButtonBehaviour");
                    p.RegisterType<LexiconImageBehaviour>("LexiconImageBehaviour");
                    p.RegisterType<LexiconTextBlockBehaviour>("LexiconTextBlockBehaviour");
                    p.RegisterType<NextDifficultyBehaviour>("NextDifficultyBehaviour");
                    p.RegisterType<PreviousDifficultyBehaviour>("PreviousDifficultyBehaviour");
                    p.RegisterType<SwitchDisplayedContentBehaviour>("SwitchDisplayedContentBehaviour");
                    p.RegisterType<TriggerSpiritGuideBehaviour>("TriggerSpiritGuideBehaviour");
                    p.RegisterType<InputTextField>("InputTextField");
                    p.RegisterType<TextField>("TextField");
                    p.RegisterType<IHLoginButtonBehaviour>("IHLoginButtonBehaviour");
                    p.RegisterType<IHGuestLoginButtonBehaviour>("IHGuestLoginButtonBehaviour");
                    p.RegisterType<IHRegisterButtonBehaviour>("IHRegisterButtonBehaviour");
                    p.RegisterType<LoggedInBehaviour>("LoggedInBehaviour");
                    p.RegisterType<LogOutBehaviour>("LogOutBehaviour");
                    p.RegisterType<ChallengeHighscoreInfoBox>("ChallengeHighscoreInfoBox");
                    p.RegisterType<RankingBox>("RankingBox");
                    p.RegisterType<TurnOffPanelBehaviour>("TurnOffPanelBehaviour");
                    p.RegisterType<PasswordTextField>("PasswordTextField");
                    p.RegisterType<CheckDatabaseConnection>("CheckDatabaseConnection");
                    p.RegisterType<HighResAdjustmentBehaviour>("HighResAdjustmentBehaviour");

                    #region Done Controls

                    p.RegisterType<MultiTextBlock>("MultiTextBlock");
                    // Some types are registered under a generic name: IHButton as "Button" and
                    // IHTextBlock as "TextBlock". The layout therefore uses those shorter tags.
                    p.RegisterType<IHButton>("Button");
                    p.RegisterType<ProgressButton>("ProgressButton");
                    p.RegisterType<LexiconButton>("LexiconButton");
                    p.RegisterType<AnimatedButton>("AnimatedButton");
                    p.RegisterType<Panel>("Panel");
                    p.RegisterType<Joystick>("Joystick");
                    p.RegisterType<CameraTouchZone>("CameraTouchZone");
                    p.RegisterType<UIStateContainer>("UIStateContainer");
                    p.RegisterType<ScalableContainer>("ScalableContainer");
                    p.RegisterType<QuestStateDisplay>("QuestStateDisplay");
                    // This Image is the UI library's type, selected by the using alias at the top,
                    // not UnityEngine's Image.
                    p.RegisterType<Image>("Image");
                    p.RegisterType<LevelButton>("LevelButton");
                    p.RegisterType<PaidLevelButton>("PaidLevelButton");
                    p.RegisterType<ShopButton>("ShopButton");
                    p.RegisterType<LoadingScreen>("LoadingScreen");
                    p.RegisterType<IHTextBlock>("TextBlock");
                    p.RegisterType<ShootSwipe>("ShootSwipe");
                    p.RegisterType<HighscoreContainer>("HighscoreContainer");
                    p.RegisterType<Slider>("Slider");
                    p.RegisterType<ItemInfoBox>("ItemInfoBox");
                    p.RegisterType<ComboBox>("ComboBox");
                    p.RegisterType<LanguageComboBox>("LanguageComboBox");
                    p.RegisterType<ProgressBar>("ProgressBar");
                    p.RegisterType<SneakBar>("SneakBar");
                    p.RegisterType<SelectedWeaponButton>("SelectedWeaponButton");
                    p.RegisterType<HighscoreInfoBox>("HighscoreInfoBox");
                    p.RegisterType<ItemBuildInterface>("ItemBuildInterface");
                    p.RegisterType<WeaponTrailButton>("WeaponTrailButton");
                    p.RegisterType<Tutorial>("Tutorial");
                    p.RegisterType<TutorialToggle>("TutorialToggle");
                    p.RegisterType<MissionGoalsDisplay>("MissionGoalsDisplay");
                    p.RegisterType<ScrollableContainer>("ScrollableContainer");
                    p.RegisterType<WeaponShopButton>("WeaponShopButton");
                    // Utilities
                    p.RegisterType<Utilities.SoundTrack>("SoundTrack");
                    p.RegisterType<Utilities.SoundSetting>("SoundSetting");
                    p.RegisterType<Utilities.LevelSettings>("LevelSettings");
                    p.RegisterType<Quests.TutorialInfo>("TutorialInfo");
                    #endregion
                },
                _Container);
            }
        }

        // Awake is called when the script instance is being loaded.
        private void Awake() {
            // Seeds the Escape gate so that a press carried over from startup is not acted on
            // during the first second.
            ClickedTime = Time.realtimeSinceStartup;
            Debug.Log("GameHUD Awakes");
            // Keeping the GameObject across scene loads lets the HUD container and its loaded
            // layout persist between levels.
            DontDestroyOnLoad(transform.gameObject);
            _Container = GetComponent<UIContainer>();

// Invoke the actual UI load into the preloader...
            Debug.Log("Invoking UI Load into Preloader");
            // Layout loading is handed to the preloader as a callback rather than run inline, so
            // the preloader decides when it happens.
            Preloader.Preloader.Invoke(() => {
                Debug.Log("Setting Menu Render Settings");
                StateManager.SetMenuRenderSettings();

                // Subscribing before ActiveUI is set below lets that assignment's change
                // notification, if one is raised, reach HandleActiveUIChanged.
                StateManager.ActiveUIChanged += HandleActiveUIChanged;
                Debug.Log("Chosing UIXML");
                // The demo flag is checked first, so if both the demo and light flags are set, the
                // demo layout is the one loaded.
                if (StateManager.IsDemoVersion) {
                    LoadUI("UI_FreeVersion");
                } else if (StateManager.IsLightVersion) {
                    LoadUI("UI_Lightversion");
                } else {
                    Debug.Log("Starting to Load UI");
                    LoadUI("UI");
                    Debug.Log("UI Successfully loaded");
                }
                // This runs after LoadUI, so MenuBackground receives a container that already
                // holds the loaded elements.
                MenuBackground.Instance.UIParent = _Container;
                StateManager.UIType = UIType.UI;
                // The UI type is set before the active state moves to MainMenu, and the
                // level-success handling runs last on top of that state.
                StateManager.ActiveUI = UIState.MainMenu;
                StateManager.HandleLevelSucceededStateChanged();
            });

            // Adds a listener to the "DEBUG" action channel that logs the name, sender, state and
            // tag of each action sent on it.
            EvoApplication.ActionChannels["DEBUG"].Add((ActionData p) => {
                Debug.Log(string.Format("[Action-Log Name:{0} Sender:{1} State:{2} Tag:{3}]", p.Name, p.Sender, p.State, p.Tag));
            });
        }

        /// <summary>
        /// Returns a fixed prefix only for three exact screen sizes: 1136 by 640, 960 by 640, and
        /// 960 by 320. Any other size gets an empty prefix.
        /// </summary>
        private string GetResourcePrefix() {
            string result = "";
            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;
            // Width and height are compared by exact equality and in this order only, so a 640 by
            // 1136 screen matches no rule.
            if (ScreenWidth == 1136f && ScreenHeight == 640f)
            {
                result += "iPhone5";
                return result;
            }
            if (ScreenWidth == 960f && ScreenHeight == 640f)
            {
                result += "iPhone4";
                return result;
            }
            if (ScreenWidth == 960f && ScreenHeight == 320f)
            {
                result += "iPhone4S";
                return result;
            }
            if (result == null)
            {
                result = "";
            }
            // When no size matches, the empty result makes LoadUI fall back to the unprefixed
            // resource name.
            return result;
        }
    }
}
