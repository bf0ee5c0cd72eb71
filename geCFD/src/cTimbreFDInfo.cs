/*
 * Reads the stamp data of a stamped XML comprobante into public fields, and lists the result codes
 * of the stamping process. loadInfoFromFile returns false and sets lastError on any failure. It
 * assigns the fields one by one, so a failure partway through can leave some of them updated.
 */
using System;
using System.Globalization;
using System.Xml;

namespace geCFD
{
    public enum eCFDIStatus
    {
        SIN_ERROR = 0,
        ERROR_SERVIDOR = 1,
        ERROR_USUARIO = 2,
        ERROR_DEVUELTO_PROVEEDOR_SERVICIO = 3,
        ERROR_DESCARGA_COMPROBANTE = 4,
        ERROR_PROCESAMIENTO_COMPROBANTE = 5
    }

    /// <summary>Los datos del Timbre Fiscal Digital de un comprobante timbrado.</summary>
    public class cTimbreFDInfo
    {
        public const string ns = "http://www.sat.gob.mx/TimbreFiscalDigital";

        public string UUID = "", selloSAT = "", selloCFD = "", noCertificadoSAT = "", lastError = "";
        public DateTime FechaTimbrado;

        public bool loadInfoFromFile(string xmlPath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xmlPath);
                // Takes the first element with that local name in the stamp namespace anywhere in
                // the document. When there is none, indexing the empty list gives null, which the
                // next line checks.
                XmlElement tfd = (XmlElement)doc.GetElementsByTagName("TimbreFiscalDigital", ns)[0];
                if (tfd == null) throw new Exception("El comprobante no tiene Timbre Fiscal Digital.");
                UUID = tfd.GetAttribute("UUID");
                selloSAT = tfd.GetAttribute("selloSAT");
                selloCFD = tfd.GetAttribute("selloCFD");
                noCertificadoSAT = tfd.GetAttribute("noCertificadoSAT");
                // The format must match exactly: a four-digit year through seconds with a literal
                // T, and no fraction or zone. A missing attribute gives "" and throws a
                // FormatException.
                FechaTimbrado = DateTime.ParseExact(tfd.GetAttribute("FechaTimbrado"), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }
    }
}
