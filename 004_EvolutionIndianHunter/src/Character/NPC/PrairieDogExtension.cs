/*
 * Adds prairie-dog movement on top of EscapeBehaviour. It wanders between nearby waypoints with
 * the given tag, defaulting to "PrairieDogWaypoint", and remembers the nearest one as home. A hit
 * makes it run to a flee point, tell the others to go there, wait 60 seconds and then walk home.
 * Normal waypoint hopping is blocked while it is fleeing or returning.
 */
using System.Collections;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
    [RequireComponent(typeof(NpcCharacter))]
    public class PrairieDogExtension : EscapeBehaviour
    {
        private BisonWaypoint _HomeWayPoint = null;
        private BisonWaypoint _DestinationWaypoint = null;

        private bool _IsReturning = false;

        protected override void Awake()
        {
            if (string.IsNullOrEmpty(WayPointTagName))
                AddWaypointsToContainer("PrairieDogWaypoint");
            else
                AddWaypointsToContainer(WayPointTagName);
            base.Awake();
        }

        private void Start()
        {
            base.Start();
            _HomeWayPoint = GetNearestWaypointFromHere(this.gameObject.transform.position);
        }

        private void Update()
        {
            base.Update();
            // Running is reset to IsAlwaysRunning every frame.
            SetRunning(IsAlwaysRunning);
        }

        protected override IEnumerator FleeToNewWaypoint(BisonWaypoint newWaypoint)
        {
            SetRunning(true);
            IsFleeing = true;
            MoveToWaypoint(newWaypoint);


            // The timer counts from the start of the flight, not from arrival.
            yield return new WaitForSeconds(60);

            IsFleeing = false;
            _IsReturning = true;
            SetRunning(IsAlwaysRunning);
            MoveToWaypoint(_HomeWayPoint);

        }

        protected override BisonWaypoint GetNextWaypointFromHere()
        {
            return GetANearWaypointFromHere(this.gameObject.transform.position);
        }

        protected override void DestinationReached(BisonWaypoint theWayPoint)
        {

            if (!IsFleeing)
                {
                // Home moves to wherever it arrives unless it is fleeing, and that includes
                // arriving back home.
                _HomeWayPoint = GetNearestWaypointFromHere(this.gameObject.transform.position);
                }

            if (_IsReturning)
                {
                _IsReturning = false;
                }
        }

        protected override bool CanMoveToNextWaypoint()
        {
            // Normal waypoint changes stay blocked until both the flight and the return are over.
            return base.CanMoveToNextWaypoint() && !IsFleeing && !_IsReturning;
        }

        protected override float GetMinMaxWaypointWaitTime(bool isMin)
        {
            // isMin is ignored, so the minimum and maximum match: a fixed 16 seconds when
            // attentive, otherwise zero.
            var fMinWait = 0.0f;
            if (IsAttendive)
                {
                fMinWait = 16.0f;
                }

            return fMinWait;
        }

        protected override void Flee()
        {
                _DestinationWaypoint = _GetFleePoint();

                // Stopping by name matches the name-based start, so a second hit restarts the
                // flight and its 60-second timer.
                StopCoroutine("FleeToNewWaypoint");
                StartCoroutine("FleeToNewWaypoint", _DestinationWaypoint);
                TellTheOthersToFleeToFleePoint(_DestinationWaypoint);
        }


        /// <summary>
        /// Base flee-on-hit is off because WeWereHit calls Flee itself after the base handling.
        /// </summary>
        protected override bool DoFleeOnHit()
        {
            return false;
        }

        public override bool WeWereHit(GameObject hitBy, GameObject which, Vector3 point, Vector3 direction)
        {
            bool state = base.WeWereHit(hitBy, which, point, direction);
            Flee();

            return state;
        }
    }
}
