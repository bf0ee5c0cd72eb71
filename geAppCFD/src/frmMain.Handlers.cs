/*
 * Event handlers and helpers for the main window, one part of the partial frmMain class. The
 * largest part builds the per-customer document list. ShowInvoiceCustomer reads the filter
 * controls, runs a query over the shared OleDb connection and fills lvwCustomerInfo, storing each
 * row's Sys_PK in the item's Tag. customerSelectedRecordKey later reads that Tag to drive edit,
 * delete and preview. Other handlers export a ListView to a tab-separated file, keep the zoom box
 * and textControl in step, load the issuer logo, and pass menu and button clicks on to members
 * defined elsewhere in the class, using shared state such as connection, currModule and currUser.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using TXTextControl;                            // Used to manage the document and the templates

// General functions
using CFDFunctions;
using UIInformes;           // Reports

// Invoice
using UIInvoice;

namespace geAppCFD
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Rebuilds lvwCustomerInfo for the customer selected in lvwRecords, applying the
        /// document-type, month, year and status filters. The parameter is the Sys_PK of a row to
        /// reselect after the reload. When it is below 1, the first row is selected instead, so a
        /// refresh keeps the user's place where possible.
        /// </summary>
        private void ShowInvoiceCustomer(long selectedCustomerRowInfo)
        {
            // Declared outside the try so the catch block can close a reader that is still open
            // after a failure.
            OleDbDataReader rd = null;
            try
            {
                // Skips work while the form is still loading, since the filter controls raise
                // SelectedIndexChanged and call back into this method.
                if (loading) { return; }

                // A key below 1 means no customer is selected; the list is left as it was.
                long customerKey = selectedRecordKey(true);
                if (customerKey < 1) return;


                string cstName = lvwRecords.SelectedItems[0].SubItems[1].Text;


                lblCustomerName.Text = cstName;
                // Columns are recreated on each call, and their order must match the order in
                // which SubItems are added in the read loop below.
                lvwCustomerInfo.Items.Clear();
                lvwCustomerInfo.Columns.Clear();
                lvwCustomerInfo.Columns.Add("Documento", 70);
                lvwCustomerInfo.Columns.Add("Folio", 70, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("Fecha", 80);
                lvwCustomerInfo.Columns.Add("Subtotal", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("Descuentos", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("IVA", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("IEPS", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("ISH", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("Ret ISR", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("Ret IVA", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("Total", 80, HorizontalAlignment.Right);
                lvwCustomerInfo.Columns.Add("Forma de pago", 90);
                lvwCustomerInfo.Columns.Add("Status", 70);
                // The zero-width column keeps a value in each row that is exported but not
                // visible.
                lvwCustomerInfo.Columns.Add("IDDocumento", 0);

                
                // The WHERE clause is built as text and appended to the fixed SELECT below; every
                // later filter adds to it with AND.
                string SelectInComprobante = " WHERE Comprobante.Cliente = " + customerKey;

                if (tsCustomerCmbDocument.SelectedItem != null)
                {
                    // Key 0 adds no filter, so every document type is shown; keys 1 to 3 limit the
                    // result to one Documento code.
                    switch (Convert.ToInt64(((cFieldValue)tsCustomerCmbDocument.SelectedItem).key))
                        {
                            case 0:
                            break;
                            // Sólo facturas
                            case 1: SelectInComprobante += " AND Comprobante.Documento=1";
                            break;
                            // solo notas de crédito
                            case 2: SelectInComprobante += " AND Comprobante.Documento=2";
                            break;
                            // solo recibo
                            case 3: SelectInComprobante += " AND Comprobante.Documento=3";
                            break;
                        }
                }

                int month;
                string year;

                // SelectInComprobante already holds the customer condition here, so an AND is
                // appended to join the date filters that follow.
                if (SelectInComprobante != "") SelectInComprobante += " AND";
                // The month box is zero-based. Index 2 gives month 3 and adds "
                // Month(Comprobante.FechaHora)=3 AND"; the 13th entry gives 13 and skips the month
                // filter.
                month = tsCustomerMoth.SelectedIndex + 1;
                year = tsCustomerYear.Text;


                // Si es mayor a 12 entonces no filtro por mes
                if (month < 13) SelectInComprobante += " Month(Comprobante.FechaHora)=" + month + " AND";


                // A year box text that is not a number makes Convert.ToInt32 throw; the catch
                // below shows the message and the list stays cleared.
                SelectInComprobante += " Year(Comprobante.FechaHora)=" + Convert.ToInt32(year);

                // A status key of -1 means all statuses; any other key is matched against
                // Comprobante.Status.
                if (Convert.ToInt32(((cFieldValue)tsCustomerStatus.SelectedItem).key) != -1)SelectInComprobante += " AND Comprobante.Status=" + ((cFieldValue)tsCustomerStatus.SelectedItem).key.ToString();

                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Total is computed in the query as Subtotal - Descuentos + Impuesto1 + IEPS + ISH
                // - RetencionIVA - RetencionISR. For example, 1000 - 100 + 144 + 0 + 0 - 0 - 0
                // gives 1044. Reader ordinals used below: 0 Sys_PK, 1 Documento, 2 Folio, 3
                // FechaHora, 4 Subtotal, 5 Descuentos, 6 Impuesto1, 7 RetencionISR, 8
                // RetencionIVA, 9 Total, 10 FormaPago, 11 Status, 12 Documento again, 13 IEPS, 14
                // ISH.
                cmd.CommandText = "SELECT Comprobante.Sys_PK,Comprobante.Documento, Comprobante.Folio, Comprobante.FechaHora, Comprobante.Subtotal, Comprobante.Descuentos, Comprobante.Impuesto1, Comprobante.RetencionISR,Comprobante.RetencionIVA, (Comprobante.Subtotal-Comprobante.Descuentos+ Comprobante.Impuesto1+Comprobante.IEPS+Comprobante.ISH- Comprobante.RetencionIVA- Comprobante.RetencionISR)AS Total, Comprobante.FormaPago, cStatus.Const AS Status,Comprobante.Documento,Comprobante.IEPS,Comprobante.ISH FROM Comprobante INNER JOIN cStatus ON cStatus.ID = Comprobante.Status " + SelectInComprobante + " ORDER BY Comprobante.Documento,Comprobante.Folio,Comprobante.FechaHora";

                rd = cmd.ExecuteReader();

                if (rd == null)
                {
                    msg("Error al consultar base de datos.", MessageBoxIcon.Exclamation);
                    return;
                }

                string docName = "";
                double totSubt, totDesc, totIva, totTotal,totIEPS,totISH, totRetISR,totRetIVA;
                // multBy is reset for every row in the switch below; -1 makes credit-note amounts
                // negative so they subtract from the totals.
                int multBy = 1;


                totSubt = totDesc = totIva = totTotal = totIEPS = totISH = totRetISR = totRetIVA = 0;


                while (rd.Read())
                {

                    // Maps the Documento code to a display name and sign. Unknown codes get an
                    // empty name and a positive sign.
                    switch (Convert.ToInt64(rd.GetValue(1)))
                    {
                        case 1:
                            multBy = 1;
                            docName = "Factura";
                            break;
                        case 2:
                            multBy = -1;
                            docName = "Nota Crédito";
                            break;
                        case 3:
                            multBy = 1;
                            docName = "Recibo";
                            break;
                        default:
                            multBy = 1;
                            docName = "";
                            break;
                    }

                    var item = lvwCustomerInfo.Items.Add(docName);
                    // The Tag holds Sys_PK, which customerSelectedRecordKey returns to the edit,
                    // delete and preview handlers.
                    item.Tag = rd.GetValue(0);
                    item.SubItems.Add(Convert.ToInt64(rd.GetValue(2)).ToString(folioFormat));
                    item.SubItems.Add(Convert.ToDateTime(rd.GetValue(3)).ToString(dateFormat));

                    //write ventas summary
                    double subt, desc, iva;
                    double dIEPS, dISH;
                    double dRetIdr, dRetIva, dTotal;
                    // Each amount is multiplied by the sign. A factura with subtotal 1000 and a
                    // credit note with subtotal 200 show as 1000 and -200, and together add 800 to
                    // totSubt.
                    subt = Convert.ToDouble(rd.GetValue(4)) * multBy;
                    desc = Convert.ToDouble(rd.GetValue(5)) * multBy;
                    iva = Convert.ToDouble(rd.GetValue(6)) * multBy;

                    dIEPS = Convert.ToDouble(rd.GetValue(13)) * multBy;
                    dISH = Convert.ToDouble(rd.GetValue(14)) * multBy;
                    dRetIdr = Convert.ToDouble(rd.GetValue(7)) * multBy;
                    dRetIva = Convert.ToDouble(rd.GetValue(8)) * multBy;
                    dTotal = Convert.ToDouble(rd.GetValue(9)) * multBy;
                    
                    item.SubItems.Add(subt.ToString(currencyFormat));
                    item.SubItems.Add(desc.ToString(currencyFormat));
                    item.SubItems.Add(iva.ToString(currencyFormat));
                    item.SubItems.Add(dIEPS.ToString(currencyFormat));
                    item.SubItems.Add(dISH.ToString(currencyFormat));
                    item.SubItems.Add(dRetIdr.ToString(currencyFormat));
                    item.SubItems.Add(dRetIva.ToString(currencyFormat));
                    item.SubItems.Add(dTotal.ToString(currencyFormat));
                    // FormaPago 1 is shown as cash (Contado); every other value is shown as credit
                    // (Crédito).
                    if (Convert.ToInt32(rd.GetValue(10)) == 1)
                    {
                        item.SubItems.Add("Contado");
                    }
                    else
                    {
                        item.SubItems.Add("Crédito");
                    }
                    item.SubItems.Add(rd.GetValue(11).ToString());
                    // Ordinal 12 is the second Documento field of the SELECT and fills the hidden
                    // IDDocumento column.
                    item.SubItems.Add(rd.GetValue(12).ToString());
                    totSubt += subt;
                    totDesc += desc;
                    totIva += iva;
                    totIEPS += dIEPS;
                    totISH += dISH;
                    totRetISR += dRetIdr;
                    totRetIVA += dRetIva;
                    totTotal += dTotal;

                    // Reselects the row whose Sys_PK matches the one passed in, so an edit or
                    // refresh keeps the same document highlighted.
                    if (Convert.ToInt64(item.Tag) == selectedCustomerRowInfo)
                    {
                        item.Selected = true;
                    }


                }

                // The reader is closed before the summary is built so the connection is free for
                // other commands.
                rd.Close();
                rd.Dispose();
                rd = null;


                // One summary line with the signed sums of all listed rows, so credit notes are
                // already netted out.
                lblCustomerSumInvoice.Text = "<Subt>: " + totSubt.ToString(currencyFormat) +
                                     " <Desc>: " + totDesc.ToString(currencyFormat) +
                                     " <IVA>: " + totIva.ToString(currencyFormat) +
                                     " <IEPS>: " + totIEPS.ToString(currencyFormat) +
                                     " <ISH>: " + totISH.ToString(currencyFormat) +
                                     " <Ret.ISR>: " + totRetISR.ToString(currencyFormat) +
                                     " <Ret.IVA:> " + totRetIVA.ToString(currencyFormat) +
                                     " <Total:> " + totTotal.ToString(currencyFormat);

                if (lvwCustomerInfo.Items.Count > 0 && selectedCustomerRowInfo < 1)
                {
                    lvwCustomerInfo.Items[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                if (rd != null) 
                {
                    // Closes the reader only if the failure left it open, then reports the error
                    // without rethrowing.
                    if (!rd.IsClosed) { rd.Close(); }
                    rd = null;
                }
                msg(ex.Message, MessageBoxIcon.Exclamation);
            }
        }

        // ------- factura
        private void tsAddFacturaD_Click(object sender, EventArgs e)
        {
            // The first argument of add chooses the variant of the module (0 or 1) for the new
            // document.
            add(0, enumModule.Facturas);
        }

        private void tsAddFacturaR_Click(object sender, EventArgs e)
        {
            add(1, enumModule.Facturas);
        }
        private void facturaContadorToolStripMenuItem_Click(object sender, EventArgs e)
        {
      
        }



        // --- recibo
        private void tsAddRecibo_Click(object sender, EventArgs e)
        {
            add(0, enumModule.Recibos);
        }

        private void tsAddReciboArrendamiento_Click(object sender, EventArgs e)
        {
            add(1, enumModule.Recibos);
        }

        // --- Nota de Crédito
        private void tsAddNCreditoD_Click(object sender, EventArgs e)
        {
            add(0, enumModule.NotaCredito);
        }
        private void tsAddNCreditoR_Click(object sender, EventArgs e)
        {
            add(1, enumModule.NotaCredito);
        }
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            EndApp();
        }
        private void tsZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies the chosen preset zoom right away; typed values are applied on Enter in
            // tsZoom_KeyPress.
            setTextControlZoom();
        }

        private void setTextControlZoom()
        {
            try
            {
                // Text that is not a whole number makes Convert.ToInt32 throw, and that exception
                // is ignored, so the zoom stays as it was.
                textControl.ZoomFactor = Convert.ToInt32(tsZoom.Text);
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Lets the zoom box accept only digits and backspace. Enter applies the zoom. Enter is not
        /// a digit, so it is also cleared afterwards, like any other rejected key.
        /// </summary>
        private void tsZoom_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13) { setTextControlZoom(); }


            // BACKSPACE
            if (e.KeyChar == 8) { return; }

            string allowedChar = "0123456789";

            if (!allowedChar.Contains(e.KeyChar.ToString()))
            {
                // Setting KeyChar to 0 stops the key from reaching the text box.
                e.KeyChar = (char)0;
            }
        }

        /// <summary>
        /// Returns the Sys_PK stored in the Tag of the selected row of lvwCustomerInfo. Returns 0
        /// when nothing is selected, with a prompt when alert is true, or when the Tag cannot be
        /// converted. Callers treat any value of 0 or less as "no selection".
        /// </summary>
        private long customerSelectedRecordKey(bool alert)
        {
            try
            {
                
                if (lvwCustomerInfo.SelectedItems.Count < 1)
                {
                    if (alert) { msg("Seleccione un elemento de la lista.", MessageBoxIcon.Asterisk); }
                    return 0;
                }

                
                // Only the first selected item is used if several are selected.
                return Convert.ToInt64(lvwCustomerInfo.SelectedItems[0].Tag);
            }
            catch (Exception) { return 0; }
        }
        /// <summary>
        /// Each filter control reloads the list as soon as its selection changes.
        /// </summary>
        private void tsCustomerMoth_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowInvoiceCustomer();
        }

        private void tsCustomerYear_SelectedIndexChanged(object sender, EventArgs e)
        {
             ShowInvoiceCustomer();
        }

        private void tsCustomerStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowInvoiceCustomer();
        }

        private void tsCustomerCmbDocument_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowInvoiceCustomer();
        }

        private void tsExport_Click(object sender, EventArgs e)
        {
            exportAllRows(lvwRecords);
        }

        /// <summary>
        /// Uses currModule's name as the default file name; for example, in the Facturas module the
        /// dialog suggests "Facturas".
        /// </summary>
        bool exportAllRows(ListView olvw)
        {
            return exportAllRows(olvw, "");
        }

        /// <summary>
        /// Writes the columns and rows of a ListView as tab-separated text to a file chosen by the
        /// user. Returns true when the file was written, and false on cancel or error.
        /// </summary>
        bool exportAllRows(ListView olvw, string name)
        {
            StreamWriter sw = null;
            try
            {

                // The content is plain tab-separated text even though the filter offers the .xls
                // extension.
                saveFileDialog.Filter = "Archivo de Excel *.xls|*.xls";

                if (name != "")
                {
                    saveFileDialog.FileName = name;
                }
                else
                {
                    saveFileDialog.FileName = currModule.ToString();
                }

                // Cancelling the dialog returns false without creating a file.
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                string strFilePath = saveFileDialog.FileName;

                string STR;
                // The false argument overwrites an existing file instead of appending to it.
                sw = new StreamWriter(strFilePath, false);
                sw.AutoFlush = true;

                //write header rows to file
                int st = 0;
                // The header is written without a line break; the line is ended by the "\n" that
                // starts the first data row.
                for (st = 0; st < olvw.Columns.Count; st++)
                {
                    STR = "";
                    if (st > 0)
                    {
                        STR = "\t";
                    }
                    sw.Write(STR + olvw.Columns[st].Text);
                }


                //write column values to file


                int count = 0;
                // Starts with "\n" so the first written row first ends the header line; str is
                // reset to "" after each row.
                string str = "\n";
                for (count = 0; count < olvw.Items.Count; count++)
                {
                    // Rows without a Tag are skipped, so only items that carry a record key are
                    // exported.
                    if (olvw.Items[count].Tag != null)
                    {
                        for (st = 0; st < olvw.Columns.Count; st++)
                        {
                            STR = "";
                            if (st > 0)
                            {
                                STR = "\t";
                            }
                            // Reads one SubItem per column, so every exported row must have at
                            // least as many SubItems as the ListView has columns.
                            str = str + STR + olvw.Items[count].SubItems[st].Text;
                        }
                        sw.WriteLine(str);
                        str = "";
                    }
                }
                
                sw.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Closes the partially written file on failure and tells the user why.
                if (sw != null) { sw.Close(); }
                msg("Error al exportar. " + ex.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private void tsCustomerExport_Click(object sender, EventArgs e)
        {
            // Exports the per-customer document list with a fixed suggested file name.
            exportAllRows(lvwCustomerInfo, "Comprobantes por cliente");
        }

        private void lvwCustomerInfo_DoubleClick(object sender, EventArgs e)
        {
            editCustomerDoc();
        }

        private void tsCustomerEdit_Click(object sender, EventArgs e)
        {
            editCustomerDoc();
        }

        /// <summary>
        /// Opens the selected customer document in the Facturas module's edit path, whatever its
        /// document type. Returns false when nothing is selected.
        /// </summary>
        private bool editCustomerDoc()
        {
            long sys_PK = customerSelectedRecordKey(true);
            if (sys_PK > 0)
            {
                return edit(sys_PK, enumModule.Facturas);
            }

            return false;
        }

        private void tsCustomerDel_Click(object sender, EventArgs e)
        {
            long dSys_PK = customerSelectedRecordKey(true);
            if (dSys_PK > 0)
            {
                // Deletion goes through the same Facturas module path as editing, using the Sys_PK
                // from the row's Tag.
                delete(dSys_PK, enumModule.Facturas);
            }
        }

        private void tsCustomerUpdate_Click(object sender, EventArgs e)
        {
            ShowInvoiceCustomer();
        }

        private void tsOpenNewWin_Click(object sender, EventArgs e)
        {
            showPreview(true);
        }

        private void tsCustomerDocPreview_Click(object sender, EventArgs e)
        {
            // A preview is opened only when a row is selected; otherwise customerSelectedRecordKey
            // has already prompted the user.
            long dSys_PK = customerSelectedRecordKey(true);
            if (dSys_PK > 0)
            {
                showPreview(dSys_PK, true);
            }
        }

        /// <summary>
        /// Copies the zoom of textControl back into the zoom box, for example after the user zooms
        /// with the mouse, so the two stay in step.
        /// </summary>
        private void textControl_Zoomed(object sender, EventArgs e)
        {
            try
            {
                tsZoom.Text = textControl.ZoomFactor.ToString();
            }
            catch (Exception) { }
        }

        private void textControl_MouseHover(object sender, EventArgs e)
        {
            // Changes the background colour while the mouse is over the document area; MouseLeave
            // restores white.
            textControl.BackColor = Color.WhiteSmoke;
        }

        private void textControl_MouseLeave(object sender, EventArgs e)
        {
            textControl.BackColor = Color.White;
        }

        /// <summary>
        /// Account kinds checked in tsInformacion_Click; JustFactuDesk only shows version
        /// information there.
        /// </summary>
        public enum enumSystemAccounType
        {
            JustFactuDesk, FV_Free, FV_Premium, FV_Without_Account
        }


        /// <summary>
        /// Opens the user properties dialog for the current user. currUser is replaced only when
        /// the dialog was confirmed with OK. Returns false only when an exception was raised.
        /// </summary>
        bool UpdateUser()
        {
            try
            {
                dlgUserProp d = new dlgUserProp();
                d.setUser(currUser.sys_PK, connection);
                d.ShowDialog();
                
                if (d.buttonOk)
                {
                    // Takes the edited user object from the dialog; any other result leaves
                    // currUser unchanged.
                    currUser = d.user;
                }

                d.Close();
                d.Dispose();
                d = null;

                return true;
            }
            catch (Exception ex)
            {
                msg(ex.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }


        /// <summary>
        /// Opens the dialog for changing the document block series, handing it the resource paths
        /// and the open connection it works with.
        /// </summary>
        private void cambiarLaSerieDeBlockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                dlgChgBlok d = new dlgChgBlok();
                d.rootPath = rootResourcePath;
                d.mainFolder = applicationFolderName;

                d.connection = connection;
                d.ShowDialog();
                
                d = null;
            }
            catch (Exception ex)
            {
                msg(ex.Message, MessageBoxIcon.Exclamation);
            }
            
        }

        private void tsCreateTFD_Click(object sender, EventArgs e)
        {
            createTFD();
        }

        /// <summary>
        /// Shows the wait form fw. DoEvents lets it paint before the caller starts blocking work;
        /// unloadWait closes it again.
        /// </summary>
        private void loadWait()
        {
            try
            {
                fw.Show();
                // Without this call the wait form would not be drawn until the caller's work
                // finished.
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception) { }
        }
        private void unloadWait()
        {
            try
            {
                fw.Close();
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception) { }
        }

        private void tsOpciones_Click(object sender, EventArgs e)
        {
            showOptions();
        }



        /// <summary>
        /// Imports customers from a text file and reloads the customer list only if that list is
        /// the module being shown.
        /// </summary>
        private void mnuImportarClientes_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = "Archivo de texto *.txt|*.txt";

            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                import.importClient(openFileDialog1.FileName, true, true);
                if (currModule == enumModule.Clientes) { showLVW_Customer(); }
                // An empty lastError is taken to mean the import succeeded; otherwise the text is
                // shown to the user.
                if (import.lastError != "")
                {
                    msg(import.lastError, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void mnuImportarConceptos_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = "Archivo de texto *.txt|*.txt";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                import.importConcept(openFileDialog1.FileName, true, true);
                // Reloads the product list only when the Productos module is active, as the
                // customer import does for Clientes.
                if (currModule == enumModule.Productos) { showLVW_Product(); }
                if (import.lastError != "")
                {
                    msg(import.lastError, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Changing the currency filter reloads the document list.
        /// </summary>
        private void tsCmbDivisa_SelectedIndexChanged(object sender, EventArgs e)
        {
            showLVW_Invoice();
        }

        /// <summary>
        /// Modules the main window can show. currModule holds the current one, and its name is also
        /// used as the default export file name.
        /// </summary>
        enum enumModule { Facturas, Recibos, NotaCredito, Clientes, Productos,Constancias, Plantillas };

        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 opens the help file; exceptions from it are ignored.
                if (Keys.F1 == e.KeyCode)
                {
                    openHelp();
                }
            }
            catch (Exception) { }
        }

        private void openHelp()
        {
            try
            {
                // Opens the help file with the application the system associates with it; a
                // missing file is ignored silently.
                Process.Start(helpCHMFile);
            }
            catch (Exception) { }
        }

        private void tsCmbTipo_SelectedIndexChanged(object sender, EventArgs e)
        {
            showLVW_Invoice();
        }

        private void tsUIAyuda_Click(object sender, EventArgs e)
        {
            openHelp();
        }

        private void informePorDíaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Informes.rptIngresoDia();
        }

        private void informePorClienteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Informes.rptIngresoCliente();
        }

        private void consecutivoDeDocumentosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Informes.rptConsecutivo();
        }

        private void tsPlantilla_Click(object sender, EventArgs e)
        {
            showLVW_Template();
        }

        private void tsDatosUsuario_Click(object sender, EventArgs e)
        {
            UpdateUser();
        }

        /// <summary>
        /// For JustFactuDesk accounts it only shows the version. For other accounts it opens the
        /// account dialog and, if the user chose a free or premium account, saves the change and
        /// reloads the PAC settings.
        /// </summary>
        private void tsInformacion_Click(object sender, EventArgs e)
        {
            try
            {
                if (systemAccountType == enumSystemAccounType.JustFactuDesk)
                {
                    msg(applicationName + " Versión del ejecutable: [" + Application.ProductVersion + "]", MessageBoxIcon.Asterisk);
                    return;
                }

                dlgInitAccount d = new dlgInitAccount();
                d.fMain = this;
                
                d.setCurrentSystemAccountType(accountUserNameFV, accountUserPwdFV, systemAccountType);
                
                d.ShowDialog();
                
                if (!d.buttonCancel)
                {
                    // Only FV_Free and FV_Premium are accepted; any other choice leaves the
                    // account unchanged and shows an invalid-account message.
                    if (d.SaccTyp == enumSystemAccounType.FV_Free || d.SaccTyp == enumSystemAccounType.FV_Premium)
                    {
                        if (updateSystemAccountType(d.getUser(), d.getPwd(), d.SaccTyp))
                        {
                            msg("Se ha cambiado el tipo de cuenta. Reinicie el sistema para que los cambios se apliquen.", MessageBoxIcon.Asterisk);
                        }
                        // Runs even when updateSystemAccountType returns false, so the PAC
                        // settings are reloaded after every accepted account choice.
                        setDefaultPACinfo(true);
                    }
                    else
                    {
                        msg("Cuenta inválida. No se realizó ningún cambio.", MessageBoxIcon.Exclamation);
                    }
                }

                d.Close();
                d = null;
            }
            catch (Exception ex)
            {
                msg(ex.Message, MessageBoxIcon.Exclamation);
            }


            

        }

        private void tsInformacionEmpresa_Click(object sender, EventArgs e)
        {
            ConfigEmisor();
            // Reloads the logo after the issuer data is edited, since the logo may have changed.
            loadsLogo();
        }

        private void blockDeDocumentosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showBrwBlocks();
        }

        private void ciudadesEstadosYPaisesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showBrwCity();
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            EndApp();
        }

        private void divisasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showBrwDivisa();
        }

        private void panelPrincipal_Resize(object sender, EventArgs e)
        {
            try
            {
                // Centres panel inside panelPrincipal; for a 800x600 container and a 400x300
                // panel, the location becomes (200, 150).
                panel.Location = new System.Drawing.Point((panelPrincipal.Width / 2) - (panel.Size.Width / 2), (panelPrincipal.Height / 2) - (panel.Size.Height / 2));
            }
            catch (Exception) { }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            showWizardMainConfig();
        }

        void Inicio()
        {
            panelPrincipal.Visible = true;
        }

        private void tsAyuda_Click(object sender, EventArgs e)
        {
            showHome();
        }
        private void download()
        {
            try
            {
                // Opens the download page in the default browser; a failure resets the cursor and
                // shows the message.
                Process.Start("https://downloads.vendor.example/download.aspx?id=DOWNLOAD_ID");
            }
            catch (Exception ex)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                msg(ex.Message, MessageBoxIcon.Exclamation);
            }
        }

        private void btnClientes_Click(object sender, EventArgs e)
        {
            showLVW_Customer();
        }

        private void btnComprobante_Click(object sender, EventArgs e)
        {
            showLVW_Invoice();
        }

        private void btnConceptos_Click(object sender, EventArgs e)
        {
            showLVW_Product();
        }

        private void btnAsistente_Click(object sender, EventArgs e)
        {
            showWizardMainConfig();
        }

        private void btnDescargar_Click(object sender, EventArgs e)
        {
            download();
        }

        private void btnAyuda_Click(object sender, EventArgs e)
        {
            openHelp();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            EndApp();
        }

        private void bnCambiarE_Click(object sender, EventArgs e)
        {
             // Ends the application when breakConnection returns false.
             if(!breakConnection())EndApp();
        }

        private void tsCustomerAdd_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void splitContainerMain_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void cFDIDeRetencionesYPagosToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void cFDIDeRetencionesYPagosToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
        }

        private void cFDIDeRetencionesYPagosToolStripMenuItem_Click_2(object sender, EventArgs e)
        {
        }

        private void tsConstancias_Click(object sender, EventArgs e)
        {
            Constancias();
        }

        private void btnConstanciasIncio_Click(object sender, EventArgs e)
        {
            Constancias();
        }

        private void panelPrincipal_Paint(object sender, PaintEventArgs e)
        {
            // Runs on every repaint of panelPrincipal, so the logo query is sent each time the
            // panel is painted.
            loadsLogo();
        }
        /// <summary>
        /// Reads the issuer's uf_Logo bytes and shows them in sLogo. Does nothing when the
        /// connection is not open or the stored value is DBNull, so the logo shown before stays. If
        /// the bytes cannot be turned into an image, sLogo is hidden.
        /// </summary>
        void loadsLogo()
        {
            // Cargando el logo. ------------------------------->
            if (connection != null && connection.State == ConnectionState.Open)
            {
                string query = "SELECT uf_Logo AS Logo FROM Emisor WHERE Sys_PK = " + infoEmisor.Emisor.sys_PK + ";";
                OleDbCommand sql = connection.CreateCommand();
                sql.CommandText = query;
                object data = sql.ExecuteScalar();
                sql.Dispose();
                // If there is no Emisor row, ExecuteScalar returns null rather than DBNull. The
                // MemoryStream constructor below then throws, and the logo is hidden.
                if (Convert.IsDBNull(data)) return;

                try
                {
                    // The cast assumes the column holds raw image bytes; any other type throws and
                    // is handled by the catch below.
                    MemoryStream streamer = new MemoryStream((byte[])data);
                    System.Drawing.Image imagen = System.Drawing.Image.FromStream(streamer);
                    // A copy that does not depend on the stream; the logo shown before is released.
                    System.Drawing.Image anterior = sLogo.Image;
                    sLogo.Image = new System.Drawing.Bitmap(imagen);
                    if (anterior != null) anterior.Dispose();
                    imagen.Dispose();
                    streamer.Dispose();
                }
                catch (Exception) {
                    
                    // A logo that fails to load hides the picture box; nothing here shows it
                    // again.
                    sLogo.Visible = false;
                
                }
            }
            // Cargando el logo. -------------------------------<
        }
        /// <summary>
        /// Switches to the Constancias module. It hides the home panel and the main split view,
        /// then passes this form to RetencionesYPagos, which does the rest of the work.
        /// </summary>
        private void Constancias()
        {
            currModule = enumModule.Constancias;
            panelPrincipal.Visible = false;
            panel.Visible = false;
            splitContainerMain.Visible = false;


            if (!RetencionesYPagos.Retenciones(this))
            {
                // LastError gives the reason reported by RetencionesYPagos when Retenciones
                // returns false.
                MessageBox.Show(this, RetencionesYPagos.LastError, applicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            
        }



        /// <summary>
        /// Shows the main panels again and disposes every MDI child form, undoing what Constancias
        /// hid.
        /// </summary>
        private void restoreDefault()
        {
            panelPrincipal.Visible = true;
            panel.Visible = true;
            splitContainerMain.Visible = true;

            foreach (Form m in this.MdiChildren)
            {
                m.Dispose();
            }
        }

        private void pictureBox7_Click(object sender, EventArgs e)
        {
            // Opens the product web page in the default browser.
            System.Diagnostics.Process.Start("http://www.vendor.example/factudesk");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
