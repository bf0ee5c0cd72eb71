using System;
using System.Data.OleDb;
using System.Windows.Forms;
using EDOInvoice;

namespace dsgnTemplateTXTC
{
    /// <summary>
    /// Imagen con referencia a una columna de un origen de registros ("Origen@Columna"), que se
    /// llena con los datos de esa columna.
    /// </summary>
    public partial class dlgImage : Form
    {
        public bool buttonOK = false;
        public TXTextControl.Image img;
        private cMain cM;

        public dlgImage()
        {
            InitializeComponent();
        }

        /// <summary>sources son los orígenes de registros de la plantilla (cFieldValue con su consulta).</summary>
        public void setObjects(ComboBox.ObjectCollection sources, cMain cm)
        {
            cM = cm;
            cmbOrigen.Items.Clear();
            foreach (object o in sources) cmbOrigen.Items.Add(o);
            if (cmbOrigen.Items.Count > 0) cmbOrigen.SelectedIndex = 0;
        }

        private void cmbOrigen_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbColumna.Items.Clear();
            if (cmbOrigen.SelectedItem == null) return;
            try
            {
                OleDbCommand cmd = cM.connection.CreateCommand();
                cmd.CommandText = ((cFieldValue)cmbOrigen.SelectedItem).tag.ToString().Replace(cM.primaryKeyMacro, "0");
                using (OleDbDataReader rd = cmd.ExecuteReader())
                {
                    for (int c = 0; c < rd.FieldCount; c++) cmbColumna.Items.Add(rd.GetName(c));
                }
                if (cmbColumna.Items.Count > 0) cmbColumna.SelectedIndex = 0;
            }
            catch (Exception err)
            {
                cM.showMsg("Error al consultar base de datos. " + err.Message, MessageBoxIcon.Warning);
            }
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (cmbOrigen.SelectedItem == null || cmbColumna.SelectedItem == null)
            {
                cM.showMsg("Seleccione el origen de registros y la columna de la imagen.", MessageBoxIcon.Information);
                return;
            }
            img = new TXTextControl.Image();
            img.Name = cmbOrigen.Text + "@" + cmbColumna.Text;
            img.Sizeable = true;
            img.Moveable = true;
            img.HorizontalScaling = 100;
            img.VerticalScaling = 100;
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
