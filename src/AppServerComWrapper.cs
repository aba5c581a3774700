/*
 * Exposes a sessioned WCF service to COM clients through one class that forwards each call over a
 * single channel held in com. Set_Appserver opens the channel and ProgramLogin logs in, and the
 * host, port and login input are kept so that InicializaServer can rebuild the channel and log in
 * again. Service faults become COMExceptions carrying the fault message. For some operations a
 * communication error or timeout triggers that reconnect and one repeated call, while the others
 * report it as a COMException. Dispose closes or aborts the channel.
 */
using KactusDiscovery;
using KFdHorcuBD.ServiceReference;
using System;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;

using Midas;
using System.Runtime.InteropServices;

namespace KFdHorcuBD
{
    /// <summary>
    /// AutoDual exposes the public members to COM through a generated dual interface, next to the
    /// two interfaces the class implements. COM clients create it by the ProgId and GUID given
    /// here.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KFdHorcuBD.KFdHorcu")]
    [Guid("5B2E3E15-762F-4BCD-9FF5-FF5A7018EE06")]
    [ComVisible(true)]
    public class AppServerComWrapper : IAppServerFacade, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Proxy channel used by every call. It is null until Set_Appserver runs, and Set_Appserver
        /// and InicializaServer replace it.
        /// </summary>
        IAppServerService com;
        #region Campos de Respaldo - Reconexiones
        /// <summary>
        /// Input of the last ProgramLogin call, stored before that call so InicializaServer can
        /// replay the same login after a reconnect.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Output and error text of the replayed login, which InicializaServer reads to decide
        /// whether the reconnect worked.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        //reconexion:
        String g_host;
        /// <summary>
        /// Host and port last given to Set_Appserver, which InicializaServer passes back in to
        /// rebuild the channel.
        /// </summary>
        String g_port;
        /// <summary>
        /// Fixed inactivity text appended to the exception type name when a timeout, or for some
        /// methods a communication error, is reported instead of retried.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// This rebuilds the channel and repeats the last login. It must run in that order because
        /// the login goes over the new channel. A return value of 1 from ProgramLogin, or a lost
        /// connection (0 with 0 as the output data), is treated as failure and reported with the
        /// stored error text.
        /// </summary>
        void InicializaServer()
        {
            this.Set_Appserver(this.g_host, this.g_port);
            // A null output or an object[] output passes this test. A FaultException or other
            // error inside ProgramLogin leaves as a COMException before this test is reached.
            if (ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1 || this.g_data_out is int)
            {
                throw new System.Runtime.InteropServices.COMException(this.g_Txterror);
            }
        }
        #endregion

        #region IAPPSERVER
        /// <summary>
        /// Forwards the update to the service and returns a null result as DBNull.Value, so the COM
        /// caller gets a Null value rather than a null reference. Communication errors and timeouts
        /// reconnect and repeat the call once.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object Result;

            try
            {
                Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (Result == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return Result;
                }
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                // FaultException derives from CommunicationException, so this catch must stay
                // before that one. A fault raised by the service is reported, not treated as a
                // lost connection.
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The retry runs inside the catch block, so an exception from InicializaServer or
                // from the repeated call is not handled by the catches below and reaches the
                // caller as thrown.
                this.InicializaServer();
                Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (Result == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return Result;
                }
            }
            catch (System.TimeoutException)
            {
                this.InicializaServer();
                Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (Result == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return Result;
                }
            }
            catch (System.Exception Exc)
            {
                // The error text is the full type name followed directly by the message, with no
                // separator between them.
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }

        /// <summary>
        /// Normalizes CommandText and Params first, because the contract takes a string and an
        /// object[]. Null text becomes an empty string, DBNull parameters become a one-element
        /// array holding an empty string, and any other non-array value, such as 5, is wrapped as
        /// the one-element array [5].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }

            if (Params is DBNull)
            {
                Params = "";
            }
            object[] p;
            if (Params is object[] && !(Params is DBNull))
            {
                p = (object[])Params;
            }
            else
            {
                p = new object[1] { Params };
            }

