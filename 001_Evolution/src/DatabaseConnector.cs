using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Evolution.Data;
using Evolution.IndianHunter.Types;
using System;
using System.Text;
using MySqlConnector;

namespace Evolution
{
    /// <summary>
    /// Builds MySQL statement text from table and column names and runs it on the highscore database
    /// (schema: 001_Evolution/highscore.sql). User, password, database and port come from the
    /// environment variables HIGHSCORE_DB_USER, HIGHSCORE_DB_PASSWORD, HIGHSCORE_DB_NAME and
    /// HIGHSCORE_DB_PORT (defaults highscore, highscore, highscore, 3306). While IsOpened is false,
    /// executeQuery only queues a query when it gets both parameter lists.
    /// </summary>
    public class DatabaseConnector
    {
        /// <summary>
        /// Each keyword ends with a space, so a table name or clause can be appended directly, e.g.
        /// SQLStatements[EDTS.SelectAll] + "weapon" gives "SELECT * FROM weapon".
        /// </summary>
        public static readonly Dictionary<EDTS, string> SQLStatements = new Dictionary<EDTS, string>
        {
            {EDTS.Select,"SELECT " },
            {EDTS.Insert,"INSERT INTO " },
            {EDTS.SelectAll,"SELECT * FROM " },
            {EDTS.Count,"SELECT COUNT(*) FROM " },
            {EDTS.DuplUpdate,"ON DUPLICATE KEY UPDATE " },
            {EDTS.Update,"UPDATE " },
        };

        static DatabaseConnector instance;
        public static DatabaseConnector Instance
        {
            get
            {
                // Created on first access.
                if (instance == null)
                    instance = new DatabaseConnector("127.0.0.1");
                return instance;
            }
        }

        #region DataBase Variables

        private string m_sUsername;
        private string m_sConnectionString;
        private MySqlConnection m_Connection;
        public int m_iUserID = -1;
        private int m_iDatabaseMissionID = -1;
        private bool m_bIsVerified;

        /// <summary>
        /// While false, every query takes the not-open path in executeQuery, the readers return
        /// their empty results and UpdateMissionData returns at once.
        /// </summary>
        public bool IsOpened
        {
            get
            {             
                return m_Connection != null && m_Connection.State == System.Data.ConnectionState.Open;
            }
        }
        /// <summary>
        /// True after Login or Register checked the user's password; false for a guest.
        /// </summary>
        public bool IsVerified
        {
            get { return m_bIsVerified; }
        }

        public int UserID
        {
            get { return m_iUserID; }
        }
        public string Username
        {
            get { return m_sUsername; }
        }
        public int DatabaseMissionID
        {
            get { return m_iDatabaseMissionID; }
        }
        #endregion

        public DatabaseConnector(string _urlToDatabase)
        {
            m_sConnectionString = new MySqlConnectionStringBuilder
            {
                Server = _urlToDatabase,
                Port = uint.Parse(Setting("HIGHSCORE_DB_PORT", "3306")),
                UserID = Setting("HIGHSCORE_DB_USER", "highscore"),
                Password = Setting("HIGHSCORE_DB_PASSWORD", "highscore"),
                Database = Setting("HIGHSCORE_DB_NAME", "highscore"),
            }.ConnectionString;
            TryOpen();
		}
		
		~DatabaseConnector()
		{
		}
		
		public bool TryOpen()
		{
			if (!IsOpened)
			{
				try
				{
					m_Connection = new MySqlConnection(m_sConnectionString);
					m_Connection.Open();

					// Queries queued while the connection was closed are sent now, in their order.
					foreach (DatabasePackage dp in Data.Data.Instance.DatabasePackages.ToArray())
					{
						Data.Data.Instance.DatabasePackages.Remove(dp);
						executeQuery(dp.Query, dp.Parameters, dp.Values);
					}
				}
				catch (System.Exception err)
				{
					UnityEngine.Debug.Log("Failed to connect to Database: " + err.Message);
				}
			}
			  
			return IsOpened;
		}
		
		/// <summary>
		/// Queues only while not open, and only when param is exactly a List&lt;string&gt; and
		/// value exactly a List&lt;byte[]&gt;. The GetType test rejects subclasses and arrays. Any
		/// other query is neither queued nor logged.
		/// </summary>
		void executeQuery(string query, System.Collections.IEnumerable param = null, System.Collections.IEnumerable value = null)
		{
			if (!IsOpened)
			{
				if (param != null && value != null && param.GetType() == typeof(List<string>) && value.GetType() == typeof(List<byte[]>))
				{
					DatabasePackage dp = new DatabasePackage();
					dp.SetPackage(query, param as List<string>, value as List<byte[]>);
		
					// The query stays in Data.Instance.DatabasePackages so it can be sent later.
					Data.Data.Instance.DatabasePackages.Add(dp);
				}
			}
			else 
			{			
				Debug(query);
				using (MySqlCommand command = getCommand(query, param, value))
					command.ExecuteNonQuery();
			}	
		}

		/// <summary>
		/// Runs a SELECT and returns its rows, each as its column values; no rows while not open.
		/// </summary>
		List<object[]> readQuery(string query, List<string> param = null, List<byte[]> value = null)
		{
			List<object[]> rows = new List<object[]>();
			if (!IsOpened)
				return rows;
			using (MySqlCommand command = getCommand(query, param, value))
			using (MySqlDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					reader.GetValues(row);
					rows.Add(row);
				}
			}
			return rows;
		}

		/// <summary>
		/// Reads the users of a ranking query: name in the first column, points in the third.
		/// </summary>
		List<HighscoreUser> readUsers(string query)
		{
			List<HighscoreUser> users = new List<HighscoreUser>();
			foreach (object[] row in readQuery(query))
				users.Add(new HighscoreUser().SetUser(row[0].ToString(), Convert.ToInt32(row[2])));
			return users;
		}

