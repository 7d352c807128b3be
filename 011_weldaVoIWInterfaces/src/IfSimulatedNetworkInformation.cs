using System.Net.NetworkInformation;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfSimulatedNetworkInformation
#else
    public interface IfSimulatedNetworkInformation
#endif
    {
        /// <summary>
        /// start the timer of simulated network event
        /// </summary>
        void Start();

        /// <summary>
        /// stop the timer
        /// </summary>
        void Stop();

        IWServerProbe CreateServerProbe(string server, int port);

        event NetworkAddressChangedEventHandler NetworkAddressChanged;
    }
}
