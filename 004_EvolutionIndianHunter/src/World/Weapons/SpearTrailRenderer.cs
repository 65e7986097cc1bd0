using UnityEngine;
using Evolution.Components.Character;


namespace Evolution.IndianHunter.World.Weapons {
	[AddComponentMenu("! EVO !/Items/Misc/Spear-Trail-Renderer")]
	public class SpearTrailRenderer : TrailRendererBase {
		private void Awake() {
			_Speed = SpearWeapon.SpearSpeed;
			_WindEffectStrength = 1;
			if(StateManager.IsUpgradeAvailable(Evolution.IndianHunter.Types.IAPIdentifier.UpgradeArrowWindImmunity)) {
				// The arrow wind-immunity upgrade halves the trail's wind effect, as it does for the spear.
				_WindEffectStrength *= 0.5f;
			}
		}
	}
}
