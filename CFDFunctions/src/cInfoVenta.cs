/*
 * Loads one sale for the CFD generator: the Comprobante row, its detail lines in key order, its
 * customer, and the customer's fiscal address with city, state and country. loadInfo stops at the
 * first record that fails and returns false with the message in lastError. The static domicilio
 * helper is shared with cInfoEmisor to resolve any address key into its place records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using EDOInvoice;

namespace CFDFunctions
{
    /// <summary>Un comprobante de venta con sus conceptos, su cliente y el domicilio fiscal del cliente.</summary>
    public class cInfoVenta
    {
        public Comprobante Comprobante = new Comprobante();
        public List<DComprobante> arrDComprobante = new List<DComprobante>();
        public Cliente Cliente = new Cliente();
        public Domicilio CliDomicilioFiscal;
        public Ciudad CliCiudadFiscal;
        public Estado CliEstadoFiscal;
        public Pais CliPaisFiscal;
        public string lastError = "";

        public bool loadInfo(OleDbConnection cn, long pkVenta)
        {
            try
            {
                Comprobante.connection = cn;
                if (!Comprobante.loadBySys_PK(pkVenta)) throw new Exception("No existe el comprobante. " + Comprobante.lastError);
                // Lines are cleared first, so loading another sale into the same object does not
                // keep the previous lines.
                arrDComprobante.Clear();
                OleDbCommand cmd = cn.CreateCommand();
                cmd.CommandText = "SELECT Sys_PK FROM DComprobante WHERE FKComprobante=? ORDER BY Sys_PK";
                cmd.Parameters.AddWithValue("?", pkVenta);
                DataTable dt = new DataTable();
                new OleDbDataAdapter(cmd).Fill(dt);
                foreach (DataRow row in dt.Rows)
                {
                    DComprobante d = new DComprobante();
                    d.connection = cn;
                    // One line that fails to load fails the whole sale instead of leaving a
                    // partial list.
                    if (!d.loadBySys_PK(Convert.ToInt64(row["Sys_PK"]))) throw new Exception(d.lastError);
                    arrDComprobante.Add(d);
                }
                Cliente.connection = cn;
                // The customer key comes from the sale's Cliente field, and the fiscal address is
                // the customer's Domicilio1.
                if (!Cliente.loadBySys_PK(Convert.ToInt64(Comprobante.field("Cliente").value))) throw new Exception("No existe el cliente. " + Cliente.lastError);
                CliDomicilioFiscal = domicilio(cn, Cliente.Domicilio1, out CliCiudadFiscal, out CliEstadoFiscal, out CliPaisFiscal);
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }

        /// <summary>El domicilio pk con su ciudad, estado y país, o null si no hay.</summary>
        internal static Domicilio domicilio(OleDbConnection cn, object pk, out Ciudad ciudad, out Estado estado, out Pais pais)
        {
            // The place objects are always created, even when no address is found, so callers can
            // read their Nombre without a null check.
            ciudad = new Ciudad();
            estado = new Estado();
            pais = new Pais();
            // Null, DBNull and 0 all mean no address.
            if (pk == null || pk is DBNull || Convert.ToInt64(pk) == 0) return null;
            Domicilio d = new Domicilio();
            d.connection = cn;
            if (!d.loadBySys_PK(Convert.ToInt64(pk))) return null;
            ciudad.connection = cn;
            estado.connection = cn;
            pais.connection = cn;
            // City, state and country are resolved as a chain: the state key comes from the city
            // and the country key from the state. If the city or the state fails to load, the
            // country is not loaded, but the address is still returned.
            if (ciudad.loadBySys_PK(d.ICiudad) && estado.loadBySys_PK(Convert.ToInt64(ciudad.field("Estado").value)))
                pais.loadBySys_PK(Convert.ToInt64(estado.field("IPais").value));
            return d;
        }
    }
}
