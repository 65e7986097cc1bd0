/*
 * Actions for NPC triggers; Target is the only member.
 */
using UnityEngine;

namespace Evolution.IndianHunter.World.Triggers
{
	public enum NpcAction
	{
		Target
	}
}
