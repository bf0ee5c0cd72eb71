/*
 * Builds the document editor by hand. It loads its lists and product grid over the OleDb
 * connection, recalculates totals whenever a line or amount changes, and saves the header, lines
 * and local taxes in one transaction. The caller sets cM and the retention rates, then calls
 * addNew or load; both run listas, which fills the combos and attaches the grid handlers. totales
 * keeps subtotal, IVA and retentions in fields that save reads, and save rounds each line the same
 * way, so the stored lines add up to the header. A document that already has a ut_CFD row opens
 * with editing disabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CFDFunctions;
using EDAS.eMSAccess;
using EDOInvoice;

namespace UIInvoice
{
    /// <summary>
    /// Editor de comprobantes (factura, nota de crédito, recibo): cliente, block y folio, fecha,
    /// estatus, divisa, datos de pago, cuenta predial de un recibo de arrendamiento, conceptos con
    /// su IVA, retenciones, IEPS, ISH, descuento, impuestos locales y notas. Un comprobante con
    /// CFD se abre sólo para consulta.
    /// </summary>
    public class dlgComprobante : Form
    {
        /// <summary>
        /// Must be assigned before addNew or load, since nearly every step reads its connection.
        /// </summary>
        public cMain cM;
        /// <summary>
        /// Set true only after save succeeds; both buttons hide the form rather than closing it.
        /// </summary>
        public bool buttonOK = false;
        /// <summary>Tasas (%) de retención de IVA e ISR que aplican a este tipo de comprobante.</summary>
        public double tasaRetencionIVA = 0, tasaRetencionISR = 0;
        /// <summary>
        /// The header record; addNew or load sets its state, and save calls update on it inside the
        /// transaction.
        /// </summary>
        public Comprobante comprobante = new Comprobante();
        /// <summary>
        /// Local retained and transferred taxes, edited through dlgOtrosImpuestosLocales and
        /// written to OtrosImpuestosLocales rows by save.
        /// </summary>
        private cOtrosImpuestosLocales locales = new cOtrosImpuestosLocales();
        /// <summary>
        /// documento picks the block list and the title; tipoRecibo 1 marks a lease receipt, which
        /// enables and requires the property account.
        /// </summary>
        private int documento, tipoRecibo;
        /// <summary>
        /// When true, totales and save apply tasaRetencionIVA and tasaRetencionISR to every line;
        /// when false, both retentions are zero.
        /// </summary>
        private bool retenciones;
        private ComboBox cmbCliente = new ComboBox(), cmbBlock = new ComboBox(), cmbStatus = new ComboBox(), cmbDivisa = new ComboBox(), cmbPago = new ComboBox();
        private DateTimePicker dtFecha = new DateTimePicker();
        private Label lblFolio = new Label(), lblTotales = new Label();
        private TextBox txtTipoCambio = new TextBox(), txtFormaPago = new TextBox(), txtMetodoPago = new TextBox(), txtCondiciones = new TextBox(), txtCuenta = new TextBox();
        private TextBox txtPredial = new TextBox(), txtDescuento = new TextBox(), txtIEPS = new TextBox(), txtISH = new TextBox(), txtNotas = new TextBox();
        private DataGridView dgLineas = new DataGridView();
        private Button btnLocales = new Button(), btnAceptar = new Button(), btnCancelar = new Button();

        public dlgComprobante()
        {
            this.Text = "Comprobante";
            this.ClientSize = new Size(760, 560);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            // Row cursor that campo reads each time it runs, so each y += moves the following
            // fields down one row.
            int y = 12;
            // Places the label at x and the control 95 pixels to its right on the current row.
            Action<string, Control, int, int> campo = (label, c, x, width) =>
            {
                this.Controls.Add(new Label() { Text = label, Location = new Point(x, y + 3), AutoSize = true });
                c.Location = new Point(x + 95, y);
                c.Width = width;
                this.Controls.Add(c);
            };
            foreach (ComboBox c in new ComboBox[] { cmbCliente, cmbBlock, cmbStatus, cmbDivisa, cmbPago }) c.DropDownStyle = ComboBoxStyle.DropDownList;
            // The keys 1 and 2 are what save stores in FormaPago and what load selects again.
            cmbPago.Items.AddRange(new object[] { new cFieldValue(1, "Contado"), new cFieldValue(2, "Crédito") });
            cmbPago.SelectedIndex = 0;
            campo("Cliente:", cmbCliente, 12, 270); campo("Block:", cmbBlock, 390, 120); lblFolio.Location = new Point(610, y + 3); lblFolio.AutoSize = true; this.Controls.Add(lblFolio); y += 28;
            campo("Fecha:", dtFecha, 12, 170); campo("Estatus:", cmbStatus, 390, 120); y += 28;
            campo("Divisa:", cmbDivisa, 12, 90); campo("Tipo de cambio:", txtTipoCambio, 390, 80); y += 28;
            campo("Forma de pago:", txtFormaPago, 12, 270); campo("Método de pago:", txtMetodoPago, 390, 250); y += 28;
            campo("Condiciones:", txtCondiciones, 12, 270); campo("Cuenta de pago:", txtCuenta, 390, 250); y += 28;
            campo("Cuenta predial:", txtPredial, 12, 270); campo("Pago:", cmbPago, 390, 120); y += 32;
            dgLineas.Location = new Point(12, y);
            dgLineas.Size = new Size(736, 220);
            dgLineas.AllowUserToAddRows = true;
            // After listas, each cell in this column holds the product Sys_PK as a long, and
            // CellFormatting shows its Descripcion instead.
            dgLineas.Columns.Add(new DataGridViewComboBoxColumn() { Name = "Producto", HeaderText = "Concepto", Width = 300 });
            foreach (string c in new string[] { "Cantidad", "Unidad", "Precio", "IVA" }) dgLineas.Columns.Add(c, c == "IVA" ? "IVA %" : c);
            // Recomputes totals on any cell edit; listas attaches a second handler that fills a
            // line from its product.
            dgLineas.CellValueChanged += (s, e) => totales();
            this.Controls.Add(dgLineas);
            y += 228;
            campo("Descuento:", txtDescuento, 12, 90); campo("IEPS:", txtIEPS, 220, 80); campo("ISH:", txtISH, 420, 80); y += 28;
            campo("Notas:", txtNotas, 12, 400);
            btnLocales.Text = "Impuestos locales";
            btnLocales.Location = new Point(520, y);
            btnLocales.Width = 130;
            btnLocales.Click += (s, e) => impuestosLocales();
            this.Controls.Add(btnLocales);
            y += 32;
            lblTotales.Location = new Point(12, y);
            lblTotales.Size = new Size(736, 36);
            this.Controls.Add(lblTotales);
            foreach (TextBox t in new TextBox[] { txtDescuento, txtIEPS, txtISH }) t.TextChanged += (s, e) => totales();
            btnAceptar.Text = "&Aceptar";
            btnAceptar.Location = new Point(592, 524);
            // When save returns false the form stays open so the entries can be corrected.
            btnAceptar.Click += (s, e) => { if (save()) { buttonOK = true; Hide(); } };
            btnCancelar.Text = "&Cancelar";
            btnCancelar.DialogResult = DialogResult.Cancel;
            btnCancelar.Location = new Point(673, 524);
            btnCancelar.Click += (s, e) => { buttonOK = false; Hide(); };
            this.Controls.Add(btnAceptar);
            this.Controls.Add(btnCancelar);
            this.CancelButton = btnCancelar;
        }

        private void fill(ComboBox cmb, string sql, params object[] values)
        {
            // Each value binds to the next positional ? in order, since OleDb ignores parameter
            // names.
            OleDbCommand cmd = cM.connection.CreateCommand();
            cmd.CommandText = sql;
            foreach (object v in values) cmd.Parameters.AddWithValue("?", v);
            DataTable dt = new DataTable();
            new OleDbDataAdapter(cmd).Fill(dt);
            cmb.Items.Clear();
            // Column 0 of the query becomes the item key and column 1 its text; the first item is
            // preselected whenever the query returned rows.
            foreach (DataRow r in dt.Rows) cmb.Items.Add(new cFieldValue(Convert.ToInt64(r[0]), r[1].ToString()));
            if (cmb.Items.Count > 0) cmb.SelectedIndex = 0;
        }

        private void select(ComboBox cmb, long key)
        {
            // When no item matches, the selection made by fill stays; with equal keys the last
            // match wins.
            foreach (cFieldValue c in cmb.Items) if (Convert.ToInt64(c.key) == key) cmb.SelectedItem = c;
        }

        /// <summary>
        /// Returns 0 when nothing is selected, as when a list query returned no rows.
        /// </summary>
        private static long key(ComboBox cmb) { return cmb.SelectedItem == null ? 0 : Convert.ToInt64(((cFieldValue)cmb.SelectedItem).key); }

        private static double num(object v)
        {
            double n;
            // Null, or text that does not parse, gives 0. Parsing uses the invariant culture
            // without thousands separators, so "1.5" gives 1.5 while "1,5" and "1,500" give 0.
            return v != null && double.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        /// <summary>
        /// Runs once per addNew or load, and every run attaches its handlers again.
        /// </summary>
        private void listas()
        {
            fill(cmbCliente, "SELECT Sys_PK, NombreFiscal FROM Cliente ORDER BY NombreFiscal");
            // Only blocks for the current documento are listed, so documento must be set before
            // this call.
            fill(cmbBlock, "SELECT Sys_PK, Serie FROM BlockDocumentos WHERE Documento=? ORDER BY Serie", documento);
            fill(cmbStatus, "SELECT ID, Const FROM cStatus WHERE ID<>99 ORDER BY ID");
            fill(cmbDivisa, "SELECT Sys_PK, Codigo FROM Divisa ORDER BY Sys_PK");
            DataGridViewComboBoxColumn productos = (DataGridViewComboBoxColumn)dgLineas.Columns["Producto"];
            OleDbCommand cmd = cM.connection.CreateCommand();
            cmd.CommandText = "SELECT Sys_PK, Codigo, Descripcion, Unidad, Precio, Impuesto1 FROM Producto ORDER BY Descripcion";
            DataTable dt = new DataTable();
            new OleDbDataAdapter(cmd).Fill(dt);
            // The product table stays captured by the handlers below, which look products up in it
            // by Sys_PK.
            productos.DataSource = dt;
            productos.ValueMember = "Sys_PK";
            productos.DisplayMember = "Descripcion";
            productos.ValueType = typeof(long);
            // Attached after fill has already preselected the first block, so the first folio
            // comes from the explicit folio() call in addNew.
            cmbBlock.SelectedIndexChanged += (s, e) => folio();
            dgLineas.CellValueChanged += (s, e) =>
            {
                // Only product changes in real rows matter here; header cells report RowIndex -1.
                if (e.ColumnIndex != 0 || e.RowIndex < 0) return;
                DataGridViewRow row = dgLineas.Rows[e.RowIndex];
                // Mono's combo cell commits the item's text: the chosen item gives the key, which
                // the new row takes once its edit has ended (until then it reads no value back)
                ComboBox cb = dgLineas.EditingControl as ComboBox;
                if (!(row.Cells[0].Value is long) && cb != null && cb.SelectedItem is DataRowView)
                {
                    object pk = ((DataRowView)cb.SelectedItem)["Sys_PK"];
                    if (row.IsNewRow) BeginInvoke(new Action(() => row.Cells[0].Value = pk)); else row.Cells[0].Value = pk;
                    return;
                }
                // Assigning the key above raises this event again, and that pass lands here; when
                // no product has the key, the line is left as it is.
                DataRow[] p = dt.Select("Sys_PK=" + Convert.ToInt64(row.Cells[0].Value));
                if (p.Length == 0) return;
                // A quantity already typed is kept; only an empty one defaults to 1.
                if (row.Cells["Cantidad"].Value == null) row.Cells["Cantidad"].Value = "1";
                row.Cells["Unidad"].Value = p[0]["Unidad"].ToString();
                // Price and IVA rate are written as invariant-culture text, so num reads them back
                // unchanged; for example, 150.5 stays "150.5".
                row.Cells["Precio"].Value = Convert.ToDouble(p[0]["Precio"]).ToString(CultureInfo.InvariantCulture);
                row.Cells["IVA"].Value = Convert.ToDouble(p[0]["Impuesto1"]).ToString(CultureInfo.InvariantCulture);
            };
            dgLineas.EditingControlShowing += (s, e) =>
            {
                ComboBox cb = e.Control as ComboBox;
                if (cb == null) return;
                cb.SelectionChangeCommitted -= productoElegido;
                // Removing before adding keeps a single subscription when the grid shows the same
                // editing control again.
                cb.SelectionChangeCommitted += productoElegido;
            };
            dgLineas.CellFormatting += (s, e) =>
            {
                // Leaves other columns, and values not yet converted to a long, untouched.
                if (e.ColumnIndex != 0 || !(e.Value is long)) return;
                DataRow[] p = dt.Select("Sys_PK=" + e.Value);
                if (p.Length > 0) { e.Value = p[0]["Descripcion"]; e.FormattingApplied = true; }
            };
        }

        /// <summary>Mono's combo cell tells the grid of no change: the product chosen in a line's list is committed at once.</summary>
        private void productoElegido(object sender, EventArgs e)
        {
            dgLineas.EndEdit();
        }

        private void folio()
        {
            // Only a new document previews a folio; load shows the stored one.
            if (comprobante.currentAction != eTable.enumobjActions.actInsert) return;
            BlockDocumentos b = new BlockDocumentos();
            b.connection = cM.connection;
            // Only a preview: save reads the block again inside its transaction and increments
            // FUltimo there. An unknown block or no selection clears the label.
            lblFolio.Text = b.loadBySys_PK(key(cmbBlock)) ? "Folio: " + (b.FUltimo + 1) : "";
        }

        /// <summary>Un comprobante nuevo; variant 1 es la factura o nota con retenciones, o el recibo de arrendamiento.</summary>
        public void addNew(int documento, int variant)
        {
            // Example: documento 1 with variant 1 is a factura with retentions and tipoRecibo 0;
            // documento 3 with variant 1 is a lease receipt, with retentions on and the predial
            // box enabled.
            this.documento = documento;
            tipoRecibo = documento == 3 ? variant : 0;
            retenciones = variant == 1 || documento == 3;
            comprobante.connection = cM.connection;
            comprobante.addNew();
            locales.connection = cM.connection;
            // Fills cmbBlock with the blocks of documento, which folio reads next.
            listas();
            folio();
            txtTipoCambio.Text = "1";
            txtPredial.Enabled = tipoRecibo == 1;
            // Titles are indexed by documento, so only 0 to 3 are accepted; any other value throws
            // IndexOutOfRangeException.
            this.Text = new string[] { "", "Factura", "Nota de crédito", "Recibo" }[documento] + (tipoRecibo == 1 ? " de arrendamiento" : "");
            totales();
        }

        public bool load(long pk)
        {
            comprobante.connection = cM.connection;
            if (!comprobante.loadBySys_PK(pk))
            {
                cM.showMsg("Error al cargar el comprobante. " + comprobante.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            documento = comprobante.Documento;
            // TipoRecibo, IDivisa and FormaPago go through num, so a null or unparsable value
            // reads as 0.
            tipoRecibo = (int)num(comprobante.field("TipoRecibo").value);
            // The flag is not stored. It is on whenever either stored retention is above zero, so
            // a document saved with zero retentions reloads with them off.
            retenciones = comprobante.RetencionISR > 0 || comprobante.RetencionIVA > 0;
            listas();
            select(cmbCliente, Convert.ToInt64(comprobante.field("Cliente").value));
            select(cmbBlock, comprobante.Block);
            select(cmbStatus, comprobante.Status);
            select(cmbDivisa, (long)num(comprobante.field("IDivisa").value));
            select(cmbPago, (long)num(comprobante.field("FormaPago").value));
            lblFolio.Text = "Folio: " + comprobante.Folio;
            dtFecha.Value = comprobante.FechaHora;
            txtTipoCambio.Text = comprobante.field("TipoCambio").value.ToString();
            txtFormaPago.Text = comprobante.field("XMLFormaPago").value.ToString();
            txtMetodoPago.Text = comprobante.field("XMLMetodoPago").value.ToString();
            txtCondiciones.Text = comprobante.field("XMLCondicionesPago").value.ToString();
            txtCuenta.Text = comprobante.field("XMLNumeroCuentaPago").value.ToString();
            txtPredial.Text = comprobante.field("NumeroCuentaPredial").value.ToString();
            txtPredial.Enabled = tipoRecibo == 1;
            txtNotas.Text = comprobante.field("Notas").value.ToString();
            txtDescuento.Text = comprobante.Descuentos.ToString(CultureInfo.InvariantCulture);
            txtIEPS.Text = comprobante.IEPS.ToString(CultureInfo.InvariantCulture);
            txtISH.Text = comprobante.ISH.ToString(CultureInfo.InvariantCulture);
            OleDbCommand cmd = cM.connection.CreateCommand();
            // The IVA percent comes from the product's current Impuesto1, since DComprobante holds
            // the IVA as an amount.
            cmd.CommandText = "SELECT DComprobante.IProducto, DComprobante.Cantidad, DComprobante.Unidad, DComprobante.Precio, Producto.Impuesto1 FROM DComprobante INNER JOIN Producto ON DComprobante.IProducto=Producto.Sys_PK WHERE FKComprobante=? ORDER BY DComprobante.Sys_PK";
            cmd.Parameters.AddWithValue("?", pk);
            DataTable dt = new DataTable();
            new OleDbDataAdapter(cmd).Fill(dt);
            foreach (DataRow r in dt.Rows) dgLineas.Rows.Add(Convert.ToInt64(r[0]), r[1].ToString(), r[2].ToString(), r[3].ToString(), r[4].ToString());
            locales.connection = cM.connection;
            locales.load(pk);
            OleDbCommand cfd = cM.connection.CreateCommand();
            cfd.CommandText = "SELECT COUNT(*) FROM ut_CFD WHERE uf_IVenta=?";
            cfd.Parameters.AddWithValue("?", pk);
            // Any ut_CFD row for this document switches the form to read-only.
            if (Convert.ToInt64(cfd.ExecuteScalar()) > 0)
            {
                // Cancel stays usable to close the form, and the local-tax button stays usable to
                // view; with btnAceptar disabled, impuestosLocales calls disableForm on its
                // dialog.
                foreach (Control c in this.Controls) if (c != btnCancelar && c != btnLocales && !(c is Label)) c.Enabled = false;
                // The grid is enabled again but read-only, so its lines can still be scrolled.
                dgLineas.Enabled = true;
                dgLineas.ReadOnly = true;
                this.Text += " (con CFD, sólo consulta)";
            }
            totales();
            return true;
        }

        private void impuestosLocales()
        {
            dlgOtrosImpuestosLocales dlg = new dlgOtrosImpuestosLocales();
            dlg.setOtrosImpuestoLocales(locales);
            if (!btnAceptar.Enabled) dlg.disableForm();
            dlg.ShowDialog(this);
            // On Mono the owner of a dialog opened from a dialog stays disabled when it hides.
            this.Enabled = true;
            // Changes count only when the dialog was accepted; otherwise the earlier locales stay.
            if (dlg.ButtonOK) locales = dlg.otrosImpuestosLocales;
            dlg.Dispose();
            totales();
        }

        /// <summary>
        /// Written by totales and read by save, which calls totales first.
        /// </summary>
        private double subtotal, iva, retIVA, retISR, total;

        /// <summary>Los totales como las listas los calculan.</summary>
        private void totales()
        {
            // Example line: quantity 2 at price 150.50 with IVA 16 and retention rates 4 and 10
            // gives importe 301, IVA 48.16, Ret. IVA 12.04 and Ret. ISR 30.10, so the total is
            // 307.02 with no discount or other taxes.
            subtotal = iva = retIVA = retISR = 0;
            foreach (DataGridViewRow r in dgLineas.Rows)
            {
                // Skips the placeholder row and lines with no product chosen, which save skips as
                // well.
                if (r.IsNewRow || r.Cells[0].Value == null) continue;
                double importe = num(r.Cells["Cantidad"].Value) * num(r.Cells["Precio"].Value);
                subtotal += importe;
                // Each line is rounded to cents before summing, the same way save computes each
                // DComprobante, so the header equals the sum of its lines.
                iva += Math.Round(importe * num(r.Cells["IVA"].Value) / 100, 2);
                retIVA += retenciones ? Math.Round(importe * tasaRetencionIVA / 100, 2) : 0;
                retISR += retenciones ? Math.Round(importe * tasaRetencionISR / 100, 2) : 0;
            }
            // Discount and retentions subtract, while IEPS, ISH and local transfers add; the text
            // boxes go through num, so an entry that does not parse counts as 0.
            total = subtotal - num(txtDescuento.Text) + iva + num(txtIEPS.Text) + num(txtISH.Text) - retIVA - retISR - locales.TotaldeRetenciones + locales.TotaldeTraslados;
            lblTotales.Text = "Subtotal: " + subtotal.ToString("#,0.00") + "   IVA: " + iva.ToString("#,0.00") + "   Ret. IVA: " + retIVA.ToString("#,0.00")
                + "   Ret. ISR: " + retISR.ToString("#,0.00") + "   Impuestos locales: " + (locales.TotaldeTraslados - locales.TotaldeRetenciones).ToString("#,0.00") + "   Total: " + total.ToString("#,0.00");
        }

        private bool save()
        {
            totales();
            if (cmbCliente.SelectedItem == null || cmbBlock.SelectedItem == null)
            {
                cM.showMsg("Seleccione el cliente y el block del comprobante.", MessageBoxIcon.Asterisk);
                return false;
            }
            // Catches both an empty grid and lines whose quantity or price is zero or unparsable.
            if (subtotal <= 0)
            {
                cM.showMsg("Agregue los conceptos del comprobante.", MessageBoxIcon.Asterisk);
                return false;
            }
            if (tipoRecibo == 1 && txtPredial.Text.Trim() == "")
            {
                cM.showMsg("Escriba el número de cuenta predial del inmueble.", MessageBoxIcon.Asterisk);
                return false;
            }
            // Taken before update, because the catch needs to know whether this was an insert.
            bool nuevo = comprobante.currentAction == eTable.enumobjActions.actInsert;
            OleDbTransaction trans = cM.connection.BeginTransaction();
            try
            {
                BlockDocumentos b = new BlockDocumentos();
                b.connection = cM.connection;
                b.transaction = trans;
                // The block is read inside the transaction, so the folio increment and the
                // document commit or roll back together.
                b.loadBySys_PK(key(cmbBlock));
                comprobante.transaction = trans;
                if (nuevo)
                {
                    // Only a new document takes a folio; an edit keeps its number, Documento and
                    // TipoRecibo.
                    b.FUltimo = b.FUltimo + 1;
                    if (!b.update()) throw new Exception(b.lastError);
                    comprobante.Folio = b.FUltimo;
                    comprobante.Documento = documento;
                    comprobante.field("TipoRecibo").value = tipoRecibo;
                    comprobante.field("uregis").value = DateTime.Now;
                }
                comprobante.Block = key(cmbBlock);
                comprobante.field("Cliente").value = key(cmbCliente);
                comprobante.Status = (int)key(cmbStatus);
                comprobante.FechaHora = dtFecha.Value;
                comprobante.field("IDivisa").value = key(cmbDivisa);
                comprobante.field("FormaPago").value = key(cmbPago);
                // An exchange rate that does not parse is stored as 0.
                comprobante.field("TipoCambio").value = num(txtTipoCambio.Text);
                comprobante.field("XMLFormaPago").value = txtFormaPago.Text.Trim();
                comprobante.field("XMLMetodoPago").value = txtMetodoPago.Text.Trim();
                comprobante.field("XMLCondicionesPago").value = txtCondiciones.Text.Trim();
                comprobante.field("XMLNumeroCuentaPago").value = txtCuenta.Text.Trim();
                comprobante.field("NumeroCuentaPredial").value = txtPredial.Text.Trim();
                comprobante.field("Notas").value = txtNotas.Text.Trim();
                // Header amounts come from totales; Impuesto2 is always written as 0.
                comprobante.Subtotal = subtotal;
                comprobante.Descuentos = num(txtDescuento.Text);
                comprobante.Impuesto1 = iva;
                comprobante.Impuesto2 = 0;
                comprobante.IEPS = num(txtIEPS.Text);
                comprobante.ISH = num(txtISH.Text);
                comprobante.RetencionIVA = retIVA;
                comprobante.RetencionISR = retISR;
                // The deletes and inserts below key on comprobante.sys_PK, so they run only after
                // this update.
                if (!comprobante.update()) throw new Exception(comprobante.lastError);
                OleDbCommand cmd = cM.connection.CreateCommand();
                cmd.Transaction = trans;
                // Lines and local taxes are replaced rather than matched: all existing rows are
                // deleted and the grid is written again.
                cmd.CommandText = "DELETE FROM DComprobante WHERE FKComprobante=?";
                cmd.Parameters.AddWithValue("?", comprobante.sys_PK);
                cmd.ExecuteNonQuery();
                // Reuses the parameter bound above, so both deletes target the same document.
                cmd.CommandText = "DELETE FROM OtrosImpuestosLocales WHERE FK_Comprobante=?";
                cmd.ExecuteNonQuery();
                foreach (DataGridViewRow r in dgLineas.Rows)
                {
                    if (r.IsNewRow || r.Cells[0].Value == null) continue;
                    DComprobante d = new DComprobante();
                    d.connection = cM.connection;
                    d.transaction = trans;
                    d.addNew();
                    double importe = num(r.Cells["Cantidad"].Value) * num(r.Cells["Precio"].Value);
                    d.field("FKComprobante").value = comprobante.sys_PK;
                    d.IProducto = Convert.ToInt64(r.Cells[0].Value);
                    d.Cantidad = num(r.Cells["Cantidad"].Value);
                    d.Unidad = Convert.ToString(r.Cells["Unidad"].Value);
                    d.Precio = num(r.Cells["Precio"].Value);
                    // Same rounding as totales, so these amounts sum to the header Impuesto1 and
                    // retentions.
                    d.Impuesto1 = Math.Round(importe * num(r.Cells["IVA"].Value) / 100, 2);
                    d.RetencionIVA = retenciones ? Math.Round(importe * tasaRetencionIVA / 100, 2) : 0;
                    d.RetencionISR = retenciones ? Math.Round(importe * tasaRetencionISR / 100, 2) : 0;
                    if (!d.update()) throw new Exception(d.lastError);
                }
                // Retained local taxes are stored with a negative importe and transferred ones
                // with a positive one.
                foreach (cRetencionLocal l in locales.RetencionesLocales) local(trans, l.ImpLocRetenido, l.TasadeRetencion, -l.Importe);
                foreach (cTrasladoLocal l in locales.TrasladosLocales) local(trans, l.ImpLocTrasladado, l.TasadeTraslado, l.Importe);
                trans.Commit();
                return true;
            }
            catch (Exception e)
            {
                // Any failed update or command lands here; the rollback also undoes the folio
                // increment.
                trans.Rollback();
                // Puts the record back in insert state, so a retry inserts again and takes a new
                // folio.
                if (nuevo) comprobante.currentAction = eTable.enumobjActions.actInsert;
                cM.showMsg("Error al guardar. " + e.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Runs inside the caller's transaction and links the row to the current document through
        /// comprobante.sys_PK.
        /// </summary>
        private void local(OleDbTransaction trans, string nombre, double tasa, double importe)
        {
            OleDbCommand cmd = cM.connection.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandText = "INSERT INTO OtrosImpuestosLocales (Nombre, Tasa, Importe, FK_Comprobante) VALUES (?, ?, ?, ?)";
            cmd.Parameters.AddWithValue("?", nombre);
            cmd.Parameters.AddWithValue("?", tasa);
            cmd.Parameters.AddWithValue("?", importe);
            cmd.Parameters.AddWithValue("?", comprobante.sys_PK);
            cmd.ExecuteNonQuery();
        }
    }
}
