/*
 * Builds and seals version 2.2 CFD invoices from a stored sale, and holds the small helpers that
 * step uses. obtenerFacturaElectronica loads the sale through cInfoVenta and checks its type,
 * status, lines and folio range. It then fills a geCFD.cCFDI with issuer data from the shared
 * cInfoEmisor and with the customer and lines of the sale. Finally it writes the XML, seals it,
 * and records the ut_CFD row and its log line in one transaction. The esInvalido overloads pair
 * each check with the warning shown when it fails, so each step can return 0 in a single line. All
 * amounts pass through roundValue, whose precision is read from a program variable on every call.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using EDOInvoice;

namespace CFDFunctions
{
    /// <summary>
    /// Lo que comparten los generadores de comprobantes: consultas, validaciones con su mensaje,
    /// el formato de los números del XML y los textos de forma y condiciones de pago.
    /// </summary>
    public class cGenCFD
    {
        /// <summary>
        /// Connection and issuer are taken from main once, in the constructor, and these fields
        /// hold those references; replacing main.connection later does not change this object's
        /// connection.
        /// </summary>
        public cMain main;
        public OleDbConnection connection;
        public cInfoEmisor infoEmisor;
        /// <summary>Tasa del impuesto sobre hospedaje (ISH), en porcentaje.</summary>
        public double pISH = 0;

        public cGenCFD(cMain main)
        {
            this.main = main;
            this.connection = main.connection;
            this.infoEmisor = main.infoEmisor;
        }

        /// <summary>
        /// Runs sql on the shared connection and returns the filled table. On any failure it
        /// returns null and warns only when showError is true, so callers must treat null as
        /// failure, as esInvalido(DataTable) does.
        /// </summary>
        public DataTable openDataTable(string sql, bool showError)
        {
            try
            {
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sql;
                DataTable dt = new DataTable();
                new OleDbDataAdapter(cmd).Fill(dt);
                return dt;
            }
            catch (Exception e)
            {
                if (showError) main.showMsg("Error al consultar la base de datos. " + e.Message, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>
        /// Shared step of every esInvalido overload: it returns invalid unchanged and shows msg
        /// only when the check failed and msg is not empty, which is how showMsg false silences a
        /// check.
        /// </summary>
        private bool invalido(bool invalid, string msg)
        {
            if (invalid && !string.IsNullOrEmpty(msg)) main.showMsg(msg, MessageBoxIcon.Warning);
            return invalid;
        }

        public bool esInvalido(DataTable dt, string msg)
        {
            return invalido(dt == null || dt.Rows.Count == 0, msg);
        }

        /// <summary>
        /// Any value below 1 fails, so 0 and negative keys count as missing while 1 passes.
        /// </summary>
        public bool esInvalido(long value, string msg, bool showMsg)
        {
            return invalido(value < 1, showMsg ? msg : "");
        }

        /// <summary>
        /// A null string always fails; a string of only spaces fails only when allowBlank is false.
        /// </summary>
        public bool esInvalido(string value, string msg, bool allowBlank, bool showMsg)
        {
            return invalido(value == null || (!allowBlank && value.Trim() == ""), showMsg ? msg : "");
        }

        /// <summary>
        /// DateTime.MinValue, the default of an unassigned DateTime, is taken as no date.
        /// </summary>
        public bool esInvalido(DateTime value, string msg)
        {
            return invalido(value == DateTime.MinValue, msg);
        }

        /// <summary>
        /// Fails on null and on DBNull, the value an empty database column returns.
        /// </summary>
        public bool esInvalido(object value, string msg)
        {
            return invalido(value == null || value is DBNull, msg);
        }

        /// <summary>
        /// Reads column from the first row only; a null or empty table, or a DBNull value, gives an
        /// empty string instead of an error.
        /// </summary>
        public string stringValue(DataTable dt, string column)
        {
            if (dt == null || dt.Rows.Count == 0 || dt.Rows[0][column] is DBNull) return "";
            return dt.Rows[0][column].ToString();
        }

        /// <summary>
        /// Deletes path if it exists and ignores any error, so a locked or missing file never stops
        /// the caller.
        /// </summary>
        public void DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path)) File.Delete(path);
            }
            catch (Exception)
            {
            }
        }

        public bool usarFormatoNumerosXML()
        {
            return main.getVarBoolValue(cVars.varAdicActivarFormatoNumericoObligatorioXML());
        }

        /// <summary>
        /// Reads varName as a count of decimals and falls back to 2 unless it parses as an integer
        /// from 0 to 6: "4" gives 4, while "8", "-1" or "abc" give 2.
        /// </summary>
        private int decimales(string varName)
        {
            int n;
            return int.TryParse(main.getVarStrValue(varName), out n) && n >= 0 && n <= 6 ? n : 2;
        }

        public int NDecsMonto()
        {
            return decimales(cVars.varAdicDecimalesPrecisionXML());
        }

        public int NDescVolumen()
        {
            return decimales(cVars.varAdicDecimalesPrecisionXML_volumenes());
        }

        /// <summary>
        /// Rounds half away from zero to the amount precision, read on each call: with 2 decimals
        /// 1.125 becomes 1.13, where banker's rounding would give 1.12.
        /// </summary>
        public double roundValue(double value)
        {
            return Math.Round(value, NDecsMonto(), MidpointRounding.AwayFromZero);
        }

        /// <summary>La forma de pago del comprobante, o el pago en una sola exhibición.</summary>
        public string sFormaDePago(cInfoVenta infoVenta)
        {
            string forma = main.stringFieldValue(infoVenta.Comprobante, "XMLFormaPago").Trim();
            return forma != "" ? forma : "Pago en una sola exhibición";
        }

        public string sCondicionesDePago2(cInfoVenta infoVenta)
        {
            return main.stringFieldValue(infoVenta.Comprobante, "XMLCondicionesPago").Trim();
        }

        /// <summary>La nota de crédito es un egreso; la factura y el recibo, ingresos.</summary>
        public string sTipoComprobante(int documento)
        {
            // Only the credit note counts as an expense; any other value, including one outside
            // the three document types, maps to income.
            return documento == (int)cVars.eTipoVenta.eNotaCredito ? "egreso" : "ingreso";
        }

        /// <summary>
        /// Used for place names that may be null, such as those of a city, state or country that
        /// failed to load; null becomes an empty string and other values are trimmed.
        /// </summary>
        public string obtenerUbicacionCorrecta(string ubicacion)
        {
            return ubicacion == null ? "" : ubicacion.Trim();
        }
    
        /// <summary>
        /// Genera y sella el CFD (versión 2.2) del comprobante pkVenta con el rango de folios
        /// aprobado al que pertenece su serie y folio: escribe el XML, guarda el registro ut_CFD
        /// (tipo 2) y la línea de la bitácora del informe mensual. Devuelve la clave del registro,
        /// o 0.
        /// </summary>
        public long obtenerFacturaElectronica(long pkVenta)
        {
            // A load failure carries its reason in lastError, which is appended to the warning.
            cInfoVenta venta = new cInfoVenta();
            if (!venta.loadInfo(connection, pkVenta))
            {
                main.showMsg("Error al cargar comprobante. " + venta.lastError, MessageBoxIcon.Warning);
                return 0;
            }
            Comprobante c = venta.Comprobante;
            // Accepts any Documento from eFactura to eRecibo inclusive.
            if (c.Documento < (int)cVars.eTipoVenta.eFactura || c.Documento > (int)cVars.eTipoVenta.eRecibo)
            {
                main.showMsg("Documento inválido. El documento debe ser factura, nota de crédito o recibo.", MessageBoxIcon.Warning);
                return 0;
            }
            if (c.Status != (int)cVars.eEstatus.ePagado && c.Status != (int)cVars.eEstatus.ePendiente)
            {
                main.showMsg("Documento inválido. El estatus del documento debe ser pagado o pendiente.", MessageBoxIcon.Warning);
                return 0;
            }
            ut_CFD cfdRow = new ut_CFD();
            cfdRow.connection = connection;
            // The lookup by uf_IVenta rejects a second CFD for the same sale; the same cfdRow
            // object is reused further down for the new record, after addNew.
            if (cfdRow.load("uf_IVenta=?", pkVenta))
            {
                main.showMsg("Documento inválido. Elemento duplicado, ya existe un CFD para este documento.", MessageBoxIcon.Warning);
                return 0;
            }
            if (venta.arrDComprobante.Count < 1)
            {
                main.showMsg("El documento actual no tiene conceptos a facturar.", MessageBoxIcon.Warning);
                return 0;
            }
            BlockDocumentos block = new BlockDocumentos();
            block.connection = connection;
            // The block supplies the series that, together with the folio, selects the approved
            // range.
            block.loadBySys_PK(c.Block);
            OleDbCommand cmd = connection.CreateCommand();
            // Both bounds are inclusive: for a range of series A from 1 to 500, folios 37 and 500
            // match and 501 does not. If ranges overlap, the first row returned is used below.
            cmd.CommandText = "SELECT ut_CFDFolio.Sys_PK, ut_CFDFolio.uf_noAprobacion, ut_CFDFolio.uf_anoAprobacion, ut_CFDInfo.uf_noCertificado, ut_CFDInfo.uf_Certificado, ut_CFDInfo.uf_LLavePrivada, ut_CFDInfo.uf_Clave "
                + "FROM ut_CFDFolio INNER JOIN ut_CFDInfo ON ut_CFDFolio.uf_CFDInfo=ut_CFDInfo.Sys_PK WHERE ut_CFDFolio.uf_Serie=? AND ut_CFDFolio.uf_FolioInicial<=? AND ut_CFDFolio.uf_FolioFinal>=?";
            cmd.Parameters.AddWithValue("?", block.Serie);
            cmd.Parameters.AddWithValue("?", c.Folio);
            cmd.Parameters.AddWithValue("?", c.Folio);
            DataTable rango = new DataTable();
            new OleDbDataAdapter(cmd).Fill(rango);
            if (esInvalido(rango, "El folio del documento no pertenece a un rango de folios aprobado para CFD.")) return 0;

            geCFD.cCFDI cfd = new geCFD.cCFDI();
            cfd.version = 2.2;
            cfd.serie = block.Serie;
            cfd.folio = c.Folio;
            cfd.fecha = c.FechaHora;
            // Approval number and year, certificate number, certificate path, key path and
            // encrypted password all come from the first matching row and its joined certificate.
            cfd.noAprobacion = Convert.ToInt64(rango.Rows[0]["uf_noAprobacion"]);
            cfd.anoAprobacion = Convert.ToInt64(rango.Rows[0]["uf_anoAprobacion"]);
            cfd.noCertificado = stringValue(rango, "uf_noCertificado");
            // uf_Certificado holds a file path; the file is read and encoded as Base64, and an
            // empty result stops the generation.
            cfd.certificado = main.proccess.doBase64FromFile(stringValue(rango, "uf_Certificado"));
            if (esInvalido(cfd.certificado, "No se pudo cargar el archivo de certificado de sello digital. Asegúrese que la ubicación es correcta.", false, true)) return 0;
            cfd.numDecimalesFormatoMontos = NDecsMonto();
            cfd.numDecimalesFormatoVolumen = NDescVolumen();
            cfd.formaDePago = sFormaDePago(venta);
            cfd.condicionesDePago = sCondicionesDePago2(venta);
            cfd.metodoDePago = main.stringFieldValue(c, "XMLMetodoPago");
            cfd.NumCtaPago = main.stringFieldValue(c, "XMLNumeroCuentaPago");
            cfd.subTotal = roundValue(c.Subtotal);
            cfd.descuento = roundValue(c.Descuentos);
            // Subtotal minus discounts, plus every transferred tax, minus both withholdings, then
            // rounded: subtotal 1000, discount 100, IVA 144 and ISR withholding 10 give 1034.
            cfd.total = roundValue(c.Subtotal - c.Descuentos + c.Impuesto1 + c.Impuesto2 + c.IEPS + c.ISH - c.RetencionIVA - c.RetencionISR);
            cfd.tipoDeComprobante = sTipoComprobante(c.Documento);
            cfd.LugarExpedicion = infoEmisor.CiudadFiscal.Nombre + ", " + infoEmisor.EstadoFiscal.Nombre;
            cfd.Emisor.rfc = infoEmisor.Emisor.RFC;
            cfd.Emisor.nombre = infoEmisor.Emisor.NombreFiscal;
            // Issuer and receiver addresses go through domicilio, which leaves the XML address
            // untouched when no address record was found.
            domicilio(cfd.Emisor.DomicilioFiscal, infoEmisor.DomicilioFiscal, infoEmisor.CiudadFiscal, infoEmisor.EstadoFiscal, infoEmisor.PaisFiscal);
            foreach (cInfoRegimenFiscal r in infoEmisor.RegimenesFiscales)
            {
                geCFD.cRegimenFiscal regimen = new geCFD.cRegimenFiscal();
                regimen.Regimen = r.Regimen;
                cfd.Emisor.RegimenFiscal.Add(regimen);
            }
            cfd.Receptor.rfc = venta.Cliente.RFC;
            cfd.Receptor.nombre = venta.Cliente.NombreFiscal;
            domicilio(cfd.Receptor.Domicilio, venta.CliDomicilioFiscal, venta.CliCiudadFiscal, venta.CliEstadoFiscal, venta.CliPaisFiscal);
            // Each line reloads its product for code, description and IVA rate, while quantity,
            // unit and price come from the sale line. The amount is quantity times price, rounded:
            // 2 at 1.0625 gives 2.125, stored as 2.13.
            foreach (DComprobante d in venta.arrDComprobante)
            {
                Producto producto = new Producto();
                producto.connection = connection;
                producto.loadBySys_PK(d.IProducto);
                geCFD.cConcepto concepto = new geCFD.cConcepto();
                concepto.cantidad = d.Cantidad;
                concepto.unidad = d.Unidad;
                concepto.noIdentificacion = producto.Codigo;
                concepto.descripcion = producto.Descripcion;
                concepto.valorUnitario = roundValue(d.Precio);
                concepto.importe = roundValue(d.Cantidad * d.Precio);
                cfd.Conceptos.Add(concepto);
                // El IVA se agrupa por la tasa del producto.
                geCFD.cTraslado iva = cfd.Impuestos.Traslados.Find(t => t.impuesto == "IVA" && t.tasa == producto.Impuesto1);
                if (iva == null)
                {
                    iva = new geCFD.cTraslado();
                    iva.impuesto = "IVA";
                    iva.tasa = producto.Impuesto1;
                    cfd.Impuestos.Traslados.Add(iva);
                }
                // Rounding after each addition keeps the running sum at XML precision; two lines
                // at the same rate with IVA 16.00 and 8.00 end as one IVA entry of 24.00.
                iva.importe = roundValue(iva.importe + d.Impuesto1);
            }
            // Withholdings are added only when positive, ISR before IVA.
            retencion(cfd, "ISR", c.RetencionISR);
            retencion(cfd, "IVA", c.RetencionIVA);
            cfd.Impuestos.totalImpuestosRetenidos = roundValue(c.RetencionISR + c.RetencionIVA);
            // The transferred total is Impuesto1 plus Impuesto2 of the sale.
            cfd.Impuestos.totalImpuestosTrasladados = roundValue(c.Impuesto1 + c.Impuesto2);

            // The XSLT path is stored with a resource macro, which is replaced by the program's
            // resource root before use.
            string xslt = main.getVarStrValue(cVars.varAdicXSLT()).Replace(main.resourceMacro, main.rootResourcePath);
            // A first, unsealed XML is written to a temporary file so that the original string and
            // the seal can be computed from it. The seal is then set on the object, and the XML is
            // written again under the sale's CFD file name.
            string temp = main.proccess.getTempFileName() + ".xml";
            if (esInvalido(cfd.getXML(temp, true), "Error al generar xml. " + cfd.lastError, false, true)) return 0;
            string cadena = main.proccess.createOriginalString(temp, xslt);
            // The private key is read from the range certificate's key path, and its password is
            // stored encrypted, so it is decrypted only for this call.
            string sello = main.proccess.getDigitalSeal(temp, xslt, stringValue(rango, "uf_LLavePrivada"), main.DecryptString(stringValue(rango, "uf_Clave")));
            // The temporary file is removed before the seal is checked, so it is deleted whether
            // or not sealing succeeded.
            DeleteFile(temp);
            if (esInvalido(sello, "Error al generar sello digital. " + main.proccess.lastError, false, true)) return 0;
            cfd.sello = sello;
            if (esInvalido(cfd.getXML(main.getCFDFileName(pkVenta) + ".xml", false), "Error al insertar sello en xml. " + cfd.lastError, false, true)) return 0;

            // The CFD row and its log line share one transaction: the log row needs the key the
            // CFD row receives on update, and a failure in either one rolls both back.
            OleDbTransaction trans = connection.BeginTransaction();
            cfdRow.transaction = trans;
            cfdRow.addNew();
            cfdRow.uf_IVenta = pkVenta;
            cfdRow.uf_Tipo = 2;
            cfdRow.field("uf_CFDFolio").value = Convert.ToInt64(rango.Rows[0]["Sys_PK"]);
            cfdRow.uf_CadenaOriginal = cadena;
            cfdRow.uf_SelloDigital = sello;
            cfdRow.uf_CanceladoSAT = 0;
            EDAS.eMSAccess.eTable bitacora = new EDAS.eMSAccess.eTable("ut_CFDBitacora");
            bitacora.connection = connection;
            bitacora.transaction = trans;
            bool ok = cfdRow.update();
            if (ok)
            {
                // La línea del informe mensual: RFC del receptor, serie, folio, año y número de
                // aprobación, fecha, total, IVA, estado (1 vigente) y efecto (I ingreso, E egreso).
                bitacora.addNew();
                bitacora.field("uf_CFD").value = cfdRow.sys_PK;
                bitacora.field("uf_Reportado").value = false;
                // Amounts are written with two decimals and a point, whatever the XML precision or
                // machine culture, so 1034 becomes 1034.00. The approval year and number are
                // joined with no separator between them.
                bitacora.field("uf_Datos").value = "|" + cfd.Receptor.rfc + "|" + cfd.serie + "|" + cfd.folio + "|" + cfd.anoAprobacion + cfd.noAprobacion + "|"
                    + cfd.fecha.ToString("dd/MM/yyyy HH:mm:ss") + "|" + cfd.total.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "|"
                    + cfd.Impuestos.totalImpuestosTrasladados.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "|1|" + (cfd.tipoDeComprobante == "egreso" ? "E" : "I") + "||||";
                ok = bitacora.update();
            }
            if (!ok)
            {
                trans.Rollback();
                main.showMsg("Error al guardar registro. " + cfdRow.lastError + bitacora.lastError, MessageBoxIcon.Warning);
                return 0;
            }
            trans.Commit();
            main.showMsg("Comprobante CFD generado correctamente", MessageBoxIcon.Information);
            return cfdRow.sys_PK;
        }

        /// <summary>
        /// Zero or negative amounts add nothing, so the XML has no withholding entry for a tax that
        /// was not withheld.
        /// </summary>
        private void retencion(geCFD.cCFDI cfd, string impuesto, double importe)
        {
            if (importe <= 0) return;
            geCFD.cRetencion r = new geCFD.cRetencion();
            r.impuesto = impuesto;
            r.importe = roundValue(importe);
            cfd.Impuestos.Retenciones.Add(r);
        }

        /// <summary>
        /// Copies a database address into the XML address; when there is no address, x keeps what
        /// it had. Place names pass through obtenerUbicacionCorrecta, which turns null names of
        /// unloaded places into empty text.
        /// </summary>
        private void domicilio(geCFD.cDomicilio x, Domicilio d, Ciudad ciudad, Estado estado, Pais pais)
        {
            if (d == null) return;
            x.calle = d.DirCalle;
            x.noExterior = d.DirNoExt;
            x.noInterior = d.DirNoInt;
            x.colonia = d.Colonia;
            x.referencia = d.Notas;
            x.municipio = obtenerUbicacionCorrecta(ciudad.Nombre);
            x.estado = obtenerUbicacionCorrecta(estado.Nombre);
            x.pais = obtenerUbicacionCorrecta(pais.Nombre);
            x.codigoPostal = d.CPostal;
        }
    }
}
