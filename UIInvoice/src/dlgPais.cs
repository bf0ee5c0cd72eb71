using EDOInvoice;

namespace UIInvoice
{
    public class dlgPais : dlgCatalogo
    {
        public dlgPais() : base("País", new Pais(), new string[] { "Nombre", "CodigoTel" }, new string[] { "Nombre:", "Código telefónico:" }) { }

        public void addNew()
        {
            addNew(null, 0);
        }
    }
}
