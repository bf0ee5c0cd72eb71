using System;

namespace UIInformes
{
	/// <summary>
	/// Elemento de las listas de los informes: una clave y el texto que se muestra.
	/// </summary>
	public class cFieldValue
	{
		public cFieldValue(Object oKey, Object oValue)
		{
			key = oKey;
			value = oValue;
		}

		public Object key;
		public Object value;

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
