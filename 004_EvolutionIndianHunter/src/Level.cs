using System;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter
{
	/// <summary>
	/// One object per playable level and challenge, in LevelID order. The string form is the scene
	/// name, "IH_" followed by the LevelID name (for example "IH_Level_02"); upper-cased it is also
	/// the key of SavedLevelSucceededStates ("IH_LEVEL_02").
	/// </summary>
	public sealed class Level
	{
		/// <summary>
		/// Number of levels; AllLevels, the last LevelID, is no level of its own.
		/// </summary>
		public const int Count = (int)LevelID.AllLevels;

		private static readonly Level[] _Levels = new Level[Count];

		public static readonly Level Level_01 = new Level(LevelID.Level_01);
		public static readonly Level Level_02 = new Level(LevelID.Level_02);
		public static readonly Level Level_03 = new Level(LevelID.Level_03);
		public static readonly Level Level_04 = new Level(LevelID.Level_04);
		public static readonly Level Level_05 = new Level(LevelID.Level_05);
		public static readonly Level Level_06 = new Level(LevelID.Level_06);
		public static readonly Level Level_07 = new Level(LevelID.Level_07);
		public static readonly Level Level_08 = new Level(LevelID.Level_08);
		public static readonly Level Level_09 = new Level(LevelID.Level_09);
		public static readonly Level Level_10 = new Level(LevelID.Level_10);
		public static readonly Level Level_11 = new Level(LevelID.Level_11);
		public static readonly Level Level_12 = new Level(LevelID.Level_12);
		public static readonly Level Level_13 = new Level(LevelID.Level_13);
		public static readonly Level Level_14 = new Level(LevelID.Level_14);
		public static readonly Level Level_15 = new Level(LevelID.Level_15);
		public static readonly Level Level_16 = new Level(LevelID.Level_16);
		public static readonly Level Level_17 = new Level(LevelID.Level_17);
		public static readonly Level Level_18 = new Level(LevelID.Level_18);
		public static readonly Level Challenge_01 = new Level(LevelID.Challenge_01);
		public static readonly Level Challenge_02 = new Level(LevelID.Challenge_02);
		public static readonly Level Challenge_03 = new Level(LevelID.Challenge_03);

		private Level(LevelID id)
		{
			LevelID = id;
			LevelFileName = "IH_" + id;
			_Levels[(int)id] = this;
		}

		public LevelID LevelID { get; private set; }

		/// <summary>
		/// The name of the level's scene.
		/// </summary>
		public string LevelFileName { get; private set; }

		/// <summary>
		/// 0 to Count - 1, the LevelID value.
		/// </summary>
		public int ArrayIndex
		{
			get { return (int)LevelID; }
		}

		public override string ToString()
		{
			return LevelFileName;
		}

		/// <summary>
		/// Takes the scene name or the LevelID name, in any case ("IH_Level_02", "IH_LEVEL_02",
		/// "Level_02"); any other text gives null.
		/// </summary>
		public static explicit operator Level(string name)
		{
			foreach (Level level in _Levels)
			{
				if (string.Equals(name, level.LevelFileName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(name, level.LevelID.ToString(), StringComparison.OrdinalIgnoreCase))
				{
					return level;
				}
			}
			return null;
		}

		/// <summary>
		/// AllLevels and values outside the enum give null.
		/// </summary>
		public static explicit operator Level(LevelID id)
		{
			return (id >= 0 && (int)id < Count) ? _Levels[(int)id] : null;
		}

		public static implicit operator string(Level level)
		{
			return level == null ? null : level.LevelFileName;
		}

		public static implicit operator LevelID(Level level)
		{
			return level.LevelID;
		}

		public static explicit operator int(Level level)
		{
			return level.ArrayIndex;
		}
	}
}
