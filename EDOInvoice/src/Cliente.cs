/*
 * Customer row of the Cliente table, exposed as typed properties over eTable fields. Each getter
 * reads a null column as an empty string or 0. Each setter changes only the in-memory field until
 * update is called.
 */
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A customer with its fiscal address (Domicilio1).</summary>
    public class Cliente : eTable
    {
        /// <summary>
        /// Binds to the Cliente table. Only load or addNew, with a connection, brings in every
        /// column.
        /// </summary>
        public Cliente() : base("Cliente") { }

        public string Codigo { get { return getString("Codigo"); } set { field("Codigo").value = value; } }
        public string NombreFiscal { get { return getString("NombreFiscal"); } set { field("NombreFiscal").value = value; } }
        public string NombreComercial { get { return getString("NombreComercial"); } set { field("NombreComercial").value = value; } }
        public string RFC { get { return getString("RFC"); } set { field("RFC").value = value; } }
        public string Curp { get { return getString("Curp"); } set { field("Curp").value = value; } }
        public string Contacto { get { return getString("Contacto"); } set { field("Contacto").value = value; } }
        public string eMail { get { return getString("eMail"); } set { field("eMail").value = value; } }
        public string Telefono { get { return getString("Telefono"); } set { field("Telefono").value = value; } }
        public string Fax { get { return getString("Fax"); } set { field("Fax").value = value; } }
        public string Notas { get { return getString("Notas"); } set { field("Notas").value = value; } }
        /// <summary>
        /// Key of the Domicilio record; reads 0 when the column is null.
        /// </summary>
        public long Domicilio1 { get { return getLong("Domicilio1"); } set { field("Domicilio1").value = value; } }
    }
}
