/*
 * Files sent mail by overriding the CThreadedFilerBase hooks Initialize, PreProcess, ProcessItems,
 * ProcessUnSyncedItems and PostProcess on a single lazily created instance. PreProcess registers
 * the Outlook Sent Mail folder for monitoring. Each ProcessItems pass then walks the dirty
 * monitored folders and pages through messages submitted after each folder's LastFilerDate.
 * Qualifying messages may be printed, then get their filing properties set, are saved and may be
 * deleted. Recent messages without a value at CIUPilotVersionTag go into a registry-backed
 * sent-filer cache instead, and ProcessUnSyncedItems later files whatever that cache lists. The
 * startup flag, the per-folder cutoff and the settings read in PreProcess carry over between these
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WorkSiteEmailManagement.Properties;
using System.Windows.Forms;
using weldaVo.Worksite.Common.EmailAssist;
using System.Threading;
using System.Timers;

namespace WorkSiteEmailManagement
{
    /// <summary>
    /// Instances come only from the Instance property, because the constructor is private.
    /// </summary>
    class CSentItemsFiler : CThreadedFilerBase
    {
        // Singleton instance
        private static CSentItemsFiler m_Instance = null;

        /// <summary>
        /// Single instance of the filer.
        /// </summary>
        public static CSentItemsFiler Instance
        {
            get
            {
                try
                {
                    // Creation runs under InstanceLock, so concurrent first calls from different
                    // threads still produce one instance; later calls also take the lock and then
                    // return the stored object.
                    lock (InstanceLock)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new CSentItemsFiler();
                        }
                    }
                }
                catch
                {
                    throw;
                }
                return m_Instance;
            }
        }
        
        /// <summary>
        /// Default constructor
        /// </summary>
        private CSentItemsFiler() {}

        /// <summary>
        /// Desctructor.
        /// </summary>
        ~CSentItemsFiler()
        {
        }

        //Instance lock
        private static object InstanceLock = new object();

        // MAPI tag of the pilot version property
        private const uint CIUPilotVersionTag = 0x0E580102;

        /// <summary>
        /// One-time filer initialization. Downstream calls to this method will do nothing.
        /// </summary>
        /// <returns></returns>
        protected override bool Initialize()
        {
            // Returns true only after the log and both timers are created; any exception is logged
            // and yields false.
            bool bRetVal = false;
            try
            {
                FolderName = string.Empty;
                Log = new weldaVo.Worksite.Common.EmailAssist.Debug();
                if (Log == null)
                {
                    Debug.Log.Add(0, "Failed to create new log object", "CSentItemsFiler.Initialize");
                }
                else
                {
                    // The log level and log count are read through the registry handler m_oReg.
                    Log.Create(m_oReg.GetLogLevel(), m_oReg.LogCount, "SentItemsFiler");

                    //Timers
                    //Filer delay timer
                    m_ItemAddDelayTimer = new System.Windows.Forms.Timer();
                    // This interval is also what PreProcess and ProcessItems pass to Thread.Sleep,
                    // and both Timer.Interval and Sleep take milliseconds.
                    m_ItemAddDelayTimer.Interval = m_oReg.GetSentFilerInterval();

                    // UnSyncedSentItemsInterval is treated as minutes and converted to
                    // milliseconds: a value of 5 gives 5 * 60 * 1000 = 300000 ms. The same minutes
                    // value sets how recent a message must be for ProcessItems to defer it.
                    m_ProcessUnSyncedItemsTimer = new System.Timers.Timer(RegistryHandler.UnSyncedSentItemsInterval * 1 * 60 * 1000);

                    bRetVal = true;
                }
            }
            catch (System.Exception ex)
            {
                bRetVal = false;
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "CSentItemsFiler.Initialize");
            }
            return bRetVal;
        }

        /// <summary>
        /// Perform actions necessary before the ProcessItems method can be invoked.
        /// </summary>
        /// <returns></returns>
        protected override bool PreProcess()
        {
            // Returns true only when the Sent Mail entry ID is found and registered; an empty ID
            // leaves the folder unmonitored and returns false.
            bool bRetVal = false;
            try
            {
                //Let the queue building catchup, e.g if outlook has been on for a long interval.
                System.Threading.Thread.Sleep(m_oReg.GetSentFilerInterval());

                // These settings are read only after the sleep: the registry key listing monitored
                // folders, the page size for GetItems, and the print flag, which any nonzero
                // registry value turns on.
                MonitoredFoldersPath = @"Software\Jaldenex\WorkSite\8.0\EMM\SentItemFolders";
                ItemsToFetchPerCall = m_oReg.FilerItemsToFetch;
                PrintSentItems = (0 != m_oReg.PrintSentItems());

                // Sent Mail is located through Outlook's default folders, then registered for
                // monitoring together with its MAPIEx default-folder kind.
                string sFolderEntryId = OutlookDefaultFolders.Instance.GetFolderEntryId(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderSentMail);
                if (string.Empty != sFolderEntryId)
                {
                    AddFolderToMonitor(sFolderEntryId, Interop.WSMAPIEx.MAPIExDefaultFolders.SentMail);
                    bRetVal = true;
                }
            }
            catch (System.Exception ex)
            {
                bRetVal = false;
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "CSentItemsFiler.PreProcess");
            }
            return bRetVal;
        }

        /// <summary>
        /// One time filing job.
        /// </summary>
        protected override bool ProcessItems()
        {
            bool bRetVal = false;

            // Folders are visited by index over the dictionary's keys; the loop stops before the
            // next folder once Stop or PauseSentFiler is set.
            Dictionary<string, MonitoredOutlookFolder> monitoredFolders = GetMonitoredFolders();
            FilerLog(LogType.Verbose, "Monitored Folders Count: " + monitoredFolders.Count, "CSentItemsFiler.ProcessItems");

            for (int i = 0; i < monitoredFolders.Count && !Stop && !PauseSentFiler; i++)
            {
                FilerLog(LogType.Verbose, "Processing folder at index: " + i, "CSentItemsFiler.ProcessItems");

                // These values are reset for every folder. dtLatest stays null until the folder
                // passes all the early checks, and the finally block relies on that to leave
                // LastFilerDate untouched for skipped folders.
                DateTime dtLastFilerdDate = DateTime.MinValue;
                FilerTimeTracker dtLatest = null;
                MonitoredOutlookFolder mof = null;
                string folderKey = string.Empty;
                bool bRefetchNow = false;
                bool bFetchNextSet = false;
                try
                {
                    folderKey = monitoredFolders.Keys.ElementAt(i);

                    mof = monitoredFolders[folderKey];
                    if (null == mof)
                    {
                        FilerLog(LogType.Warn, "MonitoredFolder is null", "CSentItemsFiler.ProcessItems");
                        continue;
                    }

                    FilerLog(LogType.Verbose, "Checking if folder events registered for folder", "CSentItemsFiler.ProcessItems");
                    // A folder whose events cannot be registered is skipped without clearing its
                    // dirty flag, so a later pass meets it again.
                    if (!mof.FolderEventsRegistered)
                    {
                        FilerLog(LogType.Warn, "Folder events not registered. Retry.", "CSentItemsFiler.ProcessItems");
                        if (!mof.RegisterFolderEvents())
                        {
                            FilerLog(LogType.Error, "Failed to register for folder events. Please re-start Outlook.", "CSentItemsFiler.ProcessItems");
                            continue;
                        }
                    }

                    // Only dirty folders are read; the flag is cleared at the end of this try,
                    // after the fetch loop ends.
                    if (false == mof.IsDirty)
                    {
                        FilerLog(LogType.Info, "Folder (" + mof.Name + ") is not Dirty. Skip.", "CSentItemsFiler.ProcessItems");
                        continue;
                    }
                    FilerLog(LogType.Verbose, "Processing folder: " + mof.Name, "CSentItemsFiler.ProcessItems");

                    Interop.WSMAPIEx.MAPIExFolder mxFolder = mof.Folder;
                    if (null == mxFolder)
                    {
                        FilerLog(LogType.Info, "MXFolder object is null. Skip", "CSentItemsFiler.ProcessItems");
                        continue;
                    }
                    //Update the folder name
                    mof.RefreshFolderName();
                    FilerLog(LogType.Info, "Refreshed folder name. New name: " + mof.Name, "CSentItemsFiler.ProcessItems");

                    dtLastFilerdDate = mof.LastFilerDate;

                    // The tracker holds the cutoff. Each GetItems call asks for messages sent
                    // after its UTC value, and handled messages move it to their submit time, so
                    // the next page starts after the last message dealt with.
                    dtLatest = new FilerTimeTracker(dtLastFilerdDate);
                    // The body repeats for two reasons: one retry after an empty result
                    // (bRefetchNow), and another page after a full one (bFetchNextSet). Every Stop
                    // or PauseSentFiler check breaks straight out.
                    do // while (bRefetchNow || bFetchNextSet);
                    {
                        if (Stop || PauseSentFiler)
                        {
                            break;
                        }
                        bFetchNextSet = false;
                        FilerLog(LogType.Info, "Find items sent after " + dtLastFilerdDate.ToString(), "CSentItemsFiler.ProcessItems");
                        // Requests up to ItemsToFetchPerCall messages whose PR_CLIENT_SUBMIT_TIME
                        // is after the cutoff. A null or non-array result ends the loop for this
                        // folder.
                        object objLatestItems = (object)mxFolder.GetItems("PR_CLIENT_SUBMIT_TIME", (object)dtLatest.GetUTC(), ItemsToFetchPerCall);
                        if (Stop || PauseSentFiler)
                        {
                            break;
                        }
                        if (null == objLatestItems)
                        {
                            FilerLog(LogType.Verbose, "objLatestItems is null", "CSentItemsFiler.ProcessItems");
                            break;
                        }
                        System.Array arrLatestItems = objLatestItems as System.Array;
                        if (null == arrLatestItems)
                        {
                            FilerLog(LogType.Verbose, "arrLatestItems is null", "CSentItemsFiler.ProcessItems");
                            break;
                        }
                        // The length of the array's first dimension is taken as the message count.
                        int nItemCount = arrLatestItems.GetLength(0);
                        FilerLog(LogType.Verbose, "Found " + nItemCount + " items", "CSentItemsFiler.ProcessItems");

                        if (0 == nItemCount)
                        {
                            //This could be a dirty flag caused by an MAPIExFolder.DeleteMessage() call\by a delete/move
                            //Don't call ClearDirtyFlag(mof) yet. Add another check to see if new items have come in. This will handle that condition.
                            //Note: This is not required on startup since we would want to process all filer entries
                            if (!m_bIsStartUp && !bRefetchNow)
                            {
                                // The sleep gives new items time to arrive. The continue jumps to
                                // the while test, which sees bRefetchNow set and runs the body
                                // once more. A second empty result, or any empty result during
                                // startup, moves the cutoff to the current time instead.
                                FilerLog(LogType.Verbose, "Try to get the latest items again", "CSentItemsFiler.ProcessItems");
                                System.Threading.Thread.Sleep(m_oReg.GetSentFilerInterval());
                                bRefetchNow = true;
                                continue;
                            }
                            else
                            {
                                //If there are no more items to process for this run, 
                                ////then fast forward the filer time to current time.
                                dtLatest.SetLocal(DateTime.Now);
                            }
                            break;
                        }

                        if (Stop || PauseSentFiler)
                        {
                            break;
                        }

                        //Since we got items, reset the bRefetchNow flag
                        bRefetchNow = false;

                        //Start Processing FX
                        FilerLog(LogType.Verbose, "Iterating items", "CSentItemsFiler.ProcessItems");
                        // Messages are handled in array order. A break here abandons the rest of
                        // the page, and the check after the loop then ends this folder as well.
                        for (int x = 0; x < nItemCount; x++)
                        {
                            if (Stop || PauseSentFiler)
                            {
                                break;
                            }
                            object objMessage = arrLatestItems.GetValue(x);
                            Interop.WSMAPIEx.MAPIExMessage message = objMessage as Interop.WSMAPIEx.MAPIExMessage;
                            if (null == objMessage)
                            {
                                FilerLog(LogType.Error, "MXMessage is null", "CSentItemsFiler.ProcessItems");
                                continue;
                            }

                            //Use This to make sure Messages are released after use
                            string subject = string.Empty;
                            string messageClass = string.Empty;
                            string wsguid = string.Empty;
                            string sDeleteEntryID = string.Empty;
                            // Every continue and break below leaves this block, so the wrapper is
                            // disposed on each of those paths too.
                            using (new SmartMAPIExMessage(ref message))
                            {
                                subject = message.Subject;
                                FilerLog(LogType.Verbose, "Processing message [" + subject + "]", "CSentItemsFiler.ProcessItems");

                                DateTime dtCutoffDateTime = DateTime.MinValue;
                                try
                                {
                                    // A submit time that throws, or comes back as
                                    // DateTime.MinValue or as the OLE date for zero, skips the
                                    // message without moving the cutoff, so a later fetch can
                                    // return it again.
                                    dtCutoffDateTime = message.GetTimeProp((uint)Interop.WSMAPIEx.PropTag.PR_CLIENT_SUBMIT_TIME);
                                }
                                catch
                                {
                                    dtCutoffDateTime = DateTime.MinValue;
                                }
                                if (System.DateTime.FromOADate(0) == dtCutoffDateTime ||
                                    DateTime.MinValue == dtCutoffDateTime)
                                {
                                    FilerLog(LogType.Error, "Message does not have PR_CLIENT_SUBMIT_TIME property", "CSentItemsFiler.ProcessItems");
                                    //Keep the dtLatest value the same here. Let the next email proceed.                                            
                                    continue;
                                }

                                messageClass = message.MessageClass;
                                // Every skip below still moves the cutoff to the message's submit
                                // time, so these messages are not fetched again. Messages with an
                                // empty class, or a class matched by IsWorkSiteMessageClass, are
                                // left unchanged.
                                if (true == string.IsNullOrEmpty(messageClass) || true == IsWorkSiteMessageClass(messageClass))
                                {
                                    dtLatest.SetUTC(dtCutoffDateTime);
                                    //A Message does not always have a Message Class! e.g. Report messages.
                                    FilerLog(LogType.Verbose, "Message class = " + messageClass + ". Skip.", "CSentItemsFiler.ProcessItems");
                                    continue;
                                }
                                if (false == IsAllowedMessageClass(messageClass))
                                {
                                    dtLatest.SetUTC(dtCutoffDateTime);
                                    FilerLog(LogType.Info, "MessageClass " + messageClass + " is not allowed to be modified.", "CSentItemsFiler.ProcessItems");
                                    continue;
                                }

                                //Check for WSGuid. If no WSGuid, then skip it.
                                wsguid = message.WSGuid;
                                // Messages with no WSGuid are skipped without being marked as
                                // filed.
                                if (true == string.IsNullOrEmpty(wsguid))
                                {
                                    dtLatest.SetUTC(dtCutoffDateTime);
                                    FilerLog(LogType.Verbose, "Message does not have a WSGuid. Skip.", "CSentItemsFiler.ProcessItems");
                                    continue;
                                }

                                //////////////////////////////////
                                // Print if user set this flag
                                //////////////////////////////////
                                if (PrintSentItems)
                                {
                                    // The Print.Email named property in the public-strings set
                                    // counts as on only when it converts to the integer 1; read or
                                    // conversion failures leave it off. When it is on, it is reset
                                    // to "0" before PrintOut is called.
                                    object objValue = null;
                                    try
                                    {
                                        message.GetCustomProp("Print.Email", Interop.WSMAPIEx.PropertySetId.PSETIDPublicStrings, Interop.WSMAPIEx.MAPIExDataType.String, ref objValue);
                                    }
                                    catch
                                    {
                                    }

                                    bool bStatus = false;
                                    if (null != objValue)
                                    {
                                        try
                                        {
                                            bStatus = (1 == System.Convert.ToInt32(objValue));
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (bStatus)
                                    {
                                        FilerLog(LogType.Verbose, "Printing", "CSentItemsFiler.ProcessItems");
                                        try
                                        {
                                            message.SetCustomProp("Print.Email", Interop.WSMAPIEx.PropertySetId.PSETIDPublicStrings, "0");
                                        }
                                        catch
                                        {
                                            FilerLog(LogType.Verbose, "Failed to clear Print.Email flag on message.", "CSentItemsFiler.ProcessItems");
                                        }

                                        message.PrintOut();
                                    }
                                }

                                // A message with a value at CIUPilotVersionTag skips the deferral
                                // below and is filed at once. Without that value, a message
                                // submitted within the last UnSyncedSentItemsInterval minutes is
                                // cached and skipped for now.
                                string sPilotVersion = string.Empty;
                                try
                                {
                                    sPilotVersion = message.GetBinaryProp(CIUPilotVersionTag);
                                }
                                catch
                                {
                                }
                                if (string.IsNullOrEmpty(sPilotVersion))
                                {
                                    #region Try to keep this message for later filing if it qualifies

                                    // Skip the message from filing for now in case it is not yet ready to be filed.
                                    DateTime dtCompareTime;
                                    DateTime dtTime = System.DateTime.Now;
                                    dtTime = dtTime.ToUniversalTime();

                                    // Example: with an interval of 5 and a UTC time of 10:00, the
                                    // bound is 09:55. A message submitted at 09:58 is cached,
                                    // while one submitted at 09:50 is filed now. The submit time
                                    // is compared as UTC, matching how SetUTC stores it.
                                    dtCompareTime = dtTime.AddMinutes(-RegistryHandler.UnSyncedSentItemsInterval);
                                    if (dtCutoffDateTime > dtCompareTime)
                                    {
                                        // The cache records the entry ID and submit time, and the
                                        // cutoff moves past the message so this loop does not
                                        // fetch it again. The entry is removed later by
                                        // RemoveFromSentFilerCache, either here on a filing pass
                                        // or in ProcessUnSyncedItems.
                                        m_oReg.AddToSentFilerCache(message.EntryId, dtCutoffDateTime);
                                        dtLatest.SetUTC(dtCutoffDateTime);
                                        continue;
                                    }
                                    #endregion
                                }

                                //Check and update the SaveMessageClass to send only the required props to the server.
                                bool allowMarkAsFiled = AllowMarkAsFiled(messageClass);
                                bool filingSuccessful = true;
                                string finalMessageClass = filingSuccessful ? WorkSiteMessageClasses.Sent : WorkSiteMessageClasses.Error;
                                Utilities.SetMessageClass(allowMarkAsFiled, ref message, messageClass, finalMessageClass);

                                // Note: It's so important that it be very fast quitting now than after a possibly 7500 msecs server side timeout
                                if (Stop || PauseSentFiler)
                                {
                                    break;
                                }

                                // The entry ID is read before SaveChanges so that the cache entry
                                // can still be removed after saving.
                                string sEntryId = message.EntryId;

                                //Save Changes
                                if (!filingSuccessful)
                                {
                                    //This message will not move to the Filing folder since we were not able to send messages to the server
                                    message.FilingStatus = Resources.Error;
                                    // On this path the message gets the error status with code -1
                                    // and is saved, and the cutoff moves past it.
                                    message.FilingStatusCode = -1;
                                    message.SaveChanges();
                                    dtLatest.SetUTC(dtCutoffDateTime);
                                }
                                else
                                {
                                    //If the message is set to delete after filing, then save the entry ID before
                                    //the SaveChanges is called which would kill the object as the Message will be Move@ed
                                    bool delete = message.DeleteAfterFiling;
                                    if (delete)
                                    {
                                        sDeleteEntryID = message.EntryId;
                                    }

                                    //Message has passed all criteria
                                    message.FilingStatus = Resources.Sent;
                                    // The filing folder and filing date are copied from the
                                    // message's own filing location and client submit time. The
                                    // cutoff moves only after SaveChanges returns, so an exception
                                    // here leaves the cutoff at the previous message.
                                    message.FilingFolder = message.FilingLocation;
                                    message.FilingStatusCode = (int)weldaVo.Worksite.Common.EmailAssist.WSEM_FILING_INDICATORS.WEFI_FILED;
                                    message.FilingDate = message.ClientSubmitTime;
                                    message.SaveChanges();
                                    dtLatest.SetUTC(dtCutoffDateTime);
                                }

                                // Clears any cache record left by an earlier deferral of this
                                // message; this runs on both the error path and the success path.
                                m_oReg.RemoveFromSentFilerCache(sEntryId);
                            } // using (new SmartMAPIExMessage(ref message))

                            //Check if we need to delete the message after filing
                            if (0 != sDeleteEntryID.Length)
                            {
                                FilerLog(LogType.Verbose, "Deleting message", "CSentItemsFiler.ProcessItems");
                                // The delete runs after the wrapper has been disposed, using the
                                // entry ID captured before SaveChanges. A DeletePermanently value
                                // above zero requests a permanent delete.
                                mxFolder.DeleteMessage(sDeleteEntryID, (0 < m_oReg.DeletePermanently));
                            }
                        } //ForEach (message)

                        if (Stop || PauseSentFiler)
                        {
                            break;
                        }

                        //Check the local count property to make sure we got all the messages.
                        if (0 < ItemsToFetchPerCall && ItemsToFetchPerCall == nItemCount)
                        {
                            bFetchNextSet = true;
                        }

                    } while (bRefetchNow | bFetchNextSet);

                    FilerLog(LogType.Verbose, "Clearing dirty flag", "CSentItemsFiler.ProcessItems");
                    // Reached whenever the page loop ends, whether by its condition or by any
                    // break, including a stop or a pause.
                    ClearDirtyFlag(folderKey);
                }
                finally
                {
                    // If this is the first successful run set m_bIsStartUp to false
                    // and now SentFiler need not process the cache.
                    if (m_bIsStartUp)
                    {
                        // Startup ends once the first folder reaches this finally, whether that
                        // folder was processed or skipped. Later empty fetches therefore take the
                        // single-retry path.
                        m_bIsStartUp = false;
                    }

                    if (null != dtLatest)
                    {
                        //***   
                        //Save the above found cutoff date so that we do not have to redo this next time
                        //***   
                        DateTime dtCutoff = dtLatest.GetLocal();
                        // A cutoff equal to DateTime.MinValue is not stored, so LastFilerDate
                        // keeps its old value. Otherwise the local form of the last cutoff becomes
                        // the folder's starting point on the next pass.
                        if (DateTime.MinValue != dtCutoff)
                        {
                            mof.LastFilerDate = dtCutoff;
                        }
                    }
                }
            } //Foreach (folder)
            return bRetVal;
        }

        /* Local Variable(s) used by Process Unsynced Item(s) */
        private bool m_bIsStartUp = true;

        /// <summary>
        /// Page size for GetItems, read in PreProcess; 0 turns off fetching further pages.
        /// </summary>
        private int ItemsToFetchPerCall = 0;

        /// <summary>
        /// Set in PreProcess from the registry; when false, the Print.Email property is not read at
        /// all.
        /// </summary>
        private bool PrintSentItems;

        /// <summary>
        /// Process orphaned messages in the filer cache.
        /// </summary>
        protected override void ProcessUnSyncedItems()
        {
            // Files every entry the cache returns, without the WSGuid, message-class or age checks
            // that ProcessItems applies. Any exception ends the whole run and is logged, and the
            // Exit entry is still written afterwards.
            try
            {
                FilerLog(LogType.Verbose, "Enter", "SentItemsFiler.ProcessUnSyncedItems");
                List<string> lstUnmarkedItems = m_oReg.GetUnmarkedSentItems();
                // A null or empty list returns at once.
                if (null == lstUnmarkedItems || 0 >= lstUnmarkedItems.Count)
                {
                    FilerLog(LogType.Verbose, "No Unmarked Items matching the cutoff time", "SentItemsFiler.ProcessUnSyncedItems");
                    return;
                }
                else
                {
                    FilerLog(LogType.Verbose, string.Format("Found {0} items to process that match the cutoff time", lstUnmarkedItems.Count), "SentItemsFiler.ProcessUnSyncedItems");
                    foreach (string messageEntryId in lstUnmarkedItems)
                    {
                        if (Stop || PauseSentFiler)
                        {
                            break;
                        }

                        Interop.WSMAPIEx.MAPIExMessage message = null;
                        try
                        {
                            // An entry that cannot be opened, whether through an exception or a
                            // null result, is dropped from the cache so it is not tried again.
                            message = m_MXDefaultStore.OpenMessage(messageEntryId);
                        }
                        catch // Can't open message? removed?
                        {
                        }

                        if (null == message)
                        {
                            m_oReg.RemoveFromSentFilerCache(messageEntryId);
                        }
                        else
                        {
                            // A break inside this block leaves both the using block and the
                            // foreach.
                            using (new SmartMAPIExMessage(ref message))
                            {
                                if (Stop || PauseSentFiler)
                                {
                                    break;
                                }

                                string messageClass = message.MessageClass;

                                //If the message is set to delete after filing, then save the entry ID before
                                //the SaveChanges is called which would kill the object as the Message will be Move@ed
                                bool delete = message.DeleteAfterFiling;

                                // Marks the message in the same way as the success path of
                                // ProcessItems, always with the Sent class as the target.
                                bool allowMarkAsFiled = AllowMarkAsFiled(messageClass);
                                Utilities.SetMessageClass(allowMarkAsFiled, ref message, messageClass, WorkSiteMessageClasses.Sent);

                                //Message has passed all criteria
                                message.FilingStatus = Resources.Sent;
                                message.FilingFolder = message.FilingLocation;
                                message.FilingStatusCode = (int)weldaVo.Worksite.Common.EmailAssist.WSEM_FILING_INDICATORS.WEFI_FILED;
                                message.FilingDate = message.ClientSubmitTime;

                                message.SaveChanges();

                                if (delete)
                                {
                                    // Here the delete runs on the message reopened by its entry ID
                                    // after SaveChanges, unlike the folder-level delete by entry ID
                                    // in ProcessItems.
                                    Interop.WSMAPIEx.MAPIExMessage savedMessage = m_MXDefaultStore.OpenMessage(messageEntryId);
                                    using (new SmartMAPIExMessage(ref savedMessage))
                                    {
                                        // As in ProcessItems, a DeletePermanently value above zero
                                        // requests a permanent delete.
                                        savedMessage.Delete((0 < m_oReg.DeletePermanently));
                                    }
                                }

                                // The cache entry is removed only after the save and any delete
                                // finish; an exception before this point leaves the entry for a
                                // later run.
                                m_oReg.RemoveFromSentFilerCache(messageEntryId);
                            }
                        }

                    } // ForEach - messageEntryId
                } // Found Orphaned Items
            }
            catch (System.Exception ex)
            {
                FilerLog(LogType.Error, ex.ToString(), "SentItemsFiler.ProcessCachedItems");
            }
            FilerLog(LogType.Verbose, "Exit", "SentItemsFiler.ProcessUnSyncedItems");
        }

        /// <summary>
        /// Perform cleanup after progessing has finished.
        /// </summary>
        /// <returns></returns>
        protected override bool PostProcess()
        {
            // No cleanup is done here; the method always returns false.
            bool bRetVal = false;
            return bRetVal;
        }
    }
}