		/// <summary>
		/// param names the parameters (e.g. "@NickName") and value holds their values by position.
		/// </summary>
		MySqlCommand getCommand(string query, System.Collections.IEnumerable param, System.Collections.IEnumerable value)
		{
			MySqlCommand command = new MySqlCommand(query, m_Connection);
			if (param != null && value != null)
			{
				System.Collections.IEnumerator valIt = value.GetEnumerator();
				foreach (var item in param)
				{
					valIt.MoveNext();
					command.Parameters.AddWithValue(item.ToString(), valIt.Current);
				}
			}
			return command;
		}
		
        #region Specific Query functions
        public void UpdateWeaponData(WeaponSavedData data)
		{
			//get ids of hitzone
            //HitzoneID Integer 1 Head
            //HitzoneID Integer 2 Stomach
            //HitzoneID Integer 3 Remain
            foreach(HitZones area in Enum.GetValues(typeof(HitZones)))
			{
				// checkTableID returns the enum value unchanged, so each HitZones value is used
				// directly as the hitzone row ID.
				checkTableID((int)area, area.ToString(), "hitzone");
			}
			//get id of weapon
			int weaponID = data.WeaponID;
			// The enum name from the IAPIdentifier cast is used as the row Name. For an undefined
			// value, ToString gives the number's digits.
			checkTableID(weaponID, ((IAPIdentifier)weaponID).ToString(), "weapon");
			
			
			//try insert new dataset
			string q = "";
            //UserID, WeaponID, ThrowCount
            q = getInsertDuplicateQuery("ranking_weapondata",
			                            new string[] { "UserID", "WeaponID", "ThrowCount" },
			                            new int[] { m_iUserID, weaponID, data.ThrowCount },
			                            new string[] { "ThrowCount" },
			                            new string[] { "ThrowCount+" + data.ThrowCount.ToString() }
			                                                , true);
            // The weapon row is written before its ID is read, so the lookup below can find the
            // row this call created.
            executeQuery(q);
			
			//Get the created id
			int weaponEntryID = getTableID("ranking_weapondata", new string[] { "UserID", "WeaponID", }, new int[] { m_iUserID, weaponID });
			
			// The hitzone rows use fixed IDs: 1 head, 3 remain, 2 stomach, and 0 for the total
			// HitCount. "Count+n" stays unquoted, so repeated calls add to the stored count.
			q = getInsertDuplicateQuery("weapondatatohitzone",
			                            new string[] { "WeaponDataID", "HitzoneID", "Count" },
			                            new int[] { weaponEntryID, 1, data.HitCountHead },
			                            new string[] { "Count" },
			                            new string[] { "Count+" + data.HitCountHead.ToString() }
			                                                , true) + "; ";
			
			
			q += getInsertDuplicateQuery("weapondatatohitzone",
			                             new string[] { "WeaponDataID", "HitzoneID", "Count" },
			                             new int[] { weaponEntryID, 3, data.HitCountRemain },
			                             new string[] { "Count" },
			                             new string[] { "Count+" + data.HitCountRemain.ToString() }
			                                                , true) + "; ";
			
			
			q += getInsertDuplicateQuery("weapondatatohitzone",
			                             new string[] { "WeaponDataID", "HitzoneID", "Count" },
			                             new int[] { weaponEntryID, 2, data.HitCountStomach },
			                             new string[] { "Count" },
			                             new string[] { "Count+" + data.HitCountStomach.ToString() }
			                                                , true) + "; ";
			
			
			// ID 0 holds the overall hit total, which the ID list above does not include.
			q += getInsertDuplicateQuery("weapondatatohitzone",
			                             new string[] { "WeaponDataID", "HitzoneID", "Count" },
			                             new int[] { weaponEntryID, 0, data.HitCount },
			                             new string[] { "Count" },
			                             new string[] { "Count+" + data.HitCount.ToString() }
			                                                , true) + "; ";
			
			executeQuery(q);
		}
		
		/// <summary>
		/// Raw ints are cast to the enums without range checks. Out-of-range values pass through
		/// and render as digits.
		/// </summary>
		public void UpdateAnimalCount(Ranking_Count rankCount)
		{
			UpdateAnimalCount((AnimalType)rankCount.AnimalID, 
			                  (LevelID)rankCount.LevelID, 
			                  (IAPIdentifier)rankCount.WeaponID, 
			                  rankCount.Count);
		}
		
