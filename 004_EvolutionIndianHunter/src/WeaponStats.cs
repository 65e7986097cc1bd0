/*
 * Weapon figures held in a struct, so assignment copies all four fields.
 */
using UnityEngine;

namespace Evolution.IndianHunter {
	public struct WeaponStats
	{
		public float distance;
		public float wind;
		public float damage;
		public string name;
	}
}
