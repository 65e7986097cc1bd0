/*
 * Callback interface whose implementer receives the GameObject that was smelled.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
	public interface ISmellSenseCallback
	{
		void HasSmelled(GameObject who);
	}
}
