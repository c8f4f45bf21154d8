namespace KactusDiscovery {
    using System.ServiceModel;

    public class ServiceWrapper<T> {
        private T channel;

        public ServiceWrapper(string host, string port) {
            // No transport security; the host's binding must use SecurityMode.None too, or
            // connecting fails.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + host + ":" + port + "/");
            channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }

        public T Channel {
            get { return channel; }
        }
    }
}
