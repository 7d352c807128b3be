using System.Collections.Generic;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// Responsible for cacheing the doctypes for a given database. 
    /// </summary>
    class DocTypesCache
    {
        // Dictionary of databases to primary databases
        Dictionary<string, string> m_primarydatabases = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by upper-cased primary database name, then by T_ALIAS; several databases sharing a
        /// primary share one inner dictionary.
        /// </summary>
        Dictionary<string, Dictionary<string, DORVIZO_DOCTYPES>> m_DocTypes = new Dictionary<string, Dictionary<string, DORVIZO_DOCTYPES>>();

        /// <summary>
        /// Performs a LINQ query against the OffSite db and builds a collection of the
        /// doctypes for each database with mobile documents.
        /// </summary>
        internal DocTypesCache()
        {
            // All doctypes are loaded once here, so changes in the offline store after
            // construction are not seen by this instance.
            foreach (Db.Databases db in DBManager.GetMainData<Db.Databases>(m => m.Databases))
            {
                // Names are upper-cased on the way in, so callers of getDocType must pass
                // upper-case database names to get a match.
                string dbName = db.DatabaseName.ToUpper();
                string primDbName = db.PrimaryDatabaseName.ToUpper();
                m_primarydatabases[dbName] = primDbName;

                // Doctypes are read only once per primary database even when several databases
                // point to it.
                if (!m_DocTypes.ContainsKey(primDbName))
                {
                    m_DocTypes[primDbName] = new Dictionary<string, DORVIZO_DOCTYPES>();
                    // get list of doctypes
                    IEnumerable<DORVIZO_DOCTYPES> doctypes = ImanDbUtils.getDocTypes(primDbName);

                    foreach (DORVIZO_DOCTYPES docType in doctypes)
                    {
                        // A repeated T_ALIAS replaces the earlier entry, so the last doctype read
                        // wins.
                        m_DocTypes[primDbName][docType.T_ALIAS] = docType;
                    }
                }
            }
        }
  
        /// <summary>
        /// Retrieves a doctype from the data retrieved and placed into the 
        /// collection during creation of the instance of the class.
        /// </summary>
        internal DORVIZO_DOCTYPES getDocType(string strDatabaseName_, string strT_ALIAS)
        {
            DORVIZO_DOCTYPES retVal = null;

            // Returns null when the database, its primary or the alias is unknown; the alias match
            // is case-sensitive.
            if (m_primarydatabases.ContainsKey(strDatabaseName_) && m_DocTypes.ContainsKey(m_primarydatabases[strDatabaseName_]) && m_DocTypes[m_primarydatabases[strDatabaseName_]].ContainsKey(strT_ALIAS))
            {
                retVal = m_DocTypes[m_primarydatabases[strDatabaseName_]][strT_ALIAS];
            }
            return retVal;
        }
    }
}
