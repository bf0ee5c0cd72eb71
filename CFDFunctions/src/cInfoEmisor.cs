/*
 * Loads the issuer once into public fields that the CFD generator reads: the issuer row with key
 * 1, its fiscal and issuing addresses with city, state and country, and its tax regimes. load
 * returns false with the reason in lastError, and fields filled before the failure keep their
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using EDOInvoice;

namespace CFDFunctions
{
    /// <summary>El emisor con sus domicilios fiscal y de expedición y sus regímenes fiscales.</summary>
    public class cInfoEmisor
    {
        public Emisor Emisor = new Emisor();
        public Domicilio DomicilioFiscal, DomicilioExpedicion;
        public Ciudad CiudadFiscal, CiudadExpedicion;
        public Estado EstadoFiscal, EstadoExpedicion;
        public Pais PaisFiscal, PaisExpedicion;
        public List<cInfoRegimenFiscal> RegimenesFiscales = new List<cInfoRegimenFiscal>();
        public string lastError = "";

        public bool load(OleDbConnection connection)
        {
            try
            {
                Emisor.connection = connection;
                // The issuer is always the row with key 1; without it nothing else is loaded.
                if (!Emisor.loadBySys_PK(1)) throw new Exception("No existe el emisor. " + Emisor.lastError);
                // Both addresses use cInfoVenta.domicilio, which returns a null address but still
                // supplies empty city, state and country objects when the key is missing.
                DomicilioFiscal = cInfoVenta.domicilio(connection, Emisor.field("DomicilioFiscal").value, out CiudadFiscal, out EstadoFiscal, out PaisFiscal);
                DomicilioExpedicion = cInfoVenta.domicilio(connection, Emisor.field("DomicilioExpedicion").value, out CiudadExpedicion, out EstadoExpedicion, out PaisExpedicion);
                // Clearing first lets load run again without duplicating regimes, which are kept
                // in key order.
                RegimenesFiscales.Clear();
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = "SELECT Sys_PK, Regimen FROM RegimenEmisor ORDER BY Sys_PK";
                DataTable dt = new DataTable();
                new OleDbDataAdapter(cmd).Fill(dt);
                foreach (DataRow row in dt.Rows) RegimenesFiscales.Add(new cInfoRegimenFiscal(row["Regimen"].ToString(), Convert.ToInt64(row["Sys_PK"])));
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }
    }
}
