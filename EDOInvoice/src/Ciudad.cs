using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A city of a state (Estado).</summary>
    public class Ciudad : eTable
    {
        public Ciudad() : base("Ciudad") { }
    }
}
