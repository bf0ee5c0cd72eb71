/*
 * Edits a list of local taxes in a grid and turns it back into a cOtrosImpuestosLocales.
 * setOtrosImpuestoLocales fills the rows from an existing object. When Aceptar is pressed,
 * createOtrosImpuestosLocales rebuilds a new object from the grid and checks each row first. The
 * caller reads the public fields ButtonOK and otrosImpuestosLocales afterwards. That works because
 * both buttons only hide the form, so it is not disposed. While the user edits, the Tasa and
 * Importe cells are cleaned and rounded to two decimals.
 */
using System;
using System.Windows.Forms;
using CFDFunctions;

namespace UIInvoice
{
    public partial class dlgOtrosImpuestosLocales : Form
    {
        /// <summary>
        /// Set to true only after Aceptar has built a valid object. Cancelar sets it back to false.
        /// </summary>
        public bool ButtonOK = false;
        /// <summary>
        /// Replaced by a new instance on every Aceptar attempt. It is set back to null when the
        /// grid fails the checks, so it never holds a half-built list.
        /// </summary>
        public cOtrosImpuestosLocales otrosImpuestosLocales;

        public dlgOtrosImpuestosLocales()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Makes the dialog view-only: every column becomes read-only and Aceptar is disabled.
        /// Cancelar still works to hide the form.
        /// </summary>
        public void disableForm()
        {
            btnAceptar.Enabled = false;
            foreach (DataGridViewColumn dgc in dGrid.Columns)
            {
                dgc.ReadOnly = true;
            }
        }

