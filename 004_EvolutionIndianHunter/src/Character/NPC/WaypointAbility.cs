/*
 * Moves an NPC between tagged waypoints and lets it follow another game object, while subclasses
 * choose the actual waypoints and how to react. Start wraps the waypoint list in a PathList and
 * launches the BehaveLikeWanted coroutine. For a lead, that coroutine waits a random time, asks
 * GetNextWaypointFromHere for a target and runs GotoWaypoint; a non-lead keeps replaying
 * GotoWaypoint on whatever waypoint has been set until it or its lead dies. GotoWaypoint sends the
 * NpcCharacter to a randomized point near the waypoint and reports DestinationReached when it
 * stops. FollowGameObject is a separate coroutine that periodically re-targets a moving object,
 * and the player's movement state arrives through subscribed events for subclasses to query.
 */
namespace Evolution.IndianHunter.Character.NPC
{   
    using UnityEngine;
    using Evolution.Common;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using Evolution.IndianHunter.Types;

    /// <summary>
    /// Start fetches this NpcCharacter, and every movement request goes through it.
    /// </summary>
    [RequireComponent(typeof(NpcCharacter))]
    public abstract class WaypointAbility : MonoBehaviour
    {
        /// <summary>
        /// When not empty, this tag overrides the tag passed to AddWaypointsToContainer.
        /// </summary>
        public string WayPointTagName = "";
        /// <summary>
        /// Bounds in seconds for the lead's random pause between waypoints; when both are 0, the
        /// bounds come from GetMinMaxWaypointWaitTime instead.
        /// </summary>
        public float MinWaypointChangeWaitTime = 0.0f;
        public float MaxWaypointChangeWaitTime = 0.0f;

        /// <summary>
        /// Read only in Start: when true, the waypoint coroutine is never launched.
        /// </summary>
        protected bool DontBehaveLikeWanted = false;
        /// <summary>
        /// Set and cleared only by FollowGameObject, around its follow loop.
        /// </summary>
        protected bool IsFollowing = false;

        /// <summary>
        /// Filled by AddWaypointsToContainer or in the inspector; Start builds _Waypoints from this
        /// list.
        /// </summary>
        public List<BisonWaypoint> Waypoints = new List<BisonWaypoint> ();

        /// <summary>
        /// Target of the next GotoWaypoint run; a follower only waits while it is null.
        /// </summary>
        protected BisonWaypoint _CurrentWaypoint = null;
        protected NpcCharacter _Character = null;

        /// <summary>
        /// Source of candidates for _GetAWaypointFromHere.
        /// </summary>
        private PathList<BisonWaypoint> _Waypoints;

        private bool _PlayerRuns = false;
        private bool _PlayerMoves = false;
        /// <summary>
        /// Time.time of the last SetCurrentWaypoint call.
        /// </summary>
        private float _lastWaypointChangeTimeStamp = 0;
        private bool _isRunning = false;
        private bool _isFleeing = false;
        /// <summary>
        /// Time.time of the last re-targeting in FollowGameObject, used by _TimeToReDestinate.
        /// </summary>
        private float _lastFollowTimeStamp = 0;
        /// <summary>
        /// Horizontal distance at which GotoWaypoint stops moving toward the destination; changed
        /// through SetWaypointDistance.
        /// </summary>
        private float _waypointDistance = 1.0f;
        /// <summary>
        /// Written once a second by _CheckCharacterMoves and read by FollowGameObject.
        /// </summary>
        private bool _CharToFollowIsMoving = false;


        /// <summary>
        /// Picks the lead's next target; a null result skips moving for that round.
        /// </summary>
        protected abstract BisonWaypoint
            GetNextWaypointFromHere();

        /// <summary>
        /// Returns the lower bound when isMin is true, else the upper bound.
        /// </summary>
        protected abstract float 
            GetMinMaxWaypointWaitTime(bool isMin);

        /// <summary>
        /// Called at the end of every GotoWaypoint run: on arrival, when the path is gone, when
        /// IsNotMovingAnymore breaks off, or with null when no waypoint was set.
        /// </summary>
        protected abstract void 
            DestinationReached(BisonWaypoint theWayPoint);

        /// <summary>
        /// The returned object must carry a BisonExtension, whose character state the follower
        /// branch watches.
        /// </summary>
        protected abstract GameObject
            GetLead();

