/*
 * Files a run of selected mail items into a chosen destination, taking one item per ProcessItem
 * call and closing the run with FinalizeBatch. The constructor resolves a starting destination
 * from the context. The first ProcessItem call picks a filing mode from the selection count, the
 * options and the destination, and every later call reuses that mode. Client-side filing imports
 * each item at once through a dialog or command path chosen in ImportMessage. Server-side filing
 * hands items to a cServerSideFilingHandler, and the out-of-process modes import or check only the
 * first item and record the rest in a Batch by entry ID. Destination, document template, failure
 * and first-import flags, a duplicate counter and a deletion queue are shared across calls.
 * FinalizeBatch then prints, deletes moved items, submits the batch and reports duplicates and
 * skipped restricted items.
 */
using System;
using BulkLoaderResources = BulkLoader.Properties.BulkLoaderLocalizableResources;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BulkLoader
{
    /// <summary>
    /// The fields below accumulate across successive ProcessItem calls and are read by
    /// FinalizeBatch, so one instance carries the state of a whole run.
    /// </summary>
    class cImportHandler
    {
        #region private enums

        /// <summary>
        /// e_NotSet is 0 and is the default value of m_eFilingMode, so the mode stays unset until
        /// the first ProcessItem call runs GetFilingMethod.
        /// </summary>
        private enum FilingMode
        {
            e_NotSet = 0,
            e_ServerSideFiling,
            e_ClientSideFiling,
            e_OutOfProcessFiling,
            e_OutOfProcessSSF,
        }

        #endregion

        #region private data
        /// <summary>
        /// Not sticky: ShowBrowseDlg, ImportUsingFileSaveDlg and DoServerSideFiling assign it from
        /// their own outcome, so a later success can clear an earlier failure; the other paths only
        /// ever set it to true.
        /// </summary>
        private bool m_bImportFailedOrCancelled;
        /// <summary>
        /// Chosen once from the first processed item and kept for the rest of the run, including by
        /// FinalizeBatch.
        /// </summary>
        private FilingMode m_eFilingMode;
        private cContextHelper m_oContextHelper;
        private cExplorerWrapper m_oExplorerWrapper;
        private RegistryHelper m_oOptions;
        private cDestination m_oDestination;
        /// <summary>
        /// Starts at construction and is moved forward by ResetStartTime after dialogs and
        /// interactive imports, so ElapsedSeconds and the server-side finalization measure from the
        /// last such step.
        /// </summary>
        private DateTime m_dStartTime = DateTime.Now;
        /// <summary>
        /// Stays null in client-side and server-side modes; in the out-of-process modes
        /// InitializeBatch creates it on the first result that is not a failure.
        /// </summary>
        private Batch m_oBatch;
        private Debug m_log;
        /// <summary>
        /// Set by the first successful client-side import or the first accepted out-of-process
        /// item; it switches DoOOPFiling to plain batch appends and keeps property reuse active in
        /// DoClientSideFiling.
        /// </summary>
        private bool m_bFirstImportCompleted;
        private cImportCmdWrapper m_oImportCmdWrapper;
        /// <summary>
        /// Document whose profile later imports reuse; it is passed to the import command wrapper
        /// and the profile defaults, and DoOOPFiling stores its ID in the batch.
        /// </summary>
        private NRTDocument m_oDocTemplate;
        private HandleHolder m_oParentWindow;
        private cServerSideFilingHandler m_oSSFHandler;
        /// <summary>
        /// Last document produced by an import, or the existing document that Helper.DetectDupes
        /// can fill in through its ref argument when a duplicate is found.
        /// </summary>
        private NRTDocument m_oReturnedDocument;
        /// <summary>
        /// Static, so every instance shares whichever wrapper the most recent constructor assigned.
        /// </summary>
        static private cZalneLioWrapper m_oZalneLio;
        /// <summary>
        /// Stays null until the first duplicate, which is how DoDupNotification knows whether there
        /// is anything to report.
        /// </summary>
        private cDupCount m_oDupCount;
        /// <summary>
        /// Collects moved items during processing; DoPrintAndDelete deletes them in one pass at
        /// finalization.
        /// </summary>
        private cDeletionHandler m_oDeletionHandler = new cDeletionHandler();
        /// <summary>
        /// Set by the server-side paths when an item's message class is restricted; FinalizeBatch
        /// then shows a single warning for the whole run.
        /// </summary>
        public bool SelectionHasRestrictedMessageClasses { get; private set; }
        #endregion

        #region constructor - destructor

        /// <summary>
        /// Order matters: options, context and parent window must be assigned before
        /// GetDestination, which reads all three and may set the failure flag during construction.
        /// </summary>
        public cImportHandler(ref cContextHelper oContextHelper, ref cExplorerWrapper oExplorerWrapper, ref RegistryHelper oOptions)
        {
            m_log = Debug.SingletonDebug();
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "cImportHandler.Constructor called", "cImportHandler");
            m_oContextHelper = oContextHelper;
            m_oExplorerWrapper = oExplorerWrapper;
            m_oOptions = oOptions;
            m_oParentWindow = cmdBulkLoader.Instance.ActiveWindowHandle;
            m_oDestination = GetDestination();
            m_oZalneLio = cmdBulkLoader.EFSWrapper;
            m_log.LogIsObject(m_oDestination, "DestinationObject", "cImportHandler");
        }

        # endregion  

        /// <summary>
        /// The cast truncates, so 90.7 elapsed seconds report as 90.
        /// </summary>
        public int ElapsedSeconds
        {
            // return the elapsed time since the start of processing
            get
            {
                return (int)(DateTime.Now - m_dStartTime).TotalSeconds;
            }
        }

        public bool ImportFailedOrCancelled
        {
            get
            {
                return m_bImportFailedOrCancelled;
            }
        }

        /// <summary>
        /// Only false when something failed or was cancelled and no import completed; e.g. a
        /// failure on the third item after two successes still returns true.
        /// </summary>
        public bool RefreshFlag
        {
            // return true if
            // at least one import succeeded OR
            // no import has failed or been cancelled
            get
            {
                return ((m_bFirstImportCompleted) || (!m_bImportFailedOrCancelled));
            }
        }

        /// <summary>
        /// Under Autoprofile a missing or invalid destination triggers the browse dialog first, and
        /// a cancel returns before any filing mode is chosen, so the next call will ask again.
        /// </summary>
        public void ProcessItem(ref BulkMailItem oMailItem)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "cImportHandler.ProcessItem called", "cImportHandler");
            if (m_oOptions.Autoprofile)
            {
                if ((m_oDestination == null) || !Helper.IsDestinationValid(m_oDestination))
                {
                    m_oDestination = ShowBrowseDlg();
                    ResetStartTime();
                    if ((m_oDestination == null) || (m_bImportFailedOrCancelled))
                    {
                        return;
                    }
                }
            }
            // The mode is decided from this first item's selection count, entry ID, archive state
            // and store type, and applies to all later items even if they differ.
            if (m_eFilingMode == FilingMode.e_NotSet)
            {
                m_eFilingMode = GetFilingMethod(ref oMailItem);
            }
            switch (m_eFilingMode)
            {

                case FilingMode.e_ServerSideFiling:
                    DoServerSideFiling(ref oMailItem);
                    break;

                case FilingMode.e_ClientSideFiling:
                    DoClientSideFiling(ref oMailItem);
                    break;

                case FilingMode.e_OutOfProcessSSF:
                    DoOOPFiling(ref oMailItem, true);
                    break;

                case FilingMode.e_OutOfProcessFiling:
                    DoOOPFiling(ref oMailItem, false);
                    break;
            }

        }

        /// <summary>
        /// Each mode has its own closing steps: client-side deletes queued items and reports
        /// duplicates; out-of-process SSF only prints before finishing the batch; out-of-process
        /// filing prints, deletes and finishes; server-side submits the queued request.
        /// </summary>
        public void FinalizeBatch(FormSpooling oForm)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "FinalizeBatch called", "cImportHandler");
            switch (m_eFilingMode)
            {

                case FilingMode.e_ClientSideFiling:
                    DoPrintAndDelete();
                    DoDupNotification();
                    break;

                case FilingMode.e_OutOfProcessSSF:
                    DoPrint();
                    FinalizeOOPBatch();
                    break;

                case FilingMode.e_OutOfProcessFiling:
                    DoPrintAndDelete();
                    FinalizeOOPBatch();
                    break;

                case FilingMode.e_ServerSideFiling:
                    DoFinalSSFFiling(oForm);
                    break;
            }
            // Only the server-side paths set this flag, and the warning is shown once however many
            // items were skipped.
            if (SelectionHasRestrictedMessageClasses)
            {
                MessageBox.Show(m_oParentWindow, BulkLoaderResources.RestrictedMessageClassWarning, BulkLoaderResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        #region private methods

        /// <summary>
        /// Returns null in three cases: the context has no destination, the helper returns nothing
        /// usable (which also marks the run as failed), or the destination is invalid (which only
        /// resets the start time). A null result makes ProcessItem or ImportMessage show the browse
        /// dialog later.
        /// </summary>
        private cDestination GetDestination()
        {
            cDestination retVal = null;
            if (m_oContextHelper.HasDestination)
            {
                retVal = Helper.GetDestination(m_oContextHelper.DestinationObject, m_oParentWindow,
                            m_oOptions.Autoprofile);
                // if there is no destination return null as the user cancelled or failed.
                if ((retVal == null) || (retVal.DestinationObject == null))
                {
                    m_bImportFailedOrCancelled = true;
                }
                // the default destination may be invalid and must be cleared
                // for consistency with the case where cmdDestination is false
                else if (!retVal.Valid)
                {
                    retVal = null;
                    ResetStartTime();
                }
            }
            return retVal;
        }

        /// <summary>
        /// The current destination is passed as the dialog's starting point; the failure flag
        /// becomes true on cancel or a null result and false otherwise, clearing any earlier
        /// failure.
        /// </summary>
        private cDestination ShowBrowseDlg()
        {
            cDestination destination = null;
            cBrowseCmdWrapper oBrowseCmd = new cBrowseCmdWrapper(m_oParentWindow);
            destination = oBrowseCmd.ShowBrowseDlg(m_oContextHelper, m_oOptions, m_oDestination);
            m_bImportFailedOrCancelled = oBrowseCmd.CancelClicked || destination == null;
            return destination;
        }

        /// <summary>
        /// A duplicate found by CheckForDupesFirst skips the dialog and the temp file entirely.
        /// Otherwise the item is saved to a temp file, whose path goes back through sFileName so
        /// ImportMessage can delete it afterwards.
        /// </summary>
        private ImportResult ImportUsingFileSaveDlg(ref BulkMailItem oMailItem, ref string sFileName)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "ImportUsingFileSaveDlg called", "cImportWrapper");
            var importResult = ImportResult.e_UserCancelledOrImportFailed;
            if (CheckForDupesFirst(ref oMailItem, m_oOptions))
            {
                importResult = ImportResult.e_Duplicate;
            }
            else
            {
                var fileSaveDlgWrapper = new cFileSaveDlgWrapper(m_oParentWindow);
                sFileName = oMailItem.SaveAsTempFile(m_oOptions.TempDir, m_oParentWindow, m_oOptions.SaveAsUnicode);
                // An empty path means the temp save failed, so the run is marked failed without
                // opening the dialog.
                if (sFileName=="")
                {
                    m_bImportFailedOrCancelled = true;
                    return ImportResult.e_UserCancelledOrImportFailed;
                }

                // The dialog may change the destination and returns the created document, which
                // becomes both the returned document and the template for later items.
                importResult = fileSaveDlgWrapper.ImportUsingFileSaveDlg(m_oDestination, m_oContextHelper, oMailItem, m_oOptions, sFileName);
                m_oDestination = fileSaveDlgWrapper.Destination;
                m_oReturnedDocument = fileSaveDlgWrapper.DocTemplate;
                m_oDocTemplate = m_oReturnedDocument;
                m_bImportFailedOrCancelled = fileSaveDlgWrapper.CancelClicked || m_oDestination == null;

                ResetStartTime();
            }
            return importResult;
        }
        #region serverSideFiling

        /// <summary>
        /// The result is compared with the Threshold option in GetFilingMethod and used for the
        /// single-item check there.
        /// </summary>
        private int GetEffectiveSelectionCount(cContextHelper oContextHelper, ref cExplorerWrapper oExplorerWrapper)
        {
            // In single message mode, oExplorerWrapper.SelectionCount will be 0 since
            // m_oSelection object will be empty in single message mode
            if (oContextHelper.IsSingleMessageMode()) return 1;
            else return oExplorerWrapper.SelectionCount;
        }

        /// <summary>
        /// A null destination counts as not enabled.
        /// </summary>
        private bool IsServerSideFilingEnabled(cDestination oDestination)
        {
            return (((oDestination != null) && (oDestination.IsServerSideFilingEnabled())) ? true : false);
        }

        /// <summary>
        /// Checks run in order: forced client-side cases, then the threshold, then the server-side
        /// conditions, then the mailbox type. Example with Threshold 10: five selected items give
        /// client-side filing; fifty items from a non-archive Exchange mailbox with every condition
        /// met give server-side filing, or out-of-process SSF when the registry's OutofProcessSSF
        /// is set; the same fifty from another store type give out-of-process filing.
        /// </summary>
        private FilingMode GetFilingMethod(ref BulkMailItem oMailItem)
        {
            bool bForceClientSideFiling = false;
            int iSelectionCount = GetEffectiveSelectionCount(m_oContextHelper, ref m_oExplorerWrapper);
            // A lone item with an empty EntryID is forced to client-side filing; the
            // out-of-process paths record items by EntryID.
            if (iSelectionCount == 1 && oMailItem.EntryID.Length == 0) bForceClientSideFiling = true;

            // For archived items standard import is always used
            if (m_oContextHelper.IsSingleMessageMode() && ArchivingSystem.Instance.IsArchived(ref oMailItem))
            {
                bForceClientSideFiling = true;
            }

            if (bForceClientSideFiling ||
                (iSelectionCount < m_oOptions.Threshold))
            {
                m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "Filing Method: e_ClientSideFiling", "GetFilingMethod");
                return FilingMode.e_ClientSideFiling;
            }
            // bArchive is filled by the out parameter and is only checked when the store is an
            // Exchange mailbox.
            bool bArchive = false;
            bool bExchangeMbx = oMailItem.IsStoreExchangeMailbox(out bArchive);
            // Every condition must hold, so without Autoprofile, or in off-site mode, or with a
            // non-folder destination, neither server-side mode is ever chosen.
            if (m_oOptions.Autoprofile && m_oOptions.EMMIsInstalledAndEnabled && !m_oOptions.AlwaysUseClientSideFiling
                    && !m_oContextHelper.InOffSiteMode
                    && IsDestinationFolder(m_oDestination)
                    && IsServerSideFilingEnabled(m_oDestination))
            {
                if (bExchangeMbx)
                {
                    // An archive mailbox falls back to out-of-process filing when the
                    // destination's server-side filing does not support archive mailboxes.
                    if (bArchive && !m_oDestination.ServerSideFilingSupportsArchiveMailbox)
                    {
                        return FilingMode.e_OutOfProcessFiling;
                    }
                    // This flag is read from the registry singleton rather than from m_oOptions.
                    if (RegistryHelper.SingletonRegistryHelper().OutofProcessSSF)
                    {
                        m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "Filing Method: e_OutOfProcessSSF", "GetFilingMethod");
                        return FilingMode.e_OutOfProcessSSF;
                    }
                    m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "Filing Method: e_ServerSideFiling", "GetFilingMethod");
                    return FilingMode.e_ServerSideFiling;
                }
            }

            // Reached when any server-side condition fails or the store is not an Exchange
            // mailbox.
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "Filing Method: e_OutOfProcessFiling", "GetFilingMethod");
            return FilingMode.e_OutOfProcessFiling;
        }
        private bool IsDestinationFolder(cDestination oDest)
        {
            return (((oDest != null) && oDest.IsFolder) ? true : false);
        }

        /// <summary>
        /// Uses the raw SelectionCount, not GetEffectiveSelectionCount, but single message mode is
        /// checked first, so both agree on a single item.
        /// </summary>
        private bool IsSingleSelectMode()
        {
            return (m_oContextHelper.IsSingleMessageMode() || (m_oExplorerWrapper.SelectionCount == 1));
        }
        /// <summary>
        /// Chooses the singular or plural text only; the warning is shown once for each queued item
        /// that DoServerSideFiling rejects.
        /// </summary>
        private void ShowQueuedWarning()
        {
            string info = string.Empty;
            if (IsSingleSelectMode())
            {
                info = Helper.GetResource(BulkLoaderResources.QUEUED_WARNING_SINGLE);
            }
            else
            {
                info = Helper.GetResource(BulkLoaderResources.QUEUED_WARNING_MULTIPLE);
            }
            MessageBox.Show(m_oParentWindow, info, BulkLoaderResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// The restricted check is a case-insensitive search for the item's message class within
        /// the RestrictedMessageClasses text. Matching items are skipped without changing the
        /// failure flag; queued items are rejected unless the options allow them. The handler is
        /// created on the first accepted item, which is what DoFinalSSFFiling later tests.
        /// </summary>
        private void DoServerSideFiling(ref BulkMailItem oMailitem)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "DoServerSideFiling called", "cImportHandler");
            // Is item being moved a member of the Restricted Message Classes list?
            if (m_oOptions.RestrictedMessageClasses.IndexOf(oMailitem.MessageClass, System.StringComparison.OrdinalIgnoreCase) != -1)
            {
                // Item is a member and is skipped and skipped notification will be issued after the server-side batch is submitted
                SelectionHasRestrictedMessageClasses = true;
                return;
            }
            if (!m_oOptions.AllowFilingQueuedItems && oMailitem.IsItemQueued())
            {
                ShowQueuedWarning();
                m_bImportFailedOrCancelled = true;
                return;
            }

            if (m_oSSFHandler == null)
            {
                m_oSSFHandler = new cServerSideFilingHandler();
            }
            ImportResult retVal = m_oSSFHandler.AddItemToProcess(ref oMailitem, m_oZalneLio, m_oOptions,
                                                                    m_oDestination, ref m_oContextHelper);
            // Assigned rather than set, so an accepted item clears a failure left by an earlier
            // queued item.
            m_bImportFailedOrCancelled = (retVal == ImportResult.e_UserCancelledOrImportFailed);
        }
        #endregion

        private void ResetStartTime()
        {
            m_dStartTime = DateTime.Now;
        }

        /// <summary>
        /// Writes nothing unless the configured log level is above LOG_MOREINFO, and then logs at
        /// the function-call level.
        /// </summary>
        private void LogResult(ImportResult oResult)
        {
            if (m_oOptions.LogLevel > (int)LogLevel.LOG_MOREINFO)
            {
                string sResult;
                switch (oResult)
                {
                    case ImportResult.e_Duplicate:
                        sResult = "Duplicate";
                        break;
                    case ImportResult.e_Success:
                        sResult = "Success";
                        break;
                    case ImportResult.e_UserCancelledOrImportFailed:
                        sResult = "UserCancelledOrImportFailed";
                        break;
                    case ImportResult.e_OutOfProcessSSF:
                        sResult = "OutOfProcessSSF";
                        break;
                    default:
                        sResult = "unknown";
                        break;
                }
                m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "ImportResult:" + sResult, "cImportHandler");
            }
        }

        /// <summary>
        /// Decides whether this item is profiled silently. Example: with Autoprofile off and
        /// ReUseProfile on, the first item prompts and later items reuse its profile; with
        /// ReUseProfile off, the template is cleared and every item prompts again.
        /// </summary>
        private void DoClientSideFiling(ref BulkMailItem oMailItem)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "DoClientSideFiling called", "cImportHandler");
            // If we already have the first import i.e. just reusing properties
            // and the first import was done with autoprofiling then we should continue
            // reusing properties even after the batch is closed
            bool bAutoProfile = (m_bFirstImportCompleted || m_oOptions.Autoprofile);

            // If we already have the first import and have not used
            // autoprofiling, but are no longer reusing properties
            // revert to not autoprofiling.
            if ((m_bFirstImportCompleted) && (bAutoProfile) &&
                (!m_oOptions.Autoprofile) && (!m_oOptions.ReUseProfile))
            {
                bAutoProfile = false;
                m_oDocTemplate = null;
            }
            ImportResult oResult = ImportMessage(ref oMailItem, bAutoProfile);
            LogResult(oResult);    // for debugging
            // Only interactive imports reset the timer, so silent imports keep counting from the
            // last prompt.
            if (!bAutoProfile)
            {
                ResetStartTime();
            }
            switch (oResult)
            {

                case ImportResult.e_UserCancelledOrImportFailed:
                    m_bImportFailedOrCancelled = true;
                    // when import fails the user may have retried the import until
                    // successful so we want to continue processing as if the
                    // batch had just started.
                    return;

                // Every duplicate is counted, but a moved duplicate is queued for deletion only
                // when RemoveMessageonDupDetection is set.
                case ImportResult.e_Duplicate:
                    if (m_oContextHelper.IsMoveOperation && m_oOptions.RemoveMessageonDupDetection)
                    {
                        m_oDeletionHandler.AddToQueue(oMailItem);
                    }
                    AddToDuplicates(ref oMailItem);
                    break;

                // Moved items are queued for deletion; only the first success records the
                // template, and only when not autoprofiling.
                case ImportResult.e_Success:
                    if (m_oContextHelper.IsMoveOperation) m_oDeletionHandler.AddToQueue(oMailItem);
                    if (!m_bFirstImportCompleted)
                    {
                        m_bFirstImportCompleted = true;
                        // if not using autoprofile, save the result of the
                        // first import to use as a template for creating the
                        // next document. Use the dest lib and author only.
                        if (!m_oOptions.Autoprofile)
                        {
                            m_oDocTemplate = m_oReturnedDocument;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Detection is skipped, returning false, when the destination is invalid or duplicate
        /// notification is hidden, so with notifications hidden these paths never report a
        /// duplicate. A detected duplicate may leave the existing document in m_oReturnedDocument.
        /// </summary>
        private bool CheckForDupesFirst(ref BulkMailItem oMailItem, RegistryHelper oOptions)
        {
            bool bIsDup = false;
            if (Helper.IsDestinationValid(m_oDestination) && !oOptions.HideDupNotification)
            {
                bIsDup = Helper.DetectDupes(m_oDestination, oMailItem, oOptions, ref m_oReturnedDocument, ref m_log);
            }
            return bIsDup;
        }

        /// <summary>
        /// Saves the item to a temp file, fills a context item set with window, databases,
        /// destination, privacy and profile defaults, and runs the save-email command. Success is
        /// read only from the command's refresh flag; on success the destination, returned document
        /// and template are taken from the command's output. The temp path goes back through
        /// sFileName for deletion by ImportMessage.
        /// </summary>
        private ImportResult ImportUsingSaveEmailCmd(ref BulkMailItem oMailItem, cDestination oDestination, cContextHelper oContextHelper,
            HandleHolder oParentWindow, bool bAutoprofile, ref string sFileName)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "ImportUsingSaveEmailCmd called", "cImportWrapper");
            var importResult = ImportResult.e_UserCancelledOrImportFailed;
            NRTDocument document = null;
            if (CheckForDupesFirst(ref oMailItem, m_oOptions))
            {
                importResult = ImportResult.e_Duplicate;
            }
            else
            {
                ContextItems oContextItems = new ContextItemsClass();
                sFileName = oMailItem.SaveAsTempFile(m_oOptions.TempDir, m_oParentWindow, m_oOptions.SaveAsUnicode);
                if (oContextItems != null)
                {
                    oContextItems.Add(Constants.ParentWindow, oParentWindow.Handle);
                    oContextItems.Add(Constants.IMPORTDELETELOCALFILES, true);
                    oContextItems.Add(Constants.SAVEEMAILCMDBROWSELOCATION, true);
                    oContextItems.Add(Constants.NRTDMS, oContextHelper.NRTDMS);
                    oContextItems.Add(Constants.OFFSITEDMS, oContextHelper.OffSiteDMS);
                    oContextItems.Add(Constants.REQUESTNEWDESTINATIONOBJECT, true);
                    oContextItems.Add(Constants.IMPORTCMDDISABLESWITCHDATABASES, false);
                    oContextItems.Add(Constants.SAVEEMAILCMDEMAILMSGFILE, sFileName);
                    // Combining with the Autoprofile option means an autoprofile run always
                    // suppresses the command's UI.
                    bAutoprofile = bAutoprofile || m_oOptions.Autoprofile;
                    if (bAutoprofile)
                    {
                        oContextItems.Add(Constants.IMANEXT_OPENCMD_NOCMDUI, true);
                    }

                    if (oDestination != null)
                    {
                        oContextItems.Add(Constants.DESTINATIONOBJECT, oDestination.DestinationObject);
                        oContextItems.Add("IManExt2.DocOpenLocation", oDestination.DestinationAsMonikerPath);
                    }
                    // Filing as private comes from the context or the options, or from the item's
                    // sensitivity when enforcement is on; an exception in that check is ignored
                    // and the earlier value kept.
                    bool bFileAsPrivate = false;
                    bFileAsPrivate = oContextHelper.FileAsPrivate || m_oOptions.AlwaysPrivateForEmails;
                    try {
                        if (RegistryHelper.EnforceOutlookSensitivity() && (oMailItem != null) && (oMailItem.Sensitivity == (int)Sensitivity.olPrivate)) {
                            bFileAsPrivate = true;
                        }
                    }
                    catch { }
                    oContextItems.Add(Constants.IMANEXT_FILE_AS_PRIVATE, bFileAsPrivate);
                    // Profile defaults are only supplied for emails: author and class derive from
                    // the current template, document type from the temp file name.
                    if (oMailItem.IsEmail)
                    {
                        Helper.SetEmailProperties(ref oContextItems, m_oOptions, oMailItem);

                        var profileHelper = new cProfileHelper();
                        oContextItems.Add(Constants.IMANEXT_IMPORT_DOCAUTHOR,
                            profileHelper.GetDefaultValue(oMailItem, oDestination, oContextHelper, m_oOptions,
                                (IManDocument)m_oDocTemplate, imProfileAttributeID.imProfileAuthor));
                        oContextItems.Add(Constants.IMANEXT_IMPORT_DOCCLASS,
                            profileHelper.GetDefaultValue(oMailItem, oDestination, oContextHelper, m_oOptions,
                                (IManDocument)m_oDocTemplate, imProfileAttributeID.imProfileClass));
                        oContextItems.Add(Constants.IMANEXT_IMPORT_DOCTYPE,
                            profileHelper.GetDocType(oContextHelper, sFileName, oMailItem,
                                m_oOptions));

                        oContextItems.Add("IManExt.Import.HasAttachment", oMailItem.HasAttachments);
                    }

                    // If the command cannot be created, or does not report a refresh, the result
                    // stays a failure.
                    ICommand oCommand = Helper.CreateCmd("iManExt.SaveEmailCmd");
                    if (oCommand != null)
                    {
                        oCommand.Initialize(oContextItems);
                        oCommand.Execute();
                        if (Helper.ExtractBooleanValueFromContextItem(
                                                                      oContextItems, Constants.IManExt_Refresh, false))
                        {
                            importResult = ImportResult.e_Success;
                            object oDoc = null;
                            Helper.ExtractContextItem(oContextItems, Constants.IMPORTEDDOCUMENT, ref oDoc);
                            object oDest = null;
                            Helper.ExtractContextItem(oContextItems, "NewDestinationObject", ref oDest);
                            // oDest is the destination returned by the command, which may be
                            // and offsite database, even if oDestination
                            // (the one provided as a context item) is a 
                            // nrtdms database
                            object oImanDestinationObject = null;
                            Helper.ExtractContextItem(oContextItems, Constants.IMANDESTINATIONOBJECT, ref oImanDestinationObject);
                            document = oDoc as NRTDocument;

                            // The destination is rebuilt from the object the command reports,
                            // replacing the one passed in.
                            m_oDestination = Helper.GetDestination(oImanDestinationObject as IManObject, oParentWindow, true);

                            m_oReturnedDocument = document;
                            m_oDocTemplate = document;
                            ResetStartTime();
                        }
                    }
                }
            }
            return importResult;
        }

        /// <summary>
        ///  returns success or failure
        /// </summary>
        /// <param name="oItem"></param>
        /// <returns></returns>
        private ImportResult ImportMessage(ref BulkMailItem oItem, bool bAutoprofile)
        {
            // Routing depends on autoprofile and options. Without autoprofile and without
            // UseEAIFileSaveDlg, the browse dialog comes first. With UseEAIFileSaveDlg, file save
            // command mode 1 and no template yet, the file-save dialog or, for items with
            // attachments when asked, the save-email command is used. Without autoprofile and
            // without a valid destination, or with attachments to ask about, the same two are
            // used. Everything else, including every autoprofile import, goes through the reused
            // import command wrapper.
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "ImportMessage called", "cImportHandler");
            string sFileName = "";
            ImportResult result = ImportResult.e_UserCancelledOrImportFailed;
            
            if (!bAutoprofile && !m_oOptions.UseEAIFileSaveDlg)
            {
                m_oDestination = ShowBrowseDlg();
                if ((m_oDestination == null) || (m_bImportFailedOrCancelled))
                {
                    return result;
                }
            }
            if ((RegistryHelper.UseFileSaveCommand() == 1) &&
                    !bAutoprofile && (m_oDocTemplate == null) && m_oOptions.UseEAIFileSaveDlg)
            {
                if (m_oOptions.AskForAttachmentsDuringImport == 1 && oItem.HasAttachments) { 
                    result = ImportUsingSaveEmailCmd(ref oItem, m_oDestination, m_oContextHelper, cmdBulkLoader.Instance.ActiveWindowHandle, bAutoprofile, ref sFileName);
                }
                else
                    result = ImportUsingFileSaveDlg(ref oItem, ref sFileName);
            }
            else if (!bAutoprofile && ((m_oDestination == null) || !Helper.IsDestinationValid(m_oDestination)))
            {
                if ((m_oOptions.AskForAttachmentsDuringImport == 1) && (oItem.HasAttachments))
                {
                    result = ImportUsingSaveEmailCmd(ref oItem, m_oDestination, m_oContextHelper, cmdBulkLoader.Instance.ActiveWindowHandle, bAutoprofile, ref sFileName);
                }
                else
                {
                    result = ImportUsingFileSaveDlg(ref oItem, ref sFileName);
                }
            }
            else if (!bAutoprofile && (m_oOptions.AskForAttachmentsDuringImport == 1) && (oItem.HasAttachments))
            {
                result = ImportUsingSaveEmailCmd(ref oItem, m_oDestination, m_oContextHelper, cmdBulkLoader.Instance.ActiveWindowHandle, bAutoprofile, ref sFileName);
            }
            else
            {
                if (m_oImportCmdWrapper == null)
                {
                    m_oImportCmdWrapper = new cImportCmdWrapper();
                }
                // sFileName is still empty here, so this path leaves no temp file for the cleanup
                // below.
                result = m_oImportCmdWrapper.ImportMessage(oItem, ref m_oDestination,
                                    m_oContextHelper, m_oOptions,
                                    cmdBulkLoader.Instance.ActiveWindowHandle, m_oDocTemplate, bAutoprofile, sFileName);
                m_oReturnedDocument = m_oImportCmdWrapper.ImportedDocument;
            }
            // Duplicates are marked and added to history like successes; the doc ID comes from
            // m_oReturnedDocument, which for a duplicate may be the document DetectDupes found.
            if ((result == ImportResult.e_Duplicate) ||
                          (result == ImportResult.e_Success))
            {
                if (m_oOptions.SetWorkSiteFilingProperties && !oItem.IsItemQueued())
                {
                    oItem.MarkItemAsFiled(m_oDestination, GetDocID(m_oReturnedDocument),
                                          m_oOptions.FiledStatusTag);
                }
                if (m_oOptions.AddToFilingHistory)
                {
                    AddToFilingSuggestions(ref oItem, ref m_oDestination);
                }
            }
            // Runs for every outcome; a deletion error is only logged and the import result is
            // still returned.
            try
            {
                if ((null != sFileName) && (string.Empty != sFileName) && (System.IO.File.Exists(sFileName)))
                {
                    System.IO.File.Delete(sFileName);
                }
            }
            catch (Exception e)
            {
                string sMessage = string.Format("ERROR: {0} during File {1} deletion", e.Message, sFileName);
                m_log.Add((int)LogLevel.LOG_EVENTS, sMessage, "cImportHandler::ImportMessage");
            }
            return result;
        }

        /// <summary>
        /// Off-site mode always yields "0" without reading the document.
        /// </summary>
        private string GetDocID(NRTDocument oDoc)
        {
            return (!m_oContextHelper.InOffSiteMode ? oDoc.ID : "0");
        }

        /// <summary>
        /// The subject comes from the first duplicate only; later duplicates only raise the count.
        /// </summary>
        private void AddToDuplicates(ref BulkMailItem oMailItem)
        {
            if (m_oDupCount == null)
            {
                m_oDupCount = new cDupCount();
                // all duplicates are the same so just get the subject once
                // it is only referenced in the dup notification message
                m_oDupCount.Subject = oMailItem.Subject;
            }
            m_oDupCount.IncrementCounter();
        }

        /// <summary>
        /// Only the first accepted item is imported or checked here; afterwards each item is
        /// appended to the batch by entry ID as an item to process. A failure or a duplicate leaves
        /// the first-import flag false, so the next item is imported interactively again.
        /// </summary>
        private void DoOOPFiling(ref BulkMailItem oMailItem, bool IsOutOfProcessSSF)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "DoOOPFiling called", "cImportHandler");
            // Is server-side OOPFiling AND
            // Is item being moved a member of the Restricted Message Classes list
            if (IsOutOfProcessSSF &&
                (m_oOptions.RestrictedMessageClasses.IndexOf(oMailItem.MessageClass, System.StringComparison.OrdinalIgnoreCase) != -1))
            {
                // Item is a member and is skipped and skipped notification will be issued after the server-side batch is submitted
                SelectionHasRestrictedMessageClasses = true;
                return;
            }
            // The batch is guaranteed to exist here, since the first-import flag is only set after
            // InitializeBatch has run.
            if (m_bFirstImportCompleted)
            {
                m_oBatch.AddMessage(oMailItem.EntryID, ItemType.IsProcessItem);
                return;
            }
            var oResult = ImportResult.e_UserCancelledOrImportFailed;
            // Out-of-process SSF performs no import for the first item; its result is fixed to
            // e_OutOfProcessSSF.
            if (!IsOutOfProcessSSF)
            {
                oResult = ImportMessage(ref oMailItem, m_oOptions.Autoprofile);
                LogResult(oResult);    // for debugging
            }
            else
            {
                oResult = ImportResult.e_OutOfProcessSSF;
                LogResult(oResult);
            }
            LogResult(oResult);
            // Created before the switch so the duplicate, success and SSF cases can append to it;
            // a failure creates nothing.
            if (m_oBatch == null && oResult!=ImportResult.e_UserCancelledOrImportFailed)
            {
                InitializeBatch(IsOutOfProcessSSF);
            }
            switch (oResult)
            {
                case ImportResult.e_UserCancelledOrImportFailed:
                    m_bImportFailedOrCancelled = true;
                    // when import fails the user may have retried the import until
                    // successful so we want to continue processing as if the
                    // batch had just started.
                    return;

                case ImportResult.e_Duplicate:
                    m_oBatch.AddMessage(oMailItem.EntryID, ItemType.IsDupItem);
                    AddToDuplicates(ref oMailItem);
                    if (m_oContextHelper.IsMoveOperation) m_oDeletionHandler.AddToQueue(oMailItem);
                    break;

                case ImportResult.e_Success:
                    // The first item is already imported, so it is stored as a skip item while its
                    // document ID becomes the batch template.
                    m_bFirstImportCompleted = true;
                    m_oDocTemplate = m_oReturnedDocument;
                    m_oBatch.DocTemplateID = m_oDocTemplate.ID;
                    m_oBatch.StoreID = oMailItem.StoreID;
                    m_oBatch.AddMessage(oMailItem.EntryID, ItemType.IsSkipItem);
                    if (!m_oOptions.Autoprofile)
                    {
                        ResetStartTime();
                    }
                    if (m_oContextHelper.IsMoveOperation) m_oDeletionHandler.AddToQueue(oMailItem);
                    break;

                // An empty validator result fails the run; the first-import flag stays false, so
                // the next item is validated again.
                case ImportResult.e_OutOfProcessSSF:
                    if (string.IsNullOrEmpty(MailboxOwnerValidator.Validate(ref oMailItem, m_oDestination)))
                    {
                        m_bImportFailedOrCancelled = true;
                        return;
                    }
                    m_bFirstImportCompleted = true;
                    m_oBatch.StoreID = oMailItem.StoreID;
                    m_oBatch.AddMessage(oMailItem.EntryID, ItemType.IsProcessItem);
                    if (!m_oOptions.Autoprofile)
                    {
                        ResetStartTime();
                    }
                    break;

            }
        }

        /// <summary>
        /// Copies move, privacy, docket and address settings from the context, and needs a non-null
        /// destination with a target database to read its object ID and server name.
        /// </summary>
        private void InitializeBatch(bool IsOutOfProcessSSF)
        {
            // The first message successfully imported creates the batch
            m_oBatch = new Batch();
            m_oBatch.IsMoveOperation = m_oContextHelper.IsMoveOperation;
            m_oBatch.IsFileAsPrivate = m_oContextHelper.FileAsPrivate;
            m_oBatch.DestinationID = m_oDestination.DestinationObject.ObjectID;
            m_oBatch.ServerName = m_oDestination.TargetDatabase.Session.ServerName;
            m_oBatch.IsOutOfProcessSSF = IsOutOfProcessSSF;
            m_oBatch.Docket = m_oContextHelper.Docket;
            m_oBatch.IgnoreEmailAddress = m_oContextHelper.IgnoreEmailAddress;
        }

        /// <summary>
        /// Does nothing when no item reached the handler, e.g. when every item was restricted or
        /// queued. A failed submission marks the run failed and skips printing and verification.
        /// </summary>
        private void DoFinalSSFFiling(FormSpooling oForm)
        {
            if (m_oSSFHandler != null)
            {
                if (!m_oSSFHandler.SubmitFilingRequest(ref m_oDestination, ref m_oContextHelper,
                                                    ref m_oOptions, m_oParentWindow))
                {
                    m_bImportFailedOrCancelled = true;
                    return;
                }
                DoPrint();
                // Don't verify the batch if queued filing is allowed since
                // it might be waiting on approval which would cause a timeout
                if (!m_oOptions.AllowFilingQueuedItems)
                {
                    m_oSSFHandler.FinalizeBatch(ref m_oContextHelper, ref m_oExplorerWrapper,
                                                ref m_oOptions, ref m_oDestination, oForm,
                                                m_dStartTime);
                }
            }
        }

        /// <summary>
        /// A null batch, meaning no first item was ever accepted, produces no action; a batch with
        /// nothing to process only reports duplicates.
        /// </summary>
        private void FinalizeOOPBatch()
        {
            if (m_oBatch != null)
            {
                if (m_oBatch.ItemsToProcess)
                {
                    m_oBatch.Finish(ref m_oOptions);
                }
                else
                {
                    DoDupNotification();
                }
            }
        }
        /// <summary>
        /// Shown only when duplicates were counted and notification is not hidden; the first-import
        /// flag lets the message reflect whether anything was filed.
        /// </summary>
        private void DoDupNotification()
        {
            if (!m_oOptions.HideDupNotification && (m_oDupCount != null))
            {
                var oDupNotification = new DupNotification();
                oDupNotification.ShowDupMessage(m_oDupCount, m_oOptions,
                    m_oParentWindow, m_bFirstImportCompleted);
            }

        }

        /// <summary>
        /// Prints the selection through the explorer wrapper, telling it whether the run is in
        /// single message mode.
        /// </summary>
        private void DoPrint()
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "DoPrint called", "cImportHandler");
            if (m_oContextHelper.DoPrint)
            {
                m_oExplorerWrapper.PrintMessages(m_oContextHelper, m_oContextHelper.IsSingleMessageMode());
            }
        }

        /// <summary>
        /// Deletion covers only items queued during processing, and is permanent or not according
        /// to PermanentlyDeleteOnMove.
        /// </summary>
        private void DoPrintAndDelete()
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "DoPrintAndDelete called", "cImportHandler");
            if (m_oContextHelper.DoPrint)
            {
                DoPrint();
            }
            if (m_oContextHelper.IsMoveOperation)
            {
                m_oDeletionHandler.DeleteItems(m_oOptions.PermanentlyDeleteOnMove);
            }
        }

        /// <summary>
        /// Any exception from the shared wrapper is swallowed and false returned; ImportMessage
        /// ignores the result, so a history failure never affects the import.
        /// </summary>
        private bool AddToFilingSuggestions(ref BulkMailItem oItem, ref cDestination oDestination)
        {
            bool ret = false;
            try
            {
                ret = m_oZalneLio.AddToFilingSuggestions(ref oItem, ref oDestination, ref m_oContextHelper);
            }
            catch
            {

            }
            return ret;

        }
        #endregion
    }
}
