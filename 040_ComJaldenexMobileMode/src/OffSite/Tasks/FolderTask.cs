/*
 * Reconciles the offline copy of a folder subtree rooted at the task's Item_id with the DMS by
 * calling DataComparisonUtils.rectifyFolderSubTree, after a single abort check. A missing Item_id
 * fails the task at once. The group id is passed by reference and copied back to the task
 * description whether the call succeeds or fails.
 */
using System;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.MobileMode.Interfaces;

using log4net;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    class FolderTask : SyncTask
    {
        readonly ILog log = LogManager.GetLogger(typeof(FolderTask));

        protected override void InternalPerform(Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled) log.Debug("FolderTask.InternalPerform() begin");


            // One-off abort check: pumps UI messages, and on a stop request marks the task failed
            // and returns.
            if (new Func<bool>(() => 
            {
                Application.DoEvents();
                if (shouldStop_()) 
                { 
                    if (log.IsDebugEnabled) log.Debug("FolderTask.InternalPerform() aborted");
                    Success = false;
                    return true;
                }
                else
                {
                    return false;
                }
            })())
            {
                return;
            }

            if (TaskDesc.Item_id == null)
            { 
                Success = false;
                if (log.IsDebugEnabled) log.Debug("FolderTask.InternalPerform() failed");  
                return;
            }
            var myFavoritesId_ = TaskDesc.Item_id ?? 0;


            int grouId_ = TaskDesc.Group_id;

            // The first predicate flags online folders whose searchable value is "0" and whose
            // type is "S"; the second flags offline rows with reference type 0 and subtype "S".
            if (!DataComparisonUtils.rectifyFolderSubTree(
                    OfflineDBs, OnlineDMS,
                    TaskDesc.Tree_depth, TaskDesc.Item_db, myFavoritesId_,
                    folder => (folder.GetByID(NRFolderExValue.NRFOLDEREX_SEARCHABLE) == "0") &&
                     (folder.GetByID(NRFolderExValue.NRFOLDEREX_FOLDERTYPE) == "S"),
                    folder => (folder.REFERENCE_TYPE == 0) &&
                        (folder.REFERENCE_SUBTYPE == "S"),
                SyncTaskType.Folder, ref grouId_, UserName, TaskDesc.Doc_saved_search_id, TaskDesc.Latest_version_only,
                TaskDesc.Should_recurse, OffSiteDirectories.getSyncProfileLock(), shouldStop_,
                Reg.ChunkSize, log, ref m_TasksCreated))
            {
                // Copies back any group id the call assigned, even on failure.
                TaskDesc.Group_id = grouId_;
                Success = false;
                if (log.IsDebugEnabled) log.Debug("FolderTask.InternalPerform() failed"); 
                return;
            }

            TaskDesc.Group_id = grouId_;

            if (log.IsDebugEnabled) log.Debug("FolderTask.InternalPerform() end");
        }
    }
}
