/*
 * Data-access helpers for a local store of DORVIZO_* tables, keyed by database name: document
 * profiles, folders, folder membership, checkouts, worklist entries and document types. Reads go
 * through DBManager.GetData or GetDatum, and writes go through DBManager.RunTrans with a lambda
 * that returns true to report success. Offline edits are recorded by setting MODIFIED_OFFLINE or
 * DELETED_OFFLINE flags instead of removing rows, and getFolderChanges and
 * UnsetDocumentModifiedOffline read and clear those flags. The check-in methods lock a profile
 * through FileTransfer, stamp its time and file fields, hand it back to FileTransfer, and unlock
 * it if that step fails. Folder listings are built from separate document, checkout and worklist
 * queries that DoubleLeftOuterJoin merges by DOCNUM and VERSION. The StringBuilder extensions
 * split docnum/version pairs into OR predicates of bounded size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Com.Jaldenex.WorkSite.iManDM;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;
using WeldaVo;
using Com.Jaldenex.MobileMode.Db;
using System.Data.Linq;
using System.Threading;
using Com.Jaldenex.MobileMode.Common;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// Encapsulates commonly used functionality
    /// </summary>
    static class ImanDbUtils
    {
        static readonly log4net.ILog log = LogManager.GetLogger(typeof(ImanDbUtils));
        /// <summary>
        /// Static initializers run in textual order, so this field has to stay below log; if it
        /// moved above, log would still be null here and the type initializer would throw.
        /// </summary>
        static readonly bool ms_bIsDebugEnabled = log.IsDebugEnabled;
        static object ms_locker = new object();

        /// <summary>
        /// Pairs a DORVIZO_DOCMASTER row of TYPE 'P' with the DORVIZO_PROJECTS row of TYPE 1 that
        /// has the same DOCNUM, as searchPages builds it.
        /// </summary>
        internal class Page
        {
            internal DORVIZO_DOCMASTER profile { get; set; }
            internal DORVIZO_PROJECTS folder { get; set; }
        }

        /// <summary>
        /// One document row together with its database name, its checkout row and its worklist
        /// entry time. Both of the last two are null when no matching row exists, as
        /// DoubleLeftOuterJoin and getFullWorklistInfo fill them.
        /// </summary>
        internal class MobileModeDoc
        {
            internal string DBName { get; set; }
            internal DORVIZO_DOCMASTER Doc { get; set; }
            internal DORVIZO_CHECKOUT CheckoutInfo { get; set; }
            internal Nullable<DateTime> WorklistTime { get; set; }
        }

        /// <summary>
        /// Filled by getMyMattersMyFavoritesStatus. Each flag is true when the owner has at least
        /// one root folder of SUBTYPE 'S' or 'F' respectively.
        /// </summary>
        internal class MyMattersMyFavoritesStatus
        {
            internal bool HasMyMatters { get; set; }
            internal bool HasMyFavorites { get; set; }
        }

        /// <summary>
        /// One offline membership change from getFolderChanges. ID is the folder's PRJ_ID, and
        /// Added is false only when the item row is marked DELETED_OFFLINE 'Y'.
        /// </summary>
        internal class FolderChange
        {
            internal bool Added { get; set; }
            internal int ID { get; set; }
        }

        /// <summary>
        /// Shape of a DORVIZO_TYPEMAP row before the SID key column existed. upgradeTypeMaps reads
        /// the old rows into this class.
        /// </summary>
        internal class OldTypeMap
        {
            public string DESCRIPTION { get; set; }
            public string DETECT_TYPE { get; set; }
            public int DETECT_VALUE { get; set; }
            public string TYPEALIAS { get; set; }
        }

        /// <summary>
        /// Key pair used by the predicate builders at the end of the class. DOCNUM is a double to
        /// match the DOCNUM column type used elsewhere here, and VERSION is an int.
        /// </summary>
        internal class DocnumVersion
        {
            internal double DOCNUM { get; set; }
            internal int VERSION { get; set; }
        }

        /// <summary>
        /// Finds the document type whose T_ALIAS is named by any DORVIZO_TYPEMAP row with the given
        /// DETECT_VALUE. If several types qualify, FirstOrDefault takes whichever the query yields
        /// first; the query has no ordering. Returns null when nothing matches.
        /// </summary>
        [CanBeNull]
        internal static DORVIZO_DOCTYPES getDocTypeFromINSODetectValue([NotNull] string strDatabaseName_, int nDetectValue_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getDocTypeFromINSODetectValue called with database name '" + strDatabaseName_ + "'");
            }

            DORVIZO_DOCTYPES docType = DBManager.GetData(strDatabaseName_, db => from doctype in db.DORVIZO_DOCTYPES
                                                                                 where db.DORVIZO_TYPEMAP.Any(typemap => typemap.DETECT_VALUE == nDetectValue_ && typemap.TYPEALIAS == doctype.T_ALIAS)
                                                                                 select doctype).FirstOrDefault();

            return docType;
        }

        /// <summary>
        /// Returns every row of DORVIZO_APPS, with no filter or ordering. The list is empty when
        /// the table is empty.
        /// </summary>
        [NotNull]
        internal static IList<DORVIZO_APPS> getLaunchMethods([NotNull] string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getLaunchMethods called with database name '" + strDatabaseName_ + "'");
            }

            IList<DORVIZO_APPS> methods = DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_APPS>("SELECT * FROM DORVIZO_APPS")).ToList();

            return methods;
        }

        /// <summary>
        /// Lists the folders that hold the document as a live member: an item of ITEMTYPE 'D' with
        /// this ITEM_ID that is not deleted offline, and whose ITEM_DB is either null or equal to
        /// the database name as passed.
        /// </summary>
        [NotNull]
        internal static IList<DORVIZO_PROJECTS> getFoldersForDocument([NotNull] string strDatabaseName_, int docnum)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getFoldersForDocument called with database name '{0}' and docnum {1}", strDatabaseName_, docnum);
            }

            // EXISTS returns each folder once, even when several item rows link the same document
            // to it. {0} and {1} are bound as parameters by ExecuteQuery.
            IList<DORVIZO_PROJECTS> folders = DBManager.GetData(strDatabaseName_, db =>
                        db.ExecuteQuery<DORVIZO_PROJECTS>(
                            @"SELECT * FROM DORVIZO_PROJECTS AS P1 WHERE EXISTS (SELECT * FROM DORVIZO_PROJECT_ITEMS AS PI1 WHERE P1.PRJ_ID=PI1.PRJ_ID AND ITEMTYPE='D' AND ITEM_ID={0} AND (ITEM_DB IS NULL OR ITEM_DB={1}) AND DELETED_OFFLINE <> 'Y') ",
                            docnum, strDatabaseName_)).ToList();

            return folders;
        }

        /// <summary>
        /// The where clause is pasted into the SQL as it stands. Callers must pass valid SQL
        /// Compact syntax that refers to DORVIZO_DOCMASTER columns.
        /// </summary>
        [NotNull]
        internal static IList<DORVIZO_DOCMASTER> searchDocuments([NotNull] string strDatabaseName_, [NotNull] string whereClause, bool bLatestVersionOnly, int maxRowsForSearch)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("searchDocuments called with database name '{0}' and whereClause [{1}]", strDatabaseName_, whereClause);
            }

            // The latest-version branch fetches every matching row with no TOP limit, then trims
            // in memory. This is because TOP would count versions rather than documents.
            if (bLatestVersionOnly)
            {
                string cmd = "SELECT * FROM DORVIZO_DOCMASTER WHERE " + whereClause + " ORDER BY DOCNUM ASC, VERSION DESC ";

                IList<DORVIZO_DOCMASTER> docs = DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_DOCMASTER>(cmd)).ToList();

                IList<DORVIZO_DOCMASTER> returnDocs = new List<DORVIZO_DOCMASTER>();
                // The rows arrive ordered by DOCNUM ascending and VERSION descending, so the first
                // row for each DOCNUM is its highest version. For example, rows (5,3),(5,2),(7,1)
                // yield (5,3) and (7,1).
                double lastDocnum = 0.0;
                foreach (DORVIZO_DOCMASTER doc in docs)
                {
                    if (lastDocnum != doc.DOCNUM)
                    {
                        lastDocnum = doc.DOCNUM;
                        // we're interested in the first one with a given docnum
                        returnDocs.Add(doc);
                    }
                    // The limit is checked after each row, so the loop stops as soon as
                    // maxRowsForSearch distinct documents have been collected.
                    if (returnDocs.Count == maxRowsForSearch)
                    {
                        break;
                    }
                }
                return returnDocs;

            }
            else
            {
                // Without version trimming, TOP(maxRowsForSearch) can limit in SQL directly.
                // Several versions of one document each count as a row here.
                string cmd = "SELECT TOP(" + maxRowsForSearch.ToString() + ") * FROM DORVIZO_DOCMASTER WHERE " + whereClause + " ORDER BY DOCNUM ASC, VERSION DESC ";

                IList<DORVIZO_DOCMASTER> docs = DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_DOCMASTER>(cmd)).ToList();

                return docs;
            }
            
        }

        /// <summary>
        /// Runs a caller-built where clause against DORVIZO_PROJECTS, returning at most
        /// maxRowsForSearch folders ordered by parent id. The clause is concatenated into the
        /// command text, in the same way as in searchDocuments.
        /// </summary>
        [NotNull]
        internal static IList<DORVIZO_PROJECTS> searchFolders([NotNull] string strDatabaseName_, [NotNull] string whereClause, int maxRowsForSearch)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("searchFolders called with database name '{0}' and whereClause [{1}]", strDatabaseName_, whereClause);
            }

            string cmd = "SELECT TOP(" + maxRowsForSearch.ToString() + ") * FROM DORVIZO_PROJECTS WHERE " + whereClause + " ORDER BY PRJ_PID ASC ";

            IList<DORVIZO_PROJECTS> folders = DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_PROJECTS>(cmd)).ToList();

            return folders;
        }

        /// <summary>
        /// Searches page profiles (TYPE 'P') with the caller's where clause, then pairs each
        /// profile with every TYPE 1 folder that shares its DOCNUM.
        /// </summary>
        [NotNull]
        internal static IList<Page> searchPages([NotNull] string strDatabaseName_, [NotNull] string whereClause, int maxRowsForSearch)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("searchPages called with database name '{0}' and whereClause [{1}]", strDatabaseName_, whereClause);
            }

            // Take is applied after SelectMany, so maxRowsForSearch limits the number of
            // profile/folder pairs, not the number of profiles. A profile with two matching
            // folders uses up two slots.
            return DBManager.GetData(strDatabaseName_, db =>
                                        db.ExecuteQuery<DORVIZO_DOCMASTER>("SELECT * FROM DORVIZO_DOCMASTER WHERE TYPE = 'P' AND " + whereClause)
                                     .SelectMany(doc => from proj in db.DORVIZO_PROJECTS
                                                        where proj.DOCNUM == doc.DOCNUM && proj.TYPE == 1
                                                        select new Page { profile = doc, folder = proj })
                                     .Take(maxRowsForSearch));
        }

        /// <summary>
        /// Returns every version row for the docnum. The query has no ordering, so callers must not
        /// rely on version order.
        /// </summary>
        [NotNull]
        internal static IList<DORVIZO_DOCMASTER> getAllVersionsOfDocument([NotNull] string strDatabaseName_, int docnum)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getAllVersionsOfDocument called with database name '{0}' and docnum {1}", strDatabaseName_, docnum);
            }
            return DBManager.GetData(strDatabaseName_, db => db.DORVIZO_DOCMASTER.Where(x => x.DOCNUM == docnum)).ToList();
        }

        /// <summary>
        /// Reads the folder's DOC_SAVED_SEARCH value. Null comes back both when no folder has this
        /// PRJ_ID and when the column itself is null.
        /// </summary>
        [CanBeNull]
        static internal int? isSavedSearch([NotNull] string strDatabaseName_, int folderid_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("isSavedSearch called with database name '{0}' and folderid {1}", strDatabaseName_, folderid_);
            }

            return DBManager.GetDatum(strDatabaseName_, db => db.ExecuteQuery<int?>("SELECT DOC_SAVED_SEARCH FROM DORVIZO_PROJECTS WHERE PRJ_ID = {0}", folderid_).FirstOrDefault());
        }
        /// <summary>
        /// Builds a nested lookup of database name, then docnum, then version, mapping to the
        /// checkout row. Only documents flagged CHECKEDOUT exactly "Y" are queried.
        /// </summary>
        internal static IDictionary<string, IDictionary<double, IDictionary<int, DORVIZO_CHECKOUT>>> getCheckoutsForDocuments(IDictionary<string, IList<DORVIZO_DOCMASTER>> Documents)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getCheckoutsForDocuments begin");
            }

            IDictionary<string, IDictionary<double, IDictionary<int, DORVIZO_CHECKOUT>>> checkouts = new Dictionary<string, IDictionary<double, IDictionary<int, DORVIZO_CHECKOUT>>>();

            foreach (string dbname in Documents.Keys)
            {
                // Distinct docnums keep the IN list short when several versions of a document are
                // checked out. A database with none is skipped without a query.
                List<double> docnums = Documents[dbname].Where(x => x.CHECKEDOUT == "Y").Select(d => d.DOCNUM).Distinct().ToList();
                if (docnums.Any())
                {
                    foreach (DORVIZO_CHECKOUT checkout in DBManager.BuildStatementsWithNumericInClauses("SELECT * FROM DORVIZO_CHECKOUT WHERE DOCNUM IN ", docnums).SelectMany(statement => DBManager.GetData<DORVIZO_CHECKOUT>(dbname, db => db.ExecuteQuery<DORVIZO_CHECKOUT>(statement))))
                    {
                        // Inner dictionaries are created only when a checkout row arrives, so a
                        // database or docnum with no checkouts has no key at all. Callers must
                        // test with ContainsKey rather than expect empty entries.
                        if (!checkouts.ContainsKey(dbname)) { checkouts[dbname] = new Dictionary<double, IDictionary<int, DORVIZO_CHECKOUT>>(); }
                        if (!checkouts[dbname].ContainsKey(checkout.DOCNUM)) { checkouts[dbname][checkout.DOCNUM] = new Dictionary<int, DORVIZO_CHECKOUT>(); }
                        // A later row with the same docnum and version overwrites the earlier one
                        // in the lookup.
                        checkouts[dbname][checkout.DOCNUM][checkout.VERSION] = checkout;
                    }
                }
            }

            if (ms_bIsDebugEnabled)
            {
                log.Debug("getCheckoutsForDocuments end");
            }
            return checkouts;
        }

        /// <summary>
        /// Same nested shape as getCheckoutsForDocuments, but for DORVIZO_QUICK_RETRIEVE. It
        /// queries every document's docnum regardless of checkout state, and entries from all users
        /// are included, because the SQL has no USERID filter.
        /// </summary>
        internal static IDictionary<string, IDictionary<double, IDictionary<int, DORVIZO_QUICK_RETRIEVE>>> getWorklistEntriesForDocuments(IDictionary<string, IList<DORVIZO_DOCMASTER>> Documents)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getWorklistEntriesForDocuments begin");
            }

            IDictionary<string, IDictionary<double, IDictionary<int, DORVIZO_QUICK_RETRIEVE>>> worklistEntries = new Dictionary<string, IDictionary<double, IDictionary<int, DORVIZO_QUICK_RETRIEVE>>>();

            foreach (string dbname in Documents.Keys)
            {
                // Rows for the same docnum and version overwrite one another, so with entries from
                // several users only the last one returned remains.
                foreach (DORVIZO_QUICK_RETRIEVE worklist in DBManager.BuildStatementsWithNumericInClauses("SELECT * FROM DORVIZO_QUICK_RETRIEVE WHERE DOCNUM IN ", Documents[dbname].Select(d => d.DOCNUM).Distinct()).SelectMany(statement => DBManager.GetData<DORVIZO_QUICK_RETRIEVE>(dbname, db => db.ExecuteQuery<DORVIZO_QUICK_RETRIEVE>(statement))))
                {
                    if (!worklistEntries.ContainsKey(dbname)) { worklistEntries[dbname] = new Dictionary<double, IDictionary<int, DORVIZO_QUICK_RETRIEVE>>(); }
                    if (!worklistEntries[dbname].ContainsKey(worklist.DOCNUM)) { worklistEntries[dbname][worklist.DOCNUM] = new Dictionary<int, DORVIZO_QUICK_RETRIEVE>(); }
                    worklistEntries[dbname][worklist.DOCNUM][worklist.VERSION] = worklist;
                }
            }

            if (ms_bIsDebugEnabled)
            {
                log.Debug("getWorklistEntriesForDocuments end");
            }
            return worklistEntries;
        }

        /// <summary>
        /// Expands a saved search into per-database document lists. It reads the stored conditions,
        /// turns them into a SQL clause through the search item list, then runs searchDocuments
        /// once for each database that the search names.
        /// </summary>
        internal static IDictionary<string, IList<DORVIZO_DOCMASTER>> getDocumentsInSavedSearch(string strDatabaseName_, int docsearchid, bool bLatestVersionOnly_, int maxRowsForSearch, int maxRowsNonSearch, string strUser_, string strEmailTypes_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getDocumentsInSavedSearch called with database name '{0}' and docsearchid {1} and user {2}", strDatabaseName_, docsearchid, strUser_);
            }

            Dictionary<string, IList<DORVIZO_DOCMASTER>> results = new Dictionary<string, IList<DORVIZO_DOCMASTER>>();
            // A docsearchid of 0 skips all work and returns an empty dictionary.
            if (docsearchid != 0) // then it's a saved search, do some work if it's a saved search
            {
                // Get conditions out of the database
                string clause = "";
                IEnumerable<DORVIZO_SEARH_PROFILE_DATA> conditions = null;

                // IMPORTANT!!  I need to order by ITEM_ORDER!  Otherwise I'll get the items out of order and things will not work
                conditions = DBManager.GetData(strDatabaseName_, db =>
                                                                              db.DORVIZO_SEARH_PROFILE_DATA.Where(s => s.SID == docsearchid).OrderBy(s => s.ITEM_ORDER));

                // If there are multiple databases in the search, they would have been put in item 600 of the search.
                // So get the list here, and do a search for each database
                IList<string> databasesInSearch = new List<string>();

                // With no stored conditions, the clause stays empty, and the loop below then adds
                // nothing to the results.
                if (conditions.Any())
                {
                    INRSearchItemList2 conditionList = new NRSearchItemListClass();
                    // Put items into the search conditions in reverse proper order (because push actually puts things into the front of the list!)
                    foreach (var condition in conditions)
                    {
                        // Item 600 holds a comma-separated list of database names instead of a
                        // search condition, so it is parsed here and not pushed. For example,
                        // "DB1,DB2,DB3" adds DB1 and DB2 inside the loop and DB3 as the trailing
                        // piece.
                        if (condition.ITEMNUM == 600)
                        {
                            // Like I said, multiple databases in the search.  So don't put this into the search criteria,
                            // rather put it into this list and put in the search
                            string data = condition.DATA;
                            int pos = 0;
                            int commaPos;
                            // pos marks the start of the current name and commaPos marks its end.
                            // The loop stops when no further comma is found or pos runs past the
                            // end of the string.
                            for (commaPos = data.IndexOf(","); commaPos != -1 && pos < data.Length; pos = commaPos + 1, commaPos = data.IndexOf(",", pos))
                            {
                                string d = data.Substring(pos, commaPos - pos);
                                databasesInSearch.Add(d);
                            }
                            // The text after the last comma is always added, so a list with a
                            // trailing comma adds an empty name, and an empty DATA adds one empty
                            // name.
                            string last = data.Substring(pos, data.Length - pos);
                            databasesInSearch.Add(last);
                        }
                        else
                        {
                            var item = new NRSearchItemClass();
                            item.ID = (NRSearchItemType)condition.ITEMNUM;
                            item.data = condition.DATA;
                            conditionList.Push(item);
                        }
                    }

                    // ParseEntries produces column names prefixed with DOCMASTER. These are
                    // renamed to match the local table name DORVIZO_DOCMASTER.
                    clause = conditionList.ParseEntries(strUser_, 1, strEmailTypes_, 0, true, false, NRProfileSearchExType.eComponent).Clause.Replace("DOCMASTER.", "DORVIZO_DOCMASTER.");
                }
                // Assume that the current database is in the search, if none were found explicitly
                if (databasesInSearch.Count == 0)
                {
                    // results.Add throws ArgumentException if the same database name appears twice
                    // in the item 600 list.
                    databasesInSearch.Add(strDatabaseName_);
                }
                foreach (string dbname in databasesInSearch)
                {
                    // An empty clause means no usable conditions, so no database is searched and
                    // its name gets no key in results.
                    if (clause.Length > 0)
                    {
                        IList<DORVIZO_DOCMASTER> docs = searchDocuments(dbname, clause, bLatestVersionOnly_, maxRowsForSearch);
                        results.Add(dbname, docs);
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// Lists the documents that are natively in the folder, using the latest-version query when
        /// requested. maxRowsNonSearch is applied with Take to the returned rows. The database name
        /// fills {1} so that items tagged with this database count as local.
        /// </summary>
        internal static IList<DORVIZO_DOCMASTER> getDocsInFolder([NotNull] string strDatabaseName_, int folderid_, int maxRowsNonSearch, bool bLatestVersionOnly_)
        {
            return DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_DOCMASTER>(bLatestVersionOnly_ ? docsInFolderLatestVersion : docsInFolder, folderid_, strDatabaseName_).Take(maxRowsNonSearch)).ToList();
        }
        /// <summary>
        /// Checkout rows for the folder's documents. Only the all-versions query has ORDER BY
        /// DOCNUM, VERSION appended, which is the order DoubleLeftOuterJoin walks.
        /// </summary>
        internal static IList<DORVIZO_CHECKOUT> getCheckoutsForFolder([NotNull] string strDatabaseName_, int folderid_, bool bLatestVersionOnly_)
        {
            return DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_CHECKOUT>(bLatestVersionOnly_ ? checkoutsForFolderLatestVersion : (checkoutsForFolder + orderby), folderid_, strDatabaseName_)).ToList();
        }
        /// <summary>
        /// Worklist rows for the folder's documents, built the same way as getCheckoutsForFolder,
        /// including the ORDER BY that is added only to the all-versions query.
        /// </summary>
        internal static IList<DORVIZO_QUICK_RETRIEVE> getWorklistForFolder([NotNull] string strDatabaseName_, int folderid_, bool bLatestVersionOnly_)
        {
            return DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_QUICK_RETRIEVE>(bLatestVersionOnly_ ? worklistForFolderLatestVersion : (worklistForFolder + orderby), folderid_, strDatabaseName_)).ToList();
        }
        /// <summary>
        /// Returns the folder's item rows that point into another database. The bLatestVersionOnly_
        /// flag does not change the query.
        /// </summary>
        internal static IList<DORVIZO_PROJECT_ITEMS> getshortcutsInFolder([NotNull] string strDatabaseName_, int folderid_, bool bLatestVersionOnly_)
        {
            return DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_PROJECT_ITEMS>(shortcutsInFolder, folderid_, strDatabaseName_)).ToList();
        }
        /// <summary>
        /// Returns one profile for the docnum. Without the latest-version filter the query has no
        /// ORDER BY, so which version comes first depends on the database.
        /// </summary>
        internal static DORVIZO_DOCMASTER getDocShortcutFromFolder([NotNull] string strDatabaseName_, int docnum_, bool bLatestVersionOnly_)
        {
            return DBManager.GetDatum(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_DOCMASTER>(bLatestVersionOnly_ ? docShortcutsForFolderLatestVersion : docShortcutsForFolder, docnum_).FirstOrDefault());
        }
        /// <summary>
        /// Returns the checkout row of one profile for the docnum, chosen by the same rules as
        /// getDocShortcutFromFolder.
        /// </summary>
        internal static DORVIZO_CHECKOUT getCheckoutShortcutForFolder([NotNull] string strDatabaseName_, int docnum_, bool bLatestVersionOnly_)
        {
            return DBManager.GetDatum(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_CHECKOUT>(bLatestVersionOnly_ ? checkoutShortcutsForFolderLatestVersion : checkoutShortcutsForFolder, docnum_).FirstOrDefault());
        }
        /// <summary>
        /// Returns the worklist row of one profile for the docnum, chosen by the same rules as
        /// getDocShortcutFromFolder.
        /// </summary>
        internal static DORVIZO_QUICK_RETRIEVE getWorklistShortcutForFolder([NotNull] string strDatabaseName_, int docnum_, bool bLatestVersionOnly_)
        {
            return DBManager.GetDatum(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_QUICK_RETRIEVE>(bLatestVersionOnly_ ? worklistShortcutsForFolderLatestVersion : worklistShortcutsForFolder, docnum_).FirstOrDefault());
        }
        /// <summary>
        /// Merge-joins documents with checkouts and worklists in one forward pass. All three lists
        /// must be sorted ascending by DOCNUM, then VERSION; otherwise matches are missed, because
        /// the pointers never move back. Because it uses yield, the work runs only when the result
        /// is enumerated.
        /// </summary>
        internal static IEnumerable<MobileModeDoc> DoubleLeftOuterJoin(string strDBName_, IList<DORVIZO_DOCMASTER> docs_, IList<DORVIZO_CHECKOUT> checkouts_, IList<DORVIZO_QUICK_RETRIEVE> worklists_)
        {
            int iDocs = 0, iCheckouts = 0, iWorklists = 0;

            // Trace for docs (1,1),(2,1),(2,2), checkouts (1,1),(2,2) and worklists (0,1),(2,1).
            // Doc (1,1) gets a checkout and no worklist. Doc (2,1) gets no checkout and a
            // worklist. Doc (2,2) gets a checkout and no worklist.
            while (iDocs < docs_.Count)
            {
                DORVIZO_CHECKOUT checkout = null;

                //
                // Step 1: We want to find a matching checkout, if there is one.
                // Move forward to the point where the docnum and version are greater
                //
                while (iCheckouts < checkouts_.Count
                    && (checkouts_[iCheckouts].DOCNUM < docs_[iDocs].DOCNUM
                        || (checkouts_[iCheckouts].DOCNUM == docs_[iDocs].DOCNUM && checkouts_[iCheckouts].VERSION < docs_[iDocs].VERSION)))
                {
                    // 
                    // Too low. Entry in checkout table for which no corresponding doc is checkout is possible,
                    // so it is possible that doc (and only doc) exists that has no corresponding checkout entry
                    //
                    ++iCheckouts;
                }
                //
                // Step 2: If we're at the right docnum and version, remember the checkout
                //
                if (iCheckouts < checkouts_.Count
                    && checkouts_[iCheckouts].DOCNUM == docs_[iDocs].DOCNUM
                    && checkouts_[iCheckouts].VERSION == docs_[iDocs].VERSION)
                {
                    // The checkout pointer is not advanced after a match, so a later document with
                    // the same key would receive the same checkout again.
                    checkout = checkouts_[iCheckouts];
                }

                DateTime? worklist = null;
                //
                // Step 3: We want to find a matching worklist, if there is one.
                // Move forward to the point where the docnum and version are greater
                //
                while (iWorklists < worklists_.Count
                    && (worklists_[iWorklists].DOCNUM < docs_[iDocs].DOCNUM
                        || (worklists_[iWorklists].DOCNUM == docs_[iDocs].DOCNUM && worklists_[iWorklists].VERSION < docs_[iDocs].VERSION)))
                {
                    // 
                    // Too low. A worklist entry may exist without a corresponding doc,
                    // and a doc may exist without a corresponding worklist entry
                    //
                    ++iWorklists;
                }
                //
                // Step 4: If we're at the right docnum and version, remember the worklist
                //
                if (iWorklists < worklists_.Count
                    && worklists_[iWorklists].DOCNUM == docs_[iDocs].DOCNUM
                    && worklists_[iWorklists].VERSION == docs_[iDocs].VERSION)
                {
                    worklist = worklists_[iWorklists].ENTRYTIME;
                }

                // Every document is yielded exactly once, in input order, whether or not it
                // matched, which is what makes this a left outer join.
                yield return new MobileModeDoc() { DBName = strDBName_, Doc = docs_[iDocs], CheckoutInfo = checkout, WorklistTime = worklist };

                ++iDocs;
            }
        }

        /// <summary>
        /// Collects a folder's documents keyed by database. The folder's own database always gets a
        /// key, even for an empty list. Documents reached through shortcuts are then fetched from
        /// each of their own databases and appended.
        /// </summary>
        internal static IDictionary<string, IList<DORVIZO_DOCMASTER>> getDocumentsInFolder([NotNull] string strDatabaseName_, int folderid_, bool bLatestVersionOnly_, int maxRowsForSearch, int maxRowsNonSearch, [NotNull] string strUser_, [NotNull] string strEmailTypes_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getDocumentsInFolder called with database name '{0}' and folderid {1} and user {2}", strDatabaseName_, folderid_, strUser_);
            }

            IDictionary<string, IList<DORVIZO_DOCMASTER>> results = new Dictionary<string, IList<DORVIZO_DOCMASTER>>();

            // look for the docs natively in the folder
            results[strDatabaseName_] = getDocsInFolder(strDatabaseName_, folderid_, maxRowsNonSearch, bLatestVersionOnly_);

            // now look for any shortcuts in the folder. group by database
            // and perform a native search in each database
            Dictionary<string, List<DORVIZO_PROJECT_ITEMS>> shortcuts = getshortcutsInFolder(strDatabaseName_, folderid_, bLatestVersionOnly_).GroupBy(x => x.ITEM_DB.ToUpper()).ToDictionary(x => x.Key, x => x.ToList());

            // ITEM_DB is never null at this point, because shortcutsInFolder requires ITEM_DB IS
            // NOT NULL, so the upper-casing in the grouping cannot meet a null. Keys are
            // upper-case database names.
            foreach (var dbname in shortcuts.Keys)
            {
                // Each shortcut database is queried with its own distinct ITEM_IDs, appended as
                // numeric IN lists to a statement that ends in "IN ". Shortcut results are not
                // limited by maxRowsNonSearch.
                IList<DORVIZO_DOCMASTER> shortcutsInDB = DBManager.BuildStatementsWithNumericInClauses(bLatestVersionOnly_ ? docShortcutsForFolderLatestVersionWithIn : docShortcutsForFolderWithIn, shortcuts[dbname].Select(x => x.ITEM_ID).Distinct())
                    .SelectMany(statement => DBManager.GetData(dbname, db => db.ExecuteQuery<DORVIZO_DOCMASTER>(statement))).ToList();
                if (shortcutsInDB.Any())
                {
                    if (!results.ContainsKey(dbname)) { results[dbname] = new List<DORVIZO_DOCMASTER>(); }
                    // Concat builds a new list, so a list already stored under this key is
                    // replaced rather than changed in place.
                    results[dbname] = results[dbname].Concat(shortcutsInDB).ToList();
                }
            }
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getDocumentsInFolder returning");
            }
            return results;
        }
        /// <summary>
        /// Looks up a document type by exact T_ALIAS. SingleOrDefault returns null when none
        /// matches and throws InvalidOperationException if two rows share the alias.
        /// </summary>
        [CanBeNull]
        static internal DORVIZO_DOCTYPES getDocType([NotNull] string strDatabaseName_, [NotNull] string t_alias)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getDocType called with database name '" + strDatabaseName_ + "' and alias " + t_alias);
            }

            DORVIZO_DOCTYPES docType = DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_DOCTYPES>(@"SELECT * FROM DORVIZO_DOCTYPES WHERE T_ALIAS={0}", t_alias)).SingleOrDefault();

            return docType;
        }

        /// <summary>
        /// Returns every row of DORVIZO_DOCTYPES, unordered.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_DOCTYPES> getDocTypes([NotNull] string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getDocTypes called with database name '" + strDatabaseName_ + "'");
            }

            IList<DORVIZO_DOCTYPES> docTypes = DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_DOCTYPES>("SELECT * FROM DORVIZO_DOCTYPES")).ToList();

            return docTypes;
        }

        /// <summary>
        /// True when a live item row links the document to the folder; rows deleted offline in
        /// either letter case are ignored. More than one live row for the pair makes
        /// SingleOrDefault throw.
        /// </summary>
        internal static bool documentBelongsToProject([NotNull] string strDatabaseName_, double docnum, int folderid)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("documentBelongsToProject called with database name '{0}' and docnum {1} and folderid {2}", strDatabaseName_, docnum, folderid);
            }

            DORVIZO_PROJECT_ITEMS itemInProject = DBManager.GetData(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_PROJECT_ITEMS>("SELECT * FROM DORVIZO_PROJECT_ITEMS WHERE PRJ_ID={0} AND ITEM_ID={1} AND DELETED_OFFLINE <> 'Y' AND DELETED_OFFLINE <> 'y'", folderid, docnum))
                                        .SingleOrDefault(); ;

            return itemInProject != null;
        }

        /// <summary>
        /// Inserts a document-type item row into the folder. An empty strModifiedOffline becomes
        /// "N". The method does not check for an existing row for the same pair.
        /// </summary>
        internal static bool addDocumentToProject(string strDatabaseName_, double docnum, int folderid, string strModifiedOffline)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("addDocumentToProject called with database name '{0}' and docnum {1} and folderid {2}", strDatabaseName_, docnum, folderid);
            }

            if (strModifiedOffline.Length < 1) { strModifiedOffline = "N"; }

            // SubmitChanges runs inside the transaction, so the insert reaches the database before
            // RunTrans returns and before any later DBManager command.
            return DBManager.RunTrans(strDatabaseName_, db =>
            {
                // SubmitChanges!!!  If not submitted, the insert may be performed after another
                // command executed in another thread through DBManager.  No good --
                // I've seen the database locked!
                DORVIZO_PROJECT_ITEMS itemInProject = new DORVIZO_PROJECT_ITEMS();
                itemInProject.PRJ_ID = folderid;
                itemInProject.ITEM_ID = docnum;
                itemInProject.ITEMTYPE = "D";
                itemInProject.MODIFIED_OFFLINE = strModifiedOffline;
                itemInProject.IGNORE_DURING_SYNC = "N"; // since can't use TempSelect Exec here, after insert just ignore it
                itemInProject.DELETED_OFFLINE = "N"; // just to be safe -- shouldn't matter since it should be N by default or it should be there if it's Y
                db.DORVIZO_PROJECT_ITEMS.InsertOnSubmit(itemInProject);
                db.SubmitChanges();

                return true;
            });
        }

        /// <summary>
        /// Marks the item row DELETED_OFFLINE 'Y' instead of deleting it. The queries here that
        /// exclude 'Y' then stop listing it, and getFolderChanges reports it as removed.
        /// </summary>
        internal static bool removeDocumentFromProject([NotNull] string strDatabaseName_, double docnum, int folderid)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("removeDocumentFromProject called with database name '{0}' and docnum {1} and folderid {2}", strDatabaseName_, docnum, folderid);
            }

            // The lambda returns false when no row matches. Either that or a failure reported by
            // RunTrans makes the method return false.
            if (!DBManager.RunTrans(strDatabaseName_, db =>
            {
                DORVIZO_PROJECT_ITEMS itemInProject = db.DORVIZO_PROJECT_ITEMS.Where(x => x.PRJ_ID == folderid && x.ITEM_ID == docnum).SingleOrDefault();

                if (itemInProject == null) return false;

                itemInProject.DELETED_OFFLINE = "Y";
                db.SubmitChanges();

                return true;
            }))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Puts a document version on the user's worklist. Any existing entry for that user, docnum
        /// and version is deleted first, so a re-add refreshes ENTRYTIME and moves the entry to the
        /// top of getWorklist's newest-first order.
        /// </summary>
        internal static bool addToWorklist([NotNull] string strDatabaseName_, [NotNull] string userid, double docnum, int version, [NotNull] string strModifiedOffline)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("addToWorklist called with database name '{0}' and userid '{1}' and docnum {2} and version {3}", strDatabaseName_, userid, docnum, version);
            }

            if (strModifiedOffline.Length < 1) { strModifiedOffline = "N"; }

            // The user id is upper-cased here and in the insert below. Other lookups in this class
            // compare against upper-cased ids too, so mixed-case input still matches.
            string deleteCommand = @"DELETE FROM DORVIZO_QUICK_RETRIEVE WHERE USERID = {0} AND DOCNUM = {1} AND VERSION = {2}";

            return DBManager.RunTrans(strDatabaseName_, db =>
            {
                // The delete is submitted before the insert is queued, so the new row never
                // collides with the old one on the same key.
                db.ExecuteCommand(deleteCommand, userid.ToUpper(), docnum, version);
                db.SubmitChanges();
                DORVIZO_QUICK_RETRIEVE worklist = new DORVIZO_QUICK_RETRIEVE();
                worklist.USERID = userid.ToUpper();
                worklist.DOCNUM = docnum;
                worklist.VERSION = version;
                worklist.ENTRYTIME = DateTime.Now;
                worklist.MODIFIED_OFFLINE = strModifiedOffline;
                db.DORVIZO_QUICK_RETRIEVE.InsertOnSubmit(worklist);
                db.SubmitChanges();

                return true;
            });
        }

        /// <summary>
        /// Removes the worklist row for the user, docnum and version. Returns false when no such
        /// row exists or when RunTrans reports failure.
        /// </summary>
        internal static bool removeFromWorklist([NotNull] string strDatabaseName_, [NotNull] string userid, double docnum, int version)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("removeFromWorklist called with database name '{0}' and userid '{1}' and docnum {2} and version {3}", strDatabaseName_, userid, docnum, version);
            }

            if (!DBManager.RunTrans(strDatabaseName_, db =>
                {
                    DORVIZO_QUICK_RETRIEVE worklist = db.DORVIZO_QUICK_RETRIEVE.Where(x => x.DOCNUM == docnum && x.VERSION == version && x.USERID == userid.ToUpper()).SingleOrDefault();

                    if (worklist == null) return false;

                    db.DORVIZO_QUICK_RETRIEVE.DeleteOnSubmit(worklist);
                    db.SubmitChanges();

                    return true;
                }))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The user's worklist, newest entry first, with the user id upper-cased before comparing.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_QUICK_RETRIEVE> getWorklist([NotNull] string strDatabaseName_, [NotNull] string user)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getWorklist called with database name '" + strDatabaseName_ + "' and userid '" + user + "'");
            }

            IList<DORVIZO_QUICK_RETRIEVE> worklist = DBManager.GetData(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_QUICK_RETRIEVE>("SELECT * FROM DORVIZO_QUICK_RETRIEVE WHERE USERID={0} ORDER BY ENTRYTIME DESC", user.ToUpper())).ToList();

            return worklist;
        }

        /// <summary>
        /// Joins each of the user's worklist rows to its profile, and left-joins the checkout
        /// through DefaultIfEmpty, so CheckoutInfo is null when the document is not checked out.
        /// Newest entries come first. The user value is compared as passed.
        /// </summary>
        [NotNull]
        static internal IList<MobileModeDoc> getFullWorklistInfo([NotNull] string strDatabaseName_, [NotNull] string user)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getFullWorklistInfo called with database name '" + strDatabaseName_ + "' and userid '" + user + "'");
            }

            return DBManager.GetData(strDatabaseName_,
                                        db => from d in db.DORVIZO_DOCMASTER
                                              from qr in db.DORVIZO_QUICK_RETRIEVE
                                              from c in db.DORVIZO_CHECKOUT.Where(c => c.DOCNUM == d.DOCNUM && c.VERSION == d.VERSION).DefaultIfEmpty()
                                              where qr.DOCNUM == d.DOCNUM && qr.VERSION == d.VERSION && qr.USERID == user
                                              orderby qr.ENTRYTIME descending
                                              select new MobileModeDoc { DBName = strDatabaseName_, Doc = d, CheckoutInfo = c, WorklistTime = qr.ENTRYTIME }
                                        );
        }

        /// <summary>
        /// Profiles flagged CHECKEDOUT 'Y' whose INUSEBY equals the upper-cased user.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_DOCMASTER> getCheckedOutDocuments([NotNull] string strDatabaseName_, [NotNull] string user)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getCheckedOutDocuments called with database name '" + strDatabaseName_ + "' and userid '" + user + "'");
            }

            IList<DORVIZO_DOCMASTER> docs = DBManager.GetData(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_DOCMASTER>("SELECT * FROM DORVIZO_DOCMASTER WHERE CHECKEDOUT='Y' AND INUSEBY={0}", user.ToUpper())).ToList();

            return docs;
        }

        /// <summary>
        /// Returns the owner's root folder of SUBTYPE 'S' (PRJ_PID 0). Returns null when none
        /// exists, and SingleOrDefault throws if the owner has more than one.
        /// </summary>
        [CanBeNull]
        static internal DORVIZO_PROJECTS getSubscriptionFolder([NotNull] string strDatabaseName_, [NotNull] string owner)
        {
            // need to limit results since PRJ_PID is a nchar column and the = comparison fails
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getSubscriptionFolder called with database name '" + strDatabaseName_ + "' and userid '" + owner + "'");
            }

            DORVIZO_PROJECTS folder = DBManager.GetData(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_PROJECTS>("SELECT * FROM DORVIZO_PROJECTS WHERE SUBTYPE='S' AND PRJ_PID=0 AND PRJ_OWNER={0}", owner.ToUpper())).SingleOrDefault();

            return folder;
        }

        /// <summary>
        /// Same lookup as getSubscriptionFolder for SUBTYPE 'F'. The query runs inside GetDatum,
        /// and the folder id is logged when debug is on.
        /// </summary>
        [CanBeNull]
        static internal DORVIZO_PROJECTS getFavoritesFolder([NotNull] string strDatabaseName_, [NotNull] string owner)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getFavoritesFolder called with database name '" + strDatabaseName_ + "' and userid '" + owner + "'");
            }

            // need to limit results since PRJ_PID is a nchar column and the = comparison fails
            DORVIZO_PROJECTS folder = DBManager.GetDatum(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_PROJECTS>("SELECT * FROM DORVIZO_PROJECTS WHERE SUBTYPE='F' AND PRJ_PID=0 AND PRJ_OWNER={0}", owner.ToUpper()).SingleOrDefault());

            if (ms_bIsDebugEnabled)
            {
                log.Debug("Favorites folder is " + (folder == null ? "null" : folder.PRJ_ID.ToString()));
            }

            return folder;
        }

        /// <summary>
        /// Fetches only PRJ_ID and SUBTYPE for the owner's root 'S' and 'F' folders, grouped by
        /// SUBTYPE. A group exists only if it has rows, so a missing group means false. A new
        /// status object is always returned.
        /// </summary>
        [CanBeNull]
        static internal MyMattersMyFavoritesStatus getMyMattersMyFavoritesStatus([NotNull] string strDatabaseName_, [NotNull] string owner)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getMyMattersMyFavoritesStatus called with database name '" + strDatabaseName_ + "' and userid '" + owner + "'");
            }

            var results = DBManager.GetData(strDatabaseName_,
                            db => from p in db.ExecuteQuery<DORVIZO_PROJECTS>("SELECT PRJ_ID, SUBTYPE FROM DORVIZO_PROJECTS WHERE SUBTYPE IN ('S', 'F') AND PRJ_PID=0 AND PRJ_OWNER={0}", owner.ToUpper())
                                  group p by p.SUBTYPE);

            MyMattersMyFavoritesStatus mmmf = new MyMattersMyFavoritesStatus { HasMyMatters = false, HasMyFavorites = false };

            // SingleOrDefault is safe here because grouping yields at most one group per key.
            var mySearchFolders = results.SingleOrDefault(grp => grp.Key == "S");
            mmmf.HasMyMatters = mySearchFolders == null ? false : mySearchFolders.Any();

            var myFavoritesFolders = results.SingleOrDefault(grp => grp.Key == "F");
            mmmf.HasMyFavorites = myFavoritesFolders == null ? false : myFavoritesFolders.Any();

            return mmmf;
        }

        /// <summary>
        /// Returns the folder with this PRJ_ID, or null if none exists.
        /// </summary>
        [CanBeNull]
        static internal DORVIZO_PROJECTS getFolder([NotNull] string strDatabaseName_, int folderid)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getFolder called with database name '{0}' and folderid {1}", strDatabaseName_, folderid);
            }

            DORVIZO_PROJECTS folder = DBManager.GetData(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_PROJECTS>("SELECT * FROM DORVIZO_PROJECTS WHERE PRJ_ID={0}", folderid)).SingleOrDefault();

            return folder;
        }

        /// <summary>
        /// Returns the direct children of the folder, matched on PRJ_PID. Passing 0 lists the root
        /// folders.
        /// </summary>
        [CanBeNull]
        static internal IList<DORVIZO_PROJECTS> getSubFolders([NotNull] string strDatabaseName_, int parentFolderId)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getSubFolders called with database name '{0}' and parentFolderId {1}", strDatabaseName_, parentFolderId);
            }

            IList<DORVIZO_PROJECTS> folders = DBManager.GetData(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_PROJECTS>("SELECT * FROM DORVIZO_PROJECTS WHERE PRJ_PID={0}", parentFolderId)).ToList();

            return folders;
        }


        /// <summary>
        /// Returns every profile flagged MODIFIED_OFFLINE 'Y', across all documents and versions.
        /// </summary>
        [CanBeNull]
        static internal IList<DORVIZO_DOCMASTER> getModifiedDocuments([NotNull] string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getModifiedDocuments called with database name '{0}'", strDatabaseName_);
            }

            var docs = DBManager.GetData(strDatabaseName_,
                                            db => db.ExecuteQuery<DORVIZO_DOCMASTER>("SELECT * FROM DORVIZO_DOCMASTER WHERE MODIFIED_OFFLINE='Y'")).ToList();

            return docs;
        }

        /// <summary>
        /// A cheap existence check for the same flag as getModifiedDocuments, using Any, so no rows
        /// are materialized.
        /// </summary>
        static internal bool areAnyDocumentsModified([NotNull] string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("areAnyDocumentsModified called with database name '{0}'", strDatabaseName_);
            }

            bool anyModified = DBManager.GetDatum(strDatabaseName_,
                                        db => db.DORVIZO_DOCMASTER.Where(d => d.MODIFIED_OFFLINE == "Y").Any());

            return anyModified;
        }

        /// <summary>
        /// Returns the profile for an exact docnum and version. FirstOrDefault returns null when
        /// none exists.
        /// </summary>
        [CanBeNull]
        static internal DORVIZO_DOCMASTER getProfile([NotNull] string strDatabaseName_, int nDocnum_, int nVersion_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getProfile called with database name '{0}' with docnum {1} and version {2}", strDatabaseName_, nDocnum_, nVersion_);
            }

            DORVIZO_DOCMASTER profile = DBManager.GetDatum(strDatabaseName_,
                                        db => db.ExecuteQuery<DORVIZO_DOCMASTER>("SELECT * FROM DORVIZO_DOCMASTER WHERE DOCNUM = {0} AND VERSION = {1}", nDocnum_, nVersion_).FirstOrDefault());

            return profile;
        }

        /// <summary>
        /// Returns the checkout row for the exact version, or null. More than one row for the pair
        /// makes SingleOrDefault throw.
        /// </summary>
        [CanBeNull]
        static internal DORVIZO_CHECKOUT getCheckoutInfo([NotNull] string strDatabaseName_, int nDocnum_, int nVersion_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getCheckoutInfo called with database name '{0}' with docnum {1} and version {2}", strDatabaseName_, nDocnum_, nVersion_);
            }

            DORVIZO_CHECKOUT checkoutInfo = DBManager.GetData(strDatabaseName_,
                                        db => db.DORVIZO_CHECKOUT.Where(x => x.DOCNUM == nDocnum_ && x.VERSION == nVersion_)).SingleOrDefault();

            return checkoutInfo;
        }

        /// <summary>
        /// Returns the ENTRYTIME of the worklist entry for this version. There is no user filter,
        /// so entries from two users for the same version make SingleOrDefault throw.
        /// </summary>
        [CanBeNull]
        static internal DateTime? getWorklistTime([NotNull] string strDatabaseName_, int nDocnum_, int nVersion_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getWorklistTime called with database name '{0}' with docnum {1} and version {2}", strDatabaseName_, nDocnum_, nVersion_);
            }

            DateTime? worklistTime = DBManager.GetData(strDatabaseName_,
                                        db => db.DORVIZO_QUICK_RETRIEVE.Where(x => x.DOCNUM == nDocnum_ && x.VERSION == nVersion_).Select(x => x.ENTRYTIME)).SingleOrDefault();

            return worklistTime;
        }

        /// <summary>
        /// Copies the stored document content to strPath_ through FileTransfer, passing the
        /// caller's lock id and the encryption object along.
        /// </summary>
        static internal bool copyDocumentToPath([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] string strPath_, EncryptionClass encryption)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("copyDocumentToPath called with database name '{0}' with docnum {1} and version {2} and path [{3}]", strDatabaseName_, docnum_, version_, strPath_);
            }
            return FileTransfer.copyToPath(strDatabaseName_, docnum_, version_, strOurLock_, strPath_, log, encryption);
        }

        /// <summary>
        /// Locks the profile under strOurLock_, then asks FileTransfer to delete the profile and
        /// its content. If the lock cannot be taken, nothing is deleted.
        /// </summary>
        static internal bool delete([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, double docnum_, int version_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("delete called with database name '{0}' with docnum {1} and version {2}", strDatabaseName_, docnum_, version_);
            }
            // Lock the profile
            if (!FileTransfer.lockProfile(strDatabaseName_, docnum_, version_, strOurLock_))
            {
                return false;
            }

            // On a failed delete the lock is released so the profile is not left locked. A failed
            // unlock is only logged, and the method still returns false.
            if (!FileTransfer.deleteExistingProfileAndDocument(strDatabaseName_, docnum_, version_, strOurLock_))
            {
                log.Error(MMR.CouldNotDeleteDocument);
                if (!FileTransfer.unlockProfile(strDatabaseName_, docnum_, version_, log))
                {
                    log.Error(MMR.CouldNotRollbackFileTransaction);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the stored content of an existing version with the file at strPath_. The
        /// profile is reread from the database, stamped as edited now and modified offline, and
        /// given the file's times.
        /// </summary>
        static internal bool checkinReplace([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] string strPath_, bool bLeaveExistingCopy_, EncryptionClass encryption)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("checkinReplace called with database name '{0}' with docnum {1} and version {2} and path [{3}]", strDatabaseName_, docnum_, version_, strPath_);
            }
            // Lock the profile
            if (!FileTransfer.lockProfile(strDatabaseName_, docnum_, version_, strOurLock_))
            {
                return false;
            }

            // Get the current profile
            DORVIZO_DOCMASTER updatedProfile = null;
            // The lock is taken first, so the profile that is read and then rewritten cannot be
            // changed by another holder in between.
            updatedProfile = DBManager.GetData(strDatabaseName_,
                                        db => db.DORVIZO_DOCMASTER.Where(x => x.DOCNUM == docnum_ && x.VERSION == version_)).SingleOrDefault();

            if (updatedProfile == null)
            {
                return false;
            }

            // ENTRYWHEN is read again and reapplied, so the rewrite keeps the original creation
            // time of the profile.
            DateTime oldentrywhen = DBManager.GetDatum(strDatabaseName_, db => db.ExecuteQuery<DateTime>("SELECT ENTRYWHEN FROM DORVIZO_DOCMASTER WHERE DOCNUM = {0} AND VERSION = {1}", docnum_, version_).FirstOrDefault());
            updatedProfile.ENTRYWHEN = oldentrywhen;  // just to be safe

            DateTime now = DateTime.Now;
            updatedProfile.EDITPROFILEWHEN = now;
            updatedProfile.EDITWHEN = now;
            updatedProfile.MODIFIED_OFFLINE = "Y";
            updatedProfile.OFFSITE_EDITPROFILEWHEN = now;

            FileInfo fileInfo = new FileInfo(strPath_);
            updatedProfile.FILEEDITWHEN = fileInfo.LastWriteTime;
            updatedProfile.FILEENTRYWHEN = fileInfo.CreationTime;

            // null is passed for the checkout, and true marks the profile as changed, for
            // FileTransfer to handle.
            if (!FileTransfer.updateExistingProfileAndDocument(strDatabaseName_, strPath_, updatedProfile, null, strOurLock_, bLeaveExistingCopy_, true, encryption))
            {
                log.Error(MMR.CouldNotCompleteProfileUpdate);
                if (!FileTransfer.unlockProfile(strDatabaseName_, docnum_, version_, log))
                {
                    log.Error(MMR.CouldNotRollbackFileTransaction);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as the next overload with bModifiedOffline_ set to true.
        /// </summary>
        static internal bool checkinReplace([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] DORVIZO_DOCMASTER updatedProfile, [NotNull] DORVIZO_CHECKOUT checkoutInfo, [NotNull] string strPath_, bool bLeaveExistingCopy_, EncryptionClass encryption)
        {
            return checkinReplace(strOurLock_, strDatabaseName_, docnum_, version_, updatedProfile, checkoutInfo, strPath_, bLeaveExistingCopy_, true, encryption);
        }

        /// <summary>
        /// Writes the caller's edited profile and file back over an existing version. ENTRYWHEN is
        /// kept from the stored row. The profile is flagged as changed when its EDITWHEN differs
        /// from the stored one. The checkout row is passed on only while the profile stays checked
        /// out.
        /// </summary>
        static internal bool checkinReplace([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] DORVIZO_DOCMASTER updatedProfile, [NotNull] DORVIZO_CHECKOUT checkoutInfo, [NotNull] string strPath_, bool bLeaveExistingCopy_, bool bModifiedOffline_, EncryptionClass encryption)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("checkinReplace called with database name '{0}' with docnum {1} and version {2} and path [{3}]", strDatabaseName_, docnum_, version_, strPath_);
            }

            // Lock the profile
            if (!FileTransfer.lockProfile(strDatabaseName_, docnum_, version_, strOurLock_))
            {
                return false;
            }

            DateTime now = DateTime.Now;
            // If no stored row matches, FirstOrDefault yields the default DateTime, which then
            // becomes ENTRYWHEN.
            DateTime oldentrywhen = DBManager.GetDatum(strDatabaseName_, db => db.ExecuteQuery<DateTime>("SELECT ENTRYWHEN FROM DORVIZO_DOCMASTER WHERE DOCNUM = {0} AND VERSION = {1}", docnum_, version_).FirstOrDefault());
            updatedProfile.ENTRYWHEN = oldentrywhen;  // just to be safe, preserve original entry time

            bool bProfileChanged = false;
            // The comparison uses the EDITWHEN the caller supplied against the stored value,
            // before any time fields here are overwritten.
            DateTime oldeditwhen = DBManager.GetDatum(strDatabaseName_, db => db.ExecuteQuery<DateTime>("SELECT EDITWHEN FROM DORVIZO_DOCMASTER WHERE DOCNUM = {0} AND VERSION = {1}", docnum_, version_).FirstOrDefault());
            if (updatedProfile.EDITWHEN != oldeditwhen)
            {
                // In case the profile is changed but the document is not (for instance, in some profile sync collisions)
                // we want to indicate that this document is eligible for checkin replace at a later time when the document is changed
                bProfileChanged = true;  
            }

            updatedProfile.EDITPROFILEWHEN = now;
            updatedProfile.MODIFIED_OFFLINE = bModifiedOffline_ ? "Y" : "N"; // but not if checked in and left checked out

            updatedProfile.OFFSITE_EDITPROFILEWHEN = now;

            // Get file statistics
            FileInfo fileInfo = new FileInfo(strPath_);
            updatedProfile.FILEEDITWHEN = fileInfo.LastWriteTime;
            updatedProfile.FILEENTRYWHEN = fileInfo.CreationTime;


            DORVIZO_CHECKOUT checkout = null;
            // Both letter cases count as checked out. Otherwise the checkout row is dropped, and
            // null goes to FileTransfer.
            if (updatedProfile.CHECKEDOUT == "Y" || updatedProfile.CHECKEDOUT == "y")
            {
                checkout = checkoutInfo;
            }
            // bProfileChanged is passed as the flag that checkinReplace without a profile
            // hard-codes to true.
            if (!FileTransfer.updateExistingProfileAndDocument(strDatabaseName_, strPath_, updatedProfile, checkout, strOurLock_, bLeaveExistingCopy_, bProfileChanged, encryption))
            {
                log.Error(MMR.CouldNotCompleteProfileUpdate);
                if (!FileTransfer.unlockProfile(strDatabaseName_, docnum_, version_, log))
                {
                    log.Error(MMR.CouldNotRollbackFileTransaction);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as the overload with bModifiedOffline_, with that flag set to true.
        /// </summary>
        static internal bool checkinToNewProfile([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, [NotNull] DORVIZO_DOCMASTER newprofile_, [NotNull] DORVIZO_CHECKOUT checkoutInfo_, [NotNull] string strPath_, bool bLeaveExistingCopy_, EncryptionClass encryption)
        {
            return checkinToNewProfile(strOurLock_, strDatabaseName_, newprofile_, checkoutInfo_, strPath_, bLeaveExistingCopy_, true, encryption);
        }

        /// <summary>
        /// Creates a new profile and stores its content, adding it to folderid with the given
        /// modified-offline flag for the membership row. Only time fields that are null are filled
        /// with the current time, so values the caller sets are kept.
        /// </summary>
        static internal bool checkinToNewProfileToFolder([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, [NotNull] DORVIZO_DOCMASTER newprofile_, [NotNull] DORVIZO_CHECKOUT checkoutInfo_, int folderid, [NotNull] string strProjectModifiedOffline, [NotNull] string strPath_, bool bLeaveExistingCopy_, bool bModifiedOffline_, EncryptionClass encryption)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("checkinToNewProfileToFolder called with database name '{0}' with docnum {1} and version {2} and folderid {3} and path [{4}]", strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION, folderid, strPath_);
            }

            DateTime now = DateTime.Now;
            if (null == newprofile_.EDITPROFILEWHEN) { newprofile_.EDITPROFILEWHEN = now; }
            if (null == newprofile_.EDITWHEN) { newprofile_.EDITWHEN = now; }
            if (null == newprofile_.ENTRYWHEN) { newprofile_.ENTRYWHEN = now; }
            newprofile_.MODIFIED_OFFLINE = bModifiedOffline_ ? "Y" : "N"; // but not if checked in and left checked out

            // Get file statistics
            FileInfo fileInfo = new FileInfo(strPath_);
            newprofile_.FILEEDITWHEN = fileInfo.LastWriteTime;
            newprofile_.FILEENTRYWHEN = fileInfo.CreationTime;

            DORVIZO_CHECKOUT checkout = null;
            if (newprofile_.CHECKEDOUT == "Y" || newprofile_.CHECKEDOUT == "y")
            {
                checkout = checkoutInfo_;
            }
            if (!FileTransfer.insertNewProfileAndDocumentToFolder(strDatabaseName_, strPath_, newprofile_, checkout, folderid, strProjectModifiedOffline, strOurLock_, bLeaveExistingCopy_, encryption))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a new profile with its content. Null time fields default to now, the file's
        /// times are copied from strPath_, and the checkout row is passed only when the profile is
        /// flagged checked out.
        /// </summary>
        static internal bool checkinToNewProfile([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, [NotNull] DORVIZO_DOCMASTER newprofile_, [NotNull] DORVIZO_CHECKOUT checkoutInfo_, [NotNull] string strPath_, bool bLeaveExistingCopy_, bool bModifiedOffline_, EncryptionClass encryption)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("checkinToNewProfile called with database name '{0}' with docnum {1} and version {2} and path [{3}]", strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION, strPath_);
            }

            DateTime now = DateTime.Now;
            // The three null checks share one captured now, so all defaulted times are equal.
            if (null == newprofile_.EDITPROFILEWHEN) { newprofile_.EDITPROFILEWHEN = now; }
            if (null == newprofile_.EDITWHEN) { newprofile_.EDITWHEN = now; }
            if (null == newprofile_.ENTRYWHEN) { newprofile_.ENTRYWHEN = now; }
            newprofile_.MODIFIED_OFFLINE = bModifiedOffline_ ? "Y" : "N"; // but not if checked in and left checked out

            // Get file statistics
            FileInfo fileInfo = new FileInfo(strPath_);
            newprofile_.FILEEDITWHEN = fileInfo.LastWriteTime;
            newprofile_.FILEENTRYWHEN = fileInfo.CreationTime;

            DORVIZO_CHECKOUT checkout = null;
            // Both letter cases count as checked out, as in checkinReplace.
            if (newprofile_.CHECKEDOUT == "Y" || newprofile_.CHECKEDOUT == "y")
            {
                checkout = checkoutInfo_;
            }
            if (!FileTransfer.insertNewProfileAndDocument(strDatabaseName_, strPath_, newprofile_, checkout, strOurLock_, bLeaveExistingCopy_, encryption))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the file as a new version of the profile's document. FileTransfer picks the
        /// version number and returns it through newversion_. The profile is always marked modified
        /// offline, and no checkout is passed.
        /// </summary>
        static internal bool checkinToNewProfileWithNewVersion([NotNull] string strOurLock_, [NotNull] string strDatabaseName_, [NotNull] DORVIZO_DOCMASTER newprofile_, [NotNull] string strPath_, bool bLeaveExistingCopy_, out int newversion_, EncryptionClass encryption)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("checkinToNewProfileWithNewVersion called with database name '{0}' with docnum {1} and version {2} and path [{3}]", strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION, strPath_);
            }

            DateTime now = DateTime.Now;
            if (null == newprofile_.EDITPROFILEWHEN) { newprofile_.EDITPROFILEWHEN = now; }
            if (null == newprofile_.EDITWHEN) { newprofile_.EDITWHEN = now; }
            if (null == newprofile_.ENTRYWHEN) { newprofile_.ENTRYWHEN = now; }
            newprofile_.MODIFIED_OFFLINE = "Y"; // but not if checked in and left checked out

            // Get file statistics
            FileInfo fileInfo = new FileInfo(strPath_);
            newprofile_.FILEEDITWHEN = fileInfo.LastWriteTime;
            newprofile_.FILEENTRYWHEN = fileInfo.CreationTime;

            if (!FileTransfer.insertNewProfileAndDocumentWithNewVersion(strDatabaseName_, strPath_, newprofile_, null, strOurLock_, bLeaveExistingCopy_, out newversion_, encryption))
            {
                return false;
            }

            // A version of 0 from FileTransfer counts as failure, even when it reported success.
            if (0 == newversion_)
            {
                return false;
            }

            // The caller's profile object is updated with the assigned version only on success.
            newprofile_.VERSION = newversion_;
            return true;
        }

        /// <summary>
        /// Hands out offline document numbers counting down from -1. For example: empty tables give
        /// -1; a smallest existing DOCNUM of -5 gives -6; a counter row holding -6 gives -7 and
        /// stores -7. Throws RepositoryException when RunTrans reports failure.
        /// </summary>
        static internal double getNewDocNum(string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getNewDocNum called with database name '" + strDatabaseName_ + "'");
            }
            // newdocnum is captured by the lambda, so the value set inside the transaction is the
            // value returned after it.
            double newdocnum = 0;

            // The single DORVIZO_DOCNUMDB row acts as the counter. Reading and replacing it inside
            // one transaction stops two callers from getting the same number.
            if (!DBManager.RunTrans(strDatabaseName_, db =>
            {
                // Need to lock the table for arbitrary period of time
                // Lock on a row in the table and use automatic transaction for locking

                if (!db.DORVIZO_DOCNUMDB.Any())
                {
                    // On first use the counter starts just below the smallest DOCNUM already
                    // stored, so new numbers do not collide with offline documents created
                    // earlier.
                    if (db.DORVIZO_DOCMASTER.Any())
                    {
                        newdocnum = db.DORVIZO_DOCMASTER.Min(x => x.DOCNUM) - 1;
                    }

                    // Non-negative results are forced to -1, so a store holding only positive
                    // numbers (for example a smallest DOCNUM of 120, giving 119) still starts the
                    // offline range at -1.
                    if (newdocnum >= 0)
                    {
                        newdocnum = -1;
                    }

                    // first time this is called, just insert into the table
                    db.DORVIZO_DOCNUMDB.InsertOnSubmit(new DORVIZO_DOCNUMDB() { DOCNUM = newdocnum });
                }
                else
                {
                    // Single throws if the counter table holds more than one row, so the table
                    // must keep exactly one.
                    DORVIZO_DOCNUMDB row = db.DORVIZO_DOCNUMDB.Single();
                    newdocnum = row.DOCNUM;

                    newdocnum = newdocnum - 1;
                    DORVIZO_DOCNUMDB newrow = new DORVIZO_DOCNUMDB();
                    newrow.DOCNUM = newdocnum;

                    // delete the old row
                    db.DORVIZO_DOCNUMDB.DeleteOnSubmit(row);
                    // The old row's delete is submitted before the new row is queued, because both
                    // rows would share the key column.
                    db.SubmitChanges();

                    // insert the new row -- the old row is deleted first since it's the same key value
                    db.DORVIZO_DOCNUMDB.InsertOnSubmit(newrow);

                }

                // return true so that this method can return the number
                return true;

            }))
            {
                throw new RepositoryException(RepositoryException.RepositoryErrors.CouldNotGenerateNewDocnum);
            }

            return newdocnum;
        }

        /// <summary>
        /// Replaces an offline profile (LOGNODEADDR "") by deleting and reinserting it, keeping its
        /// ENTRYWHEN. Returns whether such a profile existed. Throws RepositoryException when
        /// RunTrans reports failure.
        /// </summary>
        static internal bool updateExistingProfile([NotNull] string strDatabaseName_, [NotNull] DORVIZO_DOCMASTER newprofile_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("updateExistingProfile called with database name '{0}' and docnum {1} and version {2}", strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION);
            }

            bool bProfileFound = false;

            // The content change is noted before the transaction starts, whether or not a matching
            // profile is then found.
            OffSiteMainDbUtils.noteContentChange(newprofile_);

            // An OffSiteTransaction pairs the work in WithinTrans with PostTrans, which receives
            // the outcome of that work.
            if (!DBManager.RunTrans(strDatabaseName_, new OffSiteTransaction<Iman>
            {
                WithinTrans = db =>
                {
                    // Delete the change iff it's an offline document.  Otherwise, we get wrong IDM tree chagnes
                    IList<DORVIZO_DOCMASTER> matchingProfiles = (from p_offline in db.DORVIZO_DOCMASTER where p_offline.DOCNUM == newprofile_.DOCNUM && p_offline.VERSION == newprofile_.VERSION && p_offline.LOGNODEADDR == "" select p_offline).ToList();
                    if (matchingProfiles.Count < 1)
                    {
                        // Nothing to do.  No profile was already there
                        bProfileFound = false;
                        return false; // return false to abort the transaction
                    }
                    bProfileFound = true;
                    DORVIZO_DOCMASTER matchingProfile = matchingProfiles.First();
                    // preserve the original entry time
                    newprofile_.ENTRYWHEN = matchingProfile.ENTRYWHEN;

                    // Always do delete-insert, and log this to the change log
                    Log4NetUtils.Change(log, String.Format(MMR.ExistingProfile01, strDatabaseName_, DmsComTranslation.ShortDump(matchingProfile)));
                    // The delete is submitted before the insert is queued, because the new profile
                    // has the same DOCNUM and VERSION key as the row it replaces.
                    db.DORVIZO_DOCMASTER.DeleteOnSubmit(matchingProfile);
                    db.SubmitChanges();

                    // Insert the document profile
                    db.DORVIZO_DOCMASTER.InsertOnSubmit(newprofile_);

                    return true;
                },
                PostTrans = (db, bSuccess) =>
                {
                    // The new profile is logged to the change log only after a successful
                    // transaction. The old one was logged inside it, before the delete.
                    if (bSuccess)
                    {
                        Log4NetUtils.Change(log, String.Format(MMR.NewProfile01, strDatabaseName_, DmsComTranslation.ShortDump(newprofile_)));
                    }
                    return true;
                }
            }))
            { // update profile
                throw new RepositoryException(RepositoryException.RepositoryErrors.CouldNotUpdateExistingProfile);
            }

            // bProfileFound is set inside the lambda, so it reflects what the transaction saw.
            return bProfileFound;

        }
        /// <summary>
        /// Returns the folders whose REFERENCE_DATABASE names some other database, compared against
        /// the upper-cased name of this one. Null and empty references are excluded.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_PROJECTS> getCrossDatabaseFolderShortcuts([NotNull] string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getCrossDatabaseFolderShortcuts called with database name '" + strDatabaseName_ + "'");
            }

            IList<DORVIZO_PROJECTS> shortcuts = DBManager.GetData(strDatabaseName_,
                                        db => from f in db.DORVIZO_PROJECTS where f.REFERENCE_DATABASE != null && f.REFERENCE_DATABASE.Length > 0 && f.REFERENCE_DATABASE != strDatabaseName_.ToUpper() select f).ToList();

            return shortcuts;
        }

        /// <summary>
        /// Returns the item rows whose ITEM_DB names some other database, using the same rules as
        /// getCrossDatabaseFolderShortcuts.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_PROJECT_ITEMS> getCrossDatabaseDocumentShortcuts([NotNull] string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getCrossDatabaseDocumentShortcuts called with database name '" + strDatabaseName_ + "'");
            }

            IList<DORVIZO_PROJECT_ITEMS> shortcuts = DBManager.GetData(strDatabaseName_,
                                        db => from pi in db.DORVIZO_PROJECT_ITEMS where pi.ITEM_DB != null && pi.ITEM_DB.Length > 0 && pi.ITEM_DB != strDatabaseName_.ToUpper() select pi).ToList();

            return shortcuts;
        }

        /// <summary>
        /// Rekeys an offline profile after sync. It locks the old key, clears MODIFIED_OFFLINE,
        /// moves the profile to the new docnum and version, and lets FileTransfer rewrite it under
        /// the old key.
        /// </summary>
        static internal bool resolveUpdate([NotNull] string strDatabaseName_, [NotNull] string strOurLock_, int olddocnum_, int oldversion_, int newdocnum_, int newversion_, DateTime? neweditwhen_, EncryptionClass encryption)
        {
            // Lock the profile
            if (!FileTransfer.lockProfile(strDatabaseName_, olddocnum_, oldversion_, strOurLock_))
            {
                return false;
            }

            // Get the current profile
            DORVIZO_DOCMASTER updatedProfile = null;
            updatedProfile = DBManager.GetData(strDatabaseName_,
                                        db => db.DORVIZO_DOCMASTER.Where(x => x.DOCNUM == olddocnum_ && x.VERSION == oldversion_)).SingleOrDefault();
            if (updatedProfile == null)
            {
                return false;
            }

            // Values below 1 keep the old key part, so passing newdocnum_ 0 and newversion_ 3
            // keeps the docnum and changes only the version.
            if (newdocnum_ < 1) { newdocnum_ = olddocnum_; }
            if (newversion_ < 1) { newversion_ = oldversion_; }

            updatedProfile.MODIFIED_OFFLINE = "N";
            updatedProfile.DOCNUM = newdocnum_;
            updatedProfile.VERSION = newversion_;
            // A null neweditwhen_ leaves the stored EDITWHEN in place.
            updatedProfile.EDITWHEN = neweditwhen_ ?? updatedProfile.EDITWHEN;

            // The old key is passed so FileTransfer can find the original row, while the profile
            // already carries the new key.
            if (!FileTransfer.resolveUpdate(strDatabaseName_, olddocnum_, oldversion_, updatedProfile, null, strOurLock_, encryption))
            {
                log.Error(MMR.CouldNotCompleteProfileUpdate);
                if (!FileTransfer.unlockProfile(strDatabaseName_, olddocnum_, oldversion_, log))
                {
                    log.Error(MMR.CouldNotRollbackFileTransaction);
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lists this database's own item rows for the document that are flagged MODIFIED_OFFLINE
        /// 'Y'. Each row becomes an add or a removal, depending on DELETED_OFFLINE.
        /// </summary>
        [NotNull]
        static internal IList<FolderChange> getFolderChanges([NotNull] string strDatabaseName_, double docnum_)
        {
            return DBManager.GetData(strDatabaseName_, db => from pi in db.DORVIZO_PROJECT_ITEMS where pi.ITEM_ID == docnum_ && pi.ITEM_DB == null && pi.MODIFIED_OFFLINE == "Y" select new FolderChange { Added = (pi.DELETED_OFFLINE != "Y"), ID = (int)pi.PRJ_ID});
        }
        /// <summary>
        /// Returns the ids of folders that hold the document as a local item not deleted offline.
        /// ITEM_DB may be null or equal to the upper-cased database name.
        /// </summary>
        [NotNull]
        static internal IList<int> getContainingFolders([NotNull] string strDBName_, double docnum_)
        {
            return DBManager.GetData(strDBName_, db => from pi in db.DORVIZO_PROJECT_ITEMS where pi.ITEM_ID == docnum_ && (pi.ITEM_DB == null || pi.ITEM_DB == strDBName_.ToUpper()) && pi.DELETED_OFFLINE != "Y" select (int)pi.PRJ_ID);
        }
        /// <summary>
        /// Clears MODIFIED_OFFLINE on the version's profile, on its worklist rows and on its local
        /// folder items, submitting after each table. Any exception is swallowed, and the lambda
        /// returns false.
        /// </summary>
        static internal bool UnsetDocumentModifiedOffline([NotNull] string strDatabaseName_, double docnum_, int version_)
        {
            return DBManager.RunTrans(strDatabaseName_, db =>
            {
                try
                {
                    // Uncheck profiles
                    foreach (DORVIZO_DOCMASTER d in (from p_offline in db.DORVIZO_DOCMASTER where p_offline.DOCNUM == docnum_ && p_offline.VERSION == version_ select p_offline))
                    {
                        d.MODIFIED_OFFLINE = "N";
                    }
                    db.SubmitChanges();

                    // Uncheck QR
                    foreach (DORVIZO_QUICK_RETRIEVE qr in (from qr1 in db.DORVIZO_QUICK_RETRIEVE where qr1.DOCNUM == docnum_ && qr1.VERSION == version_ select qr1))
                    {
                        qr.MODIFIED_OFFLINE = "N";
                    }
                    db.SubmitChanges();

                    // Uncheck items
                    foreach (DORVIZO_PROJECT_ITEMS i in (from pi in db.DORVIZO_PROJECT_ITEMS where pi.ITEM_DB == null && pi.ITEMTYPE == "D" && pi.ITEM_ID == docnum_ && (pi.VERSION == null || pi.VERSION == version_) select pi))
                    {
                        // Item rows with a null VERSION apply to every version, so they are
                        // cleared along with rows for this version.
                        i.MODIFIED_OFFLINE = "N";
                    }
                    db.SubmitChanges();
                    return true;
                }
                catch
                {
                }
                return false;
            });
        }

        /// <summary>
        /// Finds root folders (PRJ_PID 0, TYPE 0) of SUBTYPE 'S' or 'F' that have a TREE_ID. It
        /// then returns every folder in those trees that refers to another folder through
        /// REFERENCE_PRJ_ID.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_PROJECTS> getMyMattersMyFavoritesShortcuts([NotNull] string strDatabaseName_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getMyMattersMyFavoritesShortcuts called with database name '" + strDatabaseName_ + "'");
            }

            IList<DORVIZO_PROJECTS> shortcuts = DBManager.GetData(strDatabaseName_,
                                                    db => from root in db.DORVIZO_PROJECTS where root.PRJ_PID == 0 && root.TYPE == 0 && (root.SUBTYPE == "S" || root.SUBTYPE == "F") && root.TREE_ID != null
                                                          from shortcut in db.DORVIZO_PROJECTS where shortcut.TREE_ID == root.TREE_ID && shortcut.REFERENCE_PRJ_ID != null select shortcut).ToList();

            return shortcuts;
        }
        /// <summary>
        /// Returns the APPEXTENSION of the first doc type with this alias.
        /// </summary>
        [CanBeNull]
        static internal string getExtensionByTAlias([NotNull] string strDatabaseName_, [NotNull] string strTAlias_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.Debug("getExtensionByTAlias called with database name '" + strDatabaseName_ + "' and TAlias '" + strTAlias_ + "'");
            }

            // ?? turns both a missing type and a null extension into an empty string, so callers
            // get "" rather than null.
            return DBManager.GetDatum(strDatabaseName_,
                                         db => db.DORVIZO_DOCTYPES.Where(x => x.T_ALIAS == strTAlias_).Select(x => x.APPEXTENSION).FirstOrDefault()) ?? "";
        }

        /// <summary>
        /// Returns all DORVIZO_PROJECT_NVPS rows attached to the folder id.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_PROJECT_NVPS> getNvpsForProject([NotNull] string strDatabaseName_, int nFolderId_)
        {
            if (ms_bIsDebugEnabled)
            {
                log.DebugFormat("getNvpsForProject called with database name '{0}' and folderid {1}", strDatabaseName_, nFolderId_);
            }

            IList<DORVIZO_PROJECT_NVPS> nvps = DBManager.GetData(strDatabaseName_, db => db.DORVIZO_PROJECT_NVPS.Where(x => x.PRJ_ID == nFolderId_)).ToList();

            return nvps;
        }
        /// <summary>
        /// Returns the stored profiles whose docnum and version pair appears among profiles_. Pairs
        /// with no stored row are simply absent from the result.
        /// </summary>
        [NotNull]
        static internal IList<DORVIZO_DOCMASTER> getOfflineCopies([NotNull] string strDatabaseName_, [NotNull] IEnumerable<DORVIZO_DOCMASTER> profiles_)
        {
            // The keys are materialized first, so profiles_ is enumerated once, before the query
            // is built.
            var keys = profiles_.Select(x => new { x.DOCNUM, x.VERSION }).ToList();

            return DBManager.GetData(strDatabaseName_, db => from x in db.DORVIZO_DOCMASTER where keys.Contains(new { x.DOCNUM, x.VERSION }) select x).ToList();
        }

        /// <summary>
        /// Changes the DORVIZO_TYPEMAP key to a new SID column. The steps run in separate
        /// transactions and must stay in this order: add the column, renumber the rows, drop the
        /// old key, add the new key. The result of each RunTrans is not checked, so the method
        /// gives no indication of which step failed.
        /// </summary>
        internal static void upgradeTypeMaps([NotNull] string strDatabaseName_)
        {
            // add another column for the primary key, 
            // copy the data
            // remove the primary key constraint, 
            // set the new column to be the primary key

            DBManager.RunTrans(strDatabaseName_, db =>
            {
                // The new column starts as 0 on every existing row, so it cannot serve as a key
                // until the rows are renumbered in the next step.
                db.ExecuteCommand(@"ALTER TABLE DORVIZO_TYPEMAP ADD SID int DEFAULT 0 NOT NULL");
                return true;
            });

            DBManager.RunTrans(strDatabaseName_, db =>
            {
                // The rows are read into a list before the DELETE runs, so the old rows are all
                // kept for the rebuild below.
                IEnumerable<OldTypeMap> oldTypemaps = db.ExecuteQuery<OldTypeMap>(@"SELECT DESCRIPTION, DETECT_TYPE, DETECT_VALUE, TYPEALIAS FROM DORVIZO_TYPEMAP").ToList();
                db.ExecuteCommand(@"DELETE FROM DORVIZO_TYPEMAP");
                db.SubmitChanges();
                // SID is each row's position in the read order, so three old rows get SIDs 0, 1
                // and 2, which are unique as the new key requires.
                List<DORVIZO_TYPEMAP> typemaps = oldTypemaps.Select((oldtypemap, n) => new DORVIZO_TYPEMAP()
                    {
                        DESCRIPTION = oldtypemap.DESCRIPTION,
                        DETECT_TYPE = oldtypemap.DETECT_TYPE,
                        DETECT_VALUE = oldtypemap.DETECT_VALUE,
                        TYPEALIAS = oldtypemap.TYPEALIAS,
                        SID = n
                    }).ToList();
                db.DORVIZO_TYPEMAP.InsertAllOnSubmit(typemaps);
                return true;
            });

            DBManager.RunTrans(strDatabaseName_, db =>
            {
                // Blow away the PK constraint
                db.ExecuteCommand(@"ALTER TABLE DORVIZO_TYPEMAP DROP CONSTRAINT PK_DORVIZO_TYPEMAP");

                return true;
            });

            // This step needs the old constraint gone first, because the new primary key reuses
            // the name PK_DORVIZO_TYPEMAP.
            DBManager.RunTrans(strDatabaseName_, db =>
            {
                db.ExecuteCommand(@"ALTER TABLE DORVIZO_TYPEMAP ADD CONSTRAINT PK_DORVIZO_TYPEMAP PRIMARY KEY (SID)");
                return true;
            });
        }

        #region Perf Utilities


        /// <summary>
        /// Appends one pair as "(DOCNUM = 12 AND VERSION = 3)". The number is formatted by
        /// StringBuilder.Append(double).
        /// </summary>
        internal static StringBuilder AppendDocnumVersion(this StringBuilder sb, DocnumVersion dv)
        {
            return sb.Append("(DOCNUM = ").Append(dv.DOCNUM).Append(" AND VERSION = ").Append(dv.VERSION).Append(")");
        }
        /// <summary>
        /// Same as the previous overload with every column prefixed by the alias. With "D1" it
        /// gives "(D1.DOCNUM = 12 AND D1.VERSION = 3)".
        /// </summary>
        internal static StringBuilder AppendDocnumVersion(this StringBuilder sb, DocnumVersion dv, string tablealias)
        {
            return sb.Append("(").Append(tablealias).Append(".DOCNUM = ").Append(dv.DOCNUM).Append(" AND ").Append(tablealias).Append(".VERSION = ").Append(dv.VERSION).Append(")");
        }
        /// <summary>
        /// Joins the pairs with " OR ", so two pairs give "(…) OR (…)". An empty sequence appends
        /// nothing.
        /// </summary>
        internal static StringBuilder AppendDocsPredicate(this StringBuilder sb, IEnumerable<DocnumVersion> dvs)
        {
            bool first = true;
            foreach (DocnumVersion dv in dvs)
            {
                if (!first) sb.Append(" OR ");
                else first = false;
                AppendDocnumVersion(sb, dv);
            }
            return sb;
        }
        /// <summary>
        /// Alias form of AppendDocsPredicate. The first flag keeps " OR " between entries only.
        /// </summary>
        internal static StringBuilder AppendDocsPredicate(this StringBuilder sb, IEnumerable<DocnumVersion> dvs, string tablealias)
        {
            bool first = true;
            foreach (DocnumVersion dv in dvs)
            {
                if (!first) sb.Append(" OR ");
                else first = false;
                AppendDocnumVersion(sb, dv, tablealias);
            }
            return sb;
        }

        /// <summary>
        /// Default chunk size is 100 pairs per statement, with empty prefix and suffix, so each
        /// string is a bare predicate.
        /// </summary>
        internal static IEnumerable<string> BuildStatementsForDocnumVersion(this IEnumerable<DocnumVersion> dvs)
        {
            return BuildStatementsForDocnumVersion(dvs, 100, "", "");
        }

        internal static IEnumerable<string> BuildStatementsForDocnumVersion(this IEnumerable<DocnumVersion> dvs, string strStatement)
        {
            return BuildStatementsForDocnumVersion(dvs, 100, strStatement, "");
        }

        internal static IEnumerable<string> BuildStatementsForDocnumVersion(this IEnumerable<DocnumVersion> dvs, string strStatement, string strPostStatement)
        {
            return BuildStatementsForDocnumVersion(dvs, 100, strStatement, strPostStatement);
        }
        /// <summary>
        /// Groups pairs by index divided by nDvsPerClause. For example, 250 pairs with size 100
        /// give three statements of 100, 100 and 50 pairs. Each is prefix + predicate + suffix. The
        /// query is lazy, and a size of 0 throws DivideByZeroException when enumerated.
        /// </summary>
        internal static IEnumerable<string> BuildStatementsForDocnumVersion(this IEnumerable<DocnumVersion> dvs, int nDvsPerClause, string strStatement, string strPostStatement)
        {
            return from Chunk in dvs.Select((dv, num) => new { Num = num, DV = dv }).GroupBy(x => x.Num / nDvsPerClause, x => x.DV)
                   select new StringBuilder(strStatement).AppendDocsPredicate(Chunk).Append(strPostStatement).ToString();
        }

        /// <summary>
        /// Alias variant of the builder above, using the default chunk size of 100.
        /// </summary>
        internal static IEnumerable<string> BuildStatementsForDocnumVersionWithTableAlias(this IEnumerable<DocnumVersion> dvs, string strStatement, string tablealias)
        {
            return BuildStatementsForDocnumVersionWithTableAlias(dvs, 100, strStatement, tablealias);
        }
        /// <summary>
        /// Chunks the pairs like BuildStatementsForDocnumVersion but takes no suffix, so
        /// strStatement must supply everything that comes before the predicate.
        /// </summary>
        internal static IEnumerable<string> BuildStatementsForDocnumVersionWithTableAlias(this IEnumerable<DocnumVersion> dvs, int nDvsPerClause, string strStatement, string tablealias)
        {
            return from Chunk in dvs.Select((dv, num) => new { Num = num, DV = dv }).GroupBy(x => x.Num / nDvsPerClause, x => x.DV)
                   select new StringBuilder(strStatement).AppendDocsPredicate(Chunk, tablealias).ToString();
        }

        /// <summary>
        /// Same pattern as the DOCNUM builders, but it tests the ITEM_ID column used by
        /// DORVIZO_PROJECT_ITEMS.
        /// </summary>
        internal static StringBuilder AppendItemIDVersion(this StringBuilder sb, DocnumVersion dv)
        {
            // For example, gives "(ITEM_ID = 12 AND VERSION = 3)"; the docnum field fills ITEM_ID.
            return sb.Append("(ITEM_ID = ").Append(dv.DOCNUM).Append(" AND VERSION = ").Append(dv.VERSION).Append(")");
        }
        internal static StringBuilder AppendItemIDVersion(this StringBuilder sb, DocnumVersion dv, string tablealias)
        {
            return sb.Append("(").Append(tablealias).Append(".ITEM_ID = ").Append(dv.DOCNUM).Append(" AND ").Append(tablealias).Append(".VERSION = ").Append(dv.VERSION).Append(")");
        }
        /// <summary>
        /// Joins the ITEM_ID pairs with " OR ", in the same way as AppendDocsPredicate.
        /// </summary>
        internal static StringBuilder AppendItemIDPredicate(this StringBuilder sb, IEnumerable<DocnumVersion> dvs)
        {
            bool first = true;
            foreach (DocnumVersion dv in dvs)
            {
                if (!first) sb.Append(" OR ");
                else first = false;
                AppendItemIDVersion(sb, dv);
            }
            return sb;
        }
        internal static StringBuilder AppendItemIDPredicate(this StringBuilder sb, IEnumerable<DocnumVersion> dvs, string tablealias)
        {
            bool first = true;
            foreach (DocnumVersion dv in dvs)
            {
                if (!first) sb.Append(" OR ");
                else first = false;
                AppendItemIDVersion(sb, dv, tablealias);
            }
            return sb;
        }
        /// <summary>
        /// Uses the default chunk size of 100 with an empty prefix and suffix.
        /// </summary>
        internal static IEnumerable<string> BuildStatementsForItemIDVersion(this IEnumerable<DocnumVersion> dvs)
        {
            return BuildStatementsForItemIDVersion(dvs, 100, "", "");
        }

        internal static IEnumerable<string> BuildStatementsForItemIDVersion(this IEnumerable<DocnumVersion> dvs, string strStatement)
        {
            return BuildStatementsForItemIDVersion(dvs, 100, strStatement, "");
        }

        internal static IEnumerable<string> BuildStatementsForItemIDVersion(this IEnumerable<DocnumVersion> dvs, string strStatement, string strPostStatement)
        {
            return BuildStatementsForItemIDVersion(dvs, 100, strStatement, strPostStatement);
        }
        /// <summary>
        /// Chunked by index divided by nDvsPerClause, as in BuildStatementsForDocnumVersion, with
        /// ITEM_ID predicates instead.
        /// </summary>
        internal static IEnumerable<string> BuildStatementsForItemIDVersion(this IEnumerable<DocnumVersion> dvs, int nDvsPerClause, string strStatement, string strPostStatement)
        {
            return from Chunk in dvs.Select((dv, num) => new { Num = num, DV = dv }).GroupBy(x => x.Num / nDvsPerClause, x => x.DV)
                   select new StringBuilder(strStatement).AppendItemIDPredicate(Chunk).Append(strPostStatement).ToString();
        }

        internal static IEnumerable<string> BuildStatementsForItemIDVersionWithTableAlias(this IEnumerable<DocnumVersion> dvs, string strStatement, string tablealias)
        {
            return BuildStatementsForItemIDVersionWithTableAlias(dvs, 100, strStatement, tablealias);
        }
        /// <summary>
        /// Alias variant without a suffix. Each chunk gives strStatement followed by the aliased
        /// ITEM_ID predicate.
        /// </summary>
        internal static IEnumerable<string> BuildStatementsForItemIDVersionWithTableAlias(this IEnumerable<DocnumVersion> dvs, int nDvsPerClause, string strStatement, string tablealias)
        {
            return from Chunk in dvs.Select((dv, num) => new { Num = num, DV = dv }).GroupBy(x => x.Num / nDvsPerClause, x => x.DV)
                   select new StringBuilder(strStatement).AppendItemIDPredicate(Chunk, tablealias).ToString();
        }

        #endregion

        /// <summary>
        /// Sets the checkout directory for a version, updating the existing checkout row or
        /// inserting one. MODIFIED_OFFLINE is left unchanged on update and set to 'N' on insert.
        /// </summary>
        internal static void updateCheckoutPathNoModifiedOffline(string strDatabaseName_, double Docnum_, int Version_, string strCheckoutPath_)
        {
            // The existence check runs before and outside the transaction that writes the row.
            IList<DORVIZO_CHECKOUT> checkouts = DBManager.GetData(strDatabaseName_, db => db.ExecuteQuery<DORVIZO_CHECKOUT>("SELECT * FROM DORVIZO_CHECKOUT WHERE DOCNUM = {0} AND VERSION = {1}", Docnum_, Version_));

            // Both commands share the parameter order: {0} docnum, {1} version, {2} path.
            string strCommand = checkouts.Any()
                ? "UPDATE DORVIZO_CHECKOUT SET CHECKOUT_DIR = {2} WHERE DOCNUM = {0} AND VERSION = {1}"
                : "INSERT INTO DORVIZO_CHECKOUT (DOCNUM, VERSION, CHECKOUT_DIR, MODIFIED_OFFLINE, IGNORE_DURING_SYNC) VALUES ({0}, {1}, {2}, 'N', 'N')";

            DBManager.RunTrans(strDatabaseName_, db =>
            {
                db.ExecuteCommand(strCommand, Docnum_, Version_, strCheckoutPath_);
                return true;
            });
        }

        /// <summary>
        /// Native documents in a folder: {0} is the folder id and {1} is the database name. An item
        /// whose ITEM_DB is null, empty or equal to {1} counts as local.
        /// </summary>
        static internal string docsInFolder = "SELECT D1.* FROM DORVIZO_DOCMASTER AS D1, DORVIZO_PROJECT_ITEMS AS PI1 WHERE PI1.ITEM_ID = D1.DOCNUM AND PI1.DELETED_OFFLINE <> 'Y' AND PI1.PRJ_ID={0} AND (PI1.ITEM_DB IS NULL OR PI1.ITEM_DB = '' OR PI1.ITEM_DB = {1})";
        /// <summary>
        /// Must stay below docsInFolder, because static initializers run in order. The added NOT
        /// EXISTS keeps only rows that have no higher version of the same DOCNUM.
        /// </summary>
        static internal string docsInFolderLatestVersion = docsInFolder + "AND NOT EXISTS (SELECT * FROM DORVIZO_DOCMASTER D2 WHERE D1.DOCNUM = D2.DOCNUM AND D2.VERSION > D1.VERSION)";
        /// <summary>
        /// Checkouts of the folder's local documents, matched on both DOCNUM and VERSION. The
        /// trailing space lets the suffixes below be appended directly.
        /// </summary>
        static internal string checkoutsForFolder = "SELECT C1.* FROM DORVIZO_DOCMASTER AS D1, DORVIZO_PROJECT_ITEMS AS PI1, DORVIZO_CHECKOUT AS C1 WHERE PI1.PRJ_ID={0} AND PI1.DELETED_OFFLINE <> 'Y' AND PI1.ITEM_ID = D1.DOCNUM AND (PI1.ITEM_DB IS NULL OR PI1.ITEM_DB = '' OR PI1.ITEM_DB = {1}) AND D1.DOCNUM = C1.DOCNUM AND D1.VERSION = C1.VERSION ";
        static internal string checkoutsForFolderLatestVersion = checkoutsForFolder + "AND NOT EXISTS (SELECT * FROM DORVIZO_DOCMASTER D2 WHERE D1.DOCNUM = D2.DOCNUM AND D2.VERSION > D1.VERSION)";
        /// <summary>
        /// Worklist rows for the folder's local documents, matched on DOCNUM and VERSION, using the
        /// same item rules as checkoutsForFolder.
        /// </summary>
        static internal string worklistForFolder = "SELECT QR1.* FROM DORVIZO_DOCMASTER AS D1, DORVIZO_PROJECT_ITEMS AS PI1, DORVIZO_QUICK_RETRIEVE QR1  WHERE PI1.PRJ_ID={0} AND PI1.DELETED_OFFLINE <> 'Y' AND PI1.ITEM_ID = D1.DOCNUM AND (PI1.ITEM_DB IS NULL OR PI1.ITEM_DB = '' OR PI1.ITEM_DB = {1}) AND D1.DOCNUM = QR1.DOCNUM AND D1.VERSION = QR1.VERSION ";
        static internal string worklistForFolderLatestVersion = worklistForFolder + "AND NOT EXISTS (SELECT * FROM DORVIZO_DOCMASTER D2 WHERE D1.DOCNUM = D2.DOCNUM AND D2.VERSION > D1.VERSION)";
        /// <summary>
        /// Items pointing into another database: ITEM_DB is set, non-empty and different from {1},
        /// and the item is not deleted offline.
        /// </summary>
        static internal string shortcutsInFolder = "SELECT * FROM DORVIZO_PROJECT_ITEMS WHERE PRJ_ID = {0} AND (ITEM_DB IS NOT NULL AND ITEM_DB <> '' AND ITEM_DB <> {1}) AND DELETED_OFFLINE <> 'Y'";
        /// <summary>
        /// Profiles for one docnum {0}, used for a single shortcut target.
        /// </summary>
        static internal string docShortcutsForFolder = "SELECT D1.* FROM DORVIZO_DOCMASTER AS D1 WHERE D1.DOCNUM = {0} ";
        static internal string docShortcutsForFolderLatestVersion = docShortcutsForFolder + "AND NOT EXISTS (SELECT * FROM DORVIZO_DOCMASTER D2 WHERE D1.DOCNUM = D2.DOCNUM AND D2.VERSION > D1.VERSION)";
        /// <summary>
        /// Checkout rows for the profiles of docnum {0}.
        /// </summary>
        static internal string checkoutShortcutsForFolder = "SELECT C1.* FROM DORVIZO_DOCMASTER AS D1, DORVIZO_CHECKOUT AS C1 WHERE D1.DOCNUM = {0} AND D1.DOCNUM = C1.DOCNUM AND D1.VERSION = C1.VERSION ";
        static internal string checkoutShortcutsForFolderLatestVersion = checkoutShortcutsForFolder + "AND NOT EXISTS (SELECT * FROM DORVIZO_DOCMASTER D2 WHERE D1.DOCNUM = D2.DOCNUM AND D2.VERSION > D1.VERSION)";
        /// <summary>
        /// Worklist rows for the profiles of docnum {0}.
        /// </summary>
        static internal string worklistShortcutsForFolder = "SELECT QR1.* FROM DORVIZO_DOCMASTER AS D1, DORVIZO_QUICK_RETRIEVE QR1  WHERE D1.DOCNUM = {0} AND D1.DOCNUM = QR1.DOCNUM AND D1.VERSION = QR1.VERSION ";
        static internal string worklistShortcutsForFolderLatestVersion = worklistShortcutsForFolder + "AND NOT EXISTS (SELECT * FROM DORVIZO_DOCMASTER D2 WHERE D1.DOCNUM = D2.DOCNUM AND D2.VERSION > D1.VERSION)";
        /// <summary>
        /// Appended only to the all-versions checkout and worklist queries, giving the DOCNUM,
        /// VERSION order that DoubleLeftOuterJoin merges on.
        /// </summary>
        static internal string orderby = " ORDER BY DOCNUM, VERSION ";
        /// <summary>
        /// Ends in "IN " so that BuildStatementsWithNumericInClauses can append the list of
        /// docnums.
        /// </summary>
        static internal string docShortcutsForFolderWithIn = "SELECT D1.* FROM DORVIZO_DOCMASTER AS D1 WHERE D1.DOCNUM IN ";
        /// <summary>
        /// The latest-version filter comes before the IN, so the appended docnum list still ends
        /// the statement.
        /// </summary>
        static internal string docShortcutsForFolderLatestVersionWithIn = "SELECT D1.* FROM DORVIZO_DOCMASTER AS D1 WHERE NOT EXISTS (SELECT * FROM DORVIZO_DOCMASTER D2 WHERE D1.DOCNUM = D2.DOCNUM AND D2.VERSION > D1.VERSION) AND D1.DOCNUM IN ";
    }
}
