using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWServerConnectivity : IDisposable
#else
    public interface IWServerConnectivity : IDisposable
#endif
    {
        event WServerConnectivityEventHandler StatusUpdated;
        EServerConnectivity LastStatus { get; }
        DateTime StatusSetTime { get; }
        void CheckNowAsync();

        /// <summary>
        /// Check if the target server is reachable. Assumption is that the target server has TCP port open.
        /// Only throw an unexpected exception; all expected conditions are caught.
        /// </summary>
        /// <param name="timeout">max seconds to try in a blocking manner</param>
        /// <param name="refreshStatusAfter">whether to ignore the existing status and check the latest status</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">If there's an unexpected error</exception>
        EServerConnectivity IsServerReachable(int timeout=-1, bool refreshStatusAfter=false);

        string Server { get; }
        int Port { get; }

        EServerProbeMethod ProbeMethod { get; set; }

        IWServerProbe ExternalProbe {set; }
        IWOptions WOptions { set; }
    }
}
