/*
 * Customer search dialog. It lists Cliente rows whose Codigo or NombreFiscal contains the typed
 * text and returns the chosen key and fiscal name. The caller sets connection, may prefill the
 * text with findTxt, and shows the dialog modally. Load runs the first search, and Enter or Buscar
 * runs it again. Aceptar or a double-click stores the selection and closes with OK; Cancelar or
 * Escape closes with Cancel and leaves PKCliente as it was, 0 on a new dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace UIInformes
{
	/// <summary>
	/// Búsqueda de clientes por código o nombre fiscal. Al aceptar deja el cliente elegido en
	/// PKCliente y NomCliente.
	/// </summary>
	public class dlgBusqueda : Form
	{
		private Label lblBuscar;
		private TextBox txtBuscar;
		private Button btnBuscar;
		private ListView lvwClientes;
		private ColumnHeader clmCodigo;
		private ColumnHeader clmNombre;
		private Button btnAceptar;
		private Button btnCancelar;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Must be set before the dialog loads, because the first search runs on Load.
		/// </summary>
		public OleDbConnection connection;

		private long pkCliente = 0;
		private string nomCliente = "";

		public dlgBusqueda()
		{
			InitializeComponent();
		}

		public long PKCliente
		{
			get { return pkCliente; }
		}

		public string NomCliente
		{
			get { return nomCliente; }
		}

		/// <summary>
		/// Texto con el que empieza la búsqueda al abrir la ventana.
		/// </summary>
		public void findTxt(string texto)
		{
			txtBuscar.Text = texto;
		}

		private void dlgBusqueda_Load(object sender, EventArgs e)
		{
			buscar();
		}

		private void btnBuscar_Click(object sender, EventArgs e)
		{
			buscar();
		}

		/// <summary>
		/// Lista los clientes cuyo código o nombre fiscal contiene el texto buscado.
		/// </summary>
		private bool buscar()
		{
			try
			{
				lvwClientes.Items.Clear();
				OleDbCommand cmd = connection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = "SELECT Sys_PK, Codigo, NombreFiscal FROM Cliente WHERE Codigo LIKE ? OR NombreFiscal LIKE ? ORDER BY NombreFiscal";
				// Both markers get the same pattern. For example, "ACM" becomes %ACM% and matches
				// any code or name containing ACM, while empty text gives %%, which lists every
				// customer.
				cmd.Parameters.AddWithValue("?", "%" + txtBuscar.Text.Trim() + "%");
				cmd.Parameters.AddWithValue("?", "%" + txtBuscar.Text.Trim() + "%");
				OleDbDataAdapter da = new OleDbDataAdapter(cmd);
				DataTable dt = new DataTable();
				da.Fill(dt);
				foreach (DataRow row in dt.Rows)
				{
					ListViewItem item = lvwClientes.Items.Add(row["Codigo"].ToString());
					item.SubItems.Add(row["NombreFiscal"].ToString());
					// The key is stored in Tag so btnAceptar_Click can read it.
					item.Tag = Convert.ToInt64(row["Sys_PK"]);
				}
				if (lvwClientes.Items.Count > 0)
				{
					// Preselecting the first row lets Aceptar work without a click.
					lvwClientes.Items[0].Selected = true;
				}
				dt.Dispose();
				return true;
			}
			catch (Exception err)
			{
				msg("Error al buscar clientes. " + err.Message, MessageBoxIcon.Exclamation);
				return false;
			}
		}

		private void btnAceptar_Click(object sender, EventArgs e)
		{
			if (lvwClientes.SelectedItems.Count == 0)
			{
				msg("Seleccione un cliente.", MessageBoxIcon.Exclamation);
				return;
			}
			pkCliente = Convert.ToInt64(lvwClientes.SelectedItems[0].Tag);
			nomCliente = lvwClientes.SelectedItems[0].SubItems[1].Text;
			// Setting DialogResult closes the modal dialog. It is set only after both values are
			// stored.
			this.DialogResult = DialogResult.OK;
		}

		private void lvwClientes_DoubleClick(object sender, EventArgs e)
		{
			// A double-click behaves like Aceptar, including the check for a selection.
			btnAceptar_Click(sender, e);
		}

		private void msg(string mensaje, MessageBoxIcon icon)
		{
			MessageBox.Show(mensaje, this.Text, MessageBoxButtons.OK, icon);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Enter runs the search rather than Aceptar, because AcceptButton is btnBuscar. Cancelar
		/// carries DialogResult Cancel, so it closes the dialog without code.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblBuscar = new System.Windows.Forms.Label();
			this.txtBuscar = new System.Windows.Forms.TextBox();
			this.btnBuscar = new System.Windows.Forms.Button();
			this.lvwClientes = new System.Windows.Forms.ListView();
			this.clmCodigo = new System.Windows.Forms.ColumnHeader();
			this.clmNombre = new System.Windows.Forms.ColumnHeader();
			this.btnAceptar = new System.Windows.Forms.Button();
			this.btnCancelar = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblBuscar
			// 
			this.lblBuscar.AutoSize = true;
			this.lblBuscar.Location = new System.Drawing.Point(12, 15);
			this.lblBuscar.Name = "lblBuscar";
			this.lblBuscar.Size = new System.Drawing.Size(43, 13);
			this.lblBuscar.TabIndex = 0;
			this.lblBuscar.Text = "Buscar:";
			// 
			// txtBuscar
			// 
			this.txtBuscar.Location = new System.Drawing.Point(61, 12);
			this.txtBuscar.Name = "txtBuscar";
			this.txtBuscar.Size = new System.Drawing.Size(300, 20);
			this.txtBuscar.TabIndex = 1;
			// 
			// btnBuscar
			// 
			this.btnBuscar.Location = new System.Drawing.Point(367, 10);
			this.btnBuscar.Name = "btnBuscar";
			this.btnBuscar.Size = new System.Drawing.Size(75, 23);
			this.btnBuscar.TabIndex = 2;
			this.btnBuscar.Text = "Buscar";
			this.btnBuscar.UseVisualStyleBackColor = true;
			this.btnBuscar.Click += new System.EventHandler(this.btnBuscar_Click);
			// 
			// lvwClientes
			// 
			this.lvwClientes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.clmCodigo,
			this.clmNombre});
			this.lvwClientes.FullRowSelect = true;
			this.lvwClientes.HideSelection = false;
			this.lvwClientes.Location = new System.Drawing.Point(12, 41);
			this.lvwClientes.MultiSelect = false;
			this.lvwClientes.Name = "lvwClientes";
			this.lvwClientes.Size = new System.Drawing.Size(430, 220);
			this.lvwClientes.TabIndex = 3;
			this.lvwClientes.UseCompatibleStateImageBehavior = false;
			this.lvwClientes.View = System.Windows.Forms.View.Details;
			this.lvwClientes.DoubleClick += new System.EventHandler(this.lvwClientes_DoubleClick);
			// 
			// clmCodigo
			// 
			this.clmCodigo.Text = "Código";
			this.clmCodigo.Width = 100;
			// 
			// clmNombre
			// 
			this.clmNombre.Text = "Nombre fiscal";
			this.clmNombre.Width = 300;
			// 
			// btnAceptar
			// 
			this.btnAceptar.Location = new System.Drawing.Point(286, 270);
			this.btnAceptar.Name = "btnAceptar";
			this.btnAceptar.Size = new System.Drawing.Size(75, 23);
			this.btnAceptar.TabIndex = 4;
			this.btnAceptar.Text = "Aceptar";
			this.btnAceptar.UseVisualStyleBackColor = true;
			this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
			// 
			// btnCancelar
			// 
			this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancelar.Location = new System.Drawing.Point(367, 270);
			this.btnCancelar.Name = "btnCancelar";
			this.btnCancelar.Size = new System.Drawing.Size(75, 23);
			this.btnCancelar.TabIndex = 5;
			this.btnCancelar.Text = "Cancelar";
			this.btnCancelar.UseVisualStyleBackColor = true;
			// 
			// dlgBusqueda
			// 
			this.AcceptButton = this.btnBuscar;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancelar;
			this.ClientSize = new System.Drawing.Size(454, 305);
			this.Controls.Add(this.lblBuscar);
			this.Controls.Add(this.txtBuscar);
			this.Controls.Add(this.btnBuscar);
			this.Controls.Add(this.lvwClientes);
			this.Controls.Add(this.btnAceptar);
			this.Controls.Add(this.btnCancelar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgBusqueda";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Buscar cliente";
			this.Load += new System.EventHandler(this.dlgBusqueda_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
