using System;
using System.Collections;
using System.Linq;
using Evolution.Components.Character;
using Evolution.Components.Character.Items;
using Evolution.IAP;
using Evolution.IndianHunter.Components;
using Evolution.IndianHunter.World.Weapons;
using Evolution.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Character
{
    /// <summary>
    /// Base of the player and of every NPC: owns quests, inventory and character sheet, moves the
    /// character every frame by the motion its subclass asks for, and keeps its state, movement
    /// state and selected weapon.
    /// </summary>
    [RequireComponent(typeof(LocalAvoidance))]
    public abstract class CharacterBase : InteractiveObject, ICharacter
    {
        #region Fields

        private QuestManager _Quests;
        private Inventory _Inventory;
        private CharacterSheet _Sheet;
        private CharacterController _Controller;

        private CharacterState _State = CharacterState.Normal;
        private CharacterState _StateBeforeShoot = CharacterState.Normal;
        private MovementState _MovementState = MovementState.Unknown;
        private WeaponInfo _SelectedWeapon;

        /// <summary>
        /// Upward speed in units per second; gravity lowers it while in the air.
        /// </summary>
        private float _VerticalSpeed;
        private bool _IsJumping;

        protected float _LeanForwardAngle;
        protected float _LeanBackwardAngle;
        protected float _TomahawkAngle;
        protected float _CurrentWeaponWindEffectStrength;

        /// <summary>
        /// The bow prop held in the left hand (with its animation "Intro"), set on the prefab.
        /// </summary>
        public GameObject BowItemLeftHand;

        #endregion

        #region Events

        public event CharacterStateChangedHandler<CharacterState> StateChanged;
        public event CharacterStateChangedHandler<MovementState> MovementStateChanged;
        /// <summary>
        /// Raised every frame after the player moved (the camera follows in it).
        /// </summary>
        public event CharacterMovedHandler Moved;
        public event Action<ItemInfo> SelectedWeaponChanged;
        /// <summary>
        /// Raised once quests, inventory and sheet exist.
        /// </summary>
        public event Action CharacterInitialized;
        /// <summary>
        /// Raised when an animal wounds this character.
        /// </summary>
        public event Action PlayerHit;

        #endregion

        #region Properties

        public QuestManager Quests
        {
            get { return _Quests; }
        }

        public Inventory Inventory
        {
            get { return _Inventory; }
        }

        public CharacterSheet Sheet
        {
            get { return _Sheet; }
        }

        protected virtual CharacterSheetInfo CharacterSheetSettings
        {
            get { return MiscLibrary.DefaultCharacterSheet; }
        }

        protected abstract CharacterInfo CharacterSettings { get; }

        protected LocalAvoidance Avoidance { get; private set; }

        public CharacterState State
        {
            get { return _State; }
            set
            {
                if (_State != value)
                {
                    if (value == CharacterState.CombatShoot)
                    {
                        _StateBeforeShoot = _State;
                    }
                    _State = value;
                    var handler = StateChanged;
                    if (handler != null)
                    {
                        handler(this, value);
                    }
                }
            }
        }

        public MovementState MovementState
        {
            get { return _MovementState; }
            set
            {
                if (_MovementState != value)
                {
                    _MovementState = value;
                    var handler = MovementStateChanged;
                    if (handler != null)
                    {
                        handler(this, value);
                    }
                }
            }
        }

        public WeaponInfo SelectedWeapon
        {
            get { return _SelectedWeapon; }
            set
            {
                if (_SelectedWeapon != value)
                {
                    _SelectedWeapon = value;

                    // The wind bends the scent-trail preview as much as it bends this weapon.
                    GameObject prefab = value != null ? ItemLibrary.GetItemPrefab(value) : null;
                    WeaponBase weapon = prefab != null ? prefab.GetComponent<WeaponBase>() : null;
                    _CurrentWeaponWindEffectStrength = weapon != null ? weapon.GetWindEffectStrength : 0f;

                    var handler = SelectedWeaponChanged;
                    if (handler != null)
                    {
                        handler(value);
                    }
                }
            }
        }

        /// <summary>
        /// Current speed, 0 (standing) to 1 (full speed), following the asked movement smoothly.
        /// </summary>
        public float MovementSpeed { get; private set; }

        /// <summary>
        /// Speeds from which the character runs, trots (0: never), walks and sneaks.
        /// </summary>
        public float MovementRun { get; set; }
        public float MovementTrot { get; set; }
        public float MovementWalk { get; set; }
        public float MovementSneak { get; set; }

        public bool IsMoving { get; private set; }

        public bool IsGrounded
        {
            get { return _Controller.isGrounded; }
        }

        public bool IsRiding { get; set; }
        public bool IsHorse { get; set; }
        public bool Entered { get; set; }
        public bool AllowAutomaticIdleAnimation { get; set; }

        #endregion

        protected CharacterBase()
        {
            MovementRun = 0.95f;
            MovementTrot = 0f;
            MovementWalk = 0.3f;
            MovementSneak = 0.02f;
            AllowAutomaticIdleAnimation = true;
        }

        #region Unity Methods

        protected virtual void Awake()
        {
            _Quests = new QuestManager(this);
            _Inventory = new Inventory();
            _Sheet = new CharacterSheet(CharacterSheetSettings, this);
            _Controller = GetComponent<CharacterController>();
            Avoidance = GetComponent<LocalAvoidance>();

            CreateAnimationController();

            var handler = CharacterInitialized;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Moves the character by the motion GetMotion asks for: turns toward the target direction,
        /// follows the asked speed, jumps and falls, then sets the movement state.
        /// </summary>
        protected virtual void Update()
        {
            float movement;
            Vector3 targetDirection;
            bool jumping;
            GetMotion(out movement, out targetDirection, out jumping);

            targetDirection.y = 0f;
            if (targetDirection.sqrMagnitude > 0.0001f)
            {
                float rotationSpeed = State == CharacterState.Combat || State == CharacterState.CombatShoot
                    ? CharacterSettings.CombatRotationSpeed
                    : CharacterSettings.RotationSpeed;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(targetDirection), rotationSpeed*Time.deltaTime);
            }

            // A negative movement walks backwards.
            bool backwards = movement < 0f;
            MovementSpeed = Mathf.MoveTowards(MovementSpeed, Mathf.Abs(movement), Time.deltaTime/CharacterSettings.SpeedSmoothing);

            bool startsJump = jumping && IsGrounded;
            if (IsGrounded)
            {
                _VerticalSpeed = startsJump ? Mathf.Sqrt(-2f*GetGravity()*CharacterSettings.JumpHeight) : 0f;
            }
            _VerticalSpeed += GetGravity()*Time.deltaTime;

            float speed = IsRiding ? CharacterSettings.RideSpeed : CharacterSettings.RunSpeed;
            Move(transform.forward*((backwards ? -MovementSpeed : MovementSpeed)*speed) + Vector3.up*_VerticalSpeed);

            _IsJumping = startsJump || _IsJumping && !IsGrounded;
            MovementState state = _GetMovementState(backwards);
            IsMoving = state != MovementState.Idle;
            MovementState = state;
        }

        protected virtual void LateUpdate()
        {
        }

        /// <summary>
        /// The character's quests stop with it, so their conditions leave the static events and channels.
        /// </summary>
        protected virtual void OnDestroy()
        {
            foreach (Quest quest in _Quests)
            {
                quest.Stop();
            }
        }

        #endregion

        #region Motion

        protected abstract void GetMotion(out float movement, out Vector3 targetDirection, out bool jumping);

        /// <summary>
        /// Moves the character by a velocity (units per second).
        /// </summary>
        protected abstract void Move(Vector3 total);

        protected abstract void CreateAnimationController();

        /// <summary>
        /// Vertical acceleration (negative is down).
        /// </summary>
        protected virtual float GetGravity()
        {
            return Physics.gravity.y;
        }

        /// <summary>
        /// The late part of the player's frame: tells the listeners (camera, tutorials) where the
        /// player is now.
        /// </summary>
        protected void LateUpdatePlayer()
        {
            var handler = Moved;
            if (handler != null)
            {
                handler(this);
            }
        }

        private MovementState _GetMovementState(bool backwards)
        {
            if (_IsJumping)
                return MovementState.Jump;

            MovementState state = MovementState.Idle;
            if (MovementSpeed >= MovementRun)
                state = MovementState.Run;
            else if (MovementTrot > 0f && MovementSpeed >= MovementTrot)
                state = MovementState.Trot;
            else if (MovementSpeed >= MovementWalk)
                state = MovementState.Walk;
            else if (MovementSpeed > MovementSneak)
                state = MovementState.Sneak;

            // Backwards there is only walking and sneaking.
            if (backwards && state != MovementState.Idle)
                state = state == MovementState.Sneak ? MovementState.SneakBack : MovementState.WalkBack;
            return state;
        }

        #endregion

        #region Combat

        /// <summary>
        /// Throws the weapon in hand at the release point of its throw animation, along the
        /// character's facing lifted by the aim angle, then takes the next one from the inventory
        /// and returns to the state before the shot.
        /// </summary>
        public IEnumerator Shoot()
        {
            CharacterSheetSlot hand;
            if (Sheet.FindSlot(UsageType.Weapon, out hand) && hand.Item != null)
            {
                ItemInfo item = hand.Item;
                var weapon = item as RangedWeaponInfo;
                if (weapon != null && weapon.Animation != null && animation != null && animation[weapon.Animation] != null)
                {
                    yield return new WaitForSeconds(animation[weapon.Animation].length*weapon.AnimationFactor + weapon.AnimationOffset);
                }

                // Leaving combat while the throw animation runs puts the weapon back instead.
                ItemInfo removed;
                if (hand.Item == item && Sheet.ClearSlot(hand, out removed))
                {
                    GameObject prefab = ItemLibrary.GetItemPrefab(item);
                    if (prefab != null)
                    {
                        float angle = 0f;
                        if (weapon != null)
                        {
                            switch (weapon.Classification)
                            {
                                case WeaponInfo.WeaponClassification.Spear:
                                    angle = _LeanForwardAngle;
                                    break;
                                case WeaponInfo.WeaponClassification.Bow:
                                    angle = _LeanBackwardAngle;
                                    break;
                                case WeaponInfo.WeaponClassification.Tomahawk:
                                    angle = _TomahawkAngle;
                                    break;
                            }
                        }

                        Vector3 start = transform.position + Vector3.up*1.5f + transform.forward*0.5f;
                        Quaternion direction = transform.rotation*Quaternion.Euler(-angle, 0f, 0f);
                        GameObject weaponObject = Instantiate(prefab, start, direction) as GameObject;

                        // The thrown weapon is named after its weapon identifier, under which its
                        // throws and hits are counted.
                        WeaponBase weaponBase = weaponObject.GetComponent<WeaponBase>();
                        if (weaponBase != null && weaponBase.Stats.name != null)
                        {
                            weaponObject.name = weaponBase.Stats.name;
                            StateManager.PlayerData.WeaponSaveList.UpdateWeaponThrowCount((int)IAPIdentifierDataMapper.getWeaponIdentifierFromWeaponIdentifier(weaponObject.name));
                        }

                        Weidenring ring = weaponObject.GetComponent<Weidenring>();
                        if (ring != null)
                        {
                            ring.Push(weaponObject.transform.forward);
                        }

                        StartWeaponFollowCam(weaponObject, transform.position.y);
                    }

                    InventorySlot slot = Inventory.FirstOrDefault(p => p.Item == item);
                    if (slot != null && slot.Count > 0 && Sheet.AttachItem(item, hand))
                    {
                        DecrementWeaponOrAmmunitionCount(slot);
                    }
                }
            }

            if (State == CharacterState.CombatShoot)
            {
                State = _StateBeforeShoot;
            }
        }

        /// <summary>
        /// Lets a camera follow the thrown weapon; characters without one do nothing.
        /// </summary>
        protected virtual void StartWeaponFollowCam(GameObject weaponObject, float height)
        {
        }

        /// <summary>
        /// Takes one weapon (or arrow) out of the slot, unless the ammunition is infinite.
        /// </summary>
        protected void DecrementWeaponOrAmmunitionCount(InventorySlot slot)
        {
            if (!StateManager.IsInfiniteAmmunitionUpgradeAvailableForWeapon(slot.Item))
            {
                slot.Count--;
            }
        }

        /// <summary>
        /// Puts the bow prop back to the start of its draw.
        /// </summary>
        protected void ResetBowWeapon()
        {
            if (BowItemLeftHand != null)
            {
                BowItemLeftHand.animation["Intro"].time = 0;
                BowItemLeftHand.animation.Sample();
                BowItemLeftHand.animation.Stop();
            }
        }

        /// <summary>
        /// An animal hit this character.
        /// </summary>
        public void Wound()
        {
            var handler = PlayerHit;
            if (handler != null)
            {
                handler();
            }
        }

        #endregion
    }
}
