using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using EDOInvoice;

namespace CFDFunctions
{
    /// <summary>
    /// Funciones de comprobantes fiscales digitales de una empresa: su conexión, su configuración,
    /// los datos del emisor, el proceso de sellado, el proveedor de timbrado y el código CBB.
    /// </summary>
    public class cMain
    {
        public enum tipoComprobante
        {
            cCFD,
            cCFDI,
            cCFDI_CBB,
            Contpaq_2015
        }

        /// <summary>Clave con la que se cifran las contraseñas guardadas.</summary>
        private const string hiddenKey = "cfd.cMain.2012";

        public OleDbConnection connection;
        public string applicationName = "";
        /// <summary>Carpeta de recursos de la aplicación, que reemplaza a resourceMacro en las rutas guardadas.</summary>
        public string rootResourcePath = "";
        public string resourceMacro = "$AppResource$";
        /// <summary>Carpeta de la empresa, con las carpetas Factura, NCredito y Recibo de sus comprobantes.</summary>
        public string companyPath = "";
        public List<Configuracion> arrVars = new List<Configuracion>();
        public cInfoEmisor infoEmisor = new cInfoEmisor();
        public tipoComprobante tipoComprobanteAGenerar = tipoComprobante.cCFDI;
        public geCFD.cProccess proccess = new geCFD.cProccess();
        public psecfdi.edicom.cMain PAC_edicom = new psecfdi.edicom.cMain();
        public cCBB uiCBB = new cCBB();

        /// <summary>
        /// Prepara las funciones para la empresa: lee su configuración y los datos del emisor.
        /// </summary>
        public bool setObjects(OleDbConnection connection, string rootResourcePath, string companyPath)
        {
            this.connection = connection;
            this.rootResourcePath = rootResourcePath;
            this.companyPath = companyPath;
            try
            {
                arrVars.Clear();
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = "SELECT Sys_PK FROM Configuracion ORDER BY Nombre";
                DataTable dt = new DataTable();
                new OleDbDataAdapter(cmd).Fill(dt);
                foreach (DataRow row in dt.Rows)
                {
                    Configuracion c = new Configuracion();
                    c.connection = connection;
                    if (c.loadBySys_PK(Convert.ToInt64(row["Sys_PK"]))) arrVars.Add(c);
                }
                int tipo;
                if (int.TryParse(getVarStrValue(cVars.varTipoComprobante()), out tipo)) tipoComprobanteAGenerar = (tipoComprobante)tipo;
                if (!infoEmisor.load(connection))
                {
                    showMsg("Error al cargar la información del emisor. " + infoEmisor.lastError, MessageBoxIcon.Warning);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                showMsg("Error al cargar la configuración. " + e.Message, MessageBoxIcon.Warning);
                return false;
            }
        }

        public void showMsg(string msg, MessageBoxIcon icon)
        {
            MessageBox.Show(msg, applicationName, MessageBoxButtons.OK, icon);
        }

        public string getVarStrValue(string varName)
        {
            Configuracion c = arrVars.Find(v => v.Nombre == varName);
            return c == null ? "" : c.Valor;
        }

        public bool getVarBoolValue(string varName)
        {
            return getVarStrValue(varName) == "1";
        }

        public string DecryptString(string text)
        {
            return new HiddenKey.cHKey(hiddenKey).Decrypt(text);
        }

        public string EncrytString(string text)
        {
            return new HiddenKey.cHKey(hiddenKey).Encrypt(text);
        }

        public string getCFDFileName(long pkVenta)
        {
            return getCFDFileName(pkVenta, null);
        }

        /// <summary>
        /// Ruta sin extensión de los archivos del comprobante: la carpeta de su tipo de documento
        /// y su serie y folio, como "Factura\F000012".
        /// </summary>
        public string getCFDFileName(long pkVenta, OleDbTransaction trans)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandText = "SELECT Comprobante.Documento, BlockDocumentos.Serie, Comprobante.Folio FROM Comprobante INNER JOIN BlockDocumentos ON Comprobante.Block=BlockDocumentos.Sys_PK WHERE Comprobante.Sys_PK=?";
            cmd.Parameters.AddWithValue("?", pkVenta);
            using (OleDbDataReader rd = cmd.ExecuteReader())
            {
                if (!rd.Read()) return "";
                string[] carpetas = { "", "Factura", "NCredito", "Recibo" };
                int documento = Convert.ToInt32(rd["Documento"]);
                string carpeta = documento >= 1 && documento <= 3 ? carpetas[documento] : "";
                return Path.Combine(Path.Combine(companyPath, carpeta), rd["Serie"].ToString() + Convert.ToInt64(rd["Folio"]).ToString("000000"));
            }
        }

        /// <summary>El campo fieldName del primer registro de sql, o null.</summary>
        public object valorCampo(string sql, string fieldName)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            using (OleDbDataReader rd = cmd.ExecuteReader())
            {
                return rd.Read() ? rd[fieldName] : null;
            }
        }

        public string stringFieldValue(EDAS.eMSAccess.eTable entity, string fieldName)
        {
            object v = entity.field(fieldName).value;
            return v == null || v is DBNull ? "" : Convert.ToString(v);
        }

        public string codigoDivisa(long idDivisa)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandText = "SELECT Codigo FROM Divisa WHERE Sys_PK=?";
            cmd.Parameters.AddWithValue("?", idDivisa);
            object v = cmd.ExecuteScalar();
            return v == null || v is DBNull ? "" : v.ToString();
        }

        /// <summary>Un recibo de arrendamiento es un recibo con TipoRecibo 1.</summary>
        public bool esReciboArrendamiento(Comprobante comprobante)
        {
            return comprobante.Documento == (int)cVars.eTipoVenta.eRecibo && stringFieldValue(comprobante, "TipoRecibo") == "1";
        }

        public bool guardar_ack_cancelacion(string ack, long pkUtCFD, OleDbTransaction trans)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandText = "UPDATE ut_CFD SET uf_ackCancelacion_SAT=? WHERE Sys_PK=?";
            cmd.Parameters.AddWithValue("?", ack);
            cmd.Parameters.AddWithValue("?", pkUtCFD);
            return cmd.ExecuteNonQuery() > 0;
        }

        public bool MarcarCFDIsCancelado(string uuid, OleDbTransaction trans)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandText = "UPDATE ut_CFD SET uf_CanceladoSAT=1 WHERE uf_FolioSAT=?";
            cmd.Parameters.AddWithValue("?", uuid);
            return cmd.ExecuteNonQuery() > 0;
        }

        /// <summary>Copia el comprobante a la carpeta de copias, si la configuración indica una.</summary>
        public bool GuardarCopiaComprobante(string sourceFile, string fileName)
        {
            string carpeta = getVarStrValue(cVars.varAdicCopiaComprobante()).Trim();
            if (carpeta == "") return false;
            try
            {
                File.Copy(sourceFile, Path.Combine(carpeta, fileName), true);
                return true;
            }
            catch (Exception e)
            {
                showMsg("No se pudo guardar la copia del comprobante. " + e.Message, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
