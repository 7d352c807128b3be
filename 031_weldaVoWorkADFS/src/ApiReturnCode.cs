using System;
using System.Collections.Generic;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Return codes of the sign-in calls besides HTTP statuses.
    /// </summary>
    internal enum ApiReturnCode
    {
        HttpStatus_OK = 200,
        Invalid_Input = 1001,
        Auth_NotSupported = 1002
    }

    /// <summary>
    /// Pre-login /api answers by host.
    /// </summary>
    internal class WRestCache
    {
        private readonly Dictionary<string, string> _preLoginApi = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string GetCachedPreLoginApiResponse(string hostUri)
        {
            lock (_preLoginApi)
            {
                string response;
                return _preLoginApi.TryGetValue(hostUri ?? string.Empty, out response) ? response : null;
            }
        }

        public void AddPreLoginApiResponse(string hostUri, string response)
        {
            lock (_preLoginApi)
            {
                _preLoginApi[hostUri ?? string.Empty] = response;
            }
        }
    }
}
