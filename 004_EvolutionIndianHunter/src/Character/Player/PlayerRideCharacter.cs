/*
 * Lets the player mount and dismount horses, and plays a scripted ending while on horseback. Mount
 * triggers register and unregister themselves through SetMountAvailable and SetMountUnAvailable.
 * The mount button then either mounts the nearest registered horse or starts the dismount
 * coroutine. Both directions first take control away through EnableCutScene and aim the camera
 * from a ground-checked point behind the horse. They then play a clip, attach the horse to the
 * player or detach it, hand control back and call SetIsRiding. While the cutscene flag is set,
 * LateUpdate skips the base update, and in level 12 the player starts already mounted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evolution;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using UnityEngine;
using Evolution.IndianHunter.World.Triggers;

namespace Evolution.IndianHunter.Character.Player
{
    /// <summary>
    /// Places the component under this path in the Unity editor's Add Component menu.
    /// </summary>
    [AddComponentMenu("! EVO !/Alive/Player")]
    public class PlayerRideCharacter : PlayerCharacter 
    {

        /// <summary>
        /// The horse being ridden. While riding it is a child of this transform, and the camera
        /// placement, NPC preparation and dismount steps all act on it.
        /// </summary>
        public GameObject ObjectToMountOn;
        public GameObject ObjectToMountOnBody;
        /// <summary>
        /// The player is snapped to this point before the mount clip, and is put back at it, 0.5
        /// units higher, after the dismount clip.
        /// </summary>
        public GameObject ObjectMountPoint;
        /// <summary>
        /// Only the clip's name and length are used: the name is cross-faded on this character, and
        /// the length sets how long the mount and dismount coroutines wait.
        /// </summary>
        public Animation ObjectMountAnimation;
        public Animation ObjectUnmountAnimation;
        /// <summary>
        /// These horses are told to follow once mounting finishes, and are stopped and moved to
        /// FollowHorsePosition when the end sequence starts.
        /// </summary>
        public GameObject[] HorseToFollowInLevel12;
        public GameObject Akecheta;
        public GameObject CrowAToHide;
        public GameObject CrowBToHide;
        public GameObject ChildNPC;
        /// <summary>
        /// The camera is placed here for both shots of the end sequence.
        /// </summary>
        public GameObject CameraPosition;
        public GameObject FollowHorsePosition;

        /// <summary>
        /// Created once in Awake and reused. It is reparented under the current horse each time a
        /// mount or dismount cutscene starts.
        /// </summary>
        private GameObject _CameraMountPoint;
        /// <summary>
        /// The trigger of the current horse. UnmountFromHorse calls UnMountPlayer on it as its last
        /// step.
        /// </summary>
        private PlayerMountTrigger MountTrigger;

        
        /// <summary>
        /// Set between EnableCutScene and DisableCutScene. While it is set, the base LateUpdate is
        /// skipped so the coroutines alone move the character.
        /// </summary>
        bool IsRemoteControlledDuringCutScene = false;
        
        /// <summary>
        /// Triggers currently in range, kept free of duplicates by SetMountAvailable.
        /// </summary>
        List<PlayerMountTrigger> HorseMountTriggers = new List<PlayerMountTrigger>();

        /// <summary>
        /// Records whether the 0.6 unit rider offset is applied, so SetIsRiding adds or removes it
        /// only once per change.
        /// </summary>
        private bool _IsInSpecialCombatPosition = false;

        public override Team Team 
        {
            get { return Teams.Player; }
        }

        protected override void LateUpdate()
        {
            if (!IsRemoteControlledDuringCutScene)
                base.LateUpdate();
        }

        protected override void Awake()
        {
            base.Awake();
            // Keeps the movement speeds in step with combat state changes for the rest of the
            // object's life.
            StateChanged += HandleStateChanged;
            _CameraMountPoint = new GameObject("CameraMountPoint");


            // Level 12 starts mounted. These are the same steps that end _StartMountingAndRiding,
            // but without a clip or cutscene.
            if (IsLevel12)
            {
                GameObject horse = GameObject.Find("anml_mustang@readyForRidingChayton");
                if (horse != null)
                {
                    ObjectToMountOn = horse;
                }
                
                // The horse's hip bone becomes the mount body.
                GameObject body = (horse.transform.FindChild("Bone_Ce_Hip_Jnt")).gameObject;
                if (body != null)
                {
                    ObjectToMountOnBody = body;
                }

                // Horse AI and colliders are switched off before parenting, so the horse moves
                // only with the player.
                PrepareNpcObjectToMountOn(ObjectToMountOn);
                // The player is snapped to the horse first. Setting a parent keeps the child's
                // world pose, so the horse ends up with a zero local offset and no local rotation.
                transform.position = ObjectToMountOn.transform.position;
                transform.rotation = ObjectToMountOn.transform.rotation;
                ObjectToMountOn.transform.parent = transform;

                GetComponent<AnimationController>().SetCharacterRiding();
                GetComponent<RidingAnimationController>().EnableController();
                GetComponent<RidingAnimationController>().GetRideAnimationForPlayerCharacter();

                if (HorseToFollowInLevel12 != null)
                {
                    foreach (var horse2 in HorseToFollowInLevel12)
                    {
                        if (horse2.GetComponent<HorseExtension>() != null)
                        {
                            horse2.GetComponent<HorseExtension>().ShouldFollowPlayerInLevel12 = true;
                        }
                    }
                }

                // Runs after parenting, because SetIsRiding shifts the horse's local position.
                SetIsRiding(true);
            }
        }

        /// <summary>
        /// Each field is overwritten only by a non-null argument, so a null keeps the current
        /// value. MountOnNearestHorse passes null clips, so the clips already assigned are used.
        /// The assignments must come first because the camera step reads ObjectToMountOn. Control
        /// is taken away before the player is moved to the mount point, and the coroutine finishes
        /// the mount over the following frames.
        /// </summary>
        public void SetMountDataAndMount(
            GameObject mountObject,
            GameObject mountObjectBody,
            GameObject mountPoint,
            Animation mountAnim,
            Animation unmountAnim,
            PlayerMountTrigger script)
        {
            if (mountObject != null)
                ObjectToMountOn = mountObject;
            if (mountObjectBody != null)
                ObjectToMountOnBody = mountObjectBody;
            if (mountPoint != null)
                ObjectMountPoint = mountPoint;
            if (mountAnim != null)
                ObjectMountAnimation = mountAnim;
            if (unmountAnim != null)
                ObjectUnmountAnimation = unmountAnim;
            if (script != null)
                MountTrigger = script;

            _PrepareCameraForMountCutscene();
            EnableCutScene();
            RotateAndPlaceCharacterToMountPoint(ObjectMountPoint.transform);
            PrepareNpcObjectToMountOn(ObjectToMountOn);
            StartCoroutine(_StartMountingAndRiding());
        }

        /// <summary>
        /// Puts the camera point 3 units up and 10 behind the horse in the horse's local space. It
        /// then pulls the point in to where ground blocks the line of sight. Example: for a horse
        /// at the origin facing +z, the point starts at (0,3,-10); if terrain cuts the line at
        /// (0,2,-6), the camera sits there.
        /// </summary>
        private void _PrepareCameraForMountCutscene()
        {
            _CameraMountPoint.transform.parent = ObjectToMountOn.transform;
            _CameraMountPoint.transform.localPosition = new Vector3(0, 3, -10f);
            RaycastHit hit;
            bool gottHit = false;
            if (Physics.Linecast(ObjectToMountOn.transform.position, _CameraMountPoint.transform.position, out hit))
            {
                if (hit.collider.transform.tag == "LevelGround" || hit.collider.gameObject.layer == _GroundLayer || hit.collider.gameObject.layer == _SecondGroundLayer)
                {
                    _CameraMountPoint.transform.position = hit.point;
                    gottHit = true;
                }
            }
            // The reverse cast runs only if the forward cast found no ground. A hit counts only
            // for the LevelGround tag or either ground layer, so other obstacles leave the point
            // where it is.
            if (!gottHit)
            {
                if (Physics.Linecast(_CameraMountPoint.transform.position, ObjectToMountOn.transform.position, out hit))
                {
                    if (hit.collider.transform.tag == "LevelGround" || hit.collider.gameObject.layer == _GroundLayer || hit.collider.gameObject.layer == _SecondGroundLayer)
                    {
                        _CameraMountPoint.transform.position = hit.point;
                    }
                }
            }
            Camera.SetNewCutSceneTarget(_CameraMountPoint.transform, transform, false);
        }

        /// <summary>
        /// A linear scan ignores a trigger that is already listed. The mount prompt is shown only
        /// while the player is on foot.
        /// </summary>
        public void SetMountAvailable(PlayerMountTrigger trigger)
        {
            foreach (var h in HorseMountTriggers)
            {
                if (h == trigger)
                    return;
            }
            HorseMountTriggers.Add(trigger);

            if (!IsRiding)
                StateManager.SetMountAvailable(true);
        }

        /// <summary>
        /// Removes the first matching entry. The loop breaks straight after Remove, because
        /// continuing to enumerate a changed List throws InvalidOperationException.
        /// </summary>
        public void SetMountUnAvailable(PlayerMountTrigger trigger)
        {
            
            foreach (var h in HorseMountTriggers)
            {
                if (h == trigger)
                {
                    HorseMountTriggers.Remove(trigger);
                    break;
                }
            }

            // The prompt is hidden only once no trigger remains and the player is not riding.
            if (HorseMountTriggers.Count == 0)
                if (!IsRiding)
                    StateManager.SetMountAvailable(false);
        }

        /// <summary>
        /// Combat mode is cleared before both mounting and dismounting.
        /// </summary>
        public override void HorseMountButtonPressed()
        {
            StateManager.CombatMode = false;
            if (IsRiding)
            {
                StartCoroutine(UnmountFromHorse());
            }
            else
            {
                MountOnNearestHorse();
            }
        }

        /// <summary>
        /// Only horses closer than 100 units qualify, and the strict comparison keeps the earliest
        /// entry on a tie. Example: horses at 7 and 4 units give the one at 4. If every horse is
        /// 100 or more away, nothing mounts and the prompt is hidden.
        /// </summary>
        public void MountOnNearestHorse()
        { 
            PlayerMountTrigger nearestTrigger = null;
            float dist = 100;
            foreach (var h in HorseMountTriggers)
            {
                var newDist = (h.ObjectToMountOn.transform.position - transform.position).magnitude;
                if (newDist < dist)
                {
                    dist = newDist;
                    nearestTrigger = h;
                }
            }
            if (nearestTrigger != null)
            { 
                SetMountDataAndMount(nearestTrigger.ObjectToMountOn,
                    nearestTrigger.ObjectToMountOnBody,
                    nearestTrigger.ObjectToMountOnMountPoint,
                    null,
                    null,
                    nearestTrigger);
            }
            else
            {
                StateManager.SetMountAvailable(false);
            }
        }
        
        /// <summary>
        /// Stops the riding animation layer, aims the camera and switches to walking animation
        /// before taking control away. It then resets the character state, clears IsRiding and
        /// halts the horse. After the clip it steps the player aside, releases the horse, and
        /// returns the camera and control.
        /// </summary>
        public IEnumerator UnmountFromHorse()
        {
            GetComponent<AnimationController>().StopAnimation(GetComponent<AnimationController>().RidingAnimationLayer);
            _PrepareCameraForMountCutscene();
            GetComponent<AnimationController>().SetCharacterWalking();
            GetComponent<RidingAnimationController>().DisableController();
            
            EnableCutScene();

            var playerCharcter = EvoApplication.PlayerCharacter;
            var playerCwharcterBase = playerCharcter == null ? null : playerCharcter as CharacterBase;
            playerCwharcterBase.State = CharacterState.Normal;
            // From here on, GetGravity returns world gravity.
            IsRiding = false;
            NpcCharacter mountedNpc = ObjectToMountOn.GetComponent<NpcCharacter>();
            mountedNpc.Speed = 0;
            mountedNpc.MovementState = MovementState.Idle;

            // Resumes only after the dismount clip has run its length and SetIsRiding(false) has
            // run.
            yield return StartCoroutine(_StartUnmountingAndWalking());
            // Moves the player 1.5 units to its right and 0.2 up. Because
            // RotateAndPlaceCharacterToUnmountPoint turned the player 90 degrees, this moves it
            // sideways away from the horse.
            transform.position = transform.position + transform.right * 1.5f + Vector3.up * 0.2f;
            GetComponent<AnimationController>().StartIdleAfterUnmountOrCombatMode();
            // The horse is already unparented at this point, so its AI and colliders come back as
            // a standalone NPC.
            PrepareNpcObjectToUnmount(ObjectToMountOn);

            DisableCutScene();
            Camera.SetNewCutSceneTarget(null, null, false);
            MountTrigger.UnMountPlayer();
        }

        /// <summary>
        /// EnableCutScene and DisableCutScene are always called as a pair around the scripted
        /// movement in the mount and dismount sequences.
        /// </summary>
        void EnableCutScene()
        {
            DisableCharacter();
            IsRemoteControlledDuringCutScene = true;
        }

        void DisableCutScene()
        {
            EnableCharacter();
            IsRemoteControlledDuringCutScene = false;
        }

        /// <summary>
        /// Switches off the collision mover, input and animation controller, so scripted
        /// positioning and clips run without player input or the animation controller acting.
        /// </summary>
        void DisableCharacter()
        {
            GetComponent<CharacterController>().enabled = false;
            InputController.enabled = false;
            GetComponent<AnimationController>().enabled = false;
        }

        void EnableCharacter()
        {
            GetComponent<CharacterController>().enabled = true;
            InputController.enabled = true;
            GetComponent<AnimationController>().enabled = true;
        }

        /// <summary>
        /// Flattens the point's forward direction onto the ground plane so the player stays
        /// upright. Example: a forward of (0,0.5,0.866) becomes (0,0,1).
        /// </summary>
        private void RotateAndPlaceCharacterToMountPoint(Transform t)
        {
            Vector3 rotVector = Vector3.zero;
            rotVector = t.forward;
            rotVector.y = 0;
            rotVector.Normalize();
            var rot = Quaternion.LookRotation(rotVector, Vector3.up);
            transform.rotation = rot;

            transform.position = t.position;
        }

        /// <summary>
        /// Turns the player 90 degrees about y while the horse is still a child. Setting the horse
        /// to local yaw 270 gives it a world yaw of the old heading + 90 + 270, which is the old
        /// heading again, so the horse keeps facing the same way. The horse also ends 0.5 units
        /// along the player's new forward.
        /// </summary>
        private void RotateAndPlaceCharacterToUnmountPoint()
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 90, transform.eulerAngles.z);
            ObjectToMountOn.transform.localPosition = new Vector3(0, 0, 0.5f);
            ObjectToMountOn.transform.localEulerAngles = new Vector3(0, 270, 0);
        }

        /// <summary>
        /// Sets riding or walking speeds and the horse's sound interval: 15 to 35 while ridden, 90
        /// to 150 otherwise. It also applies or removes the rider offset.
        /// </summary>
        private void SetIsRiding(bool StateRiding)
        {
            IsRiding = StateRiding;
            IsHorse = IsRiding;
            StateManager.WalkMode = !StateRiding;

            if (IsRiding)
            {
                MovementRun = 0.95f;
                MovementWalk = 0.02f;
                MovementTrot = 0.6f;
                if (ObjectToMountOn != null)
                {
                    if (ObjectToMountOn.GetComponentInChildren<World.Items.RandomSoundPlayer>() != null)
                    {
                        ObjectToMountOn.GetComponentInChildren<World.Items.RandomSoundPlayer>().MinimumDelay = 15;
                        ObjectToMountOn.GetComponentInChildren<World.Items.RandomSoundPlayer>().MaximumDelay = 35;
                    }
                }

                // Raises the player 0.6 and lowers the child horse by the same amount locally, so
                // the horse's world height stays about the same. The capsule center drops from
                // 0.85 to 0.25.
                if (!_IsInSpecialCombatPosition)
                {
                    transform.position += new Vector3(0, 0.6f, 0);
                    GetComponent<CharacterController>().center = new Vector3(0, 0.25f, 0);
                    ObjectToMountOn.transform.localPosition -= new Vector3(0, 0.6f, 0);
                    _IsInSpecialCombatPosition = true;
                }
            }
            else
            {
                MovementRun = 0.95f;
                MovementWalk = 0.6f;
                MovementTrot = 0.0f;

                if (ObjectToMountOn != null)
                {
                    if (ObjectToMountOn.GetComponentInChildren<World.Items.RandomSoundPlayer>() != null)
                    {
                        ObjectToMountOn.GetComponentInChildren<World.Items.RandomSoundPlayer>().MinimumDelay = 90;
                        ObjectToMountOn.GetComponentInChildren<World.Items.RandomSoundPlayer>().MaximumDelay = 150;
                    }
                }

                if (_IsInSpecialCombatPosition)
                {
                    transform.position -= new Vector3(0, 0.6f, 0);
                    GetComponent<CharacterController>().center = new Vector3(0, 0.85f, 0);
                    ObjectToMountOn.transform.localPosition += new Vector3(0, 0.6f, 0);
                    _IsInSpecialCombatPosition = false;
                }
            }
        }

        /// <summary>
        /// Turns the horse into a puppet. Its controller, avoidance, NPC logic and animation
        /// controller are disabled, along with every child collider, so it cannot collide with the
        /// rider's CharacterController. A HorseAnimationController is added if missing and is
        /// started in idle.
        /// </summary>
        private void PrepareNpcObjectToMountOn(GameObject o)
        {
            o.GetComponent<CharacterController>().enabled = false;
            o.GetComponent<LocalAvoidance>().enabled = false;
            o.GetComponent<NpcCharacter>().enabled = false;
            o.GetComponent<HorseExtension>().enabled = false;
            o.GetComponent<NPCAnimationController>().enabled = false;
            if (o.GetComponent<HorseAnimationController>() == null)
            {
                o.AddComponent<HorseAnimationController>();
            }
            else
            {
                o.GetComponent<NPCAnimationController>().enabled = true;
            }

            o.GetComponent<HorseAnimationController>().StartSpecialIdleAnimation(MovementState.Idle);
            
            
            Collider[] colliderList = o.GetComponentsInChildren<Collider>();
            foreach (Collider c in colliderList)
            {
                c.enabled = false;
            }
        }

        /// <summary>
        /// Undoes PrepareNpcObjectToMountOn. Destroy removes the HorseAnimationController at the
        /// end of the frame. The horse's components come back and it stops following, but its
        /// colliders are re-enabled only outside level 12.
        /// </summary>
        private void PrepareNpcObjectToUnmount(GameObject o)
        {
            Debug.Log("Prearpin Horse");
            Destroy(o.GetComponent<HorseAnimationController>());
            o.GetComponent<CharacterController>().enabled = true;
            o.GetComponent<LocalAvoidance>().enabled = true;
            o.GetComponent<NpcCharacter>().enabled = true;
            o.GetComponent<HorseExtension>().enabled = true;
            o.GetComponent<HorseExtension>().StopFollowingPlayer();
            o.GetComponent<NPCAnimationController>().enabled = true;
            Collider[] colliderList = o.GetComponentsInChildren<Collider>();
            foreach (Collider c in colliderList)
            {
                if (!IsLevel12)
                {
                    c.enabled = true;
                }
            }
        }

        /// <summary>
        /// Waits for the mount clip, then attaches the horse and returns control and the camera.
        /// SetIsRiding comes last so the offset applies while the horse is a child.
        /// </summary>
        IEnumerator _StartMountingAndRiding()
        {
            animation.Stop();
            yield return StartCoroutine(_PlayAnimation(ObjectMountAnimation));
            transform.position = ObjectToMountOn.transform.position;
            transform.rotation = ObjectToMountOn.transform.rotation;
            ObjectToMountOn.transform.parent = transform;

            DisableCutScene();
            Camera.SetNewCutSceneTarget(null, null, false);
            
            GetComponent<AnimationController>().SetCharacterRiding();
            GetComponent<RidingAnimationController>().EnableController();
            GetComponent<RidingAnimationController>().GetRideAnimationForPlayerCharacter();

            if (HorseToFollowInLevel12 != null)
            {
                foreach (var h in HorseToFollowInLevel12)
                {
                    if (h.GetComponent<HorseExtension>() != null)
                    {
                        h.GetComponent<HorseExtension>().ShouldFollowPlayerInLevel12 = true;
                    }
                }
            }
            
            SetIsRiding(true);
        }

        /// <summary>
        /// The horse is detached only after the clip ends. SetIsRiding(false) then runs with the
        /// horse already unparented.
        /// </summary>
        IEnumerator _StartUnmountingAndWalking()
        {
            animation.Stop();
            GetComponent<RidingAnimationController>().DisableController();
            GetComponent<AnimationController>().SetCharacterWalking();
            RotateAndPlaceCharacterToUnmountPoint();

            yield return StartCoroutine(_PlayAnimation(ObjectUnmountAnimation));
            ObjectToMountOn.transform.parent = null;
            transform.position = ObjectMountPoint.transform.position + new Vector3(0, 0.5f, 0);
            transform.rotation = ObjectMountPoint.transform.rotation;

            SetIsRiding(false);
        }

        /// <summary>
        /// Combat and CombatShoot slow every gait. Example: when riding, run drops from 0.95 to
        /// 0.72; on foot, it drops from 0.95 to 0.475. The non-combat values match those
        /// SetIsRiding sets, and sneak is set here too.
        /// </summary>
        void HandleStateChanged(CharacterBase character, CharacterState state)
        {
            if (state == CharacterState.Combat || state == CharacterState.CombatShoot)
            {
                if (character.IsRiding)
                {
                    MovementSneak = 0.015f;
                    MovementRun = 0.72f;
                    MovementWalk = 0.015f;
                    MovementTrot = 0.45f;
                }
                else
                {
                    MovementSneak = 0.01f;
                    MovementRun = 0.475f;
                    MovementWalk = 0.3f;
                    MovementTrot = 0.0f;
                }
            }
            else
            {
                if (character.IsRiding)
                {
                    MovementSneak = 0.02f;
                    MovementRun = 0.95f;
                    MovementWalk = 0.02f;
                    MovementTrot = 0.6f;
                }
                else
                {
                    MovementSneak = 0.02f;
                    MovementRun = 0.95f;
                    MovementWalk = 0.6f;
                    MovementTrot = 0.0f;
                }
            }

        }

        /// <summary>
        /// A mounted player falls at a fixed -3 instead of world gravity, which is -9.81 in Unity
        /// by default.
        /// </summary>
        protected override float GetGravity()
        {
            return IsRiding ? -3f : Physics.gravity.y;
        }

        /// <summary>
        /// Cross-fades by clip name on this character's own Animation component, with a random 0.1
        /// to 0.2 second blend. The wait is the whole clip length, not the blend time.
        /// </summary>
        IEnumerator _PlayAnimation(Animation animationToPlay)
        {
            animation.CrossFade(animationToPlay.clip.name, UnityEngine.Random.Range(0.1f, 0.2f));
            yield return new WaitForSeconds(animationToPlay.clip.length);
        }

        /// <summary>
        /// Acts only while riding. It puts the camera at CameraPosition looking at the player and
        /// takes control away. It then parks and stops the follower horses, stops the ridden horse
        /// following, and destroys both crows together with their grandparent objects before
        /// starting the timed ending.
        /// </summary>
        public void StartEndSequenceInLevel12()
        {
            if (IsRiding)
            {
                Camera.SetNewCutSceneTarget(CameraPosition.transform, transform, true);
                EnableCutScene();
                foreach (var horse in HorseToFollowInLevel12)
                {
                    horse.GetComponent<HorseExtension>().StopFollowingPlayer();
                    horse.GetComponent<NpcCharacter>().MovementState = MovementState.Idle;
                    horse.GetComponent<NpcCharacter>().Speed = 0;
                    horse.transform.position = FollowHorsePosition.transform.position;
                    horse.transform.rotation = FollowHorsePosition.transform.rotation;
                }
                
                ObjectToMountOn.GetComponent<HorseExtension>().StopFollowingPlayer();
                if (CrowAToHide.transform.parent != null)
                {
                    if (CrowAToHide.transform.parent.parent != null)
                    {
                        Destroy(CrowAToHide.transform.parent.parent.gameObject);
                    }
                }
                Destroy(CrowAToHide);

                if (CrowBToHide.transform.parent != null)
                {
                    if (CrowBToHide.transform.parent.parent != null)
                    {
                        Destroy(CrowBToHide.transform.parent.parent.gameObject);
                    }
                }
                Destroy(CrowBToHide);

                StartCoroutine(_PlayEndsequence());
            }
        }

        /// <summary>
        /// After 3.5 seconds it releases the horse, swaps the player's visuals for the child NPC
        /// and starts the child's cutscene. The camera looks at a direct child named CamTarget if
        /// there is one, otherwise at the child itself.
        /// </summary>
        IEnumerator _PlayEndsequence()
        {
            yield return new WaitForSeconds(3.5f);
            PrepareNpcObjectToUnmount(ObjectToMountOn);
            PrepareNpcPlayer();

            Transform camTarget = null;
            foreach(Transform t in ChildNPC.transform)
            {
                if (t.name == "CamTarget")
                    camTarget = t;
            }
            if (camTarget == null)
            {
                camTarget = ChildNPC.transform;
            }
            
            Camera.SetNewCutSceneTarget(CameraPosition.transform, camTarget, true);
            ChildNPC.GetComponent<CutSceneExtension>().StartCutScene(Camera);
        }

        /// <summary>
        /// Hides every renderer under the player and shows the child's skinned meshes. The player's
        /// capsule is shrunk to radius 0.05 and its center lifted 10 units, so the hidden player no
        /// longer blocks anything. Finally the child takes over the player's pose.
        /// </summary>
        private void PrepareNpcPlayer()
        {
            {
                SkinnedMeshRenderer o1;
                MeshRenderer o2;
                foreach(var s in transform.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    o1 = s;
                    o1.enabled = false;
                }

                foreach (var s in transform.GetComponentsInChildren<MeshRenderer>())
                {
                    o2 = s;
                    o2.enabled = false;
                }

                foreach(var s in ChildNPC.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    o1 = s;
                    o1.enabled = true;
                }

                foreach (var s in ChildNPC.GetComponentsInChildren<MeshRenderer>())
                {
                    o2 = s;
                }

                GetComponent<CharacterController>().radius = 0.05f;
                GetComponent<CharacterController>().center = new Vector3 (0, 10, 0);

                ChildNPC.transform.position = transform.position;
                ChildNPC.transform.rotation = transform.rotation;
                
            }
        }
    }
}
