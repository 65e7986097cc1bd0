/*
 * Holds the game server's shared data (hunt ranking counts, saved weapon data, cached highscores
 * keyed by level and database packages) as a protobuf-net contract reached through one lazily
 * created static instance. The constructor gives every collection an empty value, so callers can
 * read Count or call ContainsKey without null checks.
 */
using System.Collections.Generic;
using Evolution.IndianHunter.Types;
using ProtoBuf;
namespace Evolution.Data
{
    /// <summary>
    /// Server Data for the games.
    /// </summary>
    [ProtoContract]
    public class Data
    {
        /// <summary>
        /// Backing field for Instance, which stays null until Instance is first read or set.
        /// </summary>
        private static Data _instance=null;
        [ProtoMember(1,IsRequired=true)]
        public List<Ranking_Count> RankingHuntData;
        [ProtoMember(2, IsRequired = true)]
        public List<WeaponSavedData> WeaponSaveList;
        [ProtoMember(3, IsRequired = true)]
        public Dictionary<int, HighscoreUser[]> CachedHighscore;
        [ProtoMember(4, IsRequired = true)]
        public List<DatabasePackage> DatabasePackages;

        public static Data Instance
        {
            get
            {
                // Setting Instance to null makes the next read create a fresh, empty Data.
                if (_instance == null) _instance = new Data();
                return _instance;
            }
            set { _instance = value; }
        }


        public Data()
        {
            this.RankingHuntData = new List<Ranking_Count>();
            this.WeaponSaveList = new List<WeaponSavedData>();
            this.DatabasePackages = new List<DatabasePackage>();
            this.CachedHighscore = new Dictionary<int, HighscoreUser[]>();                 
        }

        public override string ToString()
        {
            // Reports the counts of only three collections and leaves DatabasePackages out.
            return "Data: RankingHuntData.Count = " + RankingHuntData.Count + "\n WeaponSavaData.Count =" + WeaponSaveList.Count + "\n HighscoreUsers BITCH:" + CachedHighscore.Count;
        }

        public HighscoreUser[] GetCachedHighscore(LevelID lID)
        {
            // Keys are the int value of LevelID, so a level with no cached entry returns null
            // instead of throwing KeyNotFoundException, and callers must handle null.
            if (CachedHighscore.ContainsKey((int)lID)) 
            {
                return CachedHighscore[(int)lID];
            }
            return null;
        }
    }
}
