/*
 * Synchronises the documents returned by a DMS saved-search worklist into the offline databases.
 * It fetches the worklist, records a task with its document count, and turns each profile into a
 * docmaster row, a quick-retrieve row and checkout info, grouped by upper-cased database name. For
 * each group it pairs online versions with any matching offline copies and hands that map to
 * DataComparisonUtils.rectifyProfiles. It then replaces the quick-retrieve rows of the task's own
 * database that were not modified offline. Between steps a shared abort check pumps UI messages
 * and, when asked to stop, returns with Success false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.Exceptions;
using log4net;
using System;
using System.Text;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    class DocumentWorklistTask : SyncTask
    {
        readonly ILog log = LogManager.GetLogger(typeof(DocumentWorklistTask));

        protected override void InternalPerform(Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled) log.Debug("DocumentWorklistTask.InternalPerform() begin");

            // Pumps pending Windows messages so the UI stays responsive, then polls shouldStop_;
            // on a stop request it marks the task failed and returns true, so each caller only has
            // to return.
            Func<bool> shouldAbort = () => 
            {
                Application.DoEvents();
                if (shouldStop_()) 
                { 
                    if (log.IsDebugEnabled) log.Debug("DocumentWorklistTask.InternalPerform() aborted");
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




            try
            {
                // Sets the preferred task-group name from a user preference read for the online
                // server, before the task is written below.
                TaskGroupUtils.SetPreferredGroupName(OffSiteMainDbUtils.getUserPreference(OnlineDMS.Dms.Server, 1));


                NRProfileExList nrProfileExList = null;
                // Fetches the saved search's worklist in the task's database; the latest-version
                // flag is true only for the exact string "Y", and a failed call marks the task
                // failed without throwing.
                if (!DmsComUtils.Call(log, "GetWorklistB", () => OnlineDMS.Dms.GetWorklistB(
                    TaskDesc.Item_db, TaskDesc.Doc_saved_search_id, TaskDesc.Latest_version_only == "Y", out nrProfileExList)))
                {
                    Success = false;
                    return;
                }
                if (shouldAbort()) return;

                // Records the task under its group with the number of profiles returned.
                TaskGroupUtils.WriteTask(TaskDesc.Group_id, nrProfileExList.Count);
                if (shouldAbort()) return;

                // Deferred query: nothing runs until GroupBy(...).ToList() below, where every
                // profile is translated and its checkout resolved against the DMS, so that line
                // carries the cost of those calls.
                var profileList = from profile in DmsComUtils.ToEnum(nrProfileExList)

                                    let databasename = profile.GetByID(NRProfileExValue.NRPROFILEEX_DATABASENAME).ToUpper()

                                select new
                                            {
                                                ProfileDatabase = databasename,
                                                Profile = DmsComTranslation.ToDbDocmaster(profile),
                                                QuickRetrieve = DmsComTranslation.ToDbQuickRetrieve(profile,
                                                    OffSiteMainDbUtils.getUserName(TaskDesc.Item_db)),
                                                Checkout = DmsComTranslation.ToDb(
                                                    DmsComUtils.ResolveCheckout(OnlineDMS, log, databasename, profile))
                                            };

                // Upper-casing the database name puts "docs" and "DOCS" in one group; ToList fixes
                // the result so the later loops and the quick-retrieve query do not redo the
                // translations.
                var profileLists = profileList.GroupBy(x => x.ProfileDatabase).ToList();
                if (shouldAbort()) return;

                OffSiteDirectories.getSyncProfileLock();
                foreach (var singleprofileList in profileLists)
                {
                    IList<DORVIZO_DOCMASTER> offlineCopies = ImanDbUtils.getOfflineCopies(singleprofileList.Key,
                        singleprofileList.Select(x => x.Profile));
                    // Maps docnum, then version, to a DocInfo pairing the online and offline rows;
                    // a repeated docnum/version pair in the worklist overwrites the earlier entry.
                    IDictionary<double, IDictionary<int, DataComparisonUtils.DocInfo>> onlineCopies =
                        new Dictionary<double, IDictionary<int, DataComparisonUtils.DocInfo>>();

                    foreach (var onlineCopy in singleprofileList)
                    {
                        var docnum = onlineCopy.Profile.DOCNUM;
                        var version = onlineCopy.Profile.VERSION;

                        if (!onlineCopies.ContainsKey(docnum))
                            onlineCopies[docnum] = new Dictionary<int, DataComparisonUtils.DocInfo>();

                        onlineCopies[docnum][version] = new DataComparisonUtils.DocInfo();
                        onlineCopies[docnum][version].OnlineDoc = onlineCopy.Profile;
                        onlineCopies[docnum][version].CheckoutInfo = onlineCopy.Checkout;
                    }

                    // An offline copy is attached only where the same docnum and version exist
                    // online; other offline rows get no entry in the map.
                    foreach (var offlineCopy in offlineCopies)
                    {
                        var docnum = offlineCopy.DOCNUM;
                        var version = offlineCopy.VERSION;

                        if (onlineCopies.ContainsKey(docnum) && onlineCopies[docnum].ContainsKey(version))
                        {
                            onlineCopies[docnum][version].OfflineDoc = offlineCopy;
                        }
                    }

                    // A failure here ends the whole task, leaving later groups and the
                    // quick-retrieve update undone.
                    if (!DataComparisonUtils.rectifyProfiles(
                            OfflineDBs, OnlineDMS,
                            TaskDesc.Item_db, onlineCopies, TaskDesc.Doc_saved_search_id, TaskDesc.Latest_version_only,
                            OffSiteDirectories.getSyncProfileLock(), shouldStop_, log, TaskDesc.Group_id,
                            singleprofileList.Count(), Callback)
                        )
                    {
                        Success = false;
                        if (log.IsDebugEnabled) log.Debug("DocumentWorklistTask.InternalPerform() failed");
                        return;
                    }
                    if (shouldAbort()) return;
                }


                // Keeps quick-retrieve entries only from the group whose key equals the task
                // database upper-cased, e.g. Item_db "work" matches group "WORK"; entries from
                // other databases are not stored.
                var quickretrieveentries = profileLists
                                                    .Where(g => g.Key == TaskDesc.Item_db.ToUpper())
                                                    .SelectMany(g => g.Select(
                                                        gelt => gelt.QuickRetrieve))
                                                    .ToList();

                // Clears every quick-retrieve row not flagged as modified offline; rows with
                // MODIFIED_OFFLINE 'Y' survive and, at the check below, block insertion of an
                // online entry with the same docnum and version, so offline edits take precedence.
                String deleteCommand = new StringBuilder()
                    .Append("DELETE FROM DORVIZO_QUICK_RETRIEVE")
                    .Append(" WHERE ")
                        .Append("MODIFIED_OFFLINE <> 'Y' ")
                    .ToString();


                // The delete and the inserts run inside one RunTrans call on the task database; a
                // false result marks the task failed.
                if (
                 
                    ! DBManager.RunTrans(TaskDesc.Item_db, db =>
                {
                    db.ExecuteCommand(deleteCommand);
                    db.SubmitChanges();

                    foreach (DORVIZO_QUICK_RETRIEVE qr_online in quickretrieveentries)
                    {
                        if (! db.DORVIZO_QUICK_RETRIEVE.Any(qr_modified_offline=>
                            qr_online.DOCNUM == qr_modified_offline.DOCNUM &&
                            qr_online.VERSION == qr_modified_offline.VERSION))
                        {
                            db.DORVIZO_QUICK_RETRIEVE.InsertOnSubmit(qr_online);                                
                        }
                    }
                    return true;
                }
                )
                )
                {
                    Success = false;
                    if (log.IsDebugEnabled) log.Debug("DocumentWorklistTask.InternalPerform() failed");  
                    return;
                }
             

                if (log.IsDebugEnabled) log.Debug("DocumentWorklistTask.InternalPerform() end");
            }
            catch (SyncException e)
            {
                log.Error(e.ToString());
                Success = false;
            }

        }
    }
}
