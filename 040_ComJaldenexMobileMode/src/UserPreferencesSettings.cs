/*
 * Models the stored settings of each server session and the collection that holds them, plus the
 * settings of a single user preference. SessionsSettings rebuilds itself from either the offline
 * store's fully synced session names or a caller's list of live session names, creating one
 * SessionSettings per name. Each session then loads its server, user and preferred database, and
 * cascades the same load into its additional properties, databases and user preferences. Sessions
 * whose name ends up empty are skipped, and saving writes every held session back under its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.Exceptions;
using System.Collections;
using Com.Jaldenex.MobileMode.Db;
using System.Data.Linq;

namespace Com.Jaldenex.MobileMode
{
    #region SessionSettings

    [Serializable]
    class SessionSettings
    {
        /// <summary>
        /// Also serves as the key in SessionsSettings; an online load clears it to empty when the
        /// session has no primary database.
        /// </summary>
        private String m_Name;
        private String m_ServerName = "";
        private String m_UserID = "";
        private String m_PreferredDatabase = "";

        private AdditionalPropertiesSettings m_AdditionalProperties;
        private DatabasesSettings m_Databases;
        private UserPreferencesSettings m_UserPreferencesSettings;


        internal SessionSettings(string name)
        {
            m_Name = name;
            m_AdditionalProperties = new AdditionalPropertiesSettings();
            m_Databases = new DatabasesSettings();
            m_UserPreferencesSettings = new UserPreferencesSettings();
        }

        public string Name { get { return m_Name; } }
        public string ServerName { get { return m_ServerName; } }
        public string UserID { get { return m_UserID; } }
        public string PreferredDatabase { get { return m_PreferredDatabase; } }

        public AdditionalPropertiesSettings AdditionalProperties { get { return m_AdditionalProperties; } }
        public DatabasesSettings Databases { get { return m_Databases; } }
        public UserPreferencesSettings UserPreferences { get { return m_UserPreferencesSettings; } }

        internal void LoadFromOffline()
        {
            // Offline, the server name is the session name itself, and the preferred database and
            // user come from the offline store, keyed by that name.
            m_ServerName = m_Name;
            m_PreferredDatabase = OffSiteMainDbUtils.getPreferredDatabaseOfServer(m_Name);
            m_UserID = OffSiteMainDbUtils.getUsernameOfServer(m_Name);

            // The three nested loads run after the scalar fields are set, and each receives the
            // session name as its key.
            m_AdditionalProperties.LoadFromOffline_Session(m_Name);
            m_Databases.LoadFromOffline(m_Name);
            m_UserPreferencesSettings.LoadFromOffline(m_Name);
        }

        internal void SaveToOffline()
        {
            m_AdditionalProperties.SaveToOffline_Session(m_Name);
            m_Databases.SaveToOffline(m_Name);
            m_UserPreferencesSettings.SaveToOffline(m_Name);
        }

        internal void LoadFromOnline(Connection session, string sessionName)
        {
            // The primary database read here is also handed to the user preference load below.
            string tmpPrimaryDatabase_ = DmsConnectionPool.getPrimaryDatabaseBySession(sessionName);
            string tmpUserName_ = DmsConnectionPool.getUserNameBySession(sessionName);

            // Don't add the session, if it has no primary database
            if (tmpPrimaryDatabase_ == "")
            {
                // Clearing the name here makes SessionsSettings skip this session; the other
                // fields stay at their constructor defaults.
                m_Name = "";
                return;
            }
            // Otherwise just add the session and its user
            m_Name = sessionName;
            m_ServerName = sessionName;
            m_UserID = tmpUserName_;
            m_PreferredDatabase = tmpPrimaryDatabase_;

            m_AdditionalProperties.LoadFromOnline(session);
            m_Databases.LoadFromOnline(session);
            m_UserPreferencesSettings.LoadFromOnline(session, sessionName, tmpPrimaryDatabase_);
        }
    }
    #endregion
    #region SessionsSettings
    [Serializable]
    class SessionsSettings
    {
        /// <summary>
        /// Uses the same dual-container pattern as the databases: a case-insensitive hashtable for
        /// name lookup and a list for one-based index order, both changed only through InternalAdd
        /// and InternalClear.
        /// </summary>
        private Hashtable m_SessionsByName = new Hashtable(16, StringComparer.InvariantCultureIgnoreCase);
        private ArrayList m_Sessions = new ArrayList(16);

        internal SessionsSettings() { }

        internal int Count { get { return m_SessionsByName.Count; } }

        private void InternalAdd(SessionSettings sessionSettings)
        {
            if (m_SessionsByName.ContainsKey(sessionSettings.Name)) { throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists); }
            m_SessionsByName.Add(sessionSettings.Name, sessionSettings);
            m_Sessions.Add(sessionSettings);
        }

        private void InternalClear()
        {
            m_SessionsByName.Clear();
            m_Sessions.Clear();
        }

        internal SessionSettings ItemByName(string name)
        {
            if (!m_SessionsByName.ContainsKey(name)) { throw new CollectionException(Exceptions.CollectionException.CollectionErrors.ObjectDoesNotExist, name, "SessionSettings" ); }
            return (SessionSettings)m_SessionsByName[name];
        }

        /// <summary>
        /// One-based: 1 returns the first session added, and values above Count throw
        /// IndexOutOfRange.
        /// </summary>
        internal SessionSettings ItemByIndex(int OneBasedIndex)
        {
            if (OneBasedIndex > m_Sessions.Count) { throw new RangeException(Exceptions.RangeException.RangeErrors.IndexOutOfRange); }
            return (SessionSettings)m_Sessions[OneBasedIndex - 1];
        }

        internal void SaveToOffline()
        {
            foreach (SessionSettings ss in m_Sessions)
            {
                ss.SaveToOffline();
            }
        }

        internal void LoadFromOffline()
        {
            InternalClear();
            // Only sessions recorded as fully synced are loaded, so a partly synced server does
            // not appear offline.
            IList<string> fullySyncedSessionNames = OffSiteMainDbUtils.getFullySyncedSessionNames();
             foreach( string n in fullySyncedSessionNames)
             {
                 SessionSettings ss = new SessionSettings(n);
                 ss.LoadFromOffline();
                 if (ss.Name != "") 
                 InternalAdd(ss);
             }
        }

        internal void LoadFromOnline(List<string> sessionNames)
        {
            InternalClear();
            foreach (string n in sessionNames)
            {
                // Each connection is taken from the pool just for this load and released before
                // the session is added, so a duplicate-name exception from InternalAdd does not
                // leave the connection held.
                Connection s = DmsConnectionPool.getDmsByName(n);
                SessionSettings ss = new SessionSettings(n);
                ss.LoadFromOnline(s, n);
                DmsConnectionPool.releaseDms(s);
                // Names compare ignoring case, so "Srv" and "SRV" in the list make the second add
                // throw ObjectAlreadyExists, which ends the load with only the earlier sessions
                // kept.
                if (ss.Name != "")
                    InternalAdd(ss);
            }
        }
    }
    #endregion

    #region UserPreferenceSettings
    [Serializable]
    class UserPreferenceSettings
    {
        private imPreferenceType m_CaptionID;
        private string m_Caption;
        private bool m_IsModifiable;
        private bool m_IsVisible;

        internal UserPreferenceSettings() {}

        internal imPreferenceType CaptionID { get { return m_CaptionID; } }
        internal string Caption { get { return m_Caption; } }
        internal bool IsModifiable { get { return m_IsModifiable; } }
        internal bool IsVisible { get { return m_IsVisible; } }

        internal void LoadFromOffline(Com.Jaldenex.MobileMode.Db.UserPreferences dbAp)
        {
            m_Caption = dbAp.Caption;
            m_CaptionID = (imPreferenceType)dbAp.CaptionID;
            // Offline flags are stored as integers and only 1 reads as true, so a stored 2 or -1
            // loads as false.
            m_IsModifiable = dbAp.IsModifiable == 1 ? true : false;
            m_IsVisible = dbAp.IsVisible == 1 ? true : false;
        }

        internal void SaveToOffline(Com.Jaldenex.MobileMode.Db.UserPreferences dbAp)
        {
            dbAp.Caption = m_Caption;
            dbAp.CaptionID = (int)m_CaptionID;
            // Flags are written back as 1 or 0, which round-trips through LoadFromOffline.
            dbAp.IsModifiable = m_IsModifiable ? 1 : 0;
            dbAp.IsVisible = m_IsVisible ? 1 : 0;
        }

        /// <summary>
        /// The hashtables are keyed by the boxed preference type and hold a string caption and bool
        /// flags; a value of any other type makes the cast throw InvalidCastException.
        /// </summary>
        internal void LoadFromOnline(Hashtable modifiable, Hashtable visible, Hashtable caption, imPreferenceType prefId)
        {
            m_CaptionID = prefId;
            
            // initialize default values
            m_Caption = "";
            m_IsModifiable = false;
            m_IsVisible = false;

            // assign valid values
            if (caption.ContainsKey(prefId))
                m_Caption = (string)caption[prefId];
            // Each value is applied only if its table holds the key. For example, a prefId found
            // only in caption keeps both flags false, so it loads as hidden and not modifiable.
            if (modifiable.ContainsKey(prefId))
                m_IsModifiable = (bool)modifiable[prefId];
            if (visible.ContainsKey(prefId))
                m_IsVisible = (bool)visible[prefId];
        }
    }
    #endregion
}
