using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using Com.Jaldenex.MobileMode.Db;

using JetBrains.Annotations;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    /// <summary>
    /// Run once after a sync pass that removed folders or changed the selections
    /// (SyncManager.ShouldRunCleanup): drops from every offline database the folder entries whose
    /// folder is gone, and the document versions nothing keeps any more — in no stored folder, not
    /// checked out, not on a worklist and without offline changes — with their content files.
    /// </summary>
    internal class CleanupTask : SyncTask
    {
        readonly ILog log = LogManager.GetLogger(typeof(CleanupTask));

        /// <summary>Progress steps reserved for this task (one per pass over the databases).</summary>
        internal static int StartCount
        {
            get { return 1; }
        }

        protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled) log.Debug("CleanupTask.InternalPerform() begin");
            string lockStr = OffSiteDirectories.getSyncProfileLock();

            foreach (string dbname in OfflineDBs ?? new List<string>())
            {
                if (shouldStop_())
                {
                    Success = false;
                    return;
                }

                DBManager.RunTrans(dbname, db =>
                {
                    var projectids = db.DORVIZO_PROJECTS.Select(p => p.PRJ_ID).ToList();
                    var orphans = db.DORVIZO_PROJECT_ITEMS.Where(i => i.MODIFIED_OFFLINE != "Y").ToList().Where(i => !projectids.Contains(i.PRJ_ID)).ToList();
                    db.DORVIZO_PROJECT_ITEMS.DeleteAllOnSubmit(orphans);
                    return true;
                });

                // A folder entry names a document of this database when ITEM_DB is empty or this
                // database (as ImanDbUtils.docsInFolder reads them).
                string upper = dbname.ToUpper();
                var kept = new HashSet<double>(DBManager.GetData(dbname, db => db.DORVIZO_PROJECT_ITEMS.Where(i => i.DELETED_OFFLINE != "Y" && (i.ITEM_DB == null || i.ITEM_DB == "" || i.ITEM_DB == upper)).Select(i => i.ITEM_ID)));
                var checkedout = DBManager.GetData(dbname, db => db.DORVIZO_CHECKOUT.Select(c => new { c.DOCNUM, c.VERSION })).ToList();
                var worklist = DBManager.GetData(dbname, db => db.DORVIZO_QUICK_RETRIEVE.Select(q => new { q.DOCNUM, q.VERSION })).ToList();
                var unused = DBManager.GetData(dbname, db => db.DORVIZO_DOCMASTER.Where(d => d.MODIFIED_OFFLINE != "Y").Select(d => new { d.DOCNUM, d.VERSION }))
                    .Where(d => !kept.Contains(d.DOCNUM) && !checkedout.Contains(d) && !worklist.Contains(d))
                    .ToList();

                foreach (var doc in unused)
                {
                    if (shouldStop_())
                    {
                        Success = false;
                        return;
                    }
                    if (!FileTransfer.lockProfile(dbname, doc.DOCNUM, doc.VERSION, lockStr)
                        || !FileTransfer.deleteExistingProfileAndDocument(dbname, doc.DOCNUM, doc.VERSION, lockStr))
                    {
                        FileTransfer.unlockProfile(dbname, doc.DOCNUM, doc.VERSION, log);
                        Success = false;
                    }
                }
            }

            TaskGroupUtils.FinishTask(TaskDesc.Group_id, StartCount);
            if (log.IsDebugEnabled) log.Debug("CleanupTask.InternalPerform() end");
        }
    }
}
