/*
 * Chases the foe on the internal blackboard with a coroutine started on the character. The first
 * Execute from ready starts the chase and returns running. The coroutine sets reachedFoe or
 * escaped, and the next Execute turns that flag into success or fail and calls Stop. Stop ends the
 * coroutine through its handle and resets every flag.
 */
using System.Collections;
using System.Collections.Generic;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class FollowFoeAction : ActionNode
	{
		private bool _CharToFollowIsMoving = false;
		private float _lastFollowTimeStamp = 0f;

		public float Speed
		{
			get { return speed; }
			set { speed = value; }
		}
		private float speed;

		public float MaxTimeToFollow
		{
			get { return maxTimeToFollow; }
			set { maxTimeToFollow = value; }
		}
		private float maxTimeToFollow = 15f;

		public float MaxDistance
		{
			get { return maxDistance; }
			set { maxDistance = value; }
		}
		private bool follow = true;
		private float maxDistance = 25f;
		private bool reachedFoe = false;
		private bool escaped = false;
		private Coroutine followRoutine;

		public float Distance 
		{
			get{ return distance;}
			set { distance = value; }
		}
		private float distance;

		public FollowFoeAction(string name = null) : base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute()
		{
			// The flags are read before Stop, which clears them, resets the state to ready and
			// ends the coroutine.
			if (reachedFoe)
			{
				State = NodeState.ready;
				reachedFoe = false;
				Stop();
				return NodeState.success;
			}
			else if(escaped)
			{
				State = NodeState.ready;
				reachedFoe = false;
				escaped = false;
				Stop();
				return NodeState.fail;
			}

			if (State == NodeState.ready)
			{
				character.movementBlocked = false;
				follow = true;
				State = NodeState.running;
				// The foe, Distance and both limits are passed by value, so changing them
				// mid-chase has no effect until the next start.
				followRoutine = character.StartCoroutine(FollowGameObject(internalBlackboard.lastNoticedFoe, maxTimeToFollow, distance, maxDistance));
				return NodeState.running;
			}
			else if (State == NodeState.running)
			{
				Debug.Log(name + " is Running");
				
				return NodeState.running;
			}
			return NodeState.error;
		}

		public IEnumerator FollowGameObject(GameObject theCharToFollow, float maxTimeToFollow, float stoppingDistance, float maxDistance)
		{
			this.escaped = false;
			this.reachedFoe = false;

			float startTime2 = (Time.time);


			// Loops while farther than stoppingDistance, checking once a second.
			while ((Vector3.Distance(theCharToFollow.transform.position, character.transform.position) > stoppingDistance && follow) && escaped == false)
			{
				Debug.Log(startTime2);
				
				// E.g. maxTimeToFollow 15 and start at 0: the first check after 15 seconds marks
				// an escape; the destination is still set, and the loop exits after the next
				// one-second wait.
				if (Vector3.Distance(theCharToFollow.transform.position, character.transform.position) > maxDistance || (Time.time - startTime2) > maxTimeToFollow)
				{
					Debug.Log("Player Esaped: " +Vector3.Distance(theCharToFollow.transform.position, character.transform.position));
					this.escaped = true;
				}
				character.SetDestination(theCharToFollow.transform.position, stoppingDistance, this.speed);
				yield return new WaitForSeconds(1);
			}
			
			
			// Not escaped here means the foe came within stoppingDistance; the path is cleared
			// before success is reported.
			if (this.escaped == false)
			{

				character.ResetCurrentPath();
				this.reachedFoe = true;
			}

		}

		public override void Stop()
		{
			this.reachedFoe = false;
			this.escaped = false;
			this.follow = false;
			// The chase is stopped through the handle returned when it was started.
			if (followRoutine != null)
			{
				character.StopCoroutine(followRoutine);
				followRoutine = null;
			}

			State = NodeState.ready;
			base.Stop();
		}
	}
}
