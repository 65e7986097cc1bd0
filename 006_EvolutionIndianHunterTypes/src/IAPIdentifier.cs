/*
 * Names store products and upgrade flags in one enum, valued in declaration order from Unspecified
 * at 0. The tiered items form contiguous runs: Spear0 to Spear10 are 15 to 25, Bow0 to Bow10 are
 * 26 to 36, Tomahawk0 to Tomahawk10 are 37 to 47 and Arrow0 to Arrow5 are 48 to 53. Inserting a
 * member shifts every value after it.
 */
namespace Evolution.IndianHunter.Types
{
    public enum IAPIdentifier
    {
        /// <summary>
        /// Value 0, so an unassigned IAPIdentifier field reads as Unspecified.
        /// </summary>
        Unspecified,
        UpgradeIndianSneakAbility,
        UpgradeIndianEyeSightAbility,
        UpgradeIndianRunAbility,
        UpgradeToInfiniteSpearCount,
        UpgradeToInfiniteArrowCount,
        UpgradeToInfiniteTomahawksCount,
        UpgradeToInfiniteTrails,
        UpgradeItemConstructionSpeed,
        UpgradeLearningBoxScoring,
        UpgradeArrowFlightDistance,
        UpgradeArrowWindImmunity,
        UpgradeToNoiseReductionWhenSteppingOnItems,
        Riding,
        Jumping,
        Spear0,
        Spear1,
        Spear2,
        Spear3,
        Spear4,
        Spear5,
        Spear6,
        Spear7,
        Spear8,
        Spear9,
        Spear10,
        Bow0,
        Bow1,
        Bow2,
        Bow3,
        Bow4,
        Bow5,
        Bow6,
        Bow7,
        Bow8,
        Bow9,
        Bow10,
        Tomahawk0,
        Tomahawk1,
        Tomahawk2,
        Tomahawk3,
        Tomahawk4,
        Tomahawk5,
        Tomahawk6,
        Tomahawk7,
        Tomahawk8,
        Tomahawk9,
        Tomahawk10,
        Arrow0,
        Arrow1,
        Arrow2,
        Arrow3,
        Arrow4,
        Arrow5,
        Level13,
        CombatRiding,
        UpgradeSpiritAnimal,
        ChallengeMap2,
        ChallengeMap3,
        /// <summary>
        /// Not in the store's product list (the restore loops stop at ChallengeMap3): the painted
        /// skin, the login bonus and the two speargun upgrades.
        /// </summary>
        g_paintedSkin,
        indHunt,
        SPEARGUN_I_UPGRADE,
        SPEARGUN_II_UPGRADE,
        /// <summary>
        /// Equals 63, the number of members above it with Unspecified included; this holds only
        /// while it stays last.
        /// </summary>
        NumberOfUpgradePossibilities
    }
}
