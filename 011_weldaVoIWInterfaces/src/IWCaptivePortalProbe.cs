/*
 * Exposes a probe that raises PortalActivated and PortalDeactivated, can be checked on demand or
 * left to watch for deactivation, and reads its settings from a write-only IWOptions.
 */
using System;

namespace weldaVo.IWInterfaces
{
    public interface IWCaptivePortalProbe : IDisposable
    {
        event EventHandler PortalActivated;
        event EventHandler PortalDeactivated;

        void CheckNowAsync();
        void StartDeactivationMonitor();
        bool IsPortalActivated { get; }
        IWOptions WOptions { set; }
    }
}
