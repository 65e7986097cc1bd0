/*
 * Keeps a map from level name to succeeded flag, mirrored in PlayerPrefs as one integer per level
 * under SAVED_LEVEL_STATES_KEY plus the upper-cased name. The map holds a fixed set of names,
 * loaded by the constructor and again by LoadSavedLevelStates; other names fail in the indexer. A
 * write through the indexer persists a flag only while the level is still unsucceeded. Every write
 * and every reload raises LevelSucceededStateChanged.
 */
namespace Evolution.IndianHunter
{
    using System; 
    using System.Collections.Generic;
    using UnityEngine;
    using Evolution.IndianHunter.Types;


    /// <summary>
    /// Save the succeeded state for each level.
    /// </summary>
    public sealed class SavedLevelSucceededStates
    {
        public delegate void LevelSucceededStateChangedHandler();
        public event LevelSucceededStateChangedHandler LevelSucceededStateChanged;

        /// <summary>
        /// PlayerPrefs key prefix; the stored key is this prefix plus the upper-cased level name.
        /// </summary>
        public static string SAVED_LEVEL_STATES_KEY = "IH_LEVEL_SUCCEEDED_";

        /// <summary>
        /// Keys are stored upper-case, and the indexer upper-cases lookups to match.
        /// </summary>
        private Dictionary<string, bool> _LevelStates = new Dictionary<string, bool>();

        public SavedLevelSucceededStates()
        {
            LoadSavedStates();
        }

        public void LoadSavedLevelStates()
        {
            LoadSavedStates();
        }

        public bool this[string levelName]
        {
            set
            {
                // Throws KeyNotFoundException for names not registered in LoadSavedStates; like
                // get, set upper-cases the name.
                levelName = levelName.ToUpper();
                // A level already marked succeeded stays so: setting false afterwards changes
                // neither the map nor PlayerPrefs. Example: with IH_LEVEL_03 false, setting
                // "ih_level_03" true writes 1 under IH_LEVEL_SUCCEEDED_IH_LEVEL_03.
                bool oldState = _LevelStates[levelName]; //Just to check if what state we had
                if (!oldState)
                {
                    PlayerPrefs.SetInt(SAVED_LEVEL_STATES_KEY + levelName,(value ? 1 : 0));
                    _LevelStates[levelName] = value;
                }

                // Raised even when the state was already true and nothing was written.
                if (LevelSucceededStateChanged != null)
                {
                    LevelSucceededStateChanged();
                }
            }
            get
            {
                // Unknown names throw KeyNotFoundException here as well, and a null name throws
                // from ToUpper.
                return _LevelStates[levelName.ToUpper()];
            }
        }
        
        private void LoadSavedStates()
        { 
			// The first level always counts as succeeded; any value saved for it is not read.
			_LevelStates["IH_LEVEL_01"] = true;
            // Regular levels default to 0, so a level with no saved entry counts as not succeeded.
            _LevelStates["IH_LEVEL_02"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_02",0) != 0);
            _LevelStates["IH_LEVEL_03"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_03",0) != 0);
            _LevelStates["IH_LEVEL_04"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_04",0) != 0);
            _LevelStates["IH_LEVEL_05"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_05",0) != 0);
            _LevelStates["IH_LEVEL_06"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_06",0) != 0);
            _LevelStates["IH_LEVEL_07"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_07",0) != 0);
            _LevelStates["IH_LEVEL_08"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_08",0) != 0);
            _LevelStates["IH_LEVEL_09"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_09",0) != 0);
            _LevelStates["IH_LEVEL_10"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_10",0) != 0);
            _LevelStates["IH_LEVEL_11"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_11",0) != 0);
            _LevelStates["IH_LEVEL_12"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_12",0) != 0);
            _LevelStates["IH_LEVEL_13"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_13",0) != 0);
            _LevelStates["IH_LEVEL_14"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_14",0) != 0);
            
			_LevelStates["IH_LEVEL_15"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_15",0) != 0);
            _LevelStates["IH_LEVEL_16"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_16",0) != 0);
            _LevelStates["IH_LEVEL_17"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_17",0) != 0);
            _LevelStates["IH_LEVEL_18"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_LEVEL_18",0) != 0);
            
			// Challenges default to 1 instead, so they count as succeeded until a 0 is stored.
			_LevelStates["IH_CHALLENGE_01"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_CHALLENGE_01",1) != 0);
            _LevelStates["IH_CHALLENGE_02"] = (PlayerPrefs.GetInt(SAVED_LEVEL_STATES_KEY + 
                    "IH_CHALLENGE_02",1) != 0);
			
			// During construction nothing can be subscribed yet, so in practice this reaches
			// listeners only when LoadSavedLevelStates reloads.
			if (LevelSucceededStateChanged != null) 
			{
				LevelSucceededStateChanged();
			}
        }
    }
}
