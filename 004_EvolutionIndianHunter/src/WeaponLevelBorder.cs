using Evolution.IndianHunter.World.Weapons;
using UnityEngine;

/// <summary>
/// Checks if the weapons hit the invisble border so the camera can be set back to platyer3k
/// </summary>
public class WeaponLevelBorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Entering the border hands the camera back to the player instead of following the weapon.
	/// </summary>
	private void OnTriggerEnter( Collider collision ) {
		WeaponBase weapon = collision.GetComponent<WeaponBase>();
		if(weapon != null) {
			weapon.WeaponLeftArea();
		}
	}
}
