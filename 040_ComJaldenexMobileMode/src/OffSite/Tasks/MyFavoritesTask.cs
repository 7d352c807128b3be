/*
 * Reconciles the offline copy of the user's My Favorites folder subtree with the DMS. If the task
 * has no positive Item_id, it asks the DMS for the My Favorites folder and uses that folder's id
 * as the root. The subtree is passed to DataComparisonUtils.rectifyFolderSubTree as SubMyMatters
 * with both folder predicates always false. The group id the call may change is written back to
 * the task description on success and failure alike. Abort checks run before and after the folder
 * lookup.
 */
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;
using log4net;
using System;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    class MyFavoritesTask : SyncTask
    {
        readonly ILog log = LogManager.GetLogger(typeof(MyFavoritesTask));

        protected override void InternalPerform(Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled) log.Debug("MyFavoritesTask.InternalPerform() begin");

            Func<bool> shouldAbort = () => 
            {
                Application.DoEvents();
                if (shouldStop_()) 
                { 
                    if (log.IsDebugEnabled) log.Debug("MyFavoritesTask.InternalPerform() aborted");
                    Success = false;
                    return true;
                }
                else
                {
                    return false;
                }
            };

            if (shouldAbort())
            {
                return;
            }

            TaskGroupUtils.SetPreferredGroupName(OffSiteMainDbUtils.getUserPreference(OnlineDMS.Dms.Server, 5));


            // A null Item_id becomes 0, so both null and non-positive ids trigger the DMS lookup
            // below.
            var myFavoritesId_ = TaskDesc.Item_id ?? 0;
            if (myFavoritesId_ <= 0)
            {
               NRFolderEx myFavoritesFolder = null;
                if (!DmsComUtils.Call(log, "GetMyFavoritesFolder", () => OnlineDMS.Dms.GetMyFavoritesFolder(
                    TaskDesc.Item_db, out myFavoritesFolder)))
                {
                    Success = false;
                    return;
                }

                // int.Parse throws if the folder id value is not an integer, and nothing in this
                // method catches it.
                myFavoritesId_ = int.Parse(myFavoritesFolder.GetByID(NRFolderExValue.NRFOLDEREX_FOLDERID));
            }

            if (shouldAbort())
            {
                return;
            }

            int grouId_ = TaskDesc.Group_id;

            // Both predicates return false for every folder, so neither singles out any online or
            // offline folder.
            if (! DataComparisonUtils.rectifyFolderSubTree(
                    OfflineDBs, OnlineDMS,
                    TaskDesc.Tree_depth, TaskDesc.Item_db, myFavoritesId_,
                    x => false,
                    x => false, 
                    SyncTaskType.SubMyMatters, ref grouId_, UserName, TaskDesc.Doc_saved_search_id, TaskDesc.Latest_version_only,
                    TaskDesc.Should_recurse, OffSiteDirectories.getSyncProfileLock(), shouldStop_,
                    Reg.ChunkSize, log, ref m_TasksCreated)
                )
            {
                TaskDesc.Group_id = grouId_;
                if (log.IsDebugEnabled) log.Debug("MyFavoritesTask.InternalPerform() failed");
                Success = false;
                return;
            }

            TaskDesc.Group_id = grouId_;
            if (log.IsDebugEnabled) log.Debug("MyFavoritesTask.InternalPerform() end");
        }
    }
}
