using EDOInvoice;

namespace UIInvoice
{
    public class dlgEstado : dlgCatalogo
    {
        public dlgEstado() : base("Estado", new Estado(), new string[] { "Nombre" }, new string[] { "Nombre:" }) { }

        /// <summary>Un estado nuevo del país pkPais.</summary>
        public void addNew(long pkPais)
        {
            addNew("IPais", pkPais);
        }
    }
}
