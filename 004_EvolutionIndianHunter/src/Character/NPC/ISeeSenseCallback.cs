/*
 * Callback interface whose implementer receives the GameObject that was seen.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
	public interface ISeeSenseCallback
	{
		void HasSeen(GameObject who);
	}

}
