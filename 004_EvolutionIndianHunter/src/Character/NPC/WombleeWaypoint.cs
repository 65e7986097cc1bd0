using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
    public class WombleeWaypoint : BisonWaypoint
    {
        public Vector3 LookAtDirection;

        /// <summary>
        /// the animation this wombly will play at this waypoint
        /// </summary>
        public AnimationClip DestinationPointAnimation = null;

        private void OnDrawGizmos()
        {
            // The sphere shows the arrival radius and the line shows the facing offset.
            Gizmos.DrawWireSphere(transform.position, MaxDistance);
            Gizmos.DrawLine(transform.position, transform.position + LookAtDirection);
        }

    }
}
