using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A seal certificate: .cer and .key files, the key password (encrypted) and the PFX.</summary>
    public class ut_CFDInfo : eTable
    {
        public ut_CFDInfo() : base("ut_CFDInfo") { }

        public string uf_Clave { get { return getString("uf_Clave"); } set { field("uf_Clave").value = value; } }
        public string uf_PFX { get { return getString("uf_PFX"); } set { field("uf_PFX").value = value; } }
    }
}