		public void UpdateAnimalCount(AnimalType animalID, LevelID levelID, IAPIdentifier weaponID, int count = 0)
		{
			string query = ""; 
			//get id of animals
			checkTableID((int)animalID, animalID.ToString(), "animals");
			//get id of stage
			checkTableID((int)levelID, levelID.ToString(), "level");
			//get id of weapon
			checkTableID((int)weaponID, weaponID.ToString(), "weapon");
			
			// The update value is the plain int, so an existing Count is replaced by count. The
			// weapon and point counters instead add through "Col+n".
			query = getInsertDuplicateQuery("ranking_count",
                                            new string[] { "UserID", "AnimalID", "LevelID", "WeaponID", "Count"},
			                                new int[] { m_iUserID, (int)animalID, (int)levelID, (int)weaponID, count },
			                                new string[] { "Count" },
			                                new int[] { count }
			                                                        , true);
			executeQuery(query);
		}
		#region Ranking oldie
		/// <summary>
		/// Reads players scoring strictly below points, ordered DESC, so the closest lower score
		/// comes first.
		/// </summary>
		public List<HighscoreUser> GetHighscoreUserBehind(int points, LevelID levelID, PointType pointType = PointType.Overall, int userCount = 5, bool withRank = true)
		{
			//get id of stage
			checkTableID((int)levelID, levelID.ToString(), "level");

			//get id of point type
			checkTableID((int)pointType, pointType.ToString(), "PointType");
			
			//all users with a field behind the current one for this level and points type
			List<HighscoreUser> users = new List<HighscoreUser>();
			string query = "";
			
			
			string table = "missiontopointtype";
			
			// The overall board reads per-user totals from ranking_overallpoints. Other levels
			// read per-mission points and reach the user through mission.
			if (levelID == LevelID.AllLevels)
			{
                table = "ranking_overallpoints";
				
                query = getSelectColumnMultipleJoinQuery(new string[] { table },
							                               new string[] { "user.NickName", "PointType.Name", table + ".Points" },
								                           new string[] { getSingleJoinQuery("INNER", "user", new string[] { "user.ID" }, new string[] { table + ".UserID" }, new string[] { "=" }),
								getSingleJoinQuery("INNER", "PointType", new string[] { "PointType.ID" }, new string[] { table + ".PointTypeID" }, new string[] { "=" }) },
								                           new string[] { table + ".Points", table + ".PointTypeID" },
								                           new int[] { points, (int)pointType }, 
								                           new string[] { "<", "="}, true
								                          ) + " ORDER BY " + table + ".Points DESC LIMIT " + userCount;
			}
			else
			{
				
				query = getSelectColumnMultipleJoinQuery(new string[] { table },
									                           new string[] { "user.NickName", "PointType.Name", table + ".Points", "mission.ID" },
									                           new string[] { getSingleJoinQuery("INNER", "mission", new string[] { "mission.ID" }, new string[] { table + ".MissionID" }, new string[] { "=" }),
									getSingleJoinQuery("INNER", "user", new string[] { "user.ID" }, new string[] { "mission.UserID" }, new string[] { "=" }),
									getSingleJoinQuery("INNER", "PointType", new string[] { "PointType.ID" }, new string[] { table + ".PointTypeID" }, new string[] { "=" }) },
									                           new string[] { table + ".Points", table + ".PointTypeID", "mission.LevelID" },
									                           new int[] { points, (int)pointType, (int)levelID }, 
									                           new string[] { "<", "=", "="}, true
									                          ) + " ORDER BY " + table + ".Points DESC LIMIT " + userCount;
				
			}
			users = readUsers(query);

            if (withRank)
			{
				// GetRank counts entries at or above points, so the first user behind gets that
				// count + 1. Example: GetRank 7 gives ranks 8, 9, 10, and so on.
				int rank = GetRank(points, levelID, pointType) + 1;
				for (int i = 0; i < users.Count; i++)
				{
					users[i].Rank = rank++;
				}
			}

			return users;
		}
		
		
		/// <summary>
		/// Reads the closest players at or above points, since "&gt;=" includes ties, highest first.
		/// </summary>
		public List<HighscoreUser> GetHighscoreUserAbove(int points, LevelID levelID, PointType pointType = PointType.Overall, int userCount = 5, bool withRank = true)
		{
			//get id of stage
			checkTableID((int)levelID, levelID.ToString(), "level");

			//get id of point type
			checkTableID((int)pointType, pointType.ToString(), "PointType");
			
			//all users with a field ahead of the current one for this level and points type
			List<HighscoreUser> users = new List<HighscoreUser>();
			string query = "";
			
			string table = "missiontopointtype";
			
			if (levelID == LevelID.AllLevels)
			{
                table = "ranking_overallpoints";
                query = getSelectColumnMultipleJoinQuery(new string[] { table },
							                               new string[] { "user.NickName", "PointType.Name", table + ".Points" },
								                           new string[] { getSingleJoinQuery("INNER", "user", new string[] { "user.ID" }, new string[] { table + ".UserID" }, new string[] { "=" }),
								getSingleJoinQuery("INNER", "PointType", new string[] { "PointType.ID" }, new string[] { table + ".PointTypeID" }, new string[] { "=" }) },
							                               new string[] { table + ".Points", table + ".PointTypeID" },
								                           new int[] { points, (int)pointType },
								                           new string[] { ">=", "=" }, true
								                          ) + " ORDER BY " + table + ".Points ASC LIMIT " + userCount;
			}
			else
			{
				query = getSelectColumnMultipleJoinQuery(new string[] { table },
								                            new string[] { "user.NickName", "PointType.Name", table + ".Points", "mission.ID" },
									                        new string[] { getSingleJoinQuery("INNER", "mission", new string[] { "mission.ID" }, new string[] { table + ".MissionID" }, new string[] { "=" }),
				                                                           getSingleJoinQuery("INNER", "user", new string[] { "user.ID" }, new string[] { "mission.UserID" }, new string[] { "=" }),
								                                           getSingleJoinQuery("INNER", "PointType", new string[] { "PointType.ID" }, new string[] { table + ".PointTypeID" }, new string[] { "=" }) },
									                        new string[] { table + ".Points", table + ".PointTypeID", "mission.LevelID" },
									                        new int[] { points, (int)pointType, (int)levelID },
									                        new string[] { ">=", "=", "=" }, true) + " ORDER BY " + table + ".Points ASC LIMIT " + userCount;
            }
			// ASC picks the closest scores above; reversed, the highest comes first, as the ranks
			// below and GetSurroundingUser's layout expect.
			users = readUsers(query);
			users.Reverse();

			//set ranks if we want it
			if (withRank)
			{
				// Ranks count down from the end of the list. Example: GetRank 10 with three users
				// gives indices 0, 1, 2 the ranks 8, 9, 10.
				int rank = GetRank(points, levelID, pointType);
				for (int i = users.Count - 1; i >= 0; i--)
				{
					users[i].Rank = rank--;
				}
			}

			return users;
		}
		
