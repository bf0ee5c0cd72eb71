/*
 * Runs the main window's record actions: adding, editing, deleting, sealing, stamping and mailing
 * customers, products, templates and fiscal documents. add and edit open the dialog for the
 * current module and hand all documents to editDocument. afterEdit, showLVW_Invoice and
 * showLVW_Template redraw the list after a save. delete first checks references through count,
 * then either marks a sealed document cancelled or removes rows in one transaction through
 * execute. Every query runs on the shared connection with positional "?" parameters, so values
 * must be bound in the order their placeholders appear.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace geAppCFD
{
    public partial class frmMain
    {
        /// <summary>A new record of the module; variant chooses the kind of document.</summary>
        private bool add(int variant, enumModule module)
        {
            // Facturas, NotaCredito and Recibos share editDocument with key 0, which opens a new
            // document. Any module not listed returns false.
            switch (module)
            {
                case enumModule.Clientes:
                    dlgCliente c = new dlgCliente();
                    c.cM = CFDFunct;
                    // addNew prepares a blank customer, and afterEdit then shows it and reports
                    // whether the user saved.
                    c.addNew();
                    return afterEdit(c, c.cliente.sys_PK);
                case enumModule.Productos:
                    dlgProducto p = new dlgProducto();
                    p.cM = CFDFunct;
                    // A new product is seeded with the default unit and default IVA, both read as
                    // text from the settings.
                    p.addNew(CFDFunct.getVarStrValue(cAppVars.varUnidadPredFacturaNCredito()), CFDFunct.getVarStrValue(cAppVars.varDefaultIVA()));
                    return afterEdit(p, p.producto.sys_PK);
                case enumModule.Plantillas:
                    EDOInvoice.Plantilla t = new EDOInvoice.Plantilla();
                    t.connection = connection;
                    t.addNew();
                    // The name ends in a 14-digit yyyyMMddHHmmss stamp, so each new template gets
                    // a name that differs to the second, and its .tdf file under macroTemplatePath
                    // is named after it.
                    t.Nombre = "Plantilla " + DateTime.Now.ToString("yyyyMMddHHmmss");
                    t.Archivo = Plantillas.macroTemplatePath + "\\" + t.Nombre + ".tdf";
                    // The template row is saved before the designer opens, so that it has a sys_PK
                    // to load by. On failure lastError is shown and nothing else runs.
                    if (!t.update())
                    {
                        msg("Error al guardar. " + t.lastError, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    Plantillas.editInfoTemplate(t.Nombre);
                    showLVW_Template();
                    // The result of add is the result of edit, which is true once the new template
                    // loads into the designer.
                    return edit(t.sys_PK, enumModule.Plantillas);
                case enumModule.Facturas:
                case enumModule.NotaCredito:
                case enumModule.Recibos:
                    return editDocument(variant, 0, module);
            }
            return false;
        }

        /// <summary>
        /// The document editor on the document sysPK, or on a new one of the module's kind
        /// (variant 1: with withholdings, or a rent receipt). Withholdings use the legal rates
        /// when the options apply them.
        /// </summary>
        private bool editDocument(int variant, long sysPK, enumModule module)
        {
            UIInvoice.dlgComprobante dlg = new UIInvoice.dlgComprobante();
            dlg.cM = Catalogos;
            // Each withholding rate is switched on by a boolean option and becomes 0 when that
            // option is off.
            dlg.tasaRetencionIVA = CFDFunct.getVarBoolValue(cAppVars.varRetencionIVA()) ? 10.6667 : 0;
            dlg.tasaRetencionISR = CFDFunct.getVarBoolValue(cAppVars.varRetencionISR()) ? 10 : 0;
            if (sysPK > 0)
            {
                // If an existing document fails to load, the method returns false without ever
                // showing the dialog.
                if (!dlg.load(sysPK)) return false;
            }
            else dlg.addNew(module == enumModule.Facturas ? 1 : module == enumModule.NotaCredito ? 2 : 3, variant);
            dlg.ShowDialog();
            // buttonOK is read before Dispose, and the list is refreshed on the document's key
            // only when the user saved.
            bool ok = dlg.buttonOK;
            dlg.Dispose();
            if (ok) showLVW_Invoice(dlg.comprobante.sys_PK);
            return ok;
        }

        /// <summary>After an editor closes: the list is rebuilt when it saved.</summary>
        private bool afterEdit(CFDFunctions.dlgEdicion dlg, long sysPK)
        {
            dlg.ShowDialog();
            bool ok = dlg.buttonOK;
            dlg.Dispose();
            if (ok) update();
            return ok;
        }

        private bool edit()
        {
            // Edits the key of the selected row in whichever module is current.
            return edit(selectedRecordKey(true), currModule);
        }

        private bool edit(long sysPK, enumModule module)
        {
            // A key below 1 means no row is selected.
            if (sysPK < 1) return false;
            switch (module)
            {
                case enumModule.Clientes:
                    dlgCliente c = new dlgCliente();
                    c.cM = CFDFunct;
                    // The && stops at a failed load, so the dialog only opens on a record that
                    // actually loaded.
                    return c.load(sysPK) && afterEdit(c, sysPK);
                case enumModule.Productos:
                    dlgProducto p = new dlgProducto();
                    p.cM = CFDFunct;
                    return p.load(sysPK) && afterEdit(p, sysPK);
                case enumModule.Plantillas:
                    // The designer gets the Plantillas manager, the connection and a template
                    // loaded by key. After it closes the list is always rebuilt and true is
                    // returned, whether or not anything was saved.
                    dsgnTemplateTXTC.dlgTemplate d = new dsgnTemplateTXTC.dlgTemplate();
                    d.cM = Plantillas;
                    d.connection = connection;
                    d.template = new EDOInvoice.Plantilla();
                    d.template.connection = connection;
                    if (!d.template.loadBySys_PK(sysPK)) return false;
                    d.ShowDialog();
                    d.Dispose();
                    showLVW_Template();
                    return true;
                case enumModule.Facturas:
                case enumModule.NotaCredito:
                case enumModule.Recibos:
                    return editDocument(0, sysPK, module);
            }
            return false;
        }

        private bool delete()
        {
            return delete(selectedRecordKey(true), currModule);
        }

        /// <summary>
        /// Runs a scalar query that binds pk to its single "?" and converts the result with
        /// Convert.ToInt64. The SQL must contain exactly one placeholder.
        /// </summary>
        private long count(string sql, long pk)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("?", pk);
            return Convert.ToInt64(cmd.ExecuteScalar());
        }

        /// <summary>
        /// Binds values in argument order, one per "?". trans may be null, as it is for the
        /// cancellation update, in which case the command runs outside any transaction.
        /// </summary>
        private void execute(OleDbTransaction trans, string sql, params object[] values)
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandText = sql;
            foreach (object v in values) cmd.Parameters.AddWithValue("?", v);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes a customer, product or template that nothing uses. A document without CFD
        /// goes with its lines and local taxes; a sealed one is cancelled (and, when stamped,
        /// cancelled at the provider).
        /// </summary>
        private bool delete(long sysPK, enumModule module)
        {
            if (sysPK < 1) return false;
            bool documento = module == enumModule.Facturas || module == enumModule.NotaCredito || module == enumModule.Recibos;
            // A customer that has documents, or a product used in document lines, is refused with
            // a message before any prompt is shown.
            if (module == enumModule.Clientes && count("SELECT COUNT(*) FROM Comprobante WHERE Cliente=?", sysPK) > 0)
            {
                msg("No se puede eliminar el cliente porque tiene comprobantes relacionados.", MessageBoxIcon.Exclamation);
                return false;
            }
            if (module == enumModule.Productos && count("SELECT COUNT(*) FROM DComprobante WHERE IProducto=?", sysPK) > 0)
            {
                msg("No se puede eliminar el concepto porque está en comprobantes.", MessageBoxIcon.Exclamation);
                return false;
            }
            // A document counts as sealed when ut_CFD has a row for it. Customers, products and
            // templates are never sealed.
            bool sellado = documento && count("SELECT COUNT(*) FROM ut_CFD WHERE uf_IVenta=?", sysPK) > 0;
            // Status 99 is the value the cancel path below writes, so finding it means the
            // document was already cancelled.
            if (sellado && count("SELECT COUNT(*) FROM Comprobante WHERE Status=99 AND Sys_PK=?", sysPK) > 0)
            {
                msg("El comprobante ya está cancelado.", MessageBoxIcon.Exclamation);
                return false;
            }
            // The prompt wording depends on whether the document will be cancelled or deleted.
            // Answering No changes nothing.
            if (MessageBox.Show(sellado ? "El comprobante tiene CFD y será cancelado. ¿Desea continuar?" : "¿Está seguro que desea eliminar el elemento seleccionado?",
                applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return false;
            if (sellado)
            {
                // The document counts as stamped when uf_FolioSAT is neither null nor empty.
                // Cancellation at the provider must succeed first, because a false result returns
                // before the local status is touched.
                if (count("SELECT COUNT(*) FROM ut_CFD WHERE uf_IVenta=? AND iif(isnull(uf_FolioSAT),'',uf_FolioSAT)<>''", sysPK) > 0)
                {
                    CFDFunctions.cGenCFDI gen = new CFDFunctions.cGenCFDI();
                    gen.setObjects(new CFDFunctions.cGenCFD(CFDFunct));
                    if (!gen.cancelarCFDI(sysPK)) return false;
                }
                // A sealed document keeps all its rows and only receives Status 99 and the
                // cancellation date.
                execute(null, "UPDATE Comprobante SET Status=99, FechaCancelacion=? WHERE Sys_PK=?", DateTime.Now, sysPK);
                update();
                return true;
            }
            // All deletes share one transaction, so either every row goes or, on any exception,
            // the rollback keeps them all and the error is shown.
            OleDbTransaction trans = connection.BeginTransaction();
            try
            {
                switch (module)
                {
                    case enumModule.Clientes:
                        // The address key is read before the customer row is deleted, because
                        // afterwards the lookup would find nothing. The address is removed only
                        // when that key is not null.
                        object domicilio = CFDFunct.valorCampo("SELECT Domicilio1 FROM Cliente WHERE Sys_PK=?", "Domicilio1", sysPK);
                        execute(trans, "DELETE FROM Cliente WHERE Sys_PK=?", sysPK);
                        if (domicilio != null && !Convert.IsDBNull(domicilio)) execute(trans, "DELETE FROM Domicilio WHERE Sys_PK=?", domicilio);
                        break;
                    case enumModule.Productos:
                        execute(trans, "DELETE FROM Producto WHERE Sys_PK=?", sysPK);
                        break;
                    case enumModule.Plantillas:
                        execute(trans, "DELETE FROM DPlantilla WHERE IPlantilla=?", sysPK);
                        execute(trans, "DELETE FROM Plantilla WHERE Sys_PK=?", sysPK);
                        break;
                    default:
                        // Child rows, meaning the document lines and local taxes, are deleted
                        // before the document header.
                        execute(trans, "DELETE FROM DComprobante WHERE FKComprobante=?", sysPK);
                        execute(trans, "DELETE FROM OtrosImpuestosLocales WHERE FK_Comprobante=?", sysPK);
                        execute(trans, "DELETE FROM Comprobante WHERE Sys_PK=?", sysPK);
                        break;
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                msg("Error al eliminar. " + e.Message, MessageBoxIcon.Exclamation);
                return false;
            }
            // The list is refreshed only after a successful commit.
            update();
            return true;
        }

        /// <summary>Seals the document by the company's kind: a CFD, or a CFDI (stamped when the settings say so).</summary>
        private bool createCFD(long sysPK, bool interactive)
        {
            if (sysPK < 1) return false;
            // A company that issues CFD succeeds when obtenerFacturaElectronica returns a positive
            // value.
            if (CFDFunct.tipoComprobanteAGenerar == CFDFunctions.cMain.tipoComprobante.cCFD)
                return new CFDFunctions.cGenCFD(CFDFunct).obtenerFacturaElectronica(sysPK) > 0;
            CFDFunctions.cGenCFDI gen = new CFDFunctions.cGenCFDI();
            // For CFDI the generator gets a cGenCFD carrying the ISH rate. Success is then judged
            // by whether a ut_CFD row exists for the document after the call.
            gen.setObjects(new CFDFunctions.cGenCFD(CFDFunct) { pISH = ish() });
            gen.obtenerFacturaElectronica(sysPK);
            return count("SELECT COUNT(*) FROM ut_CFD WHERE uf_IVenta=?", sysPK) > 0;
        }

        private double ish()
        {
            double p;
            // The setting is parsed with the invariant culture and Float style, so "2.5" gives
            // 2.5. "2,5" fails because thousands separators are not allowed, and any failure gives
            // 0.
            return double.TryParse(CFDFunct.getVarStrValue(cAppVars.varDefaultISH()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out p) ? p : 0;
        }

        /// <summary>Stamps the selected sealed CFDI.</summary>
        private void createTFD()
        {
            long sysPK = selectedRecordKey(true);
            // With no selection nothing happens. Otherwise the document is stamped and the list is
            // refreshed on its key.
            if (sysPK < 1) return;
            CFDFunctions.cGenCFDI gen = new CFDFunctions.cGenCFDI();
            gen.setObjects(new CFDFunctions.cGenCFD(CFDFunct));
            gen.timbrarSeleccionado(sysPK);
            showLVW_Invoice(sysPK);
        }

        /// <summary>
        /// Mails the selected document's XML files to the customer with the mail settings' sender,
        /// copy, subject and message, over their SMTP server.
        /// </summary>
        private void sendeMail()
        {
            long sysPK = selectedRecordKey(true);
            if (sysPK < 1) return;
            // getCFDFileName gives a path without extension. The ".xml" file must exist, and
            // ".cfdi.xml" is attached only when it exists too.
            string archivo = CFDFunct.getCFDFileName(sysPK);
            if (!File.Exists(archivo + ".xml"))
            {
                msg("El comprobante seleccionado no tiene CFD.", MessageBoxIcon.Exclamation);
                return;
            }
            object correo = CFDFunct.valorCampo("SELECT Cliente.eMail FROM Cliente INNER JOIN Comprobante ON Comprobante.Cliente=Cliente.Sys_PK WHERE Comprobante.Sys_PK=?", "eMail", sysPK);
            // A null or DBNull customer address becomes "".
            string para = correo == null || Convert.IsDBNull(correo) ? "" : correo.ToString();
            // The user is asked for an address when there is none or when the option demands it.
            // Cancelling returns "", which ends the send.
            if (para == "" || CFDFunct.getVarBoolValue(CFDFunctions.cVars.varMailSolicitarCorreo())) para = askMail(para);
            if (para == "") return;
            try
            {
                // The wait cursor is reset on both the success path and the error path.
                Cursor.Current = Cursors.WaitCursor;
                using (MailMessage m = new MailMessage())
                {
                    m.From = new MailAddress(CFDFunct.getVarStrValue(CFDFunctions.cVars.varMail()), CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailNombrePMostrar()));
                    m.To.Add(para);
                    if (CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailCC()).Trim() != "") m.CC.Add(CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailCC()));
                    m.Subject = CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailAsunto());
                    m.Body = CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailMensaje());
                    m.Attachments.Add(new Attachment(archivo + ".xml"));
                    if (File.Exists(archivo + ".cfdi.xml")) m.Attachments.Add(new Attachment(archivo + ".cfdi.xml"));
                    // The port text goes through Convert.ToInt32, so a non-numeric port throws
                    // inside the try and is shown as a send error.
                    SmtpClient smtp = new SmtpClient(CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailSMPT()), Convert.ToInt32(CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailPort())));
                    smtp.EnableSsl = CFDFunct.getVarBoolValue(CFDFunctions.cVars.varMailSSL());
                    int espera;
                    // The setting is in seconds: 30 becomes 30000 ms. Non-numeric or non-positive
                    // values leave SmtpClient's default timeout in place.
                    if (int.TryParse(CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailRemainingTime()), out espera) && espera > 0) smtp.Timeout = espera * 1000;
                    string usuario = CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailUser());
                    // Credentials are set only when a user name is configured, and the stored
                    // password is passed through DecryptString first.
                    if (usuario != "") smtp.Credentials = new NetworkCredential(usuario, CFDFunct.DecryptString(CFDFunct.getVarStrValue(CFDFunctions.cVars.varMailPWD())));
                    smtp.Send(m);
                }
                Cursor.Current = Cursors.Default;
                msg("El comprobante se envió a " + para + ".", MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                Cursor.Current = Cursors.Default;
                msg("Error al enviar el correo. " + e.Message, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>Asks for (or confirms) the address a document is sent to.</summary>
        private string askMail(string para)
        {
            // The address dialog is built in code. AcceptButton and CancelButton map Enter and Esc
            // to Send and Cancel.
            Form dlg = new Form() { Text = "Enviar comprobante", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(360, 80) };
            TextBox txt = new TextBox() { Text = para, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(336, 20) };
            Button ok = new Button() { Text = "&Enviar", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(192, 44) };
            Button cancel = new Button() { Text = "&Cancelar", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(273, 44) };
            dlg.Controls.AddRange(new Control[] { txt, ok, cancel });
            dlg.AcceptButton = ok;
            dlg.CancelButton = cancel;
            // OK returns the trimmed text and Cancel returns "". An entry of blanks therefore also
            // ends the send.
            string r = dlg.ShowDialog(this) == DialogResult.OK ? txt.Text.Trim() : "";
            dlg.Dispose();
            return r;
        }
    }
}
