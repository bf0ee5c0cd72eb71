using System;

namespace dsgnTemplateTXTC
{
	/// <summary>
	/// Elemento de las listas del diseñador: una clave, el texto que se muestra y un dato adicional.
	/// </summary>
	public class cFieldValue
	{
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
			return value.ToString();
		}
	}
}
