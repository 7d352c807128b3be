using System;
using System.Threading;
using Com.Jaldenex.Utility;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.MobileMode.Mixins;
using log4net;

namespace Com.Jaldenex.MobileMode
{
    // The state of the offline DMS object and its constructor. Everything else (configuration from the local
    // database, sessions, object lookup) is in DMS.cs; Configure runs on first use, not here.
    public partial class DMS
    {
        static readonly ILog log = LogManager.GetLogger(typeof(DMS));

        static readonly IManObjectTypeClass s_Type;
        static readonly GetObjectByIDHelper[] s_OIDHelpers;
        static int s_ObjectCounter;

        /// <summary>Kept in a field so the delegate lives while EnumWindows calls it.</summary>
        static PInvoker.EnumWindowsProc callBackPtr;

        readonly Cache m_Cache = new Cache();
        volatile bool m_PreConfigured;
        volatile bool m_Configured;
        DMSSettings m_DMSSettings;
        Sessions m_Sessions;
        DocTypesCache m_DocTypesCache;
        EncryptionClass m_Encryption;
        iPortable.NRTPortableSession m_PortableSession;
        string m_ApplicationName = "";
        string m_ComputerName = Environment.MachineName;
        int m_Locale = Thread.CurrentThread.CurrentCulture.LCID;
        DateTime m_NextSessionsUpdate = DateTime.MinValue;
        readonly string m_SessionCookie = Guid.NewGuid().ToString("N");

        /// <summary>What callers create (new DMS(), Activator.CreateInstanceFrom("MobileMode.dll", ...), ProgId).</summary>
        public DMS() : base(s_Type, "!nrtdms:0:", s_OIDHelpers)
        {
            Interlocked.Increment(ref s_ObjectCounter);
        }
    }
}
