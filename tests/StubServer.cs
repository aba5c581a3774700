using AppServer;
using KFdHorcuBD;
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;

namespace KFdHorcuBD.Tests
{
    /// <summary>Opens the stand-in app server in-process on a free loopback port for each test.</summary>
    public abstract class StubServer : IDisposable
    {
        protected readonly string Port;
        ServiceHost host;

        protected StubServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            host = AppServerStub.Open(int.Parse(Port));
        }

        /// <summary>Closes the host and opens it again, so that the client's session is lost.</summary>
        protected void Restart()
        {
            host.Close();
            host = AppServerStub.Open(int.Parse(Port));
        }

        /// <summary>Creates the class and points it at this server, as a COM client does.</summary>
        protected AppServerComWrapper Wrapper()
        {
            var server = new AppServerComWrapper();
            server.Set_Appserver("localhost", Port);
            return server;
        }

        protected AppServerComWrapper Connect(string user)
        {
            var server = Wrapper();
            object dataOut;
            string error;
            server.ProgramLogin(new object[] { user }, out dataOut, out error);
            return server;
        }

        public void Dispose()
        {
            host.Close();
        }
    }
}
