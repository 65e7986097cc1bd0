/*
 * Drives NPCAnimationController as a behaviour tree action. The first ready tick stops the
 * controller's coroutines, clears the path, disables automatic idles and starts a clip with
 * HandleAnimationFinished as its callback. For attack clips, a second coroutine keeps the
 * character turned toward the foe and wounds it once halfway through.
 */
using System.Collections;
using UnityEngine;


namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	/// <summary>
	/// Plays a named animation, or a random idle when no name is set, and reports running until the
	/// finish callback marks it done.
	/// </summary>
	public sealed class PlayAnimationAction : ActionNode
	{
		/// <summary>
		/// A null value selects a random idle instead of a named clip.
		/// </summary>
		private string _animationName;
		/// <summary>
		/// Keeps the FaceCharWhileAttacking loop alive; the finish callback or Stop clears it.
		/// </summary>
		private bool _isPlayingAttackAnimation;

		public override NpcCharacter Character {
			get {
				return base.Character;
			}
			set {
				base.Character = value;
				// The controller is cached only here, so Character must be set before Execute
				// runs.
				_theController = character.GetComponent<NPCAnimationController>();
			}
		}

		public string AnimationName {
			get { return _animationName; }
			set { _animationName = value; }
		}

		private NPCAnimationController _theController;

		
		
		public PlayAnimationAction(string name=null) : base(name)
		{
			State = NodeState.ready;
		}
		
		public override NodeState Execute()
		{
			

			// Erfolgreiche Antwort von der Animation..
			if(State == NodeState.success)
			{
				State = NodeState.ready;
				return NodeState.success;
			}

			// Animation wurde gestartet 
			if(State == NodeState.ready)
			{
				
				if (_animationName == null)
				{
					// Stopping all controller coroutines first ends any earlier clip or facing
					// coroutine that was started through this controller.
					_theController.StopAllCoroutines();
					character.ResetCurrentPath();
					_theController.AllowAutomaticIdleAnimations = false;
					_theController.StartCoroutine(_theController.StartRandomIdleAnimationWithCallBack(0f, 0.2f,
					                                                                                  HandleAnimationFinished));
					State = NodeState.running;
					return State;

				}
				else
				{
					_theController.StopAllCoroutines();
					character.ResetCurrentPath();
					_theController.AllowAutomaticIdleAnimations = false;
					// Only the named branch blocks movement; the random idle branch leaves
					// movementBlocked as it is.
					character.movementBlocked = true;
					Debug.Log("Starting named Animation");
					_theController.StartCoroutine(_theController.StartAnimationWithCallBack(AnimationName, 0f, 
					                              0.2f,
					                              HandleAnimationFinished));

					// Only these exact names get facing and a wound; any other clip plays without
					// them.
					if (_animationName == "AttackB" || _animationName == "Attack")
					{
						_isPlayingAttackAnimation = true;
						// The foe in the internal blackboard must be set before an attack clip
						// starts.
						_theController.StartCoroutine(FaceCharWhileAttacking(internalBlackboard.lastNoticedFoe.transform));
					}

					State = NodeState.running;
					return State;

				}

			}

			
			// Einen Indikator setzen, dass sich die Animation noch in der Abspielphase befindet

			return NodeState.running;

		}

		private IEnumerator FaceCharWhileAttacking(Transform target)
		{
			yield return 0;

			// Start time for the half-clip wound check.
			var time = Time.time;
			CharacterBase otherCharacter = null;
			if (internalBlackboard.lastNoticedFoe.GetComponent<CharacterBase>() != null)
			{
				otherCharacter = internalBlackboard.lastNoticedFoe.GetComponent<CharacterBase>();
			}

			bool isAlreadyWounded = false;
			
			do
			{
				// For example, a 1.2 s clip wounds the foe once, about 0.6 s in. The flag blocks
				// repeats on later frames, and a foe without CharacterBase is never wounded.
				if(Time.time - time > _theController.animation.GetClip(_animationName).length / 2 && !isAlreadyWounded)
				{
					if (otherCharacter!=null)
						otherCharacter.Wound();
					isAlreadyWounded = true;
				}

				var p = target.position - character.transform.position;
				p.y = 0;
				
				var r = Quaternion.LookRotation(p);
 
				// A fixed blend of 0.1 per frame eases toward the foe instead of snapping.
				character.transform.rotation = Quaternion.Slerp(character.transform.rotation, r, 
					                                                0.1f);
				yield return 0;

			} while(_isPlayingAttackAnimation);

			// Success is set only while running, so a Stop that already reset the node to ready is
			// not overwritten.
			if (State == NodeState.running)
				State = NodeState.success;
		}


		
		

		public override void Stop()
		{
			Debug.Log("Stopped Animation");
			// Clearing the flag ends the facing loop at its next frame.
			_isPlayingAttackAnimation = false;
			this.State = NodeState.ready;

			base.Stop();
		}

		/// <summary>
		/// Clearing the attack flag here also ends the facing coroutine; State becomes success
		/// unless the node was stopped.
		/// </summary>
		private void HandleAnimationFinished()
		{
			Debug.Log("Animation Finished");
			_isPlayingAttackAnimation = false;
			_theController.AllowAutomaticIdleAnimations = true;
			if (State == NodeState.running)
				State = NodeState.success;
		}
		
		


	}
}
