/*
 * Browses the company database through the connection that the caller must set before the form
 * loads. On Load it lists the tables and views from the OLE DB schema. Choosing one fills a
 * read-only grid and shows its row count.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace geAppCFD
{
	/// <summary>
	/// La base de datos de la empresa: sus tablas y los registros de la tabla elegida.
	/// </summary>
	public class frmDataBase : Form
	{
		public OleDbConnection connection;
		private ComboBox cmbTablas = new ComboBox();
		private DataGridView dgRegistros = new DataGridView();
		private Label lblRegistros = new Label();

		public frmDataBase()
		{
			this.Text = "Base de datos";
			this.ClientSize = new Size(800, 500);
			this.StartPosition = FormStartPosition.CenterScreen;
			cmbTablas.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbTablas.Location = new Point(12, 12);
			cmbTablas.Width = 300;
			cmbTablas.SelectedIndexChanged += (s, e) => mostrar();
			lblRegistros.Location = new Point(330, 15);
			lblRegistros.AutoSize = true;
			dgRegistros.Location = new Point(12, 44);
			dgRegistros.Size = new Size(776, 444);
			dgRegistros.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dgRegistros.ReadOnly = true;
			dgRegistros.AllowUserToAddRows = false;
			this.Controls.AddRange(new Control[] { cmbTablas, lblRegistros, dgRegistros });
			// Tables are listed only when the form loads, so connection has to be assigned before
			// showing it.
			this.Load += (s, e) => tablas();
		}

		private void tablas()
		{
			try
			{
				cmbTablas.Items.Clear();
				// Four null restrictions request every table; only the "TABLE" and "VIEW" types
				// are kept, so system tables are skipped.
				foreach (DataRow r in connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, null }).Rows)
					if (r["TABLE_TYPE"].ToString() == "TABLE" || r["TABLE_TYPE"].ToString() == "VIEW") cmbTablas.Items.Add(r["TABLE_NAME"].ToString());
				// Selecting the first item raises SelectedIndexChanged, which shows its rows right
				// away.
				if (cmbTablas.Items.Count > 0) cmbTablas.SelectedIndex = 0;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void mostrar()
		{
			try
			{
				OleDbCommand cmd = connection.CreateCommand();
				// Brackets let table names containing spaces work in the query.
				cmd.CommandText = "SELECT * FROM [" + cmbTablas.Text + "]";
				DataTable dt = new DataTable();
				new OleDbDataAdapter(cmd).Fill(dt);
				dgRegistros.DataSource = dt;
				lblRegistros.Text = dt.Rows.Count + " registros";
			}
			catch (Exception e)
			{
				// On error the grid and the count keep their previous contents.
				MessageBox.Show(e.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
