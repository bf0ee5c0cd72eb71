/*
 * Catalog editor for a city with name, phone code and code; addNew links the new city to its state
 * through the Estado column.
 */
using EDOInvoice;

namespace UIInvoice
{
    public class dlgCiudad : dlgCatalogo
    {
        public dlgCiudad() : base("Ciudad", new Ciudad(), new string[] { "Nombre", "CodigoTel", "Codigo" }, new string[] { "Nombre:", "Código telefónico:", "Código:" }) { }

        /// <summary>Una ciudad nueva del estado pkEstado.</summary>
        public void addNew(long pkEstado)
        {
            addNew("Estado", pkEstado);
        }
    }
}
