/*
 * Refreshes the local document-type table for one database from the online DMS. It fetches the
 * type list over COM, translates each entry to the database row type, and replaces the table's
 * contents in one transaction. A stop request or a failed server call leaves Success false.
 */
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;
using System;
using System.Data.Linq;
using System.Linq;
using System.Windows.Forms;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    class DocTypesTask : SyncTask
    {
        readonly ILog log = LogManager.GetLogger(typeof(DocTypesTask));

        protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled) log.Debug("DocTypesTask.InternalPerform() begin");

            // The following function works synchronously.
            Func<bool> timeToStop = () =>
            {
                // Pumps the Windows message queue so the UI can react while this synchronous task
                // runs, then asks the caller whether to abort.
                Application.DoEvents();
                
                if (shouldStop_())
                {
                    if (log.IsDebugEnabled) log.Debug("DocTypesTask.InternalPerform() aborted");
                    Success = false;
                    return true;
                }

                return false;
            };

            if (timeToStop()) return;
            NRDocType2List doctypesList = null;
            if (!DmsComUtils.Call(log, "GetDocTypes",
                () => OnlineDMS.Dms.GetDocTypes(TaskDesc.Item_db, out doctypesList)
            ))
            {
                Success = false;
                return;
            }

            if (timeToStop()) return;
            // ToList runs the COM enumeration and translation here, before the transaction begins.
            var doctypes = DmsComUtils.ToEnum(doctypesList).Select(d => DmsComTranslation.ToDb(d)).ToList();

            if (timeToStop()) return;
            DBManager.RunTrans(TaskDesc.Item_db, (db) =>
            {
                // Every old row is deleted before the fresh list is inserted, so the table becomes
                // a full copy of the server list rather than a merge; an empty server list leaves
                // the table empty.
                db.ExecuteCommand("DELETE FROM DORVIZO_DOCTYPES");
                db.SubmitChanges();
                db.DORVIZO_DOCTYPES.InsertAllOnSubmit(doctypes);
                return true;
            });

            if (log.IsDebugEnabled) log.Debug("DocTypesTask.InternalPerform() end");
        }

        static object ms_locker = new object();
    }
}
