/*
 * Converts between text and Unity's ScaleMode enum: names are parsed ignoring case, unknown names
 * throw, and values are written back as their names.
 */
using System;
using UnityEngine;

namespace Lanvovio.Mobile.UI.Converter
{
	public class ScaleModeConverter : IXmlTypeConverter
	{
	    #region IXmlTypeConverter implementation

	    public object ConvertTo (string value, IFormatProvider provider = null)
	    {
	        return Enum.Parse(typeof(ScaleMode), value, true);
	    }

	    public string ConvertBack (object value, IFormatProvider provider = null)
	    {
            return value.ToString();
	    }

	    #endregion
	}
}
