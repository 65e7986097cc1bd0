/*
 * Holds the game's global state in one static class and drives the moves between levels and menus.
 * The static constructor wires the level-state events, asks the store for purchase data, and reads
 * volumes, language, tutorials, level-two wound data, highscores and weapon stats from
 * PlayerPrefs. It then picks a font for the language and loads or creates the binary player-data
 * file. LoadLevel and LeaveLevel start coroutines on the TouchManager instance; these raise
 * LevelLoading, DataLoading, DataLoaded and LevelLoaded around a scene load, or pass through the
 * splash screen to a menu state. Purchases, triggered events and unlocks are stored as integer
 * flags in PlayerPrefs and read back by IsUpgradeAvailable, IsEventTriggered and the level
 * buttons.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using UnityEngine;
using Evolution;
using Evolution.Achievements;
using Evolution.Common;
using Evolution.Components.Character;
using Evolution.Data;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI;
using Evolution.IndianHunter.GUI.Behaviours;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Misc;
using Evolution.IndianHunter.Preloader;
using Evolution.Components.Character.Items;
using Evolution.IndianHunter.Quests;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.World.Triggers;
using Evolution.IAP;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter
{
	public static class StateManager
	{
		/// <summary>
		/// Type tags passed to DataLoading and DataLoaded by LoadLevelAsync and LeaveGameAsync, so
		/// handlers can tell these transitions apart from tags given to Load.
		/// </summary>
		public const String LEVEL_LOADING = "LEVEL_LOADING";
		public const String LEAVE_GAME = "LEAVE_GAME";

		/// <summary>
		/// Key prefixes for the level-two wound state. The vector helpers append X, Y and Z, so the
		/// spear position is stored under IH_LEVEL2_LocalSpearPositionX, ...Y and ...Z.
		/// </summary>
		private const String IH_LEVEL2_LOCAL_SPEAR_POSITION_KEY = "IH_LEVEL2_LocalSpearPosition";
		private const string IH_LEVEL2_LOCAL_SPEAR_DIRECTION_KEY = "IH_LEVEL2_LocalSpearDirection";
		private const string IH_LEVEL2_HIT_BODY_PART_KEY = "IH_LEVEL2_HitBodyPart";

		#region Events

		/// <summary>
		/// Each event wraps a private delegate field, so outside code can subscribe but only this
		/// class can raise it.
		/// </summary>
		public static event Action ShootTrail
		{
			add { _ShootTrail += value; }
			remove { _ShootTrail -= value; }
		}

		public static event Action<Boolean> MountAvailable
		{
			add { _HorseMountAvailable += value; }
			remove { _HorseMountAvailable -= value; }
		}

		public static event Action<Int32> ThrowDistance
		{
			add { _ThrowDistance += value; }
			remove { _ThrowDistance -= value; }
		}

		public static event Action<GameObject> FriendlyFire
		{
			add { _FriendlyFire += value; }
			remove { _FriendlyFire -= value; }
		}

		public static event ChangeHandler<UIType> UITypeChanged
		{
			add { _UITypeChanged = (ChangeHandler<UIType>)Delegate.Combine(_UITypeChanged, value); }
			remove { _UITypeChanged = (ChangeHandler<UIType>)Delegate.Remove(_UITypeChanged, value); }
		}

		public static event ChangeHandler<UIState> ActiveUIChanged
		{
			add { _ActiveUIChanged = (ChangeHandler<UIState>)Delegate.Combine(_ActiveUIChanged, value); }
			remove { _ActiveUIChanged = (ChangeHandler<UIState>)Delegate.Remove(_ActiveUIChanged, value); }
		}

		public static event Action<Boolean> CombatModeChanged
		{
			add { _CombatModeChanged += value; }
			remove { _CombatModeChanged -= value; }
		}
		public static event Action<Boolean> WalkModeChanged
		{
			add { _WalkModeChanged += value; }
			remove { _WalkModeChanged -= value; }
		}

		/// <summary>
		/// Backed by _LevelChanging. The static constructor subscribes LevelStates.Reset here, so
		/// the per-level state is reset before each scene load starts.
		/// </summary>
		public static event Action<Level> LevelLoading
		{
			add { _LevelChanging += value; }
			remove { _LevelChanging -= value; }
		}

		public static event Action<Level> LevelLoaded
		{
			add { _LevelLoaded += value; }
			remove { _LevelLoaded -= value; }
		}

		public static event Action<String> DataLoading
		{
			add { _DataLoading += value; }
			remove { _DataLoading -= value; }
		}

		public static event Action<String> DataLoaded
		{
			add { _DataLoaded += value; }
			remove { _DataLoaded -= value; }
		}

		public static event Action<ItemInfo, Int32> InfoItemRegistered
		{
			add { _InfoItemRegistered += value; }
			remove { _InfoItemRegistered -= value; }
		}

		public static event Action ShopItemPurchased
		{
			add { _ShopItemPurchased += value; }
			remove { _ShopItemPurchased -= value; }
		}

		#endregion

		private static Action _ShootTrail;
		private static Action<Boolean> _HorseMountAvailable;
		private static Action<Int32> _ThrowDistance;
		private static Action<GameObject> _FriendlyFire;
		private static Action<Level> _LevelLoaded;
		private static Action<Level> _LevelChanging;
		private static Action<String> _DataLoading;
		private static Action<String> _DataLoaded;
		private static Action<ItemInfo, Int32> _InfoItemRegistered;
		private static UIType _UIType = UIType.Undefined;
		private static UIState _ActiveUI = UIState.Undefined;
		private static ChangeHandler<UIType> _UITypeChanged;
		private static ChangeHandler<UIState> _ActiveUIChanged;
		private static Boolean _CombatMode = false;
		/// <summary>
		/// Level-select buttons added through LevelButtonCreated; HandleLevelSucceededStateChanged
		/// and FreeAllLevels enable or disable them.
		/// </summary>
		private static readonly List<LevelButton> _LevelButtons = new List<LevelButton>();
		public static List<WeaponShopButton> _SpearButtons = new List<WeaponShopButton>();
		public static List<WeaponShopButton> _TomahawkButtons = new List<WeaponShopButton>();
		public static List<WeaponShopButton> _BowButtons = new List<WeaponShopButton>();
		public static List<WeaponShopButton> _ArrowButtons = new List<WeaponShopButton>();

		private static Boolean _WalkMode = true;
		private static Action<Boolean> _CombatModeChanged;
		private static Action<Boolean> _WalkModeChanged;

		private static Action _ShopItemPurchased;
		/// <summary>
		/// Info items registered during the current level. The set ignores duplicates, and
		/// LoadLevelAsync clears it at each load.
		/// </summary>
		private static readonly HashSet<ItemInfo> _InfoItems = new HashSet<ItemInfo>();
		private static Single _MusicVolume;
		private static Single _EffectsVolume;
		private static SystemLanguage _Language = SystemLanguage.Unknown; //default = system
		private static Boolean _TutorialsEnabled = true;

		private static WeaponStats BowStats;
		private static WeaponStats ArrowStats;
		private static WeaponStats TomahawkStats;
		private static WeaponStats SpearStats;
		private static bool autoFollowCameraActive = true;
		/// <summary>
		/// Bound in the static constructor to MyNewPlayerData.byte in the persistent data path;
		/// SerializePlayerData writes through it.
		/// </summary>
		private static readonly LoadSaveProtoBuff _protoBuffer;
		/// <summary>
		/// These build flags decide which levels a finished level unlocks, in DoDeblockNextLevel,
		/// and which menu follows a level, in LeaveLevel.
		/// </summary>
		public static bool IsLightVersion = false;
		public static bool IsDemoVersion = false;
		public static bool AllLevelsFreeToPlay = false;
		/// <summary>
		/// When true, IsUpgradeAvailable reports every identifier as available, whatever flags are
		/// stored.
		/// </summary>
		private static bool SheatAllUpgradesAvailable = false;
		public static bool WalkInCombatMode = true;
		public static bool AllAchievementsAchieved = true;
		/// <summary>
		/// Taken from Time.time at the start of each LoadLevel call, before the null check.
		/// </summary>
		private static float LevelStartedStamp;

		private static string promoCode = "";

		#region Level2 BisonWound

		private static Level2BisonWoundState _Level2BisonWoundState = new Level2BisonWoundState();

		#endregion

		#region Properties

		public static bool AutoFollowCameraActive
		{
			get { return autoFollowCameraActive; }
			set { autoFollowCameraActive = value; }
		}

		/// <summary>
		/// While CurrentPlayerCharacter is null, a write is dropped and the old mode stays.
		/// Otherwise CombatModeChanged fires only on a real change. The delegate is copied to a
		/// local first so it cannot become null between the check and the call.
		/// </summary>
		public static Boolean CombatMode
		{
			get { return _CombatMode; }
			set
			{
				if (null != CurrentPlayerCharacter)
				{
					if (_CombatMode != value)
					{
						_CombatMode = value;
						Action<Boolean> tmp = _CombatModeChanged;
						if (null != tmp) { tmp(value); }
					}
				}
			}
		}

		/// <summary>
		/// Follows the same rules as CombatMode: ignored without a player character, and raised
		/// only on a real change.
		/// </summary>
		public static Boolean WalkMode
		{
			get { return _WalkMode; }
			set
			{
				if (null != CurrentPlayerCharacter)
				{
					if (_WalkMode != value)
					{
						_WalkMode = value;
						Debug.Log("Walkmode");
						Action<Boolean> tmp = _WalkModeChanged;
						if (null != tmp)
						{
							tmp(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigning the current value does nothing, even for Undefined. Any other value must be a
		/// declared member other than Undefined, or InvalidOperationException is thrown. Handlers
		/// get (old, new), for example (Undefined, Game) when Game is set while the type is still
		/// at its initial value.
		/// </summary>
		public static UIType UIType
		{
			get { return _UIType; }
			set
			{
				if (value != _UIType)
				{
					if (Enum.IsDefined(typeof(UIType), value) && value != UIType.Undefined)
					{
						UIType tmp = _UIType;
						_UIType = value;
						ChangeHandler<UIType> changeEvent = _UITypeChanged;
						if (null != changeEvent) { changeEvent(tmp, _UIType); }
					}
					else { throw new InvalidOperationException(String.Format("Cannot set ui-state to {0}", value)); }
				}
			}
		}

		/// <summary>
		/// Unlike UIType, a value outside the enum is ignored without an exception. The old state
		/// is kept in PreviousActiveUI before handlers run. Unused assets are unloaded after the
		/// handlers, so assets of the screen being left can be freed.
		/// </summary>
		public static UIState ActiveUI
		{
			get { return _ActiveUI; }
			set
			{
				if (value != _ActiveUI)
				{
					if (Enum.IsDefined(typeof(UIState), value))
					{
						PreviousActiveUI = _ActiveUI;
						UIState tmp = _ActiveUI;
						_ActiveUI = value;
						ChangeHandler<UIState> changeEvent = _ActiveUIChanged;
						if (null != changeEvent) { changeEvent(tmp, _ActiveUI); }
						Resources.UnloadUnusedAssets();
					}
				}
			}
		}

		public static UIState PreviousActiveUI { get; private set; }
		public static PlayerCharacter CurrentPlayerCharacter { get; set; }
		public static Highscores Highscores { get; private set; }
		public static LevelStates LevelStates { get; private set; }
		public static SavedLevelSucceededStates LevelSucceededStates { get; private set; }

		/// <summary>
		/// Each write saves PlayerPrefs at once. Because LoadPreferences assigns through this
		/// property, the stored value is written back on every start.
		/// </summary>
		public static Single MusicVolume
		{
			get { return _MusicVolume; }
			set
			{
				_MusicVolume = value;
				PlayerPrefs.SetFloat("KEY_MUSIC_VOLUME", value);
				PlayerPrefs.Save();
			}
		}

		public static Single EffectsVolume
		{
			get { return _EffectsVolume; }
			set
			{
				_EffectsVolume = value;
				PlayerPrefs.SetFloat("KEY_EFFECT_VOLUME", value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Saves and reloads the language only on a change. A stored Unknown means the language has
		/// not been resolved, and the static constructor then replaces it with the system language.
		/// </summary>
		public static SystemLanguage Language
		{
			get { return _Language; }
			set
			{
				if (_Language != value)
				{
					_Language = value;
					PlayerPrefs.SetInt("LANGUAGE", (Int32)value);
					PlayerPrefs.Save();
					EvoApplication.LoadLanguage(value);
				}
			}
		}

		/// <summary>
		/// Stored as 1 or 0 under TUTORIALSENABLED. LoadPreferences reads this back with a default
		/// of 1, so tutorials start enabled.
		/// </summary>
		public static Boolean TutorialsEnabled
		{
			get { return _TutorialsEnabled; }
			set
			{
				if (_TutorialsEnabled != value)
				{
					_TutorialsEnabled = value;
					Int32 tmp = 0;
					if (value) { tmp = 1; }
					PlayerPrefs.SetInt("TUTORIALSENABLED", tmp);
					PlayerPrefs.Save();
				}
			}
		}

		public static Boolean GameEnabled { get; set; }

		/// <summary>
		/// Only an assignment through this setter reaches SaveLevel2WoundState, which writes every
		/// field of the state followed by one PlayerPrefs.Save.
		/// </summary>
		public static Level2BisonWoundState Level2BisonWoundState
		{
			get { return _Level2BisonWoundState; }
			set
			{
				_Level2BisonWoundState = value;
				SaveLevel2WoundState();
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Forwards to the Data.Data.Instance singleton, so assigning it replaces the shared
		/// instance that SerializePlayerData writes.
		/// </summary>
		public static Data.Data PlayerData
		{
			get {return Data.Data.Instance; }
			set {Data.Data.Instance = value; }
		}
		
		#endregion

		/// <summary>
		/// Runs once, on first access to any StateManager member. LevelStates handlers are hooked
		/// before anything else. Preferences are read before the font choice because the stored
		/// language decides the font.
		/// </summary>
		static StateManager()
		{
			Debug.Log("Starting Preloader Constructor");
			Highscores = new Highscores();
			LevelStates = new LevelStates();
			LevelSucceededStates = new SavedLevelSucceededStates();
            LevelSucceededStates.LevelSucceededStateChanged += HandleLevelSucceededStateChanged;
			LevelStates.PointsEarned += PointsEarned;
			LevelLoading += LevelStates.Reset;

			// In the editor no store request is made, so purchase flags there come only from what
			// PlayerPrefs already holds.
			LoadPurchasedItems();

			Debug.Log("Loading Preferences...");
			LoadPreferences();
			Debug.Log("... done");

			// check for languages which need special fonts enabled

			SystemLanguage tmpLanguage = Language;
			if (SystemLanguage.Unknown == tmpLanguage) { tmpLanguage = Application.systemLanguage; }
			// Unknown is replaced by the system language before the font is picked, so a first
			// run with no stored language loads the font for the system language.
			if (tmpLanguage == SystemLanguage.Japanese)
			{
				IHData.Instance.loadJapaneseFont();
			}
			else if ((tmpLanguage == SystemLanguage.Russian) || (tmpLanguage == SystemLanguage.Polish) || (tmpLanguage == SystemLanguage.Turkish))
			{
				IHData.Instance.loadRussianFont();
			}
			else if (tmpLanguage == SystemLanguage.Chinese)
			{
				IHData.Instance.loadChineseFont();
			}
			else
			{
				IHData.Instance.loadLatinFont();
			}

			// Assigning the resolved language stores it, so later starts read a concrete language
			// instead of Unknown. The setter loads only on a change, so the explicit LoadLanguage
			// call makes sure the language is loaded either way. For example, with Unknown stored
			// and Polish as the system language, Polish is stored, loaded by the setter, then
			// loaded again.
			Language = tmpLanguage;
			EvoApplication.LoadLanguage(tmpLanguage);
			
			// On a first run no file exists, so the current in-memory data is written to create
			// it. Later runs replace Data.Instance with the deserialized copy.
			_protoBuffer = new LoadSaveProtoBuff(Application.persistentDataPath + "/" + "MyNewPlayerData.byte");
			
			if (!File.Exists(Application.persistentDataPath + "/" + "MyNewPlayerData.byte"))
			{
                _protoBuffer.Serialize(PlayerData);

			}
			else
			{
				PlayerData = _protoBuffer.Deserialize();
			}

		}

		/// <summary>
		/// Applies the glow on the decals.
		/// </summary>
		private static void ApplyGlowOnDecals()
		{
			// With g_paintedSkin owned, the main materials get glow textures and the glow
			// materials get the full glow texture. Otherwise the main materials go back to plain
			// textures and the glow materials get the low glow texture. LoadLevel calls this each
			// time, so a purchase shows from the next level on.
			if(IsUpgradeAvailable(IAPIdentifier.g_paintedSkin))
			{
				IHData.Instance.BisonMat.mainTexture = IHData.Instance.BisonGlowTex;
				IHData.Instance.HumanMat.mainTexture = IHData.Instance.HumanGlowLowTex;
				IHData.Instance.HumanGlowMat.mainTexture = IHData.Instance.HumanGlowTex;
				IHData.Instance.HorseMat.mainTexture = IHData.Instance.HorseGlowLowTex;
				IHData.Instance.HorseGlowMat.mainTexture = IHData.Instance.HorseGlowTex;
			}
			else
			{
				IHData.Instance.BisonMat.mainTexture = IHData.Instance.BisonTex;
				IHData.Instance.HumanMat.mainTexture = IHData.Instance.HumanTex;
				IHData.Instance.HumanGlowMat.mainTexture = IHData.Instance.HumanGlowLowTex;
				IHData.Instance.HorseMat.mainTexture = IHData.Instance.HorseTex;
				IHData.Instance.HorseGlowMat.mainTexture = IHData.Instance.HorseGlowLowTex;
			}
		}

		#region LoadSave WoundState

		/// <summary>
		/// A missing key reads as 0, so a vector that was never saved loads as (0, 0, 0).
		/// </summary>
		private static Vector3 LoadVector3FromPlayerPrefs(string key)
		{
			float xCoord = PlayerPrefs.GetFloat(key + "X");
			float yCoord = PlayerPrefs.GetFloat(key + "Y");
			float zCoord = PlayerPrefs.GetFloat(key + "Z");
			return new Vector3(xCoord, yCoord, zCoord);
		}
		private static void SaveVector3ToPlayerPrefs(string key, Vector3 valueToSave)
		{
			PlayerPrefs.SetFloat(key + "X", valueToSave.x);
			PlayerPrefs.SetFloat(key + "Y", valueToSave.y);
			PlayerPrefs.SetFloat(key + "Z", valueToSave.z);
		}

		/// <summary>
		/// Uses the same key layout as the vector helpers, with an extra W key. Absent components
		/// read as 0.
		/// </summary>
		private static Quaternion LoadQuaternionFromPlayerPrefs(string key)
		{
			float qX = PlayerPrefs.GetFloat(key + "X");
			float qY = PlayerPrefs.GetFloat(key + "Y");
			float qZ = PlayerPrefs.GetFloat(key + "Z");
			float qW = PlayerPrefs.GetFloat(key + "W");

			return new Quaternion(qX, qY, qZ, qW);
		}
		private static void SaveQuaternionToPlayerPrefs(string key, Quaternion valueToSave)
		{
			PlayerPrefs.SetFloat(key + "X", valueToSave.x);
			PlayerPrefs.SetFloat(key + "Y", valueToSave.y);
			PlayerPrefs.SetFloat(key + "Z", valueToSave.z);
			PlayerPrefs.SetFloat(key + "W", valueToSave.w);
		}

		/// <summary>
		/// On a first run both vectors load as zero and the body part gets GetString's default.
		/// </summary>
		private static void LoadLevel2WoundState()
		{
			_Level2BisonWoundState.SpearLocalPosition = LoadVector3FromPlayerPrefs(IH_LEVEL2_LOCAL_SPEAR_POSITION_KEY);
			_Level2BisonWoundState.SpearLocalDirection = LoadVector3FromPlayerPrefs(IH_LEVEL2_LOCAL_SPEAR_DIRECTION_KEY);
			_Level2BisonWoundState.HitBodyPart = PlayerPrefs.GetString(IH_LEVEL2_HIT_BODY_PART_KEY);
		}

		/// <summary>
		/// Writes without saving; the Level2BisonWoundState setter calls PlayerPrefs.Save right
		/// after.
		/// </summary>
		private static void SaveLevel2WoundState()
		{
			SaveVector3ToPlayerPrefs(IH_LEVEL2_LOCAL_SPEAR_POSITION_KEY, _Level2BisonWoundState.SpearLocalPosition);
			SaveVector3ToPlayerPrefs(IH_LEVEL2_LOCAL_SPEAR_DIRECTION_KEY, _Level2BisonWoundState.SpearLocalDirection);
			PlayerPrefs.SetString(IH_LEVEL2_HIT_BODY_PART_KEY, _Level2BisonWoundState.HitBodyPart);
		}

		#endregion

		/// <summary>
		/// Loads the preferences.
		/// </summary>
		private static void LoadPreferences()
		{
			//load Music Prefs
			Debug.Log("Loading Music Prefs..:");
			// Volumes default to 0.5 when unset. Assigning through the properties writes them
			// straight back to PlayerPrefs.
			MusicVolume		= PlayerPrefs.GetFloat("KEY_MUSIC_VOLUME", 0.5F);
			EffectsVolume	= PlayerPrefs.GetFloat("KEY_EFFECT_VOLUME", 0.5F);
			
			//load Misc Prefs
			Debug.Log("Loading Misc Prefs..:");
			// The language is stored as the enum's integer value, with Unknown as the default.
			Language = (SystemLanguage)PlayerPrefs.GetInt("LANGUAGE", (Int32)SystemLanguage.Unknown);
			TutorialsEnabled = (1 == PlayerPrefs.GetInt("TUTORIALSENABLED", 1));

			//load Level2BisonWoundState
			Debug.Log("Loading Level 2 BisonWOundState");
			LoadLevel2WoundState();

			//load LevelStats
			Debug.Log("Loading Level Stats");
			// Each score is keyed by IH_SCORE_ plus the level's string form, and an absent entry
			// gives 0. Levels and challenges are listed one by one, so a new level needs its own
			// line here.
			Highscores[Level.Level_01] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_01, 0);
			Highscores[Level.Level_02] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_02, 0);
            Highscores[Level.Level_03] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_03, 0);
            Highscores[Level.Level_04] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_04, 0);
            Highscores[Level.Level_05] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_05, 0);
            Highscores[Level.Level_06] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_06, 0);
            Highscores[Level.Level_07] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_07, 0);
            Highscores[Level.Level_08] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_08, 0);
            Highscores[Level.Level_09] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_09, 0);
            Highscores[Level.Level_10] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_10, 0);
            Highscores[Level.Level_11] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_11, 0);
            Highscores[Level.Level_12] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_12, 0);
            Highscores[Level.Level_13] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_13, 0);
            Highscores[Level.Level_14] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_14, 0);
            Highscores[Level.Level_15] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_15, 0);
            Highscores[Level.Level_16] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_16, 0);
            Highscores[Level.Level_17] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_17, 0);
            Highscores[Level.Level_18] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Level_18, 0);
			
			Highscores[Level.Challenge_01] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Challenge_01, 0);
			Highscores[Level.Challenge_02] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Challenge_02, 0);
			Highscores[Level.Challenge_03] = PlayerPrefs.GetInt("IH_SCORE_" + Level.Challenge_03, 0);

			Debug.Log("Load WeaponStats");
			// load spear stats
			SpearStats = new WeaponStats();
			// Weapon keys are the item type name plus a suffix, such as WEAPON_Spear_0_DAMAGE;
			// these are the keys SetWeaponStats writes. Without saved stats, each weapon gets
			// damage 1, wind 1, distance 15 and a default prefab name.
			SpearStats.damage = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Spear_0.ToString() + "_DAMAGE", 1.0f);
			SpearStats.wind = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Spear_0.ToString() + "_WIND", 1.0f);
			SpearStats.distance = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Spear_0.ToString() + "_DISTANCE", 15.0f);
			SpearStats.name = PlayerPrefs.GetString(IH_ItemType.WEAPON_Spear_0.ToString() + "_NAME", "Spear0");

			// load bow stats
			BowStats = new WeaponStats();
			BowStats.damage = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Bow.ToString() + "_DAMAGE", 1.0f);
			BowStats.wind = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Bow.ToString() + "_WIND", 1.0f);
			BowStats.distance = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Bow.ToString() + "_DISTANCE", 15.0f);
			BowStats.name = PlayerPrefs.GetString(IH_ItemType.WEAPON_Bow.ToString() + "_NAME", "Bow0");

			// load Tomahawk
			TomahawkStats = new WeaponStats();
			TomahawkStats.damage = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Tomahawk.ToString() + "_DAMAGE", 1.0f);
			TomahawkStats.wind = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Tomahawk.ToString() + "_WIND", 1.0f);
			TomahawkStats.distance = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Tomahawk.ToString() + "_DISTANCE", 15.0f);
			TomahawkStats.name = PlayerPrefs.GetString(IH_ItemType.WEAPON_Tomahawk.ToString() + "_NAME", "Tomahawk0");

			// load Arrow
			ArrowStats = new WeaponStats();
			ArrowStats.damage = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Arrow.ToString() + "_DAMAGE", 1.0f);
			ArrowStats.wind = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Arrow.ToString() + "_WIND", 1.0f);
			ArrowStats.distance = PlayerPrefs.GetFloat(IH_ItemType.WEAPON_Arrow.ToString() + "_DISTANCE", 15.0f);
			ArrowStats.name = PlayerPrefs.GetString(IH_ItemType.WEAPON_Arrow.ToString() + "_NAME", "Arrow0");
		}

		/// <summary>
		/// For example, "Level_06" becomes "IH_LEVEL_06". LeaveLevel uses this to key
		/// LevelSucceededStates.
		/// </summary>
		private static string GetIHLevelName(string levelName)
		{
			return "IH_" + levelName.ToUpper();
		}

		/// <summary>
		/// Loads the purchased items.
		/// </summary>
		private static void LoadPurchasedItems()
		{
			// The handlers are attached before requestAllProductData, so a product list or
			// purchase reported in reply reaches them.
			if (!Application.isEditor)
			{
                IAPManager.Instance.UseLogging = true;
                IAPManager.Instance.ProductListReceivedFromServer += HandleIAPManagerInstanceProductListReceivedFromServer;
				IAPManager.Instance.ProductSuccessfullyPurchased += HandleIAPManagerInstanceProductSuccessfullyPurchased;

				// trigger loading
				IAPManager.Instance.requestAllProductData();
			}
		}

		/// <summary>
		/// Sets the IH_PFI_DONE_ flag that IsUpgradeAvailable reads, and saves PlayerPrefs at once
		/// so the flag survives the session.
		/// </summary>
		public static void RegisterPurchasedProduct(IAPIdentifier identifier, Int32 quantity)
		{
			PlayerPrefs.SetInt("IH_PFI_DONE_" + identifier, 1);
			PlayerPrefs.Save();
			if(IAPManager.Instance.UseLogging)
			{
				Debug.Log("StateManager::RegisterPurchasedProduct purchased features saved: "+identifier);
			}
		}

		/// <summary>
		/// Returns false in Challenge_01, and for null or non-weapon items. Otherwise spear,
		/// tomahawk and bow are mapped to their infinite-count upgrades; the bow maps to the arrow
		/// upgrade. LevelStates.Level must be set before this is called.
		/// </summary>
		public static Boolean IsInfiniteAmmunitionUpgradeAvailableForWeapon(ItemInfo itemInfo)
		{
			Boolean available = false;

			// deny for the first challenge
			if (StateManager.LevelStates.Level.LevelID == LevelID.Challenge_01)
			{
				return available;
			}


			if(itemInfo != null)
			{
				if(itemInfo is WeaponInfo)
				{
					WeaponInfo weaponInfo = itemInfo as WeaponInfo;
					// Any classification not listed keeps Unspecified, so the answer then depends
					// on that identifier's stored flag.
					IAPIdentifier aPIdentifier = IAPIdentifier.Unspecified;
					switch(weaponInfo.Classification)
					{
						case WeaponInfo.WeaponClassification.Spear:
							aPIdentifier = IAPIdentifier.UpgradeToInfiniteSpearCount;
							break;
						case WeaponInfo.WeaponClassification.Tomahawk:
							aPIdentifier = IAPIdentifier.UpgradeToInfiniteTomahawksCount;
							break;
						case WeaponInfo.WeaponClassification.Bow:
							aPIdentifier = IAPIdentifier.UpgradeToInfiniteArrowCount;
							break;
					}
					available = StateManager.IsUpgradeAvailable(aPIdentifier);
				}
			}

			return available;
		}

		/// <summary>
		/// For example, after RegisterPurchasedProduct(g_paintedSkin, 1), the key
		/// IH_PFI_DONE_g_paintedSkin holds 1, so the result is true.
		/// </summary>
		public static Boolean IsUpgradeAvailable(IAPIdentifier idToCheck)
		{
			Boolean available = SheatAllUpgradesAvailable ? SheatAllUpgradesAvailable : false; //the value is false unless set true(any other value of it will be considered false [DO NOT: equate Boolean to True if (variableFalseOrTrue), ALWAYS equate Boolean to False if (variableFalseOrTrue)])      
			Int32 loaded = PlayerPrefs.GetInt("IH_PFI_DONE_" + idToCheck, 0);
			if (loaded > 0)
			{
				available = true;
			}
			return available;
		}

		/// <summary>
		/// Reads the IH_EVENT_ flag written by SetEventTriggered. An event never set reads as 0,
		/// which gives false.
		/// </summary>
		public static Boolean IsEventTriggered(SingleEventContent eventToCheck)
		{
			Boolean available = false;
			Int32 loaded = PlayerPrefs.GetInt("IH_EVENT_"+eventToCheck, 0);
			if (loaded > 0)
			{
				available = true;
			}
			return available;
		}

		public static void SetEventTriggered(SingleEventContent eventToCheck)
		{
			PlayerPrefs.SetInt("IH_EVENT_" + eventToCheck, 1);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// CurrentPlayerCharacter must be set, because the sound plays without a check. Registering
		/// the same item again leaves the set unchanged but still plays the sound and raises
		/// InfoItemRegistered with the points, 50 by default.
		/// </summary>
		public static void RegisterInfoItem(ItemInfo item, Int32 points = 50)
		{
			_InfoItems.Add(item);
			CurrentPlayerCharacter.PlayFeedbackSound(PlayerCharacter.FeedbackSound.ButtonClicked);
			Action<ItemInfo, Int32> tmp = _InfoItemRegistered;

			if (tmp != null)
			{
				tmp(item, points);
			}
		}

		/// <summary>
		/// True when an item registered in this level equals the library item for the type,
		/// compared with ItemInfo's == operator.
		/// </summary>
		public static Boolean ItemRegistered(IH_ItemType type)
		{
			return _InfoItems.Any(x => x == ItemLibrary.GetItem(type));
		}

		/// <summary>
		/// Raises the shoot trail.
		/// </summary>
		public static void RaiseShootTrail()
		{
			// Outside combat mode, or with no subscribers, nothing happens; the feedback sound
			// plays only when handlers are about to run.
			if (_CombatMode)
			{
				Action tmp = _ShootTrail;

				if (tmp != null)
				{
					CurrentPlayerCharacter.PlayFeedbackSound(PlayerCharacter.FeedbackSound.ItemPickedUp);
					tmp();
				}
			}
		}

		/// <summary>
		/// Shoot this instance.
		/// </summary>
		public static void Shoot()
		{
			// Only marks the press on the player character. In combat mode a player character must
			// therefore be set.
			if (_CombatMode)
			{
				CurrentPlayerCharacter.ShootButtonPressed = true;
			}
		}

		public static void ButtonClicked()
		{
			if(null != CurrentPlayerCharacter) CurrentPlayerCharacter.PlayFeedbackSound(PlayerCharacter.FeedbackSound.ButtonClicked);
		}

		/// <summary>
		/// Pointses the earned.
		/// </summary>
		/// <param name='points'>
		/// Points.
		/// </param>
		public static void PointsEarned(Int32 points)
		{
			// Handler for LevelStates.PointsEarned. Zero counts as an increase, and no sound plays
			// without a player character.
			if(null != CurrentPlayerCharacter)
			{
				if (points >= 0)
				{
					CurrentPlayerCharacter.PlayFeedbackSound(PlayerCharacter.FeedbackSound.PointsIncrease);
				}
				else
				{
					CurrentPlayerCharacter.PlayFeedbackSound(PlayerCharacter.FeedbackSound.PointsDecrease);
				}
			}
		}

		/// <summary>
		/// SetThrowDistance, SetMountAvailable and SetFriendlyFire only pass their argument on to
		/// their events, and do nothing when no handler is subscribed.
		/// </summary>
		public static void SetThrowDistance(Int32 distance)
		{
			Action<Int32> tmp = _ThrowDistance;

			if (tmp != null)
			{
				tmp(distance);
			}
		}

		public static void SetMountAvailable(Boolean available)
		{
			Action<Boolean> tmp = _HorseMountAvailable;

			if (tmp != null)
			{
				tmp(available);
			}
		}

		public static void SetFriendlyFire(GameObject hitObject)
		{
			Debug.Log("MILO_SetFriendlyFire");
			Action<GameObject> tmp = _FriendlyFire;

			if (tmp != null)
			{
				tmp(hitObject);
			}
		}

		private static Boolean DoDeblockNextLevel(LevelID currentLevelID)
		{
			Boolean doDeblockNextLevel = false;

			// AllLevelsFreeToPlay always gives false. Light builds unlock below Level_11, non-demo
			// builds below Level_12, and demo builds below Level_04. For example, a full build
			// finishing Level_05 gives true; a light, non-demo build finishing Level_11 still
			// gives true through the second clause.
			if(!AllLevelsFreeToPlay
			   && IsLightVersion 
			   && currentLevelID < LevelID.Level_11)
			{
				doDeblockNextLevel = true;
			}
			else if (
				(
					!AllLevelsFreeToPlay
					&& !IsDemoVersion 
					&& currentLevelID < LevelID.Level_12
				)
				||
				(	!AllLevelsFreeToPlay
				 	&& IsDemoVersion 
				 	&& currentLevelID < LevelID.Level_04
				)
			)
			{
				doDeblockNextLevel = true;
			}

			return doDeblockNextLevel;
		}

		public static void LeaveLevel(Boolean finished, bool failed)
		{
			#region hide UI
			
			//turn off some gui stuff
			NPCSmellSense.FoeInDistanceOfCount = 0;

			// Tears down level UI, resets the toggle buttons, turns off raycasting, records the
			// result, then starts the coroutine that returns to a menu.
			QuestTextPlayer.Instance.Stop();

			// Expects an active object named UI; GameObject.Find returns null otherwise, and
			// GetComponent would then throw.
			GameObject uiGo = GameObject.Find("UI");
			UIContainer container = uiGo.GetComponent<UIContainer>();
			container.enabled = true;
			
			IHButton visHit = UIContext.Instance.GetComponent<IHButton>("VisHit", true);
			IHButton visSense = UIContext.Instance.GetComponent<IHButton>("VisSense", true);
			IHButton invisibleUIMenu = UIContext.Instance.GetComponent<IHButton>("hideuibutton", true);
			IHButton mountbutton = UIContext.Instance.GetComponent<IHButton>("mountbutton", true);

			CombatMode = false;
			
			if(visHit != null){
				foreach (var b in visHit.Behaviours) {
					if(b is VisualizeHitZonesBehaviour){
						(b as VisualizeHitZonesBehaviour).resetButton();
					}
				}
			}
			
			if(mountbutton != null){
				foreach (var b in mountbutton.Behaviours) {
					if(b is HorseMountBehaviour){
						(b as HorseMountBehaviour).resetButton();
					}
				}
			}			
			if(invisibleUIMenu != null){
				foreach (var b in invisibleUIMenu.Behaviours) {
					if(b is GUIInvisibleBehaviour){
						(b as GUIInvisibleBehaviour).resetButton();
					}
				}
			}
			
			//stop raycasting
			RaycastListener.Instance.Active = false;
			
			#endregion

			bool stateIsDemoCompletion = false;

			//update stuff
			if(finished && !failed)
			{
				// update highscore & report
				var currentLevel = LevelStates.Level;
				Debug.Log(currentLevel.LevelFileName);
				var currentPoints = LevelStates.Points;
				var ident = "IH_" + currentLevel.LevelID.ToString();

				// The score is reported under IH_ plus the LevelID, for example IH_Level_05;
				// pointsReported only logs the outcome. The highscore entry is set to this run's
				// points.
				Social.ReportScore(currentPoints, ident, pointsReported);
				Highscores[currentLevel] = currentPoints;
				// True only for a demo build finishing Level_10; this routes the exit to
				// DemoEndScreen.
				stateIsDemoCompletion = IsDemoVersion && ((LevelID)currentLevel == LevelID.Level_10) ? true: false;

				// update succeeded state
				if (DoDeblockNextLevel(currentLevel.LevelID))
				{
					// The next level is taken as the next enum value. For example, Level_05
					// unlocks Level_06 under the key IH_LEVEL_06.
					var newSucceededLevelID = currentLevel.LevelID + 1;
					LevelSucceededStates[GetIHLevelName(newSucceededLevelID.ToString())] = true;
				}
				
				var achievementsIdentiferProgressPairs = new List<KeyValuePair<AchievementIdentifier, Double>>();
				var achievementId = AchievementIdentifier.Unspecified;
				if (currentLevel.LevelID == LevelID.Level_01)
					achievementId = AchievementIdentifier.Level_1_Done;
				else if (currentLevel.LevelID == LevelID.Level_03)
					achievementId = AchievementIdentifier.Level_3_Done;
				else if (currentLevel.LevelID == LevelID.Level_06)
					achievementId = AchievementIdentifier.Level_6_Done;
				else if (currentLevel.LevelID == LevelID.Level_07)
					achievementId = AchievementIdentifier.Level_7_Done;
				else if (currentLevel.LevelID == LevelID.Level_08)
					achievementId = AchievementIdentifier.Level_8_Done;
				else if (currentLevel.LevelID == LevelID.Level_09)
					achievementId = AchievementIdentifier.Level_9_Done;
				else if (currentLevel.LevelID == LevelID.Level_10)
					achievementId = AchievementIdentifier.Level_10_Done;
				else if (currentLevel.LevelID == LevelID.Level_11)
					achievementId = AchievementIdentifier.Level_11_Done;
				// If the achievement is already complete, the list stays empty.
				// AddAchievementsProgress then gets an empty list and no window is added.
				if (achievementId != AchievementIdentifier.Unspecified)
				{
					if (!AchievementManager.Instance.IsAchievementComplete(achievementId))
						achievementsIdentiferProgressPairs.Add(new KeyValuePair<AchievementIdentifier, Double>(achievementId, 100.0));
					AchievementManager.Instance.AddAchievementsProgress(achievementsIdentiferProgressPairs);
					foreach (var pair in achievementsIdentiferProgressPairs)
						UIContext.Instance.GetComponent<UIStateContainer>("IH:Highscores", true).AddChild(new AchievementWindow(pair.Key.ToString()));
				}
			}
			
			// update fail state
			if (failed)
			{
				// When finished and failed are both true, no score is recorded, Failed is set, and
				// the exit state still follows finished.
				LevelStates.Failed = true;
			}
			
			// ========= leave state ==
			if (finished && stateIsDemoCompletion)
			{
				// Demo completion skips the normal highscore and summary screens.
				Lanvovio.TouchManager.Instance.StartCoroutine(LeaveGameAsync(UIState.DemoEndScreen));
			}
			else
			{
				var levelID = LevelStates.Level.LevelID;
				UIState leaveState = 0;
				
				// ========== DEMOS dont have Highscores and Chooselevels ====
				if (!(IsLightVersion || IsDemoVersion))
				{
					#region Challenge Handling

					if (LevelStates.Level.LevelID == LevelID.Challenge_01 ||
						LevelStates.Level.LevelID == LevelID.Challenge_02 ||
						LevelStates.Level.LevelID == LevelID.Challenge_03)
					{
						Debug.Log("Setting LeaveState to ChallegneState");
						leaveState = UIState.ChallengeHighscores;
					}
					else
					{
						// An unfinished Level_06 or lower goes to SummaryButcher; Level_07 and
						// above go to SummaryTrapper.
						leaveState = finished ? UIState.Highscores : (levelID <= LevelID.Level_06 ? UIState.SummaryButcher : UIState.SummaryTrapper);
					}
					#endregion
				}
				else
				{
					// Light and demo builds choose only between Highscores and SummaryButcher.
					leaveState = finished ? UIState.Highscores : UIState.SummaryButcher;
				}
				
				Lanvovio.TouchManager.Instance.StartCoroutine(LeaveGameAsync(leaveState));
			}

			// StartCoroutine runs LeaveGameAsync up to its first yield, so the splash screen is
			// already active and DataLoading raised before this call; the menu load goes on over
			// later frames.
			EvoApplication.TriggerLevelLeft();
		}

		public static void pointsReported(bool reported)
		{
			Debug.Log("points reported: "+reported);
		}

		public static void RestartLevel()
		{
			EvoApplication.TriggerLevelLeft();
			
			// Passes false so animation events registered for this level are kept when it is
			// reloaded.
			LoadLevel(LevelStates.Level, false);
		}
		
		private static IEnumerator LoadLevelAsync(Level level)
		{
			// LevelLoading is raised before anything else, so LevelStates.Reset runs before the
			// scene changes.
			if (_LevelChanging != null)
			{
				_LevelChanging(level);
			}
			
			OnDataLoading(StateManager.LEVEL_LOADING);
			
			// clear last info
			_InfoItems.Clear();
			
			// The caller's coroutine resumes once the scene load completes.
			var operation = Application.LoadLevelAsync(level);
			yield return operation;
			
			OnDataLoaded(StateManager.LEVEL_LOADING);

			// turn off the level 1 senses visualisation
			if (level != Level.Level_01)
			{
				// Level_01 keeps its senses visualisation; every other level resets that button to
				// its off state.
				IHButton visSense = UIContext.Instance.GetComponent<IHButton>("VisSense", true);
				if (visSense != null)
				{
					foreach (var b in visSense.Behaviours)
					{
						if (b is VisualizeSensesBehaviour)
						{
							(b as VisualizeSensesBehaviour).resetButton();
						}
					}
				}
			}
			
			if (_LevelLoaded != null)
			{
				_LevelLoaded(level);
			}
			// Colliders are switched off after the LevelLoaded handlers have run.
			NPCBaseWithBodyParts.TurnOnAllColliders(false);

			
			// If a TERRAIN_0 object with a T4MObj exists, its view distances are set to fixed
			// values; otherwise this step is skipped.
			GameObject go = GameObject.Find("TERRAIN_0");
			
			if (go != null){
				var to = go.GetComponent<T4MObj>();
				
				if(to != null){
					
					to.CloseView = 45f;
					to.NormalView = 65f;
					to.FarView = 120f;
					
				}
			}
			
			// all checks done, set UI
			UIType = UIType.Game;
			// UI becomes Game only after the scene and its handlers are ready. Raycasting, which
			// LeaveLevel switches off, is re-enabled, and the time scale is restored to 1.
			RaycastListener.Instance.Active = true;
			Time.timeScale = 1;
		}
		
		public static void LoadLevel(Level level, Boolean clearAnimationEvents = true)
		{
			LevelStartedStamp = Time.time;

			if (level == null)
			{
				throw new ArgumentNullException("level");
			}

			// RestartLevel passes false to keep animation events.
			if (clearAnimationEvents)
			{
				IHData.ClearAnimEvents();
			}

			// Textures are chosen before the scene loads, so the new level uses the current
			// purchase state.
			ApplyGlowOnDecals();

			// clear audio & UI state stack
			CombatMode = false;
			// Undefined is a member of the enum, so the setter accepts it, records the previous
			// state and raises ActiveUIChanged.
			StateManager.ActiveUI = UIState.Undefined;

			// The load runs as a coroutine on the TouchManager instance, which must exist.
			Lanvovio.TouchManager.Instance.StartCoroutine(LoadLevelAsync(level));
		}

		private static IEnumerator LeaveGameAsync(UIState state)
		{
			// clear audio & UI state stack
            ActiveUI = UIState.SplashScreen;

			// Any pause or slow motion left from the level is undone before the menu appears.
			Time.timeScale = 1;
			// normalize timescale for the menu / splashscreen
			
			OnDataLoading(StateManager.LEAVE_GAME);
			
			// Each step of the menu background load is yielded in turn, so the load is spread over
			// frames inside this coroutine.
			IEnumerable coroutine = MenuBackground.Instance.Load();
			foreach (var item in coroutine)
				yield return item;
			
			AsyncOperation operation = Resources.UnloadUnusedAssets();
			
			yield return operation;
			
			// Runs after the unload so that memory from the level can be reclaimed before the menu
			// is shown.
			System.GC.Collect();
			
			OnDataLoaded(StateManager.LEAVE_GAME);

			// The target menu state is set last, after the background has loaded, so the splash
			// screen covers the whole transition.
			StateManager.ActiveUI = state;
		}

		public static void Load(IEnumerable coroutine, String type)
		{
			// Null arguments are rejected at once, before any coroutine starts.
			if (coroutine == null)
			{
				throw new ArgumentNullException("coroutine");
			}
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			Lanvovio.TouchManager.Instance.StartCoroutine(LoadAsync(coroutine, type));
		}

		private static IEnumerator LoadAsync(IEnumerable coroutine, String type)
		{
			// Each step of the caller's enumeration is bracketed by DataLoading and DataLoaded
			// with the given type tag.
			OnDataLoading(type);

			foreach (var item in coroutine)
			{
				yield return item;
			}

			OnDataLoaded(type);
		}

		public static void SetMenuRenderSettings()
		{
			// Fixed linear fog and ambient values for the menu; Camera.main must exist for the
			// clear-flag change.
			RenderSettings.fog = true;
			RenderSettings.fogColor = new Color(0.4666667f, 0.4941177f, 0.5529412f);
			RenderSettings.fogStartDistance = 2600f;
			RenderSettings.fogEndDistance = 14700f;
			RenderSettings.ambientLight = new Color(0.5529412f, 0.5568628f, 0.6039216f);
			RenderSettings.fogMode = FogMode.Linear;
			Camera.main.clearFlags = CameraClearFlags.Skybox;
		}

		private static void OnDataLoading(String type)
		{
			// Copying to a local keeps the delegate from turning null between the check and the
			// call.
			Action<String> tmp = _DataLoading;
			if (tmp != null)
			{
				tmp(type);
			}
		}

		private static void OnDataLoaded(String type)
		{
			Action<String> tmp = _DataLoaded;
			if (tmp != null)
			{
				tmp(type);
			}
		}

		private static void HandleIAPManagerInstanceProductListReceivedFromServer()
		{
            Debug.Log("StateManager: ProductListRecievedFromServer");
			// Asks the store about each identifier value from 1 to 58 and writes a PlayerPrefs
			// flag for each one already owned, so later checks need only PlayerPrefs.
			for (int i = 1; i < 59; ++i)
			{
				IAPIdentifier aPIdentifier = (IAPIdentifier)i;
				Boolean doneLoading = IAPManager.Instance.isProductAlreadyPurchased(aPIdentifier);
                if (doneLoading)
					RegisterPurchasedProduct(aPIdentifier, 1);
				if(IAPManager.Instance.UseLogging && doneLoading)
					Debug.Log("StateManager::LoadPurchasedItems already purchased features: "+aPIdentifier);
			}
		}

		private static void HandleIAPManagerInstanceProductSuccessfullyPurchased(IAPIdentifier productIdentifier, int quantity)
		{
			// Unspecified is ignored: it is neither stored, granted nor announced.
			if(productIdentifier != IAPIdentifier.Unspecified)
			{
				RegisterPurchasedProduct(productIdentifier, quantity);
				// CurrentPlayerCharacter receives the ability before ShopItemPurchased handlers
				// run.
				AbilityManager.AddAbilityToCharacter(CurrentPlayerCharacter, productIdentifier);
				
				Action tmp = _ShopItemPurchased;
				if (tmp != null)
				{
					tmp();
				}
			}
		}

		public static void LevelButtonCreated(LevelButton theButton)
		{
			// Null buttons are skipped; repeats are not checked.
			if(theButton != null)
			{
				_LevelButtons.Add(theButton);
			}
		}

        public static void HandleLevelSucceededStateChanged()
		{
			// Each button is disabled unless LevelSucceededStates holds true for its Level string.
			// When AllLevelsFreeToPlay is set, the buttons are left as they are.
			if(!AllLevelsFreeToPlay && _LevelButtons != null)
			{
				foreach(LevelButton levelButton in _LevelButtons)
				{
					if(levelButton != null)
					{
						string ident = levelButton.Level;
                        bool succeededState = LevelSucceededStates[ident];
                        levelButton.IsDisabled = !succeededState;
					}
				}
			}
		}
		/// <summary>
		/// Enables every button without changing the stored states. Unless AllLevelsFreeToPlay is
		/// also set, a later LevelSucceededStateChanged disables the locked ones again.
		/// </summary>
		public static void FreeAllLevels()
		{
			if(_LevelButtons != null)
			{
				foreach(LevelButton levelButton in _LevelButtons)
				{
					if(levelButton != null)
					{
                        levelButton.IsDisabled = false;
					}
				}
			}


		}

		public static Int32 BuildingSpeedMultiplier
		{
			get
			{
                // Owning UpgradeItemConstructionSpeed doubles the multiplier: 2 instead of 1.
                if (StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeItemConstructionSpeed)) return 2;
				else return 1;
			}
		}

		/// <summary>
		/// Held in memory only; nothing in this class stores it.
		/// </summary>
		public static String PromoCode
		{
			get
			{
				return promoCode;
			}
			set
			{
				promoCode = value;
			}
		}

		internal static GameObject GetActiveWeaponPrefab(IH_ItemType h_ItemType)
		{
            WeaponStats stats = GetWeaponStats(h_ItemType);
            // For example, the default spear name Spear0 loads WeaponPrefabs/wpn_Spear0_prefab. A
            // missing resource, or one that is not a GameObject, gives null.
            return Resources.Load("WeaponPrefabs/wpn_" + stats.name + "_prefab") as GameObject;
		}
		internal static Single GetActiveWeaponDmg(IH_ItemType h_ItemType)
		{
            return GetWeaponStats(h_ItemType).damage;
		}
		internal static Single GetActiveWeaponWind(IH_ItemType h_ItemType)
		{
            return GetWeaponStats(h_ItemType).wind;
		}
		internal static Single GetActiveWeaponDistance(IH_ItemType h_ItemType)
		{
            return GetWeaponStats(h_ItemType).distance;
		}

		internal static void SetWeaponStats(IH_ItemType? nullable, string WeaponIdentifier)
		{
            // Stats are read from config.xml, kept in the field for the type, and saved under that
            // type's keys so LoadPreferences restores them at the next start. Types other than
            // spear, tomahawk and bow go to ArrowStats, while still being saved under their own
            // name.
            WeaponStats weaponStats = GetWeaponStatsFromXML(nullable, WeaponIdentifier);
            
			if (nullable == IH_ItemType.WEAPON_Spear_0)
                SpearStats = weaponStats;
			else if (nullable == IH_ItemType.WEAPON_Tomahawk)
                TomahawkStats = weaponStats;
			else if (nullable == IH_ItemType.WEAPON_Bow)
                BowStats = weaponStats;
			else
                ArrowStats = weaponStats;

			PlayerPrefs.SetFloat(nullable.ToString() + "_DAMAGE", weaponStats.damage);
			PlayerPrefs.SetFloat(nullable.ToString() + "_WIND", weaponStats.wind);
			PlayerPrefs.SetFloat(nullable.ToString() + "_DISTANCE", weaponStats.distance);
			PlayerPrefs.SetString(nullable.ToString() + "_NAME", WeaponIdentifier);
			PlayerPrefs.Save();
		}

		public static WeaponStats GetWeaponStats(IH_ItemType? nullable)
		{
            // Any other type, including null, gets ArrowStats.
            if (nullable == IH_ItemType.WEAPON_Spear_0) return SpearStats;
            else if (nullable == IH_ItemType.WEAPON_Tomahawk) return TomahawkStats;
            else if (nullable == IH_ItemType.WEAPON_Bow) return BowStats;
            else return ArrowStats;
		}

		public static WeaponStats GetWeaponStatsFromXML(IH_ItemType? nullable, string WeaponIdentifier)
		{
				// Reads the config text resource and takes damage, wind and distance from the
				// Weapon element whose name matches.
				WeaponStats weaponStats = new WeaponStats();
				

				TextAsset textAsset = (TextAsset) (Resources.Load("config", typeof(TextAsset)));

				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver set, external references in the XML are not fetched.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(GetTextWithoutBOM(textAsset)); 
				XPathNavigator navigator = xmlDoc.CreateNavigator();
				navigator.MoveToRoot();
				// Selects the first Weapon element anywhere in the document whose name attribute
				// equals the identifier.
				XPathNavigator weaponNavigator = navigator.SelectSingleNode("//Weapon[@name = \"" + WeaponIdentifier + "\"]");
				
				if(weaponNavigator == null)
				{
					Debug.Log(WeaponIdentifier + " Nicht in config.xml gefunden");
				}

				    if (weaponNavigator != null)
					{
				        // The invariant culture makes "1.5" parse as 1.5 on any device locale. An
				        // absent attribute gives an empty string, which Double.Parse rejects with
				        // a FormatException.
				        weaponStats.damage = (float)Double.Parse(weaponNavigator.GetAttribute("damage", ""), CultureInfo.InvariantCulture);
				        weaponStats.wind = (float)Double.Parse(weaponNavigator.GetAttribute("wind", ""), CultureInfo.InvariantCulture);
                        weaponStats.distance = (float)Double.Parse(weaponNavigator.GetAttribute("distance", ""), CultureInfo.InvariantCulture);
                        
					}

					    // The name is set even when no element matched, so the stats keep what a
					    // new WeaponStats holds but carry the requested name.
					    weaponStats.name = WeaponIdentifier;

			return weaponStats;
		}

        
		public static string GetTextWithoutBOM(TextAsset textAsset)
		{
			// StreamReader with byte-order-mark detection chooses the encoding and drops the mark,
			// so LoadXml gets text that begins with the XML itself.
			MemoryStream memoryStream = new MemoryStream(textAsset.bytes);
			StreamReader streamReader = new StreamReader(memoryStream, true);
			string content = streamReader.ReadToEnd();
			streamReader.Close();
			memoryStream.Close();
			
			return content;
		}

		public static void SerializePlayerData()
		{
							// Writes the current Data.Instance to the file chosen in the static
							// constructor.
							_protoBuffer.Serialize(PlayerData);
		}

	}
}
