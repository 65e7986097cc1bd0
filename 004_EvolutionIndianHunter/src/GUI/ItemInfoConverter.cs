/*
 * Converts between an ItemInfo and its name, looking it up with ItemLibrary.GetItem when reading
 * and returning Name when writing.
 */
using System;
using Lanvovio.Mobile.UI.Converter;
using Evolution.Data;
using Evolution.Components.Character;

namespace Evolution.IndianHunter.GUI
{
    class ItemInfoConverter : IXmlTypeConverter
    {
       public object ConvertTo(string value, IFormatProvider provider = null)
        {
            return ItemLibrary.GetItem(value);
        }
        public string ConvertBack(object value, IFormatProvider provider = null)
        {
           return (value as ItemInfo).Name;
        }
    }
}
