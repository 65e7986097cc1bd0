/*
 * Round-trips a Data object through LoadSaveProtoBuff to a temporary file, and checks how
 * HighscoreUser.SetUser turns its numbers into Points and Rank.
 */
using System.Collections.Generic;
using System.IO;
using Evolution.Data;
using Evolution.IndianHunter.Types;
using Xunit;

namespace Game.Tests
{
    public class SaveDataTests
    {
        [Fact]
        public void SaveFileReadsBackEqual()
        {
            var data = new Data();
            data.RankingHuntData.Add(new Ranking_Count { WeaponID = 2, LevelID = 3, AnimalID = 4, Count = 5 });
            data.WeaponSaveList.Add(new WeaponSavedData { WeaponID = 1, ThrowCount = 10, HitCountHead = 2, HitCountStomach = 3, HitCountRemain = 4 });
            var user = new HighscoreUser();
            // Six numbers after the name: the first five add up to 15 points and the last, 7, is
            // read back as Rank.
            user.SetUser("hunter", 1, 2, 3, 4, 5, 7);
            // With two numbers, as for other, the first gives the points directly: 99.
            data.CachedHighscore[(int)LevelID.Level_03] = new[] { user, new HighscoreUser().SetUser("other", 99, 1) };
            data.DatabasePackages.Add(new DatabasePackage { Query = "SELECT ?", Parameters = new List<string> { "@a" }, Values = new List<byte[]> { new byte[] { 1, 2 } } });
            // A random name in the temp folder, deleted in finally whether or not the asserts
            // pass.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var store = new LoadSaveProtoBuff(file);
                store.Serialize(data);
                Data read = store.Deserialize();
                Assert.Equal(5, read.RankingHuntData[0].Count);
                Assert.Equal(4, read.RankingHuntData[0].AnimalID);
                Assert.Equal(10, read.WeaponSaveList[0].ThrowCount);
                Assert.Equal(4, read.WeaponSaveList[0].HitCountRemain);
                HighscoreUser[] users = read.GetCachedHighscore(LevelID.Level_03);
                Assert.Equal(2, users.Length);
                Assert.Equal("hunter", users[0].Name);
                Assert.Equal(15, users[0].Points);
                Assert.Equal(7, users[0].Rank);
                Assert.Equal(99, users[1].Points);
                Assert.Equal("SELECT ?", read.DatabasePackages[0].Query);
                Assert.Equal(new byte[] { 1, 2 }, read.DatabasePackages[0].Values[0]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PointsAreTheSumUntilATotalIsSet()
        {
            var user = new HighscoreUser();
            // Five numbers are summed: 10 + 5 + 20 + 3 + 2 = 40.
            user.SetUser("a", 10, 5, 20, 3, 2);
            Assert.Equal(40, user.Points);
            // A single number replaces the sum as the total, 7.
            user.SetUser("a", 7);
            Assert.Equal(7, user.Points);
            // Empty reports -1 points.
            Assert.Equal(-1, HighscoreUser.Empty.Points);
        }
    }
}
