/*
 * Builds a folder search from folder search parameters and runs it against the local project cache
 * of each chosen database, filling the folder collection set on this object. The constructor
 * builds a table from folder attribute to search-item type and takes the given database names, or
 * every database in the session when none are given. It then stores the session and parameters and
 * calls GenerateArg, which maps each parameter to one item and lets ParseFolderEntries produce the
 * condition kept in m_Arg. Refresh queries the databases in order and stops at MaxRowsForSearch;
 * edit members throw a read-only PermissionException.
 */
using log4net;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;

using System;
using System.Collections.Generic;

namespace Com.Jaldenex.MobileMode.Ops
{
    public partial class FolderSearchOps : FoldersOpsBase
    {
        private ILog log;
        private INRSearchItemListResult m_Arg;
        /// <summary>
        /// Attribute-to-type table used by GenerateArg; an attribute missing from it makes the
        /// dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<imFolderAttributeID, NRSearchItemType> m_FAttrsToSearchItemType;

		private List<String> m_DbList;

        public FolderSearchOps(Session sess, Strings dbs, FolderSearchParameters fsps)
        {
			log = LogManager.GetLogger(typeof(FolderSearchOps));

            m_FAttrsToSearchItemType = new Dictionary<imFolderAttributeID, NRSearchItemType>
            {
                {imFolderAttributeID.FLDNAME,       NRSearchItemType.NRSEARCH_PROJ_NAME},
                {imFolderAttributeID.FLDNUM,        NRSearchItemType.NRSEARCH_PROJ_NUM},
                {imFolderAttributeID.FLDDESCRIPTOR, NRSearchItemType.NRSEARCH_PROJ_DESC},
                {imFolderAttributeID.FLDOWNER,      NRSearchItemType.NRSEARCH_PROJ_OWNER},
                {imFolderAttributeID.FLDCREATEDATE, NRSearchItemType.NRSEARCH_PROJ_CREATE},
                {imFolderAttributeID.FLDMODIFYDATE, NRSearchItemType.NRSEARCH_PROJ_MODIFY},
                {imFolderAttributeID.FLDCUSTOM1,    NRSearchItemType.NRSEARCH_PROJ_CUSTOM1},
                {imFolderAttributeID.FLDCUSTOM2,    NRSearchItemType.NRSEARCH_PROJ_CUSTOM2},
                {imFolderAttributeID.FLDCLIENT,     NRSearchItemType.NRSEARCH_PROJ_CLIENT},
                {imFolderAttributeID.FLDCLIENTNAME,	NRSearchItemType.NRSEARCH_PROJ_CLIENT_NAME},
                {imFolderAttributeID.FLDMATTER,     NRSearchItemType.NRSEARCH_PROJ_MATTER},
                {imFolderAttributeID.FLDMATTERDESC, NRSearchItemType.NRSEARCH_PROJ_MATTER_DESC},
                {imFolderAttributeID.FLDPARENTID,   NRSearchItemType.NRSEARCH_PROJ_PARENT}
            };

            m_DbList = new List<String>();

			// An empty database list means every database in the session is searched.
			if ( dbs.Count > 0 )
			{
				for ( int i = 1; i <= dbs.Count; i++ ) {
					String dbName = dbs.ItemByIndex(i);
					m_DbList.Add(dbName);
				}
			}
			else
			{
				foreach ( Database d in sess.Databases ) {
					m_DbList.Add(d.Name);
				}
			}

            // m_Sess and m_FSPS must be set before GenerateArg, which reads both.
            m_Sess = sess;
            m_FSPS = fsps;
            GenerateArg();
        }

        private bool IsRelativeDate(String val)
        {
            // regex: an optional minus sign and at least one digit, optionally followed by a colon and a second such number, then one of d q w m y in either case
            // sample of strings matching this regex: "-12d", "234Y", "1:4w"
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^(-?\d+)(:-?\d+)?[dDqQwWmMyY]$");
            return re.Match(val).Success;
        }

        /// <summary>
        /// Treats any value containing the spaced " - " as a range.
        /// </summary>
        private bool IsDateRange(String val)
        {
            const String dateRangeDelimiter = " - ";
            return val.Contains(dateRangeDelimiter);
        }

        private void GenerateArg()
        {
            INRSearchItemList2 srchList = new NRSearchItemListClass ();
            int entries = m_FSPS.Count;
            // FolderSearchParameters is indexed from 1; each value is passed on as written, with
            // no relative-date or range handling.
            for (int SearchParamIndex = 1; SearchParamIndex < entries + 1; SearchParamIndex++) 
            {
                IManFolderSearchParameter profParam = m_FSPS.ItemByIndex (SearchParamIndex);
                imFolderAttributeID attrID = profParam.Attribute;
                String attrValObtained = profParam.Value;
                NRSearchItem srchItem = new NRSearchItemClass ();
                srchItem.ID = m_FAttrsToSearchItemType[attrID];
                srchItem.data = attrValObtained;
                srchList.Push (srchItem);
            }
            // Passes the user ID, an empty email-types string and fixed arguments; Refresh runs
            // the resulting Clause.
            m_Arg = srchList.ParseFolderEntries (m_Sess.UserID, 0, "", 0, true);
        }

        /// <summary>
        /// InternalFolders throws ApplicationStateException unless SetFolders has been called on
        /// this object, so that call must come before the first Refresh.
        /// </summary>
        internal override void Refresh()
        {
            this.InternalFolders.InternalClear();

            // The condition names PROJECTS columns, but the cache table is DORVIZO_PROJECTS.
            String whereClause = m_Arg.Clause.Replace("PROJECTS.", "DORVIZO_PROJECTS.");

            if (whereClause.Length == 0)
            {
                throw new SearchException(SearchException.SearchErrors.InvalidParameters);
            }

			int totalFoldersCount = 0;

			foreach (String dbName in m_DbList)
			{
				Database db = this.InternalFolders.Databased.Session.Databases.InternalItemByName(dbName);
				// No version flag is passed here, only the database name, the condition and the
				// session row limit.
				IList<DORVIZO_PROJECTS> folders = ImanDbUtils.searchFolders(dbName, whereClause, this.InternalFolders.Databased.Session.MaxRowsForSearch);

				if (folders != null)
				{
					foreach ( DORVIZO_PROJECTS p in folders ) 
					{
						// PRJ_ID is converted to Int32 to get the folder in this database.
						OSFolder f = OSFolder.GetFor(db, System.Convert.ToInt32(p.PRJ_ID));

						this.InternalFolders.InternalAdd(f);

						totalFoldersCount++;
						if (totalFoldersCount >= this.InternalFolders.Databased.Session.MaxRowsForSearch)
							break;
					}

					// Take into account, that maxRows is not specified.
					// In that case Offsite does not have better way to understand the reason of break in while loop - either overflow or not.
					this.InternalFolders.Overflow = (this.InternalFolders.Count >= this.InternalFolders.Databased.Session.MaxRowsForSearch);
				}

				// Stops querying further databases once the combined count reaches the limit.
				if (totalFoldersCount >= this.InternalFolders.Databased.Session.MaxRowsForSearch)
					break;
			}
		}

        /// <summary>
        /// Clearing, adding and both kinds of removal throw, and no imFoldersOp is allowed.
        /// </summary>
        internal override void Clear()
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        internal override void Add(OSFolder folder)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        internal override void Remove(OSFolder folder)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        internal void Remove(int OneBasedIndexToRemove)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        internal bool IsOperationAllowed(imFoldersOp op)
        {
            return false;
        }
    }
}
