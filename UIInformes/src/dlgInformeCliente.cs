/*
 * Runs a customer income report in a dialog. The caller sets connection and main, the Load event
 * fills the series combo, and the user picks dates, an optional customer through a search dialog,
 * a series and a movement type. Running the report checks the customer choice, turns the picks
 * into AND clauses after a fixed status filter, and reads one joined result sorted by customer and
 * date. That result is written into a nine-column list view as a control break: a header per
 * customer, one line per document, a customer total, and a final overall total. Export passes the
 * list view to main and is enabled only after a run has written every row.
 */
namespace UIInformes
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Report dialog over the shared connection. It lists invoices and credit notes grouped by
    /// customer, with per-customer and overall totals, and can export the list through main.
    /// </summary>
    public class dlgInformeCliente : Form
    {
        private Button btnBuscar;
        private Button btnCerrar;
        private Button btnEjecutar;
        private ColumnHeader clmDescuentos;
        private ColumnHeader clmFecha;
        private ColumnHeader clmIVA;
        private ColumnHeader clmSubtotal;
        private ColumnHeader colReferencia;
        private ColumnHeader colRetencion;
        private ColumnHeader colRetencionISR;
        private ColumnHeader colTotal;
        private ColumnHeader colTotalRetenido;
        private CheckBox chkCliente;
        /// <summary>
        /// Items are cFieldValue objects. The first item has key 0 and means every series;
        /// ejecutarReporte treats any key above 0 as a real series block.
        /// </summary>
        private ComboBox cmbSerie;
        private IContainer components = null;
        private DateTimePicker dtFFinal;
        private DateTimePicker dtFInicial;
        private GroupBox gbFiltro;
        /// <summary>
        /// Must be set before the form loads, because the Load handler queries it at once. The
        /// report query and the search dialog use it as well.
        /// </summary>
        public OleDbConnection connection;
        /// <summary>
        /// Supplies the currency format, the reference text and the export used by ejecutarReporte
        /// and the export button, so it must be set before either runs.
        /// </summary>
        public cMain main;
        private Label lblFFinal;
        private Label lblFInicial;
        private Label lblCliente;
        private Label lblSerie;
        private Label lblTipo;
        /// <summary>
        /// Has nine columns in the order set in InitializeComponent. Every row written here gets
        /// its first cell from Items.Add plus eight SubItems, one per remaining column.
        /// </summary>
        private ListView lvwDatos;
        private RadioButton rbEgreso;
        private RadioButton rbIngreso;
        private RadioButton rbTodos;
        private ToolStrip toolStrip3;
        /// <summary>
        /// Read-only. Its Tag holds the chosen customer key; a Tag of 0 or null means no customer
        /// is chosen.
        /// </summary>
        private TextBox txtCliente;
        private ToolStripButton tsCustomerExport;

        /// <summary>
        /// Only builds the controls. Data is loaded by the Load handler, after the caller has had a
        /// chance to set connection and main.
        /// </summary>
        public dlgInformeCliente()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Unchecking resets the Tag to 0, so both the filter and validarCampos treat the dialog as
        /// having no customer chosen. Checking only enables the search button; the customer is
        /// still unset until a search returns OK.
        /// </summary>
        private void chkCliente_CheckedChanged(object sender, EventArgs e)
        {
            // The search button starts disabled in InitializeComponent, so a customer can only be
            // searched for while this box is checked.
            this.btnBuscar.Enabled = this.chkCliente.Checked;
            if (!this.chkCliente.Checked)
            {
                this.txtCliente.Text = "";
                this.txtCliente.Tag = 0;
            }
        }

        /// <summary>
        /// Appends a blank separator row with nine cells, matching the nine columns. row must be
        /// the index the new item receives.
        /// </summary>
        private void addLine(ListView lv, int row)
        {
            // Any exception while adding the separator is caught and dropped, so the report keeps
            // going. If that happens, the caller's index no longer matches Items.Count.
            try
            {
                // The text passed to Items.Add fills the first column, and the eight SubItems
                // below fill the other eight.
                lv.Items.Add("");
                lv.Items[row].SubItems.Add("");
                lv.Items[row].SubItems.Add("");
                lv.Items[row].SubItems.Add("");
                lv.Items[row].SubItems.Add("");
                lv.Items[row].SubItems.Add("");
                lv.Items[row].SubItems.Add("");
                lv.Items[row].SubItems.Add("");
                lv.Items[row].SubItems.Add("");
            }
            catch (Exception)
            {
            }
        }

        private void btnBuscar_Click(object sender, EventArgs e)
        {
            // The bool result is not used here. The chosen name and key reach the report through
            // txtCliente's Text and Tag.
            this.buscarCliente();
        }

        private void btnCerrar_Click(object sender, EventArgs e)
        {
            // btnCerrar is also the form's CancelButton, so pressing Escape runs this same
            // handler.
            base.Dispose();
            base.Close();
        }

        private void btnEjecutar_Click(object sender, EventArgs e)
        {
            // The result is not used; every failing path inside the report has already shown its
            // own message.
            this.ejecutarReporte();
        }

        /// <summary>
        /// Returns true only when the search dialog closes with OK. Any text already in the box is
        /// passed as the starting search term, and the chosen key goes into the Tag.
        /// </summary>
        private bool buscarCliente()
        {
            bool find = false;
            try
            {
                dlgBusqueda busqueda = new dlgBusqueda();
                busqueda.Text = "Buscar cliente";
                busqueda.connection = this.connection;
                // A blank or whitespace-only box gives the search dialog no starting term.
                if (this.txtCliente.Text.Trim() != "")
                {
                    busqueda.findTxt(this.txtCliente.Text.Trim());
                }
                // On any result other than OK, the text and Tag keep their earlier values, so a
                // previous pick survives a cancelled search.
                if (busqueda.ShowDialog() == DialogResult.OK)
                {
                    this.txtCliente.Text = busqueda.NomCliente;
                    this.txtCliente.Tag = busqueda.PKCliente;
                    find = true;
                }
                busqueda.Dispose();
                busqueda = null;
                return find;
            }
            catch (Exception exception)
            {
                this.msg("Error al realizar búsqueda del cliente. " + exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private void dlgInformeCliente_Load(object sender, EventArgs e)
        {
            // Must run before any report. ejecutarReporte casts cmbSerie.SelectedItem to
            // cFieldValue, and this call is what selects the first item.
            this.loadSerie();
        }

        /// <summary>
        /// Returns true only when rows were found and the whole list was written. It returns false
        /// when the check fails, the query fails, the result is empty or an exception occurs, and
        /// each of these paths shows a message.
        /// </summary>
        private bool ejecutarReporte()
        {
            if (!this.validarCampos())
            {
                return false;
            }
            // Clearing happens after validation, so a rejected run keeps the previous list and the
            // export state it had.
            this.lvwDatos.Items.Clear();
            // Export stays disabled until a run fills the list completely, so a failed or empty
            // run leaves nothing exportable.
            this.tsCustomerExport.Enabled = false;
            // Every clause added below starts with AND, because the whole string is appended after
            // the fixed status = 1 condition in the WHERE.
            string filtro = "";
            // Packs the picked date into a yyyymmdd-style integer. Month 12, day 31 adds 1231, so
            // the integers sort in calendar order. The SQL builds the same integer from fechahora,
            // which drops the time of day, so the end date includes that whole day.
            int fechaInicial = ((this.dtFInicial.Value.Year * 10000) + (this.dtFInicial.Value.Month * 100)) + this.dtFInicial.Value.Day;
            int fechaFinal = ((this.dtFFinal.Value.Year * 10000) + (this.dtFFinal.Value.Month * 100)) + this.dtFFinal.Value.Day;
            // Nothing compares the two dates. A start later than the end matches no rows and ends
            // at the no-records message.
            filtro = filtro + " AND ((Year(comprobante.fechahora) * 10000) + (Month(comprobante.fechahora) * 100) + Day(comprobante.fechahora)) >= " + fechaInicial + " AND ((Year(comprobante.fechahora) * 10000) + (Month(comprobante.fechahora) * 100) + Day(comprobante.fechahora)) <= " + fechaFinal;
            // A checked box with Tag 0 never reaches this point, because validarCampos rejects it.
            // An unchecked box skips the customer clause whatever the Tag holds.
            if (this.chkCliente.Checked && (Convert.ToInt32(this.txtCliente.Tag) > 0))
            {
                filtro = filtro + " AND comprobante.Cliente = " + this.txtCliente.Tag;
            }
            // A chosen series overrides the movement type. With a series key of 4 and Egreso
            // checked, only the block = 4 clause is added and the radio buttons are ignored.
            if (Convert.ToInt32(((cFieldValue)this.cmbSerie.SelectedItem).key) > 0)
            {
                filtro = filtro + " AND comprobante.block = " + Convert.ToInt32(((cFieldValue)this.cmbSerie.SelectedItem).key);
            }
            else
            {
                if (this.rbIngreso.Checked)
                {
                    filtro = filtro + " AND (comprobante.Documento = 1 OR comprobante.Documento = 3)";
                }
                if (this.rbEgreso.Checked)
                {
                    filtro = filtro + " AND comprobante.Documento = 2";
                }
            }
            bool esEgreso = false;
            // Total is Subtotal + impuesto1 + impuesto2 - Descuentos, so 100 + 16 + 0 - 10 gives
            // 106. Total_Retenido is the sum of the two withholdings. Only rows with status 1 are
            // read.
            string cmdText = "SELECT DateValue(comprobante.fechahora) as Fecha, comprobante.folio, blockdocumentos.serie, comprobante.Subtotal, comprobante.Descuentos, " + "(comprobante.impuesto1 + comprobante.impuesto2) as IVA, (Comprobante.Subtotal + comprobante.impuesto1 + comprobante.impuesto2 - comprobante.descuentos) as Total, " + "comprobante.retencionIVA as retencionIVA, comprobante.retencionISR as retencionISR, (comprobante.retencionIVA + comprobante.retencionISR) as Total_Retenido, " + "cliente.sys_pk as PKCliente, cliente.codigo as CCodigo, cliente.nombrefiscal as Cliente, Comprobante.Documento from (comprobante " + "inner join cliente on comprobante.cliente = cliente.sys_pk) inner join blockdocumentos on comprobante.block = blockdocumentos.sys_pk " + "WHERE comprobante.status = 1 " + filtro + " ORDER BY cliente.sys_pk, DateValue(comprobante.fechahora);";
            try
            {
                // A null result means obtenerDataset has already shown the query error, so this
                // path returns quietly.
                DataSet set = this.obtenerDataset(cmdText);
                if (set == null)
                {
                    return false;
                }
                // An empty result returns here, before any row is written. Because of this, the
                // closing per-customer row after the loop always has a customer to belong to.
                if (set.Tables[0].Rows.Count < 1)
                {
                    this.msg("No se encontró ningún registro.", MessageBoxIcon.Asterisk);
                    return false;
                }
                // index must always equal lvwDatos.Items.Count, because every cell after the first
                // is added through Items[index]. Each Items.Add below is therefore followed by
                // index++.
                int index = 0;
                // Three groups of accumulators: the current row's signed values, the overall sums
                // written in Totales, and the per-customer sums that are reset at each customer
                // change.
                double subtotal = 0.0;
                double descuentos = 0.0;
                double iva = 0.0;
                double total = 0.0;
                double retencionIVA = 0.0;
                double retencionISR = 0.0;
                double totalRetenido = 0.0;
                double sumSubtotal = 0.0;
                double sumDescuentos = 0.0;
                double sumIVA = 0.0;
                double sumTotal = 0.0;
                double sumRetencionIVA = 0.0;
                double sumRetencionISR = 0.0;
                double sumTotalRetenido = 0.0;
                double cliSubtotal = 0.0;
                double cliDescuentos = 0.0;
                double cliIVA = 0.0;
                double cliTotal = 0.0;
                double cliRetencionIVA = 0.0;
                double cliRetencionISR = 0.0;
                double cliTotalRetenido = 0.0;
                long clienteAnterior = 0L;
                foreach (DataRow row in set.Tables[0].Rows)
                {
                    esEgreso = false;
                    // Rows must arrive sorted by customer key, as the ORDER BY gives. This is a
                    // control break: the per-customer subtotal is written only when the key
                    // changes, so any other order would split a customer into several groups. A
                    // previous key of 0 marks the first row, which has no earlier group to close.
                    if (Convert.ToInt64(row["PKCliente"]) != clienteAnterior)
                    {
                        if (clienteAnterior != 0L)
                        {
                            // Closing a group writes three items (blank, customer total, blank),
                            // so index advances three times. Two customers with one document each
                            // give 11 rows: header, detail, three closing rows, header, detail,
                            // three closing rows, then Totales.
                            this.addLine(this.lvwDatos, index);
                            index++;
                            this.lvwDatos.Items.Add("Total por cliente:");
                            this.lvwDatos.Items[index].SubItems.Add("");
                            this.lvwDatos.Items[index].SubItems.Add(cliSubtotal.ToString(this.main.currencyFormat));
                            this.lvwDatos.Items[index].SubItems.Add(cliDescuentos.ToString(this.main.currencyFormat));
                            this.lvwDatos.Items[index].SubItems.Add(cliIVA.ToString(this.main.currencyFormat));
                            this.lvwDatos.Items[index].SubItems.Add(cliTotal.ToString(this.main.currencyFormat));
                            this.lvwDatos.Items[index].SubItems.Add(cliRetencionIVA.ToString(this.main.currencyFormat));
                            this.lvwDatos.Items[index].SubItems.Add(cliRetencionISR.ToString(this.main.currencyFormat));
                            this.lvwDatos.Items[index].SubItems.Add(cliTotalRetenido.ToString(this.main.currencyFormat));
                            index++;
                            this.addLine(this.lvwDatos, index);
                            index++;
                            // Reset after the subtotal row is written, so the next customer's sums
                            // start from zero.
                            cliSubtotal = 0.0;
                            cliDescuentos = 0.0;
                            cliIVA = 0.0;
                            cliTotal = 0.0;
                            cliRetencionIVA = 0.0;
                            cliRetencionISR = 0.0;
                            cliTotalRetenido = 0.0;
                        }
                        // The customer header row puts the code in the date column and the name in
                        // the reference column. The seven amount cells are left blank.
                        this.lvwDatos.Items.Add(row["CCodigo"].ToString());
                        this.lvwDatos.Items[index].SubItems.Add(row["Cliente"].ToString());
                        this.lvwDatos.Items[index].SubItems.Add("");
                        this.lvwDatos.Items[index].SubItems.Add("");
                        this.lvwDatos.Items[index].SubItems.Add("");
                        this.lvwDatos.Items[index].SubItems.Add("");
                        this.lvwDatos.Items[index].SubItems.Add("");
                        this.lvwDatos.Items[index].SubItems.Add("");
                        this.lvwDatos.Items[index].SubItems.Add("");
                        index++;
                    }
                    // Only documents matching cMain.TipoDocumento.NotaCredito are negated; every
                    // other Documento value is added as it stands.
                    if (Convert.ToInt16(row["Documento"]) == (int)cMain.TipoDocumento.NotaCredito)
                    {
                        esEgreso = true;
                    }
                    // Documento 2, the type the Egreso option selects, is negated before it is
                    // added to the row, the customer and the overall sums. A 100 total followed by
                    // a 30 Egreso gives a customer total of 70.
                    if (!esEgreso)
                    {
                        // These column names differ in case from the SELECT aliases, and DataRow
                        // lookup ignores case, so they still match. Both branches update the same
                        // fourteen sums, so a change to one branch must be made in the other as
                        // well.
                        subtotal = Convert.ToDouble(row["SubTotal"]);
                        sumSubtotal += subtotal;
                        descuentos = Convert.ToDouble(row["Descuentos"]);
                        sumDescuentos += descuentos;
                        iva = Convert.ToDouble(row["IVA"]);
                        sumIVA += iva;
                        total = Convert.ToDouble(row["Total"]);
                        sumTotal += total;
                        retencionIVA = Convert.ToDouble(row["RetencionIVA"]);
                        sumRetencionIVA += retencionIVA;
                        retencionISR = Convert.ToDouble(row["RetencionISR"]);
                        sumRetencionISR += retencionISR;
                        totalRetenido = Convert.ToDouble(row["Total_Retenido"]);
                        sumTotalRetenido += totalRetenido;
                        cliSubtotal += subtotal;
                        cliDescuentos += descuentos;
                        cliIVA += iva;
                        cliTotal += total;
                        cliRetencionIVA += retencionIVA;
                        cliRetencionISR += retencionISR;
                        cliTotalRetenido += totalRetenido;
                    }
                    else
                    {
                        // Discounts and withholdings are negated along with the rest, so the shown
                        // row still satisfies Total = SubTotal + IVA - Descuentos. For example,
                        // 100, 16 and 10 become -100, -16, -10 and a total of -106.
                        subtotal = -Convert.ToDouble(row["SubTotal"]);
                        sumSubtotal += subtotal;
                        descuentos = -Convert.ToDouble(row["Descuentos"]);
                        sumDescuentos += descuentos;
                        iva = -Convert.ToDouble(row["IVA"]);
                        sumIVA += iva;
                        total = -Convert.ToDouble(row["Total"]);
                        sumTotal += total;
                        retencionIVA = -Convert.ToDouble(row["RetencionIVA"]);
                        sumRetencionIVA += retencionIVA;
                        retencionISR = -Convert.ToDouble(row["RetencionISR"]);
                        sumRetencionISR += retencionISR;
                        totalRetenido = -Convert.ToDouble(row["Total_Retenido"]);
                        sumTotalRetenido += totalRetenido;
                        cliSubtotal += subtotal;
                        cliDescuentos += descuentos;
                        cliIVA += iva;
                        cliTotal += total;
                        cliRetencionIVA += retencionIVA;
                        cliRetencionISR += retencionISR;
                        cliTotalRetenido += totalRetenido;
                    }
                    // Fecha comes from DateValue in the SQL and is cast directly to DateTime. It
                    // is shown in the short date format of the current culture.
                    this.lvwDatos.Items.Add(((DateTime)row["Fecha"]).ToShortDateString());
                    // The reference cell is whatever main.referencia builds from the integer folio
                    // and the series text.
                    this.lvwDatos.Items[index].SubItems.Add(this.main.referencia(Convert.ToInt32(row["folio"]), row["serie"].ToString()));
                    this.lvwDatos.Items[index].SubItems.Add(subtotal.ToString(this.main.currencyFormat));
                    this.lvwDatos.Items[index].SubItems.Add(descuentos.ToString(this.main.currencyFormat));
                    this.lvwDatos.Items[index].SubItems.Add(iva.ToString(this.main.currencyFormat));
                    this.lvwDatos.Items[index].SubItems.Add(total.ToString(this.main.currencyFormat));
                    this.lvwDatos.Items[index].SubItems.Add(retencionIVA.ToString(this.main.currencyFormat));
                    this.lvwDatos.Items[index].SubItems.Add(retencionISR.ToString(this.main.currencyFormat));
                    this.lvwDatos.Items[index].SubItems.Add(totalRetenido.ToString(this.main.currencyFormat));
                    index++;
                    // Set only after the row is written, so the next row is compared with this
                    // customer.
                    clienteAnterior = Convert.ToInt64(row["PKCliente"]);
                }
                // Closes the last customer's group, which the change check inside the loop never
                // reaches, and then writes the overall totals.
                this.addLine(this.lvwDatos, index);
                index++;
                this.lvwDatos.Items.Add("Total por cliente:");
                this.lvwDatos.Items[index].SubItems.Add("");
                this.lvwDatos.Items[index].SubItems.Add(cliSubtotal.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(cliDescuentos.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(cliIVA.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(cliTotal.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(cliRetencionIVA.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(cliRetencionISR.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(cliTotalRetenido.ToString(this.main.currencyFormat));
                index++;
                this.addLine(this.lvwDatos, index);
                index++;
                // index is not advanced after Totales because no row follows it. Export is enabled
                // only once this last row exists.
                this.lvwDatos.Items.Add("Totales");
                this.lvwDatos.Items[index].SubItems.Add("");
                this.lvwDatos.Items[index].SubItems.Add(sumSubtotal.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(sumDescuentos.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(sumIVA.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(sumTotal.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(sumRetencionIVA.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(sumRetencionISR.ToString(this.main.currencyFormat));
                this.lvwDatos.Items[index].SubItems.Add(sumTotalRetenido.ToString(this.main.currencyFormat));
                this.tsCustomerExport.Enabled = true;
                return true;
            }
            catch (Exception exception)
            {
                // An exception part way through leaves a partly filled list with export still
                // disabled.
                this.msg("Error al ejecutar reporte." + exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Fills the series combo from BlockDocumentos in key order. A failure shows the raw
        /// exception message and returns false, which the Load handler does not check.
        /// </summary>
        private bool loadSerie()
        {
            try
            {
                this.cmbSerie.Items.Clear();
                // Key 0 is reserved for this entry; the report adds no block clause for it.
                this.cmbSerie.Items.Add(new cFieldValue(0, "<Todos>"));
                OleDbCommand selectCommand = this.connection.CreateCommand();
                selectCommand.CommandText = "Select Sys_PK, Serie from BlockDocumentos Order By Sys_PK";
                selectCommand.CommandType = CommandType.Text;
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    this.cmbSerie.Items.Add(new cFieldValue(Convert.ToInt64(row["Sys_PK"]), row["Serie"].ToString()));
                }
                if (this.cmbSerie.Items.Count > 0)
                {
                    this.cmbSerie.SelectedItem = this.cmbSerie.Items[0];
                }
                dataSet.Dispose();
                dataSet = null;
                adapter = null;
                selectCommand = null;
                return true;
            }
            catch (Exception exception)
            {
                this.msg(exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// On failure this shows its own message and returns null. The caller then returns false
        /// without showing a second message.
        /// </summary>
        private DataSet obtenerDataset(string sql)
        {
            try
            {
                OleDbCommand command = this.connection.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = sql;
                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                DataSet dataSet = new DataSet();
                // Fill opens a closed connection for the duration of the query and closes it
                // again. The caller reads only Tables[0].
                adapter.Fill(dataSet);
                return dataSet;
            }
            catch (Exception exception)
            {
                this.msg("Error al ejecutar consulta. " + exception.Message, MessageBoxIcon.Exclamation);
                return null;
            }
        }

        private void msg(string mensaje, MessageBoxIcon icon)
        {
            // Uses the form's title as the caption, so every message is captioned Ingresos por
            // cliente.
            MessageBox.Show(mensaje, this.Text, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// A false result with an empty main.message shows no dialog at all.
        /// </summary>
        private void tsCustomerExport_Click(object sender, EventArgs e)
        {
            // Exports the list view as it appears on screen, including header, separator and total
            // rows. The button is enabled only after a complete run.
            if (this.main.exportToExcel(this.lvwDatos, ""))
            {
                this.msg("Archivo exportado correctamente.", MessageBoxIcon.Asterisk);
            }
            else if (this.main.message != "")
            {
                this.msg("Error al exportar archivo a excel. " + this.main.message, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Rejects a checked customer box with no customer picked. A Tag that was never set is
        /// null, and Convert turns that into 0, so it is rejected the same way.
        /// </summary>
        private bool validarCampos()
        {
            try
            {
                if (this.chkCliente.Checked && (Convert.ToInt64(this.txtCliente.Tag) == 0L))
                {
                    this.msg("No se ha seleccionado ningún cliente", MessageBoxIcon.Asterisk);
                    this.btnBuscar.Focus();
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception during the check counts as invalid and shows no message.
                return false;
            }
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets Form release the controls
        /// and the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, sets their layout, and attaches every event handler in this class;
        /// none is wired elsewhere. The search and export buttons start disabled, and the column
        /// order set here is the order in which ejecutarReporte fills the cells.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgInformeCliente));
            this.gbFiltro = new GroupBox();
            this.lblTipo = new Label();
            this.txtCliente = new TextBox();
            this.btnBuscar = new Button();
            this.rbTodos = new RadioButton();
            this.btnEjecutar = new Button();
            this.rbEgreso = new RadioButton();
            this.rbIngreso = new RadioButton();
            this.cmbSerie = new ComboBox();
            this.lblSerie = new Label();
            this.lblCliente = new Label();
            this.chkCliente = new CheckBox();
            this.dtFInicial = new DateTimePicker();
            this.lblFFinal = new Label();
            this.dtFFinal = new DateTimePicker();
            this.lblFInicial = new Label();
            this.lvwDatos = new ListView();
            this.clmFecha = new ColumnHeader();
            this.colReferencia = new ColumnHeader();
            this.clmSubtotal = new ColumnHeader();
            this.clmDescuentos = new ColumnHeader();
            this.clmIVA = new ColumnHeader();
            this.colTotal = new ColumnHeader();
            this.colRetencion = new ColumnHeader();
            this.colRetencionISR = new ColumnHeader();
            this.colTotalRetenido = new ColumnHeader();
            this.toolStrip3 = new ToolStrip();
            this.tsCustomerExport = new ToolStripButton();
            this.btnCerrar = new Button();
            this.gbFiltro.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFiltro
            // 
            this.gbFiltro.Controls.Add(this.lblTipo);
            this.gbFiltro.Controls.Add(this.txtCliente);
            this.gbFiltro.Controls.Add(this.btnBuscar);
            this.gbFiltro.Controls.Add(this.rbTodos);
            this.gbFiltro.Controls.Add(this.btnEjecutar);
            this.gbFiltro.Controls.Add(this.rbEgreso);
            this.gbFiltro.Controls.Add(this.rbIngreso);
            this.gbFiltro.Controls.Add(this.cmbSerie);
            this.gbFiltro.Controls.Add(this.lblSerie);
            this.gbFiltro.Controls.Add(this.lblCliente);
            this.gbFiltro.Controls.Add(this.chkCliente);
            this.gbFiltro.Controls.Add(this.dtFInicial);
            this.gbFiltro.Controls.Add(this.lblFFinal);
            this.gbFiltro.Controls.Add(this.dtFFinal);
            this.gbFiltro.Controls.Add(this.lblFInicial);
            this.gbFiltro.Dock = DockStyle.Top;
            this.gbFiltro.Location = new Point(0, 0);
            this.gbFiltro.Name = "gbFiltro";
            this.gbFiltro.Size = new Size(789, 175);
            this.gbFiltro.TabIndex = 6;
            this.gbFiltro.TabStop = false;
            this.gbFiltro.Text = "Criterios de selección";
            // 
            // lblTipo
            // 
            this.lblTipo.AutoSize = true;
            this.lblTipo.Location = new Point(538, 25);
            this.lblTipo.Name = "lblTipo";
            this.lblTipo.Size = new Size(99, 13);
            this.lblTipo.TabIndex = 13;
            this.lblTipo.Text = "Tipo de movimiento";
            // 
            // txtCliente
            // 
            this.txtCliente.Location = new Point(125, 78);
            this.txtCliente.Name = "txtCliente";
            this.txtCliente.ReadOnly = true;
            this.txtCliente.Size = new Size(309, 20);
            this.txtCliente.TabIndex = 12;
            // 
            // btnBuscar
            // 
            this.btnBuscar.Enabled = false;
            this.btnBuscar.Image = (Image)resources.GetObject("btnBuscar.Image");
            this.btnBuscar.Location = new Point(440, 76);
            this.btnBuscar.Name = "btnBuscar";
            this.btnBuscar.Size = new Size(23, 23);
            this.btnBuscar.TabIndex = 4;
            this.btnBuscar.UseVisualStyleBackColor = true;
            this.btnBuscar.Click += new EventHandler(this.btnBuscar_Click);
            // 
            // rbTodos
            // 
            this.rbTodos.AutoSize = true;
            this.rbTodos.Checked = true;
            this.rbTodos.Location = new Point(541, 95);
            this.rbTodos.Name = "rbTodos";
            this.rbTodos.Size = new Size(55, 17);
            this.rbTodos.TabIndex = 8;
            this.rbTodos.TabStop = true;
            this.rbTodos.Text = "Todos";
            this.rbTodos.UseVisualStyleBackColor = true;
            // 
            // btnEjecutar
            // 
            this.btnEjecutar.Location = new Point(662, 143);
            this.btnEjecutar.Name = "btnEjecutar";
            this.btnEjecutar.Size = new Size(106, 23);
            this.btnEjecutar.TabIndex = 9;
            this.btnEjecutar.Text = "&Ejecutar reporte";
            this.btnEjecutar.UseVisualStyleBackColor = true;
            this.btnEjecutar.Click += new EventHandler(this.btnEjecutar_Click);
            // 
            // rbEgreso
            // 
            this.rbEgreso.AutoSize = true;
            this.rbEgreso.Location = new Point(541, 72);
            this.rbEgreso.Name = "rbEgreso";
            this.rbEgreso.Size = new Size(58, 17);
            this.rbEgreso.TabIndex = 7;
            this.rbEgreso.TabStop = true;
            this.rbEgreso.Text = "Egreso";
            this.rbEgreso.UseVisualStyleBackColor = true;
            // 
            // rbIngreso
            // 
            this.rbIngreso.AutoSize = true;
            this.rbIngreso.Location = new Point(541, 47);
            this.rbIngreso.Name = "rbIngreso";
            this.rbIngreso.Size = new Size(60, 17);
            this.rbIngreso.TabIndex = 6;
            this.rbIngreso.TabStop = true;
            this.rbIngreso.Text = "Ingreso";
            this.rbIngreso.UseVisualStyleBackColor = true;
            // 
            // cmbSerie
            // 
            this.cmbSerie.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSerie.FormattingEnabled = true;
            this.cmbSerie.Location = new Point(92, 111);
            this.cmbSerie.Name = "cmbSerie";
            this.cmbSerie.Size = new Size(157, 21);
            this.cmbSerie.TabIndex = 5;
            // 
            // lblSerie
            // 
            this.lblSerie.AutoSize = true;
            this.lblSerie.Location = new Point(17, 114);
            this.lblSerie.Name = "lblSerie";
            this.lblSerie.Size = new Size(69, 13);
            this.lblSerie.TabIndex = 7;
            this.lblSerie.Text = "Serie interna:";
            // 
            // lblCliente
            // 
            this.lblCliente.AutoSize = true;
            this.lblCliente.Location = new Point(17, 81);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Size = new Size(100, 13);
            this.lblCliente.TabIndex = 6;
            this.lblCliente.Text = "Seleccionar cliente:";
            // 
            // chkCliente
            // 
            this.chkCliente.AutoSize = true;
            this.chkCliente.Location = new Point(20, 51);
            this.chkCliente.Name = "chkCliente";
            this.chkCliente.Size = new Size(116, 17);
            this.chkCliente.TabIndex = 3;
            this.chkCliente.Text = "Seleccionar cliente";
            this.chkCliente.UseVisualStyleBackColor = true;
            this.chkCliente.CheckedChanged += new EventHandler(this.chkCliente_CheckedChanged);
            // 
            // dtFInicial
            // 
            this.dtFInicial.Format = DateTimePickerFormat.Short;
            this.dtFInicial.Location = new Point(92, 25);
            this.dtFInicial.Name = "dtFInicial";
            this.dtFInicial.Size = new Size(150, 20);
            this.dtFInicial.TabIndex = 1;
            // 
            // lblFFinal
            // 
            this.lblFFinal.AutoSize = true;
            this.lblFFinal.Location = new Point(245, 28);
            this.lblFFinal.Name = "lblFFinal";
            this.lblFFinal.Size = new Size(62, 13);
            this.lblFFinal.TabIndex = 4;
            this.lblFFinal.Text = "Fecha final:";
            // 
            // dtFFinal
            // 
            this.dtFFinal.Format = DateTimePickerFormat.Short;
            this.dtFFinal.Location = new Point(313, 25);
            this.dtFFinal.Name = "dtFFinal";
            this.dtFFinal.Size = new Size(150, 20);
            this.dtFFinal.TabIndex = 2;
            // 
            // lblFInicial
            // 
            this.lblFInicial.AutoSize = true;
            this.lblFInicial.Location = new Point(17, 28);
            this.lblFInicial.Name = "lblFInicial";
            this.lblFInicial.Size = new Size(69, 13);
            this.lblFInicial.TabIndex = 3;
            this.lblFInicial.Text = "Fecha inicial:";
            // 
            // lvwDatos
            // 
            this.lvwDatos.Columns.AddRange(new ColumnHeader[] {
                this.clmFecha,
                this.colReferencia,
                this.clmSubtotal,
                this.clmDescuentos,
                this.clmIVA,
                this.colTotal,
                this.colRetencion,
                this.colRetencionISR,
                this.colTotalRetenido});
            this.lvwDatos.Dock = DockStyle.Top;
            this.lvwDatos.FullRowSelect = true;
            this.lvwDatos.GridLines = true;
            this.lvwDatos.HideSelection = false;
            this.lvwDatos.Location = new Point(0, 202);
            this.lvwDatos.MultiSelect = false;
            this.lvwDatos.Name = "lvwDatos";
            this.lvwDatos.Size = new Size(789, 324);
            this.lvwDatos.TabIndex = 10;
            this.lvwDatos.UseCompatibleStateImageBehavior = false;
            this.lvwDatos.View = View.Details;
            // 
            // clmFecha
            // 
            this.clmFecha.Text = "Fecha";
            this.clmFecha.Width = 80;
            // 
            // colReferencia
            // 
            this.colReferencia.Text = "Referencia";
            this.colReferencia.Width = 100;
            // 
            // clmSubtotal
            // 
            this.clmSubtotal.Text = "SubTotal";
            this.clmSubtotal.TextAlign = HorizontalAlignment.Right;
            this.clmSubtotal.Width = 100;
            // 
            // clmDescuentos
            // 
            this.clmDescuentos.Text = "Descuentos";
            this.clmDescuentos.TextAlign = HorizontalAlignment.Right;
            this.clmDescuentos.Width = 100;
            // 
            // clmIVA
            // 
            this.clmIVA.Text = "IVA";
            this.clmIVA.TextAlign = HorizontalAlignment.Right;
            this.clmIVA.Width = 100;
            // 
            // colTotal
            // 
            this.colTotal.Text = "Total";
            this.colTotal.TextAlign = HorizontalAlignment.Right;
            this.colTotal.Width = 100;
            // 
            // colRetencion
            // 
            this.colRetencion.Text = "Retención IVA";
            this.colRetencion.TextAlign = HorizontalAlignment.Right;
            this.colRetencion.Width = 100;
            // 
            // colRetencionISR
            // 
            this.colRetencionISR.Text = "Retención ISR";
            this.colRetencionISR.TextAlign = HorizontalAlignment.Right;
            this.colRetencionISR.Width = 100;
            // 
            // colTotalRetenido
            // 
            this.colTotalRetenido.Text = "Total retenido";
            this.colTotalRetenido.TextAlign = HorizontalAlignment.Right;
            this.colTotalRetenido.Width = 100;
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new ToolStripItem[] {
                this.tsCustomerExport});
            this.toolStrip3.Location = new Point(0, 175);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new Size(789, 27);
            this.toolStrip3.TabIndex = 17;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // tsCustomerExport
            // 
            this.tsCustomerExport.Enabled = false;
            this.tsCustomerExport.Image = (Image)resources.GetObject("tsCustomerExport.Image");
            this.tsCustomerExport.ImageScaling = ToolStripItemImageScaling.None;
            this.tsCustomerExport.ImageTransparentColor = Color.Magenta;
            this.tsCustomerExport.Name = "tsCustomerExport";
            this.tsCustomerExport.Size = new Size(73, 24);
            this.tsCustomerExport.Text = "Exportar";
            this.tsCustomerExport.Click += new EventHandler(this.tsCustomerExport_Click);
            // 
            // btnCerrar
            // 
            this.btnCerrar.DialogResult = DialogResult.Cancel;
            this.btnCerrar.Location = new Point(675, 532);
            this.btnCerrar.Name = "btnCerrar";
            this.btnCerrar.Size = new Size(102, 23);
            this.btnCerrar.TabIndex = 11;
            this.btnCerrar.Text = "Cerrar ventana";
            this.btnCerrar.UseVisualStyleBackColor = true;
            this.btnCerrar.Click += new EventHandler(this.btnCerrar_Click);
            // 
            // dlgInformeCliente
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.CancelButton = this.btnCerrar;
            this.ClientSize = new Size(789, 568);
            this.Controls.Add(this.lvwDatos);
            this.Controls.Add(this.toolStrip3);
            this.Controls.Add(this.btnCerrar);
            this.Controls.Add(this.gbFiltro);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgInformeCliente";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Ingresos por cliente";
            this.Load += new EventHandler(this.dlgInformeCliente_Load);
            this.gbFiltro.ResumeLayout(false);
            this.gbFiltro.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
