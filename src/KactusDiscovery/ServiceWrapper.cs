/*
 * Opens a WCF channel of contract type T over net.tcp with no security and exposes it as Channel.
 * The constructor builds the address and creates the channel in one step.
 */
namespace KactusDiscovery
{
    using System.ServiceModel;

    public class ServiceWrapper<T>
    {
        #region Atributtes
        public T Channel { get; private set; }
        #endregion

        #region Constructor
        /// <summary>Canal al servicio del servidor de aplicaciones en pStHost:pStPort.</summary>
        public ServiceWrapper(string pStHost, string pStPort)
        {
            string lStAddress = "net.tcp://" + pStHost + ":" + pStPort + "/" + typeof(T).Name.Substring(1);
            ChannelFactory<T> lFactory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(lStAddress));
            Channel = lFactory.CreateChannel();
        }
        #endregion
    }
}
