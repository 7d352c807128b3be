/*
 * Holds the server URLs and an untyped token with its expiry. IsTokenExpired is read-only, and
 * OnURLChanged lets listeners react to URL changes.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("DA46C214-8D9B-4DD0-A091-D74107A023D7")]
    public interface IWConnector
    {
        string Url { get; set; }
        string RestUrl { get; set; }
        string CustomerRestEndPoint { get; set; }
        object Token { get; set; }
        DateTime TokenExpiry { get; set; }
        bool IsTokenExpired { get; }

        event EventHandler OnURLChanged;
    }
}