		/// <summary>
		/// Result layout is [users above][user][users behind], always userCount * 2 + 1 long. user
		/// must not be null.
		/// </summary>
		public HighscoreUser[] GetSurroundingUser(HighscoreUser user, LevelID levelID, PointType pointType = PointType.Overall, int userCount = 5)
		{
			//indices must be different regarding the lower maximum
			//so the length of the new array must be as big as the field size

			HighscoreUser[] users = new HighscoreUser[userCount * 2 + 1];
			//get the users; the user's own stored score, which ">=" also returns, stands only in the middle
			HighscoreUser[] usersAbove = GetHighscoreUserAbove(user.Points, levelID, pointType, userCount, false).Where(u => u.Name != user.Name || u.Points != user.Points).ToArray();

			// Free slots above are moved to the behind part. Example: userCount 5 with 2 above
			// gives newCount 8, and 2 + 1 + 8 = 11 fills the array exactly.
			int newCount = userCount + (userCount - usersAbove.Length);
			UnityEngine.Debug.Log("NewCount: " + newCount);
			HighscoreUser[] usersBehind = GetHighscoreUserBehind(user.Points, levelID, pointType, newCount, false).ToArray();

			//and copy them
			//copy the above array first
			Array.Copy(usersAbove, users, usersAbove.Length);
			//copy the current user
			users[usersAbove.Length] = user;
			//copy the user behind
			Array.Copy(usersBehind, 0, users, usersAbove.Length + 1, usersBehind.Length);

			//get the rank
			int highestRank = GetRank(users[0].Points, levelID, pointType);
            //if we only had 1 user behind and 10 above we could get a situation like this:
            //1. person + 5 Users Above = 1 + 5 person | user(1) | 5 Users Behind.
            //Result = 41, 42, 43, 44, 45, 46 | 41, 42, 43, 44, 45
            //actualy,  42, 43, 44, 45, 46 | 41, 42, 43, 44, 45 would be right
            if (highestRank == 0)
                highestRank++;
            //and use it for the ranking of the users
            for (int i = 0; i < users.Length; i++)
			{
				// Slots the queries could not fill get HighscoreUser.Empty, so callers never see
				// null entries.
				if (users[i] == null)
					users[i] = HighscoreUser.Empty;
				
				// Ranks run consecutively from the first slot's rank, whether that slot is a user
				// or a filler.
				users[i].Rank = highestRank + i;
			}
			return users;
		}
		
		//returns the id of the inserted entry
		public int InsertMissionData(LevelID levelID, DifficultyStages difficultyID, ILevelStates levelState, MissionState missionState, int time)
		{
			
			//get id of stage
			checkTableID((int)levelID, levelID.ToString(), "level");

			//get id of difficulty
			checkTableID((int)difficultyID, difficultyID.ToString(), "difficulty");

			//get ID of points
			int[] points = new int[] { levelState.FeatherPoints, levelState.HuntPoints, levelState.MiscPoints, levelState.TimerPoints, levelState.TrackPoints, levelState.Points };
			
			// points[i] is stored under PointsIDs[i]. The two arrays are paired only by position,
			// so both must list the point types in the same order.
			int[] PointsIDs = new int[] { 
				checkTableID((int)PointType.Feather, PointType.Feather.ToString(), "PointType"),
				checkTableID((int)PointType.Hunt, PointType.Hunt.ToString(), "PointType"),
				checkTableID((int)PointType.Misc, PointType.Misc.ToString(), "PointType"),
				checkTableID((int)PointType.Timer, PointType.Timer.ToString(), "PointType"),
				checkTableID((int)PointType.Track, PointType.Track.ToString(), "PointType"),
				checkTableID((int)PointType.Overall, PointType.Overall.ToString(), "PointType") };
			
			
			//if we didnt create a user register profile (only needed for safety behaviour reason)
			if (m_iUserID == -1)
				m_iUserID = 44;
			
			string query = "";
			
			// A user ID of -1 has been replaced by a fixed ID above. That value stays in m_iUserID
			// after this call.
			query = getInsertQuery("mission", new string[] { "UserID", "LevelID", "DiffID" }, new int[] { m_iUserID, (int)levelID, (int)difficultyID }) + ";";
			
			// The mission row is sent on its own, before the point rows that refer to it by
			// mission ID.
			executeQuery(query);
			query = "SELECT LAST_INSERT_ID();";
			foreach (object[] row in readQuery(query))
				m_iDatabaseMissionID = Convert.ToInt32(row[0]);

            // For the points get the previous points, and add the new result to it
            query = "";
			// Each point type is written twice: once for this mission and once added to the user's
			// running total.
			for (int i = 0; i < points.Length; i++)
			{
				UnityEngine.Debug.Log("PointID: " + PointsIDs[i] + " Points: " + points[i]);
				query += getInsertDuplicateQuery("missiontopointtype",
			                                 new string[] { "MissionID", "PointTypeID", "Points" },
				                                 new int[] { m_iDatabaseMissionID, PointsIDs[i], points[i] },
				                                 new string[] { "Points" },
				                                 new string[] { "Points+" + points[i].ToString() },
				                                 true) + ";";
				
				query += getInsertDuplicateQuery("ranking_overallpoints",
				                                 new string[] { "UserID", "PointTypeID", "Points" },
				                                 new int[] { m_iUserID, PointsIDs[i], points[i] },
				                                 new string[] { "Points" },
				                                 new string[] { "Points+" + points[i] },
				                                 true) + ";";
			}
			
			
			
			// Every mission gets a missions_start row. Lost, Quit and Won each add one more row.
			// Any other state adds only the closing ";".
			query += getInsertQuery("missions_start", new string[] { "MissionID" }, new int[] { m_iDatabaseMissionID }) + ";";
			switch (missionState)
			{
			case MissionState.Lost:
				query += getInsertQuery("missions_lost", new string[] { "MissionID" }, new int[] { m_iDatabaseMissionID });
				break;
			case MissionState.Quit:
				query += getInsertQuery("missions_quit", new string[] { "MissionID" }, new int[] { m_iDatabaseMissionID });
				break;
			case MissionState.Won:
				query += getInsertQuery("missions_won", new string[] { "MissionID" }, new int[] { m_iDatabaseMissionID });
				break;
			}
			query += ";";
			executeQuery(query);
			
			return m_iDatabaseMissionID;
		}
		
