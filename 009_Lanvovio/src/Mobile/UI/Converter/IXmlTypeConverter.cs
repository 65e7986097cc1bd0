/*
 * Converts between strings and objects in both directions, with an optional format provider.
 */
using System;

namespace Lanvovio.Mobile.UI.Converter
{
    public interface IXmlTypeConverter
    {
        object ConvertTo(string value, IFormatProvider provider = null);
        string ConvertBack(object value, IFormatProvider provider = null);
    }
}
