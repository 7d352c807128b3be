/*
 * Decides, for each document changed while offline in one offsite database, whether syncing it
 * back to the online document management system would clash with what happened online, and records
 * the outcome. InternalPerform collects candidate documents and calls processChange for each one.
 * processChange builds a ChangeInfo, classifies the change type, fetches the online profile and
 * folder data, and runs the ordered tests from getConflictTests until one reports a conflict. A
 * clean document goes to Callback.OnUpdated and its Conflicts row is deleted. A conflicting
 * document has its Conflicts row inserted or updated and goes to Callback.OnConflict.
 */
namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    using Com.Jaldenex.Exceptions;
    using Com.Jaldenex.MobileMode.Db;
    using Com.Jaldenex.MobileMode.Log;
    using Com.Jaldenex.WorkSite.DmsCOM;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;

    // This class determines what changes were made offline that could turn into conflicts during sync.
    // Notes:
    // (1) Examines:
    //     DORVIZO_DOCMASTER.ModifiedOffline = 'Y',
    //     DORVIZO_PROJECT_ITEMS.ModifiedOffline = 'Y', or
    //     Conflicts.DatabaseName = TaskDesc.Item_db.
    // (2) Does not publish to any other tables.
    internal class ConflictDiscoveryTask : SyncTask
    {
        private readonly ILog log = LogManager.GetLogger(typeof(ConflictDiscoveryTask));

        /// <summary>
        /// Column IDs passed to SetByID and GetByID to select or read single fields of an online
        /// profile (NRProfileEx); the tests below rely on these exact IDs.
        /// </summary>
        private const NRProfileExValue PROFILE_COLUMN_VALUE_DOCNUM = (NRProfileExValue)1;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_EDIT_USER_EDIT_DATE = (NRProfileExValue)10;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_USER_ID = (NRProfileExValue)19;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_LOCKED_DOCUMENT = (NRProfileExValue)21;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_CHECKED_OUT = (NRProfileExValue)22;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_ARCHIVED_DOCUMENT = (NRProfileExValue)23;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_EDIT_USER_EDIT_TIME = (NRProfileExValue)81;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_PUBLISHED_DATE_AND_TIME = (NRProfileExValue)85;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_DOCDBTYPE = (NRProfileExValue)93;
        private const NRProfileExValue PROFILE_COLUMN_VALUE_DATE_TIME_PROFILE_MODIFIED = (NRProfileExValue)96;

        /// <summary>
        /// Builds the work list from two sources and handles it one document at a time. The first
        /// source is offsite DOCMASTER rows marked modified offline, either directly or through a
        /// project item with ITEM_DB null, skipping rows flagged to be ignored. The second is rows
        /// already in the main Conflicts table for this database. Both lists project to the same
        /// anonymous type, whose value equality lets Distinct drop a docnum/version pair that
        /// appears in both, so each pair is processed once. Progress is announced as a total count
        /// first, then one FinishTask per processed document.
        /// </summary>
        protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ConflictDiscoveryTask.InternalPerform() begin");
            }

            // Called before the work starts and before each document. It pumps the Windows message
            // loop so the UI stays responsive, and on a stop request it sets Success to false
            // before returning true, so callers only need to return.
            Func<bool> shouldAbort = () =>
                                     {
                                         // Keep the UI responsive.
                                         Application.DoEvents();
                                         if ( shouldStop_() )
                                         {
                                             if (log.IsDebugEnabled)
                                             {
                                                 log.Debug("ConflictDiscoveryTask.InternalPerform() aborted");
                                             }
                                             Success = false;
                                             return true;
                                         }
                                         return false;
                                     };

            // Give chance to abort.
            if (shouldAbort())
            {
                return;
            }

            // Find changes.
            var docsChanged = DBManager.GetData(TaskDesc.Item_db, db => (
                                                                            // Get documents marked as modified offline, directly or through a folder item.
                                                                            from d in db.DORVIZO_DOCMASTER
                                                                            where d.IGNORE_DURING_SYNC != "Y"
                                                                                  && ( d.MODIFIED_OFFLINE == "Y"
                                                                                       || db.DORVIZO_PROJECT_ITEMS.Any(pi => pi.ITEM_ID == d.DOCNUM
                                                                                                                             && pi.ITEM_DB == null
                                                                                                                             && pi.MODIFIED_OFFLINE == "Y") )
                                                                            select new { DOCNUM = d.DOCNUM, VERSION = d.VERSION }
                                                                        )).ToList();

            // Log changes.
            foreach (var change in docsChanged)
            {
                Log4NetUtils.Change(log, string.Concat(MMR.DocumentMarkedAsModifiedOffline, TaskDesc.Item_db, ":", change.DOCNUM, ".", change.VERSION));
            }

            // Add offsite documents already marked as conflicted.
            docsChanged = docsChanged.Concat(DBManager.GetMainData(db => (
                                                                             from c in db.Conflicts
                                                                             where c.DatabaseName.ToUpper() == TaskDesc.Item_db.ToUpper()
                                                                             select new { DOCNUM = c.Docnum, VERSION = c.Version }
                                                                         )))
                                     .Distinct()
                                     .ToList();

            // Report progress.
            TaskGroupUtils.WriteTask(TaskDesc.Group_id, docsChanged.Count());

            // Iterate changes.
            foreach (var change in docsChanged)
            {
                // Give chance to abort.
                if (shouldAbort())
                {
                    // Stopping part way leaves earlier documents already published or recorded;
                    // later ones stay unprocessed until the next run.
                    return;
                }

                // processChange returns false only when a database write fails. The loop then
                // stops with Success false and skips FinishTask for this document. An unreachable
                // online system is recorded as a conflict and does not stop the loop.
                if (!processChange(change.DOCNUM, change.VERSION))
                {
                    Success = false;
                    return;
                }

                // Report progress.
                TaskGroupUtils.FinishTask(TaskDesc.Group_id);
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("ConflictDiscoveryTask.InternalPerform() end");
            }
        }

        private static object ms_locker = new object();

        /// <summary>
        /// Fetches the full online profile of one document version, with every profile column
        /// selected. The last lambda receives the COM error and accepts error code zero or one
        /// other specific code; how DmsComUtils acts on that answer is its own concern. The result
        /// stays null unless CallWithResult fills it, and the tests treat a null profile as
        /// "deleted online".
        /// </summary>
        [CanBeNull]
        private NRProfileEx getOnlineDoc(double docnum, int version)
        {
            NRProfileEx onlineDoc = null;
            // SetAllTrue selects every column, so any later GetByID on this profile reads real
            // data whatever column a test asks for.
            var nrPCS = new ProfileColumnSelectionsClass();
            nrPCS.SetAllTrue();

            DmsComUtils.CallWithResult(log
                                       , "getProfileEx2"
                                       , ref onlineDoc
                                       , () => OnlineDMS.Dms.getProfileEx2(TaskDesc.Item_db, docnum.ToString(), version.ToString(), nrPCS)
                                       , e => ( e.ErrorCode == 0 || -2147221302 == e.ErrorCode )
                                      );

            return onlineDoc;
        }

        /// <summary>
        /// Reads the offsite checkout row for the same docnum and version, but only when the
        /// offline profile has CHECKEDOUT = "Y"; otherwise the result is null. SingleOrDefault
        /// throws if more than one checkout row matches.
        /// </summary>
        [CanBeNull]
        private DORVIZO_CHECKOUT getcheckout([NotNull] DORVIZO_DOCMASTER offlineprofile)
        {
            DORVIZO_CHECKOUT offlinecheckout = null;

            if (offlineprofile.CHECKEDOUT == "Y")
            {
                offlinecheckout = DBManager.GetDatum(TaskDesc.Item_db, db => db.DORVIZO_CHECKOUT.Where(x => x.DOCNUM == offlineprofile.DOCNUM
                                                                                                            && x.VERSION == offlineprofile.VERSION)
                                                                                                  .SingleOrDefault());
            }
            return offlinecheckout;
        }

        /// <summary>
        /// Returns the IDs of folders holding the document according to ImanDbUtils, plus the
        /// folder stored on this version's existing Conflicts row, if it has one. The bad folder
        /// found by an earlier run is re-added this way, so the folder tests check it again even if
        /// the document is no longer listed in it. Database names are compared upper-cased on both
        /// sides.
        /// </summary>
        [NotNull]
        internal static IList<int> getAllRelevantFolders([NotNull] string strDBName_, double docnum_, int version_)
        {
            IList<int> folders = ImanDbUtils.getContainingFolders(strDBName_, docnum_);

            var conflict = DBManager.GetMainDatum(
                                             db =>
                                             (
                                                 from c in db.Conflicts
                                                 where c.DatabaseName.ToUpper() == strDBName_.ToUpper()
                                                       && c.Docnum == docnum_
                                                       && c.Version == version_
                                                 select c
                                             ).FirstOrDefault()
                                            );

            if (conflict != null)
            {
                if (conflict.Folder.HasValue)
                {
                    // Concat does not remove duplicates, so a folder already in the list and also
                    // stored on the conflict appears twice and is tested twice.
                    folders = folders.Concat(new [] { conflict.Folder.Value })
                                     .ToList();
                }
            }

            return folders;
        }

        /// <summary>
        /// Yields the tests for one change type in the order they must run. runConflictTests stops
        /// at the first non-None result, so order decides which conflict type is reported when
        /// several apply. Type None yields nothing, so such a change passes as conflict-free.
        /// NewDocument gets the fileserver test and the two folder tests. Every other type gets the
        /// full list, including the checks against the existing online document.
        /// </summary>
        [SuppressMessage("ReSharper", "LoopCanBeConvertedToQuery")]
        [NotNull]
        internal IEnumerable<Func<ChangeInfo, ConflictTestResult>> getConflictTests([NotNull] eChangeType changetype_)
        {
            // A change that is neither a new document, a new version, an edit nor a profile edit
            // has nothing to test, and processChange then publishes it directly.
            if (changetype_ == eChangeType.None)
            {
                yield break;
            }

            // The first conflict test is runFileserverConflictTest() because changing a file on the fileserver isn't considered a change for syncing purposes.
            yield return runFileserverConflictTest;

            if (changetype_ == eChangeType.NewDocument)
            {
                yield return runOnlineFolderNotFoundConflictTest;
                yield return runOnlineFolderAccessRevokedConflictTest;
            }

            if (changetype_ != eChangeType.NewDocument)
            {
                // Order of these checks is important.

                yield return runOnlineSecurityChangeOnlyConflictTest;
                // This is the only online test that does not need change_.OnlineDoc. Every test
                // that follows returns None on a null profile and relies on this one having
                // already reported OnlineDocumentDeleted.
                yield return runOnlineDocumentDeletedConflictTest;

                // Must not call runOnlineVersionDeletedConflictTest() when changed doc is new version because that doesn't apply.
                if (changetype_ != eChangeType.NewVersion)
                {
                    yield return runOnlineVersionDeletedConflictTest;
                }

                yield return runOnlineDocumentCheckedOutConflictTest;
                yield return runOnlineDocumentLockedConflictTest;
                yield return runOnlineDocumentArchivedConflictTest;
                yield return runOnlineDocumentModifiedConflictTest;
                yield return runOnlineProfileModifiedOnlyConflictTest;
                // The combined "new version and checked out" test must come before the plain
                // new-version test. Otherwise every such case would be reported as
                // OnlineNewVersionCreated, because that test also matches it.
                yield return runOnlineNewVersionCreatedAndCheckedOutConflictTest;
                yield return runOnlineNewVersionCreatedConflictTest;
                yield return runOnlineFolderNotFoundConflictTest;
                yield return runOnlineFolderAccessRevokedConflictTest;
            }
        }

        /// <summary>
        /// Reports OnlineDocumentArchived when the online archived column equals "Y", compared
        /// case-insensitively; any other value, including empty, gives None.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineDocumentArchivedConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc == null)
            {
                // OnlineDocumentDeleted will catch it.
                return new ConflictTestResult { Type = eConflictType.None };
            }
            if (string.Compare(change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_ARCHIVED_DOCUMENT), "Y", true) == 0)
            {
                return new ConflictTestResult { Type = eConflictType.OnlineDocumentArchived };
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Reports OnlineDocumentLocked when the locked column is "Y" and neither the checked-out
        /// nor the archived column is "Y", all compared case-insensitively. For example, locked "Y"
        /// with checked-out "y" returns None here; the earlier checked-out test decides that case.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineDocumentLockedConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc == null)
            {
                // OnlineDocumentDeleted will catch it.
                return new ConflictTestResult { Type = eConflictType.None };
            }
            if (string.Compare(change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_LOCKED_DOCUMENT), "Y", true) == 0)
            {
                string strProfileColumnValueCheckedOut = change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_CHECKED_OUT);
                string strProfileColumnValueArchived = change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_ARCHIVED_DOCUMENT);
                // Locked only when neither checked out nor archived.
                if (!( string.Compare(strProfileColumnValueCheckedOut, "Y", true) == 0
                    || string.Compare(strProfileColumnValueArchived, "Y", true) == 0 ))
                {
                    return new ConflictTestResult { Type = eConflictType.OnlineDocumentLocked };
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Tells whether a checkout location names this computer. A string that parses as an IP
        /// address matches when it equals one of the addresses DNS returns for this machine's name,
        /// or the IPv4 loopback 127.0.0.1. Any other string matches "localhost" or the machine
        /// name, ignoring case. Null or empty gives false.
        /// </summary>
        [SuppressMessage("ReSharper", "LoopCanBeConvertedToQuery")]
        private bool IsMachineLocal([CanBeNull] string machine)
        {
            if (machine == null || machine.Length == 0)
            {
                return false;
            }

            // Get machine IP addresses.
            // http://stackoverflow.com/questions/5009201/find-out-whether-my-ip-address-belongs-to-a-local-connection-using-c-sharp?answertab=votes#tab-top
            var isIp = false;
            IPAddress hostIP = null;
            try
            {
                // IPAddress.Parse throws on text that is not an address, so the catch below is the
                // normal route for host names.
                hostIP = IPAddress.Parse(machine);
                isIp = true;
            }
            catch
            {
                isIp = false;
            }

            if (isIp)
            {
                // Dns.GetHostEntry resolves the local machine name, so the result depends on what
                // name resolution returns on this computer.
                foreach (IPAddress localIP in Dns.GetHostEntry(System.Environment.MachineName).AddressList)
                {
                    if(localIP.Equals(hostIP)){
                        // Same IP.
                        return true;
                    }
                }
                // Must be 127.0.0.1.
                return hostIP != null && hostIP.Equals(IPAddress.Parse(@"127.0.0.1"));
            }
            // Host names are matched by exact text only; a fully qualified name for this machine
            // does not equal the short MachineName.
            return string.Compare(machine, "localhost", true) == 0
                   || string.Compare(machine, System.Environment.MachineName, true) == 0;
        }

        /// <summary>
        /// Decides whether an online checkout blocks the sync. A checkout by another user
        /// (case-insensitive user ID) is a conflict. For this user's own checkout, the location is
        /// resolved once and cached in change_. No resolvable checkout means no conflict, and a
        /// checkout to another machine is a conflict. On this machine, the document is clean when
        /// offsite has no checkout record, or when the online and offline checkout paths are equal
        /// ignoring case.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineDocumentCheckedOutConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc == null)
            {
                // OnlineDocumentDeleted will catch it.
                return new ConflictTestResult { Type = eConflictType.None };
            }
            if (string.Compare(change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_CHECKED_OUT), "Y", true) == 0)
            {
                // UserName comes from the base task; the online user ID column is compared to it
                // without regard to case.
                if (string.Compare(change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_USER_ID), UserName, true) != 0)
                {
                    return new ConflictTestResult { Type = eConflictType.OnlineDocumentCheckedOut };
                }

                // Checked out by this user.

                // Previously the check was to see if the checkout is still the original.
                // Original checkout info:
                //   change_.OfflineCheckout.LOCATION
                //   change_.OfflineCheckout.CHECKOUT_DIR
                //
                // Instead of using the above to determine if the document is unchanged, The
                // code instead checks to see if it's checked out to this machine.

                // If the checkout info hasn't been retrieved yet, retrieve it.
                var bFoundCheckout = true;
                // OnlineLocation and OnlineCheckoutPath are filled here and kept on the shared
                // ChangeInfo, so a second call for the same change skips the ResolveCheckout round
                // trip.
                if (change_.OnlineLocation == null
                    || change_.OnlineLocation.Length < 1)
                {
                    NRCheckout2 checkout = DmsComUtils.ResolveCheckout(OnlineDMS, log, TaskDesc.Item_db, change_.OnlineDoc);
                    if (checkout == null)
                    {
                        // Changed profile, not checked out online, changes in filestore.
                        bFoundCheckout = false;
                    }
                    else{
                        change_.OnlineLocation = checkout.Location;
                        change_.OnlineCheckoutPath = checkout.CheckoutPath;
                    }
                }
                if (bFoundCheckout)
                {
                    string strCheckoutMachine = change_.OnlineLocation;

                    // A location such as another workstation's name or address counts as someone
                    // else's copy even though the user is the same.
                    if (!IsMachineLocal(strCheckoutMachine))
                    {
                        return new ConflictTestResult { Type = eConflictType.OnlineDocumentCheckedOut };
                    }

                    // Checked out by this user to this machine.

                    // If offsite does not have a checkout, it is not a conflict.
                    if (change_.OfflineCheckout == null)
                    {
                        return new ConflictTestResult { Type = eConflictType.None };
                    }
                    // The checkout location changes based on workspace ("workspace").
                    string strOnlinePath = change_.OnlineCheckoutPath;
                    string strOflinePath = change_.OfflineCheckout.CHECKOUT_DIR;
                    // Example: online path and offline CHECKOUT_DIR that differ only in letter
                    // case compare equal and give None; any other difference reports
                    // OnlineDocumentCheckedOut.
                    if (string.Compare(strOnlinePath, strOflinePath, true) != 0)
                    {
                        // Different path, must have downloaded new version.
                        return new ConflictTestResult { Type = eConflictType.OnlineDocumentCheckedOut };
                    }
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Asks the online system for the latest version number of the offline docnum. A failed
        /// call, a number below 1, or any exception counts as the document being deleted online.
        /// Only a latest version of 1 or more gives None.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineDocumentDeletedConflictTest([NotNull] ChangeInfo change_)
        {
            try
            {
                var latestocnumber = -1L;
                if (!DmsComUtils.CallWithResult(log, "GetLatestVersionNumber", ref latestocnumber, () => OnlineDMS.Dms.GetLatestVersionNumber(TaskDesc.Item_db, change_.OfflineDoc.DOCNUM.ToString())))
                {
                    return new ConflictTestResult { Type = eConflictType.OnlineDocumentDeleted };
                }
                // The initial value -1 also lands here if CallWithResult reports success without
                // writing the result.
                if (latestocnumber < 1)
                {
                    return new ConflictTestResult { Type = eConflictType.OnlineDocumentDeleted };
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the exception is swallowed and turned into a
                // conflict so the task keeps going.
                log.Error(e.Message);
                return new ConflictTestResult { Type = eConflictType.OnlineDocumentDeleted };
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Compares the offline edit time against two online times, and the first one that is later
        /// wins. The first is the profile-modified column, parsed by
        /// DmsConnectionPool.dmsDateTimeParse. The second is the edit date joined with the edit
        /// time through makeEditWhen, or the date alone when the time is empty. Example: an online
        /// edit one hour after OFFSITE_EDITWHEN gives OnlineDocumentModified and a log line with
        /// both times; an online time equal to the offline time gives None. OFFSITE_EDITWHEN must
        /// have a value, because .Value on an empty nullable throws.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineDocumentModifiedConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc == null)
            {
                // OnlineDocumentDeleted will catch it.
                return new ConflictTestResult { Type = eConflictType.None };
            }

            // Can't compare datetime to string due to Datetime formatting.
            DateTime offlineDoceditwhen = change_.OfflineDoc.OFFSITE_EDITWHEN.Value;

            // An empty profile-modified column skips this comparison rather than being parsed.
            if ( change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_DATE_TIME_PROFILE_MODIFIED).Length > 0 )
            {
                DateTime onlinedoceditprofilewhen = DmsConnectionPool.dmsDateTimeParse(change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_DATE_TIME_PROFILE_MODIFIED));
                if ( onlinedoceditprofilewhen > offlineDoceditwhen )
                {
                    Log4NetUtils.Change(log, string.Format(MMR.DocnumVersionEditWhenOnlineOffline, TaskDesc.Item_db, change_.OfflineDoc.DOCNUM, change_.OfflineDoc.VERSION, onlinedoceditprofilewhen.ToString(), offlineDoceditwhen.ToString()));
                    return new ConflictTestResult { Type = eConflictType.OnlineDocumentModified };
                }
            }

            string strOnlineDoceditsdate = change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_EDIT_USER_EDIT_DATE);
            string strOnlineDoceditstime = change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_EDIT_USER_EDIT_TIME);
            // DateTime.MinValue is never later than the offline time, so when both edit columns
            // are empty the document does not count as modified online.
            DateTime onlinedoceditwhen = DateTime.MinValue;
            if (strOnlineDoceditsdate.Length > 0 && strOnlineDoceditstime.Length > 0)
            {
                onlinedoceditwhen = DmsConnectionPool.dmsDateTimeParse(DmsConnectionPool.makeEditWhen(strOnlineDoceditsdate, strOnlineDoceditstime));
            }
            else if (strOnlineDoceditsdate.Length > 0)
            {
                onlinedoceditwhen = DmsConnectionPool.dmsDateTimeParse(strOnlineDoceditsdate);
            }
            // A strictly later time is required; equal times, which are expected when nothing
            // changed online after download, pass.
            if (onlinedoceditwhen > offlineDoceditwhen)
            {
                Log4NetUtils.Change(log, string.Format(MMR.DocnumVersionEditWhenOnlineOffline, TaskDesc.Item_db, change_.OfflineDoc.DOCNUM, change_.OfflineDoc.VERSION, onlinedoceditwhen.ToString(), offlineDoceditwhen.ToString()));
                return new ConflictTestResult { Type = eConflictType.OnlineDocumentModified };
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Always returns None; it takes part in no decision.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineNewDocumentCreatedConflictTest([NotNull] ChangeInfo change_)
        {
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Reports OnlineNewVersionCreated when the online latest version is above the offline
        /// version, or when the version lookup fails. Example: offline VERSION 2 with latest online
        /// 3 is a conflict, while latest 2 gives None. The docnum sent to the lookup is read from
        /// the online profile's DOCNUM column.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineNewVersionCreatedConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc == null)
            {
                // OnlineDocumentDeleted will catch it.
                return new ConflictTestResult { Type = eConflictType.None };
            }
            long nVerOff = change_.OfflineDoc.VERSION;
            long latestocnumber = -1;
            if (!DmsComUtils.CallWithResult(log, "GetLatestVersionNumber", ref latestocnumber, () => OnlineDMS.Dms.GetLatestVersionNumber(TaskDesc.Item_db, change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_DOCNUM))))
            {
                return new ConflictTestResult { Type = eConflictType.OnlineNewVersionCreated };
            }
            // A negative offline VERSION, as used for new versions, is below any positive latest
            // number; getConflictTests still yields this test for NewVersion changes.
            if (latestocnumber > nVerOff)
            {
                return new ConflictTestResult { Type = eConflictType.OnlineNewVersionCreated };
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Like the new-version test, but returns OnlineNewVersionCreatedAndCheckedOut only when a
        /// newer online version exists and the online profile's checked-out column is "Y" after
        /// upper-casing. A failed version lookup also returns this type. The local named onlinever
        /// holds the offline VERSION.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineNewVersionCreatedAndCheckedOutConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc == null)
            {
                // OnlineDocumentDeleted will catch it.
                return new ConflictTestResult { Type = eConflictType.None };
            }
            long onlinever = change_.OfflineDoc.VERSION;
            long latestocnumber = -1;
            if (!DmsComUtils.CallWithResult(log, "GetLatestVersionNumber", ref latestocnumber, () => OnlineDMS.Dms.GetLatestVersionNumber(TaskDesc.Item_db, change_.OfflineDoc.DOCNUM.ToString())))
            {
                return new ConflictTestResult { Type = eConflictType.OnlineNewVersionCreatedAndCheckedOut };
            }

            // Example: offline version 1, latest online 2 and checked-out "y" gives this conflict;
            // the same with checked-out "N" gives None and leaves the next test to report
            // OnlineNewVersionCreated.
            if (latestocnumber > onlinever)
            {
                if (change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_CHECKED_OUT).ToUpper() == "Y")
                {
                    return new ConflictTestResult { Type = eConflictType.OnlineNewVersionCreatedAndCheckedOut };
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Always returns None.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineNotModifiedConflictTest([NotNull] ChangeInfo change_)
        {
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Reports OnlineProfileModifiedOnly when the online published date-and-time column is
        /// non-empty and later than OFFSITE_EDITPROFILEWHEN. A null online profile, an empty
        /// column, or a null offline profile time all give None; unlike the other online tests,
        /// this one does not leave a null profile to the deleted test.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineProfileModifiedOnlyConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc != null)
            {
                if (change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_PUBLISHED_DATE_AND_TIME).Length > 0)
                {
                    DateTime publishedDateAndTime = DmsConnectionPool.dmsDateTimeParse(change_.OnlineDoc.GetByID(PROFILE_COLUMN_VALUE_PUBLISHED_DATE_AND_TIME));
                    // The comparison is strict: an offline profile time equal to the published
                    // time is not a conflict.
                    if (change_.OfflineDoc.OFFSITE_EDITPROFILEWHEN != null
                    && change_.OfflineDoc.OFFSITE_EDITPROFILEWHEN.Value < publishedDateAndTime)
                    {
                        Log4NetUtils.Change(log, string.Format(MMR.DocnumVersionEditProfileWhenOnlineOffline, TaskDesc.Item_db, change_.OfflineDoc.DOCNUM, change_.OfflineDoc.VERSION, publishedDateAndTime.ToString(), change_.OfflineDoc.OFFSITE_EDITPROFILEWHEN.ToString()));
                        return new ConflictTestResult { Type = eConflictType.OnlineProfileModifiedOnly };
                    }
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Reads this user's effective access to the offline docnum and version and reports
        /// OnlineSecurityChangeOnly when it is below 2. A failed call returns None, unlike most
        /// tests here, which treat a failed call as a conflict. DOCNUM and VERSION are cast to uint
        /// for the COM call.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineSecurityChangeOnlyConflictTest([NotNull] ChangeInfo change_)
        {
            if (change_.OnlineDoc == null)
            {
                // OnlineDocumentDeleted will catch it.
                return new ConflictTestResult { Type = eConflictType.None };
            }

            uint security = 0;
            if (!DmsComUtils.CallWithResult(log, "GetTrueDocumentAccess", ref security, () => OnlineDMS.Dms.GetTrueDocumentAccess(TaskDesc.Item_db, (uint)change_.OfflineDoc.DOCNUM, (uint)change_.OfflineDoc.VERSION)))
            {
                return new ConflictTestResult { Type = eConflictType.None };
            }

            // Example: access 1 is a conflict; access 2 or higher passes. The value 0 set above is
            // never used as a result unless the call succeeds without writing it, which would then
            // report a conflict.
            if (security < 2)
            {
                return new ConflictTestResult { Type = eConflictType.OnlineSecurityChangeOnly };
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Asks GetDocumentPort for the offline docnum and version. A failed call or any non-zero
        /// return code reports OnlineVersionDeleted; only a return code of 0 gives None. The port,
        /// size and cookie outputs are not read afterwards. getConflictTests leaves this test out
        /// for NewVersion changes.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineVersionDeletedConflictTest([NotNull] ChangeInfo change_)
        {
            int fSize = -1,
                fCookie = -1,
                fPort = -1;

            int nRetCode = -1;

            // The result starts at -1, so a call reported as successful that never writes nRetCode
            // is still treated as a deleted version.
            if (!DmsComUtils.CallWithResult(log, "GetDocumentPort", ref nRetCode, () => OnlineDMS.Dms.GetDocumentPort(TaskDesc.Item_db, change_.OfflineDoc.DOCNUM.ToString(), change_.OfflineDoc.VERSION.ToString(), out fPort, out fSize, out fCookie)))
            {
                return new ConflictTestResult { Type = eConflictType.OnlineVersionDeleted };
            }
            return new ConflictTestResult { Type = (0 == nRetCode) ? eConflictType.None : eConflictType.OnlineVersionDeleted };
        }

        /// <summary>
        /// Builds the document's file path in this database's subfolder of the offsite file server
        /// and checks whether the file exists. A missing file gives FileserverChangeOnly and ends
        /// testing for this change. The DOCNUM cast to int drops any fractional part when forming
        /// the path.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runFileserverConflictTest([NotNull] ChangeInfo change_)
        {
            // Filter out inexistent file changes.
            return new ConflictTestResult { Type = (File.Exists(OffSiteDirectories.subFilePath(OffSiteDirectories.subDB(OffSiteDirectories.FileServer, TaskDesc.Item_db),
                                                                                      (int)change_.OfflineDoc.DOCNUM,
                                                                                      change_.OfflineDoc.VERSION
                                                                                     )
                                                               ) )
                                                ? eConflictType.None
                                                : eConflictType.FileserverChangeOnly };
        }

        /// <summary>
        /// Checks each containing folder in turn with SelectFolderEx and returns at the first bad
        /// one, with Folder set to its ID. A folder is bad when the call fails, when it returns one
        /// specific error code, when it returns any other non-zero code, or when it throws. An
        /// empty folder list gives None.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineFolderNotFoundConflictTest([NotNull] ChangeInfo change_)
        {
            foreach (int folderid in change_.AllContainingFolders)
            {
                NRFolderEx proEx = new NRFolderExClass();
                try{
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("ConflictDiscoveryTask.runOnlineFolderNotFoundConflictTest() - OnlineDMS.Dms.SelectFolderEx : Database" + TaskDesc.Item_db + ", Folder ID: " + folderid);
                    }
                    long errorcode = 0;
                    // errorcode receives the COM return value and starts at 0, so a success that
                    // writes nothing counts as the folder existing.
                    if(!DmsComUtils.CallWithResult(log, "SelectFolderEx", ref errorcode, () => OnlineDMS.Dms.SelectFolderEx(TaskDesc.Item_db, folderid, out proEx)))
                    {
                        return new ConflictTestResult { Type = eConflictType.OnlineFolderNotFound, Folder = folderid };
                    }

                    // 0 indicates success and the folder still exists.
                    if (0x800400CA == (uint)errorcode)
                    {
                        return new ConflictTestResult { Type = eConflictType.OnlineFolderNotFound, Folder = folderid };
                    }
                    // Any non-zero code, not only the one checked above, is treated as the folder
                    // being gone.
                    if (errorcode != 0)
                    {
                        return new ConflictTestResult { Type = eConflictType.OnlineFolderNotFound, Folder = folderid };
                    }
                }
                catch (Exception e){
                    // Only the message is logged; the exception becomes a conflict naming this
                    // folder.
                    log.Error(e.Message);
                    // Assume an error, the folder is not around.
                    return new ConflictTestResult { Type = eConflictType.OnlineFolderNotFound, Folder = folderid };
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Asks GetFolderAccess for each containing folder and returns OnlineFolderAccessRevoked
        /// with that folder's ID at the first folder where the call fails or access is below 2.
        /// Example: folders 10 and 20 with access 3 and 1 report folder 20; an empty list gives
        /// None.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineFolderAccessRevokedConflictTest([NotNull] ChangeInfo change_)
        {
            foreach (int folderid in change_.AllContainingFolders)
            {
                int access = 0;
                if (!DmsComUtils.CallWithResult(log, "GetFolderAccess", ref access, () => OnlineDMS.Dms.GetFolderAccess(TaskDesc.Item_db, folderid)))
                {
                    return new ConflictTestResult { Type = eConflictType.OnlineFolderAccessRevoked, Folder = folderid };
                }
                if (access < 2)
                {
                    return new ConflictTestResult { Type = eConflictType.OnlineFolderAccessRevoked, Folder = folderid };
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Lists an online folder's contents, with only the DOCNUM column selected and at most
        /// Reg.MaxRowsNonSearch rows, and looks for the given docnum. When strDocDatabaseName_ is
        /// non-empty and differs from this task's database, the item must also have a DOCDBTYPE
        /// equal to that name after upper-casing, so the name must be passed upper-case to match. A
        /// null result list, or a document beyond the row limit, gives false.
        /// </summary>
        internal bool isDocumentInFolder(int nPrjId_, int nDocNum_, [NotNull] string strDocDatabaseName_)
        {
            var pcs = new ProfileColumnSelectionsClass();
            pcs.SetAllFalse();
            pcs.SetByID(PROFILE_COLUMN_VALUE_DOCNUM, true);
            NRProfileExList nrProfileExList = null;
            // DmsComUtils.Call reports no result here; a failed call is seen only as
            // nrProfileExList staying null.
            DmsComUtils.Call(log, "GetFolderContents3C", () => OnlineDMS.Dms.GetFolderContents3C(TaskDesc.Item_db,
                                                                                                 nPrjId_,
                                                                                                 pcs,
                                                                                                 Reg.MaxRowsNonSearch,
                                                                                                 true,
                                                                                                 false,
                                                                                                 out nrProfileExList
                                                                                                )
                            );
            if (nrProfileExList != null)
            {
                // The test is case-sensitive: a name that differs from Item_db only in case takes
                // the externalized branch.
                if (strDocDatabaseName_.Length > 0
                    && strDocDatabaseName_ != TaskDesc.Item_db)
                {
                    // Externalized
                    if (DmsComUtils.ToEnum(nrProfileExList).Any(p => p.GetByID(PROFILE_COLUMN_VALUE_DOCNUM).Length > 0
                                                                     && Int32.Parse(p.GetByID(PROFILE_COLUMN_VALUE_DOCNUM)) == nDocNum_
                                                                     && p.GetByID(PROFILE_COLUMN_VALUE_DOCDBTYPE).ToUpper() == strDocDatabaseName_
                                                               )
                       ) {
                        return true;
                    }
                }
                else
                {
                    // Native
                    if (DmsComUtils.ToEnum(nrProfileExList).Any(p => p.GetByID(PROFILE_COLUMN_VALUE_DOCNUM).Length > 0
                                                                     && int.Parse(p.GetByID(PROFILE_COLUMN_VALUE_DOCNUM)) == nDocNum_
                                                               )
                       ) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For each folder that holds the document and was neither added nor removed offline, lists
        /// the online contents and reports OnlineFolderContentRemoved with that folder when the
        /// docnum is absent. A folder whose listing comes back null is skipped rather than treated
        /// as a conflict. Docnums are compared as int after casting the offline DOCNUM.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runOnlineFolderContentRemovedConflictTest([NotNull] ChangeInfo change_)
        {
            // Example: containing {1,2,3}, added {2}, removed {3} leaves only folder 1 to check.
            foreach (var folderid in (
                                         from _folderid in change_.AllContainingFolders.Except(change_.AddedToFolders).Except(change_.RemovedFromFolders).ToList()
                                         select _folderid
                                     )
            ) {
                var pcs = new ProfileColumnSelectionsClass();
                pcs.SetAllFalse();
                pcs.SetByID(PROFILE_COLUMN_VALUE_DOCNUM, true);
                NRProfileExList nrProfileExList = null;
                DmsComUtils.Call(log, "GetFolderContents3C", () => OnlineDMS.Dms.GetFolderContents3C(TaskDesc.Item_db,
                                                                                                     folderid,
                                                                                                       pcs,
                                                                                                       Reg.MaxRowsNonSearch,
                                                                                                       true,
                                                                                                       false,
                                                                                                       out nrProfileExList
                                                                                                    )
                                );
                // Items with an empty DOCNUM column are ignored; a non-numeric non-empty value
                // makes int.Parse throw out of this method.
                if (nrProfileExList != null)
                {
                    if (!DmsComUtils.ToEnum(nrProfileExList).Any(p => p.GetByID(PROFILE_COLUMN_VALUE_DOCNUM).Length > 0
                                                        && int.Parse(p.GetByID(PROFILE_COLUMN_VALUE_DOCNUM)) == (int)change_.OfflineDoc.DOCNUM
                                                     )
                       )
                    {
                        return new ConflictTestResult { Type = eConflictType.OnlineFolderContentRemoved, Folder = folderid };
                    }
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        /// <summary>
        /// Reloads the offsite DOCMASTER row for this docnum and version, but only if it is marked
        /// MODIFIED_OFFLINE = "Y" and not flagged to be ignored. Otherwise it passes null, and the
        /// three-argument overload then deletes the Conflicts row for this pair instead of testing
        /// it. A pair that came only from the Conflicts table and is no longer modified offline is
        /// cleared this way.
        /// </summary>
        internal bool processChange(double docnum_, int version_)
        {
            return processChange(
                                 DBManager.GetDatum(
                                                    TaskDesc.Item_db,
                                                    db => db.DORVIZO_DOCMASTER.FirstOrDefault(d =>
                                                                                              d.DOCNUM == docnum_ && d.VERSION == version_ && d.MODIFIED_OFFLINE == "Y" && d.IGNORE_DURING_SYNC != "Y"
                                                                                             )
                                                   )
                                 , docnum_
                                 , version_);
        }

        /// <summary>
        /// Entry point for a row the caller already holds; it throws ArgumentNullException on null
        /// instead of taking the deletion route.
        /// </summary>
        [SuppressMessage("ReSharper", "LoopCanBeConvertedToQuery")]
        internal bool processChange([NotNull] DORVIZO_DOCMASTER changeddoc_)
        {
            if (changeddoc_ == null)
            {
                throw new ArgumentNullException();
            }
            return processChange(changeddoc_, changeddoc_.DOCNUM, changeddoc_.VERSION);
        }

        /// <summary>
        /// Returns false only when a main-database transaction reports failure; every conflict and
        /// every callback failure is recorded and returns true. A null row deletes the Conflicts
        /// entry for docnum, version and database. A row that passes every test is published
        /// through Callback.OnUpdated, after which its Conflicts entry is deleted. A row that fails
        /// a test is recorded through insertOrUpdateConflict, with the failing folder if a folder
        /// test found one.
        /// </summary>
        internal bool processChange([CanBeNull] DORVIZO_DOCMASTER changeddoc_, double docnum_, int version_)
        {
            if (changeddoc_ == null)
            {
                // ExecuteCommand turns {0}, {1} and {2} into command parameters taken from its
                // arguments in order. This command expects docnum, version, database name, with
                // the name upper-cased to match how insertOrUpdateConflict stores it.
                var deleteCommand = new StringBuilder().Append("DELETE FROM Conflicts")
                                                       .Append(" WHERE ")
                                                       .Append("Docnum = {0}").Append(" AND ")
                                                       .Append("Version = {1}").Append(" AND ")
                                                       .Append("DatabaseName = {2}").ToString();

                if (!DBManager.RunMainTrans(db =>
                                            {
                                                db.ExecuteCommand(deleteCommand, docnum_, version_, TaskDesc.Item_db.ToUpper());
                                                return true;
                                            }
                                           )
                   )
                {
                    return false;
                }
            }
            else
            {
                // Determine types of change.
                bool docedited, docprofileedited;
                bool addeddoc;
                bool revokeddoc;

                {
                    // Edits are detected by comparing the current edit times with the copies taken
                    // offsite; any difference, including one side being null, marks the document
                    // as edited.
                    docedited = ( changeddoc_.EDITWHEN != changeddoc_.OFFSITE_EDITWHEN );
                    docprofileedited = ( changeddoc_.EDITPROFILEWHEN != changeddoc_.OFFSITE_EDITPROFILEWHEN );
                    // Negative numbers mark items created offline. The classification below checks
                    // a negative DOCNUM first, so DOCNUM -5 is NewDocument whatever its version.
                    // DOCNUM 120 with VERSION -1 is NewVersion. A positive pair with changed
                    // EDITWHEN is DocumentEdited, one with only changed EDITPROFILEWHEN is
                    // PropertyEdited, and anything else is None.
                    addeddoc = changeddoc_.VERSION < 0;
                    revokeddoc = changeddoc_.DOCNUM < 0;
                }

                // Each entry holds a folder ID and an Added flag, split below into AddedToFolders
                // (true) and RemovedFromFolders (false).
                var foldersContainingDocInfo = ImanDbUtils.getFolderChanges(TaskDesc.Item_db, changeddoc_.DOCNUM);

                // All lookups happen here, once per change: the offsite checkout, the online
                // profile (null if not found), the folder lists and the classified change type.
                // The tests then read and partly fill this one object.
                var change = new ChangeInfo
                             {
                                 OfflineDoc = changeddoc_,
                                 OfflineCheckout = this.getcheckout(changeddoc_),
                                 OnlineDoc = this.getOnlineDoc(changeddoc_.DOCNUM, changeddoc_.VERSION),
                                 AddedToFolders = (
                                                      from x in foldersContainingDocInfo
                                                      where x.Added
                                                      select x.ID
                                                  ).ToList(),
                                 RemovedFromFolders = (
                                                          from x in foldersContainingDocInfo
                                                          where !x.Added
                                                          select x.ID
                                                      ).ToList(),
                                 AllContainingFolders = getAllRelevantFolders(TaskDesc.Item_db.ToUpper(), changeddoc_.DOCNUM, changeddoc_.VERSION),
                                 Change = ( revokeddoc ? eChangeType.NewDocument : addeddoc ? eChangeType.NewVersion : docedited ? eChangeType.DocumentEdited : docprofileedited ? eChangeType.PropertyEdited : eChangeType.None )
                             };

                // Run conflict test with change to get conflict type.
                ConflictTestResult conflictTestResult = this.runConflictTests(change);
                // No test reported a conflict, either because each passed or because the change
                // type yields no tests.
                if (conflictTestResult.Type == eConflictType.None)
                {
                    // No conflict: publish the change and clear any earlier conflict.

                    int docnum = (int)change.OfflineDoc.DOCNUM;
                    int version = change.OfflineDoc.VERSION;

                    // Return these. They are not saved anywhere.
                    var strExternalDb = new int();
                    var nExternalDocNum = new int();
                    var dtExternalPublishDate = new DateTime();

                    // Folders sent to the publish callback are all containing folders except those
                    // the document was removed from offline.
                    var folders = DmsComTranslation.ToNonGeneric(from folderIDContainingDoc in change.AllContainingFolders.Except(change.RemovedFromFolders)
                                                                 select folderIDContainingDoc
                                                                );

                    Log4NetUtils.Change(log, string.Format(MMR.NoConflict, TaskDesc.Item_db, docnum, version));

                    // Same deletion as the null case, but with parameters in the order database
                    // name, docnum, version, and the name not upper-cased; the arguments below
                    // follow this order.
                    var deleteCommand = new StringBuilder().Append("DELETE FROM Conflicts")
                                                           .Append(" WHERE ")
                                                           .Append("DatabaseName = {0}").Append(" AND ")
                                                           .Append("Docnum = {1}").Append(" AND ")
                                                           .Append("Version = {2}").ToString();

                    try
                    {
                        // A false return from OnUpdated is stored as an OnUpdatedCallFailed
                        // conflict with empty extra info. The method still returns true, so the
                        // task moves on, and the old Conflicts row is kept and updated rather than
                        // deleted.
                        if (!Callback.OnUpdated(change.Change, TaskDesc.Item_db, docnum, version, folders, DmsComTranslation.ToNonGeneric(change.RemovedFromFolders), out strExternalDb, out nExternalDocNum, out dtExternalPublishDate))
                        {
                            log.Error(MMR.Onupdatedcallfailed);

                            // If Publish scripting failed, make this doc a conflict
                            if (!insertOrUpdateConflict(change, eConflictType.OnUpdatedCallFailed, ""))
                            {
                                return false;
                            }
                            return true;
                        }
                        // The Conflicts row is removed only after a successful publish, so a
                        // failure at any earlier point leaves a record for the next run.
                        if (!DBManager.RunMainTrans(db =>
                                                    {
                                                        db.ExecuteCommand(deleteCommand, TaskDesc.Item_db, docnum, version);
                                                        return true;
                                                    }
                                                   )
                        )
                        {
                            return false;
                        }
                    }
                    catch (OnUpdatedException ouex)
                    {
                        // Externalized documents that are unreachable (network error) or for which workspace login fails cause failed OnUpdated() callbacks and are marked as Conflict in the Conflicts table.
                        log.Error(ouex.OnUpdatedMessage);
                        // OnUpdatedException carries its own message and an error code, and both
                        // are stored on the conflict so the failure reason survives.
                        log.Error(ouex.ToString());
                        log.Error(ouex.StackTrace);
                        log.Error(MMR.Onupdatedcallfailed);

                        // If Publish scripting failed, make this doc a conflict
                        if (!insertOrUpdateConflict(change, eConflictType.OnUpdatedCallFailed, ouex.OnUpdatedMessage, ouex.Err))
                        {
                            return false;
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception from the publish step is stored with its full text
                        // as additional info, and the task continues.
                        log.Error(ex.ToString());
                        log.Error(ex.StackTrace);
                        log.Error(MMR.Onupdatedcallfailed);

                        if (!insertOrUpdateConflict(change, eConflictType.OnUpdatedCallFailed, ex.ToString()))
                        {
                            return false;
                        }
                        return true;
                    }
                }
                else
                {
                    // Store the bad folder.
                    change.BadFolder = conflictTestResult.Folder;
                    // Make this doc a conflict.
                    if (!insertOrUpdateConflict(change, conflictTestResult.Type))
                    {
                        // A failed write of the conflict row is the only failure on this branch
                        // that stops the task.
                        return false;
                    }
                }
            }
            // Reached after the null-row deletion or after a conflict row was written.
            return true;
        }

        /// <summary>
        /// Shortcut with empty additional info and no publish error.
        /// </summary>
        internal bool insertOrUpdateConflict([NotNull] ConflictDiscoveryTask.ChangeInfo change_, [NotNull] eConflictType conflict_)
        {
            return insertOrUpdateConflict(change_, conflict_, "", eOnUpdatedError.None);
        }

        /// <summary>
        /// Shortcut with caller-supplied additional info and no publish error.
        /// </summary>
        internal bool insertOrUpdateConflict([NotNull] ConflictDiscoveryTask.ChangeInfo change_, [NotNull] eConflictType conflict_, [NotNull] string strAdditionalInfo_)
        {
            return insertOrUpdateConflict(change_, conflict_, strAdditionalInfo_, eOnUpdatedError.None);
        }

        /// <summary>
        /// Writes the outcome for one document version in a main-database transaction and then
        /// hands the same data to Callback.OnConflict. A new row gets SID = highest existing SID +
        /// 1, or 1 when the table is empty; example: SIDs 3 and 7 give 8. Existing rows with the
        /// same docnum, version and database name (case-insensitive) keep their SID and have their
        /// change type, conflict type, info, error and folder overwritten. A failed transaction
        /// returns false before the callback runs.
        /// </summary>
        internal bool insertOrUpdateConflict([NotNull] ConflictDiscoveryTask.ChangeInfo change_, [NotNull] eConflictType conflict_, [NotNull] string strAdditionalInfo_, [NotNull] eOnUpdatedError OnUpdatedCallFailedError_)
        {
            var newsid = -1;
            IOSDocumentConflict doccon = new OSDocumentConflict
                                         {
                                             ChangeType = change_.Change,
                                             ConflictType = conflict_,
                                             DatabaseName = TaskDesc.Item_db,
                                             DocNum = change_.OfflineDoc.DOCNUM,
                                             Version = change_.OfflineDoc.VERSION,
                                             AddedToFolders = change_.AddedToFolders,
                                             RemovedFromFolders = change_.RemovedFromFolders,
                                             AllContainingFolders = change_.AllContainingFolders,
                                             AdditionalInfo = strAdditionalInfo_,
                                             OnUpdatedError = OnUpdatedCallFailedError_
                                         };

            // The log line is written before the database write, so it appears even when the write
            // then fails.
            Log4NetUtils.Change(log, MMR.WritingConflict + ConflictUtils.Dump(doccon));

            // The transaction lambda returns true; success or failure is decided by RunMainTrans.
            // OnConflict below runs only after it succeeds.
            if (!DBManager.RunMainTrans(db =>
                                        {
                                            var conflicts = from x in db.Conflicts
                                                            where x.Docnum == change_.OfflineDoc.DOCNUM
                                                                  && x.Version == change_.OfflineDoc.VERSION
                                                                  && x.DatabaseName.ToUpper() == TaskDesc.Item_db.ToUpper()
                                                            select x;

                                            if (!conflicts.Any())
                                            {
                                                // Count and Max are read inside the same transaction
                                                // as the insert, so the new SID is based on the rows
                                                // visible to this transaction.
                                                newsid = db.Conflicts.Count() > 0 ? db.Conflicts.Max(x => x.SID) + 1 : 1;
                                                db.Conflicts.InsertOnSubmit(new Conflicts
                                                                            {
                                                                                ChangeType = (int)change_.Change,
                                                                                DatabaseName = TaskDesc.Item_db.ToUpper(),
                                                                                ConflictType = (int)conflict_,
                                                                                Docnum = change_.OfflineDoc.DOCNUM,
                                                                                Version = change_.OfflineDoc.VERSION,
                                                                                AdditionalInfo = strAdditionalInfo_,
                                                                                SID = newsid,
                                                                                OnUpdatedError = (int)OnUpdatedCallFailedError_,
                                                                                Folder = change_.BadFolder
                                                                            }
                                                                           );
                                            }
                                            else
                                            {
                                                // ToList fixes the matching rows before they are
                                                // changed; every duplicate row for the pair gets the
                                                // same values.
                                                foreach (var conflict in conflicts.ToList())
                                                {
                                                    conflict.ChangeType = (int)change_.Change;
                                                    conflict.ConflictType = (int)conflict_;
                                                    conflict.AdditionalInfo = strAdditionalInfo_;
                                                    conflict.OnUpdatedError = (int)OnUpdatedCallFailedError_;
                                                    conflict.Folder = change_.BadFolder;
                                                }
                                            }
                                            return true;
                                        }
                                       )
            )
            {
                // This branch logs with InternalPerform's abort text and returns false, which
                // makes processChange and InternalPerform stop.
                if (log.IsDebugEnabled)
                {
                    log.Debug("ConflictDiscoveryTask.InternalPerform() aborted");
                }
                return false;
            }

            // Perform external publish
            Callback.OnConflict(doccon);

            return true;
        }

        /// <summary>
        /// Runs the tests for the change type in order and returns the first result whose type is
        /// not None, so later tests never run for that change. Example: for DocumentEdited with the
        /// file missing from the file server, only the fileserver test runs. With no tests, or all
        /// passing, it returns a new None result.
        /// </summary>
        [NotNull]
        internal ConflictTestResult runConflictTests([NotNull] ChangeInfo change_)
        {
            // Test for conflicts with borrowed doc
            foreach (var tests in this.getConflictTests(change_.Change))
            {
                var result = tests(change_);
                if (result.Type != eConflictType.None)
                {
                    return result;
                }
            }
            return new ConflictTestResult { Type = eConflictType.None };
        }

        #region Nested type: ChangeInfo

        /// <summary>
        /// Per-document state shared by every conflict test and by the conflict writer.
        /// processChange fills it once, and the checked-out test adds the online checkout details
        /// on first use.
        /// </summary>
        internal class ChangeInfo
        {
            internal DORVIZO_DOCMASTER OfflineDoc
            {
                get;
                set;
            }

            internal DORVIZO_CHECKOUT OfflineCheckout
            {
                get;
                set;
            }

            internal NRProfileEx OnlineDoc
            {
                get;
                set;
            }

            /// <summary>
            /// Checkout machine from DmsComUtils.ResolveCheckout; null or empty means it has not
            /// been resolved yet.
            /// </summary>
            internal string OnlineLocation
            {
                get;
                set;
            }

            /// <summary>
            /// Online checkout path, compared with the offsite CHECKOUT_DIR in the checked-out
            /// test.
            /// </summary>
            internal string OnlineCheckoutPath
            {
                get;
                set;
            }

            // Folder ids of folders where document has been added or removed.
            internal IEnumerable<int> AddedToFolders
            {
                get;
                set;
            }

            internal IEnumerable<int> RemovedFromFolders
            {
                get;
                set;
            }

            /// <summary>
            /// From getAllRelevantFolders: current containing folders plus any folder stored on an
            /// earlier conflict; may contain duplicates.
            /// </summary>
            internal IEnumerable<int> AllContainingFolders
            {
                get;
                set;
            }

            /// <summary>
            /// Classified by processChange; it chooses which tests getConflictTests yields and is
            /// passed to OnUpdated and stored on the Conflicts row.
            /// </summary>
            internal eChangeType Change
            {
                get;
                set;
            }

            /// <summary>
            /// Copied from the failing test's Folder before the conflict is written, and saved to
            /// Conflicts.Folder; null unless a folder test failed.
            /// </summary>
            internal int? BadFolder
            {
                get;
                set;
            }
        }

        #endregion

        #region Nested type: ConflictTestResult

        /// <summary>
        /// Outcome of one test: None for a pass, otherwise the conflict type to record.
        /// </summary>
        internal class ConflictTestResult
        {
            internal eConflictType Type
            {
                get;
                set;
            }

            /// <summary>
            /// Set only by the folder tests, to the ID of the first folder that failed; other tests
            /// leave it null.
            /// </summary>
            internal int ? Folder
            {
                get;
                set;
            }
        }

        #endregion
    }
}
