/*
 * Sets up a tomahawk throw for WeaponBase from the tomahawk stats.
 */
using Evolution.IndianHunter.Types;

using UnityEngine;

using Evolution.IndianHunter.AI;

namespace Evolution.IndianHunter.World.Weapons
{
	/// <summary>
	/// The weapon script for Tomahawks thrown by Player3k. 
	/// </summary>
	[AddComponentMenu("! EVO !/Items/Weapons/Tomahawk")]
	[RequireComponent(typeof(TrailRenderer))]
	public class TomahawkWeapon : WeaponBase
	{
		public static float TomahawkSpeed = 14f;
        public TomahawkWeapon() : base()
        {
            Stats = StateManager.GetWeaponStats(IH_ItemType.WEAPON_Tomahawk);
            // The static TomahawkSpeed mirrors this value, and TomahawkTrailRenderer reads it as
            // its speed; the wind strength is halved when UpgradeArrowWindImmunity is available.
            _Speed = Stats.distance;
            TomahawkSpeed = Stats.distance;
            _WindEffectStrength = Stats.wind * Difficulty.Chosen.WindDeviation;
            if (StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeArrowWindImmunity))
            {
                _WindEffectStrength *= 0.5f;
            }
        }
		

		
	}
}
