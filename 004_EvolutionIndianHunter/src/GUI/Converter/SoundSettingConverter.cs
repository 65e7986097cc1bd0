/*
 * Converts between a SoundSetting and the name it is looked up by, using GetSettings to read and
 * Name to write.
 */
using System;
using Lanvovio.Mobile.UI.Converter;
using Evolution.IndianHunter.GUI.Utilities;

namespace Evolution.IndianHunter.GUI.Converter
{
    class SoundSettingConverter : IXmlTypeConverter
    {
        public object ConvertTo(string value, IFormatProvider provider = null)
        {
           SoundSetting result = SoundSetting.GetSettings(value);
            return result;
        }
        public string ConvertBack(object value, IFormatProvider provider = null)
        {
            return (value as SoundSetting).Name;
        }
    }
}
