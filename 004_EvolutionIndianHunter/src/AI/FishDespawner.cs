/*
 * Destroys any object entering this trigger whose GameObject has a FishAI component; other objects
 * are ignored.
 */
using UnityEngine;

namespace Evolution.IndianHunter.AI
{
public class FishDespawner : MonoBehaviour {

	void OnTriggerEnter(Collider enteredCollider)
	{
		FishAI myFishAI = enteredCollider.gameObject.GetComponent<FishAI>();
		if(myFishAI != null)
		{
			Destroy(enteredCollider.gameObject);
		}
	}
}
}
