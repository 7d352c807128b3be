/*
 * Sets up and reuses a DMS connection per application mode. It keeps one static DMS object and one
 * list of connected servers for the portable mode, and another pair for the other mode.
 * InitializeDMS stops early when IsPortableMode reports that no off-site DMS is available.
 * Otherwise it picks the DMS and server list for the current mode and hands that DMS back through
 * the ref parameter. It fills the shared server list from the registry entries flagged true, or
 * from a login dialog when none are flagged. It then adds a session for each listed server that is
 * not recorded as connected or whose session reports not connected. All state is static, so every
 * caller shares it across calls.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using weldaVo.Worksite.Common.EmailAssist;

namespace WorkSiteEmailManagement
{
    public class WordWrapperDMS
    {
        /// <summary>
        /// Returns true only when the app mode equals PortableAppMode and GetOffSiteDMS gives null,
        /// or when any step throws. In any other mode it returns false without touching dms. It may
        /// create a DMS into the ref parameter when that was null.
        /// </summary>
        public static bool IsPortableMode(ref DMS dms, ref Debug Log)
        {
            bool bPortableMode = false;

            try
            {
                int mode = DMS.GetAppMode();

                if (mode == PortableAppMode)
                {
                    if (dms == null)
                    {
                        dms = new DMS(Log);
                    }

                    Com.Jaldenex.WorkSite.weldaVo.IManDMS dmsG = null;
                    dmsG = dms.GetOffSiteDMS();
                    if (dmsG == null)
                    {
                        bPortableMode = true;
                    }
                }
            }
            catch
            {
                // Any failure, such as creating the DMS throwing, counts as portable, so
                // InitializeDMS returns without connecting.
                bPortableMode = true;
            }

            return bPortableMode;
        }
        
        /// <summary>
        /// Cached DMS objects, one per mode, each created once by InitializeDMS and reused on later
        /// calls.
        /// </summary>
        private static DMS OffSiteDMS = null;
        private static DMS OnlineDMS = null;

        #region "Private Variables"
        private const int PortableAppMode = 2;
        /// <summary>
        /// Connected-server lists kept per mode. InitializeDMS takes the one for the current mode
        /// into vConnectedServers and writes it back at the end.
        /// </summary>
        static List<string> m_vOnlineConnectedServers = null;
        static List<string> m_vOffSiteConnectedServers = null;
        /// <summary>
        /// Servers to connect to, shared by both modes. It grows from the registry or the login
        /// dialog and shrinks when AddSession fails for a server.
        /// </summary>
        private static List<string> m_sServers = new List<string>();
        #endregion "Private Variables"

        #region "Public Variables"
        /// <summary>
        /// List for the mode last initialized. It is set at the end of a reconnect pass, or when an
        /// existing DMS is reused.
        /// </summary>
        static List<string> m_vConnectedServers = null;

        /// <summary>
        /// Leaves dms pointing at the cached DMS for the current mode and connects its sessions.
        /// Errors are logged and swallowed, so callers get no exception.
        /// </summary>
        public static void InitializeDMS(ref DMS dms, ref Debug log, ref RegistryHandler registry)
        {
            try
            {
                //Check if we are running in offsitemode.
                if (IsPortableMode(ref dms, ref log))
                {
                    return;
                }

                int mode = DMS.GetAppMode();

                if (m_sServers == null)
                {
                    m_sServers = new List<string>();
                }

                List<string> vConnectedServers = null;
                List<string> vServers = null;
                bool bInit = false;
                Com.Jaldenex.WorkSite.weldaVo.IManDMS dmsG = null;

                // Start from the stored list for this mode, or from an empty list when none is
                // stored yet.
                if (mode == PortableAppMode)
                {
                    vConnectedServers = m_vOffSiteConnectedServers;

                }
                else
                {
                    vConnectedServers = m_vOnlineConnectedServers;
                }

                if (vConnectedServers == null)
                {
                    vConnectedServers = new List<string>();
                }


                vServers = new List<string>();

                if (mode == PortableAppMode)
                {
                    // First use in a mode creates the DMS and a fresh stored list. Later uses
                    // reuse the DMS and publish the stored list as the current one.
                    if (OffSiteDMS == null)
                    {
                        OffSiteDMS = new DMS(log);
                        m_vOffSiteConnectedServers = new List<string>();
                    }
                    else
                    {
                        m_vConnectedServers = m_vOffSiteConnectedServers;
                    }
                    dms = OffSiteDMS;
                }
                else
                {
                    if (OnlineDMS == null)
                    {
                        OnlineDMS = new DMS(log);
                        m_vOnlineConnectedServers = new List<string>();
                    }
                    else
                    {
                        m_vConnectedServers = m_vOnlineConnectedServers;
                    }
                    dms = OnlineDMS;
                }
                


                Dictionary<string, bool> serverList = RegistryHandler.GetServerListEx();

                //To avoid login dialog every run we will stor all available servers when user login first time and all other runs these values will be reused.
                //This will be updated if server list is updated.
                if (serverList.ContainsValue(true))
                {
                    // Example: a registry map of {A: true, B: false} adds only A, and only if
                    // m_sServers lacks it. bInit then records that a new server was added.
                    IDictionaryEnumerator EnumServerList = (IDictionaryEnumerator)serverList.GetEnumerator();

                    while (EnumServerList.MoveNext())
                    {
                        if (Convert.ToBoolean(EnumServerList.Value))
                        {
                            if (!m_sServers.Contains(EnumServerList.Key.ToString()))
                            {
                                m_sServers.Add(EnumServerList.Key.ToString());
                                bInit = true;
                            }
                        }
                    }
                }
                else
                {
                    // No server is flagged in the registry, so the user picks servers in a login
                    // dialog. A null result adds nothing.
                    Array _sNRTServers = dms.LoginWithDialog(registry, System.IntPtr.Zero);
                    if (_sNRTServers != null)
                    {
                        foreach (string server in _sNRTServers)
                        {
                            if (!m_sServers.Contains(server))
                            {
                                m_sServers.Add(server);
                                bInit = true;
                            }
                        }
                    }
                }

                // dmsG is fetched only when a new server was added. So when bInit is false dmsG is
                // still null, and the reconnect block below runs either way.
                if (bInit)
                {
                    if (mode == PortableAppMode)
                    {
                        dmsG = dms.GetOffSiteDMS();
                    }
                    else
                    {
                        dmsG = dms.GetDMS;
                    }
                }

                if (bInit || dmsG == null)
                {
                    if (m_sServers != null)
                    {
                        foreach (string _server in new List<string>(m_sServers))
                        {
                            bool bConnected = false;
                            // bConnected takes the Connected value of the last session whose
                            // ServerName equals the server. With no such session it stays false.
                            foreach (Com.Jaldenex.WorkSite.weldaVo.IManSession session in dms.Sessions)
                            {
                                if (session.ServerName == _server)
                                {
                                    bConnected = session.Connected;
                                }
                            }
                            if (!vConnectedServers.Contains(_server) || !bConnected)
                            {
                                // A server gets a new session if it is missing from the connected
                                // list or its session is down. Success records it as connected.
                                if (dms.AddSession(_server, registry.DocClass, 0, registry))
                                {
                                    vConnectedServers.Add(_server);
                                }
                                else
                                {
                                    // The loop walks a copy of m_sServers, so removing here does
                                    // not disturb it and the remaining servers are still tried.
                                    m_sServers.Remove(_server);
                                }
                            }
                        }

                        // Write the list back for this mode so the next call starts from it.
                        if (mode == PortableAppMode)
                        {
                            m_vOffSiteConnectedServers = vConnectedServers;
                        }
                        else
                        {
                            m_vOnlineConnectedServers = vConnectedServers;
                        }

                        m_vConnectedServers = vConnectedServers;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Add(LogType.Error, "Exception: " + ex.Message + "Statement: " + ex.StackTrace, "InitializeDMS");
                return;
            }
        }
        #endregion "Public Variables"
    }
}
