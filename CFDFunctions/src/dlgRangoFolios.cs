/*
 * Dialog that edits one approved folio range in ut_CFDFolio, the table obtenerFacturaElectronica
 * searches by series and folio. addNew or load must run first. Both refill the certificate list
 * from ut_CFDInfo, so a range can only point to an existing certificate. save checks the selection
 * and the numbers, then writes every field and updates the row.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using EDAS.eMSAccess;
using EDOInvoice;

namespace CFDFunctions
{
    /// <summary>
    /// Rango de folios aprobado por el SAT para CFD: su certificado, serie, folios inicial y
    /// final, número y año de aprobación.
    /// </summary>
    public class dlgRangoFolios : dlgEdicion
    {
        public eTable rango = new eTable("ut_CFDFolio");
        private ComboBox cmbCertificado;
        private TextBox txtSerie, txtInicial, txtFinal, txtAprobacion, txtAnio;

        public dlgRangoFolios() : base("Rango de folios")
        {
            cmbCertificado = row("Certificado:", new ComboBox(), 200, 21);
            cmbCertificado.DropDownStyle = ComboBoxStyle.DropDownList;
            txtSerie = row("Serie:", new TextBox(), 100, 20);
            txtInicial = row("Folio inicial:", new TextBox(), 100, 20);
            txtFinal = row("Folio final:", new TextBox(), 100, 20);
            txtAprobacion = row("No. aprobación:", new TextBox(), 100, 20);
            txtAnio = row("Año aprobación:", new TextBox(), 100, 20);
            buttons();
        }

        private void certificados()
        {
            OleDbCommand cmd = cM.connection.CreateCommand();
            cmd.CommandText = "SELECT Sys_PK, uf_noCertificado FROM ut_CFDInfo ORDER BY uf_noCertificado";
            DataTable dt = new DataTable();
            new OleDbDataAdapter(cmd).Fill(dt);
            cmbCertificado.Items.Clear();
            foreach (DataRow r in dt.Rows) cmbCertificado.Items.Add(new cFieldValue(Convert.ToInt64(r["Sys_PK"]), r["uf_noCertificado"].ToString()));
            // The first certificate is preselected, so a new range starts on it, as does a loaded
            // range whose certificate is not in the list.
            if (cmbCertificado.Items.Count > 0) cmbCertificado.SelectedIndex = 0;
        }

        public void addNew()
        {
            certificados();
            rango.connection = cM.connection;
            rango.addNew();
        }

        public bool load(long pk)
        {
            certificados();
            rango.connection = cM.connection;
            if (!rango.loadBySys_PK(pk))
            {
                cM.showMsg("Error al cargar el rango de folios. " + rango.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            // Selects the entry whose key equals the stored uf_CFDInfo; if none matches, the first
            // entry chosen by certificados stays selected.
            foreach (cFieldValue c in cmbCertificado.Items)
                if (Convert.ToInt64(c.key) == Convert.ToInt64(rango.field("uf_CFDInfo").value)) cmbCertificado.SelectedItem = c;
            txtSerie.Text = rango.field("uf_Serie").value.ToString();
            txtInicial.Text = rango.field("uf_FolioInicial").value.ToString();
            txtFinal.Text = rango.field("uf_FolioFinal").value.ToString();
            txtAprobacion.Text = rango.field("uf_noAprobacion").value.ToString();
            txtAnio.Text = rango.field("uf_anoAprobacion").value.ToString();
            return true;
        }

        protected override bool save()
        {
            if (cmbCertificado.SelectedItem == null)
            {
                cM.showMsg("Seleccione el certificado del rango de folios.", MessageBoxIcon.Asterisk);
                return false;
            }
            // The four numeric boxes are checked in order through entero, each with its own
            // message; the first one that fails ends save with false.
            if (!entero(txtInicial, "Folio inicial incorrecto.") || !entero(txtFinal, "Folio final incorrecto.")
                || !entero(txtAprobacion, "Número de aprobación incorrecto.") || !entero(txtAnio, "Año de aprobación incorrecto.")) return false;
            // Equal bounds are allowed and make a range of one folio: 10 to 10 is accepted, 10 to
            // 9 is rejected.
            if (Convert.ToInt64(txtInicial.Text) > Convert.ToInt64(txtFinal.Text))
            {
                cM.showMsg("El folio final debe ser mayor o igual al folio inicial.", MessageBoxIcon.Asterisk);
                return false;
            }
            rango.field("uf_CFDInfo").value = Convert.ToInt64(((cFieldValue)cmbCertificado.SelectedItem).key);
            // The series is stored trimmed and in capitals, so " a " is saved as "A"; the
            // generator compares this value with the block's series.
            rango.field("uf_Serie").value = txtSerie.Text.Trim().ToUpper();
            rango.field("uf_FolioInicial").value = Convert.ToInt64(txtInicial.Text);
            rango.field("uf_FolioFinal").value = Convert.ToInt64(txtFinal.Text);
            rango.field("uf_noAprobacion").value = Convert.ToInt64(txtAprobacion.Text);
            rango.field("uf_anoAprobacion").value = Convert.ToInt64(txtAnio.Text);
            if (!rango.update())
            {
                cM.showMsg("Error al guardar. " + rango.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
