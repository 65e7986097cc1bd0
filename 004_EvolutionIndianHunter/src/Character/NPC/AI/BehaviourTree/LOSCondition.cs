/*
 * Tests line of sight by casting a ray from one unit above the body toward one unit above the last
 * noticed foe. Success means the first collider hit belongs to the foe's transform. Hitting
 * anything else fails, and hitting nothing returns error.
 */
using UnityEngine;
using Evolution.IndianHunter.Character.NPC.AI;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class LOSCondition : ConditionNode
	{
		public LOSCondition(string name = null) : base(name)
		{
			this.State = NodeState.ready;
		}

		public override NpcCharacter Character {
			get
			{
				return base.Character;
			}
			set
			
			{
				base.Character = value;
			}
		}

		public override NodeState Execute ()
		{
				RaycastHit hit;
				// The direction is the foe point minus the origin; with no distance argument,
				// Physics.Raycast reaches out to infinity. The internal blackboard's
				// lastNoticedFoe must be set before this runs.
				if (Physics.Raycast(new Vector3(body.transform.position.x,body.transform.position.y+1,body.transform.position.z), 
				                    new Vector3(internalBlackboard.lastNoticedFoe.transform.position.x,
				            internalBlackboard.lastNoticedFoe.transform.position.y+1,
				            internalBlackboard.lastNoticedFoe.transform.position.z)-new Vector3(body.transform.position.x,body.transform.position.y+1,body.transform.position.z), out hit))
				{
						Debug.Log(body.transform.name + " " + internalBlackboard.lastNoticedFoe.transform.name);
						Debug.Log(hit.transform.name);
						Debug.Log("FIRE THE LAZOOOOR*********************************************");
						
						// The hit counts only if its transform is exactly the foe's transform.
						if (hit.transform==internalBlackboard.lastNoticedFoe.transform)
						{
							Debug.Log("AHH IT HIT!!!!!!");
							Debug.Log(hit.transform.gameObject.name);
							
							return NodeState.success;
						}
						else
						{
							Debug.Log("FAILED!!!!!!");
							return NodeState.fail;
						}
					}
			return NodeState.error;
		}
	}
}
