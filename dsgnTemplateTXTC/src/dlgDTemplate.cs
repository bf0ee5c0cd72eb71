using System;
using System.Data.OleDb;
using System.Windows.Forms;
using EDOInvoice;

namespace dsgnTemplateTXTC
{
    /// <summary>
    /// Origen de registros de una plantilla: su nombre y su consulta, que se prueba con la macro
    /// de la clave en 0 antes de guardarla.
    /// </summary>
    public partial class dlgDTemplate : Form
    {
        public OleDbConnection connection;
        public string primaryKeyMacro = "";
        public Plantilla template;
        public bool buttonOK = false;
        private DPlantilla dtemplate = new DPlantilla();

        public dlgDTemplate()
        {
            InitializeComponent();
        }

        public void addNew()
        {
            dtemplate.connection = connection;
            dtemplate.addNew();
            dtemplate.IPlantilla = template.sys_PK;
            txtNombre.Text = "";
            txtSql.Text = "";
        }

        public bool load(long sysPK)
        {
            dtemplate.connection = connection;
            if (!dtemplate.loadBySys_PK(sysPK))
            {
                MessageBox.Show("Error al cargar. " + dtemplate.lastError, "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            txtNombre.Text = dtemplate.Nombre;
            txtSql.Text = dtemplate.SqlInfo;
            return true;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (txtNombre.Text.Trim() == "" || txtSql.Text.Trim() == "")
            {
                MessageBox.Show("Escriba el nombre y la consulta del origen de registros.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = txtSql.Text.Replace(primaryKeyMacro, "0");
                cmd.ExecuteReader().Close();
            }
            catch (Exception err)
            {
                MessageBox.Show("La consulta no es válida. " + err.Message, "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            dtemplate.Nombre = txtNombre.Text.Trim();
            dtemplate.SqlInfo = txtSql.Text;
            if (!dtemplate.update())
            {
                MessageBox.Show("Error al guardar. " + dtemplate.lastError, "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            buttonOK = true;
            this.Hide();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            buttonOK = false;
            this.Hide();
        }
    }
}
