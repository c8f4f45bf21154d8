namespace KactusDiscovery {
    using System.ServiceModel;

    public class ServiceWrapper<T> {
        private T channel;

        // valueA: host of the application server; valueB: its port.
        public ServiceWrapper(string valueA, string valueB) {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");
            channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }

        public T Channel {
            get { return channel; }
        }
    }
}
