/*
 * Synchronizes one document version. It fetches the version's full profile from the online DMS and
 * drops it if the saved-search filter excludes it. Otherwise it fetches checkout info and calls
 * DataComparisonUtils.rectifyProfile with the offline copy, the online profile and the checkout.
 * When the profile is missing or filtered out, the local profile and document are locked with the
 * sync lock string and deleted instead. passesDocFilter performs the filter test and is internal
 * static, so other code can call it. A stop check runs before each step and can end the task early
 * with Success false.
 */
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    class DocumentTask : SyncTask
    {
        readonly ILog log = LogManager.GetLogger(typeof(DocumentTask));

        static object ms_locker = new object();

        /// <summary>
        /// Error code that the predicates passed to CallWithResult below compare with a COM error's
        /// ErrorCode.
        /// </summary>
        const int NoViewPassageError = -2147221302;

        protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled) log.Debug("DocumentTask.InternalPerform() begin");

            // Fetched once and used by both the delete path and rectifyProfile.
            string lockStr = OffSiteDirectories.getSyncProfileLock();

            // The following function works synchronously.
            Func<bool> timeToStop = () =>
            {
                // Pumps the Windows message queue so the UI can react, then asks the caller
                // whether to abort.
                Application.DoEvents();
                
                if (shouldStop_())
                {
                    if (log.IsDebugEnabled) log.Debug("DocumentTask.InternalPerform() aborted");
                    Success = false;
                    return true;
                }

                return false;
            };

            if (timeToStop()) return;
            ProfileColumnSelections nrPCS = new ProfileColumnSelectionsClass();
            // Selects every profile column before the profile request.
            nrPCS.SetAllTrue();
            NRProfileEx full = null;
            // The predicate receives the error and matches it against NoViewPassageError. A failed
            // call ends the task; if full comes back null, the document is handled below as absent
            // online.
            if (!DmsComUtils.CallWithResult(log, "getProfileEx2", ref full,
                () => OnlineDMS.Dms.getProfileEx2(TaskDesc.Item_db, TaskDesc.Item_id.Value.ToString(), TaskDesc.Item_version.Value.ToString(), nrPCS),
                (e) => e.ErrorCode == NoViewPassageError
            ))
            {
                Success = false;
                return;
            }

            if (timeToStop()) return;
            DORVIZO_DOCMASTER p_online = null;
            // Check if doc passes the document filter
            if (full != null && TaskDesc.Doc_saved_search_id > 0)
            {
                // Translated here only when a saved-search filter applies; the result is reused
                // below, so the translation runs once.
                p_online = DmsComTranslation.ToDbDocmaster(full);
                if (!passesDocFilter(p_online, DataComparisonUtils.getDocFilter(PrimaryDatabaseName)))
                {
                    // Clearing full sends a filtered-out document down the same delete path as one
                    // the server did not return.
                    full = null;
                }
            }

            if (timeToStop()) return;
            if (full == null)
            {
                // The profile must be locked before deletion; if the lock fails, the task fails
                // and nothing is deleted.
                if (!FileTransfer.lockProfile(TaskDesc.Item_db, TaskDesc.Item_id.Value, TaskDesc.Item_version.Value, lockStr))
                {
                    Success = false;
                    return;
                }

                // Success is the result of the delete; the checkout and rectify steps do not run
                // for this document.
                Success = FileTransfer.deleteExistingProfileAndDocument(TaskDesc.Item_db, TaskDesc.Item_id.Value, TaskDesc.Item_version.Value, lockStr);
                return;
            }

            if (p_online == null)
            {
                p_online = DmsComTranslation.ToDbDocmaster(full);
            }
            
            if (timeToStop()) return;
            DORVIZO_CHECKOUT p_checkout = null;
            // ToUpper makes the checked-out flag match "y" as well as "Y".
            if (p_online.CHECKEDOUT.ToUpper() == "Y")
            {
                NRCheckout2 co = null;
                // This predicate also accepts ErrorCode 0. If the call is accepted but co stays
                // null, p_checkout stays null and rectifyProfile receives no checkout.
                if (!DmsComUtils.CallWithResult(log, "GetCheckoutInfo",
                    () => OnlineDMS.Dms.GetCheckoutInfo(TaskDesc.Item_db, TaskDesc.Item_id.Value.ToString(), TaskDesc.Item_version.Value.ToString(), out co),
                    (e) => (e.ErrorCode == 0) || (e.ErrorCode == NoViewPassageError)
               ))
                {
                    Success = false;
                    return;
                }

                if (co != null)
                {
                    p_checkout = DmsComTranslation.ToDb(co);
                }
            }
            
            // The offline copy is looked up for this single version; FirstOrDefault passes null
            // when no local copy exists.
            if (timeToStop()) return;
            // Now, update
            if (false == DataComparisonUtils.rectifyProfile(
                OfflineDBs,
                OnlineDMS,
                TaskDesc.Item_db,
                ImanDbUtils.getOfflineCopies(TaskDesc.Item_db, new[] { p_online }).FirstOrDefault(),
                p_online,
                p_checkout,
                TaskDesc.Doc_saved_search_id,
                TaskDesc.Latest_version_only,
                lockStr,
                shouldStop_,
                log,
                Callback
           ))
            {
                Success = false;
                if (log.IsDebugEnabled) log.Debug("DocumentTask.InternalPerform() failed");
                return;
            }

            if (timeToStop()) return;

            if (log.IsDebugEnabled) log.Debug("DocumentTask.InternalPerform() end");
        }

        /// <summary>
        /// Return false if if doc is excluded by filter
        /// </summary>
        /// <param name="filters_"></param>
        /// <returns></returns>
        internal static bool passesDocFilter(
            [NotNull] DORVIZO_DOCMASTER p_online_,
            [NotNull] IEnumerable<DataComparisonUtils.DocFilterData> filters_)
        {
            // Filters are checked in turn, and the first one that excludes the document returns
            // false. An empty filter list lets every document pass.
            foreach (var filterData in filters_)
            {
                if (filterData.ItemType == NRSearchItemType.NRWS_SAVED_SEARCH_DOCNUM)
                {
                    // Surrounding '<', spaces and tabs are trimmed before parsing, so "< 500"
                    // parses as 500; parse failures are swallowed and the filter is skipped.
                    string toInt = filterData.ItemData.Trim(new char[] { '<', ' ', '\t' });
                    if (toInt.Length > 0)
                    {
                        try
                        {
                            int d = Int32.Parse(toInt);
                            if (p_online_.DOCSIZE != null && ((int)p_online_.DOCSIZE) >= d) return false;
                        }
                        catch (ArgumentNullException) { }
                        catch (FormatException) { }
                        catch (OverflowException) { }
                    }
                }

                // ItemType is cast to int because it is compared with NRWSTemplateType, a
                // different enum. Date filters take the text before the first ':' as a day offset
                // d and exclude the document when now plus d days is later than the stored date.
                // For d = -30, a document entered 40 days ago is excluded and one entered 10 days
                // ago passes. A null date, a missing ':' or an unparsable number lets the document
                // pass this filter.
                if ((int)filterData.ItemType == (int)Com.Jaldenex.WorkSite.DmsCOM.NRWSTemplateType.SavedSearchCreationWhen)
                {
                    int i = filterData.ItemData.IndexOf(":");
                    if (i >= 0)
                    {
                        String toInt = (filterData.ItemData.Substring(0, i));
                        try
                        {
                            int d = Int32.Parse(toInt);
                            if (p_online_.ENTRYWHEN != null && DateTime.Now.AddDays(d) > ((DateTime)p_online_.ENTRYWHEN)) return false;
                        }
                        catch (ArgumentNullException) { }
                        catch (FormatException) { }
                        catch (OverflowException) { }
                    }
                }

                // Same parsing and rule as the creation filter, applied to the edit date.
                if ((int)filterData.ItemType == (int)Com.Jaldenex.WorkSite.DmsCOM.NRWSTemplateType.SavedSearchEditWhen)
                {
                    int i = filterData.ItemData.IndexOf(":");
                    if (i >= 0)
                    {
                        String toInt = (filterData.ItemData.Substring(0, i));
                        try
                        {
                            int d = Int32.Parse(toInt);
                            if (p_online_.EDITWHEN != null && DateTime.Now.AddDays(d) > ((DateTime)p_online_.EDITWHEN)) return false;
                        }
                        catch (ArgumentNullException) { }
                        catch (FormatException) { }
                        catch (OverflowException) { }
                    }
                }

                // Same rule, applied to the file creation date.
                if ((int)filterData.ItemType == (int)Com.Jaldenex.WorkSite.DmsCOM.NRWSTemplateType.SavedSearchDocFileCreateWhen)
                {
                    int i = filterData.ItemData.IndexOf(":");
                    if (i >= 0)
                    {
                        String toInt = (filterData.ItemData.Substring(0, i));
                        try
                        {
                            int d = Int32.Parse(toInt);
                            if (p_online_.FILEENTRYWHEN != null && DateTime.Now.AddDays(d) > ((DateTime)p_online_.FILEENTRYWHEN)) return false;
                        }
                        catch (ArgumentNullException) { }
                        catch (FormatException) { }
                        catch (OverflowException) { }
                    }
                }

                // Same rule, applied to the file edit date.
                if ((int)filterData.ItemType == (int)Com.Jaldenex.WorkSite.DmsCOM.NRWSTemplateType.SavedSearchDocFileEditWhen)
                {
                    int i = filterData.ItemData.IndexOf(":");
                    if (i >= 0)
                   
                    {
                        String toInt = (filterData.ItemData.Substring(0, i));
                        try
                        {
                            int d = Int32.Parse(toInt);
                            if (p_online_.FILEEDITWHEN != null && DateTime.Now.AddDays(d) > ((DateTime)p_online_.FILEEDITWHEN)) return false;
                        }
                        catch (ArgumentNullException) { }
                        catch (FormatException) { }
                        catch (OverflowException) { }
                    }
                }
            }
            // Reached only when no filter excluded the document.
            return true;
        }
    }
}
