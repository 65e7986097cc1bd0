/*
 * Behaviour tree node results; a default-initialized value equals success, the first member.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public enum NodeState
	{
		success, 
		fail,
		ready,
		running,
		error
	}
}
