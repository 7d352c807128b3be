/*
 * Reads the server's change-event queue for one library database, TaskDesc.Item_db, and turns
 * relevant events into queued sync tasks or direct edits of local folder tables.
 * getChangeEventList reads the saved queue position, filters by the local DORVIZO_PROJECTS tree
 * IDs and lazily yields events page by page, storing the new position after each fully consumed
 * page. When events are unsupported, too many or expired, it queues a full sync and yields
 * nothing. InternalPerform loads caches of local documents and folders on the first event and
 * dispatches on object type and action. Cache Updated flags stop one item being queued twice per
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Com.Jaldenex.WorkSite.DmsCOM;
using System.Text;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite.IO;
using Com.Jaldenex.MobileMode.OffSite;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    using Tasks = Com.Jaldenex.MobileMode.Db.Tasks;

    /// <summary>
    /// Every task written in this class copies Doc_saved_search_id, Latest_version_only and
    /// Group_id from TaskDesc and sets Tree_depth one deeper than TaskDesc.Tree_depth. Failures are
    /// reported through Success and an early return. Counts of written tasks go into
    /// m_TasksCreated, indexed by the SyncTaskType value.
    /// </summary>
    class ChangeEventConsumptionTask : SyncTask
    {
        /// <summary>
        /// Most debug messages below test IsDebugEnabled first, so their strings are built only
        /// when debug logging is on.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(typeof(ChangeEventConsumptionTask));
        /// <summary>
        /// Second switch for the per-object-type debug lines in the dispatcher: they are written
        /// only when this is true and debug logging is on. It starts false and nothing in this
        /// class assigns it.
        /// </summary>
        private static bool ms_bLogEventTypes = false;

        /// <summary>
        /// lRet carries a signed error code, so it is cast to uint before it is compared with these
        /// constants. The cast runs unchecked by default and keeps the low 32 bits, so a negative
        /// code matches its unsigned form. The first constant is checked after reading the queue
        /// position, the second after each page request.
        /// </summary>
        private const uint ChangeEventsNotSupportedError = 0x800400CA;
        private const uint ChangeEventQueuePositionExpiredError = 0x80040155;

        private bool anyChanges { get; set; }

        /// <summary>
        /// Cached view of one local DORVIZO_DOCMASTER row, together with a per-run Updated flag.
        /// </summary>
        internal class DocmasterCacheItem
        {
            /// <summary>
            /// Kept as double so it matches the outer key type of dbContent_Docmaster; int ids from
            /// change events convert implicitly when used as lookup keys.
            /// </summary>
            internal double Docnum { get; set; }
            internal int Version { get; set; }
            internal DateTime? EditWhen { get; set; }
            internal DateTime? EditProfileWhen { get; set; }
            /// <summary>
            /// True when the local row has MODIFIED_OFFLINE or IGNORE_DURING_SYNC equal to "Y" in
            /// any letter case. The handlers that re-fetch existing versions skip such rows.
            /// </summary>
            internal bool Ignore { get; set; }
            /// <summary>
            /// Starts false on load and is set once a task has been queued for this version during
            /// the current run. DELETE, MOVE, COPY, ALIAS and CUT document events, and
            /// checkout-list events, skip versions already marked.
            /// </summary>
            internal bool Updated { get; set; }
        }

        /// <summary>
        /// Cached view of one local DORVIZO_PROJECTS row, keyed in dbContent_DORVIZO_PROJECTS by
        /// Prj_ID. Ignore and Updated follow the same rules as in DocmasterCacheItem.
        /// </summary>
        internal class ProjectsCacheItem
        {
            /// <summary>
            /// PRJ_ID is cast to int here, so the cache key matches the int objectId of project
            /// events.
            /// </summary>
            internal int Prj_ID { get; set; }
            internal DateTime? EditWhen { get; set; }
            internal bool Ignore { get; set; }
            internal bool Updated { get; set; }
        }

        internal class ProjectItemsCacheItem
        {
            internal int Prj_ID { get; set; }
            internal int Item_ID { get; set; }
            internal string Item_DB { get; set; }
            internal int? Version { get; set; }
            internal bool Ignore { get; set; }
            internal bool Updated { get; set; }
        }

        /// <summary>
        /// Row shape for the raw TREE_ID query; DataContext.ExecuteQuery fills properties whose
        /// names match the result columns.
        /// </summary>
        internal class TreeIdCacheItem
        {
            internal int TREE_ID { get; set; }
        }

		/// <summary>
		/// Consumes the change events for TaskDesc.Item_db. shouldStop_ is polled through
		/// shouldAbort before the first query, before and after each event's progress step, and
		/// between the cache loads; a stop request ends the run with Success false. Success is left
		/// as it was on a normal finish, set false on a failed task write or transaction, and set
		/// true when a full sync is queued.
		/// </summary>
		protected override void InternalPerform( [NotNull] Func<bool> shouldStop_ )
		{
            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() begin"); }

            // Pumps pending Windows messages with Application.DoEvents so a UI on this thread
            // keeps responding during the long loop, then asks the caller whether to stop. It sets
            // Success false itself, so each call site only has to return.
            Func<bool> shouldAbort = delegate
            {
                System.Windows.Forms.Application.DoEvents();
                if( shouldStop_() ) 
                {
                    if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() aborted"); }
                    Success = false;
                    return true;
                }
                return false;
            };

            // These caches stay null until the first event arrives. Every handler that reads them
            // runs after that load in the same iteration, so the null is not dereferenced.
            IDictionary<double, IDictionary<int, DocmasterCacheItem>> dbContent_Docmaster = null;
            IDictionary<int, ProjectsCacheItem> dbContent_DORVIZO_PROJECTS = null;
            IDictionary<int, InclusionPathTrees> dbContent_MainInclusionPaths = null;
            // Tree IDs of the user's top-level folders with SUBTYPE "S" and "F". They are looked
            // up only when this library is the primary database and otherwise stay null.
            int? mainRootTreeId = null;
            int? mainInboxTreeId = null;
            // Once-per-run flags. Application tables and the worklist are examined only for the
            // first event of their type; the checkout list only for the first such event that
            // names this user.
            bool bApplicationTablesQueued = false;
            bool bWorklistQueued = false;
            bool bCheckoutListQueued = false;

            if (shouldAbort()) { return; }

            // Distinct tree IDs of local folders, read before any event so getChangeEventList can
            // build its server filter from them. The dispatcher later uses the same set to accept
            // project events.
            var dbContent_TreeIdCache = DBManager.GetData(TaskDesc.Item_db, db => db.ExecuteQuery<TreeIdCacheItem>("SELECT DISTINCT TREE_ID FROM DORVIZO_PROJECTS WHERE TREE_ID IS NOT NULL").Select(x => x.TREE_ID));

            bool bInitializedTables = false;
            // getChangeEventList is an iterator, so no server call is made until this foreach
            // begins. Any return inside the loop disposes the iterator before it saves the queue
            // position for the current page, so that position stays where it was.
            foreach (NRChangeEvent nrChangeEvent in getChangeEventList(dbContent_TreeIdCache))
            {
                if (shouldAbort()) { return; }

                // Counts one finished step per event in the task group. getChangeEventList reports
                // each page's event count to the same group with TaskGroupUtils.WriteTask, and
                // together they drive the progress display.
                TaskGroupUtils.FinishTask(TaskDesc.Group_id, true);
                if (shouldAbort()) { return; }

                // The local tables are loaded only when the first event arrives. A run with no
                // events never reads DORVIZO_DOCMASTER or DORVIZO_PROJECTS.
                if (!bInitializedTables)
                {
                    // Builds a docnum to version to row map. A docnum with versions 1 and 2 gives
                    // one outer entry holding two inner entries; a repeated docnum and version
                    // pair overwrites the earlier item.
                    dbContent_Docmaster = new Dictionary<double, IDictionary<int, DocmasterCacheItem>>();
                    foreach (DocmasterCacheItem i in DBManager.GetData(TaskDesc.Item_db, db => 
                                from p in db.DORVIZO_DOCMASTER 
                                select new DocmasterCacheItem() 
                                { 
                                    Docnum = p.DOCNUM, 
                                    Version = p.VERSION,
                                    EditWhen = p.EDITWHEN, 
                                    EditProfileWhen = p.EDITPROFILEWHEN,
                                    Ignore = (p.MODIFIED_OFFLINE.ToUpper() == "Y" || p.IGNORE_DURING_SYNC.ToUpper() == "Y"),
                                    Updated = false,
                                }))
                    {
                        if (!dbContent_Docmaster.ContainsKey(i.Docnum))
                        {
                            dbContent_Docmaster[i.Docnum] = new Dictionary<int, DocmasterCacheItem>();
                        }
                        dbContent_Docmaster[i.Docnum][i.Version] = i;
                    }

                    if (shouldAbort()) { return; }

                    // ToDictionary needs PRJ_ID to be unique and throws ArgumentException on a
                    // repeated key. Updated starts false so every folder can be queued once.
                    dbContent_DORVIZO_PROJECTS = DBManager.GetData(TaskDesc.Item_db, db =>
                                from p in db.DORVIZO_PROJECTS 
                                select new ProjectsCacheItem() 
                                { 
                                    Prj_ID = (int)p.PRJ_ID, 
                                    EditWhen = p.EDITWHEN,
                                    Ignore = (p.MODIFIED_OFFLINE.ToUpper() == "Y" || p.IGNORE_DURING_SYNC.ToUpper() == "Y"),
                                    Updated = false,
                                }).ToDictionary(i => i.Prj_ID);
                    
                    if (shouldAbort()) { return; }

                    // The main root and inbox trees are only looked up in the primary database.
                    // FirstOrDefault over an int? projection yields null when the user owns no
                    // matching top-level folder.
                    if (PrimaryDatabaseName == TaskDesc.Item_db)
                    {
                        mainRootTreeId = DBManager.GetDatum(TaskDesc.Item_db, db => db.DORVIZO_PROJECTS.Where(p => p.PRJ_OWNER == UserName && p.PRJ_PID == (double)0 && p.TYPE == 0 && p.SUBTYPE == "S").Select(p => (int?)p.TREE_ID).FirstOrDefault());
                        mainInboxTreeId = DBManager.GetDatum(TaskDesc.Item_db, db => db.DORVIZO_PROJECTS.Where(p => p.PRJ_OWNER == UserName && p.PRJ_PID == (double)0 && p.TYPE == 0 && p.SUBTYPE == "F").Select(p => (int?)p.TREE_ID).FirstOrDefault());
                    }
                    // Inclusion-path trees for this database come from the main database, keyed by
                    // TREE_ID; a repeated TREE_ID would make ToDictionary throw.
                    dbContent_MainInclusionPaths = DBManager.GetMainData(db => db.InclusionPathTrees.Where(x => x.DatabaseName == TaskDesc.Item_db)).ToDictionary(x => x.TREE_ID);

                    // Set only after all caches load. An abort before this point returns from the
                    // method, so half-built caches are never used.
                    bInitializedTables = true;
                }

                // Object types not listed fall to the default branch, which logs the event and
                // moves on.
                switch (nrChangeEvent.objectType)
                {
                    #region NRChangeEventObjectType.Document

                    // Document events act only on documents already present in the local
                    // DORVIZO_DOCMASTER cache; anything else queues nothing.
                    case NRChangeEventObjectType.NR_CE_DOCUMENT:
                        if (ms_bLogEventTypes)
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.Document"); }
                        }
                        switch (nrChangeEvent.ActionType)
                        {
                            case NRChangeEventActionType.NR_CEA_ADD:
                                // ADD queues a content download only for a new version of a
                                // document held locally. With local docnum 500 at versions 1 and
                                // 2, an ADD for 500 version 3 queues it, while an ADD for 600 or
                                // for 500 version 2 does nothing. Ignore is not checked, since the
                                // new version has no cached entry.
                                if (dbContent_Docmaster.ContainsKey(nrChangeEvent.objectId) && !dbContent_Docmaster[nrChangeEvent.objectId].ContainsKey(nrChangeEvent.ObjectVersion))
                                {
                                    // A failed task write ends the whole run with Success false,
                                    // and events after this one are not processed.
                                    if (!SyncTaskUtils.WriteTask(new Tasks
                                                               {
                                                                   Item_db = TaskDesc.Item_db,
                                                                   Item_id = nrChangeEvent.objectId,
                                                                   Item_version = nrChangeEvent.ObjectVersion,
                                                                   Task_type = (int)SyncTaskType.DocContent,
                                                                   Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                   Latest_version_only = TaskDesc.Latest_version_only,
                                                                   Should_recurse = "Y",
                                                                   Tree_depth = TaskDesc.Tree_depth + 1,
                                                                   Group_id = TaskDesc.Group_id,
                                                               }))
                                    {
                                        if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                        Success = false;
                                        return;
                                    }
                                    m_TasksCreated[(int)SyncTaskType.DocContent]++;

                                    // Prevent another event further down from queuing this document
                                    if (!dbContent_Docmaster.ContainsKey(nrChangeEvent.objectId)) { dbContent_Docmaster[nrChangeEvent.objectId] = new Dictionary<int, DocmasterCacheItem>(); }
                                    if (!dbContent_Docmaster[nrChangeEvent.objectId].ContainsKey(nrChangeEvent.ObjectVersion))
                                    {
                                        // Adds a placeholder for the new version with the current
                                        // time and Ignore false, then marks it Updated, so later
                                        // events in this run that re-fetch versions skip it.
                                        dbContent_Docmaster[nrChangeEvent.objectId][nrChangeEvent.ObjectVersion] = new DocmasterCacheItem()
                                        {
                                            Docnum = nrChangeEvent.objectId,
                                            Version = nrChangeEvent.ObjectVersion,
                                            EditWhen = DateTime.Now,
                                            EditProfileWhen = DateTime.Now,
                                            Ignore = false,
                                        };
                                    }
                                    dbContent_Docmaster[nrChangeEvent.objectId][nrChangeEvent.ObjectVersion].Updated = true;
                                }
                                break;

                            // These actions re-fetch the local versions of the document. An event
                            // version below 1 selects every local version: for local 500 at
                            // versions 1 and 2, version 0 queues both and version 2 queues only
                            // version 2. Ignored or already queued versions are skipped.
                            case NRChangeEventActionType.NR_CEA_DELETE:
                            case NRChangeEventActionType.NR_CEA_MOVE:
                            case NRChangeEventActionType.NR_CEA_COPY:
                            case NRChangeEventActionType.NR_CEA_ALIAS:
                            case NRChangeEventActionType.NR_CEA_CUT:
                                if (dbContent_Docmaster.ContainsKey(nrChangeEvent.objectId))
                                {
                                    // Only the Updated property of a value changes inside this
                                    // loop, never the dictionary's keys, so enumerating Keys stays
                                    // valid.
                                    foreach (int nDocVersion in dbContent_Docmaster[nrChangeEvent.objectId].Keys)
                                    {
                                        if (nrChangeEvent.ObjectVersion < 1 || nrChangeEvent.ObjectVersion == nDocVersion)
                                        {
                                            if (!dbContent_Docmaster[nrChangeEvent.objectId][nDocVersion].Ignore && !dbContent_Docmaster[nrChangeEvent.objectId][nDocVersion].Updated)
                                            {
                                                if (!SyncTaskUtils.WriteTask(new Tasks
                                                                           {
                                                                               Item_db = TaskDesc.Item_db,
                                                                               Item_id = nrChangeEvent.objectId,
                                                                               Item_version = nDocVersion,
                                                                               Task_type = (int)SyncTaskType.DocContent,
                                                                               Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                               Latest_version_only = TaskDesc.Latest_version_only,
                                                                               Should_recurse = "Y",
                                                                               Tree_depth = TaskDesc.Tree_depth + 1,
                                                                               Group_id = TaskDesc.Group_id,
                                                                           }))
                                                {
                                                    if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                    Success = false;
                                                    return;
                                                }
                                                m_TasksCreated[(int)SyncTaskType.DocContent]++;

                                                // Prevent another event further down from queuing this document
                                                dbContent_Docmaster[nrChangeEvent.objectId][nDocVersion].Updated = true;
                                            }
                                        }
                                    }
                                }
                                break;

                            default:
                                // Any other document action is logged and skipped.
                                log.Debug(MMR.TheFollowingChangeEventWillBeIgnored + " (" + TaskDesc.Item_db + ") " + DmsComUtils.Dump(nrChangeEvent));
                                break;
                        }
                        break;

                    #endregion

                    #region NRChangeEventObjectType.Project

                    case NRChangeEventObjectType.NR_CE_PROJECT:
                        // Project events count only when the event's tree holds local folders or
                        // is a main inclusion path for this database. The server filter is built
                        // from the first set only; the second check also admits inclusion-path
                        // trees.
                        if (dbContent_TreeIdCache.Contains(nrChangeEvent.TreeID) || dbContent_MainInclusionPaths.ContainsKey(nrChangeEvent.TreeID))
                        {
                            if (ms_bLogEventTypes)
                            {
                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.Project"); }
                            }
                            switch (nrChangeEvent.ActionType)
                            {
                                // A new folder queues nothing by itself.
                                case NRChangeEventActionType.NR_CEA_ADD:
                                    break;

                                case NRChangeEventActionType.NR_CEA_DELETE:
                                    // Deletion is considered only for a cached folder that is not
                                    // ignored; a folder already removed from the cache earlier in
                                    // this run fails the first test.
                                    if (dbContent_DORVIZO_PROJECTS.Keys.Contains(nrChangeEvent.objectId) && !dbContent_DORVIZO_PROJECTS[nrChangeEvent.objectId].Ignore)
                                    {
                                        NRFolderEx proEx;
                                        long lRet = -1;
                                        proEx = null;
                                        if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() - OnlineDMS.Dms.SelectFolderEx : Database " + TaskDesc.Item_db + ", Folder ID: " + nrChangeEvent.objectId); }
                                        // The folder is treated as deleted only when
                                        // SelectFolderEx fails for it; a folder the server still
                                        // returns keeps its local rows.
                                        if (!DmsComUtils.CallWithResult(log, "SelectFolderEx", ref lRet, () => OnlineDMS.Dms.SelectFolderEx(TaskDesc.Item_db, nrChangeEvent.objectId, out proEx)))
                                        {
                                            if (!DBManager.RunTrans(TaskDesc.Item_db, db =>
                                            {
                                                // Re-reads the row inside the transaction, limited
                                                // to rows not modified offline, and returns false
                                                // without deleting when no such row exists.
                                                DORVIZO_PROJECTS p = db.DORVIZO_PROJECTS.Where(f => f.PRJ_ID == nrChangeEvent.objectId && f.MODIFIED_OFFLINE.ToUpper() != "Y").SingleOrDefault();
                                                if (p == null)
                                                {
                                                    return false;
                                                }
                                                // objectId is an int, so the appended text is a
                                                // plain number: for folder 42 this gives DELETE FROM
                                                // DORVIZO_PROJECTS WHERE PRJ_ID = 42 AND
                                                // MODIFIED_OFFLINE <> 'Y'.
                                                string deleteCommandProjects = new StringBuilder()
                                                    .Append("DELETE FROM DORVIZO_PROJECTS")
                                                    .Append(" WHERE ")
                                                    .Append("PRJ_ID = ").Append(nrChangeEvent.objectId)
                                                    .Append(" AND ")
                                                    .Append("MODIFIED_OFFLINE <> 'Y'")
                                                    .ToString();
                                                db.ExecuteCommand(deleteCommandProjects);
                                                // The folder's item links are removed in the same
                                                // transaction as the folder row, so no orphaned
                                                // DORVIZO_PROJECT_ITEMS rows remain for it.
                                                string deleteCommandProjectItems = new StringBuilder()
                                                    .Append("DELETE FROM DORVIZO_PROJECT_ITEMS")
                                                    .Append(" WHERE ")
                                                    .Append("PRJ_ID = ").Append(nrChangeEvent.objectId)
                                                    .ToString();
                                                db.ExecuteCommand(deleteCommandProjectItems);
                                                return true;
                                            }))
                                            {
                                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                Success = false;
                                                return;
                                            }

                                            // Prevent another event further down from queuing this project
                                            dbContent_DORVIZO_PROJECTS.Remove(nrChangeEvent.objectId);

                                            // When the deleted folder sat in a main inclusion path
                                            // tree, the post-hoc path and cleanup passes are
                                            // turned on through the SyncManager flags.
                                            if (dbContent_MainInclusionPaths.ContainsKey(nrChangeEvent.TreeID))
                                            {
                                                SyncManager.ShouldRunPostHocPaths = true;
                                                SyncManager.ShouldRunCleanup = true;
                                            }
                                        }
                                    }
                                    break;

                                case NRChangeEventActionType.NR_CEA_DELETESHORTCUTTARGET:
                                    // Shortcut-target deletion on a cached, usable folder
                                    // re-queues that folder, unless it was already queued this
                                    // run.
                                    if (dbContent_DORVIZO_PROJECTS.Keys.Contains(nrChangeEvent.objectId) && !dbContent_DORVIZO_PROJECTS[nrChangeEvent.objectId].Ignore && !dbContent_DORVIZO_PROJECTS[nrChangeEvent.objectId].Updated)
                                    {                                     
                                        DORVIZO_PROJECTS proj = null;
                                        // The full row is re-read because the cache holds neither
                                        // TREE_ID nor SELECTION_STATE.
                                        proj = DBManager.GetData(TaskDesc.Item_db, db => db.DORVIZO_PROJECTS.Where(f => f.PRJ_ID == nrChangeEvent.objectId)).FirstOrDefault();
                                        // Folders whose SELECTION_STATE is "PARENT_OF_INCLUDED"
                                        // are left alone, as is a row that no longer exists.
                                        if (proj != null && proj.SELECTION_STATE != "PARENT_OF_INCLUDED")
                                        {
                                            bool bWasInMainInclusionPath = proj.TREE_ID == mainRootTreeId;
                                            // Task type follows the folder's tree: the main root
                                            // tree gives UpdateMainItemsOnDiff, the main inbox
                                            // tree gives UpdateInclusionPath, and anything else
                                            // gives ItemList. With mainRootTreeId 5 and
                                            // mainInboxTreeId 9, a folder in tree 9 gets
                                            // UpdateInclusionPath and one in tree 12 gets
                                            // ItemList.
                                            SyncTaskType syncTaskType = bWasInMainInclusionPath ? SyncTaskType.UpdateMainItemsOnDiff : (proj.TREE_ID == mainInboxTreeId ? SyncTaskType.UpdateInclusionPath : SyncTaskType.ItemList);
                                            if (!SyncTaskUtils.WriteTask(new Tasks
                                            {
                                                Item_db = TaskDesc.Item_db,
                                                Item_id = nrChangeEvent.objectId,
                                                Task_type = (int)syncTaskType,
                                                Should_recurse = "Y",
                                                Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                Latest_version_only = TaskDesc.Latest_version_only,
                                                Tree_depth = TaskDesc.Tree_depth + 1,
                                                Group_id = TaskDesc.Group_id,
                                            }))
                                            {
                                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                Success = false;
                                                return;
                                            }
                                            // Any folder re-queued here also turns on the post-hoc
                                            // path and cleanup passes; the flags are set only
                                            // after the write succeeds.
                                            SyncManager.ShouldRunPostHocPaths = true;
                                            SyncManager.ShouldRunCleanup = true;
                                            m_TasksCreated[(int)syncTaskType]++;

                                            // Prevent another event further down from queuing this project
                                            dbContent_DORVIZO_PROJECTS[nrChangeEvent.objectId].Updated = true;
                                        }
                                    }
                                    else if (dbContent_MainInclusionPaths.ContainsKey(nrChangeEvent.TreeID))
                                    {
                                        // Here the folder is not usable from the cache, but its
                                        // tree is a main inclusion path. The event's related
                                        // object names the shortcut folder, which may live in
                                        // another database; an empty RelatedObjectDb falls back to
                                        // this one.
                                        NRFolderEx subfolder;
                                        long lRet = -1;
                                        subfolder = null;
                                        string strSubfolderDB = nrChangeEvent.RelatedObjectDb;
                                        if (strSubfolderDB == null || strSubfolderDB.Length < 1)
                                        {
                                            strSubfolderDB = TaskDesc.Item_db;
                                        }
                                        System.Int32 subfolderID = nrChangeEvent.RelatedObjectID;
                                        if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() - OnlineDMS.Dms.SelectFolderEx : Database " + strSubfolderDB + ", Folder ID: " + subfolderID); }
                                        // Only a successful lookup that returns a folder goes on;
                                        // any failure leaves the event with no effect.
                                        if (DmsComUtils.CallWithResult(log, "SelectFolderEx", ref lRet, () => OnlineDMS.Dms.SelectFolderEx(strSubfolderDB, subfolderID, out subfolder)))
                                        {
                                            if (subfolder != null)
                                            {
                                                // An empty shortcut target ID means there is nothing
                                                // to check. Double.Parse throws on text that is not
                                                // a number.
                                                string strShortCutTargetExtForID = subfolder.GetByID(NRFolderExValue.NR_CEV_SHORTCUTTARGET_EXTFORID);
                                                if (strShortCutTargetExtForID.Length >= 1)
                                                {
                                                    double shortcutTargetID = Double.Parse(strShortCutTargetExtForID);
                                                    // The target database name is upper-cased and
                                                    // defaults to this database when empty. For target
                                                    // 77 with no database, the local DORVIZO_PROJECTS of
                                                    // TaskDesc.Item_db is searched for PRJ_ID 77.
                                                    String strShortcutTargetDBID = subfolder.GetByID(NRFolderExValue.NR_CEV_SHORTCUTTARGET_EXTDBID).ToUpper();
                                                    if (strShortcutTargetDBID.Length < 1)
                                                    {
                                                        strShortcutTargetDBID = TaskDesc.Item_db;
                                                    }

                                                    DORVIZO_PROJECTS result = DBManager.GetDatum(strShortcutTargetDBID, db => db.DORVIZO_PROJECTS.Where(x => x.PRJ_ID == shortcutTargetID).FirstOrDefault());
                                                    // If the target is present locally, only the
                                                    // post-hoc path and cleanup flags are set; no task
                                                    // is queued.
                                                    if (result != null)
                                                    {
                                                        SyncManager.ShouldRunPostHocPaths = true;
                                                        SyncManager.ShouldRunCleanup = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;

                                case NRChangeEventActionType.NR_CEA_MOVE:
                                case NRChangeEventActionType.NR_CEA_COPY:
                                case NRChangeEventActionType.NR_CEA_CUT:
                                    {
                                        // Starts with the moved, copied or cut folder itself.
                                        int nProjectToUpdate = nrChangeEvent.objectId;
                                        bool bProjectIsCached = dbContent_DORVIZO_PROJECTS.Keys.Contains(nProjectToUpdate) && !dbContent_DORVIZO_PROJECTS[nProjectToUpdate].Ignore && !dbContent_DORVIZO_PROJECTS[nProjectToUpdate].Updated;
                                        // If that folder is not usable from the cache but its tree
                                        // holds local folders, the server is asked for its parent,
                                        // and the parent is re-queued instead: folder 300 not
                                        // cached with cached parent 120 gives a task for 120. Each
                                        // break here leaves the whole switch, skipping the event
                                        // when the lookup fails or no parent ID is given.
                                        if (!bProjectIsCached && dbContent_TreeIdCache.Contains(nrChangeEvent.TreeID))
                                        {
                                            NRFolderEx proEx;
                                            long lRet = -1;
                                            proEx = null;
                                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() - OnlineDMS.Dms.SelectFolderEx : Database " + TaskDesc.Item_db + ", Folder ID: " + nProjectToUpdate); }
                                            if (!DmsComUtils.CallWithResult(log, "SelectFolderEx", ref lRet, () => OnlineDMS.Dms.SelectFolderEx(TaskDesc.Item_db, nProjectToUpdate, out proEx)) || null == proEx)
                                            {
                                                break;
                                            }
                                            string strParentProjectIDExtForID = proEx.GetByID(NRFolderExValue.NR_CEV_PARENT_ID);
                                            if (strParentProjectIDExtForID.Length < 1)
                                            {
                                                break;
                                            }
                                            // Int32.Parse throws when the parent ID is not an
                                            // integer.
                                            nProjectToUpdate = Int32.Parse(strParentProjectIDExtForID);
                                            bProjectIsCached = dbContent_DORVIZO_PROJECTS.Keys.Contains(nProjectToUpdate) && !dbContent_DORVIZO_PROJECTS[nProjectToUpdate].Ignore && !dbContent_DORVIZO_PROJECTS[nProjectToUpdate].Updated;
                                        }
                                        if (bProjectIsCached)
                                        {
                                            DORVIZO_PROJECTS p = null;
                                            // The row is re-read for TREE_ID and SELECTION_STATE;
                                            // a row gone since the cache was loaded is skipped.
                                            p = DBManager.GetDatum(TaskDesc.Item_db, db => db.DORVIZO_PROJECTS.Where(f => f.PRJ_ID == nProjectToUpdate).FirstOrDefault());
                                            if (p != null)
                                            {
                                                bool bWasInMainInclusionPath = p.TREE_ID == mainRootTreeId;
                                                // Same tree-based task type choice as for
                                                // shortcut-target deletion. Only an "INCLUDED"
                                                // folder is re-listed recursively; any other
                                                // selection state gets Should_recurse "N".
                                                SyncTaskType syncTaskType = bWasInMainInclusionPath ? SyncTaskType.UpdateMainItemsOnDiff : (p.TREE_ID == mainInboxTreeId ? SyncTaskType.UpdateInclusionPath : SyncTaskType.ItemList);
                                                if (!SyncTaskUtils.WriteTask(new Tasks
                                                                       {
                                                                           Item_db = TaskDesc.Item_db,
                                                                           Item_id = nProjectToUpdate,
                                                                           Task_type = (int)syncTaskType,
                                                                           Should_recurse = (p.SELECTION_STATE == "INCLUDED") ? "Y" : "N",
                                                                           Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                           Latest_version_only = TaskDesc.Latest_version_only,
                                                                           Tree_depth = TaskDesc.Tree_depth + 1,
                                                                           Group_id = TaskDesc.Group_id,
                                                                       }))
                                                {
                                                    if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                    Success = false;
                                                    return;
                                                }
                                                m_TasksCreated[(int)syncTaskType]++;

                                                // Prevent another event further down from queuing this project
                                                dbContent_DORVIZO_PROJECTS[nProjectToUpdate].Updated = true;

                                                SyncManager.ShouldRunPostHocPaths = true;
                                                SyncManager.ShouldRunCleanup = true;
                                            }
                                        }
                                    }
                                    break;

                                case NRChangeEventActionType.NR_CEA_SYNCCHANGE:
                                    // SyncChange on a cached folder, whose Ignore flag is not
                                    // checked here, adds the related document link locally. This
                                    // happens only after the server confirms the document is in
                                    // the folder.
                                    if (dbContent_DORVIZO_PROJECTS.Keys.Contains(nrChangeEvent.objectId))
                                    {
                                        if (isDocumentInFolder(nrChangeEvent.objectId, nrChangeEvent.RelatedObjectID, nrChangeEvent.RelatedObjectDb.ToUpper()))
                                        {
                                            // The document number and version come from the
                                            // related object; its database is upper-cased and
                                            // defaults to this database when empty.
                                            int? nDocnum = nrChangeEvent.RelatedObjectID;
                                            int? nVersion = nrChangeEvent.RelatedObjectVersion;
                                            string docdb = nrChangeEvent.RelatedObjectDb.ToUpper();
                                            if (docdb.Length < 1)
                                            {
                                                docdb = TaskDesc.Item_db;
                                            }
                                            // A version below 1 is replaced by the server's latest
                                            // version number, returned through lRet: version 0
                                            // with latest 4 becomes 4. A latest value below 1
                                            // means the version is gone and the event is skipped;
                                            // a failed call ends the run.
                                            if (nVersion < 1)
                                            {
                                                long lRet = -1;
                                                if (!DmsComUtils.CallWithResult(log, "GetLatestVersionNumber", ref lRet, () => OnlineDMS.Dms.GetLatestVersionNumber(docdb, nDocnum.ToString())))
                                                {
                                                    if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                    Success = false;
                                                    return;
                                                }

                                                if (lRet < 1)
                                                {
                                                    // Version was removed
                                                    break;
                                                }

                                                nVersion = (int)lRet;
                                            }

                                            // Links to documents in this library are stored with
                                            // an empty ITEM_DB. Links to another library store its
                                            // name, matched here in upper case against docdb.
                                            Func<DORVIZO_PROJECT_ITEMS, bool> dbwhere = null;
                                            // Same library when the upper-cased document database
                                            // equals TaskDesc.Item_db exactly as stored.
                                            bool bSameLibrary = docdb.Length == 0 || docdb == TaskDesc.Item_db;
                                            if (bSameLibrary)
                                            {
                                                dbwhere = delegate (DORVIZO_PROJECT_ITEMS pi)
                                                          {
                                                              return string.IsNullOrEmpty(pi.ITEM_DB);
                                                          };
                                            }
                                            else
                                            {
                                                dbwhere = delegate (DORVIZO_PROJECT_ITEMS pi) 
                                                          {
                                                              return pi.ITEM_DB != null && pi.ITEM_DB.ToUpper() == docdb;
                                                          }; 
                                            }
                                            // Inside one transaction: if a link for this folder
                                            // and docnum already exists for the matching library,
                                            // the lambda returns false and nothing is inserted.
                                            if (!DBManager.RunTrans(TaskDesc.Item_db, db =>
                                            {
                                                if (db.DORVIZO_PROJECT_ITEMS.Where(pi => pi.PRJ_ID == nrChangeEvent.objectId && pi.ITEM_ID == nDocnum).Where(dbwhere).Any())
                                                {
                                                    return false;
                                                }
                                                // The new SID is one above the current maximum, or 1
                                                // for an empty table: a maximum SID of 41 gives 42.
                                                int maxSid = 1;
                                                if (db.DORVIZO_PROJECT_ITEMS.Any())
                                                {
                                                    maxSid = db.DORVIZO_PROJECT_ITEMS.Select(pi => pi.SID).Max() + 1;
                                                }
                                                // Same-library links get ITEMTYPE "D", an empty
                                                // REFERENCE_TYPE and a null ITEM_DB. Cross-library
                                                // links swap those, with REFERENCE_TYPE "D" and
                                                // ITEM_DB set to the document's database. VERSION is
                                                // stored only when positive, otherwise null.
                                                db.DORVIZO_PROJECT_ITEMS.InsertOnSubmit(new DORVIZO_PROJECT_ITEMS
                                                {
                                                    SID = maxSid,
                                                    PRJ_ID = nrChangeEvent.objectId,
                                                    ITEM_ID = nDocnum.Value,
                                                    VERSION = nVersion > 0 ? nVersion : null,
                                                    ITEMTYPE = !bSameLibrary ? "" : "D",
                                                    REFERENCE_TYPE = !bSameLibrary ? "D" : "",
                                                    ITEM_DB = !bSameLibrary ? docdb : null,
                                                    INSERT_TS = DateTime.Now,
                                                    OFFSITE_INSERT_TS = DateTime.Now,
                                                    IGNORE_DURING_SYNC = "N",
                                                    MODIFIED_OFFLINE = "N",
                                                    DELETED_OFFLINE = "N",
                                                });
                                                return true;
                                            }))
                                            {
                                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                Success = false;
                                                return;
                                            }

                                            // Queues the content download unless the version is
                                            // cached locally and marked Ignore; a document from
                                            // another library is queued even then. For example,
                                            // local 500 version 2 marked Ignore gives no task for
                                            // this library, but a task when docdb names another
                                            // one.
                                            if (!dbContent_Docmaster.ContainsKey(nDocnum ?? 0) || !dbContent_Docmaster[nDocnum ?? 0].ContainsKey(nVersion ?? 0) || !dbContent_Docmaster[nDocnum ?? 0][nVersion ?? 0].Ignore || TaskDesc.Item_db.ToUpper() != docdb && docdb.Length > 0)
                                            {
                                                // A cross-library task targets the document's own
                                                // database; otherwise the upper-cased name of this
                                                // database is used.
                                                string tmpDB = docdb.Length > 0 ? docdb : TaskDesc.Item_db.ToUpper();
                                                if (!SyncTaskUtils.WriteTask(new Tasks
                                                                       {
                                                                           Item_db = tmpDB,
                                                                           Item_id = nDocnum,
                                                                           Item_version = nVersion,
                                                                           Task_type = (int)SyncTaskType.DocContent,
                                                                           Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                           Latest_version_only = TaskDesc.Latest_version_only,
                                                                           Should_recurse = "Y",
                                                                           Tree_depth = TaskDesc.Tree_depth + 1,
                                                                           Group_id = TaskDesc.Group_id,
                                                                       }))
                                                {
                                                    if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                    Success = false;
                                                    return;
                                                }
                                                m_TasksCreated[(int)SyncTaskType.DocContent]++;
                                                // Only same-library documents are marked in the
                                                // cache, because it mirrors this library's
                                                // DORVIZO_DOCMASTER; a placeholder is added when the
                                                // version was not loaded.
                                                if (TaskDesc.Item_db.ToUpper() == docdb || docdb.Length == 0)
                                                {
                                                    // Prevent another event further down from queuing this document
                                                    if (!dbContent_Docmaster.ContainsKey(nDocnum ?? 0)) { dbContent_Docmaster[nDocnum ?? 0] = new Dictionary<int, DocmasterCacheItem>(); }
                                                    if (!dbContent_Docmaster[nDocnum ?? 0].ContainsKey(nVersion ?? 0))
                                                    {
                                                        dbContent_Docmaster[nDocnum ?? 0][nVersion ?? 0] = new DocmasterCacheItem()
                                                        {
                                                            Docnum = nDocnum ?? 0,
                                                            Version = nVersion ?? 0,
                                                            EditWhen = DateTime.Now,
                                                            EditProfileWhen = DateTime.Now,
                                                            Ignore = false,
                                                        };
                                                    }
                                                    dbContent_Docmaster[nDocnum ?? 0][nVersion ?? 0].Updated = true;
                                                }
                                            }
                                        }
                                    }
                                    break;

                                case NRChangeEventActionType.NR_CEA_ISOLATE:
                                    // Isolate on a cached folder removes the local link once the
                                    // server no longer lists the document in that folder; if it is
                                    // still listed, nothing changes.
                                    if (dbContent_DORVIZO_PROJECTS.ContainsKey(nrChangeEvent.objectId))
                                    {
                                        if (!isDocumentInFolder(nrChangeEvent.objectId, nrChangeEvent.RelatedObjectID, nrChangeEvent.RelatedObjectDb.ToUpper()))
                                        {
                                            // Deletes by PRJ_ID and ITEM_ID only, so links to that
                                            // docnum are removed whatever their ITEM_DB or
                                            // VERSION. Folder 42 and document 500 give DELETE FROM
                                            // DORVIZO_PROJECT_ITEMS WHERE PRJ_ID = 42 AND ITEM_ID
                                            // = 500.
                                            string deleteCommand = new StringBuilder()
                                                .Append("DELETE FROM DORVIZO_PROJECT_ITEMS")
                                                .Append(" WHERE ")
                                                .Append("PRJ_ID = ").Append(nrChangeEvent.objectId)
                                                .Append(" AND ")
                                                .Append("ITEM_ID = ").Append(nrChangeEvent.RelatedObjectID)
                                                .ToString();
                                            // The single command runs in a transaction whose
                                            // lambda always returns true.
                                            if (!DBManager.RunTrans(TaskDesc.Item_db, db =>
                                                                                      {
                                                                                          db.ExecuteCommand(deleteCommand);
                                                                                          return true;
                                                                                      }))
                                            {
                                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                                Success = false;
                                                return;
                                            }
                                        }
                                    }
                                    break;

                                default:
                                    log.Debug(MMR.TheFollowingChangeEventWillBeIgnored + " (" + TaskDesc.Item_db + ") " + DmsComUtils.Dump(nrChangeEvent));
                                    break;
                            }
                        }
                        break;

                    #endregion

                    #region NRChangeEventObjectType.ApplicationTables

                    // Application table changes are handled once per run. Only the primary
                    // database writes the three tasks Applications, DocTypes and TypeMaps, each
                    // with Item_id and Item_version -1. The flag is set either way, so later such
                    // events do nothing.
                    case NRChangeEventObjectType.NR_CE_APPLICATIONTABLES:
                        if (ms_bLogEventTypes)
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.ApplicationTables"); }
                        }
                        if (!bApplicationTablesQueued)
                        {
                            if (PrimaryDatabaseName == TaskDesc.Item_db)
                            {
                                if (!SyncTaskUtils.WriteTasks(new SyncTaskType[] { SyncTaskType.Applications, SyncTaskType.DocTypes, SyncTaskType.TypeMaps }.Select(type => new Tasks
                                                                                                           {
                                                                                                               Item_db = TaskDesc.Item_db,
                                                                                                               Item_id = -1,
                                                                                                               Item_version = -1,
                                                                                                               Task_type = (int)type,
                                                                                                               Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                                                               Latest_version_only = TaskDesc.Latest_version_only,
                                                                                                               Should_recurse = "Y",
                                                                                                               Tree_depth = TaskDesc.Tree_depth + 1,
                                                                                                               Group_id = TaskDesc.Group_id
                                                                                                           })))
                                {
                                    if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                    Success = false;
                                    return;
                                }
                                // Each of the three counters goes up by one, matching the three
                                // tasks written together.
                                m_TasksCreated[(int)SyncTaskType.Applications]++;
                                m_TasksCreated[(int)SyncTaskType.DocTypes]++;
                                m_TasksCreated[(int)SyncTaskType.TypeMaps]++;
                            }
                            bApplicationTablesQueued = true;
                        }
                        break;

                    #endregion

                    #region NRChangeEventObjectType.DocumentWorklist

                    case NRChangeEventObjectType.NR_CE_DOCUMENTWORKLIST:
                        if (ms_bLogEventTypes)
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.DocumentWorklist"); }
                        }
                        // Only the first worklist event of the run is examined; the flag is set
                        // whatever that event holds.
                        if (!bWorklistQueued)
                        {
                            // Queues the checked-out list when the event names this user, worklist
                            // sync is allowed for the primary database, and that item is not yet
                            // marked as synced. The mark is set before the write, so a failed
                            // write still leaves it marked.
                            if (nrChangeEvent.objectId == DataComparisonUtils.getUsernum(TaskDesc.Item_db) &&
                                DataComparisonUtils.getItemSyncAllowed(PrimaryDatabaseName, SyncItemType.NR_SIT_WORKLIST) &&
                                !DataComparisonUtils.getHaveSyncedItem(PrimaryDatabaseName, SyncItemType.NR_SIT_WORKLIST))
                            {
                                DataComparisonUtils.setHaveSyncedItem(PrimaryDatabaseName, SyncItemType.NR_SIT_WORKLIST);
                                if (!SyncTaskUtils.WriteTask(new Tasks
                                                           {
                                                               Item_db = TaskDesc.Item_db,
                                                               Task_type = (int)SyncTaskType.ItemListCheckedout,
                                                               Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                               Latest_version_only = TaskDesc.Latest_version_only,
                                                               Should_recurse = "Y",
                                                               Tree_depth = TaskDesc.Tree_depth + 1,
                                                               Group_id = TaskDesc.Group_id
                                                           }))
                                {
                                    if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                    Success = false;
                                    return;
                                }
                                m_TasksCreated[(int)SyncTaskType.ItemListCheckedout]++;
                            }
                            bWorklistQueued = true;
                        }
                        break;

                    #endregion

                    #region NRChangeEventObjectType.DocumentCheckoutList

                    case NRChangeEventObjectType.NR_CE_DOCUMENTCHECKOUTLIST:
                        if (ms_bLogEventTypes)
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.DocumentCheckoutList"); }
                        }
                        // An event naming this user queues the checkout list once per run. It uses
                        // the same allowed and not-yet-synced checks as the worklist, with the
                        // mark set before the write.
                        if (nrChangeEvent.objectId == DataComparisonUtils.getUsernum(TaskDesc.Item_db))
                        {
                            if (!bCheckoutListQueued)
                            {
                                if (DataComparisonUtils.getItemSyncAllowed(PrimaryDatabaseName, SyncItemType.NR_SIT_CHECKEDOUTDOCS) && !DataComparisonUtils.getHaveSyncedItem(PrimaryDatabaseName, SyncItemType.NR_SIT_CHECKEDOUTDOCS))
                                {
                                    DataComparisonUtils.setHaveSyncedItem(PrimaryDatabaseName, SyncItemType.NR_SIT_CHECKEDOUTDOCS);
                                    if (!SyncTaskUtils.WriteTask  (new Tasks
                                                                {
                                                                    Item_db = TaskDesc.Item_db,
                                                                    Task_type = (int)SyncTaskType.ItemListCheckout,
                                                                    Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                    Latest_version_only = TaskDesc.Latest_version_only,
                                                                    Should_recurse = "Y",
                                                                    Tree_depth = TaskDesc.Tree_depth + 1,
                                                                    Group_id = TaskDesc.Group_id
                                                                }))
                                    {
                                        if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                        Success = false;
                                        return;
                                    }
                                    m_TasksCreated[(int)SyncTaskType.ItemListCheckout]++;
                                }
                                bCheckoutListQueued = true;
                            }
                        }
                        else if (dbContent_Docmaster.ContainsKey(nrChangeEvent.RelatedObjectID) && dbContent_Docmaster[nrChangeEvent.RelatedObjectID].ContainsKey(nrChangeEvent.RelatedObjectVersion) && !dbContent_Docmaster[nrChangeEvent.RelatedObjectID][nrChangeEvent.RelatedObjectVersion].Ignore && !dbContent_Docmaster[nrChangeEvent.RelatedObjectID][nrChangeEvent.RelatedObjectVersion].Updated)
                        {
                            // Any other user's checkout event re-fetches the related document
                            // version when it is cached, not ignored and not yet queued. The
                            // version must match exactly, so an event version 0 finds nothing
                            // unless version 0 is cached.
                            if (!SyncTaskUtils.WriteTask(new Tasks
                                                       {
                                                           Item_db = TaskDesc.Item_db,
                                                           Item_id = nrChangeEvent.RelatedObjectID,
                                                           Item_version = nrChangeEvent.RelatedObjectVersion,
                                                           Task_type = (int)SyncTaskType.DocContent,
                                                           Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                           Latest_version_only = TaskDesc.Latest_version_only,
                                                           Should_recurse = "Y",
                                                           Tree_depth = TaskDesc.Tree_depth + 1,
                                                           Group_id = TaskDesc.Group_id,
                                                       }))
                            {
                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                Success = false;
                                return;
                            }
                            m_TasksCreated[(int)SyncTaskType.DocContent]++;

                            // Prevent another event further down from queuing this document
                            dbContent_Docmaster[nrChangeEvent.RelatedObjectID][nrChangeEvent.RelatedObjectVersion].Updated = true;
                        }
                        break;

                    #endregion

                    #region NRChangeEventObjectType.User

                    case NRChangeEventObjectType.NR_CE_USER:
                        if (ms_bLogEventTypes)
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.User");}
                        }
                        // A security change on this user stops the run: a full sync is flagged for
                        // this database and a FullSync task is held in memory for the primary
                        // database. Returning here skips all remaining events and the final
                        // cleanup check, and leaves the current page's queue position unsaved.
                        if (nrChangeEvent.objectId == DataComparisonUtils.getUsernum(TaskDesc.Item_db))
                        {
                            // Changed security on this user: requeue full sync
                            SyncTaskUtils.setFullSyncNeeded(TaskDesc.Item_db, true);
                            log.Info("This user's security changed; forcing full sync.");

                            if (!SyncTaskUtils.WriteTaskInMemory(new Tasks
                                                               {
                                                                   Item_db = PrimaryDatabaseName,
                                                                   Task_type = (int)SyncTaskType.FullSync,
                                                                   Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                   Latest_version_only = TaskDesc.Latest_version_only,
                                                                   Should_recurse = "Y",
                                                                   Tree_depth = TaskDesc.Tree_depth + 1,
                                                                   Group_id = TaskDesc.Group_id,
                                                               }))
                            {
                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                Success = false;
                                return;
                            }
                            m_TasksCreated[(int)SyncTaskType.FullSync]++;
                            Success = true;
                            return;
                        }
                        break;

                    #endregion

                    #region NRChangeEventObjectType.Group

                    case NRChangeEventObjectType.NR_CE_GROUP:
                        if (ms_bLogEventTypes)
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.Group"); }
                        }
                        // Group events match on RelatedObjectID rather than objectId; the rest
                        // mirrors the user case and ends the run with Success true.
                        if (nrChangeEvent.RelatedObjectID == DataComparisonUtils.getUsernum(TaskDesc.Item_db))
                        {
                            // Changed security on a group the user is in: requeue full sync
                            SyncTaskUtils.setFullSyncNeeded(TaskDesc.Item_db, true);
                            log.Info("This security changed for a group this user belongs to; forcing full sync.");

                            if (!SyncTaskUtils.WriteTaskInMemory(new Tasks
                                                               {
                                                                   Item_db = PrimaryDatabaseName,
                                                                   Task_type = (int)SyncTaskType.FullSync,
                                                                   Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                   Latest_version_only = TaskDesc.Latest_version_only,
                                                                   Should_recurse = "Y",
                                                                   Tree_depth = TaskDesc.Tree_depth + 1,
                                                                   Group_id = TaskDesc.Group_id,
                                                               }))
                            {
                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                Success = false;
                                return;
                            }
                            m_TasksCreated[(int)SyncTaskType.FullSync]++;
                            Success = true;
                            return;
                        }
                        break;

                    #endregion

                    #region NRChangeEventObjectType.SyncPreferences

                    case NRChangeEventObjectType.NR_CE_SYNCPREFERENCES:
                        if (ms_bLogEventTypes)
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() NRChangeEventObjectType.SyncPreferences"); }
                        }
                        // Same full-sync path as the user case, here for a change to this user's
                        // sync preferences.
                        if (nrChangeEvent.objectId == DataComparisonUtils.getUsernum(TaskDesc.Item_db))
                        {
                            // Changed sync preferences for this user: requeue full sync
                            SyncTaskUtils.setFullSyncNeeded(TaskDesc.Item_db, true);
                            log.Info("This user's sync preferences changed; forcing full sync.");

                            if (!SyncTaskUtils.WriteTaskInMemory(new Tasks
                                                               {
                                                                   Item_db = PrimaryDatabaseName,
                                                                   Task_type = (int)SyncTaskType.FullSync,
                                                                   Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                                   Latest_version_only = TaskDesc.Latest_version_only,
                                                                   Should_recurse = "Y",
                                                                   Tree_depth = TaskDesc.Tree_depth + 1,
                                                                   Group_id = TaskDesc.Group_id,
                                                               }))
                            {
                                if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                                Success = false;
                                return;
                            }
                            m_TasksCreated[(int)SyncTaskType.FullSync]++;
                            Success = true;
                            return;
                        }
                        break;
                    #endregion                       

                    // Other object types are logged and skipped.
                    default:
                        log.Debug(MMR.TheFollowingChangeEventWillBeIgnored + " (" + TaskDesc.Item_db + ") " + DmsComUtils.Dump(nrChangeEvent));
                        break;
                }
            }
            // Any task counted in m_TasksCreated turns on the cleanup pass. A full sync queued
            // inside getChangeEventList also counts, since that iterator bumps the same counter
            // before yielding nothing.
            if( m_TasksCreated.Any(x => x > 0) )
            {
                SyncManager.ShouldRunCleanup = true;
            }
            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() end"); }
        }

        /// <summary>
        /// Gets the change events of the database from the server queue, filtered to the given folder trees.
        /// If the server does not support change events, has too many queued events, or the queue position expired,
        /// a full sync is queued instead and no events are returned.
        /// </summary>
        /// <returns>Change events from the saved queue ID up to the current time</returns>
        [NotNull]
        internal IEnumerable<NRChangeEvent> getChangeEventList([NotNull] IEnumerable<int> treeidcache_)
        {
            // An empty ID is the starting value; GetChangeEventQueueLatestID replaces it with the
            // saved position of QueueName.
            string strLatestEventID = "";
            long lRet = 0;

            // The final delegate receives the failure, copies its ErrorCode into lRet and returns
            // true, so the check below sees the server's code instead of the initial 0.
            DmsComUtils.CallWithResult(log, "GetChangeEventQueueLatestID", ref lRet, () => OnlineDMS.Dms.GetChangeEventQueueLatestID(TaskDesc.Item_db, QueueName, out strLatestEventID), x => { lRet = x.ErrorCode; return true; });
            if (0 != lRet)
            {
                // Only the not-supported code is turned into a full sync; any other error yields
                // nothing with Success false. Either way the caller's loop ends at once.
                if (ChangeEventsNotSupportedError == (uint)lRet)
                {
                    SyncTaskUtils.setFullSyncNeeded(TaskDesc.Item_db, true);
                    log.Info("This database doesn't support change events; forcing full sync.");

                    // The FullSync task is held in memory for the primary database, as in the
                    // other full-sync paths. Success is true because the fallback was queued.
                    if (!SyncTaskUtils.WriteTaskInMemory(new Tasks
                                                       {
                                                           Item_db = PrimaryDatabaseName,
                                                           Task_type = (int)SyncTaskType.FullSync,
                                                           Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                           Latest_version_only = TaskDesc.Latest_version_only,
                                                           Should_recurse = "Y",
                                                           Tree_depth = TaskDesc.Tree_depth + 1,
                                                           Group_id = TaskDesc.Group_id,
                                                       }))
                    {
                        if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                        Success = false;
                        yield break;
                    }
                    m_TasksCreated[(int)SyncTaskType.FullSync]++;
                    Success = true;
                    yield break;
                }
                else
                {
                    Success = false;
                    yield break;
                }
            }

            // Set up the filter!
            NRChangeEventFilterOptionListClass eventFilterOptionList = new NRChangeEventFilterOptionListClass();
            // The server is asked only for events in the folder trees that exist in the local
            // DORVIZO_PROJECTS table. Document and project events for other trees never reach the
            // consumer.
            eventFilterOptionList.Push(new NRChangeEventFilterOptionClass()
            {
                Type = NRChangeEventFilterOptionType.NR_CEF_FOLDER,
                ValueList = (NRStringList)(treeidcache_.Aggregate(new NRStringListClass(), (list, treeid) => { list.Push(new NRStringClass() { Value = treeid.ToString() }); return list; }))
            });
            // Include filter with one folder option whose values are the tree IDs as text: local
            // trees 3 and 8 give the list "3", "8". With no local trees the list is empty.
            NRChangeEventFilterClass eventfilter = new NRChangeEventFilterClass()
            {
                Type = NRChangeEventFilterType.NR_CEF_INCLUDE,
                OptionList = (NRChangeEventFilterOptionList)eventFilterOptionList
            };
            // The filter is set on QueueName before events are read; a non-zero result yields
            // nothing with Success false.
            DmsComUtils.CallWithLongResult(log, "SetChangeEventQueueFilter", ref lRet, () => OnlineDMS.Dms.SetChangeEventQueueFilter(TaskDesc.Item_db, QueueName, eventfilter));
            if (0 != lRet)
            {
                Success = false;
                yield break;
            }

            // Get the events!
            NRChangeEventObjectType objectmask = NRChangeEventObjectType.NR_CE_ALL;
            // Every object and action type is requested; narrowing relies on the folder filter set
            // above.
            NRChangeEventActionType actionmask = NRChangeEventActionType.NR_CEA_ALL;
            bool bMore = false;

            int changeQueueItems = 0;
            // The queue size check needs the IDms2 interface. Without it, or when the size call
            // fails, events are read without the check.
            IDms2 dms2 = OnlineDMS.Dms as IDms2;
            if (null == dms2)
            {
                log.Info("This DMS does not support the IDms2 interface");
            }
            else
            {
                DmsComUtils.CallWithLongResult(log, "GetChangeEventQueueSize", ref lRet, () => dms2.GetChangeEventQueueSize(TaskDesc.Item_db, (int)objectmask, (int)actionmask, QueueName, out changeQueueItems));
                if (0 == lRet)
                {
                    // More than 100000 queued events means a full sync instead of consumption:
                    // 120000 queues FullSync and yields nothing, while exactly 100000 goes on to
                    // read events.
                    if (changeQueueItems > 100000)
                    {
                        SyncTaskUtils.setFullSyncNeeded(TaskDesc.Item_db, true);
                        log.Info("Too many change events; requesting full sync");
                        if (!SyncTaskUtils.WriteTaskInMemory(new Tasks
                                                           {
                                                               Item_db = PrimaryDatabaseName,
                                                               Task_type = (int)SyncTaskType.FullSync,
                                                               Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                               Latest_version_only = TaskDesc.Latest_version_only,
                                                               Should_recurse = "Y",
                                                               Tree_depth = TaskDesc.Tree_depth + 1,
                                                               Group_id = TaskDesc.Group_id,
                                                           }))
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                            Success = false;
                            yield break;
                        }
                        m_TasksCreated[(int)SyncTaskType.FullSync]++;
                        Success = true;
                        yield break;
                    }
                }
                else
                {
                    log.Info("Server does not support GetChangeEventQueueSize");
                }
            }

            // Reads pages until the server reports no more. strLatestEventID is both the start
            // position passed in and, through the out argument, the position after the page.
            do
            {
                NRChangeEventList changeEventList = null;

                // Kept only for the debug line, since the call overwrites strLatestEventID.
                string strOldLatest = strLatestEventID;

                DmsComUtils.CallWithLongResult(log, "GetChangeEvents", ref lRet, () => OnlineDMS.Dms.GetChangeEvents(TaskDesc.Item_db, strLatestEventID, (int)objectmask, (int)actionmask, QueueName, out changeEventList, out strLatestEventID, out bMore));
                if (0 == lRet && log.IsDebugEnabled) { log.DebugFormat("Call GetChangeEvents ID {0}, Queue {1}, new ID {2}, more {3}", strOldLatest, QueueName, strLatestEventID, bMore); }

                // Any error stops paging and sets Success false. Only the expired-position code is
                // turned into a full sync, which then sets Success true.
                if (lRet != 0)
                {
                    bMore = false;
                    Success = false;

                    if (ChangeEventQueuePositionExpiredError == (uint)lRet)
                    {
                        SyncTaskUtils.setFullSyncNeeded(TaskDesc.Item_db, true);
                        log.Info("This user's change events expired; forcing full sync.");

                        if (!SyncTaskUtils.WriteTaskInMemory(new Tasks
                                                           {
                                                               Item_db = PrimaryDatabaseName,
                                                               Task_type = (int)SyncTaskType.FullSync,
                                                               Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                                                               Latest_version_only = TaskDesc.Latest_version_only,
                                                               Should_recurse = "Y",
                                                               Tree_depth = TaskDesc.Tree_depth + 1,
                                                               Group_id = TaskDesc.Group_id,
                                                           }))
                        {
                            if (log.IsDebugEnabled) { log.Debug("ChangeEventConsumptionTask.InternalPerform() failed"); }
                            Success = false;
                            yield break;
                        }
                        m_TasksCreated[(int)SyncTaskType.FullSync]++;
                        Success = true;
                        yield break;
                    }
                    else
                    {
                        yield break;
                    }
                }

                // A null page yields nothing and saves no position, but paging goes on if bMore is
                // set.
                if (changeEventList != null)
                {
                    log.InfoFormat("Found {0} change events on {1}", changeEventList.Count, TaskDesc.Item_db);

                    // Update progress bar
                    TaskGroupUtils.WriteTask(TaskDesc.Group_id, changeEventList.Count);

                    // Events are yielded in list order by zero-based index. This loop resumes only
                    // when the consumer asks for the next event, so the position is saved after
                    // the consumer has taken every event of the page; a consumer that stops
                    // earlier leaves it unsaved.
                    for (int i = 0; i < changeEventList.Count; i++)
                    {
                        yield return changeEventList.Item(i);
                    }

                    SetChangeEventQueueLatestID(TaskDesc.Item_db, QueueName, strLatestEventID);
                }

            } while (bMore);
        }

        /// <summary>
        /// Stores strLatestEventID as the queue position, the value GetChangeEventQueueLatestID
        /// hands back at the start of a later run. The debug line records the request after the
        /// call.
        /// </summary>
        private void SetChangeEventQueueLatestID(string databaseName, string queueName, string strLatestEventID)
        {
            DmsComUtils.Call(log, "SetChangeEventQueueLatestID", () => OnlineDMS.Dms.SetChangeEventQueueLatestID(databaseName, queueName, strLatestEventID));
            if (log.IsDebugEnabled) { log.DebugFormat("Call SetChangeEventQueueLatestID on db {0}, queue {1} to {2}", databaseName, queueName, strLatestEventID); }
        }

        /// <summary>
        /// Asks the server for the contents of folder nPrjId_ in this database and checks whether
        /// docnum nDocNum_ is listed. A document from another database must also match the
        /// listing's database name, compared in upper case; otherwise the docnum alone decides. An
        /// empty database name counts as this database, and a null listing gives false.
        /// </summary>
        internal bool isDocumentInFolder(int nPrjId_, int nDocNum_, string strDocDatabaseName_)
        {
            NRProfileExList nrProfileExList = null;
            // Only the docnum column is requested, and the listing is capped at
            // Reg.MaxRowsNonSearch rows.
            ProfileColumnSelections pcs = new ProfileColumnSelectionsClass();

            pcs.SetAllFalse();
            pcs.SetByID(NRProfileExValue.NR_PEV_DOCNUM, true);

            DmsComUtils.Call(log, "GetFolderContents3C", () => OnlineDMS.Dms.GetFolderContents3C(TaskDesc.Item_db, nPrjId_, pcs, Reg.MaxRowsNonSearch, true, false, out nrProfileExList));
            if (nrProfileExList != null)
            {
                if (strDocDatabaseName_.Length > 0 && strDocDatabaseName_ != TaskDesc.Item_db)
                {
                    // Entries with an empty docnum are passed over before Int32.Parse. A listed
                    // docnum 500 in database "LIB2" matches a request for 500 in "LIB2".
                    if (DmsComUtils.ToEnum(nrProfileExList).Any(p => p.GetByID(NRProfileExValue.NR_PEV_DOCNUM).Length > 0 && Int32.Parse(p.GetByID(NRProfileExValue.NR_PEV_DOCNUM)) == nDocNum_ && p.GetByID(NRProfileExValue.NR_PEV_DATABASE).ToUpper() == strDocDatabaseName_))
                    {
                        return true;
                    }
                }
                else if (DmsComUtils.ToEnum(nrProfileExList).Any(p => p.GetByID(NRProfileExValue.NR_PEV_DOCNUM).Length > 0 && Int32.Parse(p.GetByID(NRProfileExValue.NR_PEV_DOCNUM)) == nDocNum_))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
