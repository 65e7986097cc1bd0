/*
 * Makes a waypoint-walking NPC push others aside, and perform a per-waypoint pose once it arrives.
 * Awake fills the waypoint container, and the base class then asks GetNextWaypointFromHere for
 * targets and calls DestinationReached on arrival. That turns the NPC to the waypoint's direction
 * and runs its clip, pausing the automatic idle animation meanwhile. Controller hits and trigger
 * entries both go to CheckAvoidance, which asks the other object's root to MoveOutOfWay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evolution.IndianHunter;

namespace Evolution.IndianHunter.Character.NPC
{
    [RequireComponent(typeof(NpcCharacter))]
    public class WombleeExtension : AttendiveBehaviour
    {
        /// <summary>
        /// The default is read from the IHData singleton when the component instance is created.
        /// </summary>
        public LayerMask DontPushNpcAtLayer = IHData.Instance.DontPushLayer;

        /// <summary>
        /// Füge objekte dieses Npcs, welche Kollisionen auslösen dürfen in diese Liste ein.
        /// </summary>
        public List<GameObject> CollisionBodyParts;

        /// <summary>
        /// Initialisiere die Waypoint-Liste.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            AddWaypointsToContainer(WayPointTagName);
            // Must follow AddWaypointsToContainer, so the distance applies to the waypoints just
            // added.
            SetWaypointDistance(0.02f);
        }

        /// <summary>
        /// Löst die Funktion BroadcastMessage("MoveOutOfWay") aus, wenn der NPC mit einem anderen
        /// NPC kollidiert, dessen Layer in DontPushNpcAtLayer ist.
        /// </summary>
        /// <param name="hit">Der ControllerColliderHit.</param>
        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            CheckAvoidance(hit.transform.root.gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            CheckAvoidance(other.transform.root.gameObject);
        }
        
        private void CheckAvoidance(GameObject other) {
            // Tests the other root's layer bit against the mask: for layer 9, 1 << 9 = 512, so
            // pushNpc is true only if bit 512 is set.
            bool pushNpc = (DontPushNpcAtLayer.value & (1 << other.layer)) != 0;

            if (pushNpc)
                other.transform.root.BroadcastMessage("MoveOutOfWay", transform.forward, SendMessageOptions.DontRequireReceiver);
        }
        protected override BisonWaypoint GetNextWaypointFromHere()
        {
            BisonWaypoint wp = null;
            wp = GetAFarWaypointFromHere(transform.position);

            return wp;
        }

        protected override void DestinationReached(BisonWaypoint theWayPoint)
        {
            WombleeWaypoint v = (theWayPoint as WombleeWaypoint);

            // Looks at a point offset by LookAtDirection from its own position, so the NPC faces
            // that direction rather than a world point.
            transform.LookAt(transform.position + v.LookAtDirection, Vector3.up);

            StartCoroutine(_StartDestinationPointAnimation(v.DestinationPointAnimation));
        }

        IEnumerator _PlayAnimation(AnimationClip animationToPlay)
        {
            // With no NPCPart or no clip, nothing plays and the idle flag stays unchanged.
            if (NPCPart != null && animationToPlay != null)
            {
                NPCPart.AllowAutomaticIdleAnimation = false;

                animation.CrossFade(animationToPlay.name, Random.Range(0.1f, 0.2f));

                yield return new WaitForSeconds(animation.clip.length);
                NPCPart.AllowAutomaticIdleAnimation = true;
            }
        }

        /// <summary>
        /// Returns _PlayAnimation's iterator unchanged, so StartCoroutine drives that routine
        /// directly.
        /// </summary>
        IEnumerator _StartDestinationPointAnimation(AnimationClip anim)
        {
            return _PlayAnimation(anim);
        }

        /// <summary>
        /// With an empty body, a foe causes no reaction from this class.
        /// </summary>
        protected override void FleeOrAttack(GameObject theFoe)
        {
        }
    }
}