        /// <summary>
        /// Called each time a follower's loop ends because it or its lead has died.
        /// </summary>
        protected abstract void 
            FindLead();

        //
        // Evolution Events
        //
        public bool
            IsFleeing 
        {
            get{return _isFleeing;}
            set{_isFleeing = value;}
        }
        
        public bool 
            IsRunning 
        {
            get{return _isRunning;}
            set{_isRunning = value;}
        }

        /// <summary>
        /// Moves the movement-state subscription from the old player character to the one now in
        /// EvoApplication.PlayerCharacter; both are cast to CharacterBase.
        /// </summary>
        public virtual void 
           PlayerCharacterChanged (ICharacter oldChar)
        {
            if(oldChar != null)
            {
                ((CharacterBase)oldChar).MovementStateChanged -= PlayerMovementStateChanged;
            }

            if(EvoApplication.PlayerCharacter != null)
            {
                ((CharacterBase)(EvoApplication.PlayerCharacter)).MovementStateChanged += PlayerMovementStateChanged;
            }
        }
        
        public void 
            PlayerMovementStateChanged(CharacterBase character, MovementState state )
        {
            // Run and Walk set the same flags, so IsPlayerRunning is true for either; Sneak counts
            // as moving but not running, and states not listed leave both flags unchanged.
            switch (state) 
            {
                case MovementState.Run:
                    _PlayerMoves = true;
                    _PlayerRuns = true;
                    break;

                case MovementState.Walk:
                    _PlayerMoves = true;
                    _PlayerRuns = true;
                    break;

                case MovementState.Sneak:
                    _PlayerMoves = true;
                    _PlayerRuns = false;
                    break;

                case MovementState.Idle:
                    _PlayerMoves = false;
                    _PlayerRuns = false;
                    break;
            }
        }
        
        protected bool 
            IsPlayerRunning() 
        {
            return _PlayerRuns;
        }
        
        protected bool 
            IsPlayerMoving() 
        {
            return _PlayerMoves;
        }
        
        //
        // Unity Events
        //
        protected virtual void 
            Awake()
        {
            // Truncates game time to whole seconds as the seed, which affects every user of
            // UnityEngine.Random.
            UnityEngine.Random.seed = (int)Time.time;
        }

        public void 
            AddWaypointsToContainer (string wayPointTagName)
        {  
            GameObject[] possibleWayPoints = GameObject.FindGameObjectsWithTag(WayPointTagName != "" ?  WayPointTagName : wayPointTagName);
            // Existing entries are replaced only when the search returns an array; tagged objects
            // without a BisonWaypoint are skipped.
            if(possibleWayPoints != null){
                Waypoints.Clear();
                foreach(GameObject possibleWayPoint in possibleWayPoints){
                    BisonWaypoint waypoint = (possibleWayPoint != null  ? possibleWayPoint.GetComponent<BisonWaypoint>() : null);
                    if(waypoint != null)
                    {
                        Waypoints.Add(possibleWayPoint.GetComponent<BisonWaypoint>());
                    }
                }
            }
            else
            {
                Debug.Log("Found nothing");
            }
        }

        protected void 
            Start ()
        {
            _Character = GetComponent<NpcCharacter>();
            // Without at least one waypoint here, the waypoint coroutine is not started.
            _Waypoints = new PathList<BisonWaypoint> (Waypoints);

            if (_Waypoints.Count > 0  && !DontBehaveLikeWanted)
            {
                StartCoroutine ("BehaveLikeWanted");
            }

            // Subscribes to later player swaps as well as to the current player's movement events.
            EvoApplication.PlayerCharacterChanged += PlayerCharacterChanged;

            if(EvoApplication.PlayerCharacter != null)
            {
                ((CharacterBase)(EvoApplication.PlayerCharacter)).MovementStateChanged += PlayerMovementStateChanged;
            }
        }

        protected virtual bool
            IsLead()
        {
            return true;
        }
       
