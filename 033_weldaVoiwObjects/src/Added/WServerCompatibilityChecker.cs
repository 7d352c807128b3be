using System;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// What a server's version offers. The web forms can be reused from REST API version 2 on;
    /// web pages live under the server's web application URL.
    /// </summary>
    public class WServerCompatibilityChecker : IWServerCompatibilityChecker
    {
        private readonly IWWeldaVoServer _server;

        public static Func<IWWeldaVoServer, IWServerCompatibilityChecker> CreateInstance = (server) => new WServerCompatibilityChecker(server);

        public WServerCompatibilityChecker(IWWeldaVoServer server)
        {
            _server = server;
        }

        public bool IsCapabilityAvailable(EnumCapability capability)
        {
            var version = _server?.RestService?.RestAPIVersion;
            switch (capability)
            {
                case EnumCapability.ReuseWebForms:
                    return version != null && version.Major >= 2;
                default:
                    return false;
            }
        }

        public string WebUrlPrefix
        {
            get { return _server?.AppUrl; }
        }
    }
}
