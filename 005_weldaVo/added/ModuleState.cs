// WorkSiteEmailManagement.ModuleState: the add-in module's state as the filers and
// the filing pane read it: the application mode (online, or portable when the DMS is the off-site copy) and the
// network status, and an event for mode changes.
using System.Net.NetworkInformation;
using Com.Jaldenex.Worksite.iManExt;

namespace WorkSiteEmailManagement
{
    public class ModuleState
    {
        public delegate void StateChangedEvent(ModuleStateChangedEventArgs EventArgs);

        private static readonly ModuleState s_instance = new ModuleState();

        public static ModuleState Instance
        {
            get { return s_instance; }
        }

        /// <summary>Raised with the new mode when the mode changes.</summary>
        public event StateChangedEvent StateChanged;

        private enumAppMode m_lastMode = enumAppMode.nrOnline;

        /// <summary>Portable when the DMS in use is the off-site copy, else online.</summary>
        public enumAppMode CurrentAppMode
        {
            get
            {
                enumAppMode mode = weldaVo.Worksite.Common.EmailAssist.DMS.IsOffSiteMode() ? enumAppMode.nrOffSite : enumAppMode.nrOnline;
                if (mode != m_lastMode)
                {
                    m_lastMode = mode;
                    StateChanged?.Invoke(new ModuleStateChangedEventArgs(mode));
                }
                return mode;
            }
        }

        public enumNWConnectionStatus NetworkStatus
        {
            get
            {
                try
                {
                    return NetworkInterface.GetIsNetworkAvailable() ? enumNWConnectionStatus.imNWConnected : enumNWConnectionStatus.imNWNotConnected;
                }
                catch
                {
                    return enumNWConnectionStatus.imNWUnknown;
                }
            }
        }
    }
}
