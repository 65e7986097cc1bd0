/*
 * Drives a horse NPC that mixes waypoint escape movement with following the player, with behaviour
 * that depends on the current level ID. Each frame, Update checks flags and starts coroutines. In
 * level 11 one coroutine waits until the player is within range, then a second turns the horse
 * toward the player and follows. In level 12 the horse runs after the player directly. Waypoint
 * advancing is blocked in levels 6 and 12, and while running or following. StopFollowingPlayer
 * clears the flags so the level 11 sequence can start again.
 */
using System;
using System.Collections;
using Pathfinding;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.World.Triggers;
using Evolution.IndianHunter.Character.Player;
using UnityEngine;
using Evolution.IndianHunter.Character;

namespace Evolution.IndianHunter.Character.NPC
{
    [RequireComponent(typeof(NpcCharacter))]
    public class HorseExtension : EscapeBehaviour
    {
        /// <summary>
        /// Passed as the second argument of FollowGameObject when following the player in level 11.
        /// </summary>
        public float MaxTimeToFollow = 1000f;
        /// <summary>
        /// Distance threshold that _CheckPlayerReachedUs waits for before following starts.
        /// </summary>
        private float TheMinimumLevel11Distance = 4;
        public bool ShouldFollowPlayerInLevel11 = false;
        public bool ShouldFollowPlayerInLevel12 = false;

        private bool _IsFollowingPlayer = false;
        private bool _PlayerReachedHorse = false;
        /// <summary>
        /// Keeps Update from starting a new distance-check coroutine every frame.
        /// </summary>
        private bool _PlayerHorseCheckStarted = false;
        private bool _Level12FollowPlayerStarted = false;

        private void Awake()
        {
            base.Awake();
            // Level 12 gathers no waypoints, so that level relies only on following the player.
            if (!_IsLevel12())
            {
                this.AddWaypointsToContainer("MustangWaypoint");
                SetWaypointDistance(0.5f);
            }
        }

        private void Update()
        {
            base.Update();
            // This fires on the first frame after the distance check sets _PlayerReachedHorse.
            // _FollowPlayer sets _IsFollowingPlayer before its first yield, so it is not started
            // twice. If the player lookup fails, the flag stays false and the start is retried on
            // the next frame.
            if (_IsLevel11() && (_PlayerReachedHorse && !_IsFollowingPlayer))
            {
                StartCoroutine(_FollowPlayer());
            }
            if (!_PlayerHorseCheckStarted && _IsLevel11() && ShouldFollowPlayerInLevel11)
            {
                _PlayerHorseCheckStarted = true;
                StartCoroutine(_CheckPlayerReachedUs());
            }

            if (_IsLevel12() && !_Level12FollowPlayerStarted && ShouldFollowPlayerInLevel12)
            {
                _Level12FollowPlayerStarted = true;
                StartCoroutine(_Level12FollowPlayer());
            }
        }
        public void SetDestination(GameObject dest)
        {
            StartCoroutine(_GoToDestination(dest));
        }

        private IEnumerator _GoToDestination(GameObject dest)
        {
            // Cancels the follow and check coroutines this component has started, so they do not
            // compete with the new destination.
            StopAllCoroutines();
            yield return StartCoroutine(this.FollowGameObject(dest, 66666, 2f, false, false));
        }

        private IEnumerator _Level12FollowPlayer()
        {
            SetRunning(true);
            ICharacter s = EvoApplication.PlayerCharacter;
            CharacterBase character = s as CharacterBase;
            if(character != null)
            {
                yield return StartCoroutine(this.FollowGameObject(character.gameObject, 66666, 18.1f, true, false));
            }
        }
        private IEnumerator _CheckPlayerReachedUs()
        {
            ICharacter s = EvoApplication.PlayerCharacter;
            CharacterBase character = s as CharacterBase;
            if (character != null)
            {
                // Polls once per frame. With the threshold of 4, a distance of 5 keeps waiting and
                // a distance of 3.9 ends the loop.
                while (Vector3.Distance(character.gameObject.transform.position, transform.position) > TheMinimumLevel11Distance)
                {
                    yield return null;
                }
                _PlayerReachedHorse = true;
            }
        }
        protected override BisonWaypoint GetNextWaypointFromHere()
        {
            BisonWaypoint nextWayPoint = null;
            // Returns a far waypoint from the current position.
            nextWayPoint = GetAFarWaypointFromHere(transform.position);
            return nextWayPoint;
        }

