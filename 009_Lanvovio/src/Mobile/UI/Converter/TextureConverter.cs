using System;
using UnityEngine;

namespace Lanvovio.Mobile.UI.Converter
{
	public class TextureConverter : IXmlTypeConverter
	{
	    #region IXmlTypeConverter implementation

	    public object ConvertTo (string value, IFormatProvider provider = null)
	    {
			// The value is a Resources path. A missing asset is logged and returns null.
			UnityEngine.Object obj = Resources.Load(value);

			if(obj == null)
				Debug.Log("Cannot find resource: " + value);

	        return (Texture)obj;
	    }

	    public string ConvertBack (object value, IFormatProvider provider = null)
	    {
	        // just return the name, as many Editor resources are also scene resources, so we can't get many resources
	        return ((UnityEngine.Texture)value).name;
	    }

	    #endregion
	}
}
