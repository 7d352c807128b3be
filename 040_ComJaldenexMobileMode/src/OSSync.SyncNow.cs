using System;
using System.Collections.Generic;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.OffSite.Tasks;

namespace Com.Jaldenex.MobileMode
{
    // The targeted "sync now" requests of IOSSync: queue one task of the given kind, for one database (or every
    // connected primary database) and optionally one object id and version, starting the loop if it is not running.
    public partial class OSSync
    {
        public bool syncNow(SyncTaskType type_)
        {
            return internalSyncNow(type_, null, null, null);
        }

        private bool internalSyncNow(SyncTaskType type_, string strDatabaseName_, int? id_, int? version_)
        {
            try
            {
                if (!isRunning())
                {
                    if (m_callback == null)
                        return false;
                    if (!startSyncLoop(m_callback))
                        return false;
                }
                SyncTaskUtils.SetCallback(m_callback);

                IEnumerable<string> databases = strDatabaseName_ != null
                    ? new[] { strDatabaseName_ }
                    : DmsConnectionPool.getConnectedPrimaryDatabaseNames();

                foreach (string name in databases)
                {
                    if (!SyncTaskUtils.WriteTaskInMemory(new Db.Tasks
                        {
                            Item_db = name,
                            Item_id = id_,
                            Item_version = version_,
                            Task_type = (int)type_,
                            Latest_version_only = version_.HasValue ? "N" : "Y",
                            Doc_saved_search_id = -1,
                            Should_recurse = "Y",
                            Tree_depth = 0
                        }))
                        return false;
                }
                return true;
            }
            catch (Exception e)
            {
                if (m_callback != null)
                    m_callback.OnError();
                log.Error(e.Message);
                log.Error(e.StackTrace);
                return false;
            }
        }
    }
}
