/*
 * Holds one company's invoicing context and the helpers built on it. setObjects must run first: it
 * stores the OleDb connection and company folder, loads each readable Configuracion row into
 * arrVars and loads the emitter data. The query, settings, path and delete helpers all read those
 * fields. Settings are looked up by the cVars names and kept as strings, with "1" meaning true.
 * The edit and report methods open modal dialogs that receive this instance as cM and call back
 * into its connection, messages and progress window, which InitAutoPB, SetProgress and
 * FinishAutoPB drive in that order.
 */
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
        /// <summary>
        /// Kind of voucher to generate; the members take the values 0 to 3 in declared order.
        /// </summary>
        public enum tipoComprobante
        {
            cCFD,
            cCFDI,
            cCFDI_CBB,
            Contpaq_2015
        }

        /// <summary>Clave con la que se cifran las contraseñas guardadas.</summary>
        private const string hiddenKey = "cfd.cMain.2012";

        /// <summary>
        /// Shared by the queries here; OleDb refuses a command whose Transaction is unset while the
        /// connection has one open, which is why methods used during a transaction take trans.
        /// </summary>
        public OleDbConnection connection;
        /// <summary>
        /// Caption of the message boxes shown through showMsg and of the confirmation questions.
        /// </summary>
        public string applicationName = "";
        /// <summary>Carpeta de recursos de la aplicación, que reemplaza a resourceMacro en las rutas guardadas.</summary>
        public string rootResourcePath = "";
        public string resourceMacro = "$AppResource$";
        /// <summary>Carpeta de la empresa, con las carpetas Factura, NCredito y Recibo de sus comprobantes.</summary>
        public string companyPath = "";
        /// <summary>
        /// Filled by setObjects and searched by Nombre; with duplicate names the first entry wins.
        /// </summary>
        public List<Configuracion> arrVars = new List<Configuracion>();
        public cInfoEmisor infoEmisor = new cInfoEmisor();
        /// <summary>
        /// New instances generate CFDI unless a caller changes this.
        /// </summary>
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
                // Cleared first so that calling setObjects again reloads the list instead of
                // appending duplicates.
                arrVars.Clear();
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = "SELECT Sys_PK FROM Configuracion ORDER BY Nombre";
                DataTable dt = new DataTable();
                new OleDbDataAdapter(cmd).Fill(dt);
                foreach (DataRow row in dt.Rows)
                {
                    Configuracion c = new Configuracion();
                    c.connection = connection;
                    // A row whose record fails to load is skipped without a message, so that
                    // variable then reads as empty.
                    if (c.loadBySys_PK(Convert.ToInt64(row["Sys_PK"]))) arrVars.Add(c);
                }
                // The settings stay loaded even when this fails and false is returned.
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
            // An unknown name reads as "", which getVarBoolValue treats as false.
            return c == null ? "" : c.Valor;
        }

        public bool getVarBoolValue(string varName)
        {
            // Only the exact string "1" is true; "0", "", "true" and unknown names all give false.
            return getVarStrValue(varName) == "1";
        }

        /// <summary>Guarda el valor de la variable de configuración; si falla, lo avisa.</summary>
        public bool setVarValue(string varName, string value)
        {
            Configuracion c = arrVars.Find(v => v.Nombre == varName);
            // An unknown name fails without any message.
            if (c == null) return false;
            c.Valor = value;
            if (c.update()) return true;
            showMsg("Error al guardar. " + c.lastError, MessageBoxIcon.Exclamation);
            return false;
        }

        public string DecryptString(string text)
        {
            // Uses the same key constant as EncrytString.
            return new HiddenKey.cHKey(hiddenKey).Decrypt(text);
        }

        public string EncrytString(string text)
        {
            return new HiddenKey.cHKey(hiddenKey).Encrypt(text);
        }

        public string getCFDFileName(long pkVenta)
        {
            // Runs the lookup outside any transaction.
            return getCFDFileName(pkVenta, null);
        }

        /// <summary>
        /// Ruta sin extensión de los archivos del comprobante: la carpeta de su tipo de documento
        /// y su serie y folio, como "Factura\F000012".
        /// </summary>
        public string getCFDFileName(long pkVenta, OleDbTransaction trans)
        {
            OleDbCommand cmd = connection.CreateCommand();
            // A null trans runs the query outside any transaction.
            cmd.Transaction = trans;
            cmd.CommandText = "SELECT Comprobante.Documento, BlockDocumentos.Serie, Comprobante.Folio FROM Comprobante INNER JOIN BlockDocumentos ON Comprobante.Block=BlockDocumentos.Sys_PK WHERE Comprobante.Sys_PK=?";
            cmd.Parameters.AddWithValue("?", pkVenta);
            using (OleDbDataReader rd = cmd.ExecuteReader())
            {
                // No voucher with that key gives "" rather than a path.
                if (!rd.Read()) return "";
                string[] carpetas = { "", "Factura", "NCredito", "Recibo" };
                int documento = Convert.ToInt32(rd["Documento"]);
                // Documento 2 with Serie NC and Folio 45 gives companyPath\NCredito\NC000045; a
                // Documento outside 1 to 3 leaves the folder empty, so the path sits directly in
                // companyPath.
                string carpeta = documento >= 1 && documento <= 3 ? carpetas[documento] : "";
                return Path.Combine(Path.Combine(companyPath, carpeta), rd["Serie"].ToString() + Convert.ToInt64(rd["Folio"]).ToString("000000"));
            }
        }

        /// <summary>El campo fieldName del primer registro de sql, cuyos ? toman values en orden, o null.</summary>
        public object valorCampo(string sql, string fieldName, params object[] values)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            // OleDb binds ? markers by position, so values must follow their order in sql.
            foreach (object v in values) cmd.Parameters.AddWithValue("?", v);
            using (OleDbDataReader rd = cmd.ExecuteReader())
            {
                // Returns the raw value, which can be DBNull when the field is empty; no row gives
                // null.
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
            // Gives "" when the currency is missing or its code is null.
            return v == null || v is DBNull ? "" : v.ToString();
        }

        /// <summary>Un recibo de arrendamiento es un recibo con TipoRecibo 1.</summary>
        public bool esReciboArrendamiento(Comprobante comprobante)
        {
            // Compares the text of TipoRecibo, so a stored number 1 also matches through
            // Convert.ToString.
            return comprobante.Documento == (int)cVars.eTipoVenta.eRecibo && stringFieldValue(comprobante, "TipoRecibo") == "1";
        }

        public bool guardar_ack_cancelacion(string ack, long pkUtCFD, OleDbTransaction trans)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandText = "UPDATE ut_CFD SET uf_ackCancelacion_SAT=? WHERE Sys_PK=?";
            cmd.Parameters.AddWithValue("?", ack);
            cmd.Parameters.AddWithValue("?", pkUtCFD);
            // True only if some ut_CFD row had that key.
            return cmd.ExecuteNonQuery() > 0;
        }

        public bool MarcarCFDIsCancelado(string uuid, OleDbTransaction trans)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.Transaction = trans;
            // Marks every row with that UUID; true when at least one matched.
            cmd.CommandText = "UPDATE ut_CFD SET uf_CanceladoSAT=1 WHERE uf_FolioSAT=?";
            cmd.Parameters.AddWithValue("?", uuid);
            return cmd.ExecuteNonQuery() > 0;
        }

        /// <summary>Copia el comprobante a la carpeta de copias, si la configuración indica una.</summary>
        public bool GuardarCopiaComprobante(string sourceFile, string fileName)
        {
            string carpeta = getVarStrValue(cVars.varAdicCopiaComprobante()).Trim();
            // An empty or blank setting means no copy is wanted and gives false with no message.
            if (carpeta == "") return false;
            try
            {
                // A file of the same name already in that folder is overwritten.
                File.Copy(sourceFile, Path.Combine(carpeta, fileName), true);
                return true;
            }
            catch (Exception e)
            {
                showMsg("No se pudo guardar la copia del comprobante. " + e.Message, MessageBoxIcon.Warning);
                return false;
            }
        }
    
        private long editar(dlgEdicion dlg, bool ok)
        {
            // When loading failed no dialog is shown and 0 comes back.
            if (!ok) return 0;
            dlg.ShowDialog();
            // Read before Dispose; the dialog's buttons hide it instead of closing, and buttonOK
            // turns true only after its save succeeds.
            bool buttonOK = dlg.buttonOK;
            dlg.Dispose();
            return buttonOK ? 1 : 0;
        }

        /// <summary>Registra un certificado de sello digital; devuelve su clave, o 0.</summary>
        public long agregarCertificado()
        {
            dlgCertificado dlg = new dlgCertificado();
            dlg.cM = this;
            dlg.addNew();
            // The key is read only after acceptance, when the dialog has saved the new record.
            return editar(dlg, true) == 1 ? dlg.certificado.sys_PK : 0;
        }

        public bool modificarCertificado(long pkCFDInfo)
        {
            dlgCertificado dlg = new dlgCertificado();
            dlg.cM = this;
            // load runs first, so a certificate that cannot be loaded returns false without
            // showing the dialog.
            return editar(dlg, dlg.load(pkCFDInfo)) == 1;
        }

        /// <summary>
        /// Elimina un certificado que no usan blocks, rangos de folios ni comprobantes sellados.
        /// </summary>
        public bool eliminarCertificado(long pkCFDInfo)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandText = "SELECT (SELECT COUNT(*) FROM BlockDocumentos WHERE uf_CFDI_Info=?) + (SELECT COUNT(*) FROM ut_CFDFolio WHERE uf_CFDInfo=?) + (SELECT COUNT(*) FROM ut_CFD WHERE uf_CFDI_Info=?)";
            // The three subqueries hold three ? markers, so the same key is bound three times.
            for (int i = 0; i < 3; i++) cmd.Parameters.AddWithValue("?", pkCFDInfo);
            // Sum of the three counts, so any use blocks the delete: 2 blocks, 0 ranges and 5
            // vouchers give 7.
            if (Convert.ToInt64(cmd.ExecuteScalar()) > 0)
            {
                showMsg("No se puede eliminar el certificado porque está relacionado con blocks, rangos de folios o comprobantes.", MessageBoxIcon.Exclamation);
                return false;
            }
            return eliminar("ut_CFDInfo", pkCFDInfo);
        }

        private bool eliminar(string table, long pk)
        {
            // Answering No returns false with no error message.
            if (MessageBox.Show("¿Está seguro que desea eliminar el elemento seleccionado?", applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return false;
            EDAS.eMSAccess.eTable t = new EDAS.eMSAccess.eTable(table);
            t.connection = connection;
            // Both load and delete must succeed; either failure reports lastError.
            if (t.loadBySys_PK(pk) && t.delete()) return true;
            showMsg("Error al eliminar. " + t.lastError, MessageBoxIcon.Exclamation);
            return false;
        }

        /// <summary>Registra un rango de folios de CFD; devuelve su clave, o 0.</summary>
        public long agregarRangoFolios()
        {
            dlgRangoFolios dlg = new dlgRangoFolios();
            dlg.cM = this;
            dlg.addNew();
            return editar(dlg, true) == 1 ? dlg.rango.sys_PK : 0;
        }

        public bool modificarRangoFolios(long pkCFDFolio)
        {
            dlgRangoFolios dlg = new dlgRangoFolios();
            dlg.cM = this;
            return editar(dlg, dlg.load(pkCFDFolio)) == 1;
        }

        /// <summary>Elimina un rango de folios que ningún comprobante sellado usa.</summary>
        public bool eliminarRangoFolios(long pkCFDFolio)
        {
            // Convert.ToInt64 of a null result gives 0, so a query returning no row counts as
            // unused.
            if (Convert.ToInt64(valorCampo("SELECT COUNT(*) AS n FROM ut_CFD WHERE uf_CFDFolio=?", "n", pkCFDFolio)) > 0)
            {
                showMsg("No se puede eliminar el rango de folios porque hay comprobantes sellados con él.", MessageBoxIcon.Exclamation);
                return false;
            }
            return eliminar("ut_CFDFolio", pkCFDFolio);
        }

        /// <summary>
        /// Null whenever no progress window is open; SetProgress and FinishAutoPB check it, so they
        /// do nothing before InitAutoPB.
        /// </summary>
        private Form pbForm;
        private ProgressBar pb;
        private Label pbLabel;

        /// <summary>Muestra la ventana de avance de un proceso.</summary>
        public void InitAutoPB(string caption)
        {
            pbForm = new Form();
            pbForm.Text = caption;
            pbForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            pbForm.StartPosition = FormStartPosition.CenterScreen;
            pbForm.ClientSize = new System.Drawing.Size(340, 70);
            pbLabel = new Label();
            pbLabel.Location = new System.Drawing.Point(10, 10);
            pbLabel.Size = new System.Drawing.Size(320, 18);
            pb = new ProgressBar();
            pb.Location = new System.Drawing.Point(10, 36);
            pb.Size = new System.Drawing.Size(320, 18);
            pbForm.Controls.Add(pbLabel);
            pbForm.Controls.Add(pb);
            pbForm.Show();
            // Lets the window paint before the caller's blocking work starts.
            Application.DoEvents();
        }

        public void SetProgress(string text)
        {
            if (pbForm == null) return;
            pbLabel.Text = text;
            // Each step adds 20 up to Maximum, which is 100 by default, so the bar fills after
            // five steps and then stays full.
            pb.Value = Math.Min(pb.Maximum, pb.Value + 20);
            Application.DoEvents();
        }

        public void FinishAutoPB(bool ok)
        {
            if (pbForm == null) return;
            pbForm.Close();
            pbForm.Dispose();
            // Cleared so that a later SetProgress is ignored.
            pbForm = null;
        }

        /// <summary>
        /// Elimina el informe mensual del mes y año, y deja sin reportar los registros de la
        /// bitácora de ese mes.
        /// </summary>
        public bool EliminarInformeMensual(int mes, int anio, OleDbTransaction trans, bool preguntar)
        {
            try
            {
                // dlgInforme passes false here, since it has already asked whether to overwrite.
                if (preguntar && MessageBox.Show("¿Desea eliminar el informe mensual seleccionado?", applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return false;
                OleDbCommand cmd = connection.CreateCommand();
                cmd.Transaction = trans;
                cmd.CommandText = "DELETE FROM ut_CFDInforme WHERE uf_Mes=? AND uf_Anio=?";
                cmd.Parameters.AddWithValue("?", mes);
                cmd.Parameters.AddWithValue("?", anio);
                // Deletes every record of that month and year, not just one.
                cmd.ExecuteNonQuery();
                // The DELETE's parameters stay bound and in order give mes to Month and anio to
                // Year, matching these markers. Resetting uf_Reportado lets the next report
                // include those entries again.
                cmd.CommandText = "UPDATE ut_CFDBitacora SET uf_Reportado=0 WHERE uf_CFD IN (SELECT ut_CFD.Sys_PK FROM ut_CFD INNER JOIN Comprobante ON ut_CFD.uf_IVenta=Comprobante.Sys_PK WHERE Month(Comprobante.FechaHora)=? AND Year(Comprobante.FechaHora)=?)";
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                // Exceptions do not roll back trans here; the caller owns it, and dlgInforme rolls
                // back when false comes back.
                showMsg("Error al eliminar el informe mensual. " + e.Message, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>Abre el informe mensual del mes y año (0 para elegirlos); bloquear los fija.</summary>
        public void GenerarInformeMensual(int mes, int anio, bool bloquear)
        {
            dlgInforme dlg = new dlgInforme();
            dlg.cM = this;
            // A month or year below 1 selects the current date; a month above 12 throws.
            dlg.load(mes, anio, bloquear);
            dlg.ShowDialog();
            dlg.Dispose();
        }

        /// <summary>Muestra los informes mensuales guardados; puedeEliminar y puedeExportar habilitan esos botones.</summary>
        public void VerInformesMensuales(bool puedeEliminar, bool puedeExportar)
        {
            frmInformesMensuales frm = new frmInformesMensuales();
            frm.cM = this;
            frm.setOptions(puedeEliminar, puedeExportar);
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>Copia los XML generados de la empresa a la carpeta que el usuario elija.</summary>
        public int exportarCFD()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "Carpeta a la que se copian los comprobantes (XML).";
            // Cancelling returns 0 with no message.
            if (dlg.ShowDialog() != DialogResult.OK) return 0;
            int n = 0;
            try
            {
                foreach (string carpeta in new string[] { "Factura", "NCredito", "Recibo" })
                {
                    string origen = Path.Combine(companyPath, carpeta);
                    // Missing folders are skipped.
                    if (!Directory.Exists(origen)) continue;
                    foreach (string archivo in Directory.GetFiles(origen, "*.xml"))
                    {
                        // Every file lands in one folder and overwrites by name, so same-named
                        // files from different folders leave only the last one, while n counts
                        // each copy.
                        File.Copy(archivo, Path.Combine(dlg.SelectedPath, Path.GetFileName(archivo)), true);
                        n++;
                    }
                }
                showMsg("Se exportaron " + n + " archivos.", MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                showMsg("Error al exportar los comprobantes. " + e.Message, MessageBoxIcon.Warning);
            }
            // After an error n still holds the copies made before it.
            return n;
        }
    }
}
