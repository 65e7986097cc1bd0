/*
 * Converts XML strings to IAPIdentifier values and back to their names. Parsing ignores case and
 * throws on unknown names.
 */
using System;
using Lanvovio.Mobile.UI.Converter;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.GUI
{   

	public class IAPIdentifierConverter : IXmlTypeConverter
	{
		public object ConvertTo(string value, IFormatProvider provider = null)
		{
			// Enum.Parse also accepts a numeric string and returns the matching enum value.
			return Enum.Parse(typeof(IAPIdentifier), value, true);
		}
		
		public string ConvertBack(object value, IFormatProvider provider = null)
		{
			// Accepts an IAPIdentifier or a string and returns its name.
			return value == null ? null : value.ToString();
		}
	}
}
