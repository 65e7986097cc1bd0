/*
 * LevelIDConverter maps a fixed set of level strings to LevelID values and maps unknown strings to
 * null. LevelSettings holds a level's feather limits and sound setting. Each instance adds itself
 * to a static registry when its Level is assigned. GetSettings looks the registry up by a Level's
 * ID and falls back to the shared Empty settings, which have limits of 100 to 500.
 */
using System;
using System.Collections.Generic;
using Lanvovio.Mobile.UI.Converter;
using Evolution.Components.Character;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio;
using Evolution.IndianHunter.GUI.Utilities;

namespace Evolution.IndianHunter.GUI.Utilities
{
    class LevelIDConverter : IXmlTypeConverter
    {
        public object ConvertTo(string value, IFormatProvider provider = null)
        {
            // The match is exact and case-sensitive, so "level_01" gives null.
            switch (value)
            {
                case "Level_01": return LevelID.Level_01;
                case "Level_02": return LevelID.Level_02;
                case "Level_03": return LevelID.Level_03;
                case "Level_04": return LevelID.Level_04;
                case "Level_05": return LevelID.Level_05;
                case "Level_06": return LevelID.Level_06;
                case "Level_07": return LevelID.Level_07;
                case "Level_08": return LevelID.Level_08;
                case "Level_09": return LevelID.Level_09;
                case "Level_10": return LevelID.Level_10;
                case "Level_11": return LevelID.Level_11;
                case "Level_12": return LevelID.Level_12;
                case "Challenge_01": return LevelID.Challenge_01;
                case "Challenge_02": return LevelID.Challenge_02;
                case "Challenge_03": return LevelID.Challenge_03;
                default: return null;
            }
        }
        public string ConvertBack(object value, IFormatProvider provider = null)
        {
            // Writes the value's ToString, and null stays null.
            return value == null ? null : value.ToString();
        }
    }
    public class LevelSettings : Component
    {
        /// <summary>
        /// Registry filled by the Level setter; the instance registered last for a level is the one
        /// GetSettings returns.
        /// </summary>
        private static Dictionary<LevelID, LevelSettings> _LevelSettings = new Dictionary<LevelID, LevelSettings>(13);

        /// <summary>
        /// Fallback for levels that have no registered settings; it has no sound setting and is
        /// never registered itself.
        /// </summary>
        private static LevelSettings _Empty = new LevelSettings() {
            OneFeatherLimit = 100,
            TwoFeatherLimit = 200,
            ThreeFeatherLimit = 300,
            FourFeatherLimit = 400,
            FiveFeatherLimit = 500,
        };

        public static LevelSettings Empty
        {
            get { return _Empty; }
            private set { _Empty = value; }
        }

        private SoundSetting _SoundSetting;
        private int _OneFeatherLimit;
        private int _TwoFeatherLimit;
        private int _ThreeFeatherLimit;
        private int _FourFeatherLimit;
        private int _FiveFeatherLimit;


        [XmlTypeConverter(typeof(Converter.SoundSettingConverter))]
        public SoundSetting SoundSetting { get { return _SoundSetting; } set { _SoundSetting = value; } }
        public int OneFeatherLimit { get { return _OneFeatherLimit; } set { _OneFeatherLimit = value; } }
        public int TwoFeatherLimit { get { return _TwoFeatherLimit; } set { _TwoFeatherLimit = value; } }
        public int ThreeFeatherLimit { get { return _ThreeFeatherLimit; } set { _ThreeFeatherLimit = value; } }
        public int FourFeatherLimit { get { return _FourFeatherLimit; } set { _FourFeatherLimit = value; } }
        public int FiveFeatherLimit { get { return _FiveFeatherLimit; } set { _FiveFeatherLimit = value; } }


        private LevelID? _LevelID = null;
        [XmlTypeConverter(typeof(LevelIDConverter))]
        public LevelID? Level
        {
            get { return _LevelID; }
            set
            {
                // Assigning to Empty or assigning null is ignored, and a second non-null
                // assignment throws even when the value is the same.
                if (this != Empty && value != null)
                {
                    if (_LevelID != null)
                    {
                        throw new InvalidOperationException("Level can only be set once");
                    }
                    _LevelID = value;
                    // Replaces any instance registered earlier for the same level.
                    _LevelSettings[value.Value] = this;
                }
            }
        }

        public LevelSettings(string name = null) : base(name) { }

        /// <summary>
        /// Throws for a null level; a level without registered settings gets Empty, so the result
        /// is never null.
        /// </summary>
        public static LevelSettings GetSettings(Level level)
        {
            if (level == null) throw new ArgumentNullException("level");
            LevelSettings result;
            if (!_LevelSettings.TryGetValue(level.LevelID, out result))
            {
                result = Empty;
            }

            return result;
            
        }
    }
}
