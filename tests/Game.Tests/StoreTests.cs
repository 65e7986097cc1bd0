/*
 * Checks that the store and achievement identifier mappers turn enum values into string keys and
 * product keys back into enum values.
 */
using Evolution.Achievements;
using Evolution.IAP;
using Evolution.IndianHunter.Types;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        [Fact]
        public void MappersReadConfig()
        {
            Assert.Equal("riding", IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(IAPIdentifier.Riding));
            Assert.Equal(IAPIdentifier.Spear1, IAPIdentifierDataMapper.identifierFromProductKey("SPEAR1"));
            // Spear0 has no string identifier, so the mapper is expected to return null for it.
            Assert.Null(IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(IAPIdentifier.Spear0));
            // The achievement mapper is internal: reached the way the manager reaches it.
            var mapper = typeof(AchievementManager).Assembly.GetType("Evolution.Achievements.AchievementIdentifierDataMapper");
            // Invoke with a null target calls the method as static; if the type name changes,
            // GetType returns null and the test fails with an exception instead of an assertion.
            Assert.Equal("level_7_done", mapper.GetMethod("stringIdentifierFromAchievementIdentifier").Invoke(null, new object[] { AchievementIdentifier.Level_7_Done }));
        }
    }
}
