/*
 * Sets up an arrow's flight for TrailRendererBase, which reads _Speed and _WindEffectStrength in
 * Start and so after this Awake.
 */
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.World;
using UnityEngine;

using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.World.Weapons
{
	/// <summary>
	/// A DEPRECATED script for previous Trail-Renderer based throwing items in 2007.
	/// </summary>
	[AddComponentMenu("! EVO !/Items/Misc/Arrow-Trail-Renderer")]
	public class ArrowTrailRenderer : TrailRendererBase
	{
		private IAPIdentifier _purchasedDistanceID = IAPIdentifier.UpgradeArrowFlightDistance;
		private IAPIdentifier _purchasedWindID = IAPIdentifier.UpgradeArrowWindImmunity;

		void Awake()
		{
			// Example: 24 as initialized becomes 26.4 with the distance upgrade; the wind strength
			// 1.5 becomes 1.65 with the wind upgrade.
			_Speed = ArrowWeapon.OrigArrowSpeed;
            if (StateManager.IsUpgradeAvailable(_purchasedDistanceID)){
                _Speed *= 1.1f;
            }
            _WindEffectStrength = 1.5f;
            if (StateManager.IsUpgradeAvailable(_purchasedWindID)){
                _WindEffectStrength *= 1.1f;
            }
        }

	}
}
