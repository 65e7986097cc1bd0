/*
 * Callback interface with one method that receives the reached GameObject.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Conditions
{
	public interface INPCDistanceConditionCallback
	{
		void GameObjectReached(GameObject theGameObject);
	}
}
