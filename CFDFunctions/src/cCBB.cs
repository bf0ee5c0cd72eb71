using System;
using System.Globalization;
using System.IO;
using QRCoder;

namespace CFDFunctions
{
    /// <summary>El código de barras bidimensional (QR) de un CFDI timbrado.</summary>
    public class cCBB
    {
        /// <summary>
        /// Escribe en outImageFile la imagen PNG del código con el RFC del emisor y del receptor,
        /// el total y el UUID.
        /// </summary>
        public bool getImgCBB(string rfcEmisor, string rfcReceptor, string total, string uuid, string outImageFile)
        {
            try
            {
                string tt = Convert.ToDouble(total).ToString("0000000000.000000", CultureInfo.InvariantCulture);
                string texto = "?re=" + rfcEmisor + "&rr=" + rfcReceptor + "&tt=" + tt + "&id=" + uuid;
                using (QRCodeGenerator g = new QRCodeGenerator())
                using (QRCodeData data = g.CreateQrCode(texto, QRCodeGenerator.ECCLevel.M))
                {
                    File.WriteAllBytes(outImageFile, new PngByteQRCode(data).GetGraphic(4));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
