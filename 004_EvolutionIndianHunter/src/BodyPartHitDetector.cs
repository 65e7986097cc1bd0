/*
 * Turns a weapon's trigger contact with a body-part collider into a hit on the creature that owns
 * it. OnTriggerEnter checks that the entering object carries a WeaponBase and stores it in
 * _HitWeapon. _TellParentThatWeWereHit then walks up the transform hierarchy until it finds an
 * NPCBaseWithBodyParts, FishAI or BirdAI to report to. After a hit, the stored weapon's components
 * are destroyed and the camera is reset, so _HitWeapon must be set before the walk starts. Objects
 * tagged "Humans" refuse the hit and raise friendly fire instead.
 */
using UnityEngine;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Quests.Conditions;

public class BodyPartHitDetector : MonoBehaviour {
	WeaponBase _HitWeapon = null;
	
	/// <summary>
	/// Starts at the detector's own object and recurses into each parent, passing the body part,
	/// weapon collider, point and direction unchanged. The first component found wins, checked as
	/// NPC, then fish, then bird.
	/// </summary>
	void _TellParentThatWeWereHit(GameObject theParent, GameObject theHitBodyPart, GameObject theCollider, Vector3 thePoint, Vector3 direction)
	{
		if(theParent != null && IsAllowedToHunt(theParent))
		{
			NPCBaseWithBodyParts damageToNPC = theParent.GetComponent<NPCBaseWithBodyParts>();
			Evolution.IndianHunter.AI.FishAI damageToFish = theParent.GetComponent<Evolution.IndianHunter.AI.FishAI>();
			Evolution.IndianHunter.AI.BirdAI damageToBird = theParent.GetComponent<Evolution.IndianHunter.AI.BirdAI>();
			
			if(damageToNPC != null)
			{
				damageToNPC.WeWereHit(theHitBodyPart, theCollider, thePoint, direction);
				RealeseWeaponComponentsAndResetCamera();
			}
			else if(damageToFish != null)
			{
				damageToFish.WeWereHit(theHitBodyPart, theCollider, thePoint, direction);
				RealeseWeaponComponentsAndResetCamera();
			}
			else if(damageToBird != null)
			{
				RealeseWeaponComponentsAndResetCamera();
			}
			else if(theParent.transform.parent != null)
			{
				_TellParentThatWeWereHit(theParent.transform.parent.gameObject, theHitBodyPart, theCollider, thePoint, direction);
			}
			else 
			{
				Debug.LogWarning("this:: " + theParent.name + " at :: " + theParent.transform.position.ToString() + " has colliders with BodyPartHitDetectors but is neither a NPCBaseWithBodyPart nor a FishAI type?!");
			}
		}
		else if(!IsAllowedToHunt(theParent))
		{
			RealeseWeaponComponentsAndResetCamera(false);
			// Refused hits remove the weapon's collider object here, not the weapon's components
			// alone.
			Destroy(theCollider);
		}
	}
	
	/// <summary>
	/// When isAllowedToHunt is false, the throw camera target is cleared instead of restoring the
	/// normal camera.
	/// </summary>
	private void RealeseWeaponComponentsAndResetCamera(bool isAllowedToHunt = true) 
	{
		_HitWeapon.DestroyWeaponComponents(true);
		if(isAllowedToHunt)
		{
			_HitWeapon.ResetCameraAndShowThrowDistance();
		}
		else
		{
			Evolution.IndianHunter.StateManager.CurrentPlayerCharacter.Camera.GetComponent<CameraController>().setThrowCameraTarget(null,0f);
		}
	}
	
	private float _LastTimeHit = 0f;
	private bool IsAllowedToHunt(GameObject theParent)
	{
		if(theParent.tag == "Humans")
		{
			// Friendly fire is reported at most once per second; hits at 3.0 s and 3.5 s report
			// once, but both are refused.
			if(Time.time - _LastTimeHit > 1f)
			{
				Debug.Log("BodyPartHitDetector::IsAllowedToHunt>> " + theParent.name + " is a Human and not allowed to hunt!");
				Evolution.IndianHunter.StateManager.SetFriendlyFire(theParent);
				_LastTimeHit = Time.time;
			}
			return false;
		}
		return true;
	}
	
	bool _WasWeaponThatHitMe(GameObject gameObject)
	{
		bool ret = false;
		
		_HitWeapon = gameObject.GetComponent<WeaponBase>();
		if(gameObject != null && _HitWeapon != null)
		{
			ret = true;	
		}
		
		return ret;
	}
	
	void OnTriggerEnter(Collider theCollider)
    {
		if(_WasWeaponThatHitMe(theCollider.gameObject))
		{
			Debug.Log("BodyPartHitDetector::OnTriggerEnter>> " + gameObject.name + " was hit by " + theCollider.gameObject.name);
			
			_TellParentThatWeWereHit(gameObject, gameObject, theCollider.gameObject, theCollider.gameObject.transform.position, theCollider.gameObject.rigidbody.velocity);
		}
    }
}
