/*
 * Replaces the local type-map table with the server's current list. It fetches the list through a
 * COM call, converts each entry to a database row, then in one transaction deletes the old rows
 * and inserts the new ones. Between steps it checks for a stop request. An abort or a failed fetch
 * sets Success to false and leaves the table unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    internal class TypeMapsTask : SyncTask
    {
        private readonly ILog log = LogManager.GetLogger(typeof(TypeMapsTask));
        private static object ms_locker = new object();

        public TypeMapsTask()
        {
        }

        protected override void InternalPerform(Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled)
                log.Debug("TypeMapsTask.InternalPerform() begin");

            // Pumps pending window messages before calling shouldStop_, so a stop requested
            // through the UI can be seen. On a stop it records failure and returns true.
            Func<bool> aborted = () =>
            {
                Application.DoEvents();
                if (shouldStop_())
                {
                    if (log.IsDebugEnabled)
                        log.Debug("TypeMapsTask.InternalPerform() aborted");
                    Success = false;
                    return true;
                }
                return false;
            };

            if (aborted())
                return;

            NRTypeMapList typeMapList = null;
            if (!DmsComUtils.Call(log, "GetTypeMapList", () => OnlineDMS.Dms.GetTypeMapList(out typeMapList)))
            {
                Success = false;
                return;
            }

            if (aborted())
                return;

            // Each row takes its position in server order as a 0-based SID, so three entries
            // become SIDs 0, 1 and 2.
            List<DORVIZO_TYPEMAP> typemaps = DmsComUtils.ToEnum(typeMapList)
                .Select((NRTypeMap typeMap, int index) =>
                {
                    DORVIZO_TYPEMAP row = DmsComTranslation.ToDb(typeMap);
                    row.SID = index;
                    return row;
                })
                .ToList();

            if (aborted())
                return;

            // No abort check runs once this starts. The delete is submitted before the inserts are
            // queued, so old rows using the same SIDs are gone before the new rows are added.
            DBManager.RunTrans(TaskDesc.Item_db, (Iman db) =>
            {
                db.ExecuteCommand("DELETE FROM DORVIZO_TYPEMAP");
                db.SubmitChanges();
                db.DORVIZO_TYPEMAP.InsertAllOnSubmit(typemaps);
                return true;
            });

            if (log.IsDebugEnabled)
                log.Debug("TypeMapsTask.InternalPerform() end");
        }
    }
}
