// Stand-in for the Kactus application server: `mono KNmLiqCpWCF.exe PORT` hosts the service of the
// contract IKNmLiqCpWCF on net.tcp://localhost:PORT/KNmLiqCpWCF, one instance per session, and
// answers from what it receives. It prints one line per call: the operation and its first argument.
namespace KNmLiqCpWCF
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Threading;
    using KNmLiqCpBD.ServiceReference;

    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class KNmLiqCpService : IKNmLiqCpWCF
    {
        #region Atributtes
        object[] g_login;
        Dictionary<string, object> g_providers = new Dictionary<string, object>();
        #endregion

        #region Host
        static void Main(string[] pArgs)
        {
            string lStAddress = "net.tcp://localhost:" + pArgs[0] + "/KNmLiqCpWCF";
            ServiceHost lHost = new ServiceHost(typeof(KNmLiqCpService));
            lHost.AddServiceEndpoint(typeof(IKNmLiqCpWCF), new NetTcpBinding(SecurityMode.None), lStAddress);
            lHost.Open();
            Console.WriteLine("KNmLiqCpWCF escuchando en " + lStAddress);
            Thread.Sleep(Timeout.Infinite);
        }

        static void Imprime(string pStOperacion, object pFirst)
        {
            object[] lArray = pFirst as object[];
            Console.WriteLine(pStOperacion + " " + (lArray != null ? string.Join(",", lArray) : pFirst));
        }

        void Registra(string pStOperacion, object pFirst)
        {
            Imprime(pStOperacion, pFirst);
            if (g_login == null)
            { throw new FaultException("No hay una sesión iniciada: ingrese con ProgramLogin antes de llamar " + pStOperacion); }
        }
        #endregion

        #region IAppServer
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registra("AS_ApplyUpdates", ProviderName);
            g_providers[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registra("AS_GetRecords", ProviderName);
            object lData;
            RecsOut = g_providers.TryGetValue(ProviderName, out lData) ? 1 : 0;
            OwnerData = CommandText;
            return lData;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registra("AS_DataRequest", ProviderName);
            return Data[0];
        }

        public object AS_GetProviderNames()
        {
            Registra("AS_GetProviderNames", "");
            return string.Join(",", g_providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registra("AS_GetParams", ProviderName);
            object lData;
            g_providers.TryGetValue(ProviderName, out lData);
            return lData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registra("AS_RowRequest", ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registra("AS_Execute", ProviderName);
            g_providers[ProviderName] = CommandText;
        }
        #endregion

        #region IPayrollSettlement
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Imprime("ProgramLogin", pDataIN);
            pDataOUT = pDataIN;
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pStError = "El usuario es obligatorio para ingresar";
                return 1;
            }
            g_login = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registra("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Imprime("BuscarFechaServidor", "");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registra("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registra("BuscarPathProgramaArreglo", pArrPrograma);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registra("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registra("AsignaEmpresa", pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registra("EjecutarSQL", pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
        #endregion
    }
}
