using System;
using Lanvovio.Mobile.UI.Converter;
using Evolution.IAP;

namespace Evolution.IndianHunter.GUI
{   
	public class PurchaseManagementConverter : IXmlTypeConverter
	{
		public object ConvertTo(string value, IFormatProvider provider = null)
		{
			// Case is ignored when parsing; an unknown name throws instead of falling back to a
			// default.
			return Enum.Parse(typeof(PurchaseManagementIdentifier), value, true);
		}
		
		public string ConvertBack(object value, IFormatProvider provider = null)
		{
			// Returns the enum name, or the value itself when it is already a string.
			return value == null ? null : value.ToString();
		}
	}
}
