/*
 * Drives the player's legacy Unity Animation component for the hunter character from character
 * events. Awake subscribes to the character's movement-state, state and selected-weapon events.
 * Start configures clip layers, blend and wrap modes, and picks one additive lean clip per weapon.
 * Update sets those lean weights each frame from the character's lean angles. The handlers
 * cross-fade locomotion, weapon intro, aim and throw clips, and use a delayed coroutine so the aim
 * clip follows the intro only if the character is still in combat.
 */
using Evolution.Components.Character;
using Evolution.Components.Character.Items;
using UnityEngine;
using System.Collections;

namespace Evolution.IndianHunter.Character.Player
{
    /// <summary>
    /// This Class handles the whole animation blending and playing (special movements) in the indian hunterscenario
    /// </summary>
    [AddComponentMenu("")]
    public class AnimationController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Resolved once in Awake; all handlers and the per-frame weight update read the character
        /// through this reference.
        /// </summary>
        private CharacterBase _Character;

        /// <summary>
        /// Additive lean clip chosen in Start for the spear. Update drives its weight, and
        /// HandleStateChanged enables it only while the spear is aimed. Null when no matching clip
        /// exists.
        /// </summary>
        private AnimationState _SpearLeanforward;
        private AnimationState _BowLeanBack;
        private AnimationState _TomahawkLeanBack;

        private float _walkSpeed = 0.5f;
        private float _trotSpeed = 0.75f;
        private float _runSpeed = 1.0f;

        MovementState state;

        #endregion Fields

        #region Unity Core Methods

        /// <summary>
        /// Awakes this script instance.
        /// </summary>
        private void Awake()
        {
            // If the player character is not a CharacterBase, this stays null and no handler is
            // attached. Start and Update then find no PlayerCharacter and do nothing.
            _Character = EvoApplication.PlayerCharacter as CharacterBase;

            if (_Character != null)
            {
                _Character.MovementStateChanged += HandleMovementStateChanged;
                _Character.StateChanged += HandleStateChanged;
                _Character.SelectedWeaponChanged += HandleSelectedWeaponChanged;
            }
            else
                Debug.LogWarning("No Character Found in AnimationController");
        }
 
