/*
 * Drives a non-player character: it loads the NPC's sheet, settings and team from its NpcType,
 * builds either a behaviour-tree AI or the default AI, and starts a quest. It also steers the
 * character along paths requested from the Seeker. SetDestination requests a path,
 * HandlePathCallback stores it, and GetMotion walks its waypoints each frame and turns them into a
 * direction and speed. _HandleLastWaypoint clears the path once the final point is close enough.
 * Path state is shared across these methods, and a cleared path always means the character stands
 * still.
 */
#region

using System.Linq;
using Evolution.Components.Character;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.Character.NPC.AI;
using Evolution.IndianHunter.Character.NPC.AI.BehaviourTree;
using Evolution.IndianHunter.Types;
using UnityEngine;

#endregion

namespace Evolution.IndianHunter.Character.NPC
{
    [RequireComponent(typeof (Seeker))]
    [AddComponentMenu("! EVO !/Alive/NPC")]
    public class NpcCharacter : CharacterBase
    {
        #region Components

        public Evolution.IndianHunter.NPC NpcType;
        public AnimalType AnimalType;
        /// <summary>
        /// Assigned in Awake in both branches and advanced once per frame in Update.
        /// </summary>
        private IArtificialIntelligence _AI;
        public Seeker _Seeker;

        #endregion

        #region Configuration

        private Pathfinding.Path _CurrentPath;
        /// <summary>
        /// -1 until a path arrives; it is only read while _CurrentPath is non-null, and
        /// HandlePathCallback sets it to 0.
        /// </summary>
        private int _CurrentPathWaypoint = -1;
        private CharacterSheetInfo _Sheet;
        private Components.CharacterInfo _Settings;
        public float OutOfWayThreshold = 1.0f;
        /// <summary>
        /// Replaced by every SetDestination call; _HandleLastWaypoint stops once the XZ distance to
        /// the last waypoint drops below it.
        /// </summary>
        private float _StoppingDistance = 3.0f;
        /// <summary>
        /// Stays 0, so the NPC does not move along a path, until SetDestination gets a non-negative
        /// speed or the Speed setter is used.
        /// </summary>
        private float _Speed = 0;
        private Team _Team;
        private bool _IsLevel12 = false;
        /// <summary>
        /// Stop radius for the last waypoint; it widens in _HandleLastWaypoint and ResetCurrentPath
        /// puts it back to 0.2.
        /// </summary>
        private float _MaximumDistanceOnLastWaypoint = 0.2f;
        private float _CurrentMinimalDistanceFromLastWaypoint = 666.0f; // 666 = early big number

        #endregion

        public string BehaviourTreeIdentifier;
        /// <summary>
        /// Waypoints closer than this (full 3D distance) count as reached, and GetMotion moves on
        /// to the next one.
        /// </summary>
        public float PathWaypointDistance = 2.0f;
        #region Overrides

        protected override CharacterSheetInfo CharacterSheetSettings
        {
            get { return _Sheet; }
        }

        protected override Components.CharacterInfo CharacterSettings
        {
            get { return _Settings; }
        }

        public override Team Team
        {
            get { return _Team; }
        }

        #endregion

        #region Pathfinding

        // True while a path has been requested and its result has not been returned yet
        public bool PathPending { get; private set; }

        // True if we have a path.
        public bool HasPath
        {
            get { return _CurrentPath != null; }
        }

        public float Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }

        #endregion

        /// <summary>
        /// While true, GetMotion reports no movement and keeps the current facing, but the stored
        /// path is kept.
        /// </summary>
        public bool movementBlocked = false;

