using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EDOInvoice;

namespace geAppCFD
{
	/// <summary>
	/// Cambia la serie de un block: valida la nueva serie como el catálogo de blocks y renombra los
	/// archivos de sus comprobantes en las carpetas de la empresa.
	/// </summary>
	public class dlgChgBlok : Form
	{
		public string rootPath, mainFolder;
		public OleDbConnection connection;
		private ComboBox cmbBlock = new ComboBox();
		private TextBox txtSerie = new TextBox();
		private Button btnAceptar = new Button(), btnCancelar = new Button();

		public dlgChgBlok()
		{
			this.Text = "Cambiar la serie de un block";
			this.ClientSize = new Size(360, 110);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			cmbBlock.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbBlock.Location = new Point(110, 12);
			cmbBlock.Width = 238;
			txtSerie.Location = new Point(110, 42);
			txtSerie.MaxLength = 10;
			txtSerie.CharacterCasing = CharacterCasing.Upper;
			txtSerie.KeyPress += (s, e) => { if (e.KeyChar != '\b' && !"ABCDEFGHIJKLMNÑOPQRSTUVWXYZ".Contains(e.KeyChar.ToString().ToUpper())) e.KeyChar = '\0'; };
			btnAceptar.Text = "&Aceptar";
			btnAceptar.Location = new Point(192, 76);
			btnAceptar.Click += (s, e) => { if (cambiar()) this.Close(); };
			btnCancelar.Text = "&Cancelar";
			btnCancelar.Location = new Point(273, 76);
			btnCancelar.Click += (s, e) => this.Close();
			this.Controls.AddRange(new Control[] { new Label() { Text = "Block:", Location = new Point(12, 15), AutoSize = true }, cmbBlock,
				new Label() { Text = "Nueva serie:", Location = new Point(12, 45), AutoSize = true }, txtSerie, btnAceptar, btnCancelar });
			this.AcceptButton = btnAceptar;
			this.CancelButton = btnCancelar;
			this.Load += (s, e) => blocks();
		}

		private void blocks()
		{
			OleDbCommand cmd = connection.CreateCommand();
			cmd.CommandText = "SELECT BlockDocumentos.Sys_PK, cDocumento.Const, BlockDocumentos.Serie FROM BlockDocumentos INNER JOIN cDocumento ON BlockDocumentos.Documento=cDocumento.ID ORDER BY BlockDocumentos.Documento, BlockDocumentos.Serie";
			DataTable dt = new DataTable();
			new OleDbDataAdapter(cmd).Fill(dt);
			foreach (DataRow r in dt.Rows) cmbBlock.Items.Add(new cFieldValue(Convert.ToInt64(r["Sys_PK"]), r["Const"] + "-" + r["Serie"]));
			if (cmbBlock.Items.Count > 0) cmbBlock.SelectedIndex = 0;
		}

		/// <summary>La nueva serie, no vacía ni repetida para el mismo documento; después, los archivos de cada comprobante del block con su nuevo nombre.</summary>
		private bool cambiar()
		{
			string serie = txtSerie.Text.Trim().ToUpper();
			if (cmbBlock.SelectedItem == null) return false;
			if (serie == "")
			{
				MessageBox.Show("Escriba una serie para este block.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			BlockDocumentos block = new BlockDocumentos();
			block.connection = connection;
			if (!block.loadBySys_PK(Convert.ToInt64(((cFieldValue)cmbBlock.SelectedItem).key))) return false;
			BlockDocumentos otro = new BlockDocumentos();
			otro.connection = connection;
			if (otro.load("Serie=? AND Documento=?", serie, block.Documento))
			{
				MessageBox.Show("Serie incorrecta. Ya existe un registo para el documento seleccionado con la misma serie.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			CFDFunctions.cMain cfd = new CFDFunctions.cMain();
			cfd.connection = connection;
			cfd.companyPath = Path.Combine(Path.Combine(rootPath, mainFolder), Path.GetFileName(Path.GetDirectoryName(connection.DataSource)));
			OleDbCommand cmd = connection.CreateCommand();
			cmd.CommandText = "SELECT Sys_PK FROM Comprobante WHERE Block=?";
			cmd.Parameters.AddWithValue("?", block.sys_PK);
			DataTable docs = new DataTable();
			new OleDbDataAdapter(cmd).Fill(docs);
			string[] antes = new string[docs.Rows.Count];
			for (int i = 0; i < antes.Length; i++) antes[i] = cfd.getCFDFileName(Convert.ToInt64(docs.Rows[i]["Sys_PK"]));
			block.Serie = serie;
			if (!block.update())
			{
				MessageBox.Show("Error al guardar. " + block.lastError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			for (int i = 0; i < antes.Length; i++)
			{
				string despues = cfd.getCFDFileName(Convert.ToInt64(docs.Rows[i]["Sys_PK"]));
				if (!Directory.Exists(Path.GetDirectoryName(antes[i]))) continue;
				foreach (string f in Directory.GetFiles(Path.GetDirectoryName(antes[i]), Path.GetFileName(antes[i]) + ".*"))
					File.Move(f, despues + Path.GetFileName(f).Substring(Path.GetFileName(antes[i]).Length));
			}
			return true;
		}
	}
}
