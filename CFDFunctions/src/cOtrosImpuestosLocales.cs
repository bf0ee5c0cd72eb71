/*
 * Reads the local taxes of one sale and splits them by sign into withholdings and transfers,
 * keeping a running total of each. Rows are read in key order with a data reader on connection,
 * which must be set and open before load. Transfers go through add_and_sum_Traslado, the same path
 * a caller can use to add one directly, so each list and its total change together.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace CFDFunctions
{
    /// <summary>
    /// Impuestos locales de un comprobante (complemento implocal): retenciones y traslados con
    /// sus totales. En la tabla OtrosImpuestosLocales las retenciones tienen Importe negativo.
    /// </summary>
    public class cOtrosImpuestosLocales
    {
        public OleDbConnection connection;
        public string lastErr = "";

        public List<cRetencionLocal> RetencionesLocales = new List<cRetencionLocal>();
        public List<cTrasladoLocal> TrasladosLocales = new List<cTrasladoLocal>();

        private double mTotaldeRetenciones;

        public double TotaldeRetenciones
        {
            get { return mTotaldeRetenciones; }
            set { mTotaldeRetenciones = value; }
        }

        private double mTotaldeTraslados;

        public double TotaldeTraslados
        {
            get { return mTotaldeTraslados; }
            set { mTotaldeTraslados = value; }
        }

        /// <summary>
        /// Lee los impuestos locales del comprobante pkComprobante.
        /// </summary>
        public bool load(long pkComprobante)
        {
            try
            {
                // Lists and totals are not reset here, so each call adds to whatever earlier calls
                // or add_and_sum_Traslado left.
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = "SELECT Nombre, Tasa, Importe FROM OtrosImpuestosLocales WHERE FK_Comprobante=? ORDER BY Sys_PK";
                cmd.Parameters.AddWithValue("?", pkComprobante);
                using (OleDbDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        // A negative importe is a withholding stored as its positive amount: -15.5
                        // gives a withholding of 15.5, which is added to TotaldeRetenciones. A
                        // positive importe is a transfer, and a zero row is skipped.
                        double importe = Convert.ToDouble(rd["Importe"]);
                        if (importe < 0)
                        {
                            cRetencionLocal retencion = new cRetencionLocal();
                            retencion.ImpLocRetenido = rd["Nombre"].ToString();
                            retencion.TasadeRetencion = Convert.ToDouble(rd["Tasa"]);
                            retencion.Importe = importe * -1;
                            RetencionesLocales.Add(retencion);
                            TotaldeRetenciones += retencion.Importe;
                        }
                        else if (importe > 0)
                        {
                            cTrasladoLocal traslado = new cTrasladoLocal();
                            traslado.ImpLocTrasladado = rd["Nombre"].ToString();
                            traslado.TasadeTraslado = Convert.ToDouble(rd["Tasa"]);
                            traslado.Importe = importe;
                            add_and_sum_Traslado(traslado);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any read or conversion error, such as a DBNull Tasa, ends the load with false;
                // rows read before it stay in the lists.
                lastErr = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Adds a transfer and its amount together, so TotaldeTraslados matches the list as long as
        /// only this method adds transfers.
        /// </summary>
        public void add_and_sum_Traslado(cTrasladoLocal traslado)
        {
            TrasladosLocales.Add(traslado);
            TotaldeTraslados += traslado.Importe;
        }
    }
}
