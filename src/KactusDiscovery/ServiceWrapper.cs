namespace KactusDiscovery
{
    using System.ServiceModel;

    public class ServiceWrapper<T>
    {
        #region Atributtes
        public T Channel { get; private set; }
        #endregion

        #region Constructor
        /// <summary>Canal al servicio del servidor de aplicaciones: valueA es el host y valueB el puerto.</summary>
        public ServiceWrapper(string valueA, string valueB)
        {
            string lStAddress = "net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name.Substring(1);
            ChannelFactory<T> lFactory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(lStAddress));
            Channel = lFactory.CreateChannel();
        }
        #endregion
    }
}
