// Stand-in for the remote application server that KNmCalheBD talks to. The real one
// can't be had and does the business; this one only hosts IRemoteService over
// net.tcp, checks the login of each session and answers every call from its own
// input, printing one line per call. Run: mono AppServer.exe PORT
namespace AppServer {
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using KNmCalheBD.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class RemoteService : IRemoteService {
        private bool loggedIn;

        private List<string> providers = new List<string>();

        public static ServiceHost Open(int port) {
            ServiceHost host = new ServiceHost(typeof(RemoteService), new Uri("net.tcp://localhost:" + port + "/"));
            host.AddServiceEndpoint(typeof(IRemoteService), new NetTcpBinding(SecurityMode.None), "");
            host.Open();
            return host;
        }

        public static void Main(string[] args) {
            using (ServiceHost host = Open(int.Parse(args[0]))) {
                Console.WriteLine("AppServer escuchando en " + host.BaseAddresses[0]);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }

        private static string Show(object value) {
            object[] items = value as object[];
            return items == null ? Convert.ToString(value) : "{" + string.Join(", ", items) + "}";
        }

        private void Call(string operation, params object[] args) {
            Console.WriteLine(operation + "(" + string.Join(", ", Array.ConvertAll(args, Show)) + ")");
            if (!loggedIn) { throw new FaultException("Sesion sin ingreso: llame primero a ProgramLogin"); }
        }

        private void Provider(string operation, string ProviderName, params object[] args) {
            Call(operation, args);
            if (!providers.Contains(ProviderName)) { providers.Add(ProviderName); }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            Console.WriteLine("ProgramLogin(" + Show(pDataIN) + ")");
            string user = Convert.ToString(pDataIN[0]);
            pDataOUT = new object[] { user };
            loggedIn = user != "";
            pStError = loggedIn ? "" : "Usuario vacio: ingreso rechazado";
            return loggedIn ? 0 : 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT) {
            Call("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            Call("EjecutarSQL", (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError) {
            Call("Procesar", (object)pDataIn);
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn.Length;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) {
            Call("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN) {
            Call("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN) {
            Call("AsignaEmpresa", (object)pDataIN);
        }

        public void ActualizarSalidas(string pStCodProg) {
            Call("ActualizarSalidas", pStCodProg);
        }

        public DateTime BuscarFechaServidor() {
            Call("BuscarFechaServidor");
            return DateTime.Now;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            Provider("AS_ApplyUpdates", ProviderName, ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return Delta;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) {
            Provider("AS_GetRecords", ProviderName, ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return CommandText;
        }

        public object AS_DataRequest(string ProviderName, object[] Data) {
            Provider("AS_DataRequest", ProviderName, ProviderName, Data);
            return Data[0];
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            Provider("AS_GetParams", ProviderName, ProviderName, OwnerData);
            return ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            Provider("AS_RowRequest", ProviderName, ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            Provider("AS_Execute", ProviderName, ProviderName, CommandText, Params, OwnerData);
            OwnerData = CommandText;
        }

        public object AS_GetProviderNames() {
            Call("AS_GetProviderNames");
            return string.Join(",", providers);
        }
    }
}
