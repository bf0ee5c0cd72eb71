/*
 * Builds a per-day income report in a modal dialog. On Load, loadSerie fills the series combo from
 * BlockDocumentos. The user then picks a date range and can add a customer (chosen through
 * dlgBusqueda), a series or a document kind. ejecutarReporte checks these with validarCampos,
 * builds a WHERE fragment, runs one grouped query through obtenerDataset and fills lvwDatos with
 * customer header rows, daily rows, a blank row and a Totales row. The export button passes that
 * list to cMain.exportToExcel. The chosen customer's key travels in txtCliente.Tag between
 * buscarCliente, validarCampos and ejecutarReporte.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace UIInformes
{
	/// <summary>
	/// The form does not open its own connection or build its own cMain; both come in through the
	/// public fields below.
	/// </summary>
	public class dlgInforme : Form
	{
		private DateTimePicker dtFInicial;
		private DateTimePicker dtFFinal;
		private Label lblFInicial;
		private Label lblFFinal;
		private GroupBox gbFiltro;
		private CheckBox chkCliente;
		private Label lblCliente;
		private ComboBox cmbSerie;
		private Label lblSerie;
		private RadioButton rbTodos;
		private RadioButton rbEgreso;
		private RadioButton rbIngreso;
		private Button btnEjecutar;
		private Button btnBuscar;
		private TextBox txtCliente;
		private ListView lvwDatos;
		private ColumnHeader clmFecha;
		private ColumnHeader clmSubtotal;
		private ColumnHeader clmDescuentos;
		private ColumnHeader clmIVA;
		private ColumnHeader colTotal;
		private ColumnHeader colRetencion;
		private ColumnHeader colRetencionISR;
		private ColumnHeader colTotalRetenido;
		private Button btnCerrar;
		private ToolStrip toolStrip3;
		private ToolStripButton tsCustomerExport;
		private Label lblTipo;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Both must be set before ShowDialog. Load queries through connection, and every amount is
		/// formatted with main.currencyFormat.
		/// </summary>
		public OleDbConnection connection;
		public cMain main;

		public dlgInforme()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The search button works only while the customer filter is checked.
		/// </summary>
		private void chkCliente_CheckedChanged(object sender, EventArgs e)
		{
			btnBuscar.Enabled = chkCliente.Checked;

			// Clearing Tag to 0 stops later runs from filtering by a customer the user unchecked.
			if (!chkCliente.Checked)
			{
				txtCliente.Text = "";
				txtCliente.Tag = 0;
			}
		}

		/// <summary>
		/// Selects all of txtCliente's text, from index 0 through its length.
		/// </summary>
		private void txtFocus()
		{
			txtCliente.SelectionStart = 0;
			txtCliente.SelectionLength = txtCliente.Text.Length;
		}

		private void btnEjecutar_Click(object sender, EventArgs e)
		{
			ejecutarReporte();
		}

		/// <summary>
		/// Returns true unless the customer filter is checked with no customer chosen. If Tag
		/// cannot be converted, it returns false without any message.
		/// </summary>
		private bool validarCampos()
		{
			try
			{
				if (chkCliente.Checked)
				{
					// A Tag of 0 means no customer was chosen. Convert.ToInt64 also turns the
					// initial null Tag into 0.
					if (Convert.ToInt64(txtCliente.Tag) == 0)
					{
						msg("No se ha seleccionado ningún cliente", MessageBoxIcon.Asterisk);
						btnBuscar.Focus();
						return false;
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Returns true only when rows were listed and the Totales row was added. Every failure
		/// path either shows its own message or relies on obtenerDataset having shown one.
		/// </summary>
		private bool ejecutarReporte()
		{
			if (!validarCampos())
			{
				return false;
			}

			lvwDatos.Items.Clear();
			// Export stays disabled until a run lists rows. An empty or failed run cannot export
			// the cleared list.
			tsCustomerExport.Enabled = false;
			string sql = "";
			// If the start date is later than the end date, no row can match, and the run ends
			// with the no-records message.
			int FInicial, FFinal;

			// Each date becomes Year*10000 + Month*100 + Day, an integer that orders like the
			// calendar day. For example, day 7 of month 3 in year Y gives Y*10000 + 307. Time of
			// day is dropped.
			FInicial = dtFInicial.Value.Year * 10000 + dtFInicial.Value.Month * 100 + dtFInicial.Value.Day;
			FFinal = dtFFinal.Value.Year * 10000 + dtFFinal.Value.Month * 100 + dtFFinal.Value.Day;

			// The same integer is built from fechahora, so both ends of the range are inclusive
			// whole days, whatever the time stored on the document.
			sql = " AND ((Year(comprobante.fechahora) * 10000) + (Month(comprobante.fechahora) * 100) + Day(comprobante.fechahora)) >= " + FInicial +
				  " AND ((Year(comprobante.fechahora) * 10000) + (Month(comprobante.fechahora) * 100) + Day(comprobante.fechahora)) <= " + FFinal;

			// The customer clause is added only while the box is checked and Tag holds a positive
			// key.
			if (chkCliente.Checked && Convert.ToInt32(txtCliente.Tag) > 0)
				sql += " AND comprobante.Cliente = " + Convert.ToInt64(txtCliente.Tag);

			if (cmbSerie.SelectedItem != null && Convert.ToInt32(((cFieldValue)cmbSerie.SelectedItem).key) > 0)
			{
				sql += " AND comprobante.block = " + Convert.ToInt32(((cFieldValue)cmbSerie.SelectedItem).key);
			}
			else
			{
				if (rbIngreso.Checked)
				{
					// Documento 1 and 3 count as income and 2 as expense. The query below negates
					// every amount of a Documento 2 row.
					sql += " AND (comprobante.Documento = 1 OR comprobante.Documento = 3)";
				}

				if (rbEgreso.Checked)
				{
					sql += " AND comprobante.Documento = 2";
				}
			}

			// Total is Subtotal + impuesto1 + impuesto2 - Descuentos. For example, 100 + 16 + 0 -
			// 10 = 106, or -106 on a Documento 2 row. Only status 1 rows are read. The ORDER BY
			// customer and then day is required, because the loop emits a customer header each
			// time PKCliente changes.
			string Q = "SELECT DateValue(comprobante.fechahora) as Fecha, sum(iif(Comprobante.Documento = 2, comprobante.Subtotal * - 1 , comprobante.subtotal)) as Subtotal, "
						+ "sum(iif(comprobante.documento=2, comprobante.Descuentos * -1, comprobante.Descuentos)) as Descuentos, "
						+ "sum(iif(comprobante.documento = 2, (comprobante.impuesto1 + comprobante.impuesto2) * - 1, (comprobante.impuesto1 + comprobante.impuesto2)))  as IVA, "
						+ "sum(iif(comprobante.documento = 2 , (Comprobante.Subtotal + comprobante.impuesto1 + comprobante.impuesto2 - comprobante.descuentos) * -1, (Comprobante.Subtotal + comprobante.impuesto1 + comprobante.impuesto2 - comprobante.descuentos))) as Total, "
						+ "Sum(iif(comprobante.documento = 2, (comprobante.retencionIVA * -1), comprobante.retencionIVA)) as retencionIVA, Sum(iif(comprobante.documento = 2, (comprobante.retencionISR * -1), comprobante.retencionISR)) as retencionISR, "
						+ "sum(iif(comprobante.documento = 2,"
						+ "((comprobante.retencionIVA + comprobante.retencionISR) * -1),"
						+ "(comprobante.retencionIVA + comprobante.retencionISR))) "
						+ "as Total_Retenido, cliente.sys_pk as PKCliente, cliente.codigo as CCodigo, cliente.nombrefiscal as Cliente "
						+ "from comprobante inner join cliente on comprobante.cliente = cliente.sys_pk "
						+ "WHERE comprobante.status = 1 " + sql + " "
						+ "GROUP BY DateValue(comprobante.fechahora), cliente.sys_pk, cliente.codigo, cliente.nombrefiscal ORDER BY cliente.sys_pk, DateValue(comprobante.fechahora);";

			// Covers both the query and the filling of the list, so a bad value in any row stops
			// the run with one message.
			try
			{
				DataSet data = obtenerDataset(Q);

				// A null result means obtenerDataset has already shown the error.
				if (data == null)
					return false;

				// An empty result leaves the list cleared and export disabled.
				if (data.Tables[0].Rows.Count < 1)
				{
					msg("No se encontró ningún registro.", MessageBoxIcon.Asterisk);
					return false;
				}

				// The plain variables hold the current row's values; the t-prefixed ones
				// accumulate across all rows.
				double subTotal, descuentos, iva, total, totalRetenido, retIVA, retISR, tSubTotal, tdescuentosTotales, tIva, tTotal, tRetIVAT, tRetISRT, tTotalRetenidosT;
				// Starting at 0 makes the first row emit a customer header, unless its PKCliente
				// is 0.
				long esteCliente = 0;
				// x must always equal lvwDatos.Items.Count, since subitems are added through
				// Items[x]. It starts at 0 because the list is cleared above.
				int x = 0;

				subTotal = 0.0;
				descuentos = 0.0;
				iva = 0.0;
				total = 0.0;
				totalRetenido = 0.0;
				retIVA = 0.0;
				retISR = 0.0;
				tSubTotal = 0.0;
				tdescuentosTotales = 0.0;
				tIva = 0.0;
				tTotal = 0.0;
				tRetIVAT = 0.0;
				tRetISRT = 0.0;
				tTotalRetenidosT = 0.0;

				// Each result row is one customer on one day, already summed by the GROUP BY.
				foreach (DataRow row in data.Tables[0].Rows)
				{
					// A header row puts the customer code under Fecha and the name under SubTotal.
					// It then adds six blank cells so every row has eight cells.
					if (Convert.ToInt64(row["PKCliente"]) != esteCliente)
					{
						// The header's first cell is the customer code, so it appears under the
						// Fecha column.
						lvwDatos.Items.Add(row["CCodigo"].ToString());
						lvwDatos.Items[x].SubItems.Add(row["Cliente"].ToString());
						lvwDatos.Items[x].SubItems.Add("");
						lvwDatos.Items[x].SubItems.Add("");
						lvwDatos.Items[x].SubItems.Add("");
						lvwDatos.Items[x].SubItems.Add("");
						lvwDatos.Items[x].SubItems.Add("");
						lvwDatos.Items[x].SubItems.Add("");
						x++;

					}
					// DataRow lookups fall back to a case-insensitive match, so "SubTotal" and
					// "RetencionIVA" find the Subtotal and retencionIVA aliases.
					subTotal = Convert.ToDouble(row["SubTotal"]);
					// The t* totals add up every customer, giving the grand totals for the whole
					// report.
					tSubTotal += subTotal;
					descuentos = Convert.ToDouble(row["Descuentos"]);
					tdescuentosTotales += descuentos;
					iva = Convert.ToDouble(row["IVA"]);
					tIva += iva;
					total = Convert.ToDouble(row["Total"]);
					tTotal += total;
					retIVA = Convert.ToDouble(row["RetencionIVA"]);
					tRetIVAT += retIVA;
					retISR = Convert.ToDouble(row["RetencionISR"]);
					tRetISRT += retISR;
					totalRetenido = Convert.ToDouble(row["Total_Retenido"]);
					tTotalRetenidosT += totalRetenido;

					// Fecha comes from DateValue, so the cast to DateTime holds. Any conversion
					// error here is reported by the catch below.
					lvwDatos.Items.Add(((DateTime)row["Fecha"]).ToShortDateString());
					// Negative values on Documento 2 rows are formatted with currencyFormat's
					// single section, so they show a leading minus sign.
					lvwDatos.Items[x].SubItems.Add(subTotal.ToString(main.currencyFormat));
					lvwDatos.Items[x].SubItems.Add(descuentos.ToString(main.currencyFormat));
					lvwDatos.Items[x].SubItems.Add(iva.ToString(main.currencyFormat));
					lvwDatos.Items[x].SubItems.Add(total.ToString(main.currencyFormat));
					lvwDatos.Items[x].SubItems.Add(retIVA.ToString(main.currencyFormat));
					lvwDatos.Items[x].SubItems.Add(retISR.ToString(main.currencyFormat));
					lvwDatos.Items[x].SubItems.Add(totalRetenido.ToString(main.currencyFormat));
					x++;
					// Updated after the row is written, so the next row compares against the
					// customer just listed.
					esteCliente = Convert.ToInt64(row["PKCliente"]);
				}

				// A blank separator row goes at index x, and the Totales row goes after it.
				addLine(lvwDatos, x);
				x++;
				lvwDatos.Items.Add("Totales");
				lvwDatos.Items[x].SubItems.Add(tSubTotal.ToString(main.currencyFormat));
				lvwDatos.Items[x].SubItems.Add(tdescuentosTotales.ToString(main.currencyFormat));
				lvwDatos.Items[x].SubItems.Add(tIva.ToString(main.currencyFormat));
				lvwDatos.Items[x].SubItems.Add(tTotal.ToString(main.currencyFormat));
				lvwDatos.Items[x].SubItems.Add(tRetIVAT.ToString(main.currencyFormat));
				lvwDatos.Items[x].SubItems.Add(tRetISRT.ToString(main.currencyFormat));
				lvwDatos.Items[x].SubItems.Add(tTotalRetenidosT.ToString(main.currencyFormat));

				// Enabled only here, after the Totales row, so an export always includes the
				// totals.
				tsCustomerExport.Enabled = true;
				return true;
			}
			catch (Exception err)
			{
				// An error part-way leaves the rows added so far in the list, with export still
				// disabled.
				msg("Error al ejecutar reporte." + err.Message, MessageBoxIcon.Exclamation);
				return false;
			}
		}

		/// <summary>
		/// Appends one blank row of eight cells. row must equal lv.Items.Count, or the cells land
		/// on another item.
		/// </summary>
		private void addLine(ListView lv, int row)
		{
			// Any error while adding the row is swallowed, and the caller carries on with its own
			// index.
			try
			{
				lv.Items.Add("");
				lv.Items[row].SubItems.Add("");
				lv.Items[row].SubItems.Add("");
				lv.Items[row].SubItems.Add("");
				lv.Items[row].SubItems.Add("");
				lv.Items[row].SubItems.Add("");
				lv.Items[row].SubItems.Add("");
				lv.Items[row].SubItems.Add("");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// The form's title becomes the message box caption.
		/// </summary>
		private void msg(string mensaje, MessageBoxIcon icon)
		{
			MessageBox.Show(mensaje, this.Text, MessageBoxButtons.OK, icon);
		}

		/// <summary>
		/// On failure this shows the error itself and returns null. Callers should only stop,
		/// without showing a second message.
		/// </summary>
		private DataSet obtenerDataset(string sql)
		{
			try
			{
				// Fill opens the connection if it is closed and returns it to its earlier state,
				// so callers need not open it first.
				OleDbCommand cmd = connection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = sql;
				OleDbDataAdapter da = new OleDbDataAdapter(cmd);
				DataSet ds = new DataSet();
				da.Fill(ds);
				return ds;
			}
			catch (Exception err)
			{
				msg("Error al ejecutar consulta. " + err.Message, MessageBoxIcon.Exclamation);
				return null;
			}
		}

		private void btnBuscar_Click(object sender, EventArgs e)
		{
			buscarCliente();
		}

		/// <summary>
		/// Returns true only when the search dialog ends with OK. A cancel or an error keeps the
		/// previous name and Tag.
		/// </summary>
		private bool buscarCliente()
		{
			try
			{
				dlgBusqueda dlg = new dlgBusqueda();
				bool find = false;


				dlg.Text = "Buscar cliente";
				dlg.connection = connection;

				// The current customer name is passed in as the initial search text.
				if (txtCliente.Text.Trim() != "")
				{
					dlg.findTxt(txtCliente.Text.Trim());
				}


				// The name is shown to the user and the key is stored in Tag, which the report
				// reads.
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					txtCliente.Text = dlg.NomCliente;
					txtCliente.Tag = dlg.PKCliente;
					find = true;
				}
				dlg.Dispose();
				dlg = null;
				return find;
			}
			catch (Exception err)
			{
				msg("Error al realizar búsqueda del cliente. " + err.Message, MessageBoxIcon.Exclamation);
				return false;
			}
		} //buscarCliente


		/// <summary>
		/// The series list is loaded when the form loads, so connection must already be set.
		/// </summary>
		private void dlgInforme_Load(object sender, EventArgs e)
		{
			loadSerie();
		}

		private bool loadSerie()
		{
			try
			{
				cmbSerie.Items.Clear();
				// The key 0 entry always comes first, so every selection has a key and no series
				// filter is the default.
				cmbSerie.Items.Add(new cFieldValue(0, "<Todos>"));

				OleDbCommand cmd = connection.CreateCommand();
				cmd.CommandText = "Select Sys_PK, Serie from BlockDocumentos Order By Sys_PK";
				cmd.CommandType = CommandType.Text;
				OleDbDataAdapter da = new OleDbDataAdapter(cmd);
				DataSet ds = new DataSet();

				da.Fill(ds);

				foreach (DataRow row in ds.Tables[0].Rows)
				{
					// Each entry's key is the BlockDocumentos Sys_PK, which the report compares
					// with comprobante.block.
					cmbSerie.Items.Add(new cFieldValue(Convert.ToInt64(row["Sys_PK"]), row["Serie"].ToString()));
				}

				if (cmbSerie.Items.Count > 0)
				{
					cmbSerie.SelectedItem = cmbSerie.Items[0];
				}

				ds.Dispose();
				ds = null;
				da = null;
				cmd = null;
				return true;
			}
			catch (Exception err)
			{
				msg(err.Message, MessageBoxIcon.Exclamation);
				return false;
			}
		}

		/// <summary>
		/// exportToExcel asks for the file name itself; an empty name passes no default.
		/// </summary>
		private void tsCustomerExport_Click(object sender, EventArgs e)
		{
			if (main.exportToExcel(lvwDatos, ""))
			{
				msg("Archivo exportado correctamente.", MessageBoxIcon.Asterisk);
			}
			else
			{
				// An empty main.message after a failed export shows nothing.
				if (main.message != "")
				{
					msg("Error al exportar archivo a excel. " + main.message, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Escape also lands here, because btnCerrar is the form's CancelButton.
		/// </summary>
		private void btnCerrar_Click(object sender, EventArgs e)
		{
			this.Dispose();
			this.Close();
		}

		/// <summary>
		/// Releases the designer's component container before the base form's resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls. btnBuscar and tsCustomerExport start disabled and
		/// rbTodos starts checked. The list gets eight columns, which must match the eight cells
		/// added per row in ejecutarReporte and addLine, and the count exportToExcel reads for each
		/// item.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgInforme));
			this.dtFInicial = new System.Windows.Forms.DateTimePicker();
			this.dtFFinal = new System.Windows.Forms.DateTimePicker();
			this.lblFInicial = new System.Windows.Forms.Label();
			this.lblFFinal = new System.Windows.Forms.Label();
			this.gbFiltro = new System.Windows.Forms.GroupBox();
			this.lblTipo = new System.Windows.Forms.Label();
			this.txtCliente = new System.Windows.Forms.TextBox();
			this.btnBuscar = new System.Windows.Forms.Button();
			this.rbTodos = new System.Windows.Forms.RadioButton();
			this.btnEjecutar = new System.Windows.Forms.Button();
			this.rbEgreso = new System.Windows.Forms.RadioButton();
			this.rbIngreso = new System.Windows.Forms.RadioButton();
			this.cmbSerie = new System.Windows.Forms.ComboBox();
			this.lblSerie = new System.Windows.Forms.Label();
			this.lblCliente = new System.Windows.Forms.Label();
			this.chkCliente = new System.Windows.Forms.CheckBox();
			this.lvwDatos = new System.Windows.Forms.ListView();
			this.clmFecha = new System.Windows.Forms.ColumnHeader();
			this.clmSubtotal = new System.Windows.Forms.ColumnHeader();
			this.clmDescuentos = new System.Windows.Forms.ColumnHeader();
			this.clmIVA = new System.Windows.Forms.ColumnHeader();
			this.colTotal = new System.Windows.Forms.ColumnHeader();
			this.colRetencion = new System.Windows.Forms.ColumnHeader();
			this.colRetencionISR = new System.Windows.Forms.ColumnHeader();
			this.colTotalRetenido = new System.Windows.Forms.ColumnHeader();
			this.btnCerrar = new System.Windows.Forms.Button();
			this.toolStrip3 = new System.Windows.Forms.ToolStrip();
			this.tsCustomerExport = new System.Windows.Forms.ToolStripButton();
			this.gbFiltro.SuspendLayout();
			this.toolStrip3.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtFInicial
			// 
			this.dtFInicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtFInicial.Location = new System.Drawing.Point(92, 25);
			this.dtFInicial.Name = "dtFInicial";
			this.dtFInicial.Size = new System.Drawing.Size(150, 20);
			this.dtFInicial.TabIndex = 2;
			// 
			// dtFFinal
			// 
			this.dtFFinal.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtFFinal.Location = new System.Drawing.Point(313, 25);
			this.dtFFinal.Name = "dtFFinal";
			this.dtFFinal.Size = new System.Drawing.Size(150, 20);
			this.dtFFinal.TabIndex = 3;
			// 
			// lblFInicial
			// 
			this.lblFInicial.AutoSize = true;
			this.lblFInicial.Location = new System.Drawing.Point(17, 28);
			this.lblFInicial.Name = "lblFInicial";
			this.lblFInicial.Size = new System.Drawing.Size(69, 13);
			this.lblFInicial.TabIndex = 13;
			this.lblFInicial.Text = "Fecha inicial:";
			// 
			// lblFFinal
			// 
			this.lblFFinal.AutoSize = true;
			this.lblFFinal.Location = new System.Drawing.Point(245, 28);
			this.lblFFinal.Name = "lblFFinal";
			this.lblFFinal.Size = new System.Drawing.Size(62, 13);
			this.lblFFinal.TabIndex = 14;
			this.lblFFinal.Text = "Fecha final:";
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
			this.gbFiltro.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbFiltro.Location = new System.Drawing.Point(0, 0);
			this.gbFiltro.Name = "gbFiltro";
			this.gbFiltro.Size = new System.Drawing.Size(794, 175);
			this.gbFiltro.TabIndex = 1;
			this.gbFiltro.TabStop = false;
			this.gbFiltro.Text = "Criterios de selección";
			// 
			// lblTipo
			// 
			this.lblTipo.AutoSize = true;
			this.lblTipo.Location = new System.Drawing.Point(538, 25);
			this.lblTipo.Name = "lblTipo";
			this.lblTipo.Size = new System.Drawing.Size(99, 13);
			this.lblTipo.TabIndex = 17;
			this.lblTipo.Text = "Tipo de movimiento";
			// 
			// txtCliente
			// 
			this.txtCliente.Location = new System.Drawing.Point(125, 78);
			this.txtCliente.Name = "txtCliente";
			this.txtCliente.ReadOnly = true;
			this.txtCliente.Size = new System.Drawing.Size(309, 20);
			this.txtCliente.TabIndex = 13;
			// 
			// btnBuscar
			// 
			this.btnBuscar.Enabled = false;
			this.btnBuscar.Image = ((System.Drawing.Image)(resources.GetObject("btnBuscar.Image")));
			this.btnBuscar.Location = new System.Drawing.Point(440, 76);
			this.btnBuscar.Name = "btnBuscar";
			this.btnBuscar.Size = new System.Drawing.Size(23, 23);
			this.btnBuscar.TabIndex = 5;
			this.btnBuscar.UseVisualStyleBackColor = true;
			this.btnBuscar.Click += new System.EventHandler(this.btnBuscar_Click);
			// 
			// rbTodos
			// 
			this.rbTodos.AutoSize = true;
			this.rbTodos.Checked = true;
			this.rbTodos.Location = new System.Drawing.Point(541, 95);
			this.rbTodos.Name = "rbTodos";
			this.rbTodos.Size = new System.Drawing.Size(55, 17);
			this.rbTodos.TabIndex = 9;
			this.rbTodos.TabStop = true;
			this.rbTodos.Text = "Todos";
			this.rbTodos.UseVisualStyleBackColor = true;
			// 
			// btnEjecutar
			// 
			this.btnEjecutar.Location = new System.Drawing.Point(662, 143);
			this.btnEjecutar.Name = "btnEjecutar";
			this.btnEjecutar.Size = new System.Drawing.Size(106, 23);
			this.btnEjecutar.TabIndex = 10;
			this.btnEjecutar.Text = "&Ejecutar reporte";
			this.btnEjecutar.UseVisualStyleBackColor = true;
			this.btnEjecutar.Click += new System.EventHandler(this.btnEjecutar_Click);
			// 
			// rbEgreso
			// 
			this.rbEgreso.AutoSize = true;
			this.rbEgreso.Location = new System.Drawing.Point(541, 72);
			this.rbEgreso.Name = "rbEgreso";
			this.rbEgreso.Size = new System.Drawing.Size(58, 17);
			this.rbEgreso.TabIndex = 8;
			this.rbEgreso.Text = "Egreso";
			this.rbEgreso.UseVisualStyleBackColor = true;
			// 
			// rbIngreso
			// 
			this.rbIngreso.AutoSize = true;
			this.rbIngreso.Location = new System.Drawing.Point(541, 47);
			this.rbIngreso.Name = "rbIngreso";
			this.rbIngreso.Size = new System.Drawing.Size(60, 17);
			this.rbIngreso.TabIndex = 7;
			this.rbIngreso.Text = "Ingreso";
			this.rbIngreso.UseVisualStyleBackColor = true;
			// 
			// cmbSerie
			// 
			this.cmbSerie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSerie.FormattingEnabled = true;
			this.cmbSerie.Location = new System.Drawing.Point(92, 111);
			this.cmbSerie.Name = "cmbSerie";
			this.cmbSerie.Size = new System.Drawing.Size(157, 21);
			this.cmbSerie.TabIndex = 6;
			// 
			// lblSerie
			// 
			this.lblSerie.AutoSize = true;
			this.lblSerie.Location = new System.Drawing.Point(17, 114);
			this.lblSerie.Name = "lblSerie";
			this.lblSerie.Size = new System.Drawing.Size(69, 13);
			this.lblSerie.TabIndex = 16;
			this.lblSerie.Text = "Serie interna:";
			// 
			// lblCliente
			// 
			this.lblCliente.AutoSize = true;
			this.lblCliente.Location = new System.Drawing.Point(17, 81);
			this.lblCliente.Name = "lblCliente";
			this.lblCliente.Size = new System.Drawing.Size(100, 13);
			this.lblCliente.TabIndex = 14;
			this.lblCliente.Text = "Seleccionar cliente:";
			// 
			// chkCliente
			// 
			this.chkCliente.AutoSize = true;
			this.chkCliente.Location = new System.Drawing.Point(20, 51);
			this.chkCliente.Name = "chkCliente";
			this.chkCliente.Size = new System.Drawing.Size(116, 17);
			this.chkCliente.TabIndex = 4;
			this.chkCliente.Text = "Seleccionar cliente";
			this.chkCliente.UseVisualStyleBackColor = true;
			this.chkCliente.CheckedChanged += new System.EventHandler(this.chkCliente_CheckedChanged);
			// 
			// lvwDatos
			// 
			this.lvwDatos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmFecha,
            this.clmSubtotal,
            this.clmDescuentos,
            this.clmIVA,
            this.colTotal,
            this.colRetencion,
            this.colRetencionISR,
            this.colTotalRetenido});
			this.lvwDatos.Dock = System.Windows.Forms.DockStyle.Top;
			this.lvwDatos.FullRowSelect = true;
			this.lvwDatos.GridLines = true;
			this.lvwDatos.HideSelection = false;
			this.lvwDatos.Location = new System.Drawing.Point(0, 202);
			this.lvwDatos.MultiSelect = false;
			this.lvwDatos.Name = "lvwDatos";
			this.lvwDatos.Size = new System.Drawing.Size(794, 345);
			this.lvwDatos.TabIndex = 11;
			this.lvwDatos.UseCompatibleStateImageBehavior = false;
			this.lvwDatos.View = System.Windows.Forms.View.Details;
			// 
			// clmFecha
			// 
			this.clmFecha.Text = "Fecha";
			this.clmFecha.Width = 80;
			// 
			// clmSubtotal
			// 
			this.clmSubtotal.Text = "SubTotal";
			this.clmSubtotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmSubtotal.Width = 100;
			// 
			// clmDescuentos
			// 
			this.clmDescuentos.Text = "Descuentos";
			this.clmDescuentos.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmDescuentos.Width = 100;
			// 
			// clmIVA
			// 
			this.clmIVA.Text = "IVA";
			this.clmIVA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmIVA.Width = 100;
			// 
			// colTotal
			// 
			this.colTotal.Text = "Total";
			this.colTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colTotal.Width = 100;
			// 
			// colRetencion
			// 
			this.colRetencion.Text = "Retención IVA";
			this.colRetencion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colRetencion.Width = 100;
			// 
			// colRetencionISR
			// 
			this.colRetencionISR.Text = "Retención ISR";
			this.colRetencionISR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colRetencionISR.Width = 100;
			// 
			// colTotalRetenido
			// 
			this.colTotalRetenido.Text = "Total retenido";
			this.colTotalRetenido.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colTotalRetenido.Width = 100;
			// 
			// btnCerrar
			// 
			this.btnCerrar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCerrar.Location = new System.Drawing.Point(680, 553);
			this.btnCerrar.Name = "btnCerrar";
			this.btnCerrar.Size = new System.Drawing.Size(102, 23);
			this.btnCerrar.TabIndex = 12;
			this.btnCerrar.Text = "Cerrar ventana";
			this.btnCerrar.UseVisualStyleBackColor = true;
			this.btnCerrar.Click += new System.EventHandler(this.btnCerrar_Click);
			// 
			// toolStrip3
			// 
			this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsCustomerExport});
			this.toolStrip3.Location = new System.Drawing.Point(0, 175);
			this.toolStrip3.Name = "toolStrip3";
			this.toolStrip3.Size = new System.Drawing.Size(794, 27);
			this.toolStrip3.TabIndex = 18;
			this.toolStrip3.Text = "toolStrip3";
			// 
			// tsCustomerExport
			// 
			this.tsCustomerExport.Enabled = false;
			this.tsCustomerExport.Image = ((System.Drawing.Image)(resources.GetObject("tsCustomerExport.Image")));
			this.tsCustomerExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsCustomerExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsCustomerExport.Name = "tsCustomerExport";
			this.tsCustomerExport.Size = new System.Drawing.Size(73, 24);
			this.tsCustomerExport.Text = "Exportar";
			this.tsCustomerExport.Click += new System.EventHandler(this.tsCustomerExport_Click);
			// 
			// dlgInforme
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.CancelButton = this.btnCerrar;
			this.ClientSize = new System.Drawing.Size(794, 583);
			this.Controls.Add(this.lvwDatos);
			this.Controls.Add(this.toolStrip3);
			this.Controls.Add(this.btnCerrar);
			this.Controls.Add(this.gbFiltro);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgInforme";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Ingresos por día";
			this.Load += new System.EventHandler(this.dlgInforme_Load);
			this.gbFiltro.ResumeLayout(false);
			this.gbFiltro.PerformLayout();
			this.toolStrip3.ResumeLayout(false);
			this.toolStrip3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