        /// <summary>
        /// Start this script instance.
        /// </summary>
        private void Start()
        {
            // All clip setup below needs a PlayerCharacter; any other character type leaves every
            // clip at its imported settings.
            PlayerCharacter player = _Character as PlayerCharacter;

            if (player != null)
            {
                // ClampForever holds the last frame of the jump after it ends, instead of snapping
                // back to the first frame.
                if (animation["Jump"] != null)
                    animation["Jump"].wrapMode = WrapMode.ClampForever;

                if (animation["SpearLeanforward"] != null)
                {
                    // Layer 10 with additive blending puts the lean on top of the base and aim
                    // poses rather than replacing them. ClampForever keeps the lean pose held
                    // while Update varies its weight.
                    _SpearLeanforward = animation["SpearLeanforward"];
                    _SpearLeanforward.layer = 10;
                    _SpearLeanforward.blendMode = AnimationBlendMode.Additive;
                    _SpearLeanforward.wrapMode = WrapMode.ClampForever;
                }
                // In walk-in-combat mode the walking variant overwrites the field set just above,
                // so only this clip gets weights and enable toggles afterwards.
                if (animation["spear_walk_leanforward"] != null && StateManager.WalkInCombatMode)
                {
                    _SpearLeanforward = animation["spear_walk_leanforward"];
                    _SpearLeanforward.layer = 10;
                    _SpearLeanforward.blendMode = AnimationBlendMode.Additive;
                    _SpearLeanforward.wrapMode = WrapMode.ClampForever;
                    // Starting at normalizedTime 1 with ClampForever samples the clip's final,
                    // fully leaned frame; weight alone then scales how much of it shows.
                    _SpearLeanforward.normalizedTime = 1;
                }
                else
                    Debug.Log("Animation spear_walk_leanforward not found");

                if (animation["BowLeanback"] != null)
                {
                    _BowLeanBack = animation["BowLeanback"];
                    _BowLeanBack.layer = 10;
                    _BowLeanBack.blendMode = AnimationBlendMode.Additive;
                    _BowLeanBack.wrapMode = WrapMode.ClampForever;
                    _BowLeanBack.normalizedTime = 1;
                }
                // Same override pattern as the spear: the walking bow lean replaces the standing
                // one when walk-in-combat mode is on.
                if (animation["Bow_walk_Leanback"] != null && StateManager.WalkInCombatMode)
                {
                    _BowLeanBack = animation["Bow_walk_Leanback"];
                    _BowLeanBack.layer = 10;
                    _BowLeanBack.blendMode = AnimationBlendMode.Additive;
                    _BowLeanBack.wrapMode = WrapMode.ClampForever;
                    _BowLeanBack.normalizedTime = 1;
                }
                else
                    Debug.Log("Animation Bow_walk_Leanback not found");
                
                // The standing tomahawk aim loops, so it can stay on screen for as long as the
                // character remains in combat.
                if (animation["TomahawkAim"] != null)
                    animation["TomahawkAim"].wrapMode = WrapMode.Loop;
                if (animation["TomahawkAimLeanback"] != null)
                {
                    _TomahawkLeanBack = animation["TomahawkAimLeanback"];
                    _TomahawkLeanBack.layer = 10;
                    _TomahawkLeanBack.blendMode = AnimationBlendMode.Additive;
                    _TomahawkLeanBack.wrapMode = WrapMode.ClampForever;
                    _TomahawkLeanBack.normalizedTime = 1;
                }
                // Same override pattern again, for the walking tomahawk lean.
                if (animation["Tomahawk_walk_AimLeanback"] != null && StateManager.WalkInCombatMode)
                {
                    _TomahawkLeanBack = animation["Tomahawk_walk_AimLeanback"];
                    _TomahawkLeanBack.layer = 10;
                    _TomahawkLeanBack.blendMode = AnimationBlendMode.Additive;
                    _TomahawkLeanBack.wrapMode = WrapMode.ClampForever;
                    _TomahawkLeanBack.normalizedTime = 1;
                }
                else
                    Debug.Log("Animation Tomahawk_walk_AimLeanback not found");
                
                // The walking combat clips go on layer 5 with normal blending, so they stay
                // separate from the lean layer 10. StartIdleAfterUnmountOrCombatMode relies on
                // layer 5 to stop them.
                if (StateManager.WalkInCombatMode)
                {
                    if (animation["spear_walk_aim"] != null)
                    {
                        animation["spear_walk_aim"].layer = 5;
                        animation["spear_walk_aim"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation spear_walk_aim not found");

                    if (animation["spear_walk_intro"] != null)
                    {
                        animation["spear_walk_intro"].layer = 5;
                        animation["spear_walk_intro"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation spear_walk_intro not found");

                    if (animation["SpearThrow"] != null)
                    {
                        animation["SpearThrow"].layer = 5;
                        animation["SpearThrow"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation SpearThrow not found");

                    if (animation["Bow_walk_Aim"] != null)
                    {
                        animation["Bow_walk_Aim"].layer = 5;
                        animation["Bow_walk_Aim"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation Bow_walk_Aim not found");

                    if (animation["Bow_walk_Intro"] != null)
                    {
                        animation["Bow_walk_Intro"].layer = 5;
                        animation["Bow_walk_Intro"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation Bow_walk_Intro not found");

                    if (animation["BowShoot"] != null)
                    {
                        animation["BowShoot"].layer = 5;
                        animation["BowShoot"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation BowShoot not found");

                    if (animation["Tomahawk_walk_Aim"] != null)
                    {
                        animation["Tomahawk_walk_Aim"].layer = 5;
                        animation["Tomahawk_walk_Aim"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation Tomahawk_walk_Aim not found");

                    if (animation["Tomahawk_walk_Intro"] != null)
                    {
                        animation["Tomahawk_walk_Intro"].layer = 5;
                        animation["Tomahawk_walk_Intro"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation Tomahawk_walk_Intro not found");

                    if (animation["TomahawkThrow"] != null)
                    {
                        animation["TomahawkThrow"].layer = 5;
                        animation["TomahawkThrow"].blendMode = AnimationBlendMode.Blend;
                    }
                    else
                        Debug.Log("Animation TomahawkThrow not found");
                }
            }
        }

        /// <summary>
        /// Updates this script instance.
        /// </summary>
        private void Update()
        {
            // Runs every frame, so lean weights follow the character's angles continuously, even
            // while a lean clip is disabled.
            PlayerCharacter player = _Character as PlayerCharacter;

            if (player != null)
            {
                // Weight falls linearly as the forward angle rises. At 0° it is 1, at 22.5° it is
                // (45-22.5)/45 = 0.5, and at 45° or more it clamps to 0. Negative angles clamp to
                // 1.
                if (_SpearLeanforward != null)
                    _SpearLeanforward.weight = Mathf.Clamp((45f - player.LeanForwardAngle) / 45f, 0f, 1f);

                // The expression reduces to angle / max. At 0 it gives weight 0, at half the
                // maximum it gives 0.5, and at or beyond the maximum it clamps to 1.
                if (_BowLeanBack != null)
                    _BowLeanBack.weight = Mathf.Clamp(1f- (PlayerCharacter.BOW_ANIM_LEAN_BACKWARD_MAX - player.LeanbackwardAngle) / PlayerCharacter.BOW_ANIM_LEAN_BACKWARD_MAX, 0f, 1f);

                // Same form as the bow: weight equals the tomahawk angle divided by its maximum,
                // clamped to 0..1.
                if (_TomahawkLeanBack != null)
                    _TomahawkLeanBack.weight = Mathf.Clamp(1f - (PlayerCharacter.TOMAHAWK_LEAN_BACKWARD_MAX - player.TomahawkAngle) / PlayerCharacter.TOMAHAWK_LEAN_BACKWARD_MAX, 0f, 1f);
            }
        }

        #endregion Unity Core Methods

        #region Private Methods

        /// <summary>
        /// Maps movement states to clips by name: the clip name is the enum name, or the enum name
        /// plus "A" for the idle variant. A missing clip name makes the speed assignment index a
        /// null state.
        /// </summary>
        private void HandleMovementStateChanged(CharacterBase character, MovementState state)
        {
            // Normal and riding states use plain locomotion; combat and shooting are handled in
            // the else branch.
            if (MiscLibrary.PlayerIsNormalOrIsRiding(character.State))
            {
                // Idle plays "IdleA" with a slower 0.4 s fade than the 0.2 s used for moving
                // clips.
                if (state == MovementState.Idle)
                    animation.CrossFade(state.ToString() + "A", 0.4f);
                else
                {
                    // When this is the controlled character walking in Level_03, or once it has
                    // Entered, the walk is replaced by the "SearchWalk" clip.
                    if (_Character == character && (StateManager.LevelStates.Level == Level.Level_03 || character.Entered) && 
                        state == MovementState.Walk)
                        animation.CrossFade("SearchWalk", 0.2f);
                    else
                    {
                        // The speed is reset to 1 because the combat branch below can leave Walk
                        // or Sneak playing at -1 for backward movement.
                        animation[state.ToString()].speed = 1;
                        animation.CrossFade(state.ToString(), 0.2f);
                    }
                }
            }
            else
            {
                if (character.State == CharacterState.Combat)
                {
                    if (state == MovementState.Idle)
                        animation.CrossFade(state.ToString() + "A", 0.4f);
                    else
                    {
                        var animationName = state.ToString();
                        // Backward states reuse the forward clip played in reverse. WalkBack plays
                        // "Walk" at speed -1, and SneakBack plays "Sneak" at speed -1.
                        if (state == MovementState.WalkBack || state == MovementState.SneakBack)
                        {
                            if (state == MovementState.WalkBack)
                                animationName = MovementState.Walk.ToString();
                            else
                                animationName = MovementState.Sneak.ToString();

                            animation[animationName].speed = -1;
                        }
                        else
                        {
                            // In combat a trot is shown with the Sneak clip at normal speed, so no
                            // combat trot clip is needed.
                            if (animationName == "Trot") 
                                animationName = MovementState.Sneak.ToString();
                            animation[animationName].speed = 1;
                        }
                        animation.CrossFade(animationName, 0.2f);
                    }
                }
                // While shooting, every movement state maps to its "A" variant clip, for example
                // Walk to "WalkA".
                if (character.State == CharacterState.CombatShoot)
                {
                    animation.CrossFade(state.ToString() + "A", 0.4f);
                }
            }
        }

        /// <summary>
        /// Re-runs the combat entry for the new weapon, so its intro and aim clips play and the
        /// matching lean is enabled. Outside combat a weapon change has no visible effect here.
        /// </summary>
        private void HandleSelectedWeaponChanged(ItemInfo weapon)
        {
            if (_Character.State == CharacterState.Combat)
                HandleStateChanged(_Character, _Character.State);
        }

        /// <summary>
        /// Entering Combat plays the selected weapon's intro, disables the other weapons' leans,
        /// and schedules its aim clip. Leaving to a normal or riding state returns to idle.
        /// CombatShoot plays the weapon's throw or shoot clip.
        /// </summary>
        private void HandleStateChanged(CharacterBase character, CharacterState state)
        {
            Debug.Log("state changed: " + state);
            if (state == CharacterState.Combat)
            {
                // The weapon checks are separate ifs, but a weapon has one classification, so at
                // most one branch runs.
                if (character.SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Spear)
                {
                    if (StateManager.WalkInCombatMode) 
                    {
                        // StopSameLayer cuts the other clips on the intro's layer instead of
                        // fading them. In walk mode that is layer 5, set in Start.
                        animation.CrossFade("spear_walk_intro", 0.3f, PlayMode.StopSameLayer);
                        if (_BowLeanBack != null) _BowLeanBack.enabled = false;
                        if (_TomahawkLeanBack != null) _TomahawkLeanBack.enabled = false;

                        // The aim clip is scheduled 0.3 s before the intro ends so the 0.2 s fade
                        // finishes as the intro does. For a 1.0 s intro the aim starts at 0.7 s.
                        // If the state has left Combat by then, neither the aim nor the lean is
                        // applied.
                        StartCoroutine(StartAnimation("spear_walk_aim", animation["spear_walk_intro"].length - 0.3f, 0.2f, condition: () => character.State == CharacterState.Combat, 
                            completeAction: () => 
                            {
                                if (_SpearLeanforward != null) _SpearLeanforward.enabled = true;
                            }));
                    }
                    else
                    {
                        animation.CrossFade("SpearIntro", 0.3f, PlayMode.StopSameLayer);
                        if (_BowLeanBack != null) _BowLeanBack.enabled = false;
                        if (_TomahawkLeanBack != null) _TomahawkLeanBack.enabled = false;
                        // Same timing as the walking variant: for a 1.0 s SpearIntro, SpearAim
                        // begins fading in at 0.7 s.
                        StartCoroutine(StartAnimation("SpearAim", animation["SpearIntro"].length - 0.3f, 0.2f, condition: () => character.State == CharacterState.Combat, 
                            completeAction: () => 
                            {
                                if (_SpearLeanforward != null) _SpearLeanforward.enabled = true;
                            }));
                    }
                }
                if (character.SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Tomahawk)
                {
                    if (StateManager.WalkInCombatMode)
                    {
                        // Unlike the spear, the tomahawk intro uses the default play mode, so
                        // other clips on its layer fade out over 0.3 s rather than being stopped.
                        animation.CrossFade("Tomahawk_walk_Intro", 0.3f);
                        if (_BowLeanBack != null) _BowLeanBack.enabled = false;
                        if (_SpearLeanforward != null) _SpearLeanforward.enabled = false;

                        // The tomahawk lean is enabled only after the aim clip begins, matching
                        // the spear's order.
                        StartCoroutine(StartAnimation("Tomahawk_walk_Aim", animation["Tomahawk_walk_Intro"].length - 0.3f, 0.2f, condition: () => character.State == CharacterState.Combat,
                            completeAction: () => 
                            {
                                if (_TomahawkLeanBack != null) _TomahawkLeanBack.enabled = true;
                            }));
                    }
                    else
                    {
                        animation.CrossFade("TomahawkIntro", 0.3f);
                        if (_BowLeanBack != null) _BowLeanBack.enabled = false;
                        if (_SpearLeanforward != null) _SpearLeanforward.enabled = false;

                        StartCoroutine(StartAnimation("TomahawkAim", animation["TomahawkIntro"].length - 0.3f, 0.2f, condition: () => character.State == CharacterState.Combat,
                            completeAction: () => 
                            {
                              if (_TomahawkLeanBack != null) _TomahawkLeanBack.enabled = true;
                            }));
                    }
                }
                if (character.SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Bow)
                {
                    if (StateManager.WalkInCombatMode) 
                    {
                        Debug.Log("1");
                        animation.CrossFade("Bow_walk_Intro", 0.3f); 
                        if (_SpearLeanforward != null) _SpearLeanforward.enabled = false;
                        if (_TomahawkLeanBack != null) _TomahawkLeanBack.enabled = false;

                        Debug.Log("2");
                        // The bow object has its own Animation; rewinding "Intro" to 0 before Play
                        // restarts the bow's draw in step with the character's intro.
                        if (character.BowItemLeftHand != null)
                        {
                            character.BowItemLeftHand.animation["Intro"].time = 0;
                            character.BowItemLeftHand.animation.Play("Intro");
                        }
                        
                        Debug.Log("3");
                        // Walk-mode bow timing differs: the aim starts just 0.05 s before the
                        // intro ends, with no blend, so a 1.0 s intro switches at 0.95 s.
                        StartCoroutine(StartAnimation("Bow_walk_Aim",animation["Bow_walk_Intro"].length - 0.05f, 0f, condition: () => character.State == CharacterState.Combat,
                            completeAction: () => { if (_BowLeanBack != null) _BowLeanBack.enabled = true; }));
                        Debug.Log("4");
                     }
                    else
                    {
                        animation.CrossFade("BowIntro", 0.3f);
                        if (_SpearLeanforward != null) _SpearLeanforward.enabled = false;
                        if (_TomahawkLeanBack != null) _TomahawkLeanBack.enabled = false;

                        if (character.BowItemLeftHand != null)
                        {
                            character.BowItemLeftHand.animation["Intro"].time = 0;
                            character.BowItemLeftHand.animation.Play("Intro");
                        }

                        // Standing bow timing matches the other weapons: start the aim 0.3 s
                        // before the end with a 0.2 s blend.
                        StartCoroutine(StartAnimation("BowAim", animation["BowIntro"].length - 0.3f, 0.2f, condition: () => character.State == CharacterState.Combat,
                            completeAction: () => { if (_BowLeanBack != null) _BowLeanBack.enabled = true; }));
                    }
                }
            }
            else if(MiscLibrary.PlayerIsNormalOrIsRiding(state))
                StartIdleAfterUnmountOrCombatMode();

            // Checked after the Combat branch. CombatShoot is neither Combat nor a normal or
            // riding state, so only this block acts on it.
            if (state == CharacterState.CombatShoot)
            {
                if (character.SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Spear)
                {
                    // The quick 0.1 s fade and StopSameLayer make the throw replace the aim almost
                    // at once. ClampForever holds the release pose after the clip ends.
                    animation.CrossFade("SpearThrow", 0.1f ,PlayMode.StopSameLayer);
                    animation["SpearThrow"].wrapMode = WrapMode.ClampForever;
                }
                if (character.SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Tomahawk)
                {
                    animation.CrossFade("TomahawkThrow", 0.1f, PlayMode.StopSameLayer);
                    animation["TomahawkThrow"].wrapMode = WrapMode.ClampForever;
                }
                if (character.SelectedWeapon.Classification == WeaponInfo.WeaponClassification.Bow)
                {
                     Debug.Log("5");
                     animation.CrossFade("BowShoot", 0.1f, PlayMode.StopSameLayer);
                     animation["BowShoot"].wrapMode = WrapMode.ClampForever;
                    
                     Debug.Log("6");
                     if (character.BowItemLeftHand != null)
                     {
                        Debug.Log("7");
                        // Play, then Sample, then Stop applies the bow's "Intro" pose at time 0
                        // immediately and leaves it there, so the bow snaps back to its start pose
                        // when the shot fires.
                        character.BowItemLeftHand.animation["Intro"].time = 0;
                        Debug.Log("7");
                        character.BowItemLeftHand.animation.Play("Intro");
                        Debug.Log("7");
                        character.BowItemLeftHand.animation.Sample();
                        character.BowItemLeftHand.animation.Stop();
                     }

                }
            }
        }

        /// <summary>
        /// The layer of the riding clips (see RidingAnimationController).
        /// </summary>
        public int RidingAnimationLayer
        {
            // A fixed layer one above the lean layer 10 used in Start.
            get { return 11; }
        }

        /// <summary>
        /// Stops every clip playing on the layer.
        /// </summary>
        public void StopAnimation(int layer)
        {
            // Enumerating the Animation component yields every AnimationState it holds; each one
            // on the given layer is stopped by name.
            foreach (AnimationState state in animation)
            {
                if (state.layer == layer)
                    animation.Stop(state.name);
            }
        }

        public void SetCharacterRiding()
        {
        }

        public void SetCharacterWalking()
        {
        }

        /// <summary>
        /// Returns to idle from combat or after unmounting, and disables every weapon lean so none
        /// stays additive on the idle pose.
        /// </summary>
        public void StartIdleAfterUnmountOrCombatMode()
        {
            // IdleA is briefly moved to layer 5 so StopSameLayer stops the combat intro, aim and
            // throw clips Start put on that layer. Its original layer is restored afterwards.
            int tmp = animation["IdleA"].layer;
            animation["IdleA"].layer = 5;
            animation.CrossFade("IdleA", 0.4f, PlayMode.StopSameLayer);
            if (_SpearLeanforward != null) _SpearLeanforward.enabled = false;
            if (_BowLeanBack != null) _BowLeanBack.enabled = false;
            if (_TomahawkLeanBack != null) _TomahawkLeanBack.enabled = false;
        
            animation["IdleA"].layer = tmp;
        }

        /// <summary>
        /// Coroutine behind the delayed aim clips. It waits waitTime seconds, then cross-fades only
        /// if the condition holds at that moment. A null condition means the clip is never played
        /// and completeAction never runs.
        /// </summary>
        private IEnumerator StartAnimation(string animationName, float waitTime, float blendTime, System.Func<bool> condition = null, System.Action completeAction = null)
        {
            yield return new WaitForSeconds(waitTime);
            // The condition is evaluated after the wait, not when the coroutine starts, so a state
            // change during the intro cancels the follow-up.
            if (condition != null && condition())
            {
                animation.CrossFade(animationName, blendTime);
                if (completeAction != null) completeAction();
            }
        }

        #endregion Private Methods
    }
}
