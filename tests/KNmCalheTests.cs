namespace KNmCalheBD.Tests {
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using Xunit;

    // Hosts the stand-in application server on a loopback port and calls KNmCalhe as a COM client does.
    public class KNmCalheTests : IDisposable {
        private readonly int port;

        private ServiceHost host;

        private readonly StringWriter printed = new StringWriter();

        private readonly TextWriter console = Console.Out;

        public KNmCalheTests() {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = AppServer.RemoteService.Open(port);
            Console.SetOut(printed);
        }

        public void Dispose() {
            Console.SetOut(console);
            host.Abort();
        }

        private KNmCalhe Connect() {
            KNmCalhe calhe = new KNmCalhe();
            calhe.Set_Appserver("localhost", port.ToString());
            return calhe;
        }

        private int Login(KNmCalhe calhe, string user, out string error) {
            object dataOut;
            return calhe.ProgramLogin(new object[] { user, "clave" }, out dataOut, out error);
        }

        private KNmCalhe LoggedIn() {
            KNmCalhe calhe = Connect();
            string error;
            Assert.Equal(0, Login(calhe, "ana", out error));
            return calhe;
        }

        private void RestartHost() {
            host.Abort();
            host = AppServer.RemoteService.Open(port);
        }

        [Fact]
        public void ProgramLogin_AcceptsNamedUserAndRefusesEmptyOne() {
            using (KNmCalhe calhe = Connect()) {
                object dataOut;
                string error;
                Assert.Equal(0, calhe.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out error));
                Assert.Equal(new object[] { "ana" }, (object[])dataOut);
                Assert.Equal("", error);
            }
            using (KNmCalhe calhe = Connect()) {
                string error;
                Assert.Equal(1, Login(calhe, "", out error));
                Assert.Contains("rechazado", error);
            }
        }

        [Fact]
        public void AfterServerRestart_CallLogsInAgainAndAnswers() {
            using (KNmCalhe calhe = LoggedIn()) {
                RestartHost();
                object parameters = new object[] { 1, 2 }, ownerData = null;
                int recsOut;
                Assert.Equal("select 1", calhe.AS_GetRecords("prov", -1, out recsOut, 0, "select 1", ref parameters, ref ownerData));
                Assert.Equal(2, recsOut);
            }
        }

        [Fact]
        public void AfterServerRestart_RefusedLoginAgainThrowsItsText() {
            using (KNmCalhe calhe = Connect()) {
                string error;
                Assert.Equal(1, Login(calhe, "", out error));
                RestartHost();
                object parameters = "", ownerData = null;
                int recsOut;
                COMException ex = Assert.Throws<COMException>(() => calhe.AS_GetRecords("prov", -1, out recsOut, 0, "", ref parameters, ref ownerData));
                Assert.Equal(error, ex.Message);
            }
        }
    }
}
