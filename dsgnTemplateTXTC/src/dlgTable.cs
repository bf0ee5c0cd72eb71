/*
 * Dialog that asks for a table's row and column counts. The caller reads buttonOK and then filas
 * and columnas. Both buttons hide the form instead of closing it, so those values can still be
 * read afterwards.
 */
using System;
using System.Windows.Forms;

namespace dsgnTemplateTXTC
{
    /// <summary>
    /// Pide el número de filas y columnas de una tabla; con onlyCols las filas quedan fijas.
    /// </summary>
    public partial class dlgTable : Form
    {
        public bool buttonOK = false;

        public dlgTable()
        {
            InitializeComponent();
        }

        public int filas()
        {
            return Convert.ToInt32(numFilas.Value);
        }

        public int columnas()
        {
            return Convert.ToInt32(numColumnas.Value);
        }

        public void onlyCols(int rows)
        {
            // NumericUpDown throws when rows lies outside the control's Minimum and Maximum.
            numFilas.Value = rows;
            numFilas.Enabled = false;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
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
