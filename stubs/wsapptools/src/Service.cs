// Stand-in for the account web service that geAppCFD asks for the account type of a user. The
// real service cannot be reached from here, so this one answers every request with a refusal.
using System;

namespace geAppCFD.wsapptools
{
    public class stringAnswer
    {
        public bool Error;
        public string ErrorValue = "";
        public string StrValue = "";
    }

    public class Service : IDisposable
    {
        public stringAnswer getAccountType(string user, string pwd)
        {
            stringAnswer a = new stringAnswer();
            a.Error = true;
            a.ErrorValue = "No fue posible verificar la cuenta: el servicio de cuentas no está disponible.";
            return a;
        }

        public void Dispose() { }
    }
}