		public void UpdateMissionData(int levelID, int feather, int misc, int hunt, int track, int timer, int overall, int time)
		{
			// Skipped when no mission ID is known, since the UPDATE targets mission.ID.
			if (m_iDatabaseMissionID == -1 || !IsOpened)
				return;
			
			// The column names and the value array follow the same order: feather, hunt, misc,
			// track, timer, overall, time.
			string query = getUpdateQuery("mission", new string[]{
				"PointsFeather","PointsHunt","PointsMisc","PointsTracking","PointsTimer","PointsOverall","Time"
			},
			                              new int[]{ feather, hunt, misc, track, timer, overall, time},
			                              new string[]{"ID"},
			                              new int[]{m_iDatabaseMissionID},
			                              new string[]{"="}, true);
			                              
			// On a duplicate (LevelID, UserID) key, each column adds the new value to the stored
			// one.
			query += getInsertDuplicateQuery("missions_overall",
							                 new string[]{"LevelID","UserID","PointsFeather","PointsHunt","PointsMisc","PointsTracking","PointsTimer","PointsOverall","Time"},
							                 new int[]{ levelID, m_iUserID, feather, hunt, misc, track, timer, overall, time},
							                 new string[]{
				"PointsFeather","PointsHunt","PointsMisc","PointsTracking","PointsTimer","PointsOverall","Time"
			},
			                              new string[]{
				"PointsFeather+" + feather.ToString(),
				"PointsHunt+" + hunt.ToString(),
				"PointsMisc+" + misc.ToString(),
				"PointsTracking+" + track.ToString(),
				"PointsTimer+" + timer.ToString(),
				"PointsOverall+" + overall.ToString(),
				"Time+" + time.ToString()
			}, true) + ""; 
			
			executeQuery(query);
		}
		/// <summary>
		/// get the users with the most points
		/// </summary>
		/// <param name="userCount">How many users we want</param>
		public HighscoreUser[] GetTopHighscoreUsers(int userCount, LevelID levelID, PointType pointType = PointType.Overall, bool withRank = true)
		{
			//get id of stage
			checkTableID((int)levelID, levelID.ToString(), "level");
			
			//get id of point type
			checkTableID((int)pointType, pointType.ToString(), "PointType");
			string query = "";
			
			string join = "";
			// Overall ranks use per-user totals; a single level uses per-mission points joined to
			// mission and user.
			if (levelID == LevelID.AllLevels)
			{
                join = "ranking_overallpoints";
				
                query = getSelectColumnMultipleJoinQuery(new string[] { join },
								                           new string[] { "user.NickName", "PointType.Name", join + ".Points" },
								                           new string[] { getSingleJoinQuery("INNER", "user", new string[] { "user.ID" }, new string[] { join + ".UserID" }, new string[] { "=" }),
								getSingleJoinQuery("INNER", "PointType", new string[] { "PointType.ID" }, new string[] { join + ".PointTypeID" }, new string[] { "=" }) },
							                               new string[] { join + ".PointTypeID" },
								                           new int[] { (int)pointType },
								                           new string[] { "=" }, true
								                          ) + " ORDER BY " + join + ".Points DESC LIMIT " + userCount;
			}
			else
			{
				join = "missiontopointtype";
				
                query = getSelectColumnMultipleJoinQuery(new string[] { join },
                                                         new string[] { "user.NickName", "PointType.Name", join + ".Points", "mission.ID" },
				                                         new string[] { getSingleJoinQuery("INNER", "mission", new string[] { "mission.ID" }, new string[] { join + ".MissionID" }, new string[] { "=" }),
				getSingleJoinQuery("INNER", "user", new string[] { "user.ID" }, new string[] { "mission.UserID" }, new string[] { "=" }),
				getSingleJoinQuery("INNER", "PointType", new string[] { "PointType.ID" }, new string[] { join + ".PointTypeID" }, new string[] { "=" }) },
					                                       new string[] { join + ".PointTypeID", "mission.LevelID" },
					                                       new int[] { (int)pointType, (int)levelID },
					                                       new string[] { "=", "=" }, true
					                                      ) + " ORDER BY " + join + ".Points DESC LIMIT " + userCount;	
			}
		        
			HighscoreUser[] users = readUsers(query).ToArray();
			if (withRank)
			{
				for (int i = 0; i < users.Length; i++)
					users[i].Rank = i + 1;
			}
			UnityEngine.Debug.Log("Got Users");
			return users;
		}
		
