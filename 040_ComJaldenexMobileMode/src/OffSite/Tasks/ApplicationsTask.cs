/*
 * Refreshes the local applications table for the task's database from the online document
 * management service. It fetches the list through a logged COM call and maps each entry to a
 * DORVIZO_APPS row. Then, in one transaction, it deletes all existing rows and queues the new
 * ones. Between steps, _ShouldStop handles pending UI messages and lets the caller cancel, which
 * marks the task unsuccessful.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    internal class ApplicationsTask : SyncTask
    {
        private readonly ILog log = LogManager.GetLogger(typeof (ApplicationsTask));

        protected override void InternalPerform(Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ApplicationsTask.InternalPerform() begin");
            }
            if (_ShouldStop(shouldStop_))
                return;

            NRApplicationList appsList = null;
            // A failed call marks the task unsuccessful and returns before the table is touched.
            if (!DmsComUtils.Call(log, "GetApps", () => OnlineDMS.Dms.GetApps(TaskDesc.Item_db, out appsList)))
            {
                Success = false;
                return;
            }

            if (_ShouldStop(shouldStop_))
                return;

            // Single Mapping
            var apps = DmsComUtils.ToEnum(appsList).Select(t => t.ToDb()).ToList();

            if (_ShouldStop(shouldStop_))
                return;

            DBManager.RunTrans(
                TaskDesc.Item_db,
                db =>
                    {
                        // The raw delete runs at once; the new rows are only queued on the
                        // context, so they are written when it next submits.
                        db.ExecuteCommand("DELETE FROM DORVIZO_APPS");//CE fix
                        db.SubmitChanges();
                        db.DORVIZO_APPS.InsertAllOnSubmit(apps);
                        return true;
                    }
                );
            if (log.IsDebugEnabled)
            {
                log.Debug("ApplicationsTask.InternalPerform() ending normally");
            }
        }

        private static object ms_locker = new object();

        private bool _ShouldStop(Func<bool> shouldStop_)
        {
            // Lets pending window messages run before the cancel check.
            Application.DoEvents();

            if (shouldStop_())
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("ApplicationsTask.InternalPerform() aborted");
                }
                Success = false;
                return true;
            }
            return false;
        }
    }
}
