using System;
using Lanvovio.Mobile.UI.Converter;
using Evolution.IndianHunter;

namespace Evolution.IndianHunter.GUI
{    
	public class UIStateConverter : IXmlTypeConverter
	{
		public object ConvertTo(string value, IFormatProvider provider = null)
		{
			// Parsing ignores case; an unknown name makes Enum.Parse throw.
			return Enum.Parse(typeof(UIState), value, true);
		}
		
		public string ConvertBack(object value, IFormatProvider provider = null)
		{
			// The cast only works if value is already a string; an enum value would throw.
			return (string)value;
		}
	}
}