        protected override bool CanMoveToNextWaypoint()
        {
            bool res = false;
            // In levels 6 and 12 this always returns false. Elsewhere it returns true only when
            // the horse is neither running nor following the player.
            if (!_IsLevel06() && !_IsLevel12())
            {
                res = !this.IsRunning && !_IsFollowingPlayer;
            }
            return res;
        }


        private void _LookToFoe(NpcCharacter theNPC, GameObject foe)
        {
            if (theNPC != null && foe != null)
            {
                StopGotoWayPoint();

                // The direction to the foe is normalized and turned into a rotation with world up.
                // The rotation is applied instantly, with no turning over time.
                Vector3 d = foe.transform.position - this.gameObject.transform.position; d.Normalize();
                Quaternion quat = Quaternion.LookRotation(d, Vector3.up);

                this.transform.rotation = quat;
            }
        }
        private IEnumerator _FollowPlayer()
        {
            ICharacter s = EvoApplication.PlayerCharacter;
            CharacterBase character = s as CharacterBase;
            if (character != null && NPCPart != null)
            {
                _LookToFoe(NPCPart, character.gameObject);
                _IsFollowingPlayer = true;
                // Running is switched on only outside level 11.
                if (!_IsLevel11()) SetRunning(true);
                yield return StartCoroutine(this.FollowGameObject(character.gameObject, MaxTimeToFollow, 2f, true, false));
            }
        }
        private static bool _IsLevel06()
        {
            return StateManager.LevelStates.Level.LevelID == LevelID.Level_06;
        }
        private static bool _IsLevel11()
        {
            return StateManager.LevelStates.Level.LevelID == LevelID.Level_11;
        }
        private static bool _IsLevel12()
        {
            return StateManager.LevelStates.Level.LevelID == LevelID.Level_12;
        }
        protected override void FleeOrAttack(UnityEngine.GameObject theFoe)
        {
        }
        protected override void DestinationReached(BisonWaypoint theWayPoint)
        {
            // A horse that is fleeing in level 6 is destroyed at its destination. The base handler
            // still runs afterward.
            if (_IsLevel06() && this.IsFleeing)
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }

            base.DestinationReached(theWayPoint);
        }

        public void FleeToFarthestWaypoint()
        {
            this.Flee();
        }

        protected override void Die()
        {
            // Killing the horse costs 100 hunt points. The sphere collider and the child mount
            // trigger are then removed before the base death logic runs.
            StateManager.LevelStates.HuntPoints -= 100;
            if (this.gameObject.GetComponent<SphereCollider>() != null)
            {
                Destroy(this.gameObject.GetComponent<SphereCollider>());
            }

            if (this.GetComponentInChildren<PlayerMountTrigger>() != null)
            {
                Debug.Log("Player Mount Triggetr successfully destroyed");
                Destroy(this.GetComponentInChildren<PlayerMountTrigger>());
            }

            base.Die();
        }
        public void StopFollowingPlayer()
        {
            // Cancels every running coroutine and clears all follow flags. Following in level 11
            // or 12 can resume only if a ShouldFollow flag is set true again.
            this.StopAllCoroutines();

            ShouldFollowPlayerInLevel11 = false;
            ShouldFollowPlayerInLevel12 = false;
            _IsFollowingPlayer = false;
            _PlayerReachedHorse = false;
            _PlayerHorseCheckStarted = false;

            // Starts FollowGameObject aimed at the horse's own object, with zero for both numeric
            // arguments.
            this.StartCoroutine(this.FollowGameObject(this.gameObject, 0f, 0f, false, false));
        }
    }
}
