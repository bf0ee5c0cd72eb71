/*
 * Lists the currencies and opens dlgDivisa to add or edit one, reloading the list after an
 * accepted edit. eliminar refuses to delete a currency that any Comprobante refers to, asks for
 * confirmation, then deletes it through an eTable. The caller must set cM before the form loads.
 * dlgDivisa validates a unique uppercase code, a description and a positive rate before updating.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using EDAS.eMSAccess;

namespace geAppCFD
{
	/// <summary>
	/// Catálogo de divisas: código (único), descripción y tipo de cambio. Una divisa que usan
	/// comprobantes no se elimina.
	/// </summary>
	public class frmDivisas : Form
	{
		public CFDFunctions.cMain cM;
		private ListView lvwDivisas = new ListView();

		public frmDivisas()
		{
			this.Text = "Divisas";
			this.ClientSize = new Size(460, 300);
			this.StartPosition = FormStartPosition.CenterParent;
			lvwDivisas.View = View.Details;
			lvwDivisas.FullRowSelect = true;
			lvwDivisas.MultiSelect = false;
			lvwDivisas.HideSelection = false;
			lvwDivisas.Columns.Add("Código", 80);
			lvwDivisas.Columns.Add("Descripción", 220);
			lvwDivisas.Columns.Add("Tipo de cambio", 100, HorizontalAlignment.Right);
			lvwDivisas.Location = new Point(12, 12);
			lvwDivisas.Size = new Size(436, 240);
			lvwDivisas.DoubleClick += (s, e) => editar(false);
			// Buttons are placed 80 pixels apart starting at x 130; each is named "btn" plus its
			// text minus the leading '&', for example "btnAgregar", so it can be looked up in
			// Controls below.
			int x = 130;
			foreach (string t in new string[] { "&Agregar", "&Modificar", "&Eliminar", "&Cerrar" })
			{
				Button b = new Button() { Text = t, Location = new Point(x, 264), Name = "btn" + t.Substring(1) };
				this.Controls.Add(b);
				x += 80;
			}
			this.Controls["btnAgregar"].Click += (s, e) => editar(true);
			this.Controls["btnModificar"].Click += (s, e) => editar(false);
			this.Controls["btnEliminar"].Click += (s, e) => eliminar();
			this.Controls["btnCerrar"].Click += (s, e) => this.Close();
			this.Controls.Add(lvwDivisas);
			this.Load += (s, e) => cargar();
		}

		private void cargar()
		{
			lvwDivisas.Items.Clear();
			OleDbCommand cmd = cM.connection.CreateCommand();
			cmd.CommandText = "SELECT Sys_PK, Codigo, Descripcion, TipoCambio FROM Divisa ORDER BY Codigo";
			DataTable dt = new DataTable();
			new OleDbDataAdapter(cmd).Fill(dt);
			foreach (DataRow r in dt.Rows)
			{
				ListViewItem item = lvwDivisas.Items.Add(r["Codigo"].ToString());
				item.SubItems.Add(r["Descripcion"].ToString());
				// The rate is shown with four decimals, so 17.5 appears as "17.5000".
				item.SubItems.Add(Convert.ToDouble(r["TipoCambio"]).ToString("0.0000"));
				// The row's Sys_PK goes in Tag and is read back by seleccion.
				item.Tag = r["Sys_PK"];
			}
		}

		/// <summary>
		/// Returns 0 after a message when nothing is selected; callers treat anything below 1 as no
		/// selection.
		/// </summary>
		private long seleccion()
		{
			if (lvwDivisas.SelectedItems.Count > 0) return Convert.ToInt64(lvwDivisas.SelectedItems[0].Tag);
			cM.showMsg("Seleccione un elemento de la lista.", MessageBoxIcon.Asterisk);
			return 0;
		}

		private void editar(bool nueva)
		{
			dlgDivisa dlg = new dlgDivisa();
			dlg.cM = cM;
			if (nueva) dlg.addNew();
			else
			{
				long pk = seleccion();
				// A failed load returns silently, since dlgDivisa.load shows no message.
				if (pk < 1 || !dlg.load(pk)) return;
			}
			dlg.ShowDialog(this);
			this.Enabled = true;
			// The list is reloaded only when the dialog was accepted.
			if (dlg.buttonOK) cargar();
			dlg.Dispose();
		}

		private void eliminar()
		{
			long pk = seleccion();
			if (pk < 1) return;
			OleDbCommand cmd = cM.connection.CreateCommand();
			// A currency in use by any voucher is kept.
			cmd.CommandText = "SELECT COUNT(*) FROM Comprobante WHERE IDivisa=?";
			cmd.Parameters.AddWithValue("?", pk);
			if (Convert.ToInt64(cmd.ExecuteScalar()) > 0)
			{
				cM.showMsg("No se puede eliminar la divisa porque hay comprobantes en ella.", MessageBoxIcon.Exclamation);
				return;
			}
			if (MessageBox.Show("¿Está seguro que desea eliminar el elemento seleccionado?", cM.applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
			eTable d = new eTable("Divisa");
			d.connection = cM.connection;
			// The list is reloaded whether or not the delete succeeded.
			if (!d.loadBySys_PK(pk) || !d.delete()) cM.showMsg("Error al eliminar. " + d.lastError, MessageBoxIcon.Exclamation);
			cargar();
		}
	}

	/// <summary>Una divisa: código (único), descripción y tipo de cambio.</summary>
	public class dlgDivisa : CFDFunctions.dlgEdicion
	{
		/// <summary>
		/// Generic eTable access to the Divisa table by field name.
		/// </summary>
		private eTable divisa = new eTable("Divisa");
		private TextBox txtCodigo, txtDescripcion, txtTipoCambio;

		public dlgDivisa() : base("Divisa")
		{
			txtCodigo = row("Código:", new TextBox(), 80, 20);
			txtDescripcion = row("Descripción:", new TextBox(), 250, 20);
			txtTipoCambio = row("Tipo de cambio:", new TextBox(), 100, 20);
			buttons();
		}

		public void addNew()
		{
			divisa.connection = cM.connection;
			divisa.addNew();
			// A new currency starts with a rate of 1.
			txtTipoCambio.Text = "1";
		}

		public bool load(long pk)
		{
			divisa.connection = cM.connection;
			if (!divisa.loadBySys_PK(pk)) return false;
			txtCodigo.Text = divisa.field("Codigo").value.ToString();
			txtDescripcion.Text = divisa.field("Descripcion").value.ToString();
			// Invariant culture so save can parse the rate back.
			txtTipoCambio.Text = Convert.ToDouble(divisa.field("TipoCambio").value).ToString(CultureInfo.InvariantCulture);
			return true;
		}

		protected override bool save()
		{
			double tipo;
			if (txtCodigo.Text.Trim() == "" || txtDescripcion.Text.Trim() == "")
			{
				cM.showMsg("Escriba el código y la descripción de la divisa.", MessageBoxIcon.Asterisk);
				return false;
			}
			// Unlike the other dialogs, a rate of zero is rejected here; it must be strictly
			// positive.
			if (!double.TryParse(txtTipoCambio.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tipo) || tipo <= 0)
			{
				cM.showMsg("Tipo de cambio incorrecto.", MessageBoxIcon.Asterisk);
				return false;
			}
			OleDbCommand cmd = cM.connection.CreateCommand();
			cmd.CommandText = "SELECT COUNT(*) FROM Divisa WHERE Codigo=? AND Sys_PK<>?";
			// The code is compared and stored in uppercase, so "usd" is checked and saved as
			// "USD".
			cmd.Parameters.AddWithValue("?", txtCodigo.Text.Trim().ToUpper());
			cmd.Parameters.AddWithValue("?", divisa.sys_PK);
			if (Convert.ToInt64(cmd.ExecuteScalar()) > 0)
			{
				cM.showMsg("Ya existe una divisa con el código " + txtCodigo.Text.Trim().ToUpper() + ".", MessageBoxIcon.Asterisk);
				return false;
			}
			divisa.field("Codigo").value = txtCodigo.Text.Trim().ToUpper();
			divisa.field("Descripcion").value = txtDescripcion.Text.Trim();
			divisa.field("TipoCambio").value = tipo;
			if (!divisa.update())
			{
				cM.showMsg("Error al guardar. " + divisa.lastError, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
	}
}
