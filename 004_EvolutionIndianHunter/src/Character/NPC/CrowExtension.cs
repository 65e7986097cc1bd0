/*
 * Drives one crow NPC whose behaviour depends on the current level: in Level 11 it walks between
 * named camp waypoints and plays idle animation sequences, in Levels 6 and 12 it runs to a horse,
 * mounts it and flees, and elsewhere it falls back to the base attack behaviour. The level is read
 * from StateManager on every check, and each special level keeps its own private state enum that
 * the overrides read and advance. For the horse escape, a coroutine moves the crow to the mount
 * point and then polls until the StopFollowing override marks it as mounting, before it plays the
 * mount animation and parents the crow to the horse. A static distance event, subscribed in Awake
 * and removed in OnDestroy, lets Level 11 freeze the crow into a looping attack once it reaches
 * the player.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Quests.Conditions;
using Evolution.IndianHunter.Types;
using UnityEngine;

#endregion

namespace Evolution.IndianHunter.Character.NPC
{
    [RequireComponent(typeof(NpcCharacter))]
    public class CrowExtension : AttackBehaviour
    {
        #region Injected Fields

        /// <summary>
        /// Bit mask of layers whose objects are asked to step aside when the crow touches them; the
        /// default is read from the IHData singleton when the component is created.
        /// </summary>
        public LayerMask DontPushNpcAtLayer = IHData.Instance.DontPushLayer;

        public List<GameObject> CollisionBodyParts;
        /// <summary>
        /// Stopping distance handed to FollowGameObject when running to the horse mount point, so
        /// the crow counts as arrived within 0.8 units.
        /// </summary>
        public float MaximumHorseMountDistance = 0.8f;
        /// <summary>
        /// Level 11 waypoint the crow returns to after any of the idle-at-pee, idle-at-watch or
        /// idle-at-horses stops; if it is null, GetNextWaypointFromHere returns null in Level 11.
        /// </summary>
        public BisonWaypoint HomeWaypoint;
        /// <summary>
        /// The horse that is mounted in Levels 6 and 12; its CharacterController and LocalAvoidance
        /// are switched off while the crow mounts, and its HorseExtension is told to flee.
        /// </summary>
        public GameObject Level6Horse;
        public GameObject Level6HorseBody;
        /// <summary>
        /// Its position and forward direction set where the crow stands and faces before the mount
        /// animation plays.
        /// </summary>
        public GameObject Level6HorseMountPoint;
        public Animation Level6MountAnimation;
        public Animation DismountAnimation;
        /// <summary>
        /// Extra horses sent to their farthest waypoint when the crow flees; null entries are
        /// skipped.
        /// </summary>
        public List<HorseExtension> Level6OtherHorsesToFleeWithUs;
        /// <summary>
        /// Objects toggled around each animation clip whose name contains "Carve".
        /// </summary>
        public GameObject[] CarvingTools;

        #endregion

        #region Private Fields

        /// <summary>
        /// Each level keeps its own state; the defaults make a Level 11 crow start at the camp
        /// fire, a Level 12 crow idle at the horses and a Level 6 crow idle at the injured, which
        /// are the states FleeOrAttack tests before starting the escape.
        /// </summary>
        private CrowMovementStateLevel11 _CurrentMovementStateLevel11 = CrowMovementStateLevel11.IsAtCampFireSitting;
        private CrowMovementStateLevel12 _CurrentMovementStateLevel12 = CrowMovementStateLevel12.IsIdleAtHorses;
        private CrowMovementStateLevel06 _CurrentMovementStateLevel06 = CrowMovementStateLevel06.IsIdleAtUnjured;

        #endregion

        #region Inherited (injected) Methods

        /// <summary>
        /// This method is called by Unity on awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // A zero threshold makes ShouldStayAttendive trigger the escape as soon as the foe is
            // no farther than when first noticed.
            if (_IsLevel6()) approachThreshold = 0f;

            // The event is static, so it is removed again in OnDestroy; otherwise it would keep
            // calling into a destroyed component.
            NPCDistanceCondition.ConditionAchieved += HandleNPCDistanceConditionConditionAchieved;

            // Level 12 uses no crow waypoints, so it does not collect them or set the waypoint
            // arrival distance.
            if (!_IsLevel12())
            {
                AddWaypointsToContainer("CrowWaypoint");
                SetWaypointDistance(0.5f);
            }
        }

        /// <summary>
        /// This method is called by Unity on update.
        /// </summary>
        private void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Collision detection on CharacterController.
        /// </summary>
        /// <param name="hit">Hit.</param>
        private void OnControllerColliderHit( ControllerColliderHit hit )
        {
            CheckAvoidance( hit.transform.root.gameObject );
        }

        /// <summary>
        /// Trigger collision detection.
        /// </summary>
        /// <param name="other">Other.</param>
        private void OnTriggerEnter( Collider other )
        {
            CheckAvoidance( other.transform.root.gameObject );
        }

        /// <summary>
        /// Tells the other game object to move out of the way if it is on one of the avoidance layers.
        /// </summary>
        /// <param name="other">Other game object</param>
        private void CheckAvoidance( GameObject other )
        {
            // Shifts a 1 into the bit for the other object's layer; for layer 9 that is 512, and
            // the test passes only if bit 9 is set in the mask.
            var isRightLayer = ( DontPushNpcAtLayer.value & ( 1 << other.layer ) ) != 0;

            // The message goes to every component under the other object's root, carrying the
            // crow's forward direction; DontRequireReceiver keeps Unity quiet when nothing handles
            // it.
            if( isRightLayer ) other.transform.root.BroadcastMessage( "MoveOutOfWay", transform.forward, SendMessageOptions.DontRequireReceiver );
        }

        /// <summary>
        /// This method is called by Unity before the script gets destroyed.
        /// </summary>
        private void OnDestroy()
        {
            NPCDistanceCondition.ConditionAchieved -= HandleNPCDistanceConditionConditionAchieved;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These helpers compare the StateManager's current level ID on every call, so they follow
        /// level changes without caching anything.
        /// </summary>
        private static bool _IsLevel6()
        {
            return StateManager.LevelStates.Level.LevelID == LevelID.Level_06;
        }

        private static bool _IsLevel11()
        {
            return StateManager.LevelStates.Level.LevelID == LevelID.Level_11;
        }

        protected static bool _IsLevel12()
        {
            return StateManager.LevelStates.Level.LevelID == LevelID.Level_12;
        }

        #endregion

        #region Virtual Methods

        protected void HandleNPCDistanceConditionConditionAchieved( GameObject one, GameObject two )
        {
            DistanceConditionConditionAchieved( one, two );
        }

        /// <summary>
        /// Switches off the movement, avoidance and animation-driving components and clears the
        /// path so nothing moves the crow while it is snapped onto the mount point.
        /// </summary>
        protected void _TurnTowardsTheHorse()
        {
            GetComponent<CharacterController>().enabled = false;
            GetComponent<NpcCharacter>().enabled = false;
            GetComponent<NPCAnimationController>().enabled = false;
            GetComponent<LocalAvoidance>().enabled = false;
            animation.Stop();

            NPCPart.ResetCurrentPath();

            // The mount point's forward is flattened and normalised so the crow only turns around
            // the vertical axis; a forward of (0.6, 0.8, 0) becomes (0.6, 0, 0) and then (1, 0,
            // 0).
            Vector3 lookAtVector = Vector3.zero;
            lookAtVector = Level6HorseMountPoint.transform.forward;
            lookAtVector.y = 0f;
            lookAtVector.Normalize();
            Quaternion newRotation = Quaternion.LookRotation( lookAtVector, Vector3.up );
            base.transform.rotation = newRotation;
            base.transform.position = Level6HorseMountPoint.transform.position;
        }

        private void _TellOtherHorsesToFleeWithUs()
        {
            if( Level6OtherHorsesToFleeWithUs != null && Level6OtherHorsesToFleeWithUs.Count > 0 )
            {
                foreach (var horse in Level6OtherHorsesToFleeWithUs)
                {
                    if( horse != null )
                    {
                        horse.FleeToFarthestWaypoint();
                    }
                }
            }
        }

        /// <summary>
        /// Makes the crow a child of the horse body so it moves with the horse; nothing happens
        /// when the body reference is null, and the horse parts run only when Level6Horse is set.
        /// </summary>
        protected void _MountOnHorseAndFlee()
        {
            if( Level6HorseBody != null )
            {
                transform.parent = Level6HorseBody.transform;

                if( Level6Horse != null )
                {
                    var horseRideController = Level6Horse.GetComponent<RidingAnimationController>();

                    if( horseRideController != null )
                    {
                        // The local offset and the 90 degree yaw turn seat the crow relative to
                        // the horse body; they are applied only when the horse has a
                        // RidingAnimationController.
                        transform.localPosition = new Vector3( 1.15f, 0.43f, 0f );
                        transform.eulerAngles = new Vector3( transform.eulerAngles.x, transform.eulerAngles.y - 90, transform.eulerAngles.z );
                        horseRideController.enabled = true;
                        horseRideController.StartRideAnimationImmediatly();
                    }

                    Level6Horse.GetComponent<HorseExtension>().FleeToFarthestWaypoint();

                    _TellOtherHorsesToFleeWithUs();

                    // In Level 12 the horse is switched to following the player, and the crow's
                    // NpcCharacter and this component are disabled so the crow no longer acts on
                    // its own.
                    if( _IsLevel12() )
                    {
                        var h = Level6Horse.GetComponent<HorseExtension>();
                        if (h != null)
                        {
                            h.ShouldFollowPlayerInLevel12 = true;
                        }

                        GetComponent<NpcCharacter>().enabled = false;
                        enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Passing true freezes the horse by disabling its controller and avoidance so the crow can
        /// reach a fixed mount point; passing false lets it move again.
        /// </summary>
        protected void _StartStopHorseMounting(bool isStarting)
        {
            Level6Horse.GetComponent<CharacterController>().enabled = !isStarting;
            Level6Horse.GetComponent<LocalAvoidance>().enabled = !isStarting;
        }

        /// <summary>
        /// Public entry point that starts the delayed Level 12 escape in
        /// InitFollowCharacterInLevel12.
        /// </summary>
        public void StartInitFollowCharacterInLevel12()
        {
            StartCoroutine( InitFollowCharacterInLevel12() );
        }

        /// <summary>
        /// Escape sequence for Levels 6 and 12: run to the mount point, wait until StopFollowing
        /// has moved the state to IsMounting, snap into place, play the mount animation, unfreeze
        /// the horse and ride off. In Level 6 IsFleeing is set as well, which ShouldStayAttendive
        /// and ReactAsFoeWasNoticed read.
        /// </summary>
        protected IEnumerator _GoToHorseAndEscape()
        {
            Debug.Log( "Going TO Horse to escape" );

            if( _IsLevel6() )
            {
                IsFleeing = true;
                _CurrentMovementStateLevel06 = CrowMovementStateLevel06.IsRunningToHorse;
            }
            else if( _IsLevel12() )
            {
                _CurrentMovementStateLevel12 = CrowMovementStateLevel12.IsRunningToHorse;
            }

            SetRunning( true );
            _StartStopHorseMounting( true );

            Debug.Log( "startingHorseFOllow" );
            // The very large second argument is passed with the mount distance, and the coroutine
            // waits until this follow completes.
            yield return StartCoroutine( FollowGameObject( Level6HorseMountPoint, 66666f, MaximumHorseMountDistance, false, false ) );
            Debug.Log( "reached horse" );

            // Polls every 0.1 seconds; the state is advanced only by the StopFollowing override,
            // which runs when the follow above ends while the crow is still running to the horse.
            if( _IsLevel6() ) while( _CurrentMovementStateLevel06 != CrowMovementStateLevel06.IsMounting ) yield return new WaitForSeconds( 0.1f );
            else if( _IsLevel12() ) while( _CurrentMovementStateLevel12 != CrowMovementStateLevel12.IsMounting ) yield return new WaitForSeconds( 0.1f );

            Debug.Log( "Turning towerds Horse" );

            _TurnTowardsTheHorse();

            IsFollowing = true;
            NPCPart.Speed = 0f;
            NPCPart.MovementState = MovementState.Idle;

            Debug.Log( "Resetzing Movmemntsatate complete" );
            // The mount clip must finish before the horse is unfrozen and the crow is parented to
            // it.
            yield return StartCoroutine( _PlayAnimation( Level6MountAnimation ) );
            Debug.Log( "PlayingMount Animation SUccess" );
            _StartStopHorseMounting( false );
            Debug.Log( "StoppingToMount" );

            IsFollowing = true;
            _MountOnHorseAndFlee();
            Debug.Log( "MountAndFlee" );
        }

        /// <summary>
        /// Gets the next bison waypoint.
        /// </summary>
        /// <returns>The next bison waypoint.</returns>
        protected override BisonWaypoint GetNextWaypointFromHere()
        {
            // Outside Level 11 this returns null.
            BisonWaypoint nextWaypoint = null;

            if( _IsLevel11() )
            {
                if (HomeWaypoint != null)
                {
                    switch(_CurrentMovementStateLevel11)
                    {
                        // After any of these three idle stops the crow heads back to HomeWaypoint.
                        case CrowMovementStateLevel11.IsIdleAtPee:
                            nextWaypoint = HomeWaypoint;
                        break;
                        case CrowMovementStateLevel11.IsIdleAtWatch:
                            nextWaypoint = HomeWaypoint;
                        break;
                        case CrowMovementStateLevel11.IsIdleAtHorses:
                            nextWaypoint = HomeWaypoint;
                        break;
                        default:
                            // From any other state the nearest waypoint is chosen; heading for
                            // "PeeWP" makes the crow run and tightens the arrival distance to 0.2,
                            // and DestinationReached stops the running again on arrival.
                            nextWaypoint = GetANearWaypointFromHere( transform.position );
                            if (nextWaypoint.name == "PeeWP")
                            {
                                SetRunning( true );
                                SetWaypointDistance( 0.2f );
                            }
                         break;
                    }
                }
            }

            return nextWaypoint;
        }

        /// <summary>
        /// Do before destroying work.
        /// </summary>
        protected override void DoBeforeFleeOrAttackWork()
        {
            // In Levels 6 and 12 the base preparation work is skipped entirely.
            if( _IsLevel6() || _IsLevel12() ) //If Crow Escape in Level 6 , Dont Destroy it
            {
                //Stay Here Doesnt need to FleeOrAttack
            }
            else
            {
                base.DoBeforeFleeOrAttackWork();
            }
        }

        /// <summary>
        /// Waits one second and then calls FleeOrAttack with no foe; in Level 12, while the crow is
        /// still idle at the horses, that starts _GoToHorseAndEscape.
        /// </summary>
        protected virtual IEnumerator InitFollowCharacterInLevel12()
        {
            yield return new WaitForSeconds( 1f );

            FleeOrAttack( null );
        }

        /// <summary>
        /// Gets the minimum or maximum waypoint wait time.
        /// </summary>
        /// <returns>The max waypoint wait time.</returns>
        /// <param name="isMin">If set to <c>true</c> return the minimum value, the maximum value otherwise.</param>
        protected override float GetMinMaxWaypointWaitTime( Boolean isMin )
        {
            // The isMin argument is not read, so in Levels 11 and 12 both the minimum and the
            // maximum wait are 15 seconds, and in every other level both are 0.
            float theMinMaxWayPointWaitTime = 0f;

            // SPECIAL LEVEL TREATMENT //

            if( _IsLevel11() || _IsLevel12() )
            {
                theMinMaxWayPointWaitTime = 15f;
            }

            return theMinMaxWayPointWaitTime;
        }

        /// <summary>
        /// Called when the destination was reached.
        /// </summary>
        /// <param name="theWayPoint">The way point.</param>
        protected override void DestinationReached( BisonWaypoint theWayPoint )
        {
            // Only Level 11 reacts to arrival; the waypoint name picks the new state, and an
            // unknown name leaves the state as it was.
            if( _IsLevel11() )
            {
                switch( theWayPoint.name )
                {
                    case "HomeWaypoint":
                        _CurrentMovementStateLevel11 = CrowMovementStateLevel11.IsAtCampFireSitting;
                        break;
                    case "PeeWP":
                        _CurrentMovementStateLevel11 = CrowMovementStateLevel11.IsIdleAtPee;
                        SetRunning( false );
                        break;
                    case "WatchWP":
                        _CurrentMovementStateLevel11 = CrowMovementStateLevel11.IsIdleAtWatch;
                        break;
                    case "IdleHorsesWP":
                        _CurrentMovementStateLevel11 = CrowMovementStateLevel11.IsIdleAtHorses;
                        break;
                    case "IdleCampFireWP":
                        _CurrentMovementStateLevel11 = CrowMovementStateLevel11.IsIdleAtCampFire;
                        break;
                }

                // The exact type is compared, so a subclass of CrowLevel_11_Waypoint does not get
                // its look direction or sit transform applied.
                if (theWayPoint.GetType() == typeof(CrowLevel_11_Waypoint))
                {
                    var w = (theWayPoint as CrowLevel_11_Waypoint);
                    if ( w.LookAtDirection != Vector3.zero )
                    {
                        _LookAtWaypointsLookAtDirection( w );
                    }

                    if( w.SitTransform != null )
                    {
                        transform.position = w.SitTransform.position;
                        transform.rotation = w.SitTransform.rotation;
                    }
                }

                // The animation coroutine reads the state that was just set.
                StartCoroutine( _StartDestinationPointAnimation() );
            }
        }

        protected override bool ShouldStayAttendive( GameObject foe, float timeStampAwareAnimEnds, float initialDistanceToFoe )
        {
            bool shouldStayAtentive = true;

            // The foe counts as approaching once it is at least approachThreshold closer than at
            // first notice; for example, with an initial distance of 10 and a threshold of 2 the
            // crow reacts at 8 or less.
            if( Vector3.Distance( this.gameObject.transform.position, foe.transform.position ) <= initialDistanceToFoe - approachThreshold )
            {
                DoFleeOrAttack = true;
                shouldStayAtentive = false;
            }
            else if( (Time.time - timeStampAwareAnimEnds) >= 0f )
            {
                DoFleeOrAttack = false;
                shouldStayAtentive = false;
            }

            // A fleeing crow always leaves the attentive state and goes on to flee or attack,
            // whatever the distance check decided.
            if( IsFleeing )
            {
                DoFleeOrAttack = true;
                shouldStayAtentive = false;
            }

            return shouldStayAtentive;
        }

        /// <summary>
        /// Starts running away or approaches an attacks the foe.
        /// </summary>
        /// <param name="theFoe">The foe</param>
        protected override void FleeOrAttack( GameObject theFoe )
        {
            // The else pairs only with the Level 12 test, so base.FleeOrAttack runs whenever that
            // test fails, including in Level 6.
            if( _IsLevel6() && _CurrentMovementStateLevel06 == CrowMovementStateLevel06.IsIdleAtUnjured ) StartCoroutine( _GoToHorseAndEscape() );
            if( _IsLevel12() && _CurrentMovementStateLevel12 == CrowMovementStateLevel12.IsIdleAtHorses ) StartCoroutine( _GoToHorseAndEscape() );
            else base.FleeOrAttack( theFoe );
        }

        /// <summary>
        /// Stops following a game object.
        /// </summary>
        protected override void StopFollowing()
        {
            base.StopFollowing();

            // Ending a follow means different things per level: in Level 11 the crow goes back to
            // automatic idles at walking pace, while in Levels 6 and 12 it marks arrival at the
            // horse, which releases the polling loop in _GoToHorseAndEscape.
            if( _IsLevel11() )
            {
                if (NPCPart != null)
                {
                    NPCPart.AllowAutomaticIdleAnimation = true;
                    SetRunning( false );
                }
            }
            else if( _IsLevel6() )
            {
                if (_CurrentMovementStateLevel06 == CrowMovementStateLevel06.IsRunningToHorse)
                {
                    _CurrentMovementStateLevel06 = CrowMovementStateLevel06.IsMounting;
                }
            }
            else if( _IsLevel12() )
            {
                if (_CurrentMovementStateLevel12 == CrowMovementStateLevel12.IsRunningToHorse)
                {
                    _CurrentMovementStateLevel12 = CrowMovementStateLevel12.IsMounting;
                }
            }
        }

        /// <summary>
        /// Turns off automatic idles for the length of the clip so they do not override it, and
        /// turns them back on unless the crow has caught the player in Level 11.
        /// </summary>
        protected IEnumerator _PlayAnimation( Animation animationToPlay )
        {
            if (NPCPart != null && animationToPlay != null)
            {
                NPCPart.AllowAutomaticIdleAnimation = false;

                // Uses a random cross-fade time between 0.1 and 0.2 seconds.
                animation.CrossFade( animationToPlay.clip.name, UnityEngine.Random.Range( 0.1f, 0.2f ) );
                yield return new WaitForSeconds( animationToPlay.clip.length );

                if( !caughtChaytonLVL11 ) NPCPart.AllowAutomaticIdleAnimation = true;
            }
        }

        /// <summary>
        /// Starts the cross-fade and ends at once; _PlayAnimationSequence waits for the clip length
        /// itself.
        /// </summary>
        private IEnumerator _PlayAnimationClip( AnimationClip animationToPlay )
        {
            if (NPCPart != null && animationToPlay != null)
            {
                animation.CrossFade( animationToPlay.name, UnityEngine.Random.Range( 0.1f, 0.2f ) );
            }
            yield break;
        }

        /// <summary>
        /// Picks the idle sequence for the Level 11 stop the crow has just reached; nothing starts
        /// once the player has been caught.
        /// </summary>
        private IEnumerator _StartDestinationPointAnimation()
        {
            if( !caughtChaytonLVL11 )
            {
                switch ( _CurrentMovementStateLevel11 )
                {
                    case CrowMovementStateLevel11.IsAtCampFireSitting:
                        // Sitting at the camp fire turns into carving: _DoSomethingAtCampFire
                        // changes the state and plays the carving sequence.
                        _DoSomethingAtCampFire();
                        break;
                    case CrowMovementStateLevel11.IsIdleAtPee:
                        StartCoroutine( _PlayAnimationSequence( _PeeClipsToPlay ) );
                        break;
                    case CrowMovementStateLevel11.IsIdleAtWatch:
                        StartCoroutine( _PlayAnimationSequence( _WatchAnimationSequence ) );
                        break;
                    case CrowMovementStateLevel11.IsIdleAtCampFire:
                        StartCoroutine( _PlayAnimationSequence( _IdleCampFireAnimationSequence ) );
                        break;
                    case CrowMovementStateLevel11.IsIdleAtHorses:
                        StartCoroutine( _PlayAnimationSequence( _IdleAtHorsesClipsToPlay ) );
                        break;
                    case CrowMovementStateLevel11.IsMovingToCampFire:
                        //do nothing here, we start the animations once we reach the point
                        break;
                    case CrowMovementStateLevel11.IsMovingToWatch:
                        //do nothing here, we start the animations once we reach the point
                        break;
                    case CrowMovementStateLevel11.IsMovingToPee:
                        SetRunning( true );
                        break;
                }
            }
            yield break;
        }

        /// <summary>
        /// Clip names are looked up in the Animation component in this order; a name listed twice
        /// plays twice in a row.
        /// </summary>
        private string[] _WatchAnimationSequence = new string[]
        {
            "CrowGestureB_runter",
            "CrowGestureB",
            "CrowGestureB_nachlinks",
            "CrowGestureB_links",
            "CrowGestureB_links_zurueck",
            "CrowGestureB_nachrechts",
            "CrowGestureB_rechts",
            "CrowGestureB_rechts_zurueck",
            "CrowGestureB_hoch"
        };

        private string[] _CookAnimationSequence = new string[]
        {
            "CrowSitSitdown",
            "CrowSit",
            "CrowSit",
            "CrowSitGetup"
        };

        private string[] _CarveAnimationSequence = new string[]
        {
            "CrowSitSitdown",
            "CrowSit",
            "CrowSitCarveStart",
            "CrowSitCarve",
            "CrowSitCarve",
            "CrowSitCarveBlow",
            "CrowSitCarve",
            "CrowSitCarve",
            "CrowSitCarveBlow",
            "CrowSitCarve",
            "CrowSitCarveEnd",
            "CrowSitGetup"
        };

        private string[] _IdleCampFireAnimationSequence = new string[]
        {
            "IdleA",
            "handwarm",
            "IdleBSitdown",
            "IdleB",
            "IdleB",
            "IdleBGetup",
            "handwarm",
            "handwarm"
        };

        private string[] _IdleAtHorsesClipsToPlay = new string[]
        {
            "IdleA",
            "rating_pos",
            "rating_pos"
        };

        private string[] _PeeClipsToPlay = new string[]
        {
            "CrowGestureA",
            "CrowGestureA"
        };

        /// <summary>
        /// Flips each tool's active flag, so two calls restore the visibility it had before.
        /// </summary>
        private void _SwitchCarvingToolsVisibility()
        {
            foreach(var o in CarvingTools)
            {
                o.active = !o.active;
            }
        }

        private void _LookAtWaypointsLookAtDirection( CrowLevel_11_Waypoint theWayPoint )
        {
            // Faces the point one LookAtDirection away from the crow, keeping world up as the up
            // axis.
            transform.LookAt( transform.position + theWayPoint.LookAtDirection, Vector3.up );
        }

        private void _DoSomethingAtCampFire()
        {
            _CurrentMovementStateLevel11 = CrowMovementStateLevel11.IsCarving;
            StartCoroutine( _PlayAnimationSequence( _CarveAnimationSequence ) );
        }

        /// <summary>
        /// In Level 11, before the player is caught, the crow may only move on while automatic
        /// idles are allowed, which _PlayAnimationSequence turns off for the whole sequence, so the
        /// crow stays until the sequence ends.
        /// </summary>
        protected override bool CanMoveToNextWaypoint()
        {
            if( _IsLevel11() && !caughtChaytonLVL11 )
            {
                return NPCPart.AllowAutomaticIdleAnimation;
            }

            return true;
        }

        /// <summary>
        /// Plays each named clip for its full length; tools are toggled before and after every clip
        /// whose name contains "Carve", so for "CrowSitCarveBlow" they switch on, the clip runs,
        /// and they switch back off.
        /// </summary>
        private IEnumerator _PlayAnimationSequence( string[] animationNamesToPlay )
        {
            if( NPCPart != null )
            {
                NPCPart.AllowAutomaticIdleAnimation = false;

                foreach( string animationName in animationNamesToPlay )
                {
                    AnimationClip animationClip = animation.GetClip( animationName );

                    if( animationClip.name.IndexOf( "Carve" ) != -1 )
                    {
                        _SwitchCarvingToolsVisibility();
                    }

                    StartCoroutine( _PlayAnimationClip( animationClip ) );

                    yield return new WaitForSeconds( animationClip.length );

                    if( animationClip.name.IndexOf( "Carve" ) != -1 )
                    {
                        _SwitchCarvingToolsVisibility();
                    }
                }

                NPCPart.AllowAutomaticIdleAnimation = true;
            }
        }

        /// <summary>
        /// Freezes the crow for the Level 11 catch: it stops waypoint and wanted behaviour, then
        /// removes the sense, movement, avoidance and AI components, including this one, before
        /// looping the attack clip.
        /// </summary>
        private IEnumerator _StartAttackAnimationAndFreezeLevel11()
        {
            GetComponent<NPCAnimationController>().enabled = false;
            NPCPart.AllowAutomaticIdleAnimation = false;

            StopBehaveLikeWanted();
            StopGotoWayPoint();

            gameObject.GetComponent<NpcCharacter>().enabled = false;
            Destroy( gameObject.GetComponent<NPCSmellSense>() );
            Destroy( gameObject.GetComponent<NPCHearSense>() );
            Destroy( gameObject.GetComponent<NPCSeeSense>() );
            Destroy( gameObject.GetComponent<CrowExtension>() );
            Destroy( gameObject.GetComponent<NpcCharacter>() );
            Destroy(gameObject.GetComponent<LocalAvoidance>());

            while( true )
            {
                AttackAnimation.clip.wrapMode = WrapMode.Loop;
                animation.CrossFade( AttackAnimation.clip.name, UnityEngine.Random.Range( 0.1f, 0.2f ) );
                yield return new WaitForSeconds( AttackAnimation.clip.length );
            }
        }

        /// <summary>
        /// True only when the reached object has a PlayerCharacter and the reacher has a
        /// CrowExtension.
        /// </summary>
        private bool CrowReachedChayton( GameObject reacher, GameObject theReached )
        {
            bool result = false;

            if( theReached != null && theReached.GetComponent<PlayerCharacter>() != null &&
                reacher != null && reacher.GetComponent<CrowExtension>() != null  )
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// In Level 11 any reported pair sets the caught flag, which stops further destination
        /// animations and the idle wait in CanMoveToNextWaypoint; the freeze starts only when a
        /// crow reached the player.
        /// </summary>
        public void DistanceConditionConditionAchieved(GameObject reacher, GameObject theReached)
        {
            if( _IsLevel11() )
            {
                Debug.Log( "CHAYTON CAUGHT TRUE" );
                caughtChaytonLVL11 = true;

                if( CrowReachedChayton( reacher, theReached ) && _IsLevel11() )
                {
                    StartCoroutine( _StartAttackAnimationAndFreezeLevel11() );
                }
            }
        }

        /// <summary>
        /// Set once in Level 11 when a distance condition fires; it is never cleared in this class.
        /// </summary>
        private bool caughtChaytonLVL11 = false;

        protected override void ReactAsFoeWasNoticed( GameObject foe )
        {
            // In Level 11 a new foe is ignored while the crow is already following or attacking;
            // in Level 6 it is ignored while fleeing; every other level always passes it to the
            // base class.
            if( _IsLevel11() && !IsFollowing && !IsFollowingAndAttacking )
            {
                base.ReactAsFoeWasNoticed( foe );
            }

            if( !_IsLevel11() )
            {
                if( _IsLevel6() )
                {
                    if( !IsFleeing )
                    {
                        base.ReactAsFoeWasNoticed( foe );
                    }
                }
                else
                {
                    base.ReactAsFoeWasNoticed( foe );
                }
            }
        }

        #endregion

        #region Enums

        /// <summary>
        /// Level 11 positions and activities; DestinationReached sets the idle states from waypoint
        /// names and _DoSomethingAtCampFire sets IsCarving.
        /// </summary>
        private enum CrowMovementStateLevel11
        {
            IsMovingToCampFire,
            IsMovingToWatch,
            IsMovingToPee,
            IsAtCampFireSitting,
            IsCarving,
            IsCooking,
            IsIdleAtWatch,
            IsIdleAtPee,
            IsIdleAtCampFire,
            IsIdleAtHorses
        }

        /// <summary>
        /// Horse escape progress for Level 12, advanced from IsIdleAtHorses to IsRunningToHorse by
        /// _GoToHorseAndEscape and to IsMounting by StopFollowing.
        /// </summary>
        private enum CrowMovementStateLevel12
        {
            IsIdleAtHorses,
            IsRunningToHorse,
            IsMounting,
            IsFleeingWithHorse
        }

        /// <summary>
        /// The same escape progress for Level 6, starting from idling beside the injured.
        /// </summary>
        private enum CrowMovementStateLevel06
        {
            IsIdleAtUnjured,
            IsRunningToHorse,
            IsMounting,
            IsFleeingWithHorse
        }
        #endregion
    }
}
