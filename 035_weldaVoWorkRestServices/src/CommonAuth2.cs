using System;
using System.Runtime.InteropServices;

namespace weldaVo.Work.RestServices
{
    /// <summary>
    /// COM-visible login type, identified by a fixed GUID. The numeric values are part of the COM
    /// contract, so they must never be renumbered or reused.
    /// </summary>
    [Guid("B923447D-8D1F-4DE0-8664-7936F4767904")]
    public enum LOGINTYPE
    {
        /// <summary>
        /// 0 means no type was chosen. When LOGINTYPE is left at 0, the login priority order
        /// described on ICommonAuth2.LOGINTYPE applies.
        /// </summary>
        Undefined = 0, // Undefined LogInType must set first
        Virtual = 1,   // Virtual Login is only available if Work Version 10.1 or later is installed
        Network = 2,   // Network is only aviable if weldaVo Work Server Version 9.x is being used.
        Kerberos = 3,
        Saml = 4, // weldaVo Work Server 10.1 and later
        Trusted = 5, // weldaVo Work Server 10.2 and later
        NonTrusted = 6, // weldaVo Work Server 10.2 and later
        /// <summary>
        /// Auto (7) is a separate value from Undefined (0).
        /// </summary>
        Auto = 7,
        /// <summary>
        /// weldaVo Work Server 10.3.3+
        /// </summary>
        OAuth2 = 8
    }

    /// <summary>
    /// Dual, non-extensible COM interface. Script and late-bound clients call members by DispId, so
    /// existing ids must stay fixed and new members need ids that are not used yet (21 and up). Ids
    /// need not follow declaration order, as LogoutApplicationAsync with id 16 shows.
    /// </summary>
    [Guid("37ADCE85-F0A2-438F-93A5-0AA515CC92E0")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICommonAuth2
    {
        /// <summary>
        /// Login to a specific instance of weldaVo Work
        /// </summary>
        /// <returns>A string of HostURI</returns>
        [DispId(1)]
        string Execute(int callingProcId);

        /// <summary>
        /// Silently login the previous selected instance or default instance of weldaVo Work if not previously connected to another instance
        /// </summary>
        /// <returns>A string of HostURI</returns>
        [DispId(2)]
        string SilentExecute(int callingProcId);

        /// <summary>
        /// Asynchronous operation to logout user.
        /// </summary>
        /// <param name="appToken"></param>
        [DispId(16)]
        void LogoutApplicationAsync(int callingProcId, string appToken);

        /// <summary>
        /// The URI identifier for a specific instance of weldaVo Work
        /// </summary>
        [DispId(3)]
        string HostUri { get; set; }

        /// <summary>
        /// Reserved for future use; always leave the property value as null
        /// </summary>
        [DispId(4)]
        string Reserved { set; }

        /// <summary>
        /// Application specified unique extension ID list to filter desired logins
        /// </summary>
        [DispId(5)]
        string RegisteredExtensionID { set; }

        /// <summary>
        /// Type of login that application specifies, it is supported only in weldaVo Work Servers version 10.2 and later.
        /// 
        /// Setting value to 0, adapter will follow this login priority order;
        /// 1) Create OAuth2 login using code grant flow. This is supported in weldaVo Work Client Version 10.3.3 or higher builds.
        ///    Client would open either native browser or client's embedded browser to load weldaVo Work Authentication page.
        /// 2) Create Virtual login. Virtual only supports in weldaVo Work Client Version 10.1 or higher builds.
        ///    This login would connect Server through weldaVo REST API through network.
        /// 3) Create Network login, is only supported in weldaVo Work Client Version 9.x build.
        ///    This login would connect Server through WS_OPEN data port.
        /// 4) Create Kerberos login.
        /// 
        /// Please use this only for troubleshooting login failures.
        /// 
        /// Note: 
        /// 1) Network login is only supported when creating logins to weldaVo Work Servers version 9.x.
        /// 2) Creating any login types other than virtual login will cause AuthenticateApplication to fail.
        /// </summary>
        [DispId(6)]
        LOGINTYPE LOGINTYPE { get; set; }

        /// <summary>
        /// Set this value to inform CLR application of UserPrincipal (DomainUser)'s cookie.
        /// </summary>
        [DispId(7)]
        string AppCookie { set; }

        /// <summary>
        /// Get the work rest URL path.
        /// </summary>
        [DispId(8)]
        string RestApiBaseUri { get; }

        /// <summary>
        /// OAuth2 specfic properties.
        /// </summary>
        [DispId(9)]
        string CustomerRestEndPoint { get; }

        /// <summary>
        /// OAuth2 specfic properties.
        /// </summary>
        [DispId(10)]
        string UserId { get; }

        /// <summary>
        /// Read-only login results. LastErrorCode and LastError describe the last failure, and
        /// LoginCancelled reports a cancelled login.
        /// </summary>
        [DispId(11)]
        string UserEmail { get; }

        [DispId(12)]
        string PreferredLibrary { get; }

        [DispId(13)]
        int LastErrorCode { get; }

        [DispId(14)]
        string LastError { get; }

        [DispId(15)]
        bool LoginCancelled { get; }

        /// <summary>
        /// To get the application base URL.
        /// </summary>
        [DispId(17)]
        string AppBaseUri { get; }

        /// <summary>
        /// Properties exposing the REST API version and the raw JSON returned by the service, as
        /// strings.
        /// </summary>
        [DispId(18)]
        string RestApiVersion { get; }

        [DispId(19)]
        string RestApiJsonData { get; }

        [DispId(20)]
        string RestUserMeJsonData { get; }
    }
}
