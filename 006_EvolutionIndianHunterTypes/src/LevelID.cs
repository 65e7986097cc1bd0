namespace Evolution.IndianHunter.Types
{
    /// <summary>
    /// AllLevels follows the three challenges and is not a playable level; keep it last when adding
    /// levels.
    /// </summary>
    public enum LevelID
    {
        Level_01,
        Level_02,
        Level_03,
        Level_04,
        Level_05,
        Level_06,
        Level_07,
        Level_08,
        Level_09,
        Level_10,
        Level_11,
        Level_12,
        Level_13,
        Level_14,
        Level_15,
        Level_16,
        Level_17,
        Level_18,
        Challenge_01,
        Challenge_02,
        Challenge_03,
        AllLevels,
        Undefined,
        /// <summary>
        /// Hub maps that the aim-trail button names; no level of this game has them.
        /// </summary>
        LEVEL_00_hub,
        LEVEL_01_hub,
        LEVEL_02_hub,
        /// <summary>
        /// Levels the wolf and Akecheta scripts name; no level of this game has them.
        /// </summary>
        hideout_mini,
        IH7_LEVEL01,
        IH7_LEVEL02
    }
}
