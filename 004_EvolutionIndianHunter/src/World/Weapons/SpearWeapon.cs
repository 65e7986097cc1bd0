/*
 * Configures the spear from its weapon stats on construction. The stats distance sets its own
 * speed and the static SpearSpeed read by SpearTrailRenderer. Wind strength is scaled by
 * difficulty and halved by the wind-immunity upgrade.
 */
using UnityEngine;
using Evolution.Components.Character;
using System;


namespace Evolution.IndianHunter.World.Weapons {
	[AddComponentMenu("! EVO !/Items/Weapons/Spear")]
	[RequireComponent(typeof(TrailRenderer))]
	public class SpearWeapon : WeaponBase {
		public static Single SpearSpeed = 18f;

		public SpearWeapon() {
			Stats = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Spear_0);
			_Speed = Stats.distance;
			SpearSpeed = Stats.distance;
			_WindEffectStrength = Stats.wind * Difficulty.Chosen.WindDeviation;

			if(StateManager.IsUpgradeAvailable(Evolution.IndianHunter.Types.IAPIdentifier.UpgradeArrowWindImmunity)) {
				_WindEffectStrength *= 0.5f;
			}
		}
	}
}