        private IEnumerator 
            BehaveLikeWanted ()
        {
            // The outer loop re-checks death once per cycle.
            while(_Character.State != CharacterState.Dead)
            {
               if(IsLead())
               {
                    float num = UnityEngine.Random.value;
                    float waittime = 0.0f;

                    // Example: bounds 2 and 6 with num 0.25 give 2 + 0.25 * 4 = 3 seconds.
                    if (MinWaypointChangeWaitTime == 0.0f && MaxWaypointChangeWaitTime == 0.0f)
                    {
                        waittime = GetMinMaxWaypointWaitTime(true) + num * (GetMinMaxWaypointWaitTime(false) - GetMinMaxWaypointWaitTime(true));
                    }
                    else
                    {
                        waittime = MinWaypointChangeWaitTime + num * (MaxWaypointChangeWaitTime - MinWaypointChangeWaitTime);
                    }

                    // Set a willed wait
                    yield return new WaitForSeconds (waittime);
                    
                    // Conditions are checked again after the wait, since the NPC may have died or
                    // started fleeing meanwhile.
                    if(_Character.State != CharacterState.Dead && !IsFleeing && CanMoveToNextWaypoint())
                    {
                        BisonWaypoint theWayPoint = GetNextWaypointFromHere();
                        
                        if (theWayPoint != null)
                        {
                            SetCurrentWaypoint(theWayPoint);
                            // Waits for GotoWaypoint to finish before the next pause starts.
                            yield return StartCoroutine ("GotoWaypoint");
                        }
                    }
               }
               else
               {
                    Evolution.IndianHunter.Character.NPC.BisonExtension theBisonWhichLeads = GetLead ().GetComponent<Evolution.IndianHunter.Character.NPC.BisonExtension>(); 
                    
                    if(theBisonWhichLeads != null)
                    {
                        // This loop only ends when one of the two dies: with no waypoint the
                        // follower waits 2 to 5 seconds, while fleeing it idles 0 to 1 second,
                        // otherwise it replays GotoWaypoint on the current waypoint.
                        while(_Character.State != CharacterState.Dead && theBisonWhichLeads._Character.State != CharacterState.Dead)
                        {
                            if(_CurrentWaypoint == null)
                            {
                                yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f,5.0f));
                            }
                            else
                            {
                                if(!IsFleeing)
                                {
                                    yield return StartCoroutine("GotoWaypoint");
                                }
                                else
                                {
                                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 1.0f));
                                }
                            }
                        }
                    }
                    
