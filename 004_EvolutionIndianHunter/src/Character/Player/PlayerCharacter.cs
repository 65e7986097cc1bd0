/*
 * Drives the player-controlled character. It picks the spear and the level's quest and inventory,
 * applies achievement and shop unlocks to the model, and turns input into motion, jumps and
 * throws. Awake registers handlers on shared StateManager events and on the GUIINVISIBLE action
 * channel, which OnDestroy removes again, and it builds two pools of 30 preview markers. In
 * combat, each LateUpdate traces the projectile arc as a parabola, linecasts between fixed sample
 * points to find where it lands, and places the target and hit markers there. A second,
 * wind-shifted pool is drawn while a timed trail is active, and combat and weapon changes flow
 * through handlers that attach or clear the hand slot.
 */
using System.Linq;
using UnityEngine;

namespace Evolution.IndianHunter.Character.Player
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Achievements;
    using Character.NPC;
    using Common;
    using Components;
    using Evolution.Components.Character;
    using Evolution.Components.Character.Items;
    using Data;
    using GUI.Controls;
    using IAP;
    using Quests;
    using Types;
    using World;

    [AddComponentMenu("! EVO !/Alive/Player")]
    public class PlayerCharacter : CharacterBase
    {
        /// <summary>
        /// Hides the base class's FeedbackSound with its own set of values; PlayFeedbackSound maps
        /// each value to a clip from IHData.Instance.
        /// </summary>
        public new enum FeedbackSound
        {
            PointsIncrease,
            PointsDecrease,
            ItemPickedUp,
            ButtonClicked,
            ButtonActive,
            ButtonInactive_1,
            ButtonInactive_2
        }

        #region Constants

        /// <summary>
        /// Upper clamps for the spear and bow aim angles; the property setters below use -20 as the
        /// lower clamp for all three aim angles.
        /// </summary>
        public const float LEAN_FORWARD_MAX = 45f;
        public const float LEAN_BACKWARD_MAX = 30f;

        //MAX back lean when playing arrow aniamtion
        public const float BOW_ANIM_LEAN_BACKWARD_MAX = 45f;

        //MAX back lean when playing tomahawk animation
        public const float TOMAHAWK_LEAN_BACKWARD_MAX = 30f;

        /// <summary>
        /// Length in seconds of the window kept in _ShootMovement; older samples are dropped on
        /// every combat frame.
        /// </summary>
        public const float SWIPE_TIME = 0.5f;


        /// <summary>
        /// Number of markers in each preview pool and the time step in seconds between their
        /// samples, so the fixed samples cover flight times from 0.15 s up to 4.5 s (30 × 0.15).
        /// </summary>
        public const int AMOUNT_SHOOT_PREVIEW_OBJECTS = 30;
        public const float SHOOT_OBJECT_OFFSET = 0.15f;

        #endregion

        /// <summary>
        /// Read from IHData.Instance when the component instance is created; CheckAvoidance
        /// broadcasts MoveOutOfWay to objects whose layer is in this mask.
        /// </summary>
        public LayerMask DontPushNpcAtLayer = IHData.Instance.DontPushLayer;

        #region Fields

        /// <summary>
        /// Layer indices resolved by name in Awake; they stay -1 until then, and NameToLayer also
        /// yields -1 for a name that does not exist.
        /// </summary>
        protected int _GroundLayer = -1;
        protected bool _IsRiding = false;

        /// <summary>
        /// Timestamped VerticalInput samples from combat frames, trimmed in LateUpdate to the last
        /// SWIPE_TIME seconds; Sum totals the values left in the window.
        /// </summary>
        private readonly Queue<TimeQueueItem> _ShootMovement = new Queue<TimeQueueItem>();
        protected int _LevelBorderLayer = -1;
        protected int _LevelBorderTriggerLayer = -1;

        protected int _SecondGroundLayer = -1;
        /// <summary>
        /// How long, in seconds, a triggered shoot trail stays visible before _HandleShootTrail
        /// hides it.
        /// </summary>
        private int _SecondsToShowShootPreview = 10;

        /// <summary>
        /// Animated time shifts of the two pools. Each is advanced by 0.005 per combat frame and
        /// wrapped to 0 at SHOOT_OBJECT_OFFSET, so the markers crawl along the arc and restart
        /// every 30 frames.
        /// </summary>
        private float _CurrentShootPreviewOffset;
        private float _CurrentShootTrailPreviewOffset;

        protected AnimationController _HorseAnimationController;
        private bool _IsLevel12;
        /// <summary>
        /// Time.timeSinceLevelLoad of the last shot, weapon change or combat entry; LateUpdate
        /// requires 2 seconds since then before it accepts another shot.
        /// </summary>
        private float _LastTimeSinceThrow;
        /// <summary>
        /// On Level_01, shooting stays locked until a GUIINVISIBLE action named firebutton arrives.
        /// </summary>
        private bool _Level1ShootEnabled;

        /// <summary>
        /// Invisible helpers placed at the fixed sample times, with no animated shift. Linecasts
        /// run between consecutive helpers, so hit detection does not move with the crawling
        /// markers.
        /// </summary>
        private GameObject[] _ObjectTrailZeroPositions;

        private GameObject[] _ObjectZeroPositions;
        private GameObject _ShootGroundHitArea;
        private GameObject _ShootPreviewGroup;

        private GameObject _ShootPreviewTarget;
        /// <summary>
        /// True while a shoot trail is displayed; set by HandleShootTrail and cleared by
        /// _HandleShootTrail.
        /// </summary>
        private bool _ShootTrailEnabled;

        private GameObject _ShootTrailGroundHitArea;
        private GameObject _ShootTrailPreviewGroup;
        private GameObject _ShootTrailPreviewTarget;
        private float _TimeSinceLastTrail;

        /// <summary>
        /// Set when a touch that began this frame raycasts onto the player object; reset at the
        /// start of each jump check in GetMotion.
        /// </summary>
        private bool JumpButtonPressed;

        public GameObject ShootGroundHitAreaObject;

        // an object that is placed on the air where arrows or the tomahawk will land
        public GameObject ShootPreviewObject;

        /// <summary>
        /// Copies of ShootPreviewObject spawned in Awake; the single prefab fields in this region
        /// are templates, and the arrays hold the spawned copies.
        /// </summary>
        public GameObject[] ShootPreviewObjects;

        // an object that is displayed on the target you are trying to shoot at
        public GameObject ShootPreviewTarget;
        public GameObject ShootTrailGroundHitAreaObject;
        public GameObject ShootTrailPreviewObject;
        public GameObject[] ShootTrailPreviewObjects;
        public GameObject ShootTrailPreviewTarget;
        public IHButton VisButton;
        /// <summary>
        /// Shoot request read in LateUpdate alongside InputController.ShootInput; it is cleared
        /// when a shot starts, so one set produces at most one shot.
        /// </summary>
        public bool ShootButtonPressed = false;
        private bool _CanJump = false;

        /// <summary>
        /// Scales the sideways drift of the trail markers; the forward wind term uses a fixed 0.1
        /// factor instead.
        /// </summary>
        public float WindEffectStrength = 0.45f;

        #endregion

        #region Constructor

        /// <summary>
        /// Camera whose forward orients movement input and the target marker, and whose audio
        /// source plays feedback sounds.
        /// </summary>
        public CameraController Camera;
        public Transform theParticlesTransform = null;

        /// <summary>
        /// Overrides the inherited run and walk movement factors for this character.
        /// </summary>
        public PlayerCharacter()
        {
            MovementRun = 0.95f;
            MovementWalk = 0.6f;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created in Awake as a child object, so it is destroyed together with the player.
        /// </summary>
        public InputController InputController { get; private set; }

        /// <summary>
        /// Same settings object that GetGravity reads on Level_12.
        /// </summary>
        protected override CharacterInfo CharacterSettings
        {
            get { return MiscLibrary.ChildCharacterSettings; }
        }

        /// <summary>
        /// Spear aim angle in degrees, clamped to -20..45; LateUpdate accumulates camera vertical
        /// input into it.
        /// </summary>
        public float LeanForwardAngle
        {
            get { return _LeanForwardAngle; }
            set { _LeanForwardAngle = Mathf.Clamp(value, -20f, LEAN_FORWARD_MAX); }
        }

        /// <summary>
        /// Bow aim angle, clamped to -20..30, while the bow's marker offset is scaled against
        /// BOW_ANIM_LEAN_BACKWARD_MAX (45).
        /// </summary>
        public float LeanbackwardAngle
        {
            get { return _LeanBackwardAngle; }
            set { _LeanBackwardAngle = Mathf.Clamp(value, -20f, LEAN_BACKWARD_MAX); }
        }

        /// <summary>
        /// Tomahawk aim angle, clamped to -20..30.
        /// </summary>
        public float TomahawkAngle
        {
            get { return _TomahawkAngle; }
            set { _TomahawkAngle = Mathf.Clamp(value, -20f, TOMAHAWK_LEAN_BACKWARD_MAX); }
        }


        /// <summary>
        /// Cached in Awake from the current level's LevelID; it switches GetGravity to the
        /// character settings.
        /// </summary>
        public bool IsLevel12
        {
            get { return _IsLevel12; }
        }

        #region ActorBase Members

        /// <summary>
        /// Always Teams.Player for this character.
        /// </summary>
        public override Team Team
        {
            get { return Teams.Player; }
        }

        #endregion

        #endregion

        #region Methods

        #region Actor Overrides

        /// <summary>
        /// The static player references and the spear are set before base.Awake runs. The preview
        /// pools are built here so they exist before the first LateUpdate uses them.
        /// </summary>
        protected override void Awake()
        {
            _Level1ShootEnabled = false;
            EvoApplication.PlayerCharacter = this;
            StateManager.CurrentPlayerCharacter = this;

            // The spear is selected on every level; a different weapon only arrives later through
            // SelectedWeaponChanged.
            SelectedWeapon = ItemLibrary.GetItem(IH_ItemType.WEAPON_Spear_0) as WeaponInfo;

            base.Awake();

            //Event when a GUIPrefab Invisible Action is triggered
            EvoApplication.ActionChannels["GUIINVISIBLE"].Add(HandleGUIInvisibleAction);

            // Spawned at (-1000, -1000, -1000), away from the level origin.
            GameObject spiritAnimal = Instantiate(Resources.Load("Prefabs/SpiritAnimal"), new Vector3(-1000, -1000f, -1000f),
                Quaternion.identity) as GameObject;


            // Add Quest to this character
            Quests.Add(QuestLibrary.GetItem(StateManager.LevelStates.Level));

            // Start the event.
            Quests.First().Start();

            // Set scriptable / non-scriptable character items.

            Dictionary<IH_ItemType, int> Inventory = ItemLibrary.GetLevelInventory(StateManager.LevelStates.Level);
            // A null level inventory leaves the character without any slots from this step.
            if (Inventory != null)
            {
                foreach (KeyValuePair<IH_ItemType, int> kvp in Inventory)
                {
                    ItemInfo item = ItemLibrary.GetItem(kvp.Key);
                    // Each table entry gets one slot, with its count copied straight from the
                    // level table.
                    InventorySlot slot = this.Inventory.CreateSlot(item);
                    slot.Count = kvp.Value;
                }
            }

            AbilityManager.SynchronizeCharacterAbilities(this);

            //go through game object list and check if objects should be activ for starting level or not
            DisplayItemShopItemsOnCharacter();

            // These handlers sit on shared StateManager events, so OnDestroy must remove them;
            // otherwise the events would keep calling into a destroyed player.
            StateManager.CombatModeChanged += HandleCombatModeChanged;
            StateManager.ShootTrail += HandleShootTrail;

            SelectedWeaponChanged += HandleSelectedWeaponChanged;

            #region InputController

            // new GameObject(name, type) adds the chosen component. Android and iPhone builds get
            // MobileInputController, and every other platform gets PCInputController.
            InputController = new GameObject(
                "InputController",
                Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer
                    ? typeof(MobileInputController)
                    : typeof(PCInputController)).GetComponent<InputController>();
            InputController.transform.parent = transform;

            #endregion

            StateChanged += HandleStateChanged;
            _IsLevel12 = (StateManager.LevelStates.Level.LevelID == LevelID.Level_12);

            // Pool root placed 1.5 above the character's origin; LateUpdate moves it per weapon on
            // each combat frame.
            _ShootPreviewGroup = new GameObject("ShootPreview");
            _ShootPreviewGroup.transform.parent = transform;
            _ShootPreviewGroup.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            _ShootPreviewGroup.transform.localEulerAngles = Vector3.zero;

            ShootPreviewObjects = new GameObject[AMOUNT_SHOOT_PREVIEW_OBJECTS];
            _ObjectZeroPositions = new GameObject[AMOUNT_SHOOT_PREVIEW_OBJECTS];

            for (int i = 0; i < AMOUNT_SHOOT_PREVIEW_OBJECTS; i++)
            {
                ShootPreviewObjects[i] = Instantiate(ShootPreviewObject) as GameObject;
                ShootPreviewObjects[i].transform.parent = _ShootPreviewGroup.transform;
                // Starting scales grow from 0.05 to 1.5 across the 30 markers; LateUpdate
                // overwrites them with time-based scales.
                float scale = 0.05f + i*0.05f;
                ShootPreviewObjects[i].transform.localScale = new Vector3(scale, scale, scale);
                ShootPreviewObjects[i].transform.localEulerAngles = Vector3.zero;

                // Empty helper at the unshifted sample time, used as a linecast end point.
                _ObjectZeroPositions[i] = new GameObject();
                _ObjectZeroPositions[i].transform.parent = _ShootPreviewGroup.transform;
            }

            _ShootPreviewTarget = Instantiate(ShootPreviewTarget) as GameObject;
            _ShootPreviewTarget.transform.parent = _ShootPreviewGroup.transform;

            _ShootGroundHitArea = Instantiate(ShootGroundHitAreaObject) as GameObject;
            _ShootGroundHitArea.transform.parent = _ShootPreviewGroup.transform;

            // Second pool with the same layout, used for the wind-affected trail preview.
            _ShootTrailPreviewGroup = new GameObject("ShootTrailPreview");
            _ShootTrailPreviewGroup.transform.parent = transform;
            _ShootTrailPreviewGroup.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            _ShootTrailPreviewGroup.transform.localEulerAngles = Vector3.zero;

            ShootTrailPreviewObjects = new GameObject[AMOUNT_SHOOT_PREVIEW_OBJECTS];
            _ObjectTrailZeroPositions = new GameObject[AMOUNT_SHOOT_PREVIEW_OBJECTS];

            for (int i = 0; i < AMOUNT_SHOOT_PREVIEW_OBJECTS; i++)
            {
                ShootTrailPreviewObjects[i] = Instantiate(ShootTrailPreviewObject) as GameObject;
                ShootTrailPreviewObjects[i].transform.parent = _ShootTrailPreviewGroup.transform;
                float scale = 0.05f + i*0.05f;
                ShootTrailPreviewObjects[i].transform.localScale = new Vector3(scale, scale, scale);
                ShootTrailPreviewObjects[i].transform.localEulerAngles = Vector3.zero;

                _ObjectTrailZeroPositions[i] = new GameObject();
                _ObjectTrailZeroPositions[i].transform.parent = _ShootTrailPreviewGroup.transform;
            }

            _ShootTrailPreviewTarget = Instantiate(ShootTrailPreviewTarget) as GameObject;
            _ShootTrailPreviewTarget.transform.parent = _ShootTrailPreviewGroup.transform;

            _ShootTrailGroundHitArea = Instantiate(ShootTrailGroundHitAreaObject) as GameObject;
            _ShootTrailGroundHitArea.transform.parent = _ShootTrailPreviewGroup.transform;

            // NameToLayer returns -1 for an unknown name. No collider layer equals -1, so a
            // missing border layer is then never excluded in the hit tests.
            _GroundLayer = LayerMask.NameToLayer("T4MObj");
            _SecondGroundLayer = LayerMask.NameToLayer("Ground");
            _LevelBorderLayer = LayerMask.NameToLayer("LevelBorder");
            _LevelBorderTriggerLayer = LayerMask.NameToLayer("LevelBorderTrigger");

            // Achievement rewards are applied last, after the base setup and the preview pools.
            this.MergeMeshesForAchievementsWithPlayer();
            this.ChangeTexturesForItemsOrCharacter();
        }

        /// <summary>
        /// Scales the smell particles once by the current wind strength and leaves them inactive;
        /// UpdateSmellParticles switches them on later.
        /// </summary>
        void Start()
        {
            theParticlesTransform = this.gameObject.transform.Find("EvaporateParticles");
            if (theParticlesTransform != null)
            {
                theParticlesTransform.gameObject.SetActiveRecursively(false);
            }

            // Room for the root particle system and up to three child systems.
            var theSmellParticles = new ParticleSystem[4];

            //get all particle system references for dung smell
            if (theParticlesTransform != null)
            {
                // Index 0 holds the root's own system; child i lands at index i + 1.
                theSmellParticles[0] = theParticlesTransform.GetComponent<ParticleSystem>();
                for (int i = 0; i < theParticlesTransform.childCount; i++)
                {
                    var child = theParticlesTransform.GetChild(i).gameObject;
                    theSmellParticles[i + 1] = child.GetComponent<ParticleSystem>();
                }
            }

            //wind for smell
            GameObject windObj = GameObject.Find(@"WindObject");
            UnityEngine.Debug.Log(@"Found Wind:" + (windObj != null));

            WindObject windObjectScript = null;
            if (windObj != null)
            {
                windObjectScript = windObj.GetComponent<WindObject>();
            }

            UnityEngine.Debug.Log(@"Found WindObject:" + (windObjectScript != null));
      
            if (theSmellParticles != null && windObjectScript != null)
            {
                foreach (ParticleSystem ps in theSmellParticles)
                {
                    UnityEngine.Debug.Log(@"WInd is " + windObjectScript.WindStrength);
                    UnityEngine.Debug.Log(@"StartSpeed Pre Wind: " + ps.startSpeed + @" StartLifeTime Pre Wind: " + ps.startLifetime);
                    
                    // Stronger wind stretches both speed and lifetime. For example, WindStrength
                    // 0.5 turns a start speed of 2 into 1 and a lifetime of 3 into 1.5. This runs
                    // once, so later wind changes are not applied here.
                    ps.startSpeed *= windObjectScript.WindStrength;
                    ps.startLifetime *= windObjectScript.WindStrength;

                    UnityEngine.Debug.Log(@"StartSpeed Post Wind: " + ps.startSpeed + @" StartLifeTime Post Wind: " + ps.startLifetime);
                }
            }

            if (theParticlesTransform != null)
            {
                theParticlesTransform.gameObject.SetActiveRecursively(false);
            }
        }

        /// <summary>
        /// Swaps textures on the child model for completed achievements whose reward name starts
        /// with char, loading each texture from Resources under Cloth/.
        /// </summary>
        void ChangeTexturesForItemsOrCharacter()
        {
            Transform fbxTransform = transform.FindChild("fbx_char_child");
            if (fbxTransform == null)
            {
                Debug.Log(" fbx transform in char child not found");
            }

            SkinnedMeshRenderer itemSkinnedMesh = fbxTransform.gameObject.GetComponent<SkinnedMeshRenderer>();

            foreach (KeyValuePair<AchievementIdentifier, string> kvp in AchievementManager.Instance.achievemetToRewardMap)
            {
                if (kvp.Value.StartsWith("char"))
                {
                    if (true == AchievementManager.Instance.IsAchievementComplete(kvp.Key))
                    {
                        Texture tex2d = Resources.Load("Cloth/" + kvp.Value) as Texture;

                        if (tex2d != null)
                        {
                            // Renderer.materials returns per-renderer copies whose names carry the
                            // (Instance) suffix, which is why the comparisons include it; only the
                            // pants, pinny and shoes rewards match a material.
                            foreach (Material itemMaterial in itemSkinnedMesh.materials)
                            {
                                if ("char_child_pants_b" == kvp.Value && itemMaterial.name == "child_pants (Instance)")
                                {
                                    itemMaterial.mainTexture = tex2d;
                                }

                                if ("char_child_pinny_b" == kvp.Value && itemMaterial.name == "child_pinny (Instance)")
                                {
                                    itemMaterial.mainTexture = tex2d;
                                }

                                if ("char_child_shoes_b" == kvp.Value && itemMaterial.name == "child_shoes (Instance)")
                                {
                                    itemMaterial.mainTexture = tex2d;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each completed achievement whose reward name starts with item, instantiates the
        /// Cloth/ resource and binds it to this character's skeleton through
        /// SkinnedMeshTools.AddSkinnedMeshTo.
        /// </summary>
        void MergeMeshesForAchievementsWithPlayer()
        {
            foreach (KeyValuePair<AchievementIdentifier, string> kvp in AchievementManager.Instance.achievemetToRewardMap)
            {
                if (true == AchievementManager.Instance.IsAchievementComplete(kvp.Key))
                {
                    if (kvp.Value.StartsWith("item"))
                    {
                        GameObject clothingItem = Instantiate(Resources.Load("Cloth/" + kvp.Value)) as GameObject;

                        if (clothingItem != null)
                        {
                            global::SkinnedMeshTools.AddSkinnedMeshTo(clothingItem, transform);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registered on the GUIINVISIBLE channel in Awake. Only the firebutton action is handled,
        /// and it unlocks Level_01 shooting for the lifetime of this instance.
        /// </summary>
        private void HandleGUIInvisibleAction(ActionData data)
        {
            if (data.Name == "firebutton")
            {
                _Level1ShootEnabled = true;
            }
        }

        /// <summary>
        /// Runs after animation each frame. It updates the smell particles and the base player
        /// logic; then, in combat, it aims, fires and rebuilds the trajectory previews. Outside
        /// combat, or while the camera follows a thrown weapon, it hides both preview pools.
        /// </summary>
        protected override void LateUpdate()
        {
            UpdateSmellParticles();
            LateUpdatePlayer();

            #region Combat

            if (State == CharacterState.Combat && !Camera.IsCameraFollowWeapon())
            {
                if (false == IsRiding)
                {
                    // Yaw turns by camera horizontal input per second, so an input of 90 rotates
                    // the character 90 degrees in one second.
                    transform.Rotate(0f, Time.deltaTime*InputController.CameraHorizontalInput, 0f);
                }
                else
                {
                    transform.Rotate(0f, Time.deltaTime*InputController.CameraHorizontalInput, 0f);
                }


                // targetDistance acts as the launch speed in the trajectory formula below, and
                // targetAngle as the launch elevation in degrees.
                float targetAngle = 0;
                float targetDistance = 0;
                float posX = 0;
                float posY = 0;
                float posZ = 0;

                if (SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Spear)
                {
                    // The setter clamps the accumulated value, so holding input past the limit
                    // leaves the angle at 45.
                    LeanForwardAngle += InputController.CameraVerticalInput*Time.deltaTime;
                    targetAngle = LeanForwardAngle;
                    targetDistance = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Spear_0).distance;

                    // filler maps the angle to 0..1 against the maximum. At 45, filler is 1 and
                    // the group sits at (0.32, 1.65, 0.15); at 0 or below, filler is 0 and the
                    // group sits at (-0.1, 1.75, 0.4).
                    float filler = Mathf.Clamp(1f - (LEAN_FORWARD_MAX - LeanForwardAngle)/LEAN_FORWARD_MAX, 0f, 1f);

                    posX = -0.1f + 0.42f*filler;
                    posY = 1.75f - 0.1f*filler;
                    posZ = 0.4f - 0.25f*filler;
                }
                else if (SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Bow)
                {
                    LeanbackwardAngle += InputController.CameraVerticalInput*Time.deltaTime;
                    targetAngle = LeanbackwardAngle;
                    // Bow range is the bow distance plus the arrow distance, raised 10 percent by
                    // the flight-distance upgrade; for example, 20 + 5 = 25 becomes 27.5.
                    targetDistance = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Bow).distance +
                                     StateManager.GetWeaponStats(IH_ItemType.WEAPON_Arrow).distance;
                    if (StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeArrowFlightDistance))
                    {
                        targetDistance *= 1.1f;
                    }

                    // Because the bow angle tops out at 30, filler reaches only 1 - 15/45 ≈ 0.67
                    // here, giving posY ≈ 1.427 and posZ ≈ 0.283.
                    float filler = Mathf.Clamp(1f - (BOW_ANIM_LEAN_BACKWARD_MAX - LeanbackwardAngle)/BOW_ANIM_LEAN_BACKWARD_MAX, 0f, 1f);

                    posX = 0.07f;
                    posY = 1.36f + 0.1f*filler;
                    posZ = 0.44f - 0.235f*filler;
                }
                else if (SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Tomahawk)
                {
                    TomahawkAngle += InputController.CameraVerticalInput*Time.deltaTime;
                    targetAngle = TomahawkAngle;
                    targetDistance = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Tomahawk).distance;

                    // At the 30 degree maximum, filler is 1 and the group sits at (0.13, 1.62,
                    // -0.05).
                    float filler = Mathf.Clamp(
                        1f - (TOMAHAWK_LEAN_BACKWARD_MAX - TomahawkAngle)/TOMAHAWK_LEAN_BACKWARD_MAX, 0f, 1f);

                    posX = 0.17f - filler*0.04f;
                    posY = 1.62f;
                    posZ = 0.2f - 0.25f*filler;
                }

                // Both pools share this origin, so the plain and wind trails start from the same
                // point.
                _ShootPreviewGroup.transform.localPosition = new Vector3(posX, posY, posZ);
                _ShootTrailPreviewGroup.transform.localPosition = _ShootPreviewGroup.transform.localPosition;

                // The new sample is added before trimming, so the queue is never empty at the
                // check. The loop drops samples older than SWIPE_TIME and stops if the queue runs
                // empty.
                _ShootMovement.Enqueue(new TimeQueueItem {Value = InputController.VerticalInput, Time = Time.timeSinceLevelLoad});

                if (_ShootMovement.Count > 0)
                {
                    TimeQueueItem first = _ShootMovement.Peek();

                    while (Time.timeSinceLevelLoad - first.Time > SWIPE_TIME)
                    {
                        _ShootMovement.Dequeue();
                        if (_ShootMovement.Count == 0)
                        {
                            break;
                        }
                        first = _ShootMovement.Peek();
                    }
                }

                // A shot needs a request (the button flag or ShootInput above 0), at least 2
                // seconds since _LastTimeSinceThrow, and, on Level_01, the firebutton unlock.
                // Entering CombatShoot makes HandleStateChanged start the shot coroutine.
                if (
                    (ShootButtonPressed || (InputController.ShootInput > 0.0f)) &&
                    (Time.timeSinceLevelLoad - _LastTimeSinceThrow > 2.0f) &&
                    (
                        (StateManager.LevelStates.Level != Level.Level_01) ||
                        ((StateManager.LevelStates.Level == Level.Level_01) && _Level1ShootEnabled)
                    )
                    )
                {
                    State = CharacterState.CombatShoot;
                    _LastTimeSinceThrow = Time.timeSinceLevelLoad;
                    ShootButtonPressed = false;
                }

                if (!_ShootPreviewGroup.active)
                {
                    _ShootPreviewGroup.SetActiveRecursively(true);
                }
                bool shootHit = false;

                // Advances the crawl shift. After 30 frames it reaches 0.15 and wraps to 0, so
                // each marker moves one sample step and then snaps back.
                this._CurrentShootPreviewOffset += 0.005f;

                if (this._CurrentShootPreviewOffset >= SHOOT_OBJECT_OFFSET)
                {
                    this._CurrentShootPreviewOffset = 0f;
                }

                // Made visible again each frame; it is hidden below only when the hit falls on the
                // last segment.
                _ShootGroundHitArea.active = true;

                // Markers are laid out until the first accepted hit; every marker from the hitting
                // one onward is deactivated.
                for (int i = 0; i < AMOUNT_SHOOT_PREVIEW_OBJECTS; i++)
                {
                    ShootPreviewObjects[i].active = !shootHit;

                    if (!shootHit)
                    {
                        // Projectile motion with speed targetDistance: x = v·cos(a)·t and y =
                        // v·sin(a)·t − 4.905·t². For v = 20, a = 30 and t = 0.15, this gives x ≈
                        // 2.60 and y ≈ 1.39.
                        float time = (i + 1)*SHOOT_OBJECT_OFFSET + this._CurrentShootPreviewOffset;
                        float zeroTime = (i + 1)*SHOOT_OBJECT_OFFSET;

                        float posXx = targetDistance*Mathf.Cos(targetAngle*Mathf.Deg2Rad)*time;
                        float posYy = targetDistance*Mathf.Sin(targetAngle*Mathf.Deg2Rad)*time - 9.81f/2f*time*time;

                        float zeroPosX = targetDistance*Mathf.Cos(targetAngle*Mathf.Deg2Rad)*zeroTime;
                        float zeroPosY = targetDistance*Mathf.Sin(targetAngle*Mathf.Deg2Rad)*zeroTime -
                                         9.81f/2f*zeroTime*zeroTime;

                        // Local z is forward, so the arc lies in the group's forward/up plane.
                        ShootPreviewObjects[i].transform.localPosition = new Vector3(0f, posYy, posXx);

                        // Markers grow with flight time, from about 0.04 near the hand to about
                        // 1.16 at the last sample.
                        float scale = time*0.25f;
                        ShootPreviewObjects[i].transform.localScale = new Vector3(scale, scale, scale);
                        _ObjectZeroPositions[i].transform.localPosition = new Vector3(0f, zeroPosY, zeroPosX);

                        RaycastHit hit;

                        // Tests start at i = 1 because each segment needs the previous helper; the
                        // stretch from the hand to the first sample is never tested.
                        if (i > 0 && !shootHit)
                        {
                            // Linecast from the earlier sample to the later one. A hit counts only
                            // if its collider is not tagged Humans or Projectile, is not a
                            // trigger, and is not on either level border layer.
                            if (Physics.Linecast(_ObjectZeroPositions[i - 1].transform.position,
                                _ObjectZeroPositions[i].transform.position,
                                out hit))
                            {
                                if ((hit.collider.transform.tag != "Humans") &&
                                    (hit.collider.transform.tag != "Projectile") &&
                                    !hit.collider.isTrigger &&
                                    (hit.collider.gameObject.layer != _LevelBorderLayer) &&
                                    (hit.collider.gameObject.layer != _LevelBorderTriggerLayer))
                                {
                                    // Display ShootHitArea:
                                    float distance = (transform.position - hit.point).magnitude;
                                    // The hit marker floats above the hit point by 1 +
                                    // 0.4·distance; for a hit 20 units away, that is 9 units.
                                    _ShootGroundHitArea.transform.position = hit.point + new Vector3(
                                        0f, 1f + distance*0.4f, 0f);

                                    ShootPreviewObjects[i].active = false;
                                    _ShootPreviewTarget.transform.position = hit.point;

                                    // The target marker scales with distance (0.3 at 20 units). It
                                    // is turned toward the camera, then pushed 0.4·distance toward
                                    // it, which is 8 units at 20 units away.
                                    scale = distance*0.015f;
                                    _ShootPreviewTarget.transform.localScale = new Vector3(scale, scale, scale);
                                    _ShootPreviewTarget.transform.LookAt(Camera.transform.position);
                                    _ShootPreviewTarget.transform.position = hit.point +
                                                                             _ShootPreviewTarget.transform.forward*
                                                                             (distance*0.4f);

                                    shootHit = true;

                                    // The cast truncates, so a distance of 20.7 is reported as 20.
                                    StateManager.SetThrowDistance((int) distance);
                                }
                            }
                            // Linecast reports only the first surface met from its start point.
                            // Casting the same segment in reverse gives a second chance when the
                            // forward cast found nothing or only a filtered collider.
                            if (!shootHit)
                            {
                                if (Physics.Linecast(_ObjectZeroPositions[i].transform.position,
                                    _ObjectZeroPositions[i - 1].transform.position,
                                    out hit))
                                {
                                    if ((hit.collider.transform.tag != "Humans") &&
                                        (hit.collider.transform.tag != "Projectile") &&
                                        !hit.collider.isTrigger &&
                                        (hit.collider.gameObject.layer != _LevelBorderLayer) &&
                                        (hit.collider.gameObject.layer != _LevelBorderTriggerLayer))
                                    {
                                        // Display ShootHitArea:
                                        float distance = (transform.position - hit.point).magnitude;

                                        _ShootGroundHitArea.transform.position = hit.point + new Vector3(0f,
                                            1f + distance*0.4f, 0f);

                                        ShootPreviewObjects[i].active = false;
                                        _ShootPreviewTarget.transform.position = hit.point;

                                        scale = distance*0.015f;
                                        _ShootPreviewTarget.transform.localScale = new Vector3(scale, scale, scale);
                                        _ShootPreviewTarget.transform.LookAt(Camera.transform.position);
                                        _ShootPreviewTarget.transform.position = hit.point +
                                                                                 _ShootPreviewTarget.transform.forward*
                                                                                 (distance*0.4f);

                                        shootHit = true;

                                        StateManager.SetThrowDistance((int) distance);
                                    }
                                }
                            }
                        }
                        // Display ShootHitArea:
                        if ((i == AMOUNT_SHOOT_PREVIEW_OBJECTS - 1) && shootHit)
                        {
                            _ShootGroundHitArea.active = false;
                        }
                    }
                }

                #region Shoot Trail

                // The trail pool repeats the same layout and hit search with wind drift added, for
                // as long as HandleShootTrail keeps _ShootTrailEnabled set.
                if (_ShootTrailEnabled)
                {
                    if (!_ShootTrailPreviewGroup.active)
                    {
                        _ShootTrailPreviewGroup.SetActiveRecursively(true);
                    }

                    bool shootTrailHit = false;

                    this._CurrentShootTrailPreviewOffset += 0.005f;


                    if (this._CurrentShootTrailPreviewOffset >= SHOOT_OBJECT_OFFSET)
                    {
                        this._CurrentShootTrailPreviewOffset = 0f;
                    }

                    _ShootTrailGroundHitArea.active = true;

                    // Wind angle relative to the player's facing. C# % keeps the sign of its left
                    // operand, so the result can be negative, which sin and cos treat the same as
                    // its positive equivalent.
                    float windDirection = (transform.localEulerAngles.y + 180f - WindObject.GetWindDirection())%360f;
                    float windStrength = WindObject.GetWindStrength()*_CurrentWeaponWindEffectStrength;

                    // Sideways and forward wind components, scaled by the wind strength times the
                    // inherited _CurrentWeaponWindEffectStrength. For example, facing 0 with wind
                    // direction 90 gives (0 + 180 − 90) = 90, so all the wind is sideways and none
                    // acts along the throw.
                    float windDirSin = Mathf.Sin(windDirection*Mathf.Deg2Rad)*windStrength;
                    float windDirCos = Mathf.Cos(windDirection*Mathf.Deg2Rad)*windStrength;

                    for (int i = 0; i < AMOUNT_SHOOT_PREVIEW_OBJECTS; i++)
                    {
                        ShootTrailPreviewObjects[i].active = !shootTrailHit;

                        if (!shootTrailHit)
                        {
                            float time = (i + 1)*SHOOT_OBJECT_OFFSET + this._CurrentShootTrailPreviewOffset;
                            float zeroTime = (i + 1)*SHOOT_OBJECT_OFFSET;

                            // Drift grows with t², like gravity: sideways
                            // −sin·strength·WindEffectStrength·t², forward +cos·strength·0.1·t².
                            // At t = 2 with a sideways strength of 1 and WindEffectStrength 0.45,
                            // the sideways shift is −1.8.
                            float windSidewayOffset = -windDirSin*time*WindEffectStrength*time;

                            float posXx = targetDistance*Mathf.Cos(targetAngle*Mathf.Deg2Rad)*time +
                                          windDirCos*time*time*0.1f;
                            float posYy = targetDistance*Mathf.Sin(targetAngle*Mathf.Deg2Rad)*time -
                                          9.81f/2f*time*time;

                            float zeroWindSidewayOffset = -windDirSin*zeroTime*WindEffectStrength*zeroTime;
                            float zeroPosX = targetDistance*Mathf.Cos(targetAngle*Mathf.Deg2Rad)*zeroTime +
                                             windDirCos*zeroTime*zeroTime*0.1f;
                            float zeroPosY = targetDistance*Mathf.Sin(targetAngle*Mathf.Deg2Rad)*zeroTime -
                                             9.81f/2f*zeroTime*zeroTime;

                            ShootTrailPreviewObjects[i].transform.localPosition = new Vector3(
                                windSidewayOffset, posYy, posXx);

                            // Trail markers are half the size of the plain preview markers at the
                            // same flight time.
                            float scale = time*0.25f*0.5f;
                            ShootTrailPreviewObjects[i].transform.localScale = new Vector3(scale, scale, scale);
                            _ObjectTrailZeroPositions[i].transform.localPosition = new Vector3(
                                zeroWindSidewayOffset, zeroPosY, zeroPosX);

                            RaycastHit hit;

                            if (i > 0 && !shootTrailHit)
                            {
                                if (Physics.Linecast(_ObjectTrailZeroPositions[i - 1].transform.position,
                                    _ObjectTrailZeroPositions[i].transform.position,
                                    out hit))
                                {
                                    // Same acceptance rules as the plain preview. Unlike the plain
                                    // preview, the trail target is not turned to the camera or
                                    // offset, and no throw distance is reported.
                                    if ((hit.collider.transform.tag != "Humans") &&
                                        (hit.collider.transform.tag != "Projectile") &&
                                        !hit.collider.isTrigger &&
                                        (hit.collider.gameObject.layer != _LevelBorderLayer) &&
                                        (hit.collider.gameObject.layer != _LevelBorderTriggerLayer))
                                    {
                                        // Display ShootHitArea:
                                        float distance = (transform.position - hit.point).magnitude;
                                        _ShootTrailGroundHitArea.transform.position =
                                            hit.point + new Vector3(0f, 1f + distance*0.4f, 0f);

                                        ShootTrailPreviewObjects[i].active = false;
                                        _ShootTrailPreviewTarget.transform.position = hit.point;

                                        scale = distance*0.015f;
                                        _ShootTrailPreviewTarget.transform.localScale = new Vector3(
                                            scale, scale, scale);

                                        shootTrailHit = true;
                                    }
                                }
                                // Reverse cast of the same segment, as in the plain preview.
                                if (!shootTrailHit)
                                {
                                    if (Physics.Linecast(_ObjectTrailZeroPositions[i].transform.position,
                                        _ObjectTrailZeroPositions[i - 1].transform.position,
                                        out hit))
                                    {
                                        if ((hit.collider.transform.tag != "Humans") &&
                                            (hit.collider.transform.tag != "Projectile") &&
                                            !hit.collider.isTrigger &&
                                            (hit.collider.gameObject.layer != _LevelBorderLayer) &&
                                            (hit.collider.gameObject.layer != _LevelBorderTriggerLayer))
                                        {
                                            // Display ShootHitArea:
                                            float distance = (transform.position - hit.point).magnitude;
                                            _ShootTrailGroundHitArea.transform.position = hit.point +
                                                                                          new Vector3(
                                                                                              0f, 1f + distance*0.4f, 0f);

                                            ShootTrailPreviewObjects[i].active = false;
                                            _ShootTrailPreviewTarget.transform.position = hit.point;

                                            scale = distance*0.015f;
                                            _ShootTrailPreviewTarget.transform.localScale = new Vector3(
                                                scale, scale, scale);

                                            shootTrailHit = true;
                                        }
                                    }
                                }
                            }
                            // Display ShootHitArea:
                            if ((i == AMOUNT_SHOOT_PREVIEW_OBJECTS - 1) && shootTrailHit)
                            {
                                _ShootTrailGroundHitArea.active = false;
                            }
                        }
                    }
                }

                #endregion
            }
            else
            {
                // The active checks keep the pools from being deactivated again on every
                // non-combat frame.
                if (_ShootPreviewGroup.active)
                {
                    _ShootPreviewGroup.SetActiveRecursively(false);
                }
                if (_ShootTrailPreviewGroup.active)
                {
                    _ShootTrailPreviewGroup.SetActiveRecursively(false);
                }
            }

            #endregion
        }

        #endregion

        #region Monobehaviour Methods

        /// <summary>
        /// Collisions from CharacterController movement and trigger entries both pass the other
        /// object's root to CheckAvoidance.
        /// </summary>
        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            CheckAvoidance(hit.transform.root.gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            CheckAvoidance(other.transform.root.gameObject);
        }

        private void CheckAvoidance(GameObject other)
        {
            // Tests the layer's bit in the mask; for example, layer 9 checks 1 << 9 = 512. A match
            // broadcasts MoveOutOfWay with the player's forward to the whole hierarchy, and
            // objects without a receiver are ignored.
            bool pushNpc = (DontPushNpcAtLayer.value & 1 << other.layer) != 0;
            if (pushNpc)
            {
                other.transform.root.BroadcastMessage("MoveOutOfWay", transform.forward, SendMessageOptions.DontRequireReceiver);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Undoes the static and shared registrations made in Awake.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            EvoApplication.PlayerCharacter = null;
            StateManager.CombatModeChanged -= HandleCombatModeChanged;
            StateManager.ShootTrail -= HandleShootTrail;

            EvoApplication.ActionChannels["GUIINVISIBLE"].Remove(HandleGUIInvisibleAction);

            StateManager.CurrentPlayerCharacter = null;
        }


        /// <summary>
        /// Shows or hides scene objects for shop items. It walks entries 1 through 58 of
        /// IDTOGAMEOBJECTMAP by position and treats each index as an IAPIdentifier value, so the
        /// map's order and the enum values must line up.
        /// </summary>
        private void DisplayItemShopItemsOnCharacter()
        {
            for (int i = 1; i < 59; ++i)
            {
                string itemName = IAPIdentifierGameToObjectMapper.IDTOGAMEOBJECTMAP.ElementAt(i).Value;

                if (itemName.Contains("NA_"))
                {
                    // The given item has no effect, we can skip it
                    continue;
                }

                bool upgradeAvailable = StateManager.IsUpgradeAvailable((IAPIdentifier) i);

                #region deactivating objects if not used

                //player has not unlocked this item, so we hide it (deactivate gameobjects,etc)
                 Debug.Log("deactivate [" + itemName + "] ? >> " + (!upgradeAvailable));
                // GameObject.Find returns only active objects; an object that is inactive at this
                // point takes the warning branch and is left as it is.
                GameObject tempObj = GameObject.Find(itemName);

                if (tempObj != null)
                {
                    tempObj.SetActiveRecursively(upgradeAvailable);
                }
                else
                {
                    Debug.LogWarning("cant find gameObject with name[" + itemName + "] is ItemName used for 2+ Abilities?");
                }

                #endregion deactivating objecs if not used
            }
        }

        /// <summary>
        /// Triggered through StateManager.ShootTrail. It starts a trail only in Combat, when none
        /// is showing, at least 3 seconds after the last one, and only if the infinite-trail
        /// upgrade is owned or a TRAIL slot has a count above 0.
        /// </summary>
        private void HandleShootTrail()
        {
            if (State == CharacterState.Combat && !_ShootTrailEnabled)
            {
                // Finds the trail slot by comparing each item's name with the name of the TRAIL
                // enum value.
                InventorySlot SlotTrailItem = this.Inventory.FirstOrDefault(p => p.Item.Name == IH_ItemType.TRAIL.ToString());

                if (Time.timeSinceLevelLoad - _TimeSinceLastTrail > 3f && (StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeToInfiniteTrails) || (SlotTrailItem != null && SlotTrailItem.Count > 0)))
                {
                    //Begin Cooldown
                    _TimeSinceLastTrail = Time.timeSinceLevelLoad;

                    //The Player has a Trail item, decrease count
                    if (SelectedWeapon.Name != null)
                    {
                        // An existing TRAIL slot is decremented whenever a trail starts and
                        // SelectedWeapon.Name is non-null, whichever of the two conditions allowed
                        // the trail.
                        if (SlotTrailItem != null)
                            SlotTrailItem.Count--;
                    }

                    _ShootTrailEnabled = true;
                    // _ShootTrailEnabled blocks new trails while one is showing, so with the
                    // default 10 second display the spacing between trails is set by the display
                    // time, not the 3 second cooldown.
                    StartCoroutine(_HandleShootTrail());
                }
            }
        }

        /// <summary>
        /// Waits for the display time, then hides the trail pool and clears the flag, so
        /// HandleShootTrail and LateUpdate stop treating the trail as active.
        /// </summary>
        private IEnumerator _HandleShootTrail()
        {
            yield return new WaitForSeconds(_SecondsToShowShootPreview);
           
            _ShootTrailPreviewGroup.SetActiveRecursively(false);
            _ShootTrailEnabled = false;
        }

        /// <summary>
        /// Subscribed to this character's StateChanged. Entering CombatShoot, as LateUpdate does
        /// when it accepts a shot, starts the inherited Shoot coroutine.
        /// </summary>
        private void HandleStateChanged(CharacterBase character, CharacterState state)
        {
            if (state == CharacterState.CombatShoot)
            {
                StartCoroutine(Shoot());
            }
        }

        /// <summary>
        /// Re-equips after a weapon switch in combat. It clears the hand slot, resets the bow and
        /// restarts the 2 second shot cooldown. It then attaches the new weapon and calls
        /// DecrementWeaponOrAmmunitionCount when attaching succeeds; if the weapon has no inventory
        /// slot, combat mode is turned off.
        /// </summary>
        private void HandleWeaponChangeInCombatMode()
        {
            InventorySlot newWeapon =
                this.Inventory.FirstOrDefault(p => p.Item is WeaponInfo && p.Item.ID == SelectedWeapon.ID);
            CharacterSheetSlot hand;
            if (Sheet.FindSlot(Evolution.Components.Character.UsageType.Weapon, out hand))
            {
                Sheet.ClearSlot(hand);
            }

            ResetBowWeapon();
            _LastTimeSinceThrow = Time.timeSinceLevelLoad;

            if (newWeapon != null)
            {
                if (Sheet.AttachItem(newWeapon.Item))
                {
                    DecrementWeaponOrAmmunitionCount(newWeapon);
                }
            }
            else
            {
                StateManager.CombatMode = false;
            }
        }

        /// <summary>
        /// Entering combat without a slot for the selected weapon, or with a zero count, turns
        /// combat mode back off and empties the hand. With a usable weapon it enters Combat,
        /// restarts the shot cooldown and attaches the weapon. Leaving combat returns to Normal,
        /// empties the hand and resets the bow.
        /// </summary>
        private void HandleCombatModeChanged(bool isCombat)
        {
            InventorySlot newWeapon =
                this.Inventory.FirstOrDefault(p => p.Item is WeaponInfo && p.Item.ID == SelectedWeapon.ID);
            if (isCombat && (newWeapon == null || newWeapon.Count == 0))
            {
                StateManager.CombatMode = false;
                CharacterSheetSlot hand;
                if (Sheet.FindSlot(Evolution.Components.Character.UsageType.Weapon, out hand))
                {
                    Sheet.ClearSlot(hand);
                }
            }
            else if (isCombat)
            {
                State = CharacterState.Combat;
                _LastTimeSinceThrow = Time.timeSinceLevelLoad;

                if (Sheet.AttachItem(newWeapon.Item))
                {
                    DecrementWeaponOrAmmunitionCount(newWeapon);
                }
            }
            else
            {
                State = CharacterState.Normal;
                CharacterSheetSlot hand;
                if (Sheet.FindSlot(Evolution.Components.Character.UsageType.Weapon, out hand))
                {
                    Sheet.ClearSlot(hand);
                }

                ResetBowWeapon();
            }
        }

        // Override the method to possibly use a different camera
        protected override void StartWeaponFollowCam(GameObject weaponObject, float height)
        {
            // Passes the thrown weapon and its height to the camera as the throw-follow target.
            Camera.GetComponent<CameraController>().setThrowCameraTarget(weaponObject, height);
        }

        /// <summary>
        /// Outside Combat nothing is re-equipped here; HandleCombatModeChanged attaches the
        /// selected weapon on the next combat entry.
        /// </summary>
        private void HandleSelectedWeaponChanged(ItemInfo weapon)
        {
            if (State == CharacterState.Combat)
            {
                HandleWeaponChangeInCombatMode();
            }
        }

        /// <summary>
        /// Produces the movement amount, world direction and jump flag for the base movement code.
        /// It returns zeros while input is disabled, while shooting with walking in combat allowed,
        /// or in the input's combat mode when walking in combat is not allowed.
        /// </summary>
        protected override void GetMotion(out float movement, out Vector3 targetDirection, out bool jumping)
        {
            if ((State == CharacterState.CombatShoot) && StateManager.WalkInCombatMode || !this.InputController.enabled)
            {
                movement = 0f;
                targetDirection = Vector3.zero;
                jumping = false;
                return;
            }
            else if (((this.InputController != null) && this.InputController.CombatMode || !this.InputController.enabled) &&
                     !StateManager.WalkInCombatMode)
            {
                movement = 0f;
                targetDirection = Vector3.zero;
                jumping = false;
                return;
            }

            // Raw input on the ground plane: horizontal as x, vertical as z.
            Vector3 raw = new Vector3(this.InputController.HorizontalInput, 0f, this.InputController.VerticalInput);

            // When walking in combat, only forward/back input is kept, and a rider cannot move
            // backward.
            if (State == CharacterState.Combat && StateManager.WalkInCombatMode)
            {
                float y = this.InputController.VerticalInput;

                if (IsRiding && y < 0f)
                {
                    y = 0f;
                }

                raw = new Vector3(0, 0, y);
            }

            // Normally input is relative to the camera; in combat walking it is relative to the
            // character's own facing.
            Vector3 targetFacingDir = Camera.transform.forward;

            if (State == CharacterState.Combat && StateManager.WalkInCombatMode)
            {
                targetFacingDir = transform.forward;
            }

            // Flattening keeps LookRotation level, so a tilted camera does not steer movement into
            // the ground or the air.
            targetFacingDir.y = 0.0f; // kill Y
            targetDirection = Quaternion.LookRotation(targetFacingDir)*raw;

            if (State == CharacterState.Combat && StateManager.WalkInCombatMode)
            {
               
                // Backward input in combat walking yields no direction, although movement is still
                // made negative further down.
                if (this.InputController.VerticalInput < 0f)
                {
                   
             
                        targetDirection = Vector3.zero;

                }
                else
                {
                    targetDirection.y = 0f;
                }
            }

            // Squaring softens small inputs: a vertical input of 0.5 gives 0.25. In combat walking
            // this is then halved on foot (0.125) or cut to 75 percent when riding, and made
            // negative for backward input.
            movement = raw.magnitude;
            movement = movement*movement;


            //IF Walking backwards Movement Changes
            if (State == CharacterState.Combat && StateManager.WalkInCombatMode)
            {
                //Check if the Player is riding, slow down
                if (IsRiding)
                {
                    movement *= 0.75f;
                }
                else
                {
                    movement *= 0.5f;
                }

                if (this.InputController.VerticalInput < 0f)
                {
                    movement *= -1f;
                }
            }

            // Jumping
            jumping = false;

            // Jumping needs the Jumping upgrade, an unpaused game, the Normal state, ground
            // contact and no riding.
            if (StateManager.IsUpgradeAvailable(IAPIdentifier.Jumping) && Time.timeScale > 0.0f)
            {
                if ((State == CharacterState.Normal) && IsGrounded && !IsRiding)
                {
                    JumpButtonPressed = false;
                    // Any touch that began this frame and whose screen ray first hits the player's
                    // own object counts as a jump press, in addition to JumpInput above 0.
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {
                            // Construct a ray from the current touch coordinates
                            Ray ray = Camera.gameObject.camera.ScreenPointToRay(Input.GetTouch(i).position);

                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit))
                            {
                                if (hit.collider.gameObject == this.gameObject)
                                {
                                    JumpButtonPressed = true;
                                }
                            }
                        }
                    }

                    if (JumpButtonPressed || (this.InputController.JumpInput > 0.0f))
                    {
                        jumping = true;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the plain AnimationController component, which DisableCharacterInput and
        /// EnableCharacterInput later toggle.
        /// </summary>
        protected override void CreateAnimationController()
        {
            this.gameObject.AddComponent<AnimationController>();
        }

        /// <summary>
        /// Totals the Value of every queued sample; an empty queue gives 0.
        /// </summary>
        private float Sum(Queue<TimeQueueItem> items)
        {
            float result = 0.0f;

            foreach (var item in items)
            {
                result += item.Value;
            }

            return result;
        }

        /// <summary>
        /// Converts the per-second motion into this frame's displacement before handing it to
        /// Avoidance.JumpMove.
        /// </summary>
        protected override void Move(Vector3 total)
        {
            total *= Time.deltaTime;
            Avoidance.JumpMove(total);
        }

        /// <summary>
        /// On Level_12, gravity is the negated ChildCharacterSettings.Gravity, so 5 becomes -5.
        /// Elsewhere it is Physics.gravity.y, which is negative under Unity's default settings.
        /// </summary>
        protected override float GetGravity()
        {
            return _IsLevel12 ? -MiscLibrary.ChildCharacterSettings.Gravity : Physics.gravity.y;
        }

        #endregion

        /// <summary>
        /// Unmatched values keep the button click default. A null clip is skipped; otherwise the
        /// clip plays once on the camera's audio source at the effects volume.
        /// </summary>
        public void PlayFeedbackSound(FeedbackSound sound)
        {
            AudioClip soundToPlay = IHData.Instance.ButtonClickSound;

            //Play a Sound
            switch (sound)
            {
                case FeedbackSound.PointsIncrease:
                    soundToPlay = IHData.Instance.PointsAddSound;
                    break;
                case FeedbackSound.PointsDecrease:
                    soundToPlay = IHData.Instance.PointsRemoveSound;
                    break;
                case FeedbackSound.ItemPickedUp:
                    soundToPlay = IHData.Instance.ItemClickSound;
                    break;
                case FeedbackSound.ButtonClicked:
                    soundToPlay = IHData.Instance.ButtonClickSound;
                    break;
                case FeedbackSound.ButtonActive:
                    soundToPlay = IHData.Instance.ButtonActive;
                    break;
                case FeedbackSound.ButtonInactive_1:
                    soundToPlay = IHData.Instance.ButtonInactive_1;
                    break;
                case FeedbackSound.ButtonInactive_2:
                    soundToPlay = IHData.Instance.ButtonInactive_2;
                    break;
            }

            if (soundToPlay != null)
            {
                this.Camera.audio.PlayOneShot(soundToPlay, StateManager.EffectsVolume);
            }
        }

        /// <summary>
        /// Input is turned off first; GetMotion also returns no motion while InputController is
        /// disabled.
        /// </summary>
        public void DisableCharacterInput()
        {
            this.InputController.enabled = false;

            this.GetComponent<CharacterController>().enabled = false;
            this.GetComponent<AnimationController>().enabled = false;
        }

        /// <summary>
        /// Re-enables the movement controller and animation before input, the reverse of the
        /// disable order.
        /// </summary>
        public void EnableCharacterInput()
        {
            this.GetComponent<CharacterController>().enabled = true;
            this.GetComponent<AnimationController>().enabled = true;
            this.InputController.enabled = true;
        }

        public virtual void HorseMountButtonPressed()
        {
        }

        /// <summary>
        /// Shows the smell particles while combat mode is on or NPCSmellSense.FoeInDistanceOfCount
        /// is above 0, and only while the wind strength is above 0; otherwise it hides them.
        /// </summary>
        protected void UpdateSmellParticles()
        {
            //are we in combat mode or is an enemy nearby
            if ((StateManager.CombatMode || NPCSmellSense.FoeInDistanceOfCount > 0) &&
                WindObject.GetWindStrength() > 0.0f)
            {
                //display smell
                if (theParticlesTransform != null &&
                    !theParticlesTransform.gameObject.active)
                {
                    theParticlesTransform.gameObject.SetActiveRecursively(true);
                    
                }
            }
            else
            {
                if (theParticlesTransform != null &&
                    theParticlesTransform.gameObject.active)
                {
                    theParticlesTransform.gameObject.SetActiveRecursively(false);
                }
            }

            if (theParticlesTransform != null &&
                theParticlesTransform.gameObject.active)
            {
                if (theParticlesTransform != null)
                {
                    // Particles are turned 180 degrees from the wind direction, so a wind
                    // direction of 90 gives a yaw of 270.
                    theParticlesTransform.rotation = Quaternion.Euler(new Vector3(0f, (WindObject.GetWindDirection() + 180f)%360f, 0f));
                }
            }
        }

        #endregion
    }
}
