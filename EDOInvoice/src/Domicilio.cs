/*
 * Address row of the Domicilio table. Street, numbers, colonia and postal code are stored as text,
 * and the properties read a null column as an empty string.
 */
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>An address in a city (ICiudad).</summary>
    public class Domicilio : eTable
    {
        public Domicilio() : base("Domicilio") { }

        public string DirCalle { get { return getString("DirCalle"); } set { field("DirCalle").value = value; } }
        public string DirNoExt { get { return getString("DirNoExt"); } set { field("DirNoExt").value = value; } }
        public string DirNoInt { get { return getString("DirNoInt"); } set { field("DirNoInt").value = value; } }
        public string Colonia { get { return getString("Colonia"); } set { field("Colonia").value = value; } }
        public string CPostal { get { return getString("CPostal"); } set { field("CPostal").value = value; } }
        public string Notas { get { return getString("Notas"); } set { field("Notas").value = value; } }
        /// <summary>
        /// Key of the city record; reads 0 when the column is null.
        /// </summary>
        public long ICiudad { get { return getLong("ICiudad"); } set { field("ICiudad").value = value; } }
    }
}
