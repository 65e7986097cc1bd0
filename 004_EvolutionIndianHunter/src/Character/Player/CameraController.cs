/*
 * Places the scene camera around the player character and layers three overrides on top of it: a
 * fixed cutscene view, a chase view that trails a thrown object, and black fades drawn on a plane
 * in front of the camera. Normal placement happens in HandleCharacterMoved, which Start (and later
 * SetNewPlayerTarget) hooks to the player's Moved event. LateUpdate advances fades every frame,
 * then takes over the transform for a cutscene or a thrown object and returns. HorizontalRotation
 * and Tilt accumulate input across calls, while _Position and _LookAt carry the last smoothed
 * offsets into the next SmoothDamp. The UI container and an optional wind camera are switched
 * together through EnableGUI.
 */
using UnityEngine;
using System.Collections;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.Components;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.Character.Player
{
    /// <summary>
    /// A basic 3rd person camera, which is hardcoded not to collide with levelborders
    /// </summary>
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("! EVO !/Alive/Player-Camera")]
    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// Horizontal rotation in degrees. 0 => direct behind, 90 => to the right, 180 => direct in front, ...
        /// </summary>
        public float HorizontalRotation = 0f;

        /// <summary>
        /// Vertical rotation in degrees. 0 => direct behind, 90 => directly above, 180 => direct in front, ...
        /// </summary>
        public float Tilt =0f;
        
        /// <summary>
        /// Defines in world units how close the camera is allowed to get to objects on the way.
        /// </summary>
        public float CameraCollisionTolerance = 0.5f;
        
        /// <summary>
        /// Defines how fast the camera moves when following the character
        /// </summary>
        public float Damping = 0.3f;
        
        /// <summary>
        /// basic player character to follow
        /// </summary>
        public PlayerCharacter Player;
        
        /// <summary>
        /// Full-screen plane whose material colour alpha the fades animate, so it needs a renderer.
        /// StartFadeOut, StartFadeIn and the fading in LateUpdate skip their work when it is null.
        /// </summary>
        public GameObject FadeOutPlane;
        /// <summary>
        /// FadeOut En-/Disables the FadeOut
        /// </summary>
        private bool _IsFadingOut = false;
        /// <summary>
        /// Set by StartFadeIn and cleared once alpha drops below zero; StartFadeOut and StartFadeIn
        /// each clear the other flag.
        /// </summary>
        private bool _IsFadingIn = false;
        /// <summary>
        /// Time.time at which the running fade began; LateUpdate measures elapsed seconds from it.
        /// </summary>
        private float _FadeStart = 0f;
        /// <summary>
        /// Fade length in seconds, used as the divisor when computing alpha.
        /// </summary>
        private float _FadeTime = 0f;
        /// <summary>
        /// Whether the UI and wind camera stay on during a cutscene or fade; set by the cutscene
        /// and fade starters.
        /// </summary>
        private bool _ShowUIInCutscenes = false;
        /// <summary>
        /// When true, a finished fade-out holds alpha at 1 instead of ending; only SetCameraNormal
        /// clears it.
        /// </summary>
        private bool _CameraStayInBlack = false;

        /// <summary>
        /// UIContainer which must be disabled at cutscenes
        /// </summary>
        private UIContainer _UIContainer;
        /// <summary>
        /// WindCamera which must be disabled at cutscenes
        /// </summary>
        private Camera _WindCamera;
        
        /// <summary>
        /// Last camera offset from the character, used when lerping to the new position.
        /// </summary>
        Vector3 _Position;

        /// <summary>
        /// Current direction vector to use when lerping to new position. 
        /// </summary>
        Vector3 _LookAt;

        
        //Cutscene-Objects
        public Transform CutSceneCameraPosition;
        /// <summary>
        /// Point the cutscene camera looks at; when it is null while CutSceneCameraPosition is set,
        /// LateUpdate turns toward the player instead.
        /// </summary>
        private Transform CutSceneCameraTarget;


        //Smooth
        private float _cameraSmooth = 0f;
        private float _cameraSmoothTime = 0.5f;
        
        //Current Camera-Infos
        private CameraInfo _CameraInfo;

        //DampingLookAt
        private Vector3 _Velocity = Vector3.zero;
        /// <summary>
        /// SmoothDamp velocities for the position and look-at offsets; they persist between calls
        /// so the damping stays continuous.
        /// </summary>
        private Vector3 _VelocityLookAt = Vector3.zero;

        //For Thrown-Weapons
        private bool _weaponFollowCamera = false;
        /// <summary>
        /// Seeded with half the thrown object's rigidbody velocity in setThrowCameraTarget, then
        /// carried along by SmoothDamp.
        /// </summary>
        private Vector3 _weaponFollowVelocity = Vector3.zero;
        /// <summary>
        /// Smoothing time in seconds for the chase view.
        /// </summary>
        private float _weaponFollowTime = 0.5f;
        /// <summary>
        /// Delay in seconds before the chase is released after a null target.
        /// </summary>
        private float _cameraResetTime = 1f;
        /// <summary>
        /// Height below which the chase camera stops trailing the object and settles over a fixed
        /// spot.
        /// </summary>
        private float _cameraFlightLowLevelLimit = 0f;
        /// <summary>
        /// Vector3.zero means no low spot has been latched yet; setThrowCameraTarget resets it and
        /// LateUpdate fills it on the first frame below the limit.
        /// </summary>
        private Vector3 _cameraFlightLowLevelEndPosition = Vector3.zero;

        /// <summary>
        /// Object the chase view follows; once it is destroyed, Unity's null comparison makes
        /// LateUpdate restore the saved pose.
        /// </summary>
        private GameObject _cameraTarget;
        /// <summary>
        /// Camera pose saved when a chase starts and restored if the target vanishes.
        /// </summary>
        private Vector3 _oldCameraPosition;
        private Quaternion _oldCameraRotation;

        /// <summary>
        /// Built in Start as every layer except LevelBorder, so the sight-line checks pass through
        /// level borders.
        /// </summary>
        int layerMaskWithoutLevelBorder = 0;

        /// <summary>
        /// Idle seconds summed across HandleCharacterMoved calls; any movement or camera-yaw input
        /// zeroes it.
        /// </summary>
        float timeLastMoveAvatar = 0;
        /// <summary>
        /// Yaw step for turning the camera behind the player; this and the fields below are reset
        /// at the start of each HandleCharacterMoved call.
        /// </summary>
        float AutoMoveCameraBehindPlayer = 0;
        float PlayerY = 0;
        float CameraY = 0;
        /// <summary>
        /// Target look-at and position offsets relative to the character, before smoothing.
        /// </summary>
        Vector3 lookAt;
        Vector3 position;
        bool myAutoFollowCameraActive = true;
        /// <summary>
        /// Cap on the automatic turn rate in degrees per second: 90 while moving, 10 after more
        /// than 3 s idle, and 0 otherwise.
        /// </summary>
        float CameraMoveBehindSpeed = 90;

        /// <summary>
        /// Binds to the current player and its Moved event, so the camera follows only from then
        /// on. The smoothed offsets start at a unit forward offset and the normal look height, so
        /// the first damping step begins from there. It ends by turning the view behind the player.
        /// </summary>
        void Start()
        {
            Player = StateManager.CurrentPlayerCharacter;
            this.Player.Camera = this;
            this.Player.Moved += new CharacterMovedHandler(HandleCharacterMoved);
            
            _LookAt = new Vector3(0.0f, MiscLibrary.CameraNormalSettings.LookAtVerticalOffset, 0.0f);
            _Position = Vector3.forward;

            // NameToLayer gives the layer index; shifting builds a one-bit mask, and inverting it
            // selects all other layers.
            int iBorderLayer = LayerMask.NameToLayer("LevelBorder");
            layerMaskWithoutLevelBorder = 1 << iBorderLayer;
            layerMaskWithoutLevelBorder = ~layerMaskWithoutLevelBorder;
            
            if (FadeOutPlane != null)
            {
                FadeOutPlane.active = false;
            }
            // The UI container is looked up by the object name "UI"; EnableGUI tolerates a null
            // component.
            _UIContainer = GameObject.Find("UI").GetComponent<UIContainer>();
            
            SetCameraBehindPlayer();
        }
        
        /// <summary>
        /// Runs after Update each frame. Fading advances first; the cutscene and chase branches
        /// then override the transform and return, so the normal view placed by
        /// HandleCharacterMoved is left alone while they are active.
        /// </summary>
        void LateUpdate()
        {
            //Fading will ALWAYS be done
            if (FadeOutPlane != null)
            {
                float fadeAlpha = 0;

                //FadeOut?
                if (_IsFadingOut)
                {
                    // Alpha grows linearly from 0 to 1: with a 5 s fade, 2.5 s in gives 0.5.
                    fadeAlpha = (Time.time - _FadeStart) / _FadeTime;
                    if (fadeAlpha > 1.0f)
                    {
                        // In stay-in-black mode the fade never finishes; alpha is pinned at 1 and
                        // _IsFadingOut stays true.
                        if (_CameraStayInBlack == true)
                        {
                            fadeAlpha = 1f;
                        }
                        else
                        {
                            _IsFadingOut = false;
                            EnableGUI(true);
                            FadeOutPlane.active = false;
                        }
                    }
                    // Runs every fading frame; the frame that finished the fade keeps the true set
                    // just above.
                    if (_IsFadingOut) EnableGUI(_ShowUIInCutscenes);
                    FadeOutPlane.renderer.material.color = new Color(0, 0, 0, fadeAlpha);
                }

                //FadeIn?
                if (_IsFadingIn)
                {
                    // Mirror of the fade-out: with a 5 s fade, 1 s in gives 0.8; once alpha is
                    // negative the plane is hidden and the UI comes back.
                    fadeAlpha = 1f - (Time.time - _FadeStart) / _FadeTime;
                    if (fadeAlpha < 0f)
                    {
                        _IsFadingIn = false;
                        EnableGUI(true);
                        FadeOutPlane.active = false;
                    }
                    if (_IsFadingIn) EnableGUI(_ShowUIInCutscenes);
                    FadeOutPlane.renderer.material.color = new Color(0, 0, 0, fadeAlpha);
                }
            }
            
            //CutSceneCamera?
            if (CutSceneCameraPosition != null)
            {
                //Look at the target
                if (CutSceneCameraTarget != null)
                {
                    // The position is copied from the cutscene transform only when a target
                    // exists; otherwise the camera keeps the position HandleCharacterMoved gives
                    // it and just faces the player.
                    transform.position = CutSceneCameraPosition.position;
                    transform.LookAt(CutSceneCameraTarget.transform);
                }
                else
                {
                    transform.LookAt(this.Player.transform);
                }
                //Ignore Noramal Camera
                EnableGUI(_ShowUIInCutscenes);
                return;
            }
            
            //WaponThrowCamera
            if (_weaponFollowCamera) 
            {
                //Handling if the target is been destroyed
                if (_cameraTarget == null) {
                    // The target was destroyed: restore the pose saved at launch, leave chase mode
                    // and place the camera around the current player at once.
                    transform.position = _oldCameraPosition;
                    transform.rotation = _oldCameraRotation;
                    _weaponFollowCamera = false;
                    HandleCharacterMoved(StateManager.CurrentPlayerCharacter);
                    EnableGUI(true);
                } 
                else
                {
                    Vector3 velocity = Vector3.zero;
              
                    // Above the low-level limit, the camera trails one unit behind the object
                    // along its forward axis and one unit up.
                    if (_cameraTarget.transform.position.y > _cameraFlightLowLevelLimit)
                    {
                        velocity = Vector3.SmoothDamp(transform.position, _cameraTarget.transform.position - _cameraTarget.transform.forward + new Vector3(0f, 1f, 0f), ref _weaponFollowVelocity, _weaponFollowTime);
                    } 
                    else
                    {
                        // The first frame below the limit latches the object's position; later
                        // frames damp toward a point one unit above that fixed spot while the
                        // camera still looks at the moving object.
                        if (_cameraFlightLowLevelEndPosition == Vector3.zero)
                        {
                            _cameraFlightLowLevelEndPosition = _cameraTarget.transform.position;
                        }
                      
                        velocity = Vector3.SmoothDamp(transform.position, _cameraFlightLowLevelEndPosition + new Vector3(0f, 1f, 0f), ref _weaponFollowVelocity, _weaponFollowTime);
                    }
                  
                    // `velocity` holds the damped position returned by SmoothDamp, not a speed.
                    transform.position = velocity;
                    transform.LookAt(_cameraTarget.transform.position);
                    // The UI and wind camera stay off for the whole chase.
                    EnableGUI(false);
                }
                return;
            }
        }

        /// <summary>
        /// Determines player state and whether character is riding and
        /// returns camera object accordingly.
        /// </summary>
        private CameraInfo _GetCameraInfoByPlayerState(CharacterState theState)
        {
            // There are four outcomes: riding plus Combat or CombatShoot gives the riding-combat
            // settings, riding otherwise gives the riding settings, Combat or CombatShoot on foot
            // gives the combat settings, and anything else keeps the normal settings.
            CameraInfo camInfo = MiscLibrary.CameraNormalSettings;
            
            if (Player.IsRiding)
            {
                camInfo = MiscLibrary.CameraRidingSettings;
                
                switch (theState)
                {
                case CharacterState.Combat:
                case CharacterState.CombatShoot:
                    camInfo = MiscLibrary.CameraRidingCombatSettings;
                    break;
                }
            }
            else
            {
                switch (theState)
                {
                case CharacterState.Combat:
                case CharacterState.CombatShoot:
                    camInfo = MiscLibrary.CameraCombatSettings;
                    break;
                }
            }
            
            return camInfo;
        }

        /// <summary>
        /// Computes the follow view each time the player reports movement. It picks the camera
        /// settings for the current state and builds a look-at offset and a camera offset around
        /// the character. It damps both against the previous call's values, pulls the camera in
        /// front of anything that blocks sight to the head, and then applies the transform.
        /// </summary>
        private void HandleCharacterMoved(CharacterBase character)
        {  
            //Do nothing when there's a thrown object
            if (_weaponFollowCamera || CutSceneCameraPosition != null && CutSceneCameraTarget != null)
            {
                return;
            }

            _CameraInfo = _GetCameraInfoByPlayerState(Player.State);
            // The look-at point sits HorizontalOffset to the side and LookAtVerticalOffset up,
            // turned with the character.
            lookAt = character.transform.rotation * new Vector3(_CameraInfo.HorizontalOffset, _CameraInfo.LookAtVerticalOffset, 0f);

            // States that are neither combat nor normal/riding keep this unit forward offset.
            position = Vector3.forward;

            AutoMoveCameraBehindPlayer = 0f;
            PlayerY = 0;
            CameraY = 0;

            myAutoFollowCameraActive = true;
            CameraMoveBehindSpeed = 90f;
            //behinde, wobei kamera folliegt
            if ((Player.State == CharacterState.Combat || Player.State == CharacterState.CombatShoot))
            {//Combat-Sicht
                SetCameraBehindPlayer();

                // This equals -d times the player's forward plus d*h times the character's right
                // axis, for distance d and offset h. With d 4 and h 0.5, the camera sits 4 behind
                // and 2 to the side, then LookAtVerticalOffset higher.
                position = Player.transform.forward + character.transform.rotation * new Vector3(-_CameraInfo.HorizontalOffset, 0f, 0f);
                position = position * -1 * _CameraInfo.LookAtDistance;
                position.y = _CameraInfo.LookAtVerticalOffset + position.y ;
            }
            else if (MiscLibrary.PlayerIsNormalOrIsRiding(Player.State))
            {
                // The idle timer grows by one frame time per call and is zeroed by any stick or
                // camera-yaw input.
                timeLastMoveAvatar += Time.deltaTime;
                if (Player.InputController.HorizontalInput != 0
                    || Player.InputController.VerticalInput != 0
                    || Player.InputController.CameraHorizontalInput != 0
                )
                {
                    timeLastMoveAvatar = 0;
                }

                CameraMoveBehindSpeed = 90f;
                // With no movement input, the automatic turn slows to 10 degrees per second after
                // 3 s idle and is 0 before that, so a camera the player has just placed stays put.
                if (Player.InputController.HorizontalInput == 0 && Player.InputController.VerticalInput == 0)
                {
                    if (timeLastMoveAvatar > 3f)
                    {//camera langsamer
                        CameraMoveBehindSpeed = 10f;
                    }
                    else
                    {//camera interaktiv
                        CameraMoveBehindSpeed = 0f;
                    }
                }

                // myAutoFollowCameraActive is set to true above, so the automatic turn runs
                // whenever there is no camera-yaw input.
                if (Player.InputController.CameraHorizontalInput == 0 && myAutoFollowCameraActive)
                {
                    //Move Behind
                    PlayerY = Player.transform.localEulerAngles.y;
                    CameraY = Player.Camera.transform.localEulerAngles.y;

                    // Euler angles lie in 0..360. Adding 360 to the smaller one when they are more
                    // than 180 apart makes the difference take the short way round. For example,
                    // player 10 and camera 350 become 370 against 350, a 20 degree gap.
                    if (PlayerY - CameraY < -180f) { PlayerY = PlayerY + 360f; }
                    if (CameraY - PlayerY < -180f) { CameraY = CameraY + 360f; }
                    // The step is the signed gap clamped to plus or minus CameraMoveBehindSpeed.
                    // At a cap of 90, a 20 degree gap gives 20 and a 120 degree gap gives 90; the
                    // step is then scaled by frame time below.
                    if (PlayerY > CameraY)
                    {
                        if (PlayerY - CameraY > CameraMoveBehindSpeed)
                        {
                            AutoMoveCameraBehindPlayer = CameraMoveBehindSpeed;
                        }
                        else
                        {
                            AutoMoveCameraBehindPlayer = PlayerY - CameraY;
                        }
                    }
                    else
                        if (PlayerY < CameraY)
                        {
                            if (CameraY - PlayerY > CameraMoveBehindSpeed)
                            {
                                AutoMoveCameraBehindPlayer = CameraMoveBehindSpeed * -1f;
                            }
                            else
                            {
                                AutoMoveCameraBehindPlayer = PlayerY - CameraY;
                            }
                        }
                         
                    // HorizontalRotation places the camera opposite its view direction, so adding
                    // the player-minus-camera yaw gap turns the view toward the player's heading.
                    HorizontalRotation = HorizontalRotation + AutoMoveCameraBehindPlayer * Time.deltaTime;
                }
                else
                {
                    // Manual yaw. C# % keeps the sign of the left operand, so negative angles stay
                    // negative, which Quaternion.Euler accepts.
                    HorizontalRotation += Player.InputController.CameraHorizontalInput * Time.deltaTime;
                    HorizontalRotation %= 360;
                }

                // Pitch input accumulates but is clamped to the limits of the current settings.
                Tilt = Mathf.Clamp(Tilt + Player.InputController.CameraVerticalInput*Time.deltaTime, _CameraInfo.CameraPitchLowerLimit, _CameraInfo.CameraPitchUpperLimit);

                //fixe kamera
                position = new Vector3(0f, 0f, _CameraInfo.LookAtDistance);
                // Rotates an offset of length LookAtDistance. With Tilt 0, HorizontalRotation 180
                // and a distance of 4, the result is (0,0,-4), which is behind a character facing
                // +z.
                position = Quaternion.Euler(Tilt, HorizontalRotation, 0) * position;

                position.y = _CameraInfo.LookAtVerticalOffset + position.y ;
            }

            // Both offsets damp from the previous call's values over about 0.2 s, with their
            // velocities kept in fields.
            lookAt = Vector3.SmoothDamp(_LookAt, lookAt, ref _VelocityLookAt, 0.2f);
            position = Vector3.SmoothDamp(_Position, position, ref _Velocity, 0.2f);

            Vector3 cameraPosition = position + character.transform.position;
            // Sight lines are checked to a point 1.7 units above the player's origin.
            Vector3 playerHead = Player.transform.position + new Vector3(0, 1.7f, 0);

            // check clear sight to the character and adjust transform
            RaycastHit hit;
            // The occlusion check is skipped entirely when IsLevel12 is set.
            if (!this.Player.IsLevel12)
            {
                // The reverse cast runs only if this one hits nothing. A raycast does not report a
                // collider it starts inside, so casting both ways catches geometry that encloses
                // either end.
                if (Physics.Linecast(cameraPosition, playerHead, out hit, layerMaskWithoutLevelBorder))
                {
                    // Hits on the player, on triggers and on objects tagged Projectile leave the
                    // camera in place. Any other hit puts the camera CameraCollisionTolerance
                    // units from the hit point, toward the head.
                    if (hit.collider.transform != Player.transform && !hit.collider.isTrigger && hit.collider.gameObject.tag != "Projectile")
                    {
                        cameraPosition = hit.point + (playerHead - hit.point).normalized * CameraCollisionTolerance;
                    }
                }
                else if (Physics.Linecast(playerHead, cameraPosition, out hit, layerMaskWithoutLevelBorder))
                {
                    if (hit.collider.transform != Player.transform && !hit.collider.isTrigger && hit.collider.gameObject.tag != "Projectile")
                    {
                        cameraPosition = hit.point + (playerHead - hit.point).normalized * CameraCollisionTolerance;
                    }
                }
            }

            transform.position = cameraPosition;
            transform.LookAt(character.transform.position + lookAt);
            // The stored offsets are the unobstructed damped ones, so the collision pull-in does
            // not feed into the next call's smoothing.
            _LookAt = lookAt;
            _Position = position;
        }
        
        /// <summary>
        /// A null target schedules release after _cameraResetTime. Otherwise chase mode starts: the
        /// low-spot latch is cleared and the current pose is saved for restoring if the object is
        /// destroyed. The object needs a rigidbody, whose halved velocity gives the damping a head
        /// start.
        /// </summary>
        public void setThrowCameraTarget(GameObject target, float lowLevelValue) 
        {
            // check if result is set to null to reset camera
            if (target == null) {
                StartCoroutine(resetCameraToCharacter());
            } else {
                _cameraFlightLowLevelEndPosition = Vector3.zero;
                _cameraFlightLowLevelLimit = lowLevelValue;
                _weaponFollowCamera = true;
                _cameraTarget = target;
                _oldCameraPosition = transform.position;
                _oldCameraRotation = transform.rotation;
                _weaponFollowVelocity = target.rigidbody.velocity * 0.5f;
            }
        }

        public bool IsCameraFollowWeapon()
        {
            return _weaponFollowCamera;
        }

        /// <summary>
        /// Adds 180 to the player's yaw because the offset built from HorizontalRotation points
        /// away from where the camera looks; a player at yaw 270 gives 450 % 360 = 90.
        /// </summary>
        public void SetCameraBehindPlayer()
        {
            HorizontalRotation = Player.transform.localEulerAngles.y + 180f;
            HorizontalRotation = HorizontalRotation % 360f;
        }
        
        /// <summary>
        /// Waits _cameraResetTime seconds, 1 by default, before releasing the chase.
        /// </summary>
        private IEnumerator resetCameraToCharacter() 
        {
            yield return new WaitForSeconds(_cameraResetTime);
            setReleaseCameraTarget();
        }
        
        /// <summary>
        /// Clears chase mode without restoring the saved pose; the next HandleCharacterMoved call
        /// places the camera again.
        /// </summary>
        public void setReleaseCameraTarget()
        {
            EnableGUI(true);
            _weaponFollowCamera = false;
            _cameraTarget = null;
        }
        
        /// <summary>
        /// Moves the Moved subscription to StateManager's current player. Removing with a fresh
        /// delegate works because delegates with the same target and method compare equal. Nothing
        /// happens when the player is unchanged.
        /// </summary>
        public void SetNewPlayerTarget()
        {
            if (Player != StateManager.CurrentPlayerCharacter)
            {
                Player.Moved -= new CharacterMovedHandler(HandleCharacterMoved);
                Player = StateManager.CurrentPlayerCharacter;
                this.Player.Camera = this;
                this.Player.Moved += new CharacterMovedHandler(HandleCharacterMoved);
            }
        }
        
        /// <summary>
        /// A non-null position starts a cutscene: right-click raycasting is turned off, the camera
        /// jumps there, and the UI follows showGUI. A null position ends it, restoring the UI and
        /// raycasting and cancelling any fade, but leaves the stay-in-black flag as it is.
        /// </summary>
        public void SetNewCutSceneTarget(Transform position, Transform target, bool showGUI = false)
        {
            CutSceneCameraPosition = position;
            CutSceneCameraTarget = target;
            
            if (position != null)
            {
                //Disable Rightclick
                RaycastListener.Instance.Active = false;
                
                //Set Position
                this.transform.position = CutSceneCameraPosition.position;
                //Show GUI
                _ShowUIInCutscenes = showGUI;
                EnableGUI(_ShowUIInCutscenes);
            }
            else
            {
                //UI enabled
                EnableGUI(true);
                
                //RightClick
                RaycastListener.Instance.Active = true;
                
                //Fading off (just sure)
                _IsFadingOut = false;
                _IsFadingIn = false;
                
                if (FadeOutPlane != null)
                {
                    FadeOutPlane.active = false;
                }
            }
        }

        /// <summary>
        /// Starts a transparent-to-black fade of the given length, which LateUpdate then advances;
        /// does nothing without a FadeOutPlane.
        /// </summary>
        public void StartFadeOut(float seconds = 5f, bool showGUI = false)
        {
            if (FadeOutPlane != null)
            {
                FadeOutPlane.active = true;
                FadeOutPlane.renderer.enabled = true;
                FadeOutPlane.renderer.material.color = new Color(0, 0, 0, 0);

                _IsFadingOut = true;
                _IsFadingIn = false;
                _FadeStart = Time.time;
                _FadeTime = seconds;
                _ShowUIInCutscenes = showGUI;
                EnableGUI(_ShowUIInCutscenes);
            }
        }

        /// <summary>
        /// Sets the hold flag before starting the fade, so the fade-out ends pinned at black until
        /// SetCameraNormal.
        /// </summary>
        public void StartFadeOutAndStayInBlack(float seconds = 5f, bool showGUI = false)
        {
            if (FadeOutPlane != null)
            {
                _CameraStayInBlack = true;
                
                StartFadeOut(seconds, showGUI);
            }
        }

        /// <summary>
        /// Same as StartFadeOut, but runs from opaque to transparent.
        /// </summary>
        public void StartFadeIn(float seconds = 5f, bool showGUI = false)
        {
            if (FadeOutPlane != null)
            {
                FadeOutPlane.active = true;
                FadeOutPlane.renderer.enabled = true;
                FadeOutPlane.renderer.material.color = new Color(0, 0, 0, 1);

                _IsFadingOut = false;
                _IsFadingIn = true;
                _FadeStart = Time.time;
                _FadeTime = seconds;
                _ShowUIInCutscenes = showGUI;
                EnableGUI(_ShowUIInCutscenes);
            }
        }

        /// <summary>
        /// Registers the wind camera so EnableGUI toggles it along with the UI; until then, only
        /// the UI container is switched.
        /// </summary>
        public void SetWindObject(Camera windCam)
        {
            _WindCamera = windCam;
        }

        /// <summary>
        /// Shows the plane fully black at once without setting any fade flag, so LateUpdate leaves
        /// its colour alone unless a fade is running.
        /// </summary>
        public void SetCameraBlack()
        {
            //Fading for world travel
            FadeOutPlane.active = true;
            FadeOutPlane.renderer.enabled = true;
            FadeOutPlane.renderer.material.color = new Color(0, 0, 0, 1);
        }

        /// <summary>
        /// Hides and clears the plane and resets the stay-in-black flag.
        /// </summary>
        public void SetCameraNormal()
        {
            FadeOutPlane.active = false;
            FadeOutPlane.renderer.enabled = false;
            FadeOutPlane.renderer.material.color = new Color(0, 0, 0, 0);
            
            //Reset Stay
            _CameraStayInBlack = false;
        }

        /// <summary>
        /// Writes enabled only when it differs, since LateUpdate calls this every frame during
        /// cutscenes, fades and chases. Either reference may be null.
        /// </summary>
        private void EnableGUI(bool enable)
        {
            if (_UIContainer != null)
            {
                if (_UIContainer.enabled != enable)
                {
                    _UIContainer.enabled = enable;
                }
            }
            if (_WindCamera != null)
            {
                if (_WindCamera.enabled != enable)
                {
                    _WindCamera.enabled = enable;
                }
            }
        }
    }
}
