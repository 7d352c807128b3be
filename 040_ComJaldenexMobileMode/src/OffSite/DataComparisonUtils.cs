using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using log4net;

using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Com.Jaldenex.MobileMode.Registry_Settings;
using Com.Jaldenex.WorkSite.DmsCOM;

using JetBrains.Annotations;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// Compares what the DMS holds with the offsite copy and brings the copy in line: profiles and
    /// content of document versions (rectifyProfile/rectifyProfiles) and folder trees
    /// (rectifyFolderSubTree, which queues the follow-up tasks). Also keeps, per database, what the
    /// seed learnt from the sync preferences: the user number, the item types the user may sync and
    /// the document filter (a saved search).
    /// An offline version with MODIFIED_OFFLINE = "Y" is never overwritten here: conflict discovery
    /// takes it to the server first.
    /// </summary>
    internal static class DataComparisonUtils
    {
        private static readonly ILog ms_log = LogManager.GetLogger(typeof(DataComparisonUtils));

        /// <summary>The earliest change date: a delta query from here returns everything.</summary>
        internal static readonly DateTime BeginningOfTime = new DateTime(1900, 1, 1);

        internal class DocInfo
        {
            internal DORVIZO_DOCMASTER OnlineDoc { get; set; }
            internal DORVIZO_DOCMASTER OfflineDoc { get; set; }
            internal DORVIZO_CHECKOUT CheckoutInfo { get; set; }
        }

        /// <summary>One condition of the document filter (a saved-search item).</summary>
        internal class DocFilterData
        {
            internal NRSearchItemType ItemType { get; set; }
            internal string ItemData { get; set; }
        }

        private static readonly object ms_locker = new object();
        private static readonly Dictionary<string, int> ms_usernums = new Dictionary<string, int>();
        private static readonly Dictionary<string, HashSet<SyncItemType>> ms_allowed = new Dictionary<string, HashSet<SyncItemType>>();
        private static readonly Dictionary<string, HashSet<SyncItemType>> ms_synced = new Dictionary<string, HashSet<SyncItemType>>();
        private static readonly Dictionary<string, int> ms_docfilterids = new Dictionary<string, int>();
        private static readonly Dictionary<string, IList<DocFilterData>> ms_docfilters = new Dictionary<string, IList<DocFilterData>>();

        #region per-database settings from the sync preferences

        internal static void clearCacheForDatabases([NotNull] IEnumerable<string> dbnames_)
        {
            lock (ms_locker)
            {
                foreach (string db in dbnames_.Select(x => x.ToUpper()))
                {
                    ms_usernums.Remove(db);
                    ms_allowed.Remove(db);
                    ms_synced.Remove(db);
                    ms_docfilterids.Remove(db);
                    ms_docfilters.Remove(db);
                }
            }
        }

        internal static void setUserNum([NotNull] string strDatabaseName_, int nUserNum_)
        {
            lock (ms_locker) { ms_usernums[strDatabaseName_.ToUpper()] = nUserNum_; }
        }

        /// <summary>0 until the seed has set it.</summary>
        internal static int getUsernum([NotNull] string strDatabaseName_)
        {
            int n;
            lock (ms_locker) { return ms_usernums.TryGetValue(strDatabaseName_.ToUpper(), out n) ? n : 0; }
        }

        private static bool inSet([NotNull] Dictionary<string, HashSet<SyncItemType>> sets_, [NotNull] string strDatabaseName_, SyncItemType type_)
        {
            HashSet<SyncItemType> set;
            lock (ms_locker) { return sets_.TryGetValue(strDatabaseName_.ToUpper(), out set) && set.Contains(type_); }
        }

        private static void addToSet([NotNull] Dictionary<string, HashSet<SyncItemType>> sets_, [NotNull] string strDatabaseName_, SyncItemType type_)
        {
            lock (ms_locker)
            {
                HashSet<SyncItemType> set;
                if (!sets_.TryGetValue(strDatabaseName_.ToUpper(), out set))
                {
                    sets_[strDatabaseName_.ToUpper()] = set = new HashSet<SyncItemType>();
                }
                set.Add(type_);
            }
        }

        internal static void setItemSyncAllowed([NotNull] string strDatabaseName_, SyncItemType type_) { addToSet(ms_allowed, strDatabaseName_, type_); }

        internal static bool getItemSyncAllowed([NotNull] string strDatabaseName_, SyncItemType type_) { return inSet(ms_allowed, strDatabaseName_, type_); }

        internal static void setHaveSyncedItem([NotNull] string strDatabaseName_, SyncItemType type_) { addToSet(ms_synced, strDatabaseName_, type_); }

        internal static bool getHaveSyncedItem([NotNull] string strDatabaseName_, SyncItemType type_) { return inSet(ms_synced, strDatabaseName_, type_); }

        /// <summary>
        /// Keeps the filter (the saved search nSavedSearchId_) for the database and stores its
        /// conditions in DORVIZO_SEARH_PROFILE_DATA, where the saved-search queries read them.
        /// </summary>
        internal static void setDocFilter([NotNull] string strDatabaseName_, int nSavedSearchId_, [NotNull] IEnumerable<DORVIZO_SEARH_PROFILE_DATA> items_)
        {
            var items = items_.ToList();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].SID = nSavedSearchId_;
                items[i].ITEM_ORDER = i;
            }
            if (nSavedSearchId_ > 0)
            {
                DBManager.RunTrans(strDatabaseName_, db =>
                {
                    db.DORVIZO_SEARH_PROFILE_DATA.DeleteAllOnSubmit(db.DORVIZO_SEARH_PROFILE_DATA.Where(x => x.SID == nSavedSearchId_));
                    db.SubmitChanges();
                    db.DORVIZO_SEARH_PROFILE_DATA.InsertAllOnSubmit(items);
                    return true;
                });
            }
            lock (ms_locker)
            {
                ms_docfilterids[strDatabaseName_.ToUpper()] = nSavedSearchId_;
                ms_docfilters[strDatabaseName_.ToUpper()] = items.Select(x => new DocFilterData { ItemType = (NRSearchItemType)x.ITEMNUM, ItemData = x.DATA ?? "" }).ToList();
            }
        }

        /// <summary>The saved search that filters documents, 0 when there is none.</summary>
        internal static int getDocFilterId([NotNull] string strDatabaseName_)
        {
            int n;
            lock (ms_locker) { return ms_docfilterids.TryGetValue(strDatabaseName_.ToUpper(), out n) ? n : 0; }
        }

        [NotNull]
        internal static IEnumerable<DocFilterData> getDocFilter([NotNull] string strDatabaseName_)
        {
            IList<DocFilterData> filter;
            lock (ms_locker) { return ms_docfilters.TryGetValue(strDatabaseName_.ToUpper(), out filter) ? filter : new List<DocFilterData>(); }
        }

        #endregion

        #region profiles and content

        /// <summary>Fetches the content of a version from the DMS into a new file under SyncIn; null on failure.</summary>
        [CanBeNull]
        private static string download([NotNull] Connection onlineDMS_, [NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] ILog log_)
        {
            string dir = OffSiteDirectories.SyncIn.subDB(strDatabaseName_);
            Directory.CreateDirectory(dir);
            string path = FileTransaction.GetTempFileName(dir, OffSiteDirectories.makeFileName(docnum_, version_));
            int nRet = -1;
            if (!DmsComUtils.CallWithResult(log_, "GetDocumentCopy", ref nRet,
                    () => onlineDMS_.Dms.GetDocumentCopy(strDatabaseName_, docnum_.ToString(), version_.ToString(), path))
                || nRet != 0)
            {
                if (File.Exists(path)) File.Delete(path);
                return null;
            }
            return path;
        }

        /// <summary>
        /// Brings one offline version in line with the online profile: a new version is fetched
        /// and stored, a version whose content or profile changed online is replaced, an offline
        /// version with changes of its own is left for conflict discovery.
        /// </summary>
        internal static bool rectifyProfile([NotNull] IList<string> offlineDBs_, [NotNull] Connection onlineDMS_, [NotNull] string strDatabaseName_,
            [CanBeNull] DORVIZO_DOCMASTER offline_, [NotNull] DORVIZO_DOCMASTER online_, [CanBeNull] DORVIZO_CHECKOUT checkout_,
            int nDocSavedSearchId_, [NotNull] string strLatestVersionOnly_, [NotNull] string strOurLock_, [NotNull] Func<bool> shouldStop_,
            [NotNull] ILog log_, [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            if (shouldStop_()) return false;

            if (offline_ != null && "Y" == (offline_.MODIFIED_OFFLINE ?? "").ToUpper())
            {
                if (log_.IsDebugEnabled) log_.Debug("rectifyProfile: " + offline_.ShortDump() + " has offline changes; left for conflict discovery");
                return true;
            }

            online_.MODIFIED_OFFLINE = "N";
            bool bContentChanged = offline_ == null || offline_.EDITWHEN != online_.EDITWHEN || offline_.DOCSIZE != online_.DOCSIZE;
            bool bProfileChanged = offline_ == null || offline_.EDITPROFILEWHEN != online_.EDITPROFILEWHEN || offline_.CHECKEDOUT != online_.CHECKEDOUT;
            if (!bContentChanged && !bProfileChanged)
            {
                return true;
            }

            // The DMS client stores content encrypted itself when storage encryption is configured on
            // it (DmsConnectionPool), so the file is taken as it comes.
            EncryptionClass encryption = null;
            string path = null;
            if (bContentChanged)
            {
                path = download(onlineDMS_, strDatabaseName_, online_.DOCNUM, online_.VERSION, log_);
                if (path == null)
                {
                    return false;
                }
            }

            bool ok;
            if (offline_ == null)
            {
                ok = FileTransfer.insertNewProfileAndDocument(strDatabaseName_, path, online_, checkout_, strOurLock_, false, encryption);
            }
            else
            {
                if (!FileTransfer.lockProfile(strDatabaseName_, online_.DOCNUM, online_.VERSION, strOurLock_))
                {
                    if (path != null && File.Exists(path)) File.Delete(path);
                    return false;
                }
                ok = FileTransfer.updateExistingProfileAndDocument(strDatabaseName_,
                    path ?? FileTransfer.contentPath(strDatabaseName_, online_.DOCNUM, online_.VERSION),
                    online_, checkout_, strOurLock_, false, bProfileChanged, encryption);
                if (!ok)
                {
                    FileTransfer.unlockProfile(strDatabaseName_, online_.DOCNUM, online_.VERSION, log_);
                }
            }
            if (!ok && path != null && File.Exists(path))
            {
                File.Delete(path);
            }
            if (ok && log_.IsDebugEnabled)
            {
                log_.Debug("rectifyProfile: stored " + online_.ShortDump());
            }
            return ok;
        }

        /// <summary>
        /// rectifyProfile for a chunk of versions (docnum -> version -> online/offline pair); each
        /// version counts as one finished task of the group. False when any version failed.
        /// </summary>
        internal static bool rectifyProfiles([NotNull] IList<string> offlineDBs_, [NotNull] Connection onlineDMS_, [NotNull] string strDatabaseName_,
            [NotNull] IDictionary<double, IDictionary<int, DocInfo>> range_, int nDocSavedSearchId_, [NotNull] string strLatestVersionOnly_,
            [NotNull] string strOurLock_, [NotNull] Func<bool> shouldStop_, [NotNull] ILog log_, int nGroupId_, int nCount_,
            [CanBeNull] OSSynchronizeCallbackWrapper callback_)
        {
            bool ok = true;
            foreach (DocInfo info in range_.Values.SelectMany(x => x.Values))
            {
                if (shouldStop_()) return false;
                if (info.OnlineDoc == null) continue;
                if (!rectifyProfile(offlineDBs_, onlineDMS_, strDatabaseName_, info.OfflineDoc, info.OnlineDoc, info.CheckoutInfo,
                        nDocSavedSearchId_, strLatestVersionOnly_, strOurLock_, shouldStop_, log_, callback_))
                {
                    ok = false;
                }
                TaskGroupUtils.FinishTask(nGroupId_, 1);
            }
            return ok;
        }

        #endregion

        #region folders

        /// <summary>
        /// Stores the folder folderId_ as the DMS has it, records the documents it holds, and queues
        /// the follow-up work: the documents as DocumentChunk tasks (chunkSize_ versions each,
        /// subtasks of type Document) and, when strShouldRecurse_ is "Y", each subfolder as a task of
        /// type subTaskType_. Subfolders that onlineSkip_ matches are stored but not followed;
        /// stored subfolders that are gone online are removed unless offlineKeep_ matches them.
        /// tasksCreated_ counts the queued tasks per task type.
        /// </summary>
        internal static bool rectifyFolderSubTree([NotNull] IList<string> offlineDBs_, [NotNull] Connection onlineDMS_, int nTreeDepth_,
            [NotNull] string strDatabaseName_, int nFolderId_, [NotNull] Func<NRFolderEx, bool> onlineSkip_, [NotNull] Func<DORVIZO_PROJECTS, bool> offlineKeep_,
            SyncTaskType subTaskType_, ref int nGroupId_, [NotNull] string strUserName_, int nDocSavedSearchId_, [NotNull] string strLatestVersionOnly_,
            [NotNull] string strShouldRecurse_, [NotNull] string strOurLock_, [NotNull] Func<bool> shouldStop_, int nChunkSize_, [NotNull] ILog log_,
            ref int[] tasksCreated_)
        {
            if (shouldStop_()) return false;

            NRFolderEx folder = null;
            if (!DmsComUtils.Call(log_, "SelectFolderEx", () => onlineDMS_.Dms.SelectFolderEx(strDatabaseName_, nFolderId_, out folder)) || folder == null)
            {
                return false;
            }

            NRFolderExList subfolderList = null;
            if (!DmsComUtils.Call(log_, "GetSubFolders", () => onlineDMS_.Dms.GetSubFolders(strDatabaseName_, nFolderId_, out subfolderList)))
            {
                return false;
            }
            List<NRFolderEx> subfolders = subfolderList == null ? new List<NRFolderEx>() : DmsComUtils.ToEnum(subfolderList).ToList();

            NRProfileExList contents = null;
            ProfileColumnSelections pcs = new ProfileColumnSelectionsClass();
            pcs.SetAllTrue();
            int maxrows = OffSiteRegistry.getMaxRowsNonSearch();
            if (!DmsComUtils.Call(log_, "GetFolderContents3C", () => onlineDMS_.Dms.GetFolderContents3C(strDatabaseName_, nFolderId_, pcs, maxrows, true, false, out contents)))
            {
                return false;
            }
            List<NRProfileEx> docs = contents == null ? new List<NRProfileEx>() : DmsComUtils.ToEnum(contents).ToList();
            if ("Y" == strLatestVersionOnly_)
            {
                docs = docs.GroupBy(p => p.GetByID(NRProfileExValue.DmsDocNumber))
                           .Select(g => g.OrderByDescending(p => DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DmsDocVersion))).First())
                           .ToList();
            }

            if (shouldStop_()) return false;

            DORVIZO_PROJECTS project = folder.ToDb();
            List<DORVIZO_PROJECTS> onlineSubprojects = subfolders.Select(f => f.ToDb()).ToList();
            List<DORVIZO_PROJECT_ITEMS> items = docs.Select(p => { var i = p.ToDbProjectItems(); i.PRJ_ID = nFolderId_; if (i.ITEMTYPE.Length == 0) i.ITEMTYPE = "D"; return i; }).ToList();

            if (!DBManager.RunTrans(strDatabaseName_, db =>
            {
                // The folder and its subfolders are stored anew; rows changed offline are kept.
                var ids = onlineSubprojects.Select(x => x.PRJ_ID).Concat(new[] { project.PRJ_ID }).ToList();
                var stored = db.DORVIZO_PROJECTS.Where(x => ids.Contains(x.PRJ_ID)).ToList();
                db.DORVIZO_PROJECTS.DeleteAllOnSubmit(stored.Where(x => x.MODIFIED_OFFLINE != "Y"));
                var gone = db.DORVIZO_PROJECTS.Where(x => x.PRJ_PID == nFolderId_ && x.MODIFIED_OFFLINE != "Y").ToList()
                             .Where(x => !ids.Contains(x.PRJ_ID) && !offlineKeep_(x));
                db.DORVIZO_PROJECTS.DeleteAllOnSubmit(gone);
                db.SubmitChanges();
                var kept = stored.Where(x => x.MODIFIED_OFFLINE == "Y").Select(x => x.PRJ_ID).ToList();
                db.DORVIZO_PROJECTS.InsertAllOnSubmit(onlineSubprojects.Concat(new[] { project }).Where(x => !kept.Contains(x.PRJ_ID)));

                // The folder's document list is replaced, except entries added or removed offline.
                double prj = nFolderId_;
                var olditems = db.DORVIZO_PROJECT_ITEMS.Where(x => x.PRJ_ID == prj && x.MODIFIED_OFFLINE != "Y" && x.DELETED_OFFLINE != "Y").ToList();
                db.DORVIZO_PROJECT_ITEMS.DeleteAllOnSubmit(olditems);
                db.SubmitChanges();
                var offlineitems = db.DORVIZO_PROJECT_ITEMS.Where(x => x.PRJ_ID == prj).Select(x => x.ITEM_ID).ToList();
                int sid = db.DORVIZO_PROJECT_ITEMS.Any() ? db.DORVIZO_PROJECT_ITEMS.Max(x => x.SID) : 0;
                foreach (var item in items.Where(x => !offlineitems.Contains(x.ITEM_ID)).GroupBy(x => x.ITEM_ID).Select(g => g.First()))
                {
                    item.SID = ++sid;
                    db.DORVIZO_PROJECT_ITEMS.InsertOnSubmit(item);
                }
                return true;
            }))
            {
                return false;
            }

            if (shouldStop_()) return false;

            // The documents: one DocumentChunk task per nChunkSize_ versions.
            int groupId = nGroupId_;
            int chunk = nChunkSize_ > 0 ? nChunkSize_ : 1;
            var versions = docs.Select(p => new
                {
                    Db = p.GetByID(NRProfileExValue.DatabaseName).Length > 0 ? p.GetByID(NRProfileExValue.DatabaseName).ToUpper() : strDatabaseName_,
                    Docnum = (int)DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DmsDocNumber)),
                    Version = (int)DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DmsDocVersion))
                }).ToList();
            foreach (var part in versions.Select((v, n) => new { v, n }).GroupBy(x => new { x.v.Db, Part = x.n / chunk }))
            {
                var parent = new Db.Tasks
                {
                    Item_db = part.Key.Db,
                    Item_id = nFolderId_,
                    Task_type = (int)SyncTaskType.DocumentChunk,
                    Latest_version_only = strLatestVersionOnly_,
                    Should_recurse = "N",
                    Doc_saved_search_id = nDocSavedSearchId_,
                    Tree_depth = nTreeDepth_ + 1,
                    Group_id = groupId
                };
                var subtasks = part.Select(x => new Db.Tasks
                {
                    Item_db = x.v.Db,
                    Item_id = x.v.Docnum,
                    Item_version = x.v.Version,
                    Parent_id = nFolderId_,
                    Parent_db = strDatabaseName_,
                    Task_type = (int)SyncTaskType.Document,
                    Latest_version_only = strLatestVersionOnly_,
                    Should_recurse = "N",
                    Doc_saved_search_id = nDocSavedSearchId_,
                    Tree_depth = nTreeDepth_ + 2,
                    Group_id = groupId
                }).ToList();
                if (!SyncTaskUtils.WriteTasks(parent, subtasks))
                {
                    return false;
                }
                tasksCreated_[(int)SyncTaskType.DocumentChunk]++;
            }

            // The subfolders.
            if ("Y" == strShouldRecurse_)
            {
                var followups = subfolders.Where(f => !onlineSkip_(f)).Select(f => new Db.Tasks
                {
                    Item_db = strDatabaseName_,
                    Item_id = (int)DmsConnectionPool.dmsDoubleParse(f.GetByID(NRFolderExValue.NRFOLDEREX_FOLDERID)),
                    Parent_id = nFolderId_,
                    Parent_db = strDatabaseName_,
                    Task_type = (int)subTaskType_,
                    Latest_version_only = strLatestVersionOnly_,
                    Should_recurse = strShouldRecurse_,
                    Doc_saved_search_id = nDocSavedSearchId_,
                    Tree_depth = nTreeDepth_ + 1,
                    Group_id = groupId
                }).ToList();
                if (followups.Any())
                {
                    if (!SyncTaskUtils.WriteTasks(followups))
                    {
                        return false;
                    }
                    tasksCreated_[(int)subTaskType_] += followups.Count;
                }
            }

            nGroupId_ = groupId;
            return true;
        }

        #endregion
    }
}
