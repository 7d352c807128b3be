/*
 * Synchronizes a batch of document versions in one pass. It asks the online DMS for the profiles
 * of all subtask documents in a single call and pairs each profile with checkout information. It
 * then adds any offline copies, grouping everything by document number and version. The grouped
 * map goes to DataComparisonUtils.rectifyProfiles, which applies the changes to the offline
 * databases. A failed server call becomes a SyncException, which is caught at the end to mark the
 * task unsuccessful; stop checks run between the steps.
 */
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    class DocumentChunkTask : SyncTask
    {
        readonly ILog log = LogManager.GetLogger(typeof(DocumentChunkTask));

        /// <summary>
        /// Returns the checkout record the DMS reports. If there is none but the profile's
        /// checked-out attribute is "Y", it builds one from profile fields and the profile checkout
        /// parts, with Database set to Item_db and Portable set to "N". Returns null when nothing
        /// is reported and the profile is not marked checked out.
        /// </summary>
        NRCheckout2 ResolveCheckoutFromOnlineDMSOrProfile(ILog log, string Item_db, NRProfileEx full)
        {
            NRCheckout2 co = DmsComUtils.ResolveCheckout(OnlineDMS, log, Item_db, full);

            if (
                (co == null) &&
                (full.GetByID(NRProfileExValue.NRWSATTR_IS_CHECKED_OUT) == "Y")
               )
            {
                var checkout = DmsComUtils.GetProfileCheckoutParts(OnlineDMS, log, Item_db, full);
                co = new NRCheckout2Class();
                co.Author = full.GetByID(NRProfileExValue.NRWSATTR_DOC_ACTIVE_LAST_USER);
                co.Alias = "";
                co.AppName = "";
                co.DocNumber = full.GetByID(NRProfileExValue.NRWSATTR_DOCNUM);
                co.Version = full.GetByID(NRProfileExValue.NRWSATTR_DOCVERSION);
                co.CheckoutDate = checkout.GetByID(NRProfileExValue.NRWSATTR_TEMP_CHECKOUT_DATE);
                co.DueDate = checkout.GetByID(NRProfileExValue.NRWSATTR_DOCUMENT_CHECKOUT_DUE_DATE);
                co.CheckoutPath = checkout.GetByID(NRProfileExValue.NRWSATTR_TEMP_ORIGINAL_PATH);
                co.Portable = "N";
                co.Comments = checkout.GetByID(NRProfileExValue.NRWSATTR_DOCUMENT_CHECKOUT_COMMENT);
                co.Location = "";
                co.Database = Item_db;
                co.Description = "";
            }

            return co;
        }
        static object ms_locker = new object();

        protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled) log.Debug("DocumentChunkTask.InternalPerform() begin");

            // The following function works synchronously.
            Func<bool> timeToStop = () =>
            {
                // Pumps the Windows message queue so the UI can react, then asks the caller
                // whether to abort.
                Application.DoEvents();

                if (shouldStop_())
                {
                    if (log.IsDebugEnabled) log.Debug("DocumentChunkTask.InternalPerform() aborted");
                    Success = false;
                    return true;
                }

                return false;
            };

            if (timeToStop()) return;

            // Sends all IDs in one request: Aggregate pushes each NRDocID into one new
            // NRDocIDListClass. A failed call throws SyncException, which ends the whole chunk
            // through the catch below.
            Func<IEnumerable<NRDocID>, IEnumerable<NRProfileEx>> server_call = (x) =>
            {
                NRProfileExList nrProfileExList = null;
                if (!DmsComUtils.Call(log, "SelectDeltaFolderTreeProfileLookup",
                   () => OnlineDMS.Dms.SelectDeltaFolderTreeProfileLookup(TaskDesc.Item_db, x.Aggregate(new NRDocIDListClass(), (NRDocIDList list, NRDocID docid) => { list.Push(docid); return list; }), out nrProfileExList)
                ))
                {
                    throw new SyncException(SyncException.SyncErrors.ServerCallFailed);
                }
                return DmsComUtils.ToEnum(nrProfileExList);
            };

            try
            {
                // Keyed by document number, then by version. Each DocInfo collects the online
                // profile, the checkout and the offline copy for one version.
                IDictionary<double, IDictionary<int, DataComparisonUtils.DocInfo>> range = new Dictionary<double, IDictionary<int, DataComparisonUtils.DocInfo>>();

                // Profiles after translation from the NR type to the DB type.
                var translated_online_docs = server_call(SubtaskDescs.Select(d => new NRDocIDClass { DocNum = d.Item_id.Value, Version = d.Item_version.Value })).Select(full =>
                {
                    return new
                    {
                        Profile = DmsComTranslation.ToDbDocmaster(full),
                        Checkout = DmsComTranslation.ToDb(ResolveCheckoutFromOnlineDMSOrProfile(log, TaskDesc.Item_db, full))
                    };
                }).ToList();

                foreach (var x in translated_online_docs)
                {
                    double DOCNUM = x.Profile.DOCNUM;
                    int VERSION = x.Profile.VERSION;

                    if (!range.ContainsKey(DOCNUM))
                        range[DOCNUM] = new Dictionary<int, DataComparisonUtils.DocInfo>();

                    // If the server returns the same number and version twice, the later entry
                    // replaces the earlier one.
                    range[DOCNUM][VERSION] = new DataComparisonUtils.DocInfo();
                    range[DOCNUM][VERSION].OnlineDoc = x.Profile;
                    range[DOCNUM][VERSION].CheckoutInfo = x.Checkout;
                }

                // Account for documents we discarded, so the count is correct.
                int diff = SubtaskDescs.Count() - translated_online_docs.Count();
                // Example: 10 subtasks and 8 returned profiles give diff 2, which is reported as
                // finished to the task group.
                if (diff > 0)
                {
                    TaskGroupUtils.FinishTask(TaskDesc.Group_id, diff);
                }

                // An offline copy is attached only to a version already in the map; copies with no
                // online match are skipped.
                foreach (var x in ImanDbUtils.getOfflineCopies(TaskDesc.Item_db, translated_online_docs.Select(x => x.Profile)))
                {
                    double DOCNUM = x.DOCNUM;
                    int VERSION = x.VERSION;

                    if (range.ContainsKey(DOCNUM) && range[DOCNUM].ContainsKey(VERSION))
                    {
                        range[DOCNUM][VERSION].OfflineDoc = x;
                    }
                }

                // A false result only logs an error; Success is not changed, so the task still
                // ends normally.
                if (false == DataComparisonUtils.rectifyProfiles(
                    OfflineDBs,
                    OnlineDMS,
                    TaskDesc.Item_db,
                    range,
                    TaskDesc.Doc_saved_search_id,
                    TaskDesc.Latest_version_only,
                    OffSiteDirectories.getSyncProfileLock(),
                    shouldStop_,
                    log,
                    TaskDesc.Group_id,
                    translated_online_docs.Count(),
                    Callback
                ))
                {
                    log.Error(MMR.CouldNotProcessDocument);
                }
            }
            catch (SyncException)
            {
                // Only SyncException is caught here; other exceptions propagate to the caller.
                Success = false;
                return;
            }

            if (log.IsDebugEnabled) log.Debug("DocumentChunkTask.InternalPerform() end");
        }
    }
}