        public void setOtrosImpuestoLocales(cOtrosImpuestosLocales otrosImpLocales)
        {
            try
            {
                DataGridViewRow dgRow;

                dGrid.Rows.Clear();
                // Adds one empty row per tax plus one spare blank row. For example, 2 retentions
                // and 1 transfer add 4 rows.
                dGrid.Rows.Add(otrosImpLocales.RetencionesLocales.Count + otrosImpLocales.TrasladosLocales.Count + 1);
                dGrid.Rows[0].Selected = true;
                int count = 0;
                // Retentions fill the first rows. The transfer loop then continues from the same
                // count, so retentions always come before transfers.
                foreach (cRetencionLocal retencion in otrosImpLocales.RetencionesLocales)
                {
                    dgRow = dGrid.Rows[count];
                    dgRow.Cells["Nombre"].Value = retencion.ImpLocRetenido;
                    dgRow.Cells["Tasa"].Value = retencion.TasadeRetencion;
                    dgRow.Cells["Importe"].Value = retencion.Importe;
                    dgRow.Cells["TipoImpuesto"].Value = "1. Retención";
                    dgRow = null;
                    count++;
                }

                foreach (cTrasladoLocal traslado in otrosImpLocales.TrasladosLocales)
                {
                    dgRow = dGrid.Rows[count];
                    dgRow.Cells["Nombre"].Value = traslado.ImpLocTrasladado;
                    dgRow.Cells["Tasa"].Value = traslado.TasadeTraslado;
                    dgRow.Cells["Importe"].Value = traslado.Importe;
                    dgRow.Cells["TipoImpuesto"].Value = "2. Traslado";
                    dgRow = null;
                    count++;
                }

                // Pads the grid so it shows at least 8 rows, whatever number of taxes was loaded.
                if (dGrid.Rows.Count < 8)
                {
                    dGrid.Rows.Add(8 - dGrid.Rows.Count);
                }

                dGrid.Rows[0].Selected = true;
            }
            catch (Exception ex)
            {
                // Any error is only shown to the user. Rows filled before the error stay in the
                // grid.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Walks every row and returns false at the first row that fails a check, after selecting
        /// that row and showing a message. Checks run in this order: rate, then amount, then type.
        /// On success it sums each kind's amounts into its total.
        /// </summary>
        private bool createOtrosImpuestosLocales()
        {
            try
            {
                otrosImpuestosLocales = new cOtrosImpuestosLocales();

                string tipoImpuesto;
                double trasladosLocales = 0, retencionesLocales = 0;
                cRetencionLocal retencion;
                cTrasladoLocal traslado;

                foreach (DataGridViewRow dgr in dGrid.Rows)
                {
                    // A row whose Nombre is empty or whitespace is skipped entirely, even if its
                    // other cells hold values.
                    if ((dgr.Cells["Nombre"].Value == null ? "" : dgr.Cells["Nombre"].Value.ToString().Trim()) != "")
                    {
                        if(Convert.ToDouble(dgr.Cells["Tasa"].Value) <= 0)
                        {
                            dgr.Selected = true;
                            MessageBox.Show("La tasa de impuestos debe ser mayor que cero.");
                            return false;
                        }

                        if(Convert.ToDouble(dgr.Cells["Importe"].Value) <= 0)
                        {
                            dgr.Selected = true;
                            MessageBox.Show("El importe de impuesto debe ser mayor que cero.");
                            return false;
                        }

                        tipoImpuesto = dgr.Cells["TipoImpuesto"].Value == null ? "" : dgr.Cells["TipoImpuesto"].Value.ToString();

                        // The type must exactly match one of the two combo items defined for the
                        // TipoImpuesto column.
                        if (tipoImpuesto != "1. Retención" && tipoImpuesto != "2. Traslado")
                        {
                            dgr.Selected = true;
                            MessageBox.Show("Seleccione un tipo de impuesto.");
                            return false;
                        }

                        if (tipoImpuesto == "1. Retención")
                        {
                            retencion = new cRetencionLocal();

                            retencion.ImpLocRetenido = dgr.Cells["Nombre"].Value.ToString().Trim();
                            retencion.TasadeRetencion = Convert.ToDouble(dgr.Cells["Tasa"].Value);
                            retencion.Importe = Convert.ToDouble(dgr.Cells["Importe"].Value);

                            otrosImpuestosLocales.RetencionesLocales.Add(retencion);
                            retencionesLocales += retencion.Importe;

                            retencion = null;
                        }
                        else
                        {
                            traslado = new cTrasladoLocal();

                            traslado.ImpLocTrasladado = dgr.Cells["Nombre"].Value.ToString().Trim();
                            traslado.TasadeTraslado = Convert.ToDouble(dgr.Cells["Tasa"].Value);
                            traslado.Importe = Convert.ToDouble(dgr.Cells["Importe"].Value);

                            otrosImpuestosLocales.TrasladosLocales.Add(traslado);
                            trasladosLocales += traslado.Importe;

                            traslado = null;
                        }
                    }
                }

                // For example, retentions of 10.50 and 4.50 give TotaldeRetenciones = 15.00. With
                // no rows of that kind, its total stays 0.
                otrosImpuestosLocales.TotaldeRetenciones = retencionesLocales;
                otrosImpuestosLocales.TotaldeTraslados = trasladosLocales;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Hiding instead of closing keeps the instance and its fields readable by the caller.
        /// </summary>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            ButtonOK = false;
            this.Hide();
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open so the user can correct the selected row.
            if(!createOtrosImpuestosLocales())
            {
                otrosImpuestosLocales = null;
                return;
            }

            ButtonOK = true;
            this.Hide();
        }

        /// <summary>
        /// The handler reads the grid's current cell rather than the cell passed in the event args.
        /// Indexes 1 and 2 are Tasa and Importe, following the column order set in
        /// InitializeComponent.
        /// </summary>
        private void dGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                string valor = dGrid.CurrentCell.Value == null ? "" : dGrid.CurrentCell.Value.ToString();
                if(valor.Trim() == "")
                {
                    return;
                }

                string valorLimpio = "";
                if (dGrid.CurrentCell.ColumnIndex == 1 || dGrid.CurrentCell.ColumnIndex == 2)
                {
                    for (int indice = 0; indice < valor.Length; indice++)
                    {
                        // Any character not in this set is dropped before parsing, so "$ 1,250.5"
                        // becomes "1250.5".
                        string caracter = "0123456789.";
                        if (caracter.Contains(valor[indice].ToString()))
                        {
                            valorLimpio = valorLimpio + valor[indice].ToString();
                        }
                    }

                    // Setting the value raises CellValueChanged again (Mono raises it even for an
                    // equal value), so it is set only when it changes. A string left unparseable
                    // throws and is swallowed, so the cell keeps what was typed.
                    double redondeado = Math.Round(Convert.ToDouble(valorLimpio), 2);
                    if (!redondeado.Equals(dGrid.CurrentCell.Value)) dGrid.CurrentCell.Value = redondeado;
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Attached to the grid's KeyPress event and left empty. The same applies to the Load and
        /// CellContentClick handlers below.
        /// </summary>
        private void dGrid_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void dlgOtrosImpuestosLocales_Load(object sender, EventArgs e)
        {
            
        }

        private void dGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