		/// <summary>
		/// The rank of a score is the number of entries at or above it, ties included. Example:
		/// stored scores 90, 80, 80 with points 80 give 3.
		/// </summary>
		public int GetRank(int points, LevelID levelID, PointType pointType)
		{
            int res = -1;
			//get id of stage
			checkTableID((int)levelID, levelID.ToString(), "level");
		    
			//get id of point type
			checkTableID((int)pointType, pointType.ToString(), "PointType");
		    
		
		    
			string query = "";
			string table  = "";

            if (levelID == LevelID.AllLevels)
            {
                table = "ranking_overallpoints";
					
                query = getSelectColumnQuery(table, new string[] { "COUNT(*)" },
					                           new string[] { "PointTypeID", "Points" },
					                           new int[] { (int)pointType, points },
					                           new string[] { "=", ">=" }, true);
                query += " ORDER BY Points DESC";
            }
            else
            {

			    table = "missiontopointtype";
			
			    query = getSelectColumnMultipleJoinQuery(new string[]{table}, new string[]{"COUNT(*)"}, new string[]{ 
				    		getSingleJoinQuery("INNER", "mission", new string[] { "mission.ID" }, new string[] { table + ".MissionID" }, new string[] { "=" }),
				    }, new string[]{"mission.LevelID", table+".PointTypeID", table +".Points"}, new int[]{(int)levelID,(int)pointType, points}, new string[]{"=", "=", ">=" }, true);
            }
            foreach (object[] row in readQuery(query))
                res = Convert.ToInt32(row[0]);

            return res;
		}
        #endregion


        /// <summary>
        /// Makes sure the row with the specific name and ID exists (inserts it when missing) and returns the id we called it with
        /// </summary>
        /// <param name="id">The ID we want to look for</param>
        /// <param name="name">The Name we want to look for</param>
        /// <param name="table">The table to look in</param>
        private int checkTableID(int id, string name, string table)
        {

            // Single quotes in name are doubled so the name cannot end the SQL string literal.
            string query = SQLStatements[EDTS.SelectAll] + table + " WHERE ID = " + id + " AND Name = '" + (name == null ? null : name.Replace("'", "''")) + "'";

            if (IsOpened && readQuery(query).Count == 0)
                executeQuery(SQLStatements[EDTS.Insert] + table + " (ID, Name) VALUES (@ID, @Name)", new string[] { "@ID", "@Name" }, new object[] { id, name });

            return id;
        }

		/// <summary>
		/// Gets the ID of a specific table
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="columns">Columns.</param>
		/// <param name="values">Values.</param>
		private int getTableID(string tableName, System.Collections.IEnumerable columns, System.Collections.IEnumerable values)
		{

			// One "=" per column, since columnInterator stops at its shortest input.
			string query = getSelectColumnQuery(tableName, new string[]{"ID"}, columns, values, columns.Cast<object>().Select(c => "="), true);

			foreach (object[] row in readQuery(query))
				return Convert.ToInt32(row[0]);
            return -1;
        }
        #endregion

		#region Register Tools
		/// <summary>
		/// Leaves the user ID at -1, which InsertMissionData replaces with its fixed fallback ID.
		/// </summary>
		public void LogOut()
		{
			m_iUserID = -1;
			m_sUsername = null;
			m_bIsVerified = false;
		}

		/// <summary>
		/// Logs in when the user table holds username with this password hash (the login base passes
		/// MD5sumExtension.Md5Sum of the typed password): sets Username, UserID and IsVerified and
		/// returns true. Otherwise, or while not open, the user is logged out and false returned.
		/// </summary>
		public bool Login(string username, string passwordHash)
		{
			LogOut();
			List<object[]> rows = readQuery("SELECT ID, NickName FROM user WHERE NickName = @NickName AND Password = @Password",
			                                new List<string> { "@NickName", "@Password" },
			                                new List<byte[]> { Encoding.UTF8.GetBytes(username), Encoding.UTF8.GetBytes(passwordHash) });
			if (rows.Count == 0)
				return false;
			m_iUserID = Convert.ToInt32(rows[0][0]);
			m_sUsername = rows[0][1].ToString();
			m_bIsVerified = true;
			return true;
		}

		/// <summary>
		/// Adds the user (name, password hash as for Login, email) unless the name is taken, then logs
		/// in with them. While not open the insert is queued, to be sent when a connection opens,
		/// and false returned.
		/// </summary>
		public bool Register(string username, string passwordHash, string email)
		{
			executeQuery("INSERT IGNORE INTO user (NickName, Password, Email) VALUES (@NickName, @Password, @Email)",
			             new List<string> { "@NickName", "@Password", "@Email" },
			             new List<byte[]> { Encoding.UTF8.GetBytes(username), Encoding.UTF8.GetBytes(passwordHash), Encoding.UTF8.GetBytes(email) });
			return Login(username, passwordHash);
		}

		/// <summary>
		/// Logs in as the shared guest user, the row named "Guest" that highscore.sql adds with the
		/// ID InsertMissionData falls back to: sets Username and UserID, IsVerified stays false.
		/// Returns false, with the user logged out, while not open.
		/// </summary>
		public bool LoginAsGuest()
		{
			LogOut();
			List<object[]> rows = readQuery("SELECT ID, NickName FROM user WHERE NickName = @NickName",
			                                new List<string> { "@NickName" }, new List<byte[]> { Encoding.UTF8.GetBytes("Guest") });
			if (rows.Count == 0)
				return false;
			m_iUserID = Convert.ToInt32(rows[0][0]);
			m_sUsername = rows[0][1].ToString();
			return true;
		}
		#endregion

