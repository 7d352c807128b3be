using System;
using System.Windows.Forms;
using Com.Evbero.Shr;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
  /// <summary>This is the class for the MyMatters/FavFolders Folder Task</summary>
  internal class MyMattersTask : SyncTask
  {
    #region Fields

    /// <summary>The logger; default</summary>
    private readonly ILog log = LogManager.GetLogger(typeof(MyMattersTask));

    #endregion Fields
    #region Methods

    /// <summary>Performs this task.</summary>
    ///  
    /// <param name="shouldStop_">The should stop task delegate.</param>
    protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
    {
      if (log.IsDebugEnabled)
        log.Debug("MyMattersTask.InternalPerform() begin");

      Func<bool> checkShouldStop = () =>
      {
        // Pumps the Windows message queue so the UI stays responsive and a stop request can be
        // noticed.
        Application.DoEvents();
        if (shouldStop_())
        {
          if (log.IsDebugEnabled)
            log.Debug("MyMattersTask.InternalPerform() aborted");

          // A stop marks the task as unsuccessful, so a cancelled run is never reported as
          // complete.
          Success = false;
          return true;
        }
        return false;
      };

      if (checkShouldStop())
        return;

      // a) Get the preferred name, i.e., "My Matters/Fav Folders"

      TaskGroupUtils.SetPreferredGroupName(OffSiteMainDbUtils.getUserPreference(OnlineDMS.Dms.Server, 4));

      // b) Get the root folder id:
      //    If the item id was specified, use that.
      //    Otherwise, call the DMS Api to get the id.

      int rootFolderId;

      int? itemId_ = TaskDesc.Item_id;
      // A missing or non-positive item id falls through to asking the server for the folder.
      rootFolderId = itemId_.HasValue ? itemId_.GetValueOrDefault() : 0;
      if (rootFolderId <= 0)
      {
        NRFolderEx myMattersFolder = null;
        if (!DmsComUtils.Call(log, "GetMyMattersFolder", () => OnlineDMS.Dms.GetMyMattersFolder(TaskDesc.Item_db, out myMattersFolder)))
        {
          Success = false;
          return;
        }

        // The folder id comes back as a string; int.Parse throws if it is not a whole number.
        rootFolderId = int.Parse(((INRFolderEx)myMattersFolder).GetByID(NRFolderExValue.nrFEValID));
      }

      if (checkShouldStop())
        return;

      // c) Perform the task.

      int groupId = TaskDesc.Group_id;
      // The two predicates reject nothing, so no folder or project is filtered out; shouldStop_ is
      // passed through so the tree update can also be cancelled.
      if (!DataComparisonUtils.rectifyFolderSubTree(OfflineDBs, OnlineDMS, TaskDesc.Tree_depth, TaskDesc.Item_db, rootFolderId, folder => false, project => false, SyncTaskType.SubMyMatters, ref groupId, UserName, TaskDesc.Doc_saved_search_id, TaskDesc.Latest_version_only, TaskDesc.Should_recurse, OffSiteDirectories.getSyncProfileLock(), shouldStop_, Reg.ChunkSize, log, ref m_TasksCreated))
      {
        // The group id is stored even on failure, since rectifyFolderSubTree may have changed it
        // before failing.
        TaskDesc.Group_id = groupId;

        if (log.IsDebugEnabled)
          log.Debug("MyMattersTask.InternalPerform() failed");

        Success = false;
        return;
      }

      TaskDesc.Group_id = groupId;

      if (log.IsDebugEnabled)
        log.Debug("MyMattersTask.InternalPerform() end");
    }

    #endregion Methods
  }
}
