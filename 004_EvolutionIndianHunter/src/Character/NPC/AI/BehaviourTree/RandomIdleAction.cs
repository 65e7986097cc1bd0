/*
 * Keeps running while the controller's Idle clip plays. Otherwise it asks NPCAnimationController
 * to play an idle with an empty name and succeeds in the same tick.
 */
using UnityEngine;
using Evolution.IndianHunter.Character.NPC.AI;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class RandomIdleAction : ActionNode
	{
		public RandomIdleAction(string name=null) : base(name)
		{
		}
		
		public override NodeState Execute()
		{
			var feedBackController=character.GetComponent<NPCAnimationController>();

			if (feedBackController.animation.IsPlaying("Idle"))
			{
				return NodeState.running; 
			}
			
			PlayAnimation("", true);
			
			return NodeState.success;

		}
		
		/// <summary>
		/// Turns on random idle clip positions, but only when the controller component exists.
		/// </summary>
		void _InitializeRandomIdleAninmations()
		{
			
			
			var feedBackComponent=character.GetComponent<NPCAnimationController>();
			

			if (feedBackComponent!=null)
			{
				feedBackComponent.UseRandomIdleClipPosition = true;
			}
		}
		/// <summary>
		/// Does nothing when the character has no NPCAnimationController.
		/// </summary>
		protected void PlayAnimation(string animationName, bool isIdle)
		{
			
			
			var feedBackComponent=character.GetComponent<NPCAnimationController>();
			
			
			if (feedBackComponent!=null)
			{
				
				feedBackComponent.PlayAnimation(animationName, isIdle);	
				
				
			}
		}
	}
}