		#region Query-Tools
		/// <summary>
		/// Example: column "Count" with value "Count+5" appends "ON DUPLICATE KEY UPDATE
		/// Count=Count+5 ". The "+" keeps the expression unquoted.
		/// </summary>
		private string getInsertDuplicateQuery(string table, System.Collections.IEnumerable columns, System.Collections.IEnumerable values, System.Collections.IEnumerable duplicateCol, System.Collections.IEnumerable duplicateVal, bool checkForType = true)
		{
			string query = getInsertQuery(table, columns, values);
			query += SQLStatements[EDTS.DuplUpdate] + " ";
			// One "=" per column, and the assignments are separated by ", " as UPDATE needs.
			string update = "";
			columnInterator(ref update, duplicateCol, duplicateVal, duplicateCol.Cast<object>().Select(c => "="), checkForType);
			query += update.Replace(" AND ", ", ");
			return query;
		}
		
		
		/// <summary>
		/// Example: ("t", {"A","B"}, {1,2}) gives "INSERT INTO t(A, B) VALUE (1, 2) ". Values are
		/// not paired with columns, so both lists must be the same length.
		/// </summary>
		private string getInsertQuery(string table, System.Collections.IEnumerable columns, System.Collections.IEnumerable values)
		{
			string query = SQLStatements[EDTS.Insert] + table + "(";
			foreach (var item in columns)
			{
				query += item.ToString() + ", ";
			}
			// Cuts the trailing ", ". columns must not be empty, or the "(" and the last letter of
			// the table name are cut instead.
			query = query.Remove(query.Length - 2);
			query += ") VALUE (";
			foreach (var item in values)
			{
				string str = checkForType(item);
				query += str + ", ";
			}
			query = query.Remove(query.Length - 2);
			query += ") ";
			return query;
		}
		
		private string getSelectAllQuery(string table, System.Collections.IEnumerable columns = null, System.Collections.IEnumerable values = null, System.Collections.IEnumerable _operator = null, bool checkForType = true)
		{
			string query = SQLStatements[EDTS.SelectAll] + table;
			if (columns != null)
			{
				query += " WHERE ";
				// columnInterator enumerates _operator, so it must be non-null whenever columns is
				// given; there is no default here.
				columnInterator(ref query, columns, values, _operator, checkForType);
			}
			return query;
		}
		
		/// <summary>
		/// A null _operator becomes a single "=", which covers only the first WHERE column.
		/// </summary>
		private string getSelectColumnQuery(string table, System.Collections.IEnumerable columns, System.Collections.IEnumerable whereColumns = null, System.Collections.IEnumerable whereValues = null, System.Collections.IEnumerable _operator = null, bool checkForType = true)
		{
			string query = "SELECT ";
			foreach (var item in columns)
			{
				query += item.ToString() + ", ";
			}
			query = query.Remove(query.Length - 2);
			query += " FROM " + table;
			
			if (whereColumns != null)
			{
				query += " WHERE ";
				if (_operator == null)
					_operator = new string[] { "=" };
				columnInterator(ref query, whereColumns, whereValues, _operator, checkForType);
			}
			return query;
		}
		
		private string getSelectColumnMultipleJoinQuery(string[] table, System.Collections.IEnumerable columns, string[] joins, System.Collections.IEnumerable whereCol = null, System.Collections.IEnumerable whereVal = null, System.Collections.IEnumerable operators = null, bool checkForType = true)
		{
			string query = "SELECT ";
			foreach (var item in columns)
			{
				query += item.ToString() + ", ";
			}
			query = query.Remove(query.Length - 2);
			query += " FROM ";
			
			// Several tables are comma-listed, giving a cross join before the explicit joins.
			foreach (string tab in table)
			{
				query += tab + ", ";
			}
			Remove(ref query, 2);
			
			//join all joins to a single string
			foreach (string join in joins)
			{
				query += " " + join;
			}
			
			if (whereCol != null)
			{
				query += " WHERE ";
				//add ' ' around our values because else we dont know if it's a key or a string, keys dont get ' ' around them
				if (operators == null)
					operators = new string[] { "=" };
				columnInterator(ref query, whereCol, whereVal, operators, checkForType);
			}
			return query;
		}
		
		
		private string getUpdateQuery(string table, System.Collections.IEnumerable changeColumns, System.Collections.IEnumerable changeValue, System.Collections.IEnumerable whereCol = null, System.Collections.IEnumerable whereVal = null, System.Collections.IEnumerable whereOp = null, bool shouldCheckForType = true)
		{
			string query = SQLStatements[EDTS.Update] + table + " SET ";
			
			System.Collections.IEnumerator colIt = changeColumns.GetEnumerator();
			System.Collections.IEnumerator valIt = changeValue.GetEnumerator();
			int iter = 0;
			while (colIt.MoveNext() && valIt.MoveNext())
			{
				// SET values are always type-checked, whatever shouldCheckForType says, so "Col+n"
				// strings stay unquoted.
				var str = checkForType(valIt.Current, true);
				query += colIt.Current.ToString() + " = " + str + ", ";
				if (iter++ > 1000)
				{
					break;
				}
			}
			query = query.Remove(query.Length - 2);
			if (whereCol != null)
			{
				query += " WHERE ";
				if (whereOp == null)
					whereOp = new string[] { "=" };
				columnInterator(ref query, whereCol, whereVal, whereOp, shouldCheckForType);
				// LIMIT 1 is only added with a WHERE clause, so an UPDATE without conditions
				// touches every row.
				query += " LIMIT 1";
			}
			
			return query + ";";
		}
		
		
		/// <summary>
		/// Conditions are joined with ", ", so only a single ON condition gives valid SQL from this
		/// overload.
		/// </summary>
		private string getSingleJoinQuery(string whereJoin, string joinTable, System.Collections.IEnumerable leftOn, System.Collections.IEnumerable rightOn, System.Collections.IEnumerable joinOp)
		{
			string query = whereJoin + " JOIN " + joinTable + " ON ";
			System.Collections.IEnumerator leftOp = leftOn.GetEnumerator();
			System.Collections.IEnumerator rightOp = rightOn.GetEnumerator();
			System.Collections.IEnumerator stateOp = joinOp.GetEnumerator();
			
			while (leftOp.MoveNext() && rightOp.MoveNext() && stateOp.MoveNext())
			{
				query = query + leftOp.Current.ToString() + stateOp.Current.ToString() + rightOp.Current.ToString() + ", ";
			}
			
			query = query.Remove(query.Length - 2);
			return query;
			
		}
		
		
		private string getSingleJoinQuery(string whereJoin, string[] joinTables, System.Collections.IEnumerable leftOn, System.Collections.IEnumerable rightOn, System.Collections.IEnumerable joinOp)
		{
			string query = whereJoin + " JOIN ";
			foreach (string tab in joinTables)
			{
				query += tab + ", ";
			}
			Remove(ref query, 2);
			query += " ON ";
			
			System.Collections.IEnumerator leftOp = leftOn.GetEnumerator();
			System.Collections.IEnumerator rightOp = rightOn.GetEnumerator();
			System.Collections.IEnumerator stateOp = joinOp.GetEnumerator();
			
			while (leftOp.MoveNext() && rightOp.MoveNext() && stateOp.MoveNext())
			{
				query += leftOp.Current.ToString() + stateOp.Current.ToString() + rightOp.Current.ToString() + " AND ";
			}
			
			// Cuts "AND " but keeps the space before it, leaving a trailing space.
			Remove(ref query, 4);
			return query;
		}
		
