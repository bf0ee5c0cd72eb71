/*
 * Models a comprobante fiscal digital, version 3.2 by default, or CFD 2.2 when version is below 3.
 * Callers fill the public fields and the nested issuer, receiver, concepts and taxes, then call
 * getXML. getXML clears cfdXmlDocument, rebuilds it in schema order, saves it to a file and
 * returns its text. loadByXMLFile reads back only the header data, the issuer's and receiver's rfc
 * and name, and the totals. Failures go to lastError instead of raising.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace geCFD
{
    /// <summary>Un domicilio del emisor o del receptor.</summary>
    public class cDomicilio
    {
        public string calle = "", noExterior = "", noInterior = "", colonia = "", localidad = "", referencia = "", municipio = "", estado = "", pais = "", codigoPostal = "";

        /// <summary>
        /// All fields are joined and trimmed, so an address of only blanks counts as empty and
        /// domicilio can skip it.
        /// </summary>
        internal bool vacio { get { return (calle + noExterior + noInterior + colonia + localidad + referencia + municipio + estado + pais + codigoPostal).Trim() == ""; } }
    }

    public class cRegimenFiscal
    {
        public string Regimen = "";
    }

    public class cEmisor
    {
        public string rfc = "", nombre = "";
        public cDomicilio DomicilioFiscal = new cDomicilio();
        public cDomicilio ExpedidoEn = new cDomicilio();
        public List<cRegimenFiscal> RegimenFiscal = new List<cRegimenFiscal>();
    }

    public class cReceptor
    {
        public string rfc = "", nombre = "";
        public cDomicilio Domicilio = new cDomicilio();
    }

    public class cCuentaPredial
    {
        public string numero = "";
    }

    public class cConcepto
    {
        /// <summary>
        /// Amounts are kept as doubles and rounded only when written, by numDecimalesFormatoMontos
        /// or numDecimalesFormatoVolumen.
        /// </summary>
        public double cantidad, valorUnitario, importe;
        public string unidad = "", noIdentificacion = "", descripcion = "";
        public cCuentaPredial CuentaPredial = new cCuentaPredial();
    }

    public class cTraslado
    {
        public string impuesto = "";
        public double tasa, importe;
    }

    public class cRetencion
    {
        public string impuesto = "";
        public double importe;
    }

    public class cImpuestos
    {
        public double totalImpuestosRetenidos, totalImpuestosTrasladados;
        public List<cRetencion> Retenciones = new List<cRetencion>();
        public List<cTraslado> Traslados = new List<cTraslado>();
    }

    /// <summary>
    /// Comprobante fiscal digital por internet, versión 3.2: se arma con sus datos y getXML lo
    /// escribe; loadByXMLFile lo lee de un archivo.
    /// </summary>
    public class cCFDI
    {
        /// <summary>
        /// Bound to the cfdi prefix both when writing version 3 elements and when reading.
        /// </summary>
        public const string ns = "http://www.sat.gob.mx/cfd/3";

        /// <summary>
        /// Below 3 the writer switches to CFD 2.2: another namespace, no prefix, and the approval
        /// attributes.
        /// </summary>
        public double version = 3.2;
        public string serie = "", sello = "", formaDePago = "", noCertificado = "", certificado = "", condicionesDePago = "", motivoDescuento = "";
        public long folio;
        /// <summary>Número y año de aprobación del rango de folios (CFD, versión 2.2).</summary>
        public long noAprobacion, anoAprobacion;
        public DateTime fecha;
        public double subTotal, descuento, total;
        public string TipoCambio = "", Moneda = "", tipoDeComprobante = "", metodoDePago = "", LugarExpedicion = "", NumCtaPago = "";
        /// <summary>
        /// With 2, an amount of 1234.5 is written "1234.50".
        /// </summary>
        public int numDecimalesFormatoMontos = 2, numDecimalesFormatoVolumen = 2;
        public cEmisor Emisor = new cEmisor();
        public cReceptor Receptor = new cReceptor();
        public List<cConcepto> Conceptos = new List<cConcepto>();
        public cImpuestos Impuestos = new cImpuestos();
        /// <summary>
        /// Reused by every getXML call, which clears it first; loadByXMLFile replaces it with the
        /// document it read.
        /// </summary>
        public XmlDocument cfdXmlDocument = new XmlDocument();
        /// <summary>El elemento cfdi:Complemento, si lo hay.</summary>
        public XmlElement Complemento;
        public string lastError = "";

        /// <summary>
        /// Extra declarations are written as attributes on Comprobante in the order added. Extra
        /// schema locations follow the base namespace and schema pair.
        /// </summary>
        private List<string[]> xmlns = new List<string[]>();
        private List<string> schemaLocation = new List<string>();

        public void new_xmlns(string qualifiedName, string uri)
        {
            xmlns.Add(new string[] { qualifiedName, uri });
        }

        public void new_schemaLocation(string location)
        {
            schemaLocation.Add(location);
        }

        /// <summary>
        /// The invariant culture always gives a '.' decimal point and no group separator, whatever
        /// the machine's locale.
        /// </summary>
        private string monto(double v) { return v.ToString("F" + numDecimalesFormatoMontos, CultureInfo.InvariantCulture); }
        private string volumen(double v) { return v.ToString("F" + numDecimalesFormatoVolumen, CultureInfo.InvariantCulture); }

        private static void attr(XmlElement e, string name, string value, bool required)
        {
            // Values are trimmed. An optional attribute that is null or blank is left out; a
            // required one is written even when empty, with null becoming "". For example, serie "
            // " is omitted.
            if (required || !string.IsNullOrEmpty(value != null ? value.Trim() : null)) e.SetAttribute(name, value != null ? value.Trim() : "");
        }

        /// <summary>Un CFD (versión 2.2) va en el espacio de nombres cfd/2, sin prefijo.</summary>
        private bool cfd2 { get { return version < 3; } }

        private XmlElement element(XmlNode parent, string name)
        {
            // CFD 2 elements go unprefixed in the cfd/2 namespace; CFDI elements use the cfdi
            // prefix. The element is appended to parent before being returned.
            XmlElement e = cfd2 ? cfdXmlDocument.CreateElement(name, "http://www.sat.gob.mx/cfd/2") : cfdXmlDocument.CreateElement("cfdi", name, ns);
            parent.AppendChild(e);
            return e;
        }

        private void domicilio(XmlElement parent, string name, cDomicilio d, bool required)
        {
            // Every call here passes required false, so an empty address never appears.
            if (d.vacio && !required) return;
            XmlElement e = element(parent, name);
            // Only the fiscal address requires calle, municipio, estado and codigoPostal; pais is
            // required in every written address.
            attr(e, "calle", d.calle, name == "DomicilioFiscal");
            attr(e, "noExterior", d.noExterior, false);
            attr(e, "noInterior", d.noInterior, false);
            attr(e, "colonia", d.colonia, false);
            attr(e, "localidad", d.localidad, false);
            attr(e, "referencia", d.referencia, false);
            attr(e, "municipio", d.municipio, name == "DomicilioFiscal");
            attr(e, "estado", d.estado, name == "DomicilioFiscal");
            attr(e, "pais", d.pais, true);
            attr(e, "codigoPostal", d.codigoPostal, name == "DomicilioFiscal");
        }

        /// <summary>
        /// Escribe el comprobante en outFile (sin el atributo sello si sinSello) y devuelve su
        /// texto, o "" en caso de error.
        /// </summary>
        public string getXML(string outFile, bool sinSello)
        {
            try
            {
                XmlDocument doc = cfdXmlDocument;
                // Complemento is kept in a local before the document is cleared, so it can be
                // appended again at the end.
                XmlElement complemento = Complemento;
                doc.RemoveAll();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
                XmlElement c = element(doc, "Comprobante");
                // xsi is declared first so the namespaced schemaLocation below takes the xsi
                // prefix.
                c.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                foreach (string[] x in xmlns) c.SetAttribute(x[0], x[1]);
                List<string> locations = cfd2 ? new List<string> { "http://www.sat.gob.mx/cfd/2", "http://www.sat.gob.mx/sitio_internet/cfd/2/cfdv22.xsd" }
                    : new List<string> { ns, "http://www.sat.gob.mx/sitio_internet/cfd/3/cfdv32.xsd" };
                locations.AddRange(schemaLocation);
                // The locations are joined by single spaces: the base namespace and schema pair,
                // then any extras.
                c.SetAttribute("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", string.Join(" ", locations.ToArray()));
                // The "0.0" format writes 3.2 as "3.2" and 2.2 as "2.2".
                attr(c, "version", version.ToString("0.0", CultureInfo.InvariantCulture), true);
                attr(c, "serie", serie, false);
                attr(c, "folio", folio.ToString(), true);
                attr(c, "fecha", fecha.ToString("yyyy-MM-ddTHH:mm:ss"), true);
                // With sinSello the attribute is left out entirely rather than written empty.
                if (!sinSello) attr(c, "sello", sello, true);
                // The approval number and year are written only for CFD 2.2.
                if (cfd2) attr(c, "noAprobacion", noAprobacion.ToString(), true);
                if (cfd2) attr(c, "anoAprobacion", anoAprobacion.ToString(), true);
                attr(c, "formaDePago", formaDePago, true);
                attr(c, "noCertificado", noCertificado, true);
                attr(c, "certificado", certificado, true);
                attr(c, "condicionesDePago", condicionesDePago, false);
                attr(c, "subTotal", monto(subTotal), true);
                // A discount of exactly 0 writes no attribute.
                if (descuento != 0) attr(c, "descuento", monto(descuento), true);
                attr(c, "motivoDescuento", motivoDescuento, false);
                attr(c, "TipoCambio", TipoCambio, false);
                attr(c, "Moneda", Moneda, false);
                attr(c, "total", monto(total), true);
                attr(c, "tipoDeComprobante", tipoDeComprobante, true);
                attr(c, "metodoDePago", metodoDePago, true);
                attr(c, "LugarExpedicion", LugarExpedicion, true);
                attr(c, "NumCtaPago", NumCtaPago, false);

                XmlElement emisor = element(c, "Emisor");
                attr(emisor, "rfc", Emisor.rfc, true);
                attr(emisor, "nombre", Emisor.nombre, false);
                domicilio(emisor, "DomicilioFiscal", Emisor.DomicilioFiscal, false);
                domicilio(emisor, "ExpedidoEn", Emisor.ExpedidoEn, false);
                // One RegimenFiscal element per list entry, each with its Regimen.
                foreach (cRegimenFiscal r in Emisor.RegimenFiscal) attr(element(emisor, "RegimenFiscal"), "Regimen", r.Regimen, true);

                XmlElement receptor = element(c, "Receptor");
                attr(receptor, "rfc", Receptor.rfc, true);
                attr(receptor, "nombre", Receptor.nombre, false);
                domicilio(receptor, "Domicilio", Receptor.Domicilio, false);

                XmlElement conceptos = element(c, "Conceptos");
                foreach (cConcepto k in Conceptos)
                {
                    XmlElement e = element(conceptos, "Concepto");
                    // Quantities use the volume decimals; unit values and amounts use the amount
                    // decimals.
                    attr(e, "cantidad", volumen(k.cantidad), true);
                    attr(e, "unidad", k.unidad, true);
                    attr(e, "noIdentificacion", k.noIdentificacion, false);
                    attr(e, "descripcion", k.descripcion, true);
                    attr(e, "valorUnitario", monto(k.valorUnitario), true);
                    attr(e, "importe", monto(k.importe), true);
                    // CuentaPredial is written only when its number is not blank.
                    if (k.CuentaPredial.numero.Trim() != "") attr(element(e, "CuentaPredial"), "numero", k.CuentaPredial.numero, true);
                }

                // The Impuestos element is always written. Each total appears only when its list
                // has entries, so with no taxes the element is empty.
                XmlElement impuestos = element(c, "Impuestos");
                if (Impuestos.Retenciones.Count > 0) attr(impuestos, "totalImpuestosRetenidos", monto(Impuestos.totalImpuestosRetenidos), true);
                if (Impuestos.Traslados.Count > 0) attr(impuestos, "totalImpuestosTrasladados", monto(Impuestos.totalImpuestosTrasladados), true);
                if (Impuestos.Retenciones.Count > 0)
                {
                    XmlElement retenciones = element(impuestos, "Retenciones");
                    foreach (cRetencion r in Impuestos.Retenciones)
                    {
                        XmlElement e = element(retenciones, "Retencion");
                        attr(e, "impuesto", r.impuesto, true);
                        attr(e, "importe", monto(r.importe), true);
                    }
                }
                if (Impuestos.Traslados.Count > 0)
                {
                    XmlElement traslados = element(impuestos, "Traslados");
                    foreach (cTraslado t in Impuestos.Traslados)
                    {
                        XmlElement e = element(traslados, "Traslado");
                        attr(e, "impuesto", t.impuesto, true);
                        // The rate always has two decimals whatever the settings: 16 is written
                        // "16.00".
                        attr(e, "tasa", t.tasa.ToString("0.00", CultureInfo.InvariantCulture), true);
                        attr(e, "importe", monto(t.importe), true);
                    }
                }
                // The complement goes last, after Impuestos.
                if (complemento != null) c.AppendChild(complemento);
                // A failed save falls to the catch, so the caller gets "" and the message in
                // lastError.
                doc.Save(outFile);
                return doc.OuterXml;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return "";
            }
        }

        /// <summary>Lee un comprobante: sus datos generales, emisor, receptor y total.</summary>
        public bool loadByXMLFile(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNamespaceManager m = new XmlNamespaceManager(doc.NameTable);
                m.AddNamespace("cfdi", ns);
                // Only the cfdi namespace is looked up, so a CFD 2 file fails with the "not a
                // comprobante" message.
                XmlElement c = (XmlElement)doc.SelectSingleNode("/cfdi:Comprobante", m);
                if (c == null) throw new Exception("El archivo no es un comprobante fiscal digital.");
                serie = c.GetAttribute("serie");
                // On a failed parse TryParse sets the field to its default: folio 0, fecha
                // DateTime.MinValue, totals 0.
                long.TryParse(c.GetAttribute("folio"), out folio);
                DateTime.TryParse(c.GetAttribute("fecha"), CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha);
                sello = c.GetAttribute("sello");
                noCertificado = c.GetAttribute("noCertificado");
                certificado = c.GetAttribute("certificado");
                formaDePago = c.GetAttribute("formaDePago");
                tipoDeComprobante = c.GetAttribute("tipoDeComprobante");
                double.TryParse(c.GetAttribute("subTotal"), NumberStyles.Float, CultureInfo.InvariantCulture, out subTotal);
                double.TryParse(c.GetAttribute("total"), NumberStyles.Float, CultureInfo.InvariantCulture, out total);
                XmlElement emisor = (XmlElement)c.SelectSingleNode("cfdi:Emisor", m);
                XmlElement receptor = (XmlElement)c.SelectSingleNode("cfdi:Receptor", m);
                // A missing Emisor or Receptor leaves that object's earlier values in place.
                if (emisor != null) { Emisor.rfc = emisor.GetAttribute("rfc"); Emisor.nombre = emisor.GetAttribute("nombre"); }
                if (receptor != null) { Receptor.rfc = receptor.GetAttribute("rfc"); Receptor.nombre = receptor.GetAttribute("nombre"); }
                // Concepts, taxes and Complemento are not read, so those fields keep whatever they
                // held before.
                cfdXmlDocument = doc;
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
