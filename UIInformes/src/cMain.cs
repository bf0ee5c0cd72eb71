/*
 * cMain holds an OleDb connection handed in through setObjects and passes it, along with itself,
 * to three report dialogs that it shows modally and then disposes. exportToExcel writes a
 * ListView's headers and rows as tab-separated text to a file the user picks, and puts any
 * exception text in message. referencia builds a document reference from a series and a
 * zero-padded folio. setObjects must run before the report methods, or the dialogs receive a null
 * connection.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace UIInformes
{
    public class cMain
    {
        #region "Enum"

        /// <summary>
        /// The values start at 1, so default(TipoDocumento), which is 0, matches no named member.
        /// </summary>
        public enum TipoDocumento
        {
            Factura = 1,
            NotaCredito = 2,
            Recibo = 3
        }

        #endregion

        #region "Atributos"

        public string dateFormat = "dd/MM/yyyy";
        public string currencyFormat = "$ #,0.00";

        private OleDbConnection conection;

        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// Cleared at the start of each export and set only when it throws, so after a false result
        /// an empty message means the user cancelled.
        /// </summary>
        private string stmessage = "";

        #endregion

        #region "Propiedades"

        public string message
        {
            get { return stmessage; }
        }

        #endregion     

        #region "Metodos Públicos"

        public void setObjects(OleDbConnection obConection)
        {
            conection = obConection;
        }

        public void rptIngresoDia()
        {
            dlgInforme dlg;

            dlg = new dlgInforme();

            dlg.connection = conection;
            dlg.main = this;

            dlg.ShowDialog();

            // A form shown with ShowDialog is hidden, not disposed, when closed, so it is disposed
            // here.
            dlg.Dispose();
            dlg = null;
        }

        public void rptConsecutivo()
        {
            dlgInformeConsecutivo dlg;

            dlg = new dlgInformeConsecutivo();

            dlg.connection = conection;
            dlg.main = this;

            dlg.ShowDialog();

            dlg.Dispose();
            dlg = null;
        }

        public void rptIngresoCliente()
        {
            dlgInformeCliente dlg;

            dlg = new dlgInformeCliente();

            dlg.connection = conection;
            dlg.main = this;

            dlg.ShowDialog();

            dlg.Dispose();
            dlg = null;
        }

        public bool exportToExcel(ListView olvw, string name)
        {
            string filename, colstr;
            int col, row;
            string linea;
            StreamWriter objStreamWriter = null;

            stmessage = "";

            saveFileDialog = new SaveFileDialog();

            try
            {
                saveFileDialog.Filter = "Archivo de Excel *.xls|*.xls";

                if (name != "")
                {
                    saveFileDialog.FileName = name;
                }

                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                filename = saveFileDialog.FileName;

                // Passing false overwrites an existing file instead of appending.
                objStreamWriter = new StreamWriter(filename, false);
                objStreamWriter.AutoFlush = true;

                // The header is written with no line ending; the first data line starts with "\n",
                // which ends the header line.
                for (col = 0; col < olvw.Columns.Count; col++)
                {
                    colstr = "";

                    if (col > 0)
                    {
                        colstr = "\t";
                    }

                    objStreamWriter.Write(colstr + olvw.Columns[col].Text);
                }

                linea = "\n";

                for (row = 0; row < olvw.Items.Count; row++)
                {
                    // Rows whose first cell is empty are skipped entirely.
                    if (olvw.Items[row].Text != "")
                    {
                        for (col = 0; col < olvw.Columns.Count; col++)
                        {
                            colstr = "";

                            if (col > 0)
                            {
                                colstr = "\t";
                            }

                            // A row with fewer subitems than columns throws here, and the catch
                            // returns false after earlier rows are already written.
                            linea = linea + colstr + olvw.Items[row].SubItems[col].Text;
                        }

                        objStreamWriter.WriteLine(linea);

                        linea = "";
                    }
                }

                objStreamWriter.Close();

                saveFileDialog = null;

                return true;
            }
            catch (Exception e)
            {
                // The writer is still null if the failure happened before it was created.
                if (objStreamWriter != null)
                {
                    objStreamWriter.Close();
                }

                stmessage = e.Message;

                return false;
            }
        }

        public string referencia(int folio, string serie)
        {
            // For example, folio 42 and series "A" give "A00000042"; longer folios are not
            // truncated.
            return serie + folio.ToString("00000000");
        }

        #endregion
    }
}
