/*
 * NPC kinds; the first member is the enum's default value.
 */
using UnityEngine;

namespace Evolution.IndianHunter {
	public enum NPC
	{
		Akecheta,
		Animal,
		Crow,
		Bird
	}
}
