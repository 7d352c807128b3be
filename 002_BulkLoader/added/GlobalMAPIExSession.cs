// BulkLoader's one MAPIEx session over Outlook's profile (the Outlook add-in has its
// own, internal to it): OutlookSession names the Outlook session to wrap, Instance creates the session once.
using System;
using System.Runtime.InteropServices;
using Interop.WSMAPIEx;

namespace BulkLoader
{
    internal class GlobalMAPIExSession
    {
        private static MAPIExSession m_mxSession = null;
        private static Microsoft.Office.Interop.Outlook.NameSpace m_olSession = null;
        private static object InstanceLock = new object();

        private GlobalMAPIExSession()
        {
        }

        /// <summary>The Outlook session whose MAPI object the MAPIEx session wraps; kept for the first Instance call.</summary>
        public static void OutlookSession(Microsoft.Office.Interop.Outlook.NameSpace olSession)
        {
            lock (InstanceLock)
            {
                if (m_olSession == null)
                {
                    m_olSession = olSession;
                }
            }
        }

        /// <summary>Created once; null (and logged) when there is no Outlook session or the class is not registered.</summary>
        public static MAPIExSession Instance
        {
            get
            {
                try
                {
                    lock (InstanceLock)
                    {
                        if (m_mxSession == null && m_olSession != null)
                        {
                            m_mxSession = (MAPIExSession)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("FE180E2D-5409-4237-BBC0-C0C3C83653D9")));
                            m_mxSession.MAPIOBJECT = m_olSession.MAPIOBJECT;
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.SingletonDebug().Add((int)LogLevel.ERROR, "Exception: " + e.ToString(), "GlobalMAPIExSession.Instance");
                }
                return m_mxSession;
            }
        }
    }
}
