/*
 * Reads and writes Vector2 values as semicolon-separated numbers, using the invariant culture
 * unless a provider is given.
 */
using System;
using UnityEngine;
using System.Globalization;


namespace Lanvovio.Mobile.UI.Converter
{
	public class Vector2Converter : IXmlTypeConverter
    {
        #region IXmlTypeConverter implementation

        public object ConvertTo (string value, IFormatProvider provider = null)
        {
            if (provider == null)
                provider = CultureInfo.InvariantCulture;

			// Null or empty text yields null rather than a zero vector.
			if (string.IsNullOrEmpty(value))
				return null;

            string[] tokens = value.Split(new []{';'}, StringSplitOptions.RemoveEmptyEntries);

            // One number fills both components, so "2.5" gives (2.5, 2.5) and "3;4" gives (3, 4);
            // empty tokens are dropped, so "3;;4" also gives (3, 4), and tokens past the second
            // are ignored.
            if (tokens.Length == 1)
            {
                float both = float.Parse(tokens[0], provider);

                return new Vector2(both, both);
            }
            else
                return new Vector2(float.Parse(tokens[0], provider), float.Parse(tokens[1], provider));
        }

        public string ConvertBack (object value, IFormatProvider provider = null)
        {
            if (provider == null)
                provider = CultureInfo.InvariantCulture;

            return value is Vector2 ? ToString((Vector2)value, provider) : null;
        }

		private string ToString(Vector2 vector, IFormatProvider provider)
		{
			// Mirrors ConvertTo: a zero vector writes null, equal components write one number, so
			// (2, 2) gives "2", and anything else writes "x;y".
			if(vector.x == 0f && vector.y == 0f)
				return null;
			else if(vector.x == vector.y)
                return vector.x.ToString(provider);
			else
				return string.Format(provider, "{0};{1}", vector.x, vector.y);
		}

        #endregion
    }

}
