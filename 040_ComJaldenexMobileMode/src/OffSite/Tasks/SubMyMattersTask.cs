/*
 * Runs one "SubMyMatters" sync step. It stops early if the caller asks it to. Otherwise it takes
 * the task description's saved search id and has DataComparisonUtils.rectifyFolderSubTree rework
 * the offline folder subtree against the online DMS. Any failure is reported through Success, and
 * the possibly updated group id is written back to the description.
 */
using System;
using log4net;
using Com.Jaldenex.MobileMode.Db;
using DMS = Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Registry_Settings;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
  class SubMyMattersTask : SyncTask
  {
    private readonly ILog log = LogManager.GetLogger(typeof (SubMyMattersTask));

    protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
    {
      if (log.IsDebugEnabled)
        log.Debug("SubMyMattersTask.InternalPerform() begin");

      // This lambda is invoked at once. It pumps pending Windows Forms messages and then polls
      // shouldStop_. If a stop was requested, it marks the task failed and the method returns
      // before any work is done.
      if (((Func<bool>)(() => 
      {
          System.Windows.Forms.Application.DoEvents();
        if (shouldStop_()) 
        {
          if (log.IsDebugEnabled)
            log.Debug("SubMyMattersTask.InternalPerform() aborted");
          Success = false;
          return true;
        } 
        else 
        {
          return false;
        }
      }))() == true) 
      {
        return;
      }

      /**
       * Grab the saved search id, skip if it's not valid.
       */
      int saved_search_id;
      // A missing item id means there is no saved search to follow, so the task fails.
      if (TaskDesc.Item_id == null) 
      {
        Success = false;
        if (log.IsDebugEnabled)
          log.Debug("SubMyMattersTask.InternalPerform() failed");
        return;
      }
      // Item_id is known to be non-null here, so the 0 fallback is never taken.
      saved_search_id = TaskDesc.Item_id ?? 0;

      /**
       * Rectify the folder sub tree, skip if it fails
       */
      int groupid = TaskDesc.Group_id;
      // Only folders with REFERENCE_TYPE 0 and REFERENCE_SUBTYPE "S" match the folder predicate.
      // The group id and the per-type created-task counts go by ref, so the callee can update
      // both.
      if (!DataComparisonUtils.rectifyFolderSubTree(
        OfflineDBs,
        OnlineDMS,
        TaskDesc.Tree_depth,
        TaskDesc.Item_db,
        saved_search_id,
        x => false,
        folder => folder.REFERENCE_TYPE == 0 && folder.REFERENCE_SUBTYPE == "S",
        SyncTaskType.Folder,
        ref groupid,
        UserName,
        TaskDesc.Doc_saved_search_id,
        TaskDesc.Latest_version_only,
        TaskDesc.Should_recurse,
        OffSiteDirectories.getSyncProfileLock(),
        shouldStop_,
        Reg.ChunkSize,
        log,
        ref m_TasksCreated))
      {
        // The group id is stored back even on failure, so any change made before the failure is
        // kept.
        TaskDesc.Group_id = groupid;
        Success = false;
        if (log.IsDebugEnabled)
          log.Debug("SubMyMattersTask.InternalPerform() failed");
        return;
      }
      TaskDesc.Group_id = groupid;

      if (log.IsDebugEnabled)
        log.Debug("SubMyMattersTask.InternalPerform() end");
    }

  }

}
