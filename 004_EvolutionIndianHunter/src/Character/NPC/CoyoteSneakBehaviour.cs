/*
 * Coyote that ignores its senses and is driven from outside through SneakToTarget. SneakTo loops
 * without end: it sneaks toward the target for 3 s, stops and plays "Attack", sneaks for 3 s more,
 * then stops and idles. Being hit raises GotHit and stops every coroutine, which ends the loop.
 */
namespace Evolution.IndianHunter.Character.NPC {
    using System;
    using System.Collections;
    using UnityEngine;

    class CoyoteSneakBehaviour : AttackBehaviour 
    {
        public event Action GotHit;
        
        public void SneakToTarget(GameObject target) {
            StartCoroutine(SneakTo(target));
        }

        /// <summary>
        /// The body is empty, so seeing, hearing or smelling a foe never triggers attention or
        /// flight.
        /// </summary>
        override protected void ReactAsFoeWasNoticed(GameObject foe)
        {
        }
        
        public IEnumerator SneakTo(GameObject target) {
            if (NPCPart != null)
            {
                while (true)
                {
                    LookToFoe(target);
                    NPCPart.MovementState = MovementState.Sneak;
                    StopFollowing();
                    StartCoroutine(FollowGameObject(target, 3.0f, 1.5f, false, false));
                    yield return new WaitForSeconds(3f);
 
                    NPCPart.Speed = 0.0f;
                    NPCPart.MovementState = MovementState.Idle;
                    StopCoroutine("FollowGameObject");
 
                    PlayAnimation("Attack", false);
                    // The wait uses the length of the Animation component's default clip, not the
                    // "Attack" clip by name.
                    yield return new WaitForSeconds(animation.clip.length);
                    NPCPart.MovementState = MovementState.Sneak;
                    StartCoroutine(FollowGameObject(target, 3.0f, 1.5f, false, false));
                    yield return new WaitForSeconds(3f);
 
                    NPCPart.Speed = 0.0f;
                    NPCPart.MovementState = MovementState.Idle;
                    StopCoroutine("FollowGameObject");
                    PlayAnimation("", true);

                    yield return new WaitForSeconds(animation.clip.length);

                }
            }
        }

        public override bool WeWereHit(GameObject hitBy, GameObject which, Vector3 point, Vector3 direction)
        {
            if (GotHit != null) {
                GotHit();
            }

            // Coroutines are stopped before the base hit handling, so a flight the base starts
            // afterward keeps running.
            StopAllCoroutines();

            // A hit on the collider named "FleeCollider" passes null to the base instead of hitBy.
            if (which.name == "FleeCollider") {
                return base.WeWereHit(null, which, point, direction);
            }

            return base.WeWereHit(hitBy, which, point, direction);
        }
    }
}