		private string getJoinQuery(string table, System.Collections.IEnumerable columns, string join, System.Collections.IEnumerable leftOn, System.Collections.IEnumerable rightOn, System.Collections.IEnumerable whereCol = null, System.Collections.IEnumerable whereVal = null, System.Collections.IEnumerable operators = null, bool checkForType = true)
		{
			string query = "SELECT ";
			foreach (var item in columns)
			{
				query += item.ToString() + ", ";
			}
			query = query.Remove(query.Length - 2);
			query += " FROM " + table + " JOIN " + join + " ON ";
			
			System.Collections.IEnumerator leftOp = leftOn.GetEnumerator();
			System.Collections.IEnumerator rightOp = rightOn.GetEnumerator();
			
			int iter = 0;
			while (leftOp.MoveNext() && rightOp.MoveNext())
			{
				// Every ON pair uses "=", and pairs are joined with ", ".
				query = query + leftOp.Current.ToString() + "=" + rightOp.Current.ToString() + ", ";
				if (iter++ > 1000)
				{
					break;
				}
			}
			query = query.Remove(query.Length - 2);
			
			if (whereCol != null)
			{
				query += " WHERE ";
				if (operators == null)
					operators = new string[] { "=" };
				columnInterator(ref query, whereCol, whereVal, operators, checkForType);
			}
			return query;
		}
		
		
		/// <summary>
		/// o must not be null, because GetType is called on it. Non-strings such as ints are
		/// written with ToString and no quotes.
		/// </summary>
		private string checkForType(System.Object o, bool checkForType = true)
		{
			//apply strings with ''
			//variables starting with @ and expressions with + stay unquoted
			if (o.GetType() == typeof(string))
			{
				string str = o.ToString();
				// Strings containing "@" and no space, or containing "+", are written raw as
				// variables or expressions. Example: "Points+40" stays as is, while "O'Neil"
				// becomes 'O''Neil'.
				if (checkForType && ((str.Contains('@') && !str.Contains(' ')) || str.Contains('+')))
				{
					return str;
				}
				else
				{
					return "'" + str.Replace("'", "''") + "'";
				}
			}
			else
			{
				return o.ToString();
			}
			
		}
		
		/// <summary>
		/// Writes "col op value AND " for each triple and stops at the shortest of the three
		/// sequences. Each condition therefore needs its own operator entry.
		/// </summary>
		private void columnInterator(ref string query, System.Collections.IEnumerable c, System.Collections.IEnumerable v, System.Collections.IEnumerable o, bool shouldCheckForType = true)
		{
			System.Collections.IEnumerator colIt = c.GetEnumerator();
			System.Collections.IEnumerator valIt = v.GetEnumerator();
			System.Collections.IEnumerator opIt = o.GetEnumerator();
			
			int iter = 0;
			// The loop stops after 1002 conditions at most.
			while (colIt.MoveNext() && valIt.MoveNext() && opIt.MoveNext())
			{
				var str = checkForType(valIt.Current, shouldCheckForType);
				query += colIt.Current.ToString() + opIt.Current + str + " AND ";
				if (iter++ > 1000)
				{
					break;
				}
			}
			// Cuts "AND " and leaves "A=1 ". At least one triple is required, or the last four
			// characters of the text before are cut.
			query = query.Remove(query.Length - 4);
		}
		#endregion
	

		private void Remove(ref string query, int count)
		{
			query = query.Remove(query.Length - count);
		}

		/// <summary>
		/// Reads a setting from the environment, or gives its default.
		/// </summary>
		private static string Setting(string name, string defaultValue)
		{
			return Environment.GetEnvironmentVariable(name) ?? defaultValue;
		}

		/// <summary>
		/// Because this method is named Debug, the Unity logger in this class has to be written as
		/// UnityEngine.Debug.Log.
		/// </summary>
		private void Debug(string query)
		{
			UnityEngine.Debug.Log("Query: " + query);
		}
	}
	/// <summary>
	/// Keys for SQLStatements.
	/// </summary>
	public enum EDTS { Select, Insert, SelectAll, Count, DuplUpdate, Update  }
}
