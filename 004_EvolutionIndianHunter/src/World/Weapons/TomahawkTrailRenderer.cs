using Evolution.IndianHunter.World;

using UnityEngine;

using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.World.Weapons
{
	/// <summary>
	/// A TrailRenderSystem for Tomahawks. This script is added into the Tomahawks' main GameObject when 
	/// thrown by Player3k. 
	/// </summary>
	[AddComponentMenu("! EVO !/Items/Misc/Tomahawk-Trail-Renderer")]
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(TrailRenderer))]
	public class TomahawkTrailRenderer : TrailRendererBase
	{
		void Awake()
		{
			// Reads the static that TomahawkWeapon last set, so it depends on a tomahawk having
			// been created first.
			_Speed = TomahawkWeapon.TomahawkSpeed;
			_WindEffectStrength = 0.5f;
            if (StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeArrowWindImmunity))
            {
                // The wind upgrade halves the base 0.5 to 0.25.
                _WindEffectStrength *= 0.5f;
            }
        }
	}
}
