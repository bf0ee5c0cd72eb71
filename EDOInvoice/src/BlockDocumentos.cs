using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A series of a kind of document, with its last folio and its CFDI certificate.</summary>
    public class BlockDocumentos : eTable
    {
        public BlockDocumentos() : base("BlockDocumentos") { }

        public string Serie { get { return getString("Serie"); } set { field("Serie").value = value; } }
        public long Documento { get { return getLong("Documento"); } set { field("Documento").value = value; } }
        public long FUltimo { get { return getLong("FUltimo"); } set { field("FUltimo").value = value; } }
        public long uf_CFDI_Info { get { return getLong("uf_CFDI_Info"); } set { field("uf_CFDI_Info").value = value; } }
    }
}
