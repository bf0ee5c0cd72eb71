/*
 * Edits the code and name of one Usuario row. setUser loads the row by key on the given connection
 * and must run before save. save requires both fields and stores the code in uppercase, reporting
 * errors with MessageBox instead of cM.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using EDAS.eMSAccess;

namespace geAppCFD
{
	/// <summary>
	/// Datos del usuario: su código corto (el que guardan las columnas Sys_User) y su nombre.
	/// </summary>
	public class dlgUserProp : CFDFunctions.dlgEdicion
	{
		public eTable user = new eTable("Usuario");
		private TextBox txtCodigo, txtNombre;

		/// <summary>
		/// Read-only view of the base dialog's buttonOK flag.
		/// </summary>
		public bool buttonOk { get { return buttonOK; } }

		public dlgUserProp() : base("Datos del usuario")
		{
			// The code is limited to five characters and is typed in uppercase.
			txtCodigo = row("Código:", new TextBox() { MaxLength = 5, CharacterCasing = CharacterCasing.Upper }, 80, 20);
			txtNombre = row("Nombre:", new TextBox() { MaxLength = 100 }, 280, 20);
			buttons();
		}

		public void setUser(long userPK, OleDbConnection cn)
		{
			user.connection = cn;
			// Throws instead of returning false, so the caller must catch a missing user.
			if (!user.loadBySys_PK(userPK)) throw new Exception("No se encontró el usuario. " + user.lastError);
			txtCodigo.Text = user.field("Codigo").value.ToString();
			txtNombre.Text = user.field("Nombre").value.ToString();
		}

		protected override bool save()
		{
			if (txtCodigo.Text.Trim() == "" || txtNombre.Text.Trim() == "")
			{
				MessageBox.Show("Escriba el código y el nombre del usuario.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			// Stored uppercase whatever the box holds.
			user.field("Codigo").value = txtCodigo.Text.Trim().ToUpper();
			user.field("Nombre").value = txtNombre.Text.Trim();
			if (!user.update())
			{
				MessageBox.Show("Error al guardar. " + user.lastError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
	}
}
