using System;
using System.Collections.Generic;
using System.IO;
using Evolution.Achievements;
using Evolution.IAP;
using Evolution.IndianHunter.Types;
using UnityEngine;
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
            Assert.Null(IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(IAPIdentifier.Spear0));
            // The achievement mapper is internal: reached the way the manager reaches it.
            var mapper = typeof(AchievementManager).Assembly.GetType("Evolution.Achievements.AchievementIdentifierDataMapper");
            Assert.Equal("level_7_done", mapper.GetMethod("stringIdentifierFromAchievementIdentifier").Invoke(null, new object[] { AchievementIdentifier.Level_7_Done }));
        }

        [Fact]
        public void AchievementIsStoredWhileNotSignedIn()
        {
            var manager = AchievementManager.Instance ?? new GameObject("st_achievements", typeof(AchievementManager)).GetComponent<AchievementManager>();
            Assert.False(manager.IsUserAuthenticated());
            Assert.False(manager.IsAchievementComplete(AchievementIdentifier.General_Kill_Wolf));

            manager.AddAchievementsProgress(new List<KeyValuePair<AchievementIdentifier, double>>
                { new KeyValuePair<AchievementIdentifier, double>(AchievementIdentifier.General_Kill_Wolf, 100) });
            Assert.True(manager.IsAchievementComplete(AchievementIdentifier.General_Kill_Wolf));
            Assert.Equal(1, PlayerPrefs.GetInt("IH_ACHIEVEMENT_General_Kill_Wolf"));
        }

        [Fact]
        public void PurchaseIsNotGranted()
        {
            var manager = IAPManager.Instance ?? new GameObject("st_iap", typeof(IAPManager)).GetComponent<IAPManager>();
            var bought = new List<IAPIdentifier>();
            string failure = null;
            ProductSuccessfullyPurchasedEventHandler onBought = (id, quantity) => bought.Add(id);
            ProductPurchaseFailedEventHandler onFailed = reason => failure = reason;
            manager.ProductSuccessfullyPurchased += onBought;
            manager.ProductPurchaseFailed += onFailed;
            try
            {
                manager.requestAllProductData();
                manager.purchaseProduct(IAPIdentifier.Bow3, 1);
                Assert.Empty(bought);
                Assert.NotNull(failure);
                Assert.False(manager.isProductAlreadyPurchased(IAPIdentifier.Bow3));

                GoogleIAB.MarkOwned("bow3");
                manager.requestAllProductData();
                Assert.True(manager.isProductAlreadyPurchased(IAPIdentifier.Bow3));
            }
            finally
            {
                manager.ProductSuccessfullyPurchased -= onBought;
                manager.ProductPurchaseFailed -= onFailed;
            }
        }
    }
}
