/*
 * Tests the highscore database through DatabaseConnector against a server on the local machine.
 * Each test registers new users under random names, then plays missions or writes statistics
 * through the connector. It checks the results either through the connector's own queries or
 * through Scalar, which opens a separate connection built from the HIGHSCORE_DB_* environment
 * variables. Scores come from UniqueBase, so a board read around them holds only the current
 * test's users. The offline test makes the connector fail by pointing it at port 1, and checks
 * that the query is queued in Data.Instance.DatabasePackages and leaves the queue once a connector
 * on the real port is built.
 */
using System;
using System.Linq;
using System.Text;
using Evolution;
using Evolution.Data;
using Evolution.IndianHunter.Types;
using MySqlConnector;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Runs alone: the offline test changes the port setting and reads the shared query queue.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection { }

    /// <summary>
    /// Against the MariaDB that .ci/run starts (README: the highscore database).
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        /// <summary>
        /// Random is not thread-safe, so UniqueBase takes a lock on this one shared instance.
        /// Next(1000, 100000) * 10000 spans 10,000,000 to 999,990,000, which fits in an int.
        /// </summary>
        private static readonly Random Rnd = new Random();

        /// <summary>
        /// "t" plus the first 20 hex digits of a new GUID gives a 21-character name that will not
        /// clash with earlier runs' users left in the database.
        /// </summary>
        private static string UniqueName() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 20); }

        // Far from other runs' scores, so a board's neighbours are this test's users.
        private static int UniqueBase() { lock (Rnd) return Rnd.Next(1000, 100000) * 10000; }

        /// <summary>
        /// The returned connector is the one that registered, so later calls such as UserID and
        /// UpdateWeaponData act for this user; a failed Register fails the test here rather than
        /// later.
        /// </summary>
        private static DatabaseConnector Registered(string name)
        {
            var db = new DatabaseConnector("127.0.0.1");
            Assert.True(db.Register(name, "hash-" + name, name + "@example.org"));
            return db;
        }

        /// <summary>
        /// Stores a won Level_05 mission at normal difficulty, with overall and hunt points set,
        /// and returns the mission id that InsertMissionData reports.
        /// </summary>
        private static int PlayMission(DatabaseConnector db, int overall, int hunt = 0)
        {
            var states = new LevelStatesWrapper { HuntPoints = hunt, Points = overall };
            return db.InsertMissionData(LevelID.Level_05, DifficultyStages.IH_DIFF_NORMAL, states, MissionState.Won, 90);
        }

        private static object Scalar(string sql, params object[] values)
        {
            // Each setting falls back to a default when its environment variable is unset; the
            // port must parse as an unsigned integer or this throws.
            var b = new MySqlConnectionStringBuilder { Server = "127.0.0.1", Port = uint.Parse(Environment.GetEnvironmentVariable("HIGHSCORE_DB_PORT") ?? "3306"),
                UserID = Environment.GetEnvironmentVariable("HIGHSCORE_DB_USER") ?? "highscore", Password = Environment.GetEnvironmentVariable("HIGHSCORE_DB_PASSWORD") ?? "highscore",
                Database = Environment.GetEnvironmentVariable("HIGHSCORE_DB_NAME") ?? "highscore" };
            using (var c = new MySqlConnection(b.ConnectionString))
            {
                c.Open();
                var cmd = new MySqlCommand(sql, c);
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                // Returns the first column of the first row, boxed in the server's type. COUNT(*)
                // comes back as a 64-bit value, hence the Convert.ToInt64 in the first test.
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void MissionPointsReachRankingAndRank()
        {
            string name = UniqueName();
            var db = Registered(name);
            // The hunt score is offset by 7 so the overall and hunt values never coincide, and
            // each board lookup can only match through its own point type.
            int points = UniqueBase(), hunt = UniqueBase() + 7;
            int mission = PlayMission(db, points, hunt);
            Assert.True(mission > 0);
            Assert.Equal(mission, db.DatabaseMissionID);
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM missions_won WHERE MissionID = @p0", mission)));

            // Asking for one user at exactly the stored score returns this user, so a score equal
            // to the threshold counts as "above".
            HighscoreUser overall = db.GetHighscoreUserAbove(points, LevelID.AllLevels, PointType.Overall, 1).Single();
            Assert.Equal(name, overall.Name);
            Assert.Equal(points, overall.Points);
            Assert.Equal(name, db.GetHighscoreUserAbove(points, LevelID.Level_05, PointType.Overall, 1).Single().Name);
            Assert.Equal(name, db.GetHighscoreUserAbove(hunt, LevelID.AllLevels, PointType.Hunt, 1).Single().Name);

            int rank = db.GetRank(points, LevelID.AllLevels, PointType.Overall);
            // Only this user holds exactly points, so the rank for points + 1 sits one place
            // higher; the user's own stored score is the entry between the two.
            Assert.Equal(db.GetRank(points + 1, LevelID.AllLevels, PointType.Overall) + 1, rank);
            Assert.Equal(rank, overall.Rank);
        }

        [Fact]
        public void SurroundingUsersAreOrderedAroundTheUser()
        {
            int b = UniqueBase();
            string[] names = new string[4];
            // Four descending scores 300, 200, 100 and 50 above b; "me" at b + 150 is not stored
            // and falls between the second and third.
            int[] points = { b + 300, b + 200, b + 100, b + 50 };
            for (int i = 0; i < 4; i++)
                PlayMission(Registered(names[i] = UniqueName()), points[i]);

            var db = new DatabaseConnector("127.0.0.1");
            var me = new HighscoreUser().SetUser("me", b + 150);
            // Two neighbours on each side give five entries with "me" in the middle: b+300, b+200,
            // me, b+100, b+50.
            HighscoreUser[] around = db.GetSurroundingUser(me, LevelID.AllLevels, PointType.Overall, 2);

            Assert.Equal(new[] { names[0], names[1], "me", names[2], names[3] }, around.Select(u => u.Name));
            Assert.Equal(db.GetRank(b + 200, LevelID.AllLevels, PointType.Overall), around[1].Rank);
            // The b + 100 user ranks two below the b + 200 user because "me" is counted in the
            // place between them.
            Assert.Equal(around[1].Rank + 2, around[3].Rank);
            // A user whose score is stored stands there once.
            Assert.Single(db.GetSurroundingUser(new HighscoreUser().SetUser(names[1], b + 200), LevelID.AllLevels, PointType.Overall, 2), u => u.Name == names[1]);
        }

        [Fact]
        public void WeaponAndAnimalStatisticsAreWritten()
        {
            var db = Registered(UniqueName());
            // Spear1 is written twice, so the second update must add to its existing row instead
            // of creating another.
            db.UpdateWeaponData(new WeaponSavedData { WeaponID = (int)IAPIdentifier.Spear1, ThrowCount = 3, HitCountHead = 1, HitCountStomach = 2 });
            db.UpdateWeaponData(new WeaponSavedData { WeaponID = (int)IAPIdentifier.Bow1, ThrowCount = 4, HitCountRemain = 1 });
            db.UpdateWeaponData(new WeaponSavedData { WeaponID = (int)IAPIdentifier.Spear1, ThrowCount = 2, HitCountHead = 1 });

            string hits = "SELECT h.Count FROM weapondatatohitzone h JOIN ranking_weapondata w ON w.ID = h.WeaponDataID WHERE w.UserID = @p0 AND w.WeaponID = @p1 AND h.HitzoneID = @p2";
            // Throw counts accumulate across updates: 3 + 2 = 5.
            Assert.Equal(5, Scalar("SELECT ThrowCount FROM ranking_weapondata WHERE UserID = @p0 AND WeaponID = @p1", db.UserID, (int)IAPIdentifier.Spear1));
            Assert.Equal(2, Scalar(hits, db.UserID, (int)IAPIdentifier.Spear1, 1));
            Assert.Equal(4, Scalar(hits, db.UserID, (int)IAPIdentifier.Spear1, 0));
            Assert.Equal(1, Scalar(hits, db.UserID, (int)IAPIdentifier.Bow1, 3));
            Assert.Equal("Spear1", Scalar("SELECT Name FROM weapon WHERE ID = @p0", (int)IAPIdentifier.Spear1));

            // Animal counts are overwritten rather than added: the second update with 4 leaves 4,
            // not 3 + 4 = 7.
            db.UpdateAnimalCount(new Ranking_Count { AnimalID = (int)AnimalType.Bison, LevelID = (int)LevelID.Level_02, WeaponID = (int)IAPIdentifier.Bow1, Count = 3 });
            db.UpdateAnimalCount(AnimalType.Bison, LevelID.Level_02, IAPIdentifier.Bow1, 4);
            Assert.Equal(4, Scalar("SELECT Count FROM ranking_count WHERE UserID = @p0 AND AnimalID = @p1", db.UserID, (int)AnimalType.Bison));
        }

        [Fact]
        public void OfflineQueriesAreQueuedAndSentOnOpen()
        {
            string name = UniqueName();
            // The port is changed only while the offline connector is built; the finally block
            // restores the old value, removing the variable if it was unset, so later connectors
            // and Scalar reach the real server.
            string port = Environment.GetEnvironmentVariable("HIGHSCORE_DB_PORT");
            Environment.SetEnvironmentVariable("HIGHSCORE_DB_PORT", "1");
            DatabaseConnector offline;
            try { offline = new DatabaseConnector("127.0.0.1"); }
            finally { Environment.SetEnvironmentVariable("HIGHSCORE_DB_PORT", port); }

            Assert.False(offline.IsOpened);
            Assert.False(offline.Register(name, "pw", "q@example.org"));
            // The failed Register leaves its query as the last queued package, and the name is its
            // first value, stored as UTF-8 bytes.
            DatabasePackage queued = Data.Instance.DatabasePackages.Last();
            Assert.StartsWith("INSERT IGNORE INTO user", queued.Query);
            Assert.Equal(name, Encoding.UTF8.GetString(queued.Values[0]));

            // Building a connected connector sends the queued packages, so the queued registration
            // leaves the queue and the login with its password succeeds.
            var online = new DatabaseConnector("127.0.0.1");
            Assert.DoesNotContain(queued, Data.Instance.DatabasePackages);
            Assert.True(online.Login(name, "pw"));
        }
    }
}
