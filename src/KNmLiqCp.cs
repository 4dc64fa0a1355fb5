/*
 * Lets COM callers use a session-mode WCF service through Midas.IAppServer and IPayrollSettlement.
 * Each public method unpacks object arguments into the array shapes the service contract expects,
 * forwards the call through the channel held in com, and turns failures into a COMException so the
 * COM client gets an HRESULT error. Set_Appserver must run first to create the channel, and
 * ProgramLogin next; both save their inputs in the g_ fields. On a CommunicationException, several
 * methods rebuild the channel and log in again through InicializaServer using those saved values,
 * then repeat the call once. Dispose closes the channel, or aborts it if it has faulted.
 */
namespace KNmLiqCpBD
{
    using System;
    using System.ServiceModel;
    using System.Runtime.InteropServices;
    using KactusDiscovery;
    using KNmLiqCpBD.ServiceReference;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("8D009C08-8027-4400-9C81-29200E3410BF")]
    [ProgId("KNmLiqCpBD.KNmLiqCp")]
    public class KNmLiqCp : IPayrollSettlement, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Error text for timeouts and communication failures in methods that neither reconnect nor
        /// repeat the call.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Error text used after reconnecting when AS_ApplyUpdates or EjecutarSQL times out; the
        /// call is not sent again because the server may already have carried it out.
        /// </summary>
        string MessageTimeout = "El servidor no respondió a tiempo: la operación pudo haberse aplicado, verifíquela antes de repetirla";
        #region Atributtes
        /// <summary>
        /// Channel to the service, replaced on every Set_Appserver call. It is null until the first
        /// call, so an earlier method call hits a NullReferenceException inside its try block and
        /// ends in the general COMException clause.
        /// </summary>
        IKNmLiqCpWCF com;
        /// <summary>
        /// Login input saved by ProgramLogin so that InicializaServer can send it again on a new
        /// channel.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Receives the output of the login that InicializaServer repeats; nothing else reads it.
        /// </summary>
        object g_data_out;
        /// <summary>
        /// Receives the error text of the repeated login; InicializaServer throws it when that
        /// login returns 1.
        /// </summary>
        string g_Txterror;
        /// <summary>
        /// Host and port saved by Set_Appserver so that reconnection targets the same server.
        /// </summary>
        string g_host;
        string g_port;
        #endregion

        #region Constructor
        /// <summary>
        /// COM creation through the ProgId needs a public parameterless constructor; no channel
        /// exists until Set_Appserver is called.
        /// </summary>
        public KNmLiqCp()
        {
            
        }
        #endregion

        #region Reconnection Method
        /// <summary>
        /// Rebuilds the channel from the saved host and port, then sends the saved login again on
        /// the new session. It relies on earlier Set_Appserver and ProgramLogin calls. A result of
        /// 1 is thrown as a COMException; ProgramLogin also returns 1 for communication failures
        /// and timeouts. Callers run this inside catch blocks, so its exceptions reach the COM
        /// client without further wrapping.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            { throw new COMException(g_Txterror); }         
        }
        #endregion

        #region Interfaz IPayrollSettlement
        /// <summary>
        /// Saves host and port before building the channel, so a later reconnection reuses them.
        /// </summary>
        public void Set_Appserver(string pStHost, string pStPort)
        {
            #region Reconnection retrieve
            g_host = pStHost;
            g_port = pStPort; 
            #endregion

            // Takes the Channel of a ServiceWrapper built for this host and port.
            com = new ServiceWrapper<IKNmLiqCpWCF>(pStHost, pStPort).Channel;
        }

        /// <summary>
        /// Forwards a delta to the service. A communication failure reconnects and resends the
        /// delta once. A timeout reconnects but does not resend it.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object lDelta = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply becomes DBNull.Value, which COM receives as a null Variant.
                if (lDelta == null) { return DBNull.Value; }
                return lDelta;
            }
            catch (FaultException _Exception)
            {
                // FaultException derives from CommunicationException, so this clause must stay
                // ahead of the reconnection clause. A fault raised by the service is passed on
                // with its own message and is not retried.
                throw new COMException(_Exception.Message);
            }
            #region Reconnection
            catch (CommunicationException)
            {
                // Exceptions from the reconnection or the repeated call are thrown from inside a
                // catch block, so the clauses below don't wrap them.
                InicializaServer();
                object lDelta = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (lDelta == null) { return DBNull.Value; }
                return lDelta;
            }
            catch (TimeoutException _Exception)
            {
                // The new channel is ready for the next call, but this delta is only reported
                // through MessageTimeout, so it is never applied twice.
                InicializaServer();
                throw new COMException(_Exception.GetType().FullName + "  " + MessageTimeout);
            }
            #endregion
            catch (Exception _Exception)
            {
                // The type name is joined to the message with no separator, e.g.
                // "System.InvalidCastException" followed directly by its text.
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// COM passes Params as a single object, but the service takes an object array by ref, so
        /// it is normalised first.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {

            #region Null Verification
            // A null CommandText is sent as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull becomes "", which the next step wraps, so the service receives { "" }.
            if (Params is System.DBNull)
            {
                Params = "";
            }
            #endregion

            Object[] lParams;
            // An array is passed on as it is; any other value is wrapped, e.g. Params = 7 becomes
            // { 7 }.
            if (Params is object[])
            {
                lParams = (object[])Params;
            }
            else
            {
                lParams = new object[] { Params };
            }

            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText,
                                                           ref lParams, ref OwnerData);
                // Params is handed back as "", so values the service writes into lParams by ref do
                // not reach the COM caller.
                Params = "";
                return result;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            #region Reconnection
            catch (CommunicationException)
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText,
                                                           ref lParams, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException)
            {
                // Unlike AS_ApplyUpdates, a timeout here reconnects and sends the request once
                // more.
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText,
                                                           ref lParams, ref OwnerData);
                Params = "";
                return result;
            }
            #endregion
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// The cast happens before the try block. A Data value that is neither DBNull nor an object
        /// array therefore throws InvalidCastException unwrapped.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            Object[] lData;
            if (!(Data is System.DBNull))
            {
                lData = (object[])Data;
            }
            else
            {
                // DBNull is sent as a one-element array holding "".
                lData = new object[1] { "" };
            }

            try
            {
                return com.AS_DataRequest(ProviderName, lData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            #region Reconnection
            catch (CommunicationException)
            {
                // Reconnects and repeats the request once; failures from this retry are not
                // wrapped.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, lData);
            }
            catch (TimeoutException _Exception)
            {
                // A timeout keeps the current channel and is reported with Message.
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            #endregion
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Same pattern as AS_DataRequest: reconnect and retry once on a communication failure, and
        /// report a timeout directly.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            #region Reconnection
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            #endregion
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// OwnerData travels by ref to the service and back to the caller, including on the retried
        /// call.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            #region Reconnection
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            #endregion
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Row and RequestType go to the service unchanged; the retry and error handling match
        /// AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            #region Reconnection
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            #endregion
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }
  
        /// <summary>
        /// Does not reconnect. A communication failure is reported with its own message, and the
        /// command is never resent.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Saves the input before casting it, so InicializaServer later sends exactly what the
        /// caller passed here.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                // The input must be an object array; anything else throws InvalidCastException,
                // which the general clause turns into a COMException.
                object[] lDataIn = (object[])p_data_in;
                object[] lDataOut;
                int lResult = com.ProgramLogin(lDataIn, out lDataOut, out p_txtError);
                p_data_out = lDataOut;
                return lResult;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            #region Communication Exceptions
            catch (CommunicationException _Exception)
            {
                // Communication failures and timeouts return 1 with p_data_out set to 0 and the
                // error text, instead of throwing. This method does not reconnect, since
                // InicializaServer itself calls it.
                p_data_out = 0;
                p_txtError = _Exception.Message;
                return 1;
            }
            catch (TimeoutException _Exception)
            {
                p_data_out = 0;
                p_txtError = _Exception.Message;
                return 1;
            }
            #endregion                                         
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.Message);
            }
        }

        /// <summary>
        /// DBNull input is sent as { "" }. Any other value is cast outside the try block, so a
        /// non-array input throws InvalidCastException unwrapped.
        /// </summary>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {

            object[] lDataIn;

            if (pDataIN is System.DBNull)
            {
                lDataIn = new object[1] { "" };
            }
            else
            {
                lDataIn = (object[])pDataIN;
            }

            try
            {
                object[] lDataOut;
                int lResult = com.Generic(lDataIn, out lDataOut);
                pDataOUT = lDataOut;
                return lResult;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                // Does not reconnect; communication failures and timeouts are both reported with
                // Message.
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Returns the service's DateTime without retrying. Error texts put two spaces between the
        /// type name and the message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }

        }

        /// <summary>
        /// Passes the code straight to the service; failures are reported without reconnecting.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// The program array is cast inside the try block, so a wrong type ends in the general
        /// COMException clause.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT)
        {
            try
            {
                Object[] lPrograma = (object[])pArrPrograma;
                Object[] lDataOut;
                com.BuscarPathProgramaArreglo(lPrograma, pStParams, pStTipUsua, pStCodUsua, out lDataOut);
                pDataOUT = lDataOut;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// Casts the input to an object array and returns the service's result code unchanged.
        /// </summary>
        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                Object[] lArchivoFormato = (object[])pDataIN;
                return com.GenerarRMT(lArchivoFormato);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// Same handling as GenerarRMT, but there is no return value.
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                Object[] arrEmpresa = (Object[])pDataIN;
                com.AsignaEmpresa(arrEmpresa);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// Locals are declared outside the try block so the retry in the catch clause can reuse
        /// them.
        /// </summary>
        public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError)
        {
            #region Reconnection Attributes
            Object[] lDataIn;
            Object[] lDataOut;
            int lResult;
            #endregion

            try
            {                
                lDataIn = (object[])pDataIN;
                lResult = com.EjecutarSQL(lDataIn, out lDataOut, out pStError);
                pDataOUT = lDataOut;
                return lResult;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                #region Reconnection                
                InicializaServer();
                // The input is cast again because C# does not treat lDataIn as assigned inside the
                // catch block. The statement then runs once more on the new channel.
                lDataIn = (object[])pDataIN;
                lResult = com.EjecutarSQL(lDataIn, out lDataOut, out pStError);
                pDataOUT = lDataOut;
                return lResult;
                #endregion
            }
            catch (TimeoutException _Exception)
            {
                #region Reconnection                
                // After a timeout the channel is rebuilt, but the statement is not resent;
                // MessageTimeout asks the user to check whether it ran.
                InicializaServer();
                throw new COMException(_Exception.GetType().FullName + "  " + MessageTimeout);
                #endregion
            }            
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        #endregion

        #region MethodsDispose

        /// <summary>
        /// Relies on the channel also implementing IClientChannel. Close on a faulted channel
        /// throws, so a faulted channel is aborted instead. A com that was never set is skipped.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                    return;
                }
                ((IClientChannel)com).Close();
            }
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion

    }
}
