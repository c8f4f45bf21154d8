namespace KNmCalheBD {
    using System.Runtime.InteropServices;
    using Midas;
    using System;
    
    
    [Guid("8F6094D9-BB25-4B40-A520-3F69FFF0626C")]
    [ComVisible(true)]
    public interface IKNmCalhe {
        
        void Set_Appserver(string host, string port);
        
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        
        int Generic(object pDataIN, out object pDataOUT);
        
        System.DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);
        
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);
        
        void AsignaEmpresa(object pDataIN);
        
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
    }
    
    [Guid("5B1ADA4B-2167-44BE-BF21-D95C8A74348E")]
    [ProgId("KNmCalheBD.KNmCalhe")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class KNmCalhe : IKNmCalhe, System.IDisposable, IAppServer {
        private ServiceReference.IRemoteService com;
        
        private object g_data_in;

        private object g_data_out;

        private string g_Txterror;

        private string g_host;

        private string g_port;

        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object ToCOMTRes = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (ToCOMTRes == null) { return System.DBNull.Value; }
                return ToCOMTRes;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); object ToCOMTRes = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (ToCOMTRes == null) { return System.DBNull.Value; }
                return ToCOMTRes; }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
            finally { }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null) { CommandText = ""; }
            if (Params is System.DBNull) { Params = ""; }

            object[] wParams;
            if ((Params is object[]) && !(Params is System.DBNull)) { wParams = (object[])Params; }
            else { wParams = new object[] { Params }; }

            try
            {
                object ToCOMTRes = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref wParams, ref OwnerData);
                Params = ""; 
                return ToCOMTRes;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); object ToCOMTRes = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref wParams, ref OwnerData); Params = ""; return ToCOMTRes; }
            catch (System.TimeoutException)    { InicializaServer(); object ToCOMTRes = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref wParams, ref OwnerData); Params = ""; return ToCOMTRes;}
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
            finally { }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] wData;
            if (!(Data is System.DBNull)) {wData = (object[])Data; }
            else { wData = new object[] { "" }; }
            try
            {
                return com.AS_DataRequest(ProviderName,  wData);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_DataRequest(ProviderName, wData); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
            finally { }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_GetProviderNames(); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
            finally { }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
            finally { }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException){ InicializaServer(); return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
            finally { }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }
            finally { }
        }

        public KNmCalhe() {}

        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }

                
        }

        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            if (com != null) { ((System.ServiceModel.IClientChannel)com).Abort(); }
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IRemoteService>(host, port).Channel;
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] arg = (object[])p_data_in;
                object[] intData;
                var returnValue = com.ProgramLogin(arg, out intData, out p_txtError);
                p_data_out = intData;
                return returnValue;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { p_data_out = 0; p_txtError = ex.Message; return 1; }
            catch (System.TimeoutException ex) { p_data_out = 0; p_txtError = ex.Message; return 1; }
            catch (System.Exception e) { throw new COMException(e.Message); }

        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arg;
            if (pDataIN is System.DBNull) { arg = new object[] { "" }; }
            else { arg = (object[])pDataIN; }
            try
            {
                object[] intData;
                var returnValue = com.Generic(arg, out intData);
                pDataOUT = intData;
                return returnValue;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + e.Message); }

        }

        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
            finally { }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
            finally { }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {           
            try
            {
                object[] arg1 = (object[])pArrPrograma;
                object[] intdata;
                com.BuscarPathProgramaArreglo(arg1, pStParams, pStTipUsua, pStCodUsua, out intdata);
                pDataOUT = intdata;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
            finally { }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] arg1 = (object[])pDataIN;
                return com.GenerarRMT(arg1);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
            finally { }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] arg1 = (object[])pDataIN;
                com.AsignaEmpresa(arg1);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
            finally { }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {

                object[] arg1 = (object[])pDataIN;
                object[] intData;
                int returnValue = com.EjecutarSQL(arg1, out intData, out pStError);
                pDataOUT =intData;
                return returnValue;

            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); object[] arg1 = (object[])pDataIN;
                object[] intData;
                int returnValue = com.EjecutarSQL(arg1, out intData, out pStError);
                pDataOUT = intData;
                return returnValue;
            }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }
            finally { }
        }

        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] arg = (object[])pDataIn;
                object[] intData;
                var returnValue = com.Procesar(arg, out intData, out pStError);
                pDataOut = intData;
                return returnValue;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { pDataOut = 0; pStError = ex.Message; return 0; }
            catch (System.TimeoutException ex) { pDataOut = 0; pStError = ex.Message; return 0; }
            catch (System.Exception e) { throw new COMException(e.GetType().FullName + "  " + e.Message); }

        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }


        public void Dispose()
        {
            if (com!=null)
            {
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                } 
            }
        }
  

    }
}

namespace KNmCalheBD.ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmCalheWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IRemoteService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmCalheWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmCalheWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmCalheWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmCalheWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AS_GetParams", ReplyAction="http://kactus/IKNmCalheWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmCalheWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AS_Execute", ReplyAction="http://kactus/IKNmCalheWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/ProgramLogin", ReplyAction="http://kactus/IKNmCalheWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/Generic", ReplyAction="http://kactus/IKNmCalheWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmCalheWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmCalheWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmCalheWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/GenerarRMT", ReplyAction="http://kactus/IKNmCalheWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmCalheWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmCalheWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmCalheWCF/Procesar", ReplyAction="http://kactus/IKNmCalheWCF/ProcesarResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}
