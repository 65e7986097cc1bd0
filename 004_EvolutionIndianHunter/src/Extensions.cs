/*
 * Extension methods keep the player's saved statistics and the highscore cache up to date. Each
 * update method changes a matching entry in place or appends a new one, then calls
 * StateManager.SerializePlayerData so the change is saved straight away. Ranking counts are
 * matched on weapon, level and animal IDs through CompareID, and weapon records on WeaponID alone.
 * InsertAndSort keeps a fixed-length top list in order, and Get fills a per-level cache from the
 * database the first time a level is asked for.
 */
using Evolution.Data;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Evolution.IndianHunter
{
    public static class Extensions
    {
        public static void UpdateList(this List<Ranking_Count> list, int wID, int lID, int aID)
        {
            // Ranking_Count is compared with null below, so current is the stored object itself,
            // and incrementing current.Count changes the entry inside the list.
            var current = list.Find(x => (x.CompareID(wID, lID, aID)));
            var index = list.FindIndex(x => (x.CompareID(wID, lID, aID)));
            if (index > -1)
            {
                UnityEngine.Debug.Log("PRE SaveCount: " + current.Count + " ListSaveCount: " + list[index].Count);
            }
            if (current == null)
                list.Add(new Ranking_Count() { WeaponID = wID, AnimalID = aID, LevelID = lID, Count = 1 });
            else
                current.Count++;

            StateManager.SerializePlayerData();

            if (index > -1)
            if ( current != null )
            { 
                UnityEngine.Debug.Log("POST SaveCount: " + current.Count + " ListSaveCount: " + list[index].Count);
            }
        }
        
        public static void UpdateWeaponHitCount(this List<WeaponSavedData> list, int ID, int _hitCountHead, int _hitCountStomach, int _hitCountRemain)
        {
            var i = list.FindIndex(x => x.WeaponID == ID);
            if (i == -1)
            {
                // A weapon seen for the first time starts with ThrowCount 1 and the given hit
                // counts; an existing entry keeps its ThrowCount and only adds the hits.
                list.Add(new WeaponSavedData(){WeaponID = ID, ThrowCount = 1, HitCountHead = _hitCountHead, HitCountRemain = _hitCountRemain, HitCountStomach = _hitCountStomach });
            }
            else
            {
                // The element is read out, changed and stored back at index i; if WeaponSavedData
                // is a value type, changing only the local copy would leave the list as it was.
                WeaponSavedData current = list[i];
                current.HitCountStomach += _hitCountStomach;
                current.HitCountRemain += _hitCountRemain;
                current.HitCountHead += _hitCountHead;               
                list[i] = current;
            }
            StateManager.SerializePlayerData();
        }

        public static void UpdateWeaponThrowCount(this List<WeaponSavedData> list, int ID)
        {
            var i = list.FindIndex(x => x.WeaponID == ID);
            if (i == -1)
            {
                list.Add(new WeaponSavedData() { WeaponID = ID, ThrowCount = 1, HitCountHead = 0, HitCountRemain = 0, HitCountStomach = 0 });
            }
            else
            {
                WeaponSavedData current = list[i];
                current.ThrowCount++;                  
                list[i] = current;
            }
            StateManager.SerializePlayerData();
        }

        /// <summary>
        /// Expects scores ordered highest first. The new value goes in front of the first entry
        /// with fewer points and the last entry is dropped, so the length stays the same: points
        /// 50, 30, 10 with a new 40 become 50, 40, 30. A new value that beats no entry leaves the
        /// array unchanged.
        /// </summary>
        public static void InsertAndSort(this HighscoreUser[] scores, HighscoreUser newValue)
        {
            List<HighscoreUser> list = new List<HighscoreUser>(scores);           
            int index = list.FindIndex(x => x.Points < newValue.Points);
            if (index > -1)
            {
                list.Insert(index, newValue);
                list.Remove(list[list.Count - 1]);
            }
            list.CopyTo(scores);
        }

        public static void Set(this Dictionary<int, HighscoreUser[]> dict, int key, HighscoreUser[] users)
        {
            if (dict.ContainsKey(key))
                dict[key] = users;
            else
                dict.Add(key, users);
        }

        /// <summary>
        /// Returns the cached top list for a level key and asks the database for the top 10 on a
        /// cache miss. A fetched list that has users is stored in the dictionary and the player
        /// data is saved; on an exception the result is null.
        /// </summary>
        public static HighscoreUser[] Get(this Dictionary<int, HighscoreUser[]> dict, int key)
        {
            HighscoreUser[] users;
            // A missing key leaves users null, and a key stored with null is handled the same way,
            // so both cases go to the database.
            dict.TryGetValue(key, out users);
            if (users == null)
            {
                try
                {
                    users = DatabaseConnector.Instance.GetTopHighscoreUsers(10, (IndianHunter.Types.LevelID)key, IndianHunter.Types.PointType.Overall, true);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log("Caught Exception: " + e);
                }                
                // A null or empty result is not cached, so the next call for this key asks the
                // database again.
                if (users != null && users.Length > 0)
                {
                    dict.Set(key, users);
                    StateManager.SerializePlayerData();
                }
            }

            return users;
        }
    }
}
