using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWServersConnectivity : IDisposable
#else
    public interface IWServersConnectivity : IDisposable
#endif
    {
        IWServerConnectivity RegisterServer(string server, int port=0);
        bool DeregisterServer(string server);
        IWOptions WOptions { set; }
    }
}
