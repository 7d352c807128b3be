/*
 * Builds the sync tasks that make a synced checked-out folder match what is currently checked out.
 * For each related database, it merges the DMS's online checkout list with local documents marked
 * checked out but not modified offline, and removes duplicates. It then splits each database's
 * documents into chunks of Reg.ChunkSize. Each chunk is written with a header task through
 * SyncTaskUtils.WriteTasks, and the stop callback is polled between chunks. Success is cleared on
 * abort or on a failed write.
 */
using System.Linq;
using System.Collections.Generic;
using log4net;
using System;
using System.Windows.Forms;
using Com.Jaldenex.MobileMode.Registry_Settings;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    /// <summary>
    /// <para>
    /// When we sync a checked out folder, its contents should reflect what is checked out.
    /// </para>
    /// </summary>
    class CheckedOutDocumentsTask : SyncTask
    {
        protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled)
                log.Debug("CheckedOutDocumentsTask.InternalPerform() begin");

            // Pumps the Windows message queue before asking whether to stop, so the UI keeps
            // responding during a long sync. It clears Success when a stop is requested. It runs
            // once before any work and after each written chunk, so a stop between chunks leaves
            // earlier chunks written.
            Func<bool> checkStop =
                () =>
                {
                    Application.DoEvents();
                    if (shouldStop_())
                    {
                        if (log.IsDebugEnabled)
                            log.Debug("CheckedOutDocumentsTask.InternalPerform() aborted");
                        Success = false;
                        return true;
                    }

                    return false;
                };
            if (checkStop())
                return;

            // Sets the preferred task group name from a stored user preference for the online DMS
            // server before any tasks are written.
            TaskGroupUtils.SetPreferredGroupName(OffSiteMainDbUtils.getUserPreference(OnlineDMS.Dms.Server, 2));

            // For each database, get online checked out skeleton profiles as union offline not-yet-modified checked out skeleton profiles.
            IEnumerable<Skel> skels =
                OffSiteRegistry.getRecentDatabases(OffSiteMainDbUtils.getAllDatabaseNamesWithSamePrimaryDatabaseName(TaskDesc.Item_db, DmsConnectionPool.getConnectedDatabaseNames()), TaskDesc.Item_db)
                .SelectMany(
                    dbname=>
                        getOnlineCheckoutList(dbname).ToEnum()
                            .Select(
                                profile=>
                                    new Skel
                                    {
                                        DatabaseName = dbname,
                                        DocNum = int.Parse(profile.GetByID(NRProfileExValue.wsProfileNumber)),
                                        Version = int.Parse(profile.GetByID(NRProfileExValue.wsVersion))
                                    })
                        .Concat(getOfflineCheckoutList(dbname)))
                .Distinct();

            // Partition skeleton profiles by database to limit the size of transactions and the memory required.
            foreach (IGrouping<int, Com.Jaldenex.MobileMode.Db.Tasks> grp in
                skels
                .GroupBy(
                    _=>_.DatabaseName,
                    (key, skels_) =>
                        skels_
                            .Select((p, num) => new Tup<int, int, int, string>(num, p.DocNum, p.Version, p.DatabaseName))
                            .GroupBy(
                                p=>p.Num / Reg.ChunkSize,
                                p=>new Com.Jaldenex.MobileMode.Db.Tasks
                                {
                                    Item_db = p.DatabaseName,
                                    Item_id = p.DocNum,
                                    Item_version = p.Version,
                                    Task_type = (int)Com.Jaldenex.MobileMode.Db.eTaskType.SYNCED_CHECKED_OUT_DOCUMENTS_ADD,
                                    Doc_saved_search_id=TaskDesc.Doc_saved_search_id,
                                    Latest_version_only=TaskDesc.Latest_version_only,
                                    Should_recurse = "Y",
                                    Tree_depth=TaskDesc.Tree_depth+1,
                                    Group_id=TaskDesc.Group_id
                                })
                            .AsEnumerable())
                .SelectMany(x=>x))
            {
                // Within a database, each document is numbered by position and grouped by number /
                // ChunkSize. With a ChunkSize of 100, 250 documents become chunks of 100, 100 and
                // 50. GroupBy never yields an empty group, so First() is always defined. Each
                // chunk goes in with a header task whose Item_id is 0.
                if (!SyncTaskUtils.WriteTasks(
                     new Com.Jaldenex.MobileMode.Db.Tasks
                     {
                         Item_db = grp.First().Item_db,
                         Item_id = 0,
                         Task_type = (int)Com.Jaldenex.MobileMode.Db.eTaskType.SYNCED_CHECKED_OUT_DOCUMENTS_ADD,
                         Doc_saved_search_id = TaskDesc.Doc_saved_search_id,
                         Latest_version_only = TaskDesc.Latest_version_only,
                         Should_recurse = "Y",
                         Tree_depth=TaskDesc.Tree_depth+1,
                         Group_id=TaskDesc.Group_id
                     },
                     grp))
                {
                    // A failed write ends the whole task, but chunks already written stay written.
                    Success = false;
                    if (log.IsDebugEnabled)
                        log.Debug("CheckedOutDocumentsTask.InternalPerform() failed");
                    return;
                }
                else
                {
                    // Counts one per chunk written, not one per document.
                    ++m_TasksCreated[(int)Com.Jaldenex.MobileMode.Db.eTaskType.SYNCED_CHECKED_OUT_DOCUMENTS_ADD];
                }

                if (checkStop())
                    return;
            }

            if (log.IsDebugEnabled)
                log.Debug("CheckedOutDocumentsTask.InternalPerform() end");
        }

        /// <summary>
        /// Uses the main online connection when its session already holds the database. Otherwise
        /// it borrows a pooled connection for that database and releases it after the call. Returns
        /// null when no connection is available.
        /// </summary>
        [CanBeNull]
        NRProfileExList getOnlineCheckoutList([NotNull] string dbname)
        {
            NRProfileExList nrProfileExList = null;
            Connection conn_ = OnlineDMS;
            bool bReleaseLater = false;

            if (!DmsConnectionPool.getDatabaseNamesBySession(OnlineDMS.Dms.Server).Contains(dbname))
            {
                conn_ = DmsConnectionPool.getDms(dbname);
                bReleaseLater = true;
            }

            if (conn_ == null)
            {
                return nrProfileExList;
            }

            // The profile list comes back through the out parameter, which the lambda captures.
            DmsComUtils.Call(log, "getCheckoutListB", () => conn_.Dms.getCheckoutListB(dbname, TaskDesc.Doc_saved_search_id, UserName, out nrProfileExList));

            if (bReleaseLater)
            {
                DmsConnectionPool.releaseDms(conn_);
            }

            return nrProfileExList;
        }

        /// <summary>
        /// Reads the local document master for versions flagged checked out. Versions modified
        /// offline are left out, so only not-yet-modified checkouts are added to the online list.
        /// </summary>
        [NotNull]
        static IList<Skel> getOfflineCheckoutList([NotNull] string dbname)
            =>
            DBManager.GetData(dbname, db=>from d in db.DORVIZO_DOCMASTER
                                          where d.CHECKEDOUT=="Y" && d.MODIFIED_OFFLINE!="Y"
                                          select new Skel
                                                 {
                                                     DatabaseName = dbname,
                                                     DocNum=(int)d.DOCNUM,
                                                     Version=d.VERSION
                                                 });

        readonly ILog log = LogManager.GetLogger(typeof(CheckedOutDocumentsTask));
        /// <summary>
        /// Identifies one document version in one database. Value equality on all three fields lets
        /// Distinct collapse a version reported both online and offline.
        /// </summary>
        class Skel
        {
            public string DatabaseName { get; set; }
            public int DocNum { get; set; }
            public int Version { get; set; }

            public override bool Equals(object obj)
            {
                Skel other = obj as Skel;
                return other != null
                    && other.DatabaseName == DatabaseName
                    && other.DocNum == DocNum
                    && other.Version == Version;
            }

            public override int GetHashCode()
            {
                // Combines the fields by multiplying by 397 and XOR-ing. A null name hashes like
                // an empty one, which only adds a collision and keeps hashing consistent with
                // Equals.
                return ((DatabaseName ?? string.Empty).GetHashCode() * 397 ^ DocNum) * 397 ^ Version;
            }
        }
    }
}
