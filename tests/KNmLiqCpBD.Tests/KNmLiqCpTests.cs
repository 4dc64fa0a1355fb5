namespace KNmLiqCpBD.Tests
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using Xunit;

    public class KNmLiqCpTests : IClassFixture<StandIn>
    {
        #region Atributtes
        readonly StandIn g_server;
        #endregion

        #region Constructor
        public KNmLiqCpTests(StandIn pServer)
        {
            g_server = pServer;
        }
        #endregion

        #region Helpers
        static KNmLiqCp Connect(StandIn pServer, string pStUser)
        {
            KNmLiqCp lServer = new KNmLiqCp();
            lServer.Set_Appserver("localhost", pServer.Port);
            object lDataOut;
            string lStError;
            Assert.Equal(0, lServer.ProgramLogin(new object[] { pStUser }, out lDataOut, out lStError));
            return lServer;
        }

        /// <summary>The server stops answering for three seconds and the client's channel waits only one.</summary>
        static void SlowServer(StandIn pServer, KNmLiqCp pClient)
        {
            // Reads the client's private field named com by reflection. If the field is missing,
            // GetField returns null and this line throws a NullReferenceException. The cast needs
            // the field to hold a WCF channel.
            IContextChannel lChannel = (IContextChannel)typeof(KNmLiqCp).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pClient);
            lChannel.OperationTimeout = TimeSpan.FromSeconds(1);
            // The kill -STOP has finished when Pause returns, so the next call goes to an already
            // stopped process.
            pServer.Pause(3000);
        }
        #endregion

        #region Tests
        [Fact]
        public void ProgramLogin_AnswersUserAndRefusesEmptyOne_CallsBeforeLoginRaiseServerFault()
        {
            KNmLiqCp lServer = new KNmLiqCp();
            lServer.Set_Appserver("localhost", g_server.Port);
            object lDataOut;
            string lStError;
            COMException lFault = Assert.Throws<COMException>(() => lServer.Generic(new object[] { "x" }, out lDataOut));
            Assert.Contains("ProgramLogin", lFault.Message);

            Assert.Equal(1, lServer.ProgramLogin(new object[] { "" }, out lDataOut, out lStError));
            Assert.Equal("El usuario es obligatorio para ingresar", lStError);
            Assert.Equal(0, lServer.ProgramLogin(new object[] { "nomina", "01" }, out lDataOut, out lStError));
            Assert.Equal(new object[] { "nomina", "01" }, (object[])lDataOut);

            SlowServer(g_server, lServer);
            // The other operations timed out in this class are expected to throw; a login that
            // times out is instead expected to return 1.
            Assert.Equal(1, lServer.ProgramLogin(new object[] { "nomina" }, out lDataOut, out lStError));
        }

        [Fact]
        public void AppServer_ProviderCallsKeepAndReturnData()
        {
            KNmLiqCp lServer = Connect(g_server, "nomina");
            int lErrorCount, lRecsOut;
            object lOwnerData = null, lParams = DBNull.Value;
            byte[] lPacket = { 1, 2, 3, 250 };
            Assert.Equal(DBNull.Value, lServer.AS_ApplyUpdates("dspEmpleados", lPacket, -1, out lErrorCount, ref lOwnerData));
            Assert.Equal(lPacket, lServer.AS_GetRecords("dspEmpleados", -1, out lRecsOut, 0, null, ref lParams, ref lOwnerData));
            Assert.Equal(1, lRecsOut);
            Assert.Equal("", lOwnerData);
            Assert.Equal("dspEmpleados", lServer.AS_GetProviderNames());

            lParams = "COD_EMPR";
            lServer.AS_Execute("dspNomina", "DELETE FROM NM_LIQUI", ref lParams, ref lOwnerData);
            // AS_Execute stored the command text under dspNomina, so AS_GetParams returns that
            // text rather than the Params value.
            Assert.Equal("DELETE FROM NM_LIQUI", lServer.AS_GetParams("dspNomina", ref lOwnerData));
            Assert.Equal("", lServer.AS_DataRequest("dspNomina", DBNull.Value));
            Assert.Equal("fila", lServer.AS_RowRequest("dspNomina", "fila", 1, ref lOwnerData));

            SlowServer(g_server, lServer);
            Assert.Throws<COMException>(() => lServer.AS_ApplyUpdates("dspPagos", lPacket, -1, out lErrorCount, ref lOwnerData));
            Assert.True(g_server.Printed("AS_ApplyUpdates dspPagos"));
        }

        [Fact]
        public void EjecutarSQL_ReturnsServerAnswer_AndIsNotSentAgainAfterTimeout()
        {
            KNmLiqCp lServer = Connect(g_server, "nomina");
            object lDataOut;
            string lStError;
            Assert.Equal(0, lServer.EjecutarSQL(new object[] { "SELECT * FROM GN_EMPRE" }, out lDataOut, out lStError));
            Assert.Equal(new object[] { "SELECT * FROM GN_EMPRE" }, (object[])lDataOut);
            Assert.Equal("", lStError);

            SlowServer(g_server, lServer);
            Assert.Throws<COMException>(() => lServer.EjecutarSQL(new object[] { "UPDATE NM_LIQUI SET VAL_LIQU = VAL_LIQU * 2" }, out lDataOut, out lStError));
            Assert.Equal(0, lServer.EjecutarSQL(new object[] { "SELECT 1" }, out lDataOut, out lStError));
        }

        [Fact]
        public void Generic_SendsArrayAndDBNullAsEmptyString()
        {
            KNmLiqCp lServer = Connect(g_server, "nomina");
            object lDataOut;
            Assert.Equal(2, lServer.Generic(new object[] { "NM_LIQUI", 5 }, out lDataOut));
            Assert.Equal(new object[] { "NM_LIQUI", 5 }, (object[])lDataOut);
            Assert.Equal(1, lServer.Generic(DBNull.Value, out lDataOut));
            Assert.Equal(new object[] { "" }, (object[])lDataOut);
        }

        [Fact]
        public void BuscarFechaServidor_IsServerNow()
        {
            KNmLiqCp lServer = new KNmLiqCp();
            lServer.Set_Appserver("localhost", g_server.Port);
            Assert.InRange(lServer.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ProgramPathsExitsAndCompany_ReachServer()
        {
            KNmLiqCp lServer = Connect(g_server, "nomina");
            object lDataOut;
            lServer.BuscarPathProgramaArreglo(new object[] { "KNmLiqCp", "1" }, "", "U", "nomina", out lDataOut);
            Assert.Equal(new object[] { "KNmLiqCp", "1" }, (object[])lDataOut);
            lServer.ActualizarSalidas("KNmLiqCp00001");
            Assert.True(g_server.Printed("ActualizarSalidas KNmLiqCp00001"));
            lServer.AsignaEmpresa(new object[] { "420", "KACTUS" });
            Assert.True(g_server.Printed("AsignaEmpresa 420,KACTUS"));
        }

        [Fact]
        public void GenerarRMT_ReturnsServerCount()
        {
            KNmLiqCp lServer = Connect(g_server, "nomina");
            Assert.Equal(3, lServer.GenerarRMT(new object[] { "RMT", "2026", "12" }));
        }

        [Fact]
        public void LostSession_NewChannelLogsInAgainAndRetries()
        {
            using (StandIn lStandIn = new StandIn())
            {
                KNmLiqCp lServer = Connect(lStandIn, "nomina");
                // The new process has no login and no stored providers, and its Registra faults
                // until ProgramLogin runs again.
                lStandIn.Restart();
                int lRecsOut;
                object lParams = DBNull.Value, lOwnerData = null;
                // Expected to return null without an exception, since the fresh process has
                // nothing stored under dspEmpleados.
                Assert.Null(lServer.AS_GetRecords("dspEmpleados", -1, out lRecsOut, 0, "", ref lParams, ref lOwnerData));
                object lDataOut;
                string lStError;
                Assert.Equal(0, lServer.EjecutarSQL(new object[] { "SELECT 1" }, out lDataOut, out lStError));
                Assert.Equal(new object[] { "SELECT 1" }, (object[])lDataOut);
            }
        }

        [Fact]
        public void Dispose_ClosesChannel()
        {
            KNmLiqCp lServer = Connect(g_server, "nomina");
            lServer.Dispose();
            object lDataOut;
            Assert.Throws<COMException>(() => lServer.Generic(new object[] { "x" }, out lDataOut));
        }
        #endregion
    }
}
