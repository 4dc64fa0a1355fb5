// Example: does the Delphi client's part. mono Example.exe HOST PORT USER
namespace Example
{
    using System;
    using KNmLiqCpBD;

    class Program
    {
        static void Main(string[] pArgs)
        {
            KNmLiqCp lServer = new KNmLiqCp();
            lServer.Set_Appserver(pArgs[0], pArgs[1]);
            object lDataOut;
            string lStError;
            // A missing USER is sent as an empty string. Only a result of 0 means the login went
            // through, and the calls below run only then.
            int lResult = lServer.ProgramLogin(new object[] { pArgs.Length > 2 ? pArgs[2] : "" }, out lDataOut, out lStError);
            Console.WriteLine("ProgramLogin: " + lResult + " " + lStError);
            if (lResult == 0)
            {
                Console.WriteLine("BuscarFechaServidor: " + lServer.BuscarFechaServidor());
                int lErrorCount, lRecsOut;
                // AS_GetRecords sends a DBNull Params and a null CommandText as empty strings.
                object lOwnerData = null, lParams = DBNull.Value;
                lServer.AS_ApplyUpdates("dspEmpleados", new byte[] { 1, 2, 3, 4 }, -1, out lErrorCount, ref lOwnerData);
                byte[] lPacket = (byte[])lServer.AS_GetRecords("dspEmpleados", -1, out lRecsOut, 0, null, ref lParams, ref lOwnerData);
                Console.WriteLine("AS_GetRecords: " + lPacket.Length + " bytes, RecsOut " + lRecsOut);
                Console.WriteLine("AS_GetProviderNames: " + lServer.AS_GetProviderNames());
                lResult = lServer.EjecutarSQL(new object[] { "SELECT COD_EMPR FROM GN_EMPRE" }, out lDataOut, out lStError);
                // lDataOut comes back as an object[]; only its first element is printed.
                Console.WriteLine("EjecutarSQL: " + lResult + " " + ((object[])lDataOut)[0]);
            }
            lServer.Dispose();
        }
    }
}
