/*
 * Edits the single issuer record, its fiscal address and, unless the "same address" box is
 * checked, a separate issuing address. It also edits the list of fiscal regimes, one per line, and
 * can replace the stored logo. load fills both city lists, reads the issuer by the key in
 * cM.infoEmisor and fills the address rows through leer. save validates and reads the logo file
 * first. Then, in one transaction, it writes the addresses through escribir, updates the issuer
 * and replaces every RegimenEmisor row, committing only if all steps succeed.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using EDOInvoice;

namespace geAppCFD
{
	/// <summary>
	/// Datos del emisor: nombres, RFC, CURP, contacto, notas, domicilio fiscal, domicilio de
	/// expedición o "igual al fiscal", regímenes fiscales (uno por renglón) y logotipo.
	/// </summary>
	public class dlgEmisor : CFDFunctions.dlgEdicion
	{
		private Emisor emisor = new Emisor();
		private Domicilio fiscal = new Domicilio(), expedicion = new Domicilio();
		private TextBox txtNombreFiscal, txtNombreComercial, txtRFC, txtCurp, txteMail, txtTelefono, txtFax, txtNotas, txtRegimenes, txtLogo;
		/// <summary>
		/// Each array holds street, exterior number, interior number, neighborhood and postal code
		/// in that order; leer and escribir rely on it.
		/// </summary>
		private TextBox[] dirFiscal, dirExpedicion;
		/// <summary>
		/// Created at field initialization because domicilioRows receives the combos ready-made.
		/// </summary>
		private ComboBox cmbCiudadFiscal = new ComboBox(), cmbCiudadExpedicion = new ComboBox();
		private CheckBox chkMismoDomicilio;

		public dlgEmisor() : base("Datos del emisor")
		{
			txtNombreFiscal = row("Nombre fiscal:", new TextBox(), 280, 20);
			txtNombreComercial = row("Nombre comercial:", new TextBox(), 280, 20);
			txtRFC = row("RFC:", new TextBox(), 130, 20);
			txtCurp = row("CURP:", new TextBox(), 160, 20);
			txteMail = row("Correo electrónico:", new TextBox(), 280, 20);
			txtTelefono = row("Teléfono:", new TextBox(), 160, 20);
			txtFax = row("Fax:", new TextBox(), 160, 20);
			txtNotas = row("Notas:", new TextBox(), 280, 20);
			dirFiscal = domicilioRows("fiscal", cmbCiudadFiscal);
			chkMismoDomicilio = row("", new CheckBox() { Text = "Expedición en el domicilio fiscal" }, 280, 20);
			dirExpedicion = domicilioRows("de expedición", cmbCiudadExpedicion);
			// Checking the box disables the issuing-address rows and their city list; the city
			// combo is not in the array, so it is toggled separately.
			chkMismoDomicilio.CheckedChanged += (s, e) => { foreach (Control c in dirExpedicion) c.Enabled = !chkMismoDomicilio.Checked; cmbCiudadExpedicion.Enabled = !chkMismoDomicilio.Checked; };
			txtRegimenes = row("Regímenes fiscales:", new TextBox() { Multiline = true, ScrollBars = ScrollBars.Vertical }, 280, 50);
			txtLogo = row("Logotipo (imagen):", new TextBox(), 250, 20);
			browse(txtLogo, (s, e) => { OpenFileDialog d = new OpenFileDialog(); d.Filter = "Imágenes|*.png;*.jpg;*.jpeg;*.bmp;*.gif"; if (d.ShowDialog() == DialogResult.OK) txtLogo.Text = d.FileName; });
			buttons();
		}

		/// <summary>
		/// Adds the five address text rows, with cual in the street label, followed by a city row,
		/// and returns only the text boxes.
		/// </summary>
		private TextBox[] domicilioRows(string cual, ComboBox cmbCiudad)
		{
			TextBox[] t = { row("Calle (" + cual + "):", new TextBox(), 280, 20), row("No. exterior:", new TextBox(), 80, 20), row("No. interior:", new TextBox(), 80, 20),
				row("Colonia:", new TextBox(), 280, 20), row("Código postal:", new TextBox(), 80, 20) };
			row("Ciudad:", cmbCiudad, 280, 21).DropDownStyle = ComboBoxStyle.DropDownList;
			return t;
		}

		/// <summary>
		/// Both city combos get their own cFieldValue per city from one query, so selecting in one
		/// does not affect the other.
		/// </summary>
		public bool load()
		{
			OleDbCommand cmd = cM.connection.CreateCommand();
			cmd.CommandText = "SELECT Ciudad.Sys_PK, Ciudad.Nombre, EdoProv.Nombre AS Estado FROM Ciudad INNER JOIN EdoProv ON Ciudad.Estado=EdoProv.Sys_PK ORDER BY Ciudad.Nombre";
			DataTable dt = new DataTable();
			new OleDbDataAdapter(cmd).Fill(dt);
			foreach (DataRow r in dt.Rows)
				foreach (ComboBox c in new ComboBox[] { cmbCiudadFiscal, cmbCiudadExpedicion }) c.Items.Add(new cFieldValue(Convert.ToInt64(r["Sys_PK"]), r["Nombre"] + ", " + r["Estado"]));
			// Every record shares the main connection.
			emisor.connection = fiscal.connection = expedicion.connection = cM.connection;
			if (!emisor.loadBySys_PK(cM.infoEmisor.Emisor.sys_PK))
			{
				cM.showMsg("Error al cargar el emisor. " + emisor.lastError, MessageBoxIcon.Exclamation);
				return false;
			}
			txtNombreFiscal.Text = emisor.NombreFiscal;
			txtNombreComercial.Text = cM.stringFieldValue(emisor, "NombreComercial");
			txtRFC.Text = emisor.RFC;
			txtCurp.Text = cM.stringFieldValue(emisor, "CURP");
			txteMail.Text = cM.stringFieldValue(emisor, "eMail");
			txtTelefono.Text = cM.stringFieldValue(emisor, "Telefono");
			txtFax.Text = cM.stringFieldValue(emisor, "Fax");
			txtNotas.Text = cM.stringFieldValue(emisor, "Notas");
			// The stored key may be DBNull; leer then starts a blank address.
			leer(fiscal, emisor.field("DomicilioFiscal").value, dirFiscal, cmbCiudadFiscal);
			leer(expedicion, emisor.field("DomicilioExpedicion").value, dirExpedicion, cmbCiudadExpedicion);
			chkMismoDomicilio.Checked = emisor.DFiscalComoDExpedicion;
			cmd.CommandText = "SELECT Regimen FROM RegimenEmisor ORDER BY Sys_PK";
			dt = new DataTable();
			new OleDbDataAdapter(cmd).Fill(dt);
			// Regimes are joined one per line in key order; for example rows "A" and "B" give "A",
			// a newline, then "B".
			foreach (DataRow r in dt.Rows) txtRegimenes.AppendText((txtRegimenes.Text == "" ? "" : Environment.NewLine) + r["Regimen"]);
			return true;
		}

		/// <summary>
		/// Loads the address by key, or starts a new one when the key is DBNull or the load fails.
		/// It copies the five values into the boxes in array order and selects the matching city,
		/// falling back to the first city.
		/// </summary>
		private void leer(Domicilio d, object pk, TextBox[] t, ComboBox cmbCiudad)
		{
			if (pk is DBNull || !d.loadBySys_PK(Convert.ToInt64(pk))) d.addNew();
			string[] v = { d.DirCalle, d.DirNoExt, d.DirNoInt, d.Colonia, d.CPostal };
			for (int i = 0; i < t.Length; i++) t[i].Text = v[i];
			foreach (cFieldValue c in cmbCiudad.Items) if (Convert.ToInt64(c.key) == d.ICiudad) cmbCiudad.SelectedItem = c;
			if (cmbCiudad.SelectedItem == null && cmbCiudad.Items.Count > 0) cmbCiudad.SelectedIndex = 0;
		}

		/// <summary>
		/// Copies the boxes back in the same order and needs a selected city, which save checks
		/// beforehand. It enlists the address in the transaction and returns the update result.
		/// </summary>
		private bool escribir(Domicilio d, TextBox[] t, ComboBox cmbCiudad, OleDbTransaction trans)
		{
			d.DirCalle = t[0].Text.Trim();
			d.DirNoExt = t[1].Text.Trim();
			d.DirNoInt = t[2].Text.Trim();
			d.Colonia = t[3].Text.Trim();
			d.CPostal = t[4].Text.Trim();
			d.ICiudad = Convert.ToInt64(((cFieldValue)cmbCiudad.SelectedItem).key);
			d.transaction = trans;
			return d.update();
		}

		protected override bool save()
		{
			if (txtNombreFiscal.Text.Trim() == "" || txtRFC.Text.Trim() == "")
			{
				cM.showMsg("Escriba el nombre fiscal y el RFC del emisor.", MessageBoxIcon.Asterisk);
				return false;
			}
			// The issuing city is only required when the issuing address is kept separate.
			if (cmbCiudadFiscal.SelectedItem == null || (!chkMismoDomicilio.Checked && cmbCiudadExpedicion.SelectedItem == null))
			{
				cM.showMsg("Seleccione la ciudad del domicilio.", MessageBoxIcon.Asterisk);
				return false;
			}
			// The logo is read before the transaction opens, so a missing file stops the save
			// before anything is written.
			byte[] logo = null;
			if (txtLogo.Text.Trim() != "")
			{
				if (!File.Exists(txtLogo.Text.Trim()))
				{
					cM.showMsg("No se encontró el archivo del logotipo.", MessageBoxIcon.Asterisk);
					return false;
				}
				logo = File.ReadAllBytes(txtLogo.Text.Trim());
			}
			OleDbTransaction trans = cM.connection.BeginTransaction();
			// Short-circuit: a fiscal failure skips the rest, and the issuing address is only
			// written when the box is unchecked.
			bool ok = escribir(fiscal, dirFiscal, cmbCiudadFiscal, trans) && (chkMismoDomicilio.Checked || escribir(expedicion, dirExpedicion, cmbCiudadExpedicion, trans));
			if (ok)
			{
				emisor.NombreFiscal = txtNombreFiscal.Text.Trim();
				emisor.field("NombreComercial").value = txtNombreComercial.Text.Trim();
				emisor.RFC = txtRFC.Text.Trim().ToUpper();
				emisor.field("CURP").value = txtCurp.Text.Trim().ToUpper();
				emisor.field("eMail").value = txteMail.Text.Trim();
				emisor.field("Telefono").value = txtTelefono.Text.Trim();
				emisor.field("Fax").value = txtFax.Text.Trim();
				emisor.field("Notas").value = txtNotas.Text.Trim();
				emisor.field("DomicilioFiscal").value = fiscal.sys_PK;
				emisor.DFiscalComoDExpedicion = chkMismoDomicilio.Checked;
				// With the box checked, the previous DomicilioExpedicion key is left untouched.
				if (!chkMismoDomicilio.Checked) emisor.field("DomicilioExpedicion").value = expedicion.sys_PK;
				// An empty logo path keeps the stored logo; only a given file replaces it.
				if (logo != null) emisor.field("uf_Logo").value = logo;
				emisor.transaction = trans;
				ok = emisor.update();
			}
			// The regime table is replaced wholesale: every row is deleted, then each non-blank
			// trimmed line is inserted through one reused parameter. Any exception becomes a
			// failure whose message goes into emisor.lastError.
			if (ok)
			try
			{
				OleDbCommand cmd = cM.connection.CreateCommand();
				cmd.Transaction = trans;
				cmd.CommandText = "DELETE FROM RegimenEmisor";
				cmd.ExecuteNonQuery();
				cmd.CommandText = "INSERT INTO RegimenEmisor (Regimen) VALUES (?)";
				OleDbParameter p = cmd.Parameters.AddWithValue("?", "");
				foreach (string r in txtRegimenes.Lines)
				{
					if (r.Trim() == "") continue;
					p.Value = r.Trim();
					cmd.ExecuteNonQuery();
				}
			}
			catch (Exception e)
			{
				ok = false;
				emisor.lastError = e.Message;
			}
			// Transactions are detached on both the success and failure paths before commit or
			// rollback.
			emisor.transaction = fiscal.transaction = expedicion.transaction = null;
			if (!ok)
			{
				trans.Rollback();
				// Joins all three error texts, since any of the three records may have failed.
				cM.showMsg("Error al guardar. " + fiscal.lastError + expedicion.lastError + emisor.lastError, MessageBoxIcon.Exclamation);
				return false;
			}
			trans.Commit();
			return true;
		}
	}
}
