using System;
using Microsoft.Office.Interop.Outlook;
using Interop.WSMAPIEx;
using weldaVo.Worksite.Common.EmailAssist;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WorkSiteEmailManagement
{
    /// <summary>
    /// Internal class to use for singleton MAPI Ex Session object.
    /// </summary>
    internal class GlobalMAPIExSession
    {
        // We don't want class instantiations from other classes.
        private GlobalMAPIExSession()
        {
        }

        // Destructor
        ~GlobalMAPIExSession()
        {
            // Logoff runs before the COM object is released.
            if (m_mxSession != null)
            {
                // Docs say call Logoff before releasing COM object.
                m_mxSession.Logoff();
                Marshal.ReleaseComObject(m_mxSession);
                m_mxSession = null;
            }
        }

        // Get a reference to the underlying MAPI Ex global session object or create it if none exists.
        // For managing thread synchronization we use a traditional lock.
        public static MAPIExSession Instance
        {
            // Created once under InstanceLock, so threads racing on first use share one session.
            // Returns null, and logs why, when Outlook's namespace or its type is not available.
            get
            {
                try
                {
                    lock (InstanceLock)
                    {
                        if (m_mxSession == null)
                        {
                            // Uses Outlook's current profile session; the MAPI object taken from
                            // it is what the MAPIEx session wraps.
                            Microsoft.Office.Interop.Outlook.NameSpace OLNamespace = ((Microsoft.Office.Interop.Outlook._Application)Connect.Instance.OutlookApplicationObject).Session;
                            if (OLNamespace == null)
                            {
                                weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Could not get Outlook Session", "MAPIExSession.Instance");
                                return null;
                            }

                            // Get the .NET type info of the Namespace object so we can use reflection to get the MAPIOBJECT property.
                            Type OLNamespace_type = OLNamespace.GetType();
                            if (null == OLNamespace_type)
                            {
                                weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Could not get Session type", "MAPIExSession.Instance");
                                return null;
                            }


                            // Creates the COM class by its fixed CLSID. If the class is not
                            // registered, this throws, the catch logs it, and the field stays
                            // null.
                            m_mxSession = (MAPIExSession)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("FE180E2D-5409-4237-BBC0-C0C3C83653D9")));// Class {FE180E2D-5409-4237-BBC0-C0C3C83653D9} MAPIExSession
                            if (m_mxSession == null)
                            {
                                weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Could not create MAPIExSession object", "MAPIExSession.Instance");
                            }
                            else
                            {
                                // Use .NET reflection to emulate a VB.NET style late binding invocation of the 'NameSpace.MAPIOBJECT' property structure.
                                BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.GetField | BindingFlags.GetProperty;
                                // MAPIOBJECT is not exposed on the typed interop interface, so it
                                // is read through late binding. If this throws, m_mxSession stays
                                // assigned but has no MAPI object, and the next call returns it
                                // without trying again.
                                m_mxSession.MAPIOBJECT = OLNamespace_type.InvokeMember("MAPIOBJECT", flags, null, OLNamespace, null);
                            }
                        }

                    }   // End of lock protected block
                }
                catch (System.Exception e)
                {
                    weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Exception: " + e.ToString(), "MAPIExSession.Instance");
                }
                // Returns null when creation failed, so callers must check.
                return m_mxSession;
            }
        }

        // The global MAPI Ex session object we want to maintain only one of for the entire life of the plug-in.
        private static MAPIExSession m_mxSession = null;

        // For thread synchronization we lock on an object instance.
        private static object InstanceLock = new object();
    }
}
