using System;

namespace CFDFunctions
{
	/// <summary>
	/// Nombres de las variables de configuración (tabla Configuracion) y valores de los documentos.
	/// </summary>
	public static class cVars
	{
		public enum eTipoVenta
		{
			eFactura = 1,
			eNotaCredito = 2,
			eRecibo = 3
		}

		public enum eEstatus
		{
			ePagado = 1,
			ePendiente = 2
		}

		/// <summary>
		/// Generación de CFD activa.
		/// </summary>
		public static String varCFDActivo()
		{
			return "VCFD0001";
		}
		/// <summary>
		/// Omitir el domicilio de expedición.
		/// </summary>
		public static String varOmitirDomicilioExpedicion()
		{
			return "VCFD0002";
		}
		/// <summary>
		/// Correo del remitente.
		/// </summary>
		public static String varMail()
		{
			return "VCFD0003";
		}
		/// <summary>
		/// Nombre que se muestra del remitente.
		/// </summary>
		public static String varMailNombrePMostrar()
		{
			return "VCFD0004";
		}
		/// <summary>
		/// Copia del correo.
		/// </summary>
		public static String varMailCC()
		{
			return "VCFD0005";
		}
		/// <summary>
		/// Asunto del correo.
		/// </summary>
		public static String varMailAsunto()
		{
			return "VCFD0006";
		}
		/// <summary>
		/// Mensaje del correo.
		/// </summary>
		public static String varMailMensaje()
		{
			return "VCFD0007";
		}
		/// <summary>
		/// Solicitar siempre el correo del destinatario.
		/// </summary>
		public static String varMailSolicitarCorreo()
		{
			return "VCFD0008";
		}
		/// <summary>
		/// Servidor SMTP.
		/// </summary>
		public static String varMailSMPT()
		{
			return "VCFD0009";
		}
		/// <summary>
		/// Puerto del servidor SMTP.
		/// </summary>
		public static String varMailPort()
		{
			return "VCFD0010";
		}
		/// <summary>
		/// Tiempo de espera del servidor SMTP.
		/// </summary>
		public static String varMailRemainingTime()
		{
			return "VCFD0011";
		}
		/// <summary>
		/// Conexión segura (SSL) con el servidor SMTP.
		/// </summary>
		public static String varMailSSL()
		{
			return "VCFD0012";
		}
		/// <summary>
		/// Usuario del servidor SMTP.
		/// </summary>
		public static String varMailUser()
		{
			return "VCFD0013";
		}
		/// <summary>
		/// Contraseña del servidor SMTP (cifrada).
		/// </summary>
		public static String varMailPWD()
		{
			return "VCFD0014";
		}
		/// <summary>
		/// Usar el servidor de correo predeterminado.
		/// </summary>
		public static String varMailUsarValretraSMTP()
		{
			return "VCFD0015";
		}
		/// <summary>
		/// Plantilla de impresión de facturas CFD.
		/// </summary>
		public static String varAdicFormatoFactura()
		{
			return "VCFD0016";
		}
		/// <summary>
		/// Plantilla de impresión de notas de crédito CFD.
		/// </summary>
		public static String varAdicFormatoNotaCredito()
		{
			return "VCFD0017";
		}
		/// <summary>
		/// Plantilla de impresión de recibos CFD.
		/// </summary>
		public static String varAdicFormatoRecibo()
		{
			return "VCFD0018";
		}
		/// <summary>
		/// Hoja XSLT de la cadena original del CFD.
		/// </summary>
		public static String varAdicXSLT()
		{
			return "VCFD0019";
		}
		/// <summary>
		/// Hoja XSLT de la cadena original del CFDI.
		/// </summary>
		public static String varAdicXSLT_CFDI()
		{
			return "VCFD0020";
		}
		/// <summary>
		/// Decimales de los importes en el XML.
		/// </summary>
		public static String varAdicDecimalesPrecisionXML()
		{
			return "VCFD0021";
		}
		/// <summary>
		/// Plantilla de impresión de facturas CFDI.
		/// </summary>
		public static String varAdicFormatoFacturaCFDI()
		{
			return "VCFD0022";
		}
		/// <summary>
		/// Plantilla de impresión de notas de crédito CFDI.
		/// </summary>
		public static String varAdicFormatoNotaCreditoCFDI()
		{
			return "VCFD0023";
		}
		/// <summary>
		/// Plantilla de impresión de recibos CFDI.
		/// </summary>
		public static String varAdicFormatoReciboCFDI()
		{
			return "VCFD0024";
		}
		/// <summary>
		/// Carpeta donde se guarda una copia del XML.
		/// </summary>
		public static String varAdicCopiaComprobante()
		{
			return "VCFD0025";
		}
		/// <summary>
		/// Agregar las notas del concepto a su descripción.
		/// </summary>
		public static String varAdicConcatenarNotas()
		{
			return "VCFD0026";
		}
		/// <summary>
		/// Texto que une la descripción y las notas del concepto.
		/// </summary>
		public static String varAdicCadenaUnion()
		{
			return "VCFD0027";
		}
		/// <summary>
		/// Usuario del proveedor de timbrado.
		/// </summary>
		public static String varTimbresUsuario()
		{
			return "VCFD0028";
		}
		/// <summary>
		/// Contraseña del proveedor de timbrado (MD5).
		/// </summary>
		public static String varTimbresPWD()
		{
			return "VCFD0029";
		}
		/// <summary>
		/// Sucursal ante el proveedor de timbrado.
		/// </summary>
		public static String varTimbresIDSucursal()
		{
			return "VCFD0030";
		}
		/// <summary>
		/// Componente del proveedor de timbrado.
		/// </summary>
		public static String varTimbresPAC()
		{
			return "VCFD0031";
		}
		/// <summary>
		/// Timbrar al generar el CFDI.
		/// </summary>
		public static String varTimbresGeneracionAutomatica()
		{
			return "VCFD0032";
		}
		/// <summary>
		/// Aplicar el número de decimales a los números del XML.
		/// </summary>
		public static String varAdicActivarFormatoNumericoObligatorioXML()
		{
			return "VCFD0033";
		}
		/// <summary>
		/// Decimales de las cantidades en el XML.
		/// </summary>
		public static String varAdicDecimalesPrecisionXML_volumenes()
		{
			return "VCFD0034";
		}
	}
}
