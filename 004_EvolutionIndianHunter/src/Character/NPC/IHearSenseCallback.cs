/*
 * Callback interface whose implementer receives the GameObject that was heard.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
	public interface IHearSenseCallback
	{
		void HasHeard(GameObject who);
	}


}
