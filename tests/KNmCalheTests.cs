/*
 * Runs KNmCalhe against AppServer.RemoteService, hosted in this process on a free loopback port.
 * xUnit makes a new instance per test, so each test opens and disposes its own host. RemoteService
 * prints one line for each call it receives, so Console is redirected into printed and tests can
 * see which operations reached it. Connect, Login and LoggedIn give a client in a chosen session
 * state, and RestartHost drops the server side of that session.
 */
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

        /// <summary>
        /// Collects everything written to Console during the test, such as
        /// "ActualizarSalidas(NM001)".
        /// </summary>
        private readonly StringWriter printed = new StringWriter();

        /// <summary>
        /// Captured at field initialization, before the constructor redirects Console, so Dispose
        /// can restore it.
        /// </summary>
        private readonly TextWriter console = Console.Out;

        public KNmCalheTests() {
            // Port 0 lets the system pick a free port; the listener stops at once so
            // RemoteService.Open can bind that number.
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

        /// <summary>
        /// The client is not logged in; RemoteService answers every operation other than
        /// ProgramLogin on such a session with a FaultException.
        /// </summary>
        private KNmCalhe Connect() {
            KNmCalhe calhe = new KNmCalhe();
            calhe.Set_Appserver("localhost", port.ToString());
            return calhe;
        }

        /// <summary>
        /// RemoteService reads only the first element, returning 0 for a non-empty user and 1 with
        /// "Usuario vacio: ingreso rechazado" for an empty one.
        /// </summary>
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
            // The new host starts fresh sessions with loggedIn false and no providers, while the
            // client still holds its channel to the aborted host.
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
            using (KNmCalhe calhe = LoggedIn()) {
                // The test expects a login on the old client after the restart to report failure
                // through the result and error text, without throwing.
                RestartHost();
                string error;
                Assert.Equal(1, Login(calhe, "ana", out error));
                Assert.NotEqual("", error);
            }
        }

        [Fact]
        public void AfterServerRestart_CallLogsInAgainAndAnswers() {
            using (KNmCalhe calhe = LoggedIn()) {
                RestartHost();
                // The test expects the call to log in again and succeed: RemoteService returns
                // CommandText and sets RecsOut to the two Params items.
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
                // The test expects the repeated empty-user login to fail again and the call to
                // throw with the first login's error text.
                object parameters = "", ownerData = null;
                int recsOut;
                COMException ex = Assert.Throws<COMException>(() => calhe.AS_GetRecords("prov", -1, out recsOut, 0, "", ref parameters, ref ownerData));
                Assert.Equal(error, ex.Message);
            }
        }

        // Under Mono a call on a session that the server dropped ends in TimeoutException.
        [Fact]
        public void AfterTimeout_UpdatesAndSQLAreNotSentAgain() {
            // The test expects each call after the restart to end in a COMException whose message
            // contains "inactividad".
            using (KNmCalhe calhe = LoggedIn()) {
                RestartHost();
                object ownerData = null;
                int errorCount;
                Assert.Contains("inactividad", Assert.Throws<COMException>(() => calhe.AS_ApplyUpdates("uno", "delta", 0, out errorCount, ref ownerData)).Message);
            }
            using (KNmCalhe calhe = LoggedIn()) {
                RestartHost();
                object dataOut;
                string error;
                Assert.Contains("inactividad", Assert.Throws<COMException>(() => calhe.EjecutarSQL(new object[] { "insert" }, out dataOut, out error)).Message);
            }
            // RemoteService prints each call it receives by name, so these checks show that
            // neither operation reached the restarted host.
            Assert.DoesNotContain("AS_ApplyUpdates", printed.ToString());
            Assert.DoesNotContain("EjecutarSQL", printed.ToString());
        }

        [Fact]
        public void Generic_ReturnsItemsWithCount_SendsDBNullAsOneEmptyItem() {
            using (KNmCalhe calhe = LoggedIn()) {
                object dataOut;
                Assert.Equal(2, calhe.Generic(new object[] { "a", 7 }, out dataOut));
                Assert.Equal(new object[] { "a", 7 }, (object[])dataOut);
                // The test expects DBNull.Value to travel as one empty-string item, so
                // RemoteService counts 1 and echoes {""}.
                Assert.Equal(1, calhe.Generic(DBNull.Value, out dataOut));
                Assert.Equal(new object[] { "" }, (object[])dataOut);
            }
        }

        [Fact]
        public void BuscarFechaServidor_ReturnsServerClock() {
            using (KNmCalhe calhe = LoggedIn()) {
                DateTime before = DateTime.Now;
                // RemoteService returns its own DateTime.Now from this same process, so the result
                // must fall within a second of the call.
                DateTime date = calhe.BuscarFechaServidor();
                Assert.InRange(date, before.AddSeconds(-1), DateTime.Now.AddSeconds(1));
            }
        }

        [Fact]
        public void ActualizarSalidasAndAsignaEmpresa_ReachServer() {
            using (KNmCalhe calhe = LoggedIn()) {
                calhe.ActualizarSalidas("NM001");
                calhe.AsignaEmpresa(new object[] { "EMP9" });
            }
            // These calls return nothing, so the test checks RemoteService's log; Show prints an
            // array argument in braces, hence {EMP9}.
            Assert.Contains("ActualizarSalidas(NM001)", printed.ToString());
            Assert.Contains("AsignaEmpresa({EMP9})", printed.ToString());
        }

        [Fact]
        public void ArrayCalls_ReturnItemsCountsAndEmptyErrors() {
            using (KNmCalhe calhe = LoggedIn()) {
                object[] items = { "x", 3 };
                object dataOut;
                // Each of these RemoteService operations echoes the array it gets and, where it
                // returns a count, gives the array length with an empty error.
                calhe.BuscarPathProgramaArreglo(items, "p", "t", "u", out dataOut);
                Assert.Equal(items, (object[])dataOut);
                Assert.Equal(2, calhe.GenerarRMT(items));
                string error;
                Assert.Equal(2, calhe.EjecutarSQL(items, out dataOut, out error));
                Assert.Equal(items, (object[])dataOut);
                Assert.Equal("", error);
                Assert.Equal(2, calhe.Procesar(items, out dataOut, out error));
                Assert.Equal(items, (object[])dataOut);
                Assert.Equal("", error);
            }
        }

        [Fact]
        public void AS_GetRecords_CountsParamsAndClearsThem_SendsDBNullAsOneEmptyItem() {
            using (KNmCalhe calhe = LoggedIn()) {
                object parameters = new object[] { 1, 2, 3 }, ownerData = null;
                int recsOut;
                Assert.Equal("q", calhe.AS_GetRecords("prov", -1, out recsOut, 0, "q", ref parameters, ref ownerData));
                Assert.Equal(3, recsOut);
                // The test expects KNmCalhe to hand parameters back as an empty string.
                Assert.Equal("", parameters);
                parameters = DBNull.Value;
                // DBNull.Value is expected to arrive as a one-item array, so RecsOut is 1.
                calhe.AS_GetRecords("prov", -1, out recsOut, 0, null, ref parameters, ref ownerData);
                Assert.Equal(1, recsOut);
            }
        }

        [Fact]
        public void AppServerCalls_AnswerWithWhatTheyWereSent() {
            using (KNmCalhe calhe = LoggedIn()) {
                object ownerData = null, parameters = null;
                int errorCount;
                Assert.Equal("delta", calhe.AS_ApplyUpdates("uno", "delta", 0, out errorCount, ref ownerData));
                Assert.Equal(0, errorCount);
                Assert.Equal(DBNull.Value, calhe.AS_ApplyUpdates("uno", null, 0, out errorCount, ref ownerData));
                Assert.Equal("dos", calhe.AS_GetParams("dos", ref ownerData));
                Assert.Equal("fila", calhe.AS_RowRequest("dos", "fila", 1, ref ownerData));
                Assert.Equal("primero", calhe.AS_DataRequest("dos", new object[] { "primero", "segundo" }));
                // RemoteService answers with the first element, so DBNull.Value, sent as one empty
                // item, yields "".
                Assert.Equal("", calhe.AS_DataRequest("dos", DBNull.Value));
                calhe.AS_Execute("dos", "exec x", ref parameters, ref ownerData);
                Assert.Equal("exec x", ownerData);
                // Provider records each name once, in first-use order for this session: "uno" from
                // AS_ApplyUpdates, then "dos".
                Assert.Equal("uno,dos", calhe.AS_GetProviderNames());
            }
        }

        [Fact]
        public void Errors_ReachCallerAsCOMException() {
            using (KNmCalhe calhe = Connect()) {
                object dataOut;
                COMException ex = Assert.Throws<COMException>(() => calhe.Generic(new object[] { "a" }, out dataOut));
                // RemoteService's Call throws a FaultException telling the caller to use
                // ProgramLogin first; the test expects that text inside the COMException.
                Assert.Contains("ProgramLogin", ex.Message);
            }
            KNmCalhe disposed = LoggedIn();
            disposed.Dispose();
            Assert.Throws<COMException>(() => disposed.BuscarFechaServidor());
        }
    }
}
