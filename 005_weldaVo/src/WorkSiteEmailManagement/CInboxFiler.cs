/*
 * Files messages from the Outlook Inbox into the document management store, guided by luggage tags
 * parsed from their subjects. Initialize sets up logging and delay values from the registry.
 * PreProcess registers the Inbox for monitoring and loads the import flags. ProcessItems then
 * reads batches of messages by delivery time and skips, marks or imports each one. A
 * FilerTimeTracker holds the delivery-time checkpoint: it moves forward after each message
 * handled, and ProcessItems saves it to the registry on exit so the next run resumes from it.
 * Database and folder COM objects are reused across messages and released before each new lookup
 * and on exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using weldaVo.Worksite.Common.EmailAssist;

using Interop.WSMAPIEx;

namespace WorkSiteEmailManagement
{
    /// <summary>
    /// Single shared instance obtained through Instance; the private constructor keeps other code
    /// from creating more.
    /// </summary>
    class CInboxFiler : CThreadedFilerBase
    {
        /// <summary>
        /// Lazily created singleton, guarded by InstanceLock so that concurrent first calls to
        /// Instance create only one object.
        /// </summary>
        static CInboxFiler m_Instance = null;

        static object InstanceLock = new object();
        /// <summary>
        /// Loaded in PreProcess. Before every import ProcessItems reassigns both Custom25 and
        /// FileAsPrivate, so no value carries over from the previous message.
        /// </summary>
        private weldaVo.Worksite.Common.EmailAssist.ImportFlags ImportFlags;

        // Maximum number of items requested from the server per call
        private int ItemsToFetchPerCall;
        /// <summary>
        /// Flag to check whether import to worksite as a full email should be done
        /// </summary>
        private bool m_bInboxFilerImport = RegistryHandler.InboxFilerImport();
        /// <summary>
        /// True until the first ProcessItems run ends. While true, an empty batch ends the run at
        /// once instead of waiting and retrying once.
        /// </summary>
        bool m_bIsStartUp = true;
        // delay the import after subscribing in milliseconds
        int m_nMaxDelay = 30000;
        /// <summary>
        /// Lower bound, in milliseconds, of the random pause before each already-filed check.
        /// Initialize replaces both bounds from the registry. The pause runs only when the maximum
        /// is positive and not below this value.
        /// </summary>
        int m_nMinDelay = 100;

        // hide these methods of base class
        private CInboxFiler()
        {
        }

        ~CInboxFiler()
        {
        }

        
        /// <summary> 
        /// Implement a singleton pattern 
        /// </summary> 
        public static CInboxFiler Instance
        {
            get
            {
                try
                {
                    // The lock is taken on every access, so the null check and the creation happen
                    // as one step across threads.
                    lock (InstanceLock)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new CInboxFiler();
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
        /// Returns true only if the log, the delay timer and both import delays were all set up.
        /// Any exception is logged and yields false.
        /// </summary>
        protected override bool Initialize()
        {
            bool bRetVal = false;

            try
            {
                FolderName = "Inbox";
                Log = new weldaVo.Worksite.Common.EmailAssist.Debug();
                if (null == Log)
                {
                    Debug.Log.Add(LogType.Error, 
                        "Failed to create new log object", 
                        "CInboxFiler.Initialize");
                    return false;
                }
                // Log level and log count come from registry settings held by m_oReg.
                Log.Create(m_oReg.GetLogLevel(), 
                    m_oReg.LogCount, "InboxFiler");

                m_ItemAddDelayTimer = new System.Windows.Forms.Timer();
                // The interval is parsed from a registry string; a non-numeric value throws and
                // the catch makes Initialize return false.
                m_ItemAddDelayTimer.Interval = Int32.Parse(m_oReg.GetInboxFilerDelay()); ;

                // These two values bound the random pause in ProcessItems; see the range check
                // there.
                m_nMaxDelay = m_oReg.GetInboxFilerImportDelay();
                m_nMinDelay = m_oReg.GetInboxFilerImportDelayMin();

                bRetVal = true;
            }
            catch (Exception exc)
            {
                bRetVal = false;
                Debug.Log.Add(LogType.Error, "Exception: " + exc.Message +
                    exc.StackTrace, "CInboxFiler.Initialize");
            }
            return bRetVal;
        }

        /// <summary>
        /// Looks up the entry id of Outlook's default Inbox. Only when an id comes back does it
        /// register the folder for monitoring and load the fetch count and import flags that
        /// ProcessItems relies on. Returns false when no id is found or any step throws.
        /// </summary>
        protected override bool PreProcess()
        {
            bool bRetVal = false;
            try
            {
                string strInboxId = OutlookDefaultFolders.Instance.GetFolderEntryId(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
                if (string.Empty != strInboxId)
                {
                    AddFolderToMonitor(strInboxId,
                        MAPIExDefaultFolders.Inbox);

                    // Used both as the per-call cap passed to GetItems and to detect a full batch
                    // at the end of each pass.
                    ItemsToFetchPerCall = m_oReg.FilerItemsToFetch;

                    // Load the flags that define filing for this
                    // communicator... sets it up for filing.
                    ImportFlags = new weldaVo.Worksite.Common.EmailAssist.ImportFlags();
                    ImportFlags.Load();

                    bRetVal = true;
                }
            }
            catch (Exception exc)
            {
                bRetVal = false;
                weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(
                    LogType.Error,
                    "Exception: " + exc.Message + exc.StackTrace,
                    "CInboxFiler.PreProcess");
            }

            return bRetVal;
        }

        /// <summary>
        /// Runs passes until one of these happens: a stop or pause, a failed connection, a missing
        /// or non-array result, a second empty batch, or a batch smaller than ItemsToFetchPerCall.
        /// The checkpoint starts at the last inbox filer date saved in the registry.
        /// </summary>
        protected override bool ProcessItems()
        {
            bool result = false;
            bool bLoop = false;
            bool bIteratingMessages = false;
            // Restart point from the previous run, wrapped in a tracker that is read in UTC for
            // the query and written back in local form.
            DateTime dtStart = RegistryHandler.GetLastInboxFilerDate();
            FilerTimeTracker theFilerTimes = new FilerTimeTracker(dtStart);

            // Held across messages so each new lookup first releases the previous COM reference;
            // the finally block releases whatever is left.
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase wsDB = null;
            Com.Jaldenex.WorkSite.weldaVo.IManFolder wsFolder = null;

            try
            {
                // Initialize dictionary with single inbox folder for now.
                Dictionary<string, MonitoredOutlookFolder> foldersToMon =
                    GetMonitoredFolders();

                MAPIExFolder folder = null;
                // Only a single monitored folder is used. With zero or several, folder stays null
                // and the loop exits at the null check below.
                if ((foldersToMon != null) && (1 == foldersToMon.Count))
                {
                    folder = foldersToMon.ElementAt(0).Value.Folder;
                }

                // Stop and PauseInboxFiler are checked before and after each slow call, so a
                // request to halt is honoured between steps.
                do
                {
                    if (Stop)
                        break;

                    if (PauseInboxFiler)
                        break;

                    // The connection is checked on every pass. Failure ends the run, keeping
                    // whatever checkpoint earlier messages already set.
                    if (!ConnectToWorkSite())
                    {
                        FilerLog(LogType.Warn,
                                 "Failed to connect to workiste.",
                                 "CInboxFiler.ProcessItems");
                        break;
                    }

                    // Check for stop once again
                    if (Stop)
                        break;

                    if (PauseInboxFiler)
                        break;

                    if (null == folder)
                        break;

                    bIteratingMessages = false;

                    FilerLog(
                        LogType.Info,
                        "Find items received after " + dtStart.ToString(),
                        "CInboxFiler.ProcessItems");

                    // Asks the folder for items by PR_MESSAGE_DELIVERY_TIME relative to the
                    // tracker's UTC checkpoint, passing ItemsToFetchPerCall as the cap.
                    object objLatestItems = folder.GetItems(
                        "PR_MESSAGE_DELIVERY_TIME",
                        theFilerTimes.GetUTC(),
                        ItemsToFetchPerCall);

                    if (Stop)
                        break;

                    if (PauseInboxFiler)
                        break;

                    if (null == objLatestItems)
                    {
                        FilerLog(
                            LogType.Verbose,
                            "objLatestItems is null",
                            "CInboxFiler.ProcessItems");
                        break;
                    }

                    // The interop result must be an array; anything else ends the run.
                    Array arrLatestItems = objLatestItems as Array;

                    if (null == arrLatestItems)
                    {
                        FilerLog(
                            LogType.Verbose,
                            "arrLatestItems is null",
                            "CInboxFiler.ProcessItems");
                        break;
                    }

                    // Number of items returned by Exchange
                    int iNumExchangeItems = arrLatestItems.GetLength(0);

                    FilerLog(
                        LogType.Verbose,
                        "Found " + iNumExchangeItems + " items",
                        "CInboxFiler.ProcessItems");

                    // Empty batch. Outside the startup run, the first empty result sleeps for the
                    // registry filer delay and tries once more by setting bLoop. A second empty
                    // result, or any empty result in the startup run, moves the checkpoint to now
                    // and ends the run.
                    if (0 == iNumExchangeItems)
                    {
                        if ((false == m_bIsStartUp) &&
                            (false == bLoop))
                        {
                            FilerLog(
                                LogType.Verbose,
                                "Try to get the latest items again",
                                "CInboxFiler.ProcessItems");

                            // Int32.Parse of the same registry delay string used for the timer
                            // interval in Initialize.
                            System.Threading.Thread.Sleep(Int32.Parse(
                                m_oReg.GetInboxFilerDelay()));

                            // set the loop flag the indicate
                            // that the boot run is over for the inbox filer
                            bLoop = true;
                            // In a do-while, continue jumps to the condition, which is true
                            // because bLoop was just set.
                            continue;
                        }
                        // Session is done, but still mark the items as done
                        // in case the iterations happen more frequently next time
                        theFilerTimes.SetLocal(DateTime.Now);
                        break;
                    }

                    if (Stop)
                        break;

                    if (PauseInboxFiler)
                        break;

                    // Clearing bLoop re-arms the single empty-batch retry for later passes.
                    bLoop = false;
                    FilerLog(
                        LogType.Verbose,
                        "Iterating items",
                        "CInboxFiler.ProcessItems");

                    for (int iCount = 0; iCount < iNumExchangeItems;
                        iCount++)
                    {
                        // A break inside the for loop only leaves the batch. The next pass then
                        // re-checks Stop and PauseInboxFiler at the top and exits.
                        if (Stop || PauseInboxFiler)
                            break;

                        object objMXItem = arrLatestItems.GetValue(iCount);
                        MAPIExMessage mxMessage = objMXItem as MAPIExMessage;

                        if (null == objMXItem)
                        {
                            FilerLog(
                                LogType.Error,
                                "MXMessage is null",
                                "CInboxFiler.ProcessItems");
                            continue;
                        }

                        // The wrapper is disposed when each message ends, including on continue or
                        // break.
                        using (SmartMAPIExMessage smartMsg = new SmartMAPIExMessage(ref mxMessage))
                        {
                            string strSubj = string.Empty;
                            strSubj = mxMessage.Subject;

                            FilerLog(
                                LogType.Verbose,
                                "Processing message [" + strSubj + "]",
                                "CInboxFiler.ProcessItems");

                            // MinValue marks a missing delivery time; the catch maps a throwing
                            // getter to the same value.
                            DateTime dtMsgReceived = DateTime.MinValue;

                            try
                            {
                                dtMsgReceived = mxMessage.GetTimeProp((uint)MAPIExPropertyTag.PR_MESSAGE_DELIVERY_TIME);
                            }
                            catch
                            {
                                dtMsgReceived = DateTime.MinValue;
                            }

                            // Either the OLE Automation zero date or MinValue counts as having no
                            // delivery time. The checkpoint cannot be moved past such a message,
                            // so the batch is left here without advancing it.
                            if ((DateTime.FromOADate(0) == dtMsgReceived) ||
                                (DateTime.MinValue == dtMsgReceived))
                            {
                                FilerLog(
                                    LogType.Error,
                                    "Message does not have PR_MESSAGE_DELIVERY_TIME property",
                                    "CInboxFiler.ProcessItems");

                                // We could not determine the sent time!
                                // Do not mark the item filed as there is no
                                // way to get o the utc repr to mark as synched.
                                // And also do not use the unreliable find mail
                                // last time method (as the sent time is critical, also
                                // note this implies only the loop by session will be followed
                                // as the SetLocal is also not being updated, this should be rare)
                                // *** ignore this item and exit the loop, key reasons is we cannot process
                                // it again at the next app run - so this may need to be user alerted that we
                                // cannot process this item in this app version release
                                break;
                            }

                            string strMC = string.Empty;
                            strMC = mxMessage.MessageClass;

                            // Messages with no class, or with a class that IsWorkSiteMessageClass
                            // recognises, are skipped. As on every skip path below, the checkpoint
                            // still advances to this message's delivery time before continue.
                            if (string.IsNullOrEmpty(strMC) ||
                                IsWorkSiteMessageClass(strMC))
                            {
                                // Don't process weldaVo messages
                                theFilerTimes.SetUTC(dtMsgReceived);
                                FilerLog(
                                    LogType.Verbose,
                                    "Message class = " + strMC + ". Skip.",
                                    "CInboxFiler.ProcessItems");
                                continue;
                            }

                            // Check if MessageClass should be allowed
                            if (false == IsAllowedMessageClass(strMC))
                            {
                                // if not, mark it as done
                                theFilerTimes.SetUTC(dtMsgReceived);
                                FilerLog(
                                    LogType.Info,
                                    "MessageClass " + strMC + " is not allowed to be modified.",
                                    "CInboxFiler.ProcessItems");
                                continue;
                            }

                            // Parse fills the database, firm, client, matter, folder and private
                            // values from the subject; a subject without a valid tag is skipped.
                            LuggageTag luggageTag = new LuggageTag();

                            if (false == luggageTag.Parse(strSubj, ref Log))
                            {
                                theFilerTimes.SetUTC(dtMsgReceived);
                                FilerLog(
                                    LogType.Verbose,
                                    "Subject does not contain a valid luggage tag. Skip.",
                                    "CInboxFiler.ProcessItems");
                                continue;
                            }

                            // Check for matching database.
                            if (null != wsDB)
                            {
                                // Releasing first means only one database COM reference is alive
                                // at a time.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(wsDB);
                                wsDB = null;
                            }
                            try
                            {
                                // Lookup errors are swallowed; a null wsDB is the only failure
                                // signal, checked next.
                                m_Dms.GetDatabase(luggageTag.DatabaseName, luggageTag.FirmId, out wsDB);
                            }
                            catch
                            { }
                            
                            if (null == wsDB)
                            {
                                theFilerTimes.SetUTC(dtMsgReceived);
                                FilerLog(LogType.Error,
                                    "Could not find database [" + luggageTag.DatabaseName + "]",
                                    "CInboxFiler.ProcessItems");
                                continue;
                            }

                            // At this point, we have more or less enough info.
                            // FIrst, make sure we have a folder id. If so, then
                            // we can just set up everything, import the message,
                            // and go.
                            if (string.IsNullOrEmpty(luggageTag.FolderId))
                            {
                                // Without a folder id, the tag must have exactly three parts, with
                                // database, client and matter all present, before a default folder
                                // is tried.
                                if ((3 != luggageTag.PartsCount) ||
                                    string.IsNullOrEmpty(luggageTag.DatabaseName) ||
                                    string.IsNullOrEmpty(luggageTag.Client) ||
                                    string.IsNullOrEmpty(luggageTag.Matter))
                                {
                                    theFilerTimes.SetUTC(dtMsgReceived);
                                    // not a valid luggage tag or does not contain
                                    // client or matter. Ignore it.
                                    continue;
                                }

                                if (Stop || PauseInboxFiler)
                                    break;

                                // Not enough information in the luggage tag to
                                // determine where the item should be filed so
                                // see if there is a default to file using the
                                // current client and matter
                                if (null != wsDB)
                                {
                                    // Only a positive folder id is taken. A result of 0 or below
                                    // leaves FolderId empty, so the next check skips the message.
                                    int lFolderId = Utilities.GetDefaultFolderId(ref m_Dms.m_spDms, ref wsDB, luggageTag.Client, luggageTag.Matter, ref Log);
                                    if (0 < lFolderId)
                                    {
                                        luggageTag.FolderId = lFolderId.ToString();
                                    }
                                }
                            }

                            // Do we have a folder id yet?
                            if (string.IsNullOrEmpty(luggageTag.FolderId))
                            {
                                theFilerTimes.SetUTC(dtMsgReceived);
                                // no folder id means we can't do anything with
                                // this message.
                                FilerLog(LogType.Warn,
                                    "Could not get folder id from subject. Skip.",
                                    "CInboxFiler.ProcessItems");
                                continue;
                            }

                            // Get the folder so know if we can file in
                            // this folder

                            if (Stop || PauseInboxFiler)
                                break;

                            // Get folder from subject folder id
                            if (null != wsFolder)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(wsFolder);
                                wsFolder = null;
                            }

                            try
                            {
                                // A folder id that Int32.Parse cannot read throws inside the try,
                                // which leaves wsFolder null and skips the message.
                                wsFolder = wsDB.GetFolder(Int32.Parse(luggageTag.FolderId));
                            }
                            catch
                            { }

                            if (null == wsFolder)
                            {
                                theFilerTimes.SetUTC(dtMsgReceived);
                                FilerLog(LogType.Error,
                                    "Could not retrieve folder for folder id [" + luggageTag.FolderId + "]. Skip.",
                                    "CInboxFiler.ProcessItems");
                                continue;
                            }

                            // Use luggage tag unless specifically overriden.
                            if (0 < RegistryHandler.EMailPrivate)
                            {
                                // A positive registry EMailPrivate forces private filing.
                                // Otherwise a tag value of -1 is resolved by asking the message
                                // about the target folder, giving 1 or 0.
                                luggageTag.FileAsPrivate = 1;
                            }
                            if (-1 == luggageTag.FileAsPrivate)
                            {
                                luggageTag.FileAsPrivate = mxMessage.GetFileAsPrivate(luggageTag.FolderId)
                                    ? 1 : 0;
                            }

                            // Check to see if this message is already filed
                            // based on the message Id
                            string lMessageId = mxMessage.MessageId;
                            // A message id is required because IsMsgFiled searches on it.
                            if (string.IsNullOrEmpty(lMessageId))
                            {
                                theFilerTimes.SetUTC(dtMsgReceived);
                                // message not a valid Email message
                                FilerLog(LogType.Error,
                                    "Message does not have message id to perform search. Skip.",
                                    "CInboxFiler.ProcessItems");
                                continue;
                            }

                            // Reads a string MAPI property by its tag. The result is not used
                            // in the code shown.
                            string strSubjectPrefix = mxMessage.GetStringProp(MAPIProperties.PR_SUBJECT_PREFIX_W);

                            // Replaced with the document number by IsMsgFiled or ImportToWorkSite,
                            // then written to FilingDocumentID.
                            string strDocNum = " ";

                            // Passed to every SetMessageClass call below; it decides for this
                            // class value whether the message class may be changed.
                            bool bMarkAsFiled = AllowMarkAsFiled(strMC);

                            //sleep for a random milliseconds

                            if ((m_nMaxDelay > 0) &&
                                (m_nMaxDelay >= m_nMinDelay))
                            {
                                // "holdup" for a random second
                                Random rn = new Random();
                                // Random.Next includes the minimum and excludes the maximum. For
                                // example, 100 and 30000 give 100 to 29999 ms, and equal bounds
                                // give exactly that value. The guard above keeps Next from
                                // throwing when the minimum exceeds the maximum.
                                int nRandomHoldup = rn.Next(m_nMinDelay, m_nMaxDelay);
                                FilerLog(LogType.Verbose, string.Format("Sleep for {0} milliseconds", nRandomHoldup), "CInboxFiler.ProcessItems");
                                System.Threading.Thread.Sleep(nRandomHoldup);
                            }


                            FilerLog(
                                LogType.Verbose,
                                "** Is Message already filed.",
                                "CInboxFiler.ProcessItems");

                            // Client submit time is optional; if it is missing or unreadable,
                            // IsMsgFiled gets an empty string.
                            DateTime dtClientSubmit = DateTime.MinValue;
                            string strClientSubmit = string.Empty;
                            try
                            {
                                dtClientSubmit = mxMessage.ClientSubmitTime;
                                if (DateTime.MinValue != dtClientSubmit)
                                {
                                    strClientSubmit = dtClientSubmit.ToLocalTime().ToString();
                                }
                            }
                            catch
                            {
                                FilerLog(LogType.Info,
                                    "Could not read client submit time",
                                    "CInboxFiler.ProcessItems");
                                strClientSubmit = string.Empty;
                            }

                            // Use DMS COM API to check to see
                            // if this message is already filed
                            if (m_Dms.IsMsgFiled(lMessageId, strSubj,
                                strClientSubmit,
                                luggageTag.FolderId, wsDB, ref strDocNum))
                            {
                                // Already filed: the message is stamped with status code 2, the
                                // Filed text, the UTC filing time, location, folder and document
                                // number. It is then saved and checkpointed and added to the
                                // suggestion database. A suggestion failure is only logged.
                                FilerLog(LogType.Verbose,
                                    "Message already filed. Setting properties.",
                                    "CInboxFiler.ProcessItems");
                                
                                mxMessage.FilingStatusCode = 2;
                                mxMessage.FilingStatus = WorkSiteEmailManagement.Properties.Resources.Filed;
                                mxMessage.FilingDate = DateTime.Now.ToUniversalTime();                               
                                string sFilingLocation = Utilities.FilingLocationFromFolder(ref wsFolder);
                                
                                mxMessage.FilingLocation = sFilingLocation;
                                mxMessage.FilingFolder = sFilingLocation;
                                mxMessage.FilingDocumentID = strDocNum;

                                // Done synching
                                Utilities.SetMessageClass(bMarkAsFiled, ref mxMessage, strMC, WorkSiteMessageClasses.Filed);

                                // Stopping here leaves the stamped properties unsaved and the
                                // checkpoint before this message.
                                if (Stop || PauseInboxFiler)
                                    break;

                                mxMessage.SaveChanges();

                                theFilerTimes.SetUTC(dtMsgReceived);

                                FilerLog(
                                    LogType.Verbose,
                                    "*** Add message info into suggestion database...",
                                    "CInboxFiler.ProcessItems");

                                // Add the filed message to the AutoFile Suggestion database
                                if (false == Connect.GetZalneLioWrapper().AddToSuggestion(ref mxMessage, ref wsFolder, ref Log))
                                {
                                    FilerLog(
                                        LogType.Error,
                                        "Failed to add message info to suggestion database",
                                        "CInboxFiler.ProcessItems");
                                }

                                continue;
                            }
                            // Message is not filed yet

                            FilerLog(
                                LogType.Verbose,
                                "** Message NOT filed.",
                                "CInboxFiler.ProcessItems");

                            if (Stop || PauseInboxFiler)
                                break;

                            // check the container setting
                            // to see if the filer itself should import the message
                            // into the worksite or let the IECommWrapper import instead
                            if (false == RegistryHandler.InboxFilerImport())
                            {
                                // Import is switched off in the registry, which is read again for
                                // each message. The message is only added to the suggestion
                                // database and checkpointed; no filing properties are written.
                                FilerLog(
                                    LogType.Verbose,
                                    "@@@ Don't import. Only add to the suggestion database...",
                                    "CInboxFiler.ProcessItems");

                                // Add the filed message to the AutoFile Suggestion database
                                if (false == Connect.GetZalneLioWrapper().AddToSuggestion(ref mxMessage, ref wsFolder, ref Log))
                                {
                                    FilerLog(
                                        LogType.Error,
                                        "Failed to add message info to suggestion database",
                                        "CInboxFiler.ProcessItems");
                                }

                                theFilerTimes.SetUTC(dtMsgReceived);
                                continue;
                            }

                            // Check the server for x-header for "do not save"
                            // default to true;
                            ImportFlags.Custom25 = -1;
                            // The x-wsCustom25 internet header sets Custom25 to 1 for "Y" in any
                            // case and to 0 for any other non-empty text. A missing, empty or
                            // unreadable header keeps the -1 set just above.
                            object custom25 = null;
                            try
                            {
                                mxMessage.GetCustomProp("x-wsCustom25",
                                    PropertySetId.PSETIDInternetHeaders, MAPIExDataType.String, ref custom25);
                            }
                            catch  {}
                            if (null != custom25)
                            {
                                string strCustom25 = custom25 as string;
                                if (false == string.IsNullOrEmpty(strCustom25))
                                {
                                    if (0 == string.Compare(strCustom25, "Y", true))
                                    {
                                        ImportFlags.Custom25 = 1;
                                    }
                                    else
                                    {
                                        ImportFlags.Custom25 = 0;
                                    }
                                }
                            }

                            // Only a tag value of exactly 1 imports as private; 0, -1 or any other
                            // value imports as not private.
                            ImportFlags.FileAsPrivate = 1 == luggageTag.FileAsPrivate ? true : false;

                            if (Stop || PauseInboxFiler)
                                break;

                            FilerLog(
                                LogType.Verbose,
                                "Importing message into worksite...",
                                "CInboxFiler.ProcessItems");

                            // Message is not yet in the Worksite, so import it.
                            if (false == m_Dms.ImportToWorkSite(
                                ref mxMessage, ref wsFolder,
                                ImportFlags, out strDocNum))
                            {
                                // Failed import: the error class is set, along with status -1 and
                                // the Error text. The message is then saved and checkpointed like
                                // a success.
                                FilerLog(LogType.Error,
                                    "Failed to import message. Setting properties.",
                                    "CInboxFiler.ProcessItems");

                                Utilities.SetMessageClass(bMarkAsFiled, ref mxMessage, strMC, WorkSiteMessageClasses.Error); 
                                mxMessage.FilingStatusCode = -1;
                                mxMessage.FilingStatus = WorkSiteEmailManagement.Properties.Resources.Error;

                                if (Stop || PauseInboxFiler)
                                    break;

                                mxMessage.SaveChanges();
                                theFilerTimes.SetUTC(dtMsgReceived);
                                continue;
                            }

                            FilerLog(LogType.Info,
                                "Import succeeded. Setting properties.",
                                "CInboxFiler.ProcessItems");

                            // The success path mirrors the already-filed one, but strDocNum comes
                            // from ImportToWorkSite.
                            string sLocation = Utilities.FilingLocationFromFolder( ref wsFolder);
                            mxMessage.FilingLocation = sLocation;
                            mxMessage.FilingFolder = sLocation;

                            // Filed
                            mxMessage.FilingStatusCode = 2;
                            mxMessage.FilingStatus = WorkSiteEmailManagement.Properties.Resources.Filed;

                            mxMessage.FilingDate = DateTime.Now.ToUniversalTime();
                            mxMessage.FilingDocumentID = strDocNum;

                            FilerLog(LogType.Verbose,
                                "Setting processed properites.",
                                "CInboxFiler.ProcessItems");

                            Utilities.SetMessageClass(bMarkAsFiled, ref mxMessage, strMC, WorkSiteMessageClasses.Filed);
                            mxMessage.SaveChanges();
                            theFilerTimes.SetUTC(dtMsgReceived);

                            FilerLog(
                                LogType.Verbose,
                                "### Updating suggestion database...",
                                "CInboxFiler.ProcessItems");

                            // Add the filed message to the AutoFile Suggestion database
                            if (false == Connect.GetZalneLioWrapper().AddToSuggestion(ref mxMessage, ref wsFolder, ref Log))
                            {
                                FilerLog(
                                    LogType.Error,
                                    "Failed to update suggestion database",
                                    "CInboxFiler.ProcessItems");
                            }
                        } // using message smart pointer
                    } // end of iterate though messages

                    // A full batch, meaning a count equal to a positive ItemsToFetchPerCall,
                    // starts another pass from the advanced checkpoint. For example, with a cap of
                    // 50, 50 returned loops again and 49 returned ends the run.
                    if ((0 < ItemsToFetchPerCall) &&
                        (ItemsToFetchPerCall == iNumExchangeItems))
                    {
                        bIteratingMessages = true;
                    }
                } while (bLoop || bIteratingMessages);
            }
            finally
            {
                // Startup mode ends after the first run, whatever its outcome.
                if (m_bIsStartUp)
                {
                    m_bIsStartUp = false;
                }
                if (null != theFilerTimes)
                {
                    // The local form of the checkpoint is saved only when non-empty; the next run
                    // starts from it.
                    string strLocal = theFilerTimes.GetLocalString();
                    if (false == string.IsNullOrEmpty(strLocal))
                    {
                        RegistryHandler.SetLastInboxFilerDate(strLocal);
                    }
                }

                // Final release of the COM references kept from the last message handled.
                if (null != wsDB)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wsDB);
                    wsDB = null;
                }

                if (null != wsFolder)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wsFolder);
                    wsFolder = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Unsynced items get no separate handling here.
        /// </summary>
        protected override void ProcessUnSyncedItems()
        {
            return;
        }

        /// <summary>
        /// Does no work and reports false.
        /// </summary>
        protected override bool PostProcess()
        {
            return (false);
        }
    }
}
