using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Registry_Settings;
using Com.Jaldenex.WorkSite.weldaVo;
using log4net;

namespace Com.Jaldenex.MobileMode
{
    // The state of an offline session (one per server synced to this machine) and its constructor.
    public partial class Session : NRTSession2
    {
        static readonly ILog log = LogManager.GetLogger(typeof(Session));
        static readonly IManObjectTypeClass s_Types;

        DMSed m_DMS;
        string m_Name;
        string m_Alias;
        string m_UserID = "";
        bool m_AllVersions;
        int m_Timeout;
        int m_MaxRowsForSearch;
        int m_MaxRowsNonSearch;
        bool m_HasSynced;
        Databases m_Databases;
        Database m_PreferredDatabase;
        ImanDbUtils.MyMattersMyFavoritesStatus m_Status;
        readonly List<string> m_LinkSiteDBs = new List<string>();
        bool m_bLinkSiteDBSet;

        /// <summary>
        /// A session for the server <paramref name="name"/> with the databases synced from it; the preferred database
        /// is the primary database of the server's first mapped database.
        /// </summary>
        internal Session(DMS dms, string name, IEnumerable<string> databasenames)
            : base(s_Types, GetMonikerFor(dms, name), s_OIDHelpers)
        {
            m_DMS = new DMSed(dms);
            m_Name = name;
            m_Alias = name;
            m_Timeout = OffSiteRegistry.getTimeOut();
            m_MaxRowsForSearch = OffSiteRegistry.getMaxRowsNonSearch();
            m_MaxRowsNonSearch = OffSiteRegistry.getOffsiteMaxRowsNonSearch();
            dms.Cache.Add(Moniker, this);
            m_Databases = Databases.GetFor(this);
            SetInitialized();

            foreach (string dbname in databasenames)
            {
                if (!m_Databases.Contains(dbname))
                {
                    Database.GetFor(this, dbname);
                }
            }

            string preferred = OffSiteMainDbUtils.getPreferredDatabaseOfServer(name);
            m_PreferredDatabase = m_Databases.Cast<Database>().FirstOrDefault(d => string.Equals(d.Name, preferred, StringComparison.OrdinalIgnoreCase))
                                  ?? m_Databases.Cast<Database>().FirstOrDefault();

            if (m_PreferredDatabase != null)
            {
                try
                {
                    m_Status = ImanDbUtils.getMyMattersMyFavoritesStatus(m_PreferredDatabase.Name, InternalUserID);
                }
                catch (Exception e)
                {
                    log.Warn("Session " + name + ": no My Matters / My Favorites status: " + e.Message);
                }
            }
        }
    }

    public partial class Sessions
    {
        static readonly IManObjectTypeClass s_Types;

        DMSed m_DMS;
        ArrayList m_Sessions;
        Hashtable m_SessionsHash;
        Session m_ConsolidatedSession;

        void NRTSessions.Remove(string ServerName)
        {
            Remove(ServerName);
        }
    }
}
