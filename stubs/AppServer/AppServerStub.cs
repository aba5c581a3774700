// Stand-in for the application server behind IAppServerService, which cannot be had here. It is not
// the real server: it answers from each call's own arguments and its session's state, with no data
// of its own. Run: AppServer.exe PORT; it serves net.tcp://localhost:PORT/ until it is killed.
using KFdHorcuBD.ServiceReference;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerStub : IAppServerService
    {
        string user;
        object empresa;
        readonly List<string> providers = new List<string>();

        static void Main(string[] args)
        {
            Open(int.Parse(args[0]));
            Console.WriteLine("App server stand-in listening on net.tcp://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Open(int port)
        {
            var host = new ServiceHost(typeof(AppServerStub));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(), "net.tcp://localhost:" + port + "/");
            host.Open();
            return host;
        }

        void LoggedIn()
        {
            if (user == null)
                throw new FaultException("No ha iniciado sesion");
        }

        // Mono's WCF takes no operation's known types for an object result, so those answers are text.
        static string Join(params object[] parts)
        {
            return string.Join("|", parts.Select(x => x is object[] ? string.Join(",", (object[])x) : Convert.ToString(x)));
        }

        string Provider(string name)
        {
            LoggedIn();
            if (string.IsNullOrEmpty(name))
                throw new FaultException("Proveedor vacio");
            if (!providers.Contains(name))
                providers.Add(name);
            return name;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            var name = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            if (string.IsNullOrEmpty(name))
            {
                pDataOUT = new object[0];
                pStError = "Usuario no valido";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Provider(ProviderName);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = Params.Length;
            return Join(Provider(ProviderName), CommandText, Params);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Join(Provider(ProviderName), Data);
        }

        public object AS_GetProviderNames()
        {
            LoggedIn();
            return string.Join(",", providers);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Join(Provider(ProviderName), OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Join(Provider(ProviderName), Row, RequestType);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Params = Join(Provider(ProviderName), CommandText, Params);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            LoggedIn();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            LoggedIn();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            LoggedIn();
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Programa vacio");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            LoggedIn();
            pDataOUT = pArrPrograma.Select(p => (object)(pStTipUsua + "/" + pStCodUsua + "/" + p + "?" + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            LoggedIn();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            LoggedIn();
            empresa = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            LoggedIn();
            pDataOUT = new object[] { pDataIN[0], empresa };
            pStError = "";
            return 0;
        }
    }
}
