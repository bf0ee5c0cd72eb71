/*
 * Lets the user pick a month and year, then builds a monthly text report from ut_CFDBitacora rows
 * and saves it both as a ut_CFDInforme record and as a .txt file in a folder the user chooses. The
 * owner sets cM and calls load to fill and optionally lock the combo boxes before showing the
 * form, and Aceptar hides the dialog and runs save. save first asks PosibleGenerarEsteInforme
 * whether an earlier report for that period may be replaced. Then, in one transaction on
 * cM.connection, it deletes the old report if that was approved, joins the unreported log data,
 * flags those rows as reported and inserts the new record. OpenDataTable runs the queries, and
 * buttonOK tells the caller whether a report was produced.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using EDOInvoice;
using System.IO;

namespace CFDFunctions
{
    /// <summary>
    /// Summary description for dlgInforme.
    /// </summary>
    public class dlgInforme : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button btnCerrar;
        private System.Windows.Forms.Button btnAceptar;
        private System.Windows.Forms.ComboBox cmbMes;
        private System.Windows.Forms.ComboBox cmbAnio;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Supplies the connection, issuer data, messages and progress bar for every step of save,
        /// so it must be assigned before Aceptar is clicked.
        /// </summary>
        public cMain cM;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cmbMes = new System.Windows.Forms.ComboBox();
            this.cmbAnio = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCerrar = new System.Windows.Forms.Button();
            this.btnAceptar = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(7, 7);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(304, 154);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.cmbMes);
            this.tabPage1.Controls.Add(this.cmbAnio);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(296, 128);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Comprobantes fiscales emitidos";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // cmbMes
            // 
            this.cmbMes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMes.FormattingEnabled = true;
            this.cmbMes.Location = new System.Drawing.Point(137, 53);
            this.cmbMes.Name = "cmbMes";
            this.cmbMes.Size = new System.Drawing.Size(136, 21);
            this.cmbMes.TabIndex = 1;
            // 
            // cmbAnio
            // 
            this.cmbAnio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAnio.FormattingEnabled = true;
            this.cmbAnio.Location = new System.Drawing.Point(22, 53);
            this.cmbAnio.Name = "cmbAnio";
            this.cmbAnio.Size = new System.Drawing.Size(109, 21);
            this.cmbAnio.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Seleccione el mes a reportar";
            // 
            // btnCerrar
            // 
            this.btnCerrar.Location = new System.Drawing.Point(238, 167);
            this.btnCerrar.Name = "btnCerrar";
            this.btnCerrar.Size = new System.Drawing.Size(73, 30);
            this.btnCerrar.TabIndex = 32;
            this.btnCerrar.Text = "&Cerrar";
            this.btnCerrar.UseVisualStyleBackColor = true;
            this.btnCerrar.Click += new System.EventHandler(this.btnCerrar_Click);
            // 
            // btnAceptar
            // 
            this.btnAceptar.Location = new System.Drawing.Point(164, 167);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new System.Drawing.Size(73, 30);
            this.btnAceptar.TabIndex = 31;
            this.btnAceptar.Text = "&Aceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
            // 
            // dlgInforme
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(319, 202);
            this.Controls.Add(this.btnCerrar);
            this.Controls.Add(this.btnAceptar);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgInforme";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Informe mensual al SAT";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set true only after a successful save and false on Cerrar; the form is hidden rather
        /// than closed, so the caller can still read this afterwards.
        /// </summary>
        public bool buttonOK = false;

        public dlgInforme()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Fills both lists and selects the given period; mes must be 1 to 12, or below 1 for the
        /// current month, because it becomes a zero-based index.
        /// </summary>
        public void load(int mes, int anio, bool bloquear)
        {
            // Values below 1 fall back to today, so load(0, 0, false) run in March selects Marzo
            // and the current year.
            if (mes < 1)
                mes = System.DateTime.Now.Month;

            if (anio < 1)
                anio = System.DateTime.Now.Year;

            cmbMes.Items.Clear();
            cmbMes.Items.Add("Enero");
            cmbMes.Items.Add("Febrero");
            cmbMes.Items.Add("Marzo");
            cmbMes.Items.Add("Abril");
            cmbMes.Items.Add("Mayo");
            cmbMes.Items.Add("Junio");
            cmbMes.Items.Add("Julio");
            cmbMes.Items.Add("Agosto");
            cmbMes.Items.Add("Septiembre");
            cmbMes.Items.Add("Octubre");
            cmbMes.Items.Add("Noviembre");
            cmbMes.Items.Add("Diciembre");
            
            // Month 3 gives index 2, which is Marzo.
            cmbMes.SelectedIndex = mes - 1;

            cmbAnio.Items.Clear();
            // Years 1990 through 2049 are added as boxed ints, so SelectedItem can match the int
            // anio by value.
            for (int i = 1990; i < 2050; i++)
                cmbAnio.Items.Add(i);
            cmbAnio.SelectedItem = anio;

            // Locking keeps the caller's period fixed while the report can still be generated.
            if (bloquear == true)
            {
                cmbAnio.Enabled = false;
                cmbMes.Enabled = false;
            }
        }

		/// <summary>
		/// Returns true only when the record is saved, the file written and the transaction
		/// committed; every failure path shows a message, rolls back any open transaction and
		/// returns false.
		/// </summary>
		private bool save()
		{
            OleDbTransaction trans = null;
			try
			{
				// The year text comes from the selected item; with nothing selected the empty text
				// makes Convert throw, and the catch turns that into a message.
				int nAnio = Convert.ToInt32(cmbAnio.Text);
                int nMes = cmbMes.SelectedIndex + 1;
                bool boEliminarSiExiste = false;

                // This check runs before the folder prompt and before any transaction, so
                // declining to overwrite ends without touching the database.
                if (!PosibleGenerarEsteInforme(nMes, nAnio, ref boEliminarSiExiste))
                    return false;

				// An empty path means the folder dialog was cancelled.
				string fld = folder();

				if(fld=="")
					return false;

                int tipoInforme = 1;

				string name="";
				name=cM.infoEmisor.Emisor.RFC.Trim();

				if(name=="")
				{
					cM.showMsg("Falta valor del campo RFC del emisor.",MessageBoxIcon.Warning);
					return false;
				}

				// The RFC is accepted only with 12 or 13 characters after trimming.
				if(name.Length<12 || name.Length>13)
				{
					cM.showMsg("Longitud incorrecta del campo RFC del emisor. Revise la configuración de la aplicación.", MessageBoxIcon.Warning);
					return false;
				}

                // The name is report type, RFC, two-digit month and four-digit year: March 2024
                // gives "1" + RFC + "03" + "2024".
                string nombreArchivo = tipoInforme.ToString() + name + nMes.ToString("00") + nAnio.ToString();
                
				string fullPath= Path.Combine(fld,nombreArchivo + ".txt");

				// The deletion, the reported flags and the new record all share this transaction,
				// so one rollback restores all of them.
				trans = cM.connection.BeginTransaction();
                cM.InitAutoPB("Generando informe mensual.");

                if (boEliminarSiExiste == true)
                {
                    // si existe el informe lo elimina
                    cM.SetProgress("Eliminando registro anterior...");
                    // The transaction is passed in, so a failure later in save also brings back
                    // the old report.
                    if (!cM.EliminarInformeMensual(nMes, nAnio, trans, false))
                    {
                        trans.Rollback();
                        cM.FinishAutoPB(false);
                        return false;
                    }
                }

                string sql = "";
                string Contenido = "";
                DataTable dt = null;

                // Selects log rows whose uf_Reportado equals 0 (a null flag fails the test as
                // well) and whose Comprobante has status 1, 2 or 99 and falls in the chosen month
                // and year.
                sql = "SELECT ut_CFDBitacora.Sys_PK,ut_CFDBitacora.uf_Datos "
                    + "FROM (ut_CFDBitacora "
                    + "INNER JOIN ( ut_CFD "
                    + "INNER JOIN Comprobante ON ut_CFD.uf_IVenta=Comprobante.Sys_PK) "
                    + "ON ut_CFDBitacora.uf_CFD=ut_CFD.Sys_PK) "
                    + "WHERE ( NOT (ut_CFDBitacora.uf_Reportado<>0) "
                    + "AND (Comprobante.Status=1"
                    + " OR Comprobante.Status=2"
                    + " OR Comprobante.Status=99)) "
                    + "AND Year(Comprobante.FechaHora)=" + nAnio
                    + " AND Month(Comprobante.FechaHora)=" + nMes;

                // OpenDataTable has already shown the exception text when it returns null; this
                // adds a general message.
                dt = OpenDataTable(sql, trans);
                if (dt == null)
                {
                    trans.Rollback();
                    cM.FinishAutoPB(false);
                    cM.showMsg("Error al obtener información.", MessageBoxIcon.Warning);
                    return false;
                }

                cM.SetProgress("Obteniendo información...");

                OleDbCommand comm = cM.connection.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.Transaction = trans;

                // Stays true when no rows match; the empty report is still saved and written, and
                // only the final message differs.
                bool boVacio = true;

                // Entries are joined with CRLF and no trailing break, so rows A and B give
                // "A\r\nB"; each row is flagged at once so a later run skips it once this commits.
                foreach (DataRow row in dt.Rows)
                {
                    cM.SetProgress("Leyendo bitácora de registro de CFDs " 
                        + Convert.ToInt64(row["Sys_PK"]).ToString("000000"));
                    if (Contenido != "")
                        Contenido += "\r\n";
                    Contenido += row["uf_Datos"].ToString();
                    comm.CommandText = "UPDATE ut_CFDBitacora SET uf_Reportado=1 WHERE Sys_PK=" + row["Sys_PK"].ToString();
                    comm.ExecuteNonQuery();
                    boVacio = false;
                }

				cM.SetProgress("Guardando registro...");
				ut_CFDInforme i = new ut_CFDInforme();
				i.connection=cM.connection;
				i.transaction=trans;
				i.addNew();
				i.uf_Nombre=nombreArchivo;
				i.uf_Contenido=Contenido;
				i.uf_Mes=nMes;
				i.uf_Anio=nAnio;
				// Passing the time through a string keeps the timestamp only to whole seconds.
				i.uf_Fecha=Convert.ToDateTime(System.DateTime.Now.ToString());
				// On false, lastError carries the reason; true leads on to writing the file and
				// committing.
				if(i.update())
				{
                    // The file is written before Commit, so an I/O error jumps to the catch and
                    // rolls back the record and the flags.
                    File.WriteAllText(fullPath, Contenido);
					trans.Commit();
                    cM.FinishAutoPB(true);
                    if (boVacio == false)
                    {
                        cM.showMsg("El archivo ha sido generado correctamente correspondiente al mes de " + cmbMes.Text
                            + " y al año " + cmbAnio.Text, MessageBoxIcon.Information);
                    }
                    else
                    {
                        cM.showMsg("Archivo generado correctamente. No se encontró ningún comprobante emitido en el mes de " + cmbMes.Text
                            + " y el año " + cmbAnio.Text, MessageBoxIcon.Information);
                    }
                    return true;

				}
				else
				{
					trans.Rollback();
                    cM.FinishAutoPB(false);
					cM.showMsg("Error al guardar reporte. " + i.lastError, MessageBoxIcon.Warning);
					return false;
				}
				
			}
			catch(Exception e)
			{
                // trans is still null if the failure came before BeginTransaction, and then there
                // is nothing to roll back.
                if (trans != null)
                {
                    trans.Rollback();
                    trans = null;
                }
                cM.FinishAutoPB(false);
				cM.showMsg(e.Message,MessageBoxIcon.Warning);
				return false;
			}
		}

        // este método revisa que no exista ya un informe del mes... en caso de existir, lo puede sobreescribir
        // en caso de no existir contenido en el informe anterior, también le permite sobreescribirlo
        private bool PosibleGenerarEsteInforme(int mes, int anio, ref bool boEliminarSiExiste)
        {
            try
            {
                // Returns true to go ahead; boEliminarSiExiste becomes true only when a stored
                // report exists and the user agrees to replace it.
                boEliminarSiExiste = false;
                DataTable dt;
                // Runs without a transaction because save has not begun one yet.
                dt = OpenDataTable("SELECT Sys_PK,uf_fecha,uf_Contenido "
                    + "FROM ut_CFDInforme WHERE uf_Mes=" + mes + " AND uf_Anio=" + anio, null);

                // A failed query stops generation; OpenDataTable has already shown the error.
                if (dt == null)
                    return false;

                // si no hay nada a reportar, lo dejo pasar, para que pueda volver a generar el informe
                if (dt.Rows.Count < 1)
                {
                    return true;
                }
                else
                {
                    // si ya existe el informe, informa cuándo lo generaron por última vez, y pregunta si lo quiero sobreescribir
                    if (StringValue(dt, 0, "uf_Contenido") != "")
                    {
                        // Only the first matching record is inspected; the two prompts differ only
                        // in noting an empty stored report, and answering No falls through to
                        // return false.
                        if (MessageBox.Show(
                            "Ya existe un informe del mes y año indicado generado el "
                            + Convert.ToDateTime(dt.Rows[0]["uf_fecha"]).ToString("dd/MM/yyyy")
                            + ". ¿Desea volver a generarlo y sobreescribir el actual?",
                            "Informe", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            boEliminarSiExiste = true;
                            dt = null;
                            return true;
                        }
                    }
                    else
                    {
                        if (MessageBox.Show(
                            "Ya existe un informe del mes y año indicado generado el "
                            + Convert.ToDateTime(dt.Rows[0]["uf_fecha"]).ToString("dd/MM/yyyy")
                            + ". El informe está vacío, ha sido guardado sin ningún contenido."
                            + " ¿Desea volver a generarlo y sobreescribir el actual?",
                            "Informe", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            boEliminarSiExiste = true;
                            dt = null;
                            return true;
                        }
                    }

                }
                dt = null;
                return false;
            }
            catch (Exception e)
            {
                cM.showMsg(e.Message, MessageBoxIcon.Warning);
                return false;
            }
        }

		/// <summary>
		/// Runs sql on cM.connection, enlisted in trans when one is given, and returns the first
		/// filled table; any exception is shown to the user and yields null.
		/// </summary>
		private DataTable OpenDataTable(string sql, OleDbTransaction trans)
		{
			try
			{
				OleDbCommand comm = cM.connection.CreateCommand();
				if(trans!=null)
					comm.Transaction=trans;
				comm.CommandText=sql;
				comm.CommandType=CommandType.Text;

				OleDbDataAdapter adapter = new OleDbDataAdapter(comm);
				if(adapter==null)
				{
					cM.showMsg("Error al consultar base de datos",MessageBoxIcon.Warning);
					return null;
				}

				DataSet dataSet = new DataSet();
				adapter.Fill(dataSet);

				return dataSet.Tables[0];

			}
			catch(Exception e)
			{
				cM.showMsg(e.Message,MessageBoxIcon.Warning);
				return null;
			}
		}

		private string StringValue(DataTable dt,int row,string col)
		{
			try
			{
				// A missing row or column throws and gives an empty string; a DBNull value also
				// gives an empty string, so a null uf_Contenido counts as empty.
				return dt.Rows[row][col].ToString();
			}
			catch(Exception)
			{
				return "";
			}
		}

        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private string folder()
		{
			// Cancelling or closing the dialog returns an empty path, which save treats as abort.
			if(folderBrowserDialog.ShowDialog()==System.Windows.Forms.DialogResult.OK)
			{
				return folderBrowserDialog.SelectedPath;
			}
			else
				return "";
		}

		private void btnCerrar_Click(object sender, System.EventArgs e)
		{
			// Hides without saving and reports no result to the caller.
			this.buttonOK=false;
			this.Hide();
		}

		private void btnAceptar_Click(object sender, System.EventArgs e)
		{
			// Hiding first keeps the form out of the way of the prompts and progress shown during
			// save; on failure it is shown again so the user can retry, and buttonOK keeps its
			// previous value.
			this.Hide();
			if(!this.save())
			{
				Show();
				return;
			}
			this.buttonOK=true;
		}
	}
	
}
