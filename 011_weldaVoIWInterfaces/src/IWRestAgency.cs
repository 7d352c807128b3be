using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestAgency : IDisposable
#else
    public interface IWRestAgency : IDisposable
#endif
    {
        IWRestDocumentAgent DocumentAgent { get; }
        IWRestFolderAgent FolderAgent { get; }
        IWRestWorkspaceAgent WorkspaceAgent { get; }
        IWRestUserAgent UserAgent { get; }
        IWRestSettingAgent SettingAgent { get; }
        IWRestEmailAgent EmailAgent { get; }
        IWRestFileAgent FileAgent { get; }

        /// <summary>
        /// Specifies whether the agent can automatically retry if the request failed due to
        /// network or HTTP error. The default is FALSE.
        /// </summary>
        bool AutoRetry { get; set; }

        /// <summary>
        /// Drive agent is optional for backward compatibility. It always returns a valid value when
        /// WorkSite 16.2 is in use.
        /// </summary>
        IWRestDriveAgent DriveAgent { get; }
    }
}
