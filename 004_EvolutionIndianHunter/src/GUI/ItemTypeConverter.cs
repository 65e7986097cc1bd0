/*
 * Converts between item names used in XML and IH_ItemType values by looking items up in
 * ItemLibrary in both directions.
 */
using System;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Evolution.IndianHunter.GUI;

namespace Evolution.IndianHunter.GUI
{
    class ItemTypeConverter:IXmlTypeConverter
    {
        public object ConvertTo(string value, IFormatProvider provider = null)
        {
            Debug.Log(ItemLibrary.GetType(ItemLibrary.GetItem(value)));
            return ItemLibrary.GetType(ItemLibrary.GetItem(value));
        }

        public string ConvertBack(object value, IFormatProvider provider = null)
        {
            // The value must be a boxed IH_ItemType, or the cast throws.
            return ItemLibrary.GetItem((IH_ItemType)value).Name;
        }
    }
}
