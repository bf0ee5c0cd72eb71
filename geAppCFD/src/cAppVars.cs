/*
 * Returns fixed configuration key codes, one static method per setting, each code built as "VEXE"
 * plus a four-digit sequence number. The methods hold no state, read nothing and may be called in
 * any order; they only name the settings, and reading or storing the values is left to whoever
 * uses these codes.
 */
using System;
using System.Data.OleDb;
using EDAS.eMSAccess;

namespace geAppCFD
{
	/// <summary>
	/// Application Variables.
	/// </summary>
	public static class cAppVars
	{
		/// <summary>
		/// Formato a utilizar en el comprobante de factura.
		/// </summary>
		public static String varFormatoFactura()
		{
			// The codes are sequential, so a new setting should take the next unused number so
			// that it does not collide with an existing key.
			return "VEXE0001";
		}
		/// <summary>
		/// Formato a utilizar en el comprobante de nota de credito.
		/// </summary>
		public static String varFormatoNotaCredito()
		{
			return "VEXE0002";
		}
		/// <summary>
		/// Formato a utilizar en el comprobante de Recibo de Honorarios.
		/// </summary>
		public static String varFormatoRecibo()
		{
			return "VEXE0003";
		}
		/// <summary>
		/// Formato de fecha predeterminado. (dd/mm/yyyy), (yyyy-mm-dd), (mm-dd-yyyy), etc.
		/// </summary>
		public static String varFmtFecha()
		{
			// Returns only the key of the date-format setting, not a format pattern, so it cannot
			// be passed straight to a date formatting call.
			return "VEXE0004";
		}
		/// <summary>
		/// Formato de valores monetarios son: (simple) (With decimals), (Currency) (Con simbolo local de moneda y decimales), (Integer) (Solo Enteros), (Currency Integer) (Con simbolo para moneda local)
		/// </summary>
		public static String varFmtMoneda()
		{
			return "VEXE0005";
		}
		/// <summary>
		/// Número de decimales a mostrar en los valores monetarios.
		/// </summary>
		public static String varNoDecimales()
		{
			// The key is returned as a string even though the setting it names holds a count;
			// converting the stored value is up to the caller.
			return "VEXE0006";
		}
		/// <summary>
		/// Impuesto por defecto para cada producto.
		/// </summary>
		public static String varDefaultIVA()
		{
			return "VEXE0007";
		}
		/// <summary>
		/// Aplicar retenciones de IVA.
		/// </summary>
		public static String varRetencionIVA()
		{
			return "VEXE0008";
		}
		/// <summary>
		/// Aplicar retenciones de ISR.
		/// </summary>
		public static String varRetencionISR()
		{
			return "VEXE0009";
		}
		/// <summary>
		/// Impuesto 2 (IEPS) por defecto para cada producto.
		/// </summary>
		public static String varDefaultIEPS()
		{
			return "VEXE0010";
		}
		/// <summary>
		/// Código del Impuesto 3 (ISH)
		/// </summary>
		public static String varDefaultISH()
		{
			return "VEXE0011";
		}
		/// <summary>
		/// Tipo de comprobante fiscal inicial para un nuevo comprobante. Factura (I), Recibo de Honorarios (H), Egreso (E), Pago (P), Traslado (T).
		/// </summary>
		public static String varTipoComprobante()
		{
			return "VEXE0012";
		}
		/// <summary>
		/// Unidad predeterminada en conceptos de recibos.
		/// </summary>
		public static String varUnidadPredRecibo()
		{
			return "VEXE0013";
		}
		/// <summary>
		/// Unidad predeterminada en conceptos de factura y notas de credito.
		/// </summary>
		public static String varUnidadPredFacturaNCredito()
		{
			return "VEXE0014";
		}
		/// <summary>
		/// Tipo de cuenta del sistema (frmMain.enumSystemAccounType).
		/// </summary>
		public static String varTipoCuenta()
		{
			// The setting named by this key holds a frmMain.enumSystemAccounType value, the same
			// type that dlgInitAccount sets and exposes through SaccTyp.
			return "VEXE0015";
		}
		/// <summary>
		/// Usuario de la cuenta del sistema.
		/// </summary>
		public static String varUsuarioCuenta()
		{
			return "VEXE0016";
		}
		/// <summary>
		/// Contraseña cifrada de la cuenta del sistema.
		/// </summary>
		public static String varPwdCuenta()
		{
			// Like every other method here, this returns only the key code, never the password or
			// its stored form.
			return "VEXE0017";
		}
	}
}
