using System;
using UnityEngine;
using System.Collections.Generic;

namespace Lanvovio.Mobile.UI.Converter
{
	public class StyleConverter : IXmlTypeConverter
	{
		static private Dictionary<string, GUIStyle> _Styles = new Dictionary<string, GUIStyle>();
		
	    #region IXmlTypeConverter implementation

	    public object ConvertTo (string value, IFormatProvider provider = null)
	    {
			GUIStyle style;
			// Unknown or unregistered names yield null instead of throwing.
			_Styles.TryGetValue(value, out style);
	
	        return style;
	    }

	    public string ConvertBack (object value, IFormatProvider provider = null)
	    {
			GUIStyle style = (GUIStyle)value;

			// if it has a name, return the name as a string, this won't be a true representation of your object, but those
			// that have been serialized before will load correctly, those that havn't will simply load in as
			// styles based on the name, which is okay for us.
			return style.name;
	    }

		/// <summary>
		/// Styles without a name are skipped. Registering a name a second time throws because it
		/// uses Add.
		/// </summary>
		public static void Register(GUIStyle style)
		{
			if (style != null && !string.IsNullOrEmpty(style.name))
				_Styles.Add(style.name, style);
		}
	    #endregion
	}
}
