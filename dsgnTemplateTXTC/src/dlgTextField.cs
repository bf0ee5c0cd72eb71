using System;
using System.Windows.Forms;
using TXTextControl;

namespace dsgnTemplateTXTC
{
    /// <summary>
    /// Propiedades de un campo de la plantilla: su nombre, que dice qué dato lleva; lo que sigue
    /// a un "&amp;" en el nombre es el texto que muestra.
    /// </summary>
    public partial class dlgTextField : Form
    {
        private TextField field;

        public dlgTextField()
        {
            InitializeComponent();
        }

        public void setField(TextField field)
        {
            this.field = field;
            txtNombre.Text = field.Name;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (txtNombre.Text.Trim() == "")
            {
                MessageBox.Show("Escriba el nombre del campo.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            field.Name = txtNombre.Text.Trim();
            field.Text = field.Name.IndexOf('&') >= 0 ? field.Name.Substring(field.Name.IndexOf('&') + 1) : field.Name;
            this.Hide();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
