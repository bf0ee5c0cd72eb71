/*
 * Holds a loose key, value and optional tag triple, all typed as Object, with ToString giving the
 * value's text.
 */
using System;

namespace geAppCFD
{
	public class cFieldValue
	{
		public cFieldValue()
		{
		}

		public cFieldValue(Object oKey, Object oValue)
		{
			key = oKey;
			value = oValue;
		}

		public cFieldValue(Object oKey, Object oValue, Object oTag)
		{
			key = oKey;
			value = oValue;
			tag = oTag;
		}
		
		public Object key;
		public Object value;
		public Object tag;

		/// <summary>
		/// Devuelve la cadena que tiene la propiedad value.
		/// </summary>
		/// <returns>cadena</returns>
		public override String ToString()
		{
			// Throws a NullReferenceException when value is null, including after the
			// parameterless constructor.
			return value.ToString();
		}
	}
}
