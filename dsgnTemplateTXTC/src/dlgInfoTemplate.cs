using System;
using System.Windows.Forms;
using EDOInvoice;

namespace dsgnTemplateTXTC
{
    /// <summary>
    /// Propiedades de una plantilla: su nombre y su archivo.
    /// </summary>
    public partial class dlgInfoTemplate : Form
    {
        public cMain cM;
        public Plantilla template;
        public bool buttonOK = false;

        public dlgInfoTemplate()
        {
            InitializeComponent();
        }

        private void dlgInfoTemplate_Load(object sender, EventArgs e)
        {
            txtNombre.Text = template.Nombre;
            txtArchivo.Text = template.Archivo;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (txtNombre.Text.Trim() == "" || txtArchivo.Text.Trim() == "")
            {
                cM.showMsg("Escriba el nombre y el archivo de la plantilla.", MessageBoxIcon.Information);
                return;
            }
            template.Nombre = txtNombre.Text.Trim();
            template.Archivo = txtArchivo.Text.Trim();
            if (!template.update())
            {
                cM.showMsg("Error al guardar. " + template.lastError, MessageBoxIcon.Warning);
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