        protected override void Awake()
        {
            // Sheet
            _Sheet = MiscLibrary.GetNPCSheet(NpcType);
            _Settings = MiscLibrary.GetNPCSettings(NpcType);

            // Only the Akecheta type joins Teams.Player; every other NpcType is put on
            // Teams.Deers.
            _Team = NpcType == Evolution.IndianHunter.NPC.Akecheta ? Teams.Player : Teams.Deers;
            base.Awake();

            // Pathfinding & AI
            _Seeker = GetComponent<Seeker>();
            // Path results come back through this handler, which is what clears PathPending and
            // installs the new path.
            _Seeker.pathCallback += HandlePathCallback;

            // Each string is the name a node type is registered under, used when the tree is
            // loaded; a node name with no registration here cannot be mapped to a type.
            var treeParser = new BTParser();
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.Selector>("Selector");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.AddPointsAction>("AddPointsAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.LoopSelector>("LoopSelector");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.Sequence>("Sequence");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.Concurrent>("Concurrent");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.Loop>("Loop");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.Random>("Random");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.NotDecorator>("NotDecorator");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.AddWayPointsToContainerAction>("AddWayPointsToContainerAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.DistanceConditionNode>("DistanceConditionNode");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.EnemyGotCloserCondition>("EnemyGotCloserCondition");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.EnemySensedCondition>("EnemySensedCondition");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.GotHitCondition>("GotHitCondition");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.GroupFleesCondition>("GroupFleesCondition");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.GroupMovesOnCondition>("GroupMovesOnCondition");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.GotoNextWaypoint>("GotoNextWaypoint");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.FollowFoeAction>("FollowFoeAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.SelectWaypointNearFoeNoticedPositionAction>("SelectWaypointNearFoeNoticedPositionAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.GotoTargetAction>("GotoTargetAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.LOSCondition>("LOSCondition");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.LookToFoeAction>("LookToFoeAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.PlayAnimationAction>("PlayAnimationAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.SelectFleeNodeAction>("SelectFleeNodeAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.SelectNextWanderWaypointAction>("SelectNextWanderWaypointAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.ResetGroupFleeNodeAction>("ResetGroupFleeNodeAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.SelectGroupWaypointAction>("SelectGroupWaypointAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.SelectNamedWanderWaypointAction>("SelectNamedWanderWaypointAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.SetGroupWaypointAction>("SetGroupWaypointAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.SetGroupFleeNodeAction>("SetGroupFleeNodeAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.TellGroupToFleeAction>("TellGroupToFleeAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.TellGroupToMoveAction>("TellGroupToMoveAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.TellGroupToStopAction>("TellGroupToStopAction");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.TellGroupEnemySensed>("TellGroupEnemySensed");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.GroupSensedEnemyCondition>("GroupSensedEnemyCondition");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.TimerDecorator>("TimerDecorator");
            treeParser.RegisterType<Evolution.IndianHunter.Character.NPC.AI.BehaviourTree.CountDownDecorator>("CountDownDecorator");

            // A valid tree identifier selects the behaviour-tree AI with the empty quest;
            // otherwise the default AI runs the quest that QuestLibrary gives for this level and
            // NpcType.
            if (BTParser.IsValidTree(BehaviourTreeIdentifier))
            {
                _AI = new BehaviourTreeAI(this, CharacterSettings, treeParser.LoadXml(BehaviourTreeIdentifier, this));
                Debug.Log(_AI != null);

                var q = Quests.Add(QuestLibrary.Empty);
                q.Start();
            }
            else
            {
                _AI = new AI.ArtificialIntelligence(this, CharacterSettings);
                // Quest
                QuestInfo quest = QuestLibrary.GetNpcQuest(StateManager.LevelStates.Level, NpcType);
                Quests.Add(quest).Start();
            }

            // Cache
            _IsLevel12 = StateManager.LevelStates.Level.LevelID == LevelID.Level_12;
        }

        protected override void Update()
        {
            base.Update();
            // Runs after base.Update, so the AI sees state the base already refreshed this frame.
            _AI.Update();
        }

        #region Actions

        private void MoveOutOfWay(Vector3 moveDirection)
        {
            // The offset is moveDirection scaled by 1 + |OutOfWayThreshold|. With the default 1.0
            // and a unit direction (1,0,0), the target is 2 units along X. The direction is not
            // normalized, so its length scales the offset too.
            var newPosition = transform.position + moveDirection*(1.0f + Mathf.Abs(OutOfWayThreshold));
            // Tight 0.2 stopping distance and slow 0.4 speed.
            SetDestination(newPosition, 0.2f, 0.4f);
        }

        public void SetDestination(Vector3 position, float stoppingDistance, float speed)
        {
            // A negative speed keeps the current speed, so callers can change only the
            // destination.
            if (speed >= 0)
            {
                _Speed = speed;
            }

            _StoppingDistance = stoppingDistance;
            // Clears the old path at once, so GetMotion stops following it while the new request
            // is pending.
            ResetCurrentPath();
            _Seeker.StartPath(transform.position, position);
            PathPending = true;
        }

        #endregion

        private void HandlePathCallback(Pathfinding.Path path)
        {
            PathPending = false;

            // On error the NPC stays still, because SetDestination already cleared the previous
            // path.
            if (!path.error)
            {
                _CurrentPath = path;
                // Following starts at the first waypoint of the new path.
                _CurrentPathWaypoint = 0;
            }
            else
            {
                Debug.Log(NpcType + ": No path found, what can we do? Error is: " + path.errorLog);
            }
        }

        public void ResetCurrentPath()
        {
            PathPending = false;
            _CurrentPath = null;
            // Each new path starts again with the tight stop radius and the large starting
            // minimum, so widening from an earlier path does not carry over.
            _MaximumDistanceOnLastWaypoint = 0.2f;
            _CurrentMinimalDistanceFromLastWaypoint = 666.0f;
        }

        /// <summary>
        /// Stops within the caller's stopping distance of the last waypoint, or within a stop radius
        /// that widens over time, whichever is larger. The radius starts at 0.2 and grows by 0.2
        /// each time the distance to the final point fails to shrink. An
        /// NPC that circles or overshoots the target at 0.5 units will therefore still stop after a
        /// couple of frames, once the radius passes 0.5. Distances are measured on the XZ plane, so
        /// height differences on slopes are ignored.
        /// </summary>
        private void _HandleLastWaypoint()
        {
            if (_CurrentPath != null)
            {
                // Only runs once GetMotion has advanced to the final index.
                if (_CurrentPathWaypoint == _CurrentPath.vectorPath.Count() - 1)
                {
                    Vector3 ourPosition = transform.position;
                    ourPosition.y = 0.0f;
                    Vector3 theirPosition = _CurrentPath.vectorPath[_CurrentPathWaypoint];
                    theirPosition.y = 0.0f;
                    float dist = Vector3.Distance(ourPosition, theirPosition);

                    if (dist < _CurrentMinimalDistanceFromLastWaypoint)
                    {
                        _CurrentMinimalDistanceFromLastWaypoint = dist;
                    }
                    else
                    {
                        // Resetting the minimum to the large value means the next frame always
                        // records a new minimum. The radius therefore grows at most every second
                        // frame. At a steady distance of 0.5, the radius becomes 0.4 on frame 2
                        // and 0.6 on frame 4, and the path is cleared then.
                        _MaximumDistanceOnLastWaypoint += 0.2f;
                        _CurrentMinimalDistanceFromLastWaypoint = 666.0f;
                    }

                    if (dist < _MaximumDistanceOnLastWaypoint || dist < _StoppingDistance)
                    {
                        ResetCurrentPath();
                    }
                }
            }
        }

        protected override void GetMotion(out float movement, out Vector3 targetDirection, out bool jumping)
        {
            if (!movementBlocked)
            {
                // Waypoints
                if (MovementSpeed > 0.01f && _CurrentPath != null)
                {
                    var distance = Vector3.Distance(transform.position, _CurrentPath.vectorPath[_CurrentPathWaypoint]);
                    // Advances at most one waypoint per frame and never past the last index, which
                    // leaves the final point to _HandleLastWaypoint.
                    if (distance < PathWaypointDistance && _CurrentPathWaypoint < _CurrentPath.vectorPath.Count() - 1)
                    {
                        _CurrentPathWaypoint++;
                    }
                }

                // Must run before the movement check below, so a path cleared here already yields
                // zero movement this frame.
                _HandleLastWaypoint();

                // Movement
                if (_CurrentPath == null || _CurrentPathWaypoint >= _CurrentPath.vectorPath.Length)
                {
                    movement = 0;
                    targetDirection = Vector3.zero;
                    jumping = false;
                }
                else
                {
                    // The direction is normalized before y is zeroed. A waypoint above or below
                    // the NPC therefore gives a horizontal vector shorter than 1, for example
                    // 0.707 at a 45° slope.
                    targetDirection = (_CurrentPath.vectorPath[_CurrentPathWaypoint] - transform.position).normalized;
                    targetDirection.y = 0;
                    movement = _Speed;
                    jumping = false;
                }
            }
            else
            {
                movement = 0;
                // Facing forward with zero movement keeps the current rotation while blocked.
                targetDirection = transform.forward;
                jumping = false;
            }
        }

        protected override void CreateAnimationController()
        {
            // Adds an NPCAnimationController as this character's animation controller.
            gameObject.AddComponent<NPCAnimationController>();
        }

        protected override void Move(Vector3 total)
        {
            // Moves of magnitude 0.01 or less are dropped, and larger ones go to
            // Avoidance.SimpleMove.
            if (total.magnitude > 0.01f)
            {
                Avoidance.SimpleMove(total);
            }
        }

        protected override float GetGravity()
        {
            // Uses the level flag cached in Awake. On Level_12 it returns the negated
            // DefaultCharacterSettings.Gravity, and on every other level Unity's
            // Physics.gravity.y.
            return _IsLevel12 ? -MiscLibrary.DefaultCharacterSettings.Gravity : Physics.gravity.y;
        }
    }
}
