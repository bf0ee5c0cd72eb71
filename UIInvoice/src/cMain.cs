using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace UIInvoice
{
    /// <summary>
    /// Lo que comparten las ventanas del módulo: la conexión de la empresa, el nombre de la
    /// aplicación para los mensajes y las consultas de registros en uso.
    /// </summary>
    public class cMain
    {
        public OleDbConnection connection;
        public string applicationName = "";

        public void showMsg(string msg, MessageBoxIcon icon)
        {
            MessageBox.Show(msg, applicationName, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Un block está en uso si un comprobante lo usa o si está configurado para la generación
        /// de CFD, CFDI o CBB.
        /// </summary>
        public bool blockEnUso(long pkBlock)
        {
            return enUso("SELECT COUNT(*) FROM Comprobante WHERE Block=?", pkBlock)
                || enUso("SELECT COUNT(*) FROM BlockDocumentos WHERE Sys_PK=? AND (iif(isnull(uf_CFDFolio),0,uf_CFDFolio)<>0 OR iif(isnull(uf_CFDI_Info),0,uf_CFDI_Info)<>0)", pkBlock)
                || enUso("SELECT COUNT(*) FROM ut_FoliosCBB WHERE uf_BlockDoc=?", pkBlock);
        }

        public bool ciudadEnUso(long pkCiudad)
        {
            return enUso("SELECT COUNT(*) FROM Domicilio WHERE ICiudad=?", pkCiudad);
        }

        public bool estadoEnUso(long pkEdo)
        {
            return enUso("SELECT COUNT(*) FROM Ciudad WHERE Estado=?", pkEdo);
        }

        public bool paisEnUso(long pkPais)
        {
            return enUso("SELECT COUNT(*) FROM EdoProv WHERE IPais=?", pkPais);
        }

        /// <summary>
        /// Cuenta los registros relacionados; si la consulta falla, el registro se toma como en
        /// uso para no eliminarlo.
        /// </summary>
        private bool enUso(string sql, long pk)
        {
            try
            {
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("?", pk);
                return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            }
            catch (Exception e)
            {
                showMsg("Error al consultar registros relacionados. " + e.Message, MessageBoxIcon.Exclamation);
                return true;
            }
        }
    }
}
