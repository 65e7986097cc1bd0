/*
 * Sets up a bow shot for WeaponBase: the constructor combines the bow and arrow stats into the
 * throw speed and wind strength that Start then uses.
 */
using UnityEngine;

using Evolution.IndianHunter;
using Evolution.IndianHunter.AI;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.World.Weapons
{
	/// <summary>
	/// The weapon script for arrows shot with the bow by Player3k.
	/// </summary>
	[AddComponentMenu("! EVO !/Items/Weapons/Bow")]
	[RequireComponent(typeof(TrailRenderer))]
	public class ArrowWeapon : WeaponBase
	{
		public static float OrigArrowSpeed = 24f;
		public static float ArrowSpeed = 24f;

        private WeaponStats ArrowStats;
        /// <summary>
        /// Uses the arrow's damage, and falls back to the bow's when the arrow's damage is 0.
        /// </summary>
        public override float DamageMultiplier { get { return (ArrowStats.damage == 0) ? Stats.damage : ArrowStats.damage; } }
        private IAPIdentifier _purchasedDistanceID = IAPIdentifier.UpgradeArrowFlightDistance;
        private IAPIdentifier _purchasedWindID = IAPIdentifier.UpgradeArrowWindImmunity;

        public ArrowWeapon()
            : base()
        {
            ArrowStats = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Arrow);
            Stats = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Bow);
            // Example: bow distance 20 and arrow distance 4 give 24, which the distance upgrade
            // raises to 26.4. The static ArrowSpeed follows the same value.
            _Speed = Stats.distance + ArrowStats.distance;
            ArrowSpeed = Stats.distance + ArrowStats.distance;
            if (StateManager.IsUpgradeAvailable(_purchasedDistanceID))
            {
                _Speed *= 1.1f;
                ArrowSpeed = _Speed;
            }
            // Sums the bow and arrow wind, scales it by the chosen difficulty's WindDeviation, and
            // halves it with the wind upgrade.
            _WindEffectStrength = (Stats.wind + ArrowStats.wind) * Difficulty.Chosen.WindDeviation;
            if (StateManager.IsUpgradeAvailable(_purchasedWindID))
            {
                _WindEffectStrength *= 0.5f;
            }
        }

		

	}
}
