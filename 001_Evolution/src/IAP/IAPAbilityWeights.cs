/*
 * Holds constant float factors for ability and upgrade effects; some are above 1 and some below.
 */
using UnityEngine;
using Evolution.IndianHunter.Types;
namespace Evolution.IAP
{
    public static class IAPAbilityWeights
    {
        /// <summary>
        /// These are const, so callers compile the values in, and changing one means rebuilding
        /// those callers.
        /// </summary>
        public const float UpgradeIndianRunAbilityFactor = 1.2F;
        public const float SneakAbilityNoiseDampFactor = .2F;
        public const float ReducedEyeSightAbilityNoiseDampFactor = .9F;
        
        public const float UpgradeArrowFlightDistanceFactor = 1.1F;
        public const float UpgradeItemConstructionSpeedFactor = 1.1F;
        
        public const float UpgradeToNoiseReductionWhenSteppingOnItemsFactor = .2F;
        public const float UpgradeArrowWindImmunityFactor = .5F;
    }
}
