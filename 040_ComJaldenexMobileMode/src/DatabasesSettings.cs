/*
 * Keeps the per-database settings of one session, and each database carries its own additional
 * properties. DatabasesSettings fills itself in one of two ways: from the offline store, by asking
 * for the database names of a server, or from a live connection's server configuration. Both paths
 * clear the collection first and then build, load and add one DatabaseSettings per name. Saving
 * walks the list and writes each database back under the given session name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.Exceptions;
using System.Collections;

namespace Com.Jaldenex.MobileMode
{
    [Serializable]
    class DatabaseSettings
    {
        private string m_Name;
        private AdditionalPropertiesSettings m_AdditionalPropertiesSettings;

        /// <summary>
        /// The name given here keys the offline lookup; an online load later replaces it with the
        /// configuration's own database name.
        /// </summary>
        internal DatabaseSettings(string name)
        {
            m_Name = name;
            m_AdditionalPropertiesSettings = new AdditionalPropertiesSettings();
        }

        internal string Name { get { return m_Name; } }
        internal AdditionalPropertiesSettings AdditionalProperties { get { return m_AdditionalPropertiesSettings; } }

        internal void LoadFromOffline(string sessionName)
        {
            m_AdditionalPropertiesSettings.LoadFromOffline_Database(sessionName, m_Name);
        }

        internal void SaveToOffline(string sessionName)
        {
            m_AdditionalPropertiesSettings.SaveToOffline_Database(sessionName, m_Name);
        }

        internal void LoadFromOnline(NRDatabaseConfiguration databaseConfiguration)
        {
            m_Name = databaseConfiguration.DatabaseName;
            m_AdditionalPropertiesSettings.LoadFromOnline(databaseConfiguration);
        }
    }

    [Serializable]
    class DatabasesSettings
    {
        /// <summary>
        /// Both containers hold the same objects: the hashtable gives case-insensitive lookup by
        /// name, and the list keeps insertion order for index access. Only InternalAdd and
        /// InternalClear change them, which keeps the two in step.
        /// </summary>
        private Hashtable m_DatabasesByName = new Hashtable(16,StringComparer.InvariantCultureIgnoreCase);
        private ArrayList m_Databases = new ArrayList(16);

        internal DatabasesSettings() { }

        internal int Count { get { return m_DatabasesByName.Count; } }
        internal ArrayList Items { get { return m_Databases; } }

        private void InternalAdd(DatabaseSettings databaseSettings) 
        {
            // Names are compared ignoring case, so adding "Main" after "MAIN" throws
            // ObjectAlreadyExists and leaves both containers unchanged.
            if (m_DatabasesByName.ContainsKey(databaseSettings.Name)) { throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists); }

            m_DatabasesByName.Add(databaseSettings.Name, databaseSettings);
            m_Databases.Add(databaseSettings);
        }

        private void InternalClear()
        {
            m_DatabasesByName.Clear();
            m_Databases.Clear();
        }

        internal DatabaseSettings ItemByName(string name)
        {
            if (!m_DatabasesByName.ContainsKey(name)) { throw new CollectionException(Exceptions.CollectionException.CollectionErrors.ObjectDoesNotExist, name, "DatabaseSettings" ); }
            return (DatabaseSettings)m_DatabasesByName[name];
        }

        /// <summary>
        /// Indexes are one-based: 1 reads list slot 0 and Count reads the last slot; anything above
        /// Count throws IndexOutOfRange.
        /// </summary>
        internal DatabaseSettings ItemByIndex(int OneBasedIndex)
        {
            if (OneBasedIndex > m_Databases.Count) { throw new RangeException(Exceptions.RangeException.RangeErrors.IndexOutOfRange); }
            return (DatabaseSettings)m_Databases[OneBasedIndex - 1];
        }

        internal void SaveToOffline(string sessionName)
        {
            foreach (DatabaseSettings ds in m_Databases)
            {
                ds.SaveToOffline(sessionName);
            }
        }

        internal void LoadFromOffline(string sessionName)
        {
            // Clearing first makes a reload replace the current entries instead of adding to them.
            InternalClear();
            IList<string> databaseNames = OffSiteMainDbUtils.getDatabaseNamesOfServer(sessionName);
             foreach( string n in databaseNames)
             {
                DatabaseSettings ds = new DatabaseSettings(n);          
                ds.LoadFromOffline(sessionName);
                // Entries with an empty name are not added, so they can never be reached by name
                // or by index.
                if( ds.Name != "")
                    InternalAdd(ds);
             }
        }

        internal void LoadFromOnline(Connection session)
        {
            InternalClear();
            NRServerConfiguration serverConfiguration;
            session.Dms.GetServerConfiguration(out serverConfiguration);
            foreach( NRDatabaseConfiguration n in DmsComUtils.ToEnum(serverConfiguration.DatabaseConfigurationList))
            {
                DatabaseSettings ds = new DatabaseSettings(n.DatabaseName);
                ds.LoadFromOnline(n);
                if (ds.Name != "")
                    InternalAdd(ds);
            }
        }
    }
}