                    FindLead();
               }

                // Yields one frame between cycles of the outer loop.
                yield return 0;

            }
        }
        
        protected void 
            StopBehaveLikeWanted() 
        {
            // Stopping by name works because Start launched the coroutine by name.
            StopCoroutine ("BehaveLikeWanted");
        }
        
        protected virtual void 
            NotMovingAnymore ()
        {
           
        }
        
        protected virtual bool 
            CanMoveToNextWaypoint ()
        {
            return true;
        }

        protected virtual void 
            StopFollowing ()
        {
        }
        
        public void 
            StopGotoWayPoint ()
        {
            // Re-targets the character to its own position, where StopGotoWayPoint2 resets the
            // path instead.
            StopCoroutine ("GotoWaypoint");
            _Character.SetDestination(transform.position, 0, -1.0f);
        }

        public void 
            StopGotoWayPoint2 ()
        {
            StopCoroutine ("GotoWaypoint");
            _Character.ResetCurrentPath();
        }
       
        protected void 
            MoveToWaypoint (BisonWaypoint fleePoint)
        {
            SetCurrentWaypoint (fleePoint);

            // Restarting makes the new waypoint drive a fresh GotoWaypoint run instead of an
            // earlier one.
            StopCoroutine ("GotoWaypoint");
            StartCoroutine ("GotoWaypoint");
        }

        private float 
            _GetTheDistance (Vector3 from, Vector3 to)
        {
   
            float distance = Vector3.Distance(from, to);
            return distance;
        }

        private IEnumerator 
            GotoWaypoint ()
        {
            Vector3 waypointDest;
            Vector3 charPos;

            if (_CurrentWaypoint != null)
            {
                // Example: MaxDistance 5 and a sphere sample of (0.6, 0.3, -0.2) give an offset of
                // (3, 0, -1) after y is cleared, so the horizontal offset is at most MaxDistance.
                waypointDest  = UnityEngine.Random.insideUnitSphere * _CurrentWaypoint.MaxDistance;
                waypointDest.y = 0;
                waypointDest += _CurrentWaypoint.transform.position;

                // The third argument is 1.0 when running and 0.4 otherwise.
                _Character.SetDestination(waypointDest, 4, _isRunning ? 1.0f : 0.4f);
                // y is cleared so that the loop compares only horizontal distance.
                waypointDest.y = 0;

                charPos = transform.position;
                charPos.y = 0;

                float distance = 0.0f;

                // Ends within _waypointDistance horizontally, or as soon as the character has
                // neither a path nor one pending.
                while((distance = _GetTheDistance (new Vector3(transform.position.x, 0, transform.position.z), waypointDest)) > _waypointDistance && (_Character.HasPath || _Character.PathPending))
                {
                    if(IsNotMovingAnymore(distance))
                    {
                        break;
                    }

                    yield return 0;
                } 
            }

            // Reached the waypoint
            DestinationReached (_CurrentWaypoint);
        }
        
        private bool _TimeToReDestinate ()
        {
            bool retVal = false;

            // Example: last stamp 10.0, now 10.85 gives 850 ms and false; at 10.95 it gives 950
            // ms, returns true and restamps.
            if (!((int)((Time.time - _lastFollowTimeStamp) * 1000) < 900))
            {
                _lastFollowTimeStamp = Time.time;
                retVal = true;
            }

            return retVal;
        }

        private IEnumerator _CheckCharacterMoves(GameObject theCharToFollow)
        {
            // The first sample compares the position with itself, so the flag starts false.
            Vector3 prevPos = theCharToFollow.transform.position;
            
            while(true)
            {
                _CharToFollowIsMoving = Vector3.Distance(theCharToFollow.transform.position, prevPos) > 0.0f;

                prevPos = theCharToFollow.transform.position;
                // A target counts as moving only if its position changed within the last second.
                yield return new WaitForSeconds(1.0f);
            }
        }

        /// <summary>
        /// Must be run as a coroutine by the caller; with a null target it does nothing.
        /// </summary>
        public IEnumerator 
            FollowGameObject (GameObject theCharToFollow, float maxTimeToFollow, float maxDistance, bool gameObjectMoves, bool doFollowWithRubberBand)
        {
            if(theCharToFollow != null)
            {
                float startTime = 0;
                float distanceUnfollow = 0;

                startTime = Time.time;
                IsFollowing = true;

                StopCoroutine ("GotoWaypoint");
                StartCoroutine ("_CheckCharacterMoves", theCharToFollow);

                // First destination, then wait a while, then follow
                _Character.SetDestination(theCharToFollow.transform.position, 0.2f, _isRunning ? 1.0f : 0.4f);
                
                // The && binds first, so doFollowWithRubberBand true keeps this loop running until
                // the coroutine is stopped from outside.
                while ((distanceUnfollow = _GetTheDistance (theCharToFollow.transform.position, _Character.transform.position)) > maxDistance
                       && Time.time - startTime < maxTimeToFollow || doFollowWithRubberBand)
                {
                    // Re-targets only when the target moved in the last sample, the caller expects
                    // it to move, and at least 0.9 seconds have passed.
                    if(_CharToFollowIsMoving && gameObjectMoves && _TimeToReDestinate())
                    {
                        if(doFollowWithRubberBand || StateManager.LevelStates.Level.LevelID == LevelID.Level_12)
                        {
                            // Aims one unit back on both x and z from the target instead of at its
                            // exact position.
                            _Character.SetDestination(theCharToFollow.transform.position - new Vector3(1.0f,0,1.0f), 0.2f, _isRunning ? 1.0f : 0.4f);
                        }
                        else
                        {
                            _Character.SetDestination(theCharToFollow.transform.position, 0.2f, _isRunning ? 1.0f : 0.4f);
                        }
                    }

                    yield return 0;
                } 
                
                // Stops the movement sampler, runs the subclass hook, and then clears the follow
                // flag.
                StopCoroutine("_CheckCharacterMoves");
                StopFollowing ();
                IsFollowing = false;
            }
        }

        protected BisonWaypoint 
            _GetAWaypointFromHere (Vector3 here, bool isFarthestWaypoint, int chooseOneOf)
        {
            BisonWaypoint bWaypoint = null;

            int chooseOneOfX = chooseOneOf;
            List<BisonWaypoint> theWayPoints = new List<BisonWaypoint> ();
            
            for (int i = 0; i < _Waypoints.Count; i++)
            {
                theWayPoints.Add (_Waypoints.GetAt (i));
            }
            
            // Distances are measured from the given position.
            BisonWaypointDistanceComparer theComparer = new BisonWaypointDistanceComparer (here, isFarthestWaypoint);
            // Far mode sorts nearest first and near mode farthest first, so the preferred extreme
            // always ends up last.
            theWayPoints.Sort (theComparer);
            
            if (theWayPoints.Count > 0)
            {
                // Needs more waypoints than chooseOneOf, otherwise null is returned; for example,
                // 3 waypoints with chooseOneOf 3 give null.
                if (theWayPoints.Count > chooseOneOfX)
                {
                    // Example with chooseOneOf 3: k is 0 for values below about 0.167, 1 up to
                    // 0.5, 2 up to about 0.833, and 3 above, so the two end picks are half as
                    // likely as the middle two.
                    int letMeChooseOneOfTheWayPoints = (int)Mathf.Round (UnityEngine.Random.value * chooseOneOfX);
                    
                    // Counts back k places from the end, so the pick is among the last chooseOneOf
                    // + 1 sorted waypoints.
                    bWaypoint = theWayPoints.ElementAt (theWayPoints.Count - 1 - letMeChooseOneOfTheWayPoints); 
                }
            }
            
            return bWaypoint;
        }
        
        public BisonWaypoint 
            GetAFarWaypointFromHere (Vector3 here)
        {
            // Picks one of the four farthest waypoints; the variants with 0 return the single
            // extreme.
            return _GetAWaypointFromHere (here, true, 3);
        }

        public BisonWaypoint 
            GetANearWaypointFromHere (Vector3 here)
        {
            return _GetAWaypointFromHere (here, false, 3);
        }
        
        public BisonWaypoint 
            GetNearestWaypointFromHere (Vector3 here)
        {
            return _GetAWaypointFromHere (here, false, 0);       
        }
        
        public BisonWaypoint 
            GetFarthestWaypointFromHere (Vector3 here)
        {
            return _GetAWaypointFromHere (here, true, 0);       
        }

        /// <summary>
        /// Also stamps the change time that GetLastWaypointChangeTimeStamp reports.
        /// </summary>
        protected virtual void 
            SetCurrentWaypoint (BisonWaypoint theWaypoint)
        {
            _CurrentWaypoint = theWaypoint;
            _lastWaypointChangeTimeStamp = Time.time;
        }

        public virtual void
            SetRunning (bool isRunning)
        {
            _isRunning = isRunning;
        }

        protected float 
            GetLastWaypointChangeTimeStamp ()
        {
            return _lastWaypointChangeTimeStamp;
        }

        protected void
            SetWaypointDistance (float theDistance)
        {
            _waypointDistance = theDistance;
        }

        /// <summary>
        /// Returning true makes GotoWaypoint stop before arrival; the distance passed in is the
        /// current horizontal distance.
        /// </summary>
        protected virtual bool 
            IsNotMovingAnymore (float distance)
        {
            return false;
        }
        
        /// <summary>
        /// Orders waypoints by straight-line distance from a fixed position, which
        /// _GetAWaypointFromHere relies on to put the wanted extreme last.
        /// </summary>
        private class BisonWaypointDistanceComparer : IComparer<BisonWaypoint>
        {
            private Vector3 _bisonPosition = Vector3.zero;
            private bool _useFarestWaypoint = false;
            
            public 
                BisonWaypointDistanceComparer (Vector3 bisonPosition, bool useFarestWaypoint)
            {
                _bisonPosition = bisonPosition;
                _useFarestWaypoint = useFarestWaypoint;
            }
            
            public int 
                Compare (BisonWaypoint lhs, BisonWaypoint rhs)
            {
                if (_useFarestWaypoint)
                {
                    // Ascending order: the nearer waypoint compares as smaller, and equal
                    // distances compare as 0.
                    return Vector3.Distance (lhs.transform.position, _bisonPosition) < Vector3.Distance (rhs.transform.position, _bisonPosition) ? -1 : Vector3.Distance (lhs.transform.position, _bisonPosition) == Vector3.Distance (rhs.transform.position, _bisonPosition) ? 0 : 1;
                }
                else
                {
                    // Descending order: the nearer waypoint compares as larger.
                    return Vector3.Distance (lhs.transform.position, _bisonPosition) < Vector3.Distance (rhs.transform.position, _bisonPosition) ? 1 : Vector3.Distance (lhs.transform.position, _bisonPosition) == Vector3.Distance (rhs.transform.position, _bisonPosition) ? 0 : -1;
                }
            }
        }
    }
}
