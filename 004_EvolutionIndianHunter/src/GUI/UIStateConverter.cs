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
			// Accepts a UIState or a string and returns its name.
			return value == null ? null : value.ToString();
		}
	}
}
