/*
 * Edits one customer and its fiscal address in a dialog whose labeled rows come from the
 * dlgEdicion base. The caller runs addNew or load(pk) before showing it. Both fill the city list
 * and point the Cliente and Domicilio objects at the shared cM connection. The save override
 * checks the required fields, the code's uniqueness and the city. It then writes the address first
 * and the customer second in one transaction, so the customer can store the new address key in
 * Domicilio1.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using EDOInvoice;

namespace geAppCFD
{
	/// <summary>
	/// Cliente: código (único), nombres, RFC, CURP, contacto, correo, teléfonos, notas y su
	/// domicilio fiscal con su ciudad.
	/// </summary>
	public class dlgCliente : CFDFunctions.dlgEdicion
	{
		public Cliente cliente = new Cliente();
		/// <summary>
		/// The customer's address record; on save its sys_PK is copied into cliente.Domicilio1.
		/// </summary>
		private Domicilio domicilio = new Domicilio();
		private TextBox txtCodigo, txtNombreFiscal, txtNombreComercial, txtRFC, txtCurp, txtContacto, txteMail, txtTelefono, txtFax, txtNotas;
		private TextBox txtCalle, txtNoExt, txtNoInt, txtColonia, txtCPostal;
		private ComboBox cmbCiudad;

		public dlgCliente() : base("Cliente")
		{
			txtCodigo = row("Código:", new TextBox(), 120, 20);
			txtNombreFiscal = row("Nombre fiscal:", new TextBox(), 280, 20);
			txtNombreComercial = row("Nombre comercial:", new TextBox(), 280, 20);
			txtRFC = row("RFC:", new TextBox(), 130, 20);
			txtCurp = row("CURP:", new TextBox(), 160, 20);
			txtContacto = row("Contacto:", new TextBox(), 280, 20);
			txteMail = row("Correo electrónico:", new TextBox(), 280, 20);
			txtTelefono = row("Teléfono:", new TextBox(), 160, 20);
			txtFax = row("Fax:", new TextBox(), 160, 20);
			txtCalle = row("Calle:", new TextBox(), 280, 20);
			txtNoExt = row("No. exterior:", new TextBox(), 80, 20);
			txtNoInt = row("No. interior:", new TextBox(), 80, 20);
			txtColonia = row("Colonia:", new TextBox(), 280, 20);
			txtCPostal = row("Código postal:", new TextBox(), 80, 20);
			cmbCiudad = row("Ciudad:", new ComboBox(), 280, 21);
			// DropDownList keeps the user to listed cities, so any SelectedItem is a cFieldValue
			// that save can cast.
			cmbCiudad.DropDownStyle = ComboBoxStyle.DropDownList;
			txtNotas = row("Notas:", new TextBox(), 280, 20);
			buttons();
		}

		/// <summary>
		/// Rebuilds the city list from the Ciudad/EdoProv join, showing "city, state" text keyed by
		/// the city's Sys_PK. The inner join leaves out cities with no matching state row.
		/// </summary>
		private void ciudades()
		{
			OleDbCommand cmd = cM.connection.CreateCommand();
			cmd.CommandText = "SELECT Ciudad.Sys_PK, Ciudad.Nombre, EdoProv.Nombre AS Estado FROM Ciudad INNER JOIN EdoProv ON Ciudad.Estado=EdoProv.Sys_PK ORDER BY Ciudad.Nombre";
			DataTable dt = new DataTable();
			new OleDbDataAdapter(cmd).Fill(dt);
			cmbCiudad.Items.Clear();
			foreach (DataRow r in dt.Rows) cmbCiudad.Items.Add(new cFieldValue(Convert.ToInt64(r["Sys_PK"]), r["Nombre"] + ", " + r["Estado"]));
			// The first city becomes the default; with no cities nothing is selected and save
			// refuses to continue.
			if (cmbCiudad.Items.Count > 0) cmbCiudad.SelectedIndex = 0;
		}

		/// <summary>
		/// Prepares blank records for a new customer; the text boxes keep whatever they already
		/// hold.
		/// </summary>
		public void addNew()
		{
			ciudades();
			cliente.connection = cM.connection;
			cliente.addNew();
			domicilio.connection = cM.connection;
			domicilio.addNew();
		}

		/// <summary>
		/// Returns false after showing the load error, so the caller can skip showing the dialog.
		/// </summary>
		public bool load(long pk)
		{
			ciudades();
			cliente.connection = cM.connection;
			domicilio.connection = cM.connection;
			if (!cliente.loadBySys_PK(pk))
			{
				cM.showMsg("Error al cargar el cliente. " + cliente.lastError, MessageBoxIcon.Exclamation);
				return false;
			}
			// A customer whose Domicilio1 does not load gets a new blank address, which save then
			// creates and links.
			if (!domicilio.loadBySys_PK(cliente.Domicilio1)) domicilio.addNew();
			txtCodigo.Text = cliente.Codigo;
			txtNombreFiscal.Text = cliente.NombreFiscal;
			txtNombreComercial.Text = cliente.NombreComercial;
			txtRFC.Text = cliente.RFC;
			txtCurp.Text = cliente.Curp;
			txtContacto.Text = cliente.Contacto;
			txteMail.Text = cliente.eMail;
			txtTelefono.Text = cliente.Telefono;
			txtFax.Text = cliente.Fax;
			txtNotas.Text = cliente.Notas;
			txtCalle.Text = domicilio.DirCalle;
			txtNoExt.Text = domicilio.DirNoExt;
			txtNoInt.Text = domicilio.DirNoInt;
			txtColonia.Text = domicilio.Colonia;
			txtCPostal.Text = domicilio.CPostal;
			// If no city key matches, the first city selected by ciudades() stays.
			foreach (cFieldValue c in cmbCiudad.Items) if (Convert.ToInt64(c.key) == domicilio.ICiudad) cmbCiudad.SelectedItem = c;
			return true;
		}

		protected override bool save()
		{
			if (txtCodigo.Text.Trim() == "" || txtNombreFiscal.Text.Trim() == "")
			{
				cM.showMsg("Escriba el código y el nombre fiscal del cliente.", MessageBoxIcon.Asterisk);
				return false;
			}
			OleDbCommand cmd = cM.connection.CreateCommand();
			// Counts other customers with the same code; excluding this record's own key lets an
			// edited customer keep its code.
			cmd.CommandText = "SELECT COUNT(*) FROM Cliente WHERE Codigo=? AND Sys_PK<>?";
			cmd.Parameters.AddWithValue("?", txtCodigo.Text.Trim());
			cmd.Parameters.AddWithValue("?", cliente.sys_PK);
			if (Convert.ToInt64(cmd.ExecuteScalar()) > 0)
			{
				cM.showMsg("Ya existe un cliente con el código " + txtCodigo.Text.Trim() + ".", MessageBoxIcon.Asterisk);
				return false;
			}
			if (cmbCiudad.SelectedItem == null)
			{
				cM.showMsg("Seleccione la ciudad del domicilio.", MessageBoxIcon.Asterisk);
				return false;
			}
			domicilio.DirCalle = txtCalle.Text.Trim();
			domicilio.DirNoExt = txtNoExt.Text.Trim();
			domicilio.DirNoInt = txtNoInt.Text.Trim();
			domicilio.Colonia = txtColonia.Text.Trim();
			domicilio.CPostal = txtCPostal.Text.Trim();
			domicilio.ICiudad = Convert.ToInt64(((cFieldValue)cmbCiudad.SelectedItem).key);
			// The address is written first so that its sys_PK exists when it is copied into
			// Domicilio1 below.
			OleDbTransaction trans = cM.connection.BeginTransaction();
			domicilio.transaction = trans;
			cliente.transaction = trans;
			bool ok = domicilio.update();
			if (ok)
			{
				cliente.Codigo = txtCodigo.Text.Trim();
				cliente.NombreFiscal = txtNombreFiscal.Text.Trim();
				cliente.NombreComercial = txtNombreComercial.Text.Trim();
				cliente.RFC = txtRFC.Text.Trim().ToUpper();
				cliente.Curp = txtCurp.Text.Trim().ToUpper();
				cliente.Contacto = txtContacto.Text.Trim();
				cliente.eMail = txteMail.Text.Trim();
				cliente.Telefono = txtTelefono.Text.Trim();
				cliente.Fax = txtFax.Text.Trim();
				cliente.Notas = txtNotas.Text.Trim();
				cliente.Domicilio1 = domicilio.sys_PK;
				ok = cliente.update();
			}
			if (!ok)
			{
				// Rolling back also undoes the address write when the customer update fails; the
				// message joins both objects' lastError text.
				trans.Rollback();
				cM.showMsg("Error al guardar. " + domicilio.lastError + cliente.lastError, MessageBoxIcon.Exclamation);
				return false;
			}
			trans.Commit();
			// Detaches the committed transaction so that later updates on these objects do not
			// reuse it.
			domicilio.transaction = null;
			cliente.transaction = null;
			return true;
		}
	}
}
