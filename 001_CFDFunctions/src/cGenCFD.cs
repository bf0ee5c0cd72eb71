using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;

namespace CFDFunctions
{
    /// <summary>
    /// Lo que comparten los generadores de comprobantes: consultas, validaciones con su mensaje,
    /// el formato de los números del XML y los textos de forma y condiciones de pago.
    /// </summary>
    public class cGenCFD
    {
        public cMain main;
        public OleDbConnection connection;
        public cInfoEmisor infoEmisor;
        /// <summary>Tasa del impuesto sobre hospedaje (ISH), en porcentaje.</summary>
        public double pISH = 0;

        public cGenCFD(cMain main)
        {
            this.main = main;
            this.connection = main.connection;
            this.infoEmisor = main.infoEmisor;
        }

        public DataTable openDataTable(string sql, bool showError)
        {
            try
            {
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sql;
                DataTable dt = new DataTable();
                new OleDbDataAdapter(cmd).Fill(dt);
                return dt;
            }
            catch (Exception e)
            {
                if (showError) main.showMsg("Error al consultar la base de datos. " + e.Message, MessageBoxIcon.Warning);
                return null;
            }
        }

        private bool invalido(bool invalid, string msg)
        {
            if (invalid && !string.IsNullOrEmpty(msg)) main.showMsg(msg, MessageBoxIcon.Warning);
            return invalid;
        }

        public bool esInvalido(DataTable dt, string msg)
        {
            return invalido(dt == null || dt.Rows.Count == 0, msg);
        }

        public bool esInvalido(long value, string msg, bool showMsg)
        {
            return invalido(value < 1, showMsg ? msg : "");
        }

        public bool esInvalido(string value, string msg, bool allowBlank, bool showMsg)
        {
            return invalido(value == null || (!allowBlank && value.Trim() == ""), showMsg ? msg : "");
        }

        public bool esInvalido(DateTime value, string msg)
        {
            return invalido(value == DateTime.MinValue, msg);
        }

        public bool esInvalido(object value, string msg)
        {
            return invalido(value == null || value is DBNull, msg);
        }

        public string stringValue(DataTable dt, string column)
        {
            if (dt == null || dt.Rows.Count == 0 || dt.Rows[0][column] is DBNull) return "";
            return dt.Rows[0][column].ToString();
        }

        public void DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path)) File.Delete(path);
            }
            catch (Exception)
            {
            }
        }

        public bool usarFormatoNumerosXML()
        {
            return main.getVarBoolValue(cVars.varAdicActivarFormatoNumericoObligatorioXML());
        }

        private int decimales(string varName)
        {
            int n;
            return int.TryParse(main.getVarStrValue(varName), out n) && n >= 0 && n <= 6 ? n : 2;
        }

        public int NDecsMonto()
        {
            return decimales(cVars.varAdicDecimalesPrecisionXML());
        }

        public int NDescVolumen()
        {
            return decimales(cVars.varAdicDecimalesPrecisionXML_volumenes());
        }

        public double roundValue(double value)
        {
            return Math.Round(value, NDecsMonto(), MidpointRounding.AwayFromZero);
        }

        /// <summary>La forma de pago del comprobante, o el pago en una sola exhibición.</summary>
        public string sFormaDePago(cInfoVenta infoVenta)
        {
            string forma = main.stringFieldValue(infoVenta.Comprobante, "XMLFormaPago").Trim();
            return forma != "" ? forma : "Pago en una sola exhibición";
        }

        public string sCondicionesDePago2(cInfoVenta infoVenta)
        {
            return main.stringFieldValue(infoVenta.Comprobante, "XMLCondicionesPago").Trim();
        }

        /// <summary>La nota de crédito es un egreso; la factura y el recibo, ingresos.</summary>
        public string sTipoComprobante(int documento)
        {
            return documento == (int)cVars.eTipoVenta.eNotaCredito ? "egreso" : "ingreso";
        }

        public string obtenerUbicacionCorrecta(string ubicacion)
        {
            return ubicacion == null ? "" : ubicacion.Trim();
        }
    }
}