            try {
                var Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p, ref OwnerData);
                // Params is set to an empty string after the call, so the array the service
                // returns in p is not passed back. OwnerData does come back through its ref.
                Params = "";
                return Result;
            } catch (System.ServiceModel.FaultException FNException) {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            } catch (System.ServiceModel.CommunicationException) {
                // As in AS_ApplyUpdates, communication errors and timeouts reconnect and repeat
                // the call once with the same normalized arguments.
                this.InicializaServer();
                var Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p, ref OwnerData);
                Params = "";
                return Result;
            } catch (System.TimeoutException) { 
                this.InicializaServer();
                var Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p, ref OwnerData);
                Params = "";
                return Result;
            } catch (System.Exception Exc) {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }

        /// <summary>
        /// Any value other than DBNull is cast to object[], and DBNull becomes a one-element array
        /// holding an empty string. Only communication errors reconnect and retry. A timeout is
        /// reported with the inactivity text in Message.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] p;
            if (!(Data is DBNull))
            {
                p = (object[])Data;
            }
            else
            {
                p = new object[1] { "" };
            }

            try
            {
                return com.AS_DataRequest(ProviderName, p);
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, p);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }

        /// <summary>
        /// Error handling matches AS_DataRequest: one reconnect and retry on a communication error,
        /// and a COMException carrying Message on a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }

        /// <summary>
        /// OwnerData passes through by ref, and the error handling matches AS_GetProviderNames.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException Timeout) {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }

        /// <summary>
        /// Row is passed as given, without the DBNull or array conversion that AS_DataRequest
        /// applies. Error handling matches AS_GetProviderNames.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) 
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }

        /// <summary>
        /// Unlike the other AS_ methods, a communication error is not retried here. It is reported
        /// with its own message, while a timeout carries Message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object  OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException)
            {
                throw new System.Runtime.InteropServices.COMException(CommException.Message);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }

        #endregion

        #region IAppServerFacade
        /// <summary>
        /// This must be called before any other member. It stores the settings for reconnects and
        /// replaces the current channel, aborting the previous one.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {            
            // The cast relies on the channel object also implementing IClientChannel. Abort drops
            // the channel at once, without a close handshake.
            if (this.com != null)
            {
                ((System.ServiceModel.IClientChannel)this.com).Abort();
            }
            // InicializaServer passes g_host and g_port back in, so a reconnect stores the same
            // values again.
            this.g_host = host;
            this.g_port = port;
            this.com = new ServiceWrapper<IAppServerService>(host, port).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e) {            
        }

        /// <summary>
        /// Returns the service's code and outputs. Communication errors and timeouts do not throw
        /// here; they return 0, with the int 0 as output and the exception message as error text,
        /// which is the case InicializaServer tests for. Other failures, including a p_data_in that
        /// is not an object[], become COMExceptions.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, so even a login that fails becomes the one
                // InicializaServer replays.
                this.g_data_in = p_data_in;
                // A local of type object[] is needed because an out argument must match the
                // parameter type exactly; it is then assigned to the object-typed out parameter.
                object[] p_data_out2;
                int retValue = com.ProgramLogin((object[])p_data_in, out p_data_out2, out p_txtError);
                p_data_out = p_data_out2;
                return retValue;
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException)
            {
                p_data_out = 0;
                p_txtError = CommException.Message;
                return 0;
            }
            catch (System.TimeoutException Timeout)
            {
                p_data_out = 0;
                p_txtError = Timeout.Message;
                return 0;
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.Message);
            }
        }
        /// <summary>
        /// DBNull input becomes a one-element array holding an empty string, and anything else is
        /// cast to object[]. Nothing is retried: communication errors and timeouts both report the
        /// exception type name followed by Message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pDataIN2;

            if (pDataIN is DBNull)
            {
                pDataIN2 = new object[1] { "" };
            }
            else
            {
                pDataIN2 = (object[])pDataIN;
            }
            try
            {
                object[] pDataOUT2;
                int retValue = com.Generic(pDataIN2, out pDataOUT2);
                pDataOUT = pDataOUT2;
                return retValue;
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException) 
            {
                throw new System.Runtime.InteropServices.COMException(CommException.GetType().FullName + Message);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + Exc.Message);
            }
        }
        /// <summary>
        /// From here on no method retries. Each error text joins the exception type name and the
        /// message with two spaces, for example "System.TimeoutException  " followed by Message.
        /// </summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException)
            {
                throw new System.Runtime.InteropServices.COMException(CommException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + "  " + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + "  " + Exc.Message);
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException)
            {
                throw new System.Runtime.InteropServices.COMException(CommException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + "  " + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + "  " + Exc.Message);
            }
        }
        /// <summary>
        /// pArrPrograma must hold an object[], or the cast fails and is reported as a COMException.
        /// The array the service returns is passed back through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pDataOUT2;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pDataOUT2);
                pDataOUT = pDataOUT2;
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException)
            {
                throw new System.Runtime.InteropServices.COMException(CommException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + "  " + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + "  " + Exc.Message);
            }
        }
        /// <summary>
        /// Returns the service's integer result unchanged. A pDataIN that is not an object[] fails
        /// the cast inside the try and is reported as a COMException.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException)
            {
                throw new System.Runtime.InteropServices.COMException(CommException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + "  " + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + "  " + Exc.Message);
            }
        }
        /// <summary>
        /// Same cast and error handling as GenerarRMT, with no result.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException FNException)
            {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException CommException)
            {
                throw new System.Runtime.InteropServices.COMException(CommException.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException Timeout)
            {
                throw new System.Runtime.InteropServices.COMException(Timeout.GetType().FullName + "  " + Message);
            }
            catch (System.Exception Exc)
            {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + "  " + Exc.Message);
            }
        }
        /// <summary>
        /// Communication errors and timeouts log in again and retry once.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pDataOUT2;
                var retValue = this.com.EjecutarSQL((object[])pDataIN, out pDataOUT2, out pStError);
                pDataOUT = pDataOUT2;
                return retValue;
            }
            catch (System.ServiceModel.FaultException FNException) {
                throw new System.Runtime.InteropServices.COMException(FNException.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The retry repeats the cast and the call with the same input. An exception from
                // InicializaServer or from the repeated call leaves the method as thrown.
                this.InicializaServer();
                object[] pDataOUT2;
                var retValue = this.com.EjecutarSQL((object[])pDataIN, out pDataOUT2, out pStError);
                pDataOUT = pDataOUT2;
                return retValue;
            }
            catch (System.TimeoutException)
            {
                this.InicializaServer();
                object[] pDataOUT2;
                var retValue = this.com.EjecutarSQL((object[])pDataIN, out pDataOUT2, out pStError);
                pDataOUT = pDataOUT2;
                return retValue;
            }
            catch (System.Exception Exc) {
                throw new System.Runtime.InteropServices.COMException(Exc.GetType().FullName + "  " + Exc.Message);
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Does nothing if Set_Appserver never ran. Close on a faulted channel would throw, so a
        /// faulted channel is aborted instead.
        /// </summary>
        public void Dispose() {
            if (com != null) {
                var channel = (System.ServiceModel.IClientChannel)com;
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }
        #endregion
    }
}
