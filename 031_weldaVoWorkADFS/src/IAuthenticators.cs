using System;
using System.Runtime.InteropServices;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// COM interface of CommonLoginAuthenticator: a token for the calling application.
    /// </summary>
    [ComVisible(true)]
    [Guid("A6E1F0C2-7B3D-4E59-8C21-3F9D0B7A6E14")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommonLoginAuthenticator
    {
        string HostUri { get; set; }
        long RestApiVersion { get; set; }
        long TimeOut { get; set; }
        bool IsBusy { get; }
        long ClientProcId { get; set; }
        string AppID { set; }
        string PublicKey { set; }
        string Reserved { set; }
        CommonLoginTypes LoginType { get; set; }
        string AppCookie { set; }
        DateTime TokenExpiry { get; }
        long LastErrorCode { get; }
        string LastError { get; }
        string Execute();
    }

    /// <summary>
    /// COM interface of WebExtensionAuthenticator: the redirect URL for a web extension request.
    /// </summary>
    [ComVisible(true)]
    [Guid("D2B84A37-95E0-4C6A-B1F3-6A0E9C2D7B58")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWebExtensionAuthenticator
    {
        string AppCookie { set; }
        long ClientProcId { set; }
        string RequestUrl { get; set; }
        bool IsBusy { get; }
        string LastError { get; }
        long LastErrorCode { get; }
        string PublicKey { set; }
        string Execute();
    }
}
