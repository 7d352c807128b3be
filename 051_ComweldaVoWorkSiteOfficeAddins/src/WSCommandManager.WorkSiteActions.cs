/*
 * Routes ribbon and Office host events (WorkSite actions, print, save, toggle buttons, label and
 * helper-text requests) to handler objects built on demand from registered event data.
 * OnWorkSiteAction builds the handler for an action and offers it to a chain of specialised checks
 * (session, open files, fixed-format export, check-in, file handlers, footer), falling back to
 * generic base-interface handling. After a command runs, its cache is merged into the global cache
 * and the UI is refreshed when the handler reports a status change. Save and print handlers set
 * CancelDefault to decide whether Office's own command still runs or the add-in takes it over. The
 * profile helpers keep a WorkSite document's stored file name extension in line with the active
 * document's save format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

using Microsoft.Office.Core;

using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

using Jaldenex.Worksite.Common;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// The WSCommandManager class is responsible for initiating requested Customization commands during the OfficeHandler event
    /// or async ribbon callback
    /// </summary>
    /// <remarks></remarks>
    public partial class WSCommandManager
    {
        #region Worksite Action
        /// <summary>
        /// OnWorkSiteAction allows any Worksite Custimization DLL to respond to a Worksite Action
        /// </summary>
        /// <param name="onAction">The name of the worksite action</param>
        /// <remarks>When Worksite Office Customization receives a worksite action, it checks to see if a
        /// Customization DLL has registered itself for the particular action. If the customization DLL can be found, the
        /// customization DLL is instantiated and the OnWorkSiteAction method is called.
        /// Enforcement is not done using this method. The DLL is free to make it's own enforcement decisions at this point.
        /// </remarks>
        protected virtual void OnWorkSiteAction(string assemblyName, string onAction, string ID, ref bool CancelDefault)
        {
            // Set to true once the action is known to be handled by this code, so the global cache
            // merge and UI refresh below are skipped.
            bool cancelAction = false;
            // Starts true so the finally block resumes the switch manager on every exit except the
            // one where no instance was created, which returns before the manager is suspended.
            bool resumeSwitchManager = true;
            try
            {
                LogHelper.Debug(String.Format("OnWorkSiteAction - {0}", onAction));
                // Builds the handler object named by onAction from assemblyName; a null result
                // means nothing is registered to run, so the action is dropped silently.
                object objInstance = _miscUtils.CreateInstance(assemblyName, onAction, true);

                if (objInstance == null)
                {
                    resumeSwitchManager = false;
                    return;
                }

                IWSBaseInterface baseInterface = null;
                // From here the host's default command is suppressed unless one of the handlers
                // below sets CancelDefault back to false.
                CancelDefault = true;

                // dont allow document switching while wsaction is being executed
                WSApplication.GetWSApplication().SuspendSwitchManager();

                // Mail merge skips the handler chain entirely: the created instance is discarded
                // and a new WSMailMerge is stored in _wsMailMerge and run directly.
                if (objInstance is WSMailMerge)
                {
                    using (EnableThemingInScope _ = new EnableThemingInScope(true))
                    {
                        if (_wsMailMerge != null)
                        {
                            // A mail merge left open by an earlier action is closed before being
                            // replaced, so only one instance is live at a time.
                            _wsMailMerge.Close();
                        }

                        _wsMailMerge = null;
                        _wsMailMerge = new WSMailMerge();

                        HandleMailMerge(_wsMailMerge);
                    }
                    // Returning here still runs the finally block, so the switch manager is
                    // resumed.
                    return;
                }
                else if (objInstance is IWSBaseInterface)
                {
                    baseInterface = objInstance as IWSBaseInterface;
                }
                else
                {

                    // The %1 placeholder in the resource text is replaced with the action name;
                    // the switch manager is still resumed in finally.
                    MessageBox.Show(LocalizableResources.IDB_UNSUPPORTED_INTERFACE.Replace("%1", onAction), LocalizableResources._WORKSITE);
                    return;
                }


                // Cleared before running so that, after execution, a true value reliably means
                // this command changed status and the UI needs a refresh.
                baseInterface.StatusChanged = false;

                IWSCommandNotifications commandNotifications = baseInterface as IWSCommandNotifications;

                if (commandNotifications != null)
                {
                    // Removing the handlers before adding them keeps each one attached exactly
                    // once even if this object was already wired up earlier; in C# removing a
                    // handler that is not attached does nothing.
                    commandNotifications.OnStatusChanged -= new EventHandler(OnStatusChanged);
                    commandNotifications.OnSnapConnect -= new EventHandler(OnSnapConnect);
                    commandNotifications.OnStatusChanged += new EventHandler(OnStatusChanged);
                    commandNotifications.OnSnapConnect += new EventHandler(OnSnapConnect);
                }

                //Lets See if the interface need any special handling
                bool handled = IsWSSession(baseInterface, ref cancelAction);
                // Each check returns true once it has taken the action, and later checks are
                // skipped, so the order of this chain decides which handler wins when several
                // could apply.
                if (!handled)
                {
                    handled = IsWSOpenFiles(baseInterface, ref cancelAction, ref CancelDefault);
                }
                if (!handled)
                {
                    // The assignment inside the condition sets handled from the ribbon ID rather
                    // than from the interface type; when the ID matches, the fixed-format check-in
                    // runs and the rest of the chain is skipped.
                    if (handled = IsExPortAsFixedFormatId(ID))
                    {
                        CheckinFixedFormatDocumentToWorkSite(baseInterface, ref cancelAction, ref CancelDefault);
                    }
                }
                if (!handled)
                {
                    handled = IsCheckinWSDocument(baseInterface, ref cancelAction, ref CancelDefault, ID);
                }
                if (!handled)
                {
                    handled = IsWSFilesHandler(baseInterface, ref cancelAction, ref CancelDefault);
                }
                if (!handled)
                {
                    handled = IsWSFileHandler(baseInterface, ref cancelAction, ref CancelDefault, ID);
                }
                if (!handled)
                {
                    handled = IsWSInsertFooter(baseInterface, ref cancelAction, ref CancelDefault);
                }
                // Generic handling runs only when no special check took the action and none of
                // them asked for it to be cancelled.
                if (!handled && !cancelAction)
                {
                    // A local save is refused outright when the helper reports saving is not
                    // allowed; returning here also skips the cache merge and UI refresh.
                    if (baseInterface is WSLocalSave &&
                    !_applicationHelper.IsSaveAllowed(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, true))
                    {
                        return;
                    }

                    HandleBaseInterface(baseInterface, ref cancelAction, ref CancelDefault);
                }

                // After all the processing, look at the WSCache to see if it was modified.
                if (!cancelAction)
                {
                    // Each Command gets a new instance of the WSCache.
                    // Update the global Cache so it can be reused
                    UpdateGlobalCache(baseInterface.WSCache);

                    // The UI is refreshed only when the command reports a status change, unlike
                    // the toggle-button path, which always refreshes.
                    if (baseInterface.StatusChanged)
                    {
                        OnStartUpdateUI();
                    }

                    baseInterface.StatusChanged = false;
                }

                baseInterface = null;
            }
            catch (COMException ex)
            {
                // One specific COM error code is dropped silently; any other COM error is logged
                // and shown with its full stack trace.
                if (ex.ErrorCode != -2146827284)
                {
                    LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);

                    string strMessageBoxTitle = LocalizableResources.ERROR_WORKSITEACTION.Replace("%1", onAction);

                    using (EnableThemingInScope _ = new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(
                            strMessageBoxTitle + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                            ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Non-COM failures are always logged and shown, with the action name substituted
                // into the dialog title.
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);

                string strMessageBoxTitle = LocalizableResources.ERROR_WORKSITEACTION.Replace("%1", onAction);

                using (EnableThemingInScope _ = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        strMessageBoxTitle + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            finally
            {
                // Pairs with the suspend call made once an instance exists, so document switching
                // is re-enabled after mail merge, unsupported-interface and refused-save returns
                // as well.
                if (resumeSwitchManager)
                {
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }

        }

        /// <summary>
        /// Collects the items shown in the profile info bar by running the handler registered for
        /// the "OnUpdateProfileInfoBar" event; the list is empty when no handler is registered, no
        /// document is open, file operations are blocked, the handler returns false, or an error
        /// occurs.
        /// </summary>
        internal virtual ArrayList OnUpdateProfileInfoBar()
        {
            ArrayList arrTips = new ArrayList();

            try
            {
                // The handler is loaded lazily and kept in _wsProfileInfoHandler, so the event
                // lookup and instance creation only repeat while no usable handler has been
                // stored.
                if (_wsProfileInfoHandler == null)
                {
                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnUpdateProfileInfoBar");

                    if (wsEvent != null)
                    {
                        object objInstance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                        // Only an IWSFileHandler2 is kept; any other object type leaves the field
                        // null, and the lookup is tried again on the next call.
                        if (objInstance is IWSFileHandler2)
                        {
                            _wsProfileInfoHandler = objInstance as IWSFileHandler2;
                        }

                        if (_wsProfileInfoHandler == null)
                        {
                            return arrTips;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                string strMessageBoxTitle = LocalizableResources.ERROR_PROFILEINFOBAR;

                using (EnableThemingInScope _ = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        strMessageBoxTitle + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            // Runs when a handler was cached on an earlier call or stored just above, even if this
            // call's lookup threw.
            if (_wsProfileInfoHandler != null)
            {
                try
                {

                    // With no open document there is no profile to describe, so the empty list is
                    // returned without running the handler.
                    if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) == 0)
                    {
                        return arrTips;
                    }

                    if (!ShouldAllowFileOperation())
                    {
                        // Beeps to signal the refused request and returns an empty list.
                        System.Console.Beep();
                        return arrTips;
                    }

                    // The handler's context (application, cache, parent window, mode, options and
                    // active file) is filled in on every call, because the cached instance is
                    // reused across documents.
                    _wsProfileInfoHandler.ApplicationObject = applicationObject;
                    _wsProfileInfoHandler.ApplicationName = _applicationHelper.GetApplicationName();
                    _wsProfileInfoHandler.WSCache = g_GlobalCache;
                    _wsProfileInfoHandler.ParentWindowHandle = _miscUtils.GetHWnd();

                    _wsProfileInfoHandler.ApplicationMode = _enumApplicationMode;
                    _wsProfileInfoHandler.WSOptions = _wsOptions;

                    WSFile file = null;
                    // The helper fills the WSFile for the active document, which the handler reads
                    // through ActiveFile.
                    _applicationHelper.GetActiveDocumentFullName(ref file);
                    _wsProfileInfoHandler.ActiveFile = file;

                    _wsProfileInfoHandler.StatusChanged = false;

                    // The pre- and post-execute notifications surround Execute so listeners see
                    // the same handler before and after; the post notification also receives the
                    // handler's cancel flag.
                    FirePreCommandExecute(_wsProfileInfoHandler);

                    bool CancelBaseInterface = false;
                    bool executed = _wsProfileInfoHandler.Execute(ref CancelBaseInterface);

                    FirePostCommandExecute(CancelBaseInterface, _wsProfileInfoHandler);

                    if (_wsProfileInfoHandler.StatusChanged)
                    {
                        OnStartUpdateUI();
                        _wsProfileInfoHandler.StatusChanged = false;
                    }

                    // Items are copied only when Execute reports success; otherwise the list stays
                    // empty.
                    if (executed)
                    {
                        arrTips.AddRange(_wsProfileInfoHandler.WSItemList);
                    }

                }
                catch (System.Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                    string strMessageBoxTitle = LocalizableResources.ERROR_PROFILEINFOBAR;

                    using (EnableThemingInScope _ = new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(
                            strMessageBoxTitle + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                            ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }

            return arrTips;
        }
        #endregion

        #region File-Events
        /// <summary>
        /// Takes over printing only for WorkSite documents that need print-job handling;
        /// CancelDefault starts false so Office prints normally in every early-exit case unless the
        /// print-job check asks for suppression.
        /// </summary>
        protected virtual void OnFilePrint(ref bool CancelDefault)
        {
            CancelDefault = false;

            // Embedded in another container, in standalone local mode, or with no document open,
            // the add-in stays out of the way and the host prints.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                return;
            }

            if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE) == 0)
            {
                return;
            }

            if (_enumApplicationMode == EnumApplicationMode.EnumApplicationStandalone &&
                (g_IntegrationMode == EnumIntegrationMode.EnumIntegrationLocal))
            {
                return;
            }

            string strDocName = "";
            object objWindow = null;

            _applicationHelper.GetActiveDocumentFullName(ref strDocName, out objWindow);

            // Documents that are not WorkSite documents print through the host unchanged.
            if (!_fileUtil.IsWorkSiteDocument(strDocName))
            {
                return;
            }

            // Starts true and is passed by reference; IsHandlePrintJobRequired sets the value used
            // below when it declines the job.
            bool CancelProcess = true;

            // When no print-job handling is needed, CancelProcess decides the outcome: true lets
            // the host print (CancelDefault false), false suppresses the host print (CancelDefault
            // true) without printing here.
            if (!IsHandlePrintJobRequired(objWindow, false, ref CancelProcess))
            {
                if (CancelProcess)
                {
                    CancelDefault = false;
                    return;
                }

                CancelDefault = true;
                return;
            }

            int nCopies = 0;
            // FilePrint fills nCopies and may change CancelDefault; the document is printed here
            // with that copy count only when it returns true.
            if (FilePrint(strDocName, ref nCopies, ref CancelDefault))
            {
                FilePrintOut(strDocName, nCopies);
            }
        }


        /// <summary>
        /// Intercepts Office's Save: the host save runs unchanged in the early-exit cases (inside
        /// another container, standalone local mode, passive mode), otherwise the add-in cancels
        /// the host save and saves to WorkSite.
        /// </summary>
        protected virtual void OnFileSave(ref bool CancelDefault)
        {
            bool isOpeningFile = false;
            // The helper gets the first say; if a file is being opened or the helper already
            // cancelled the save, its result is kept and nothing else runs.
            _applicationHelper.OnFileSave(ref CancelDefault, ref isOpeningFile);
            if ((isOpeningFile) || CancelDefault)
            {
                return;
            }

            CancelDefault = false;

            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                LogHelper.Debug("IsOperatingInsideOtherContainer() true");
                return;
            }

            if (!_applicationHelper.IsSaveAllowed(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, true))
            {
                LogHelper.Debug("Save Not Allowed");
                // A refused save also suppresses the host's own save, unlike the early exits that
                // follow, which leave CancelDefault false.
                CancelDefault = true;
                return;
            }

            if (_enumApplicationMode == EnumApplicationMode.EnumApplicationStandalone &&
                 (g_IntegrationMode == EnumIntegrationMode.EnumIntegrationLocal))
            {
                LogHelper.Debug("Local Mode");
                return;
            }

            if (_miscUtils.IsPassiveMode())
            {
                LogHelper.Debug("PassiveMode true");
                return;
            }

            // From this point every return leaves the host save cancelled, including the
            // non-native file type and EnableSaveActiveFile exits below.
            CancelDefault = true;

            //see if the supported format has changed
            //for instance docx format supported to doc supported

            int fileFormat = this._applicationHelper.GetActiveDocumentFileFormat();

            // Must be evaluated before UpdateProfile, which rewrites the profile extension and
            // would make the comparison match.
            bool blnFormatChanged = HasFormatChanged();

            string strDocName = "";
            object objWindow = null;
            _applicationHelper.GetActiveDocumentFullName(ref strDocName, out objWindow);

            // This format read is taken before the profile is updated and is used only for the
            // non-native file type check.
            if (_applicationHelper.CancelNoneNativeFileTypeSave(fileFormat, strDocName))
            {
                LogHelper.Debug("CancelNoneNativeFileTypeSave is true");
                return;
            }

            // A positive result ends the save here with the host save still cancelled.
            if (_applicationHelper.EnableSaveActiveFile() > 0)
            {
                LogHelper.Debug("EnableSaveActiveFile is true");
                return;
            }

            EnumCheckinDisposition enumDispostion = EnumCheckinDisposition.EnumCheckinKeep;

            // When the save format differs from the profile's recorded extension, the profile is
            // updated and the check-in creates a new version instead of keeping the current one.
            if (blnFormatChanged)
            {
                UpdateProfile();
                enumDispostion = EnumCheckinDisposition.EnumCheckinVersion;
            }

            fileFormat = this._applicationHelper.GetActiveDocumentFileFormat();
            bool documentChanged = false;

            LogHelper.Debug("WSCommandManager::OnFileSave Before SaveToWorkSite()");
            // CancelDefault and documentChanged are passed by reference so SaveToWorkSite can
            // change the outcome reported back to the host.
            SaveToWorkSite(enumDispostion, EnumCheckinOption.EnumCheckinFormat, null, ref CancelDefault, ref documentChanged);
            LogHelper.Debug("WSCommandManager::OnFileSave After SaveToWorkSite()");
        }

        /// <summary>
        /// Update the profile file based on active file type
        /// </summary>
        protected virtual void UpdateProfile()
        {
            string strDocName = "";
            object objWindow = null;
            _applicationHelper.GetActiveDocumentFullName(ref strDocName, out objWindow);

            // Only a WorkSite document that exists on disk has a profile to update; otherwise
            // nothing changes.
            if (System.IO.File.Exists(strDocName))
            {
                if (_fileUtil.IsWorkSiteDocument(strDocName))
                {
                    Jaldenex.Worksite.IManExProfile.ExProfileClass ExProfile = new Jaldenex.Worksite.IManExProfile.ExProfileClass();
                    ExProfile.LoadFromFile(strDocName, false);

                    string strProfileName = ExProfile.File;
                    // Keeps the stored name up to and including its last dot, for example
                    // "Memo.docx" gives "Memo."; a name without a dot gives an empty prefix.
                    string strProfileFolder = strProfileName.Substring(0, strProfileName.LastIndexOf('.') + 1);

                    string[] strDocumentProxy = null;
                    int DocSaveIndex = 0;
                    bool bIsFormatSupported = true;

                    // Fills strDocumentProxy with the extensions the document can be saved as and
                    // DocSaveIndex with the position of the one in use.
                    string[] strConvertedTypes = _applicationHelper.GetDocumentSaveAsTypes(strDocName, ref strDocumentProxy, ref DocSaveIndex, ref bIsFormatSupported);

                    // Appends the current save extension to the prefix, so "Memo." with "doc" at
                    // DocSaveIndex is saved to the profile as "Memo.doc".
                    ExProfile.File = strProfileFolder + strDocumentProxy[DocSaveIndex];
                    ExProfile.Save(false);
                }
            }
            return;
        }

        /// <summary>
        /// check to see if the SupportedType is changed
        /// </summary>
        /// <returns>true is reset required</returns>
        protected virtual bool HasFormatChanged()
        {
            // Stays false for files that do not exist or are not WorkSite documents, so the save
            // then keeps the current version.
            bool blnResetRequire = false;
            string strDocName = "";
            object objWindow = null;
            _applicationHelper.GetActiveDocumentFullName(ref strDocName, out objWindow);

            if (System.IO.File.Exists(strDocName))
            {
                if (_fileUtil.IsWorkSiteDocument(strDocName))
                {
                    Jaldenex.Worksite.IManExProfile.ExProfileClass ExProfile = new Jaldenex.Worksite.IManExProfile.ExProfileClass();
                    ExProfile.LoadFromFile(strDocName, false);

                    string strProfileName = ExProfile.File;
                    // Takes the text after the last dot, for example "Memo.DOCX" gives "DOCX"; a
                    // name without a dot yields the whole name.
                    string strProfileSupportedType = strProfileName.Substring(strProfileName.LastIndexOf('.') + 1);

                    string[] strDocumentProxy = null;
                    int DocSaveIndex = -1;
                    bool bIsFormatSupported = true;

                    string[] strConvertedTypes = _applicationHelper.GetDocumentSaveAsTypes(strDocName, ref strDocumentProxy, ref DocSaveIndex, ref bIsFormatSupported);

                    // The comparison ignores case, so "DOCX" against a current save extension of
                    // "docx" counts as unchanged and returns false, while "docx" against "doc"
                    // returns true.
                    if (String.Compare(strProfileSupportedType, strDocumentProxy[DocSaveIndex], true) != 0)
                    {
                        blnResetRequire = true;
                    }
                }
            }
            return blnResetRequire;
        }

        #endregion

        #region smart-tags

        /// <summary>
        /// Handles a registered ribbon toggle button by building its handler from the control's ID
        /// and running it through the session check or the generic handler.
        /// </summary>
        internal virtual void OnWSToggleButtonAction(IRibbonControl ribbonControl, bool getPressed)
        {
            bool cancelAction = false;

            try
            {
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
                if (wsEvent == null)
                {
                    // Controls with no registered event, no creatable instance, or an instance
                    // that is not an IWSBaseInterface are ignored without any message.
                    return;
                }

                object objInstance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                if (objInstance == null)
                {
                    return;
                }

                if (!(objInstance is IWSBaseInterface))
                {
                    return;
                }

                IWSBaseInterface baseInterface = objInstance as IWSBaseInterface;

                // Starts true and is passed to HandleBaseInterface; its final value is not
                // reported back to the ribbon.
                bool CancelDefault = true;

                bool handled = IsWSSession(baseInterface, ref cancelAction);

                if (!handled)
                {
                    HandleBaseInterface(baseInterface, ref cancelAction, ref CancelDefault);
                }

                // After all the processing, look at the WSCache to see if it was modified.
                if (!cancelAction)
                {
                    // Each Command gets a new instance of the WSCache.
                    // Update the global Cache so it can be reused
                    UpdateGlobalCache(baseInterface.WSCache);

                    // The UI is refreshed after every toggle that is not cancelled, whether or not
                    // the handler reported a status change.
                    OnStartUpdateUI();
                    baseInterface.StatusChanged = false;
                }

                baseInterface = null;
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                string strMessageBoxTitle = LocalizableResources.ERROR_WSBUTTONACTION;

                using (EnableThemingInScope _ = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        strMessageBoxTitle + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// Only "WorkSiteFileConvertGroup", matched case-insensitively, has helper text; every
        /// other control gets an empty string.
        /// </summary>
        internal virtual string GetWSHelperText(IRibbonControl ribbonControl)
        {
            if (String.Compare(ribbonControl.Id, "WorkSiteFileConvertGroup", true) == 0)
                return LocalizableResources.IDS_CONVERT_TEXT;

            return "";
        }

        /// <summary>
        /// Resolves a ribbon label: known control IDs map to fixed resource strings (matched
        /// case-insensitively); any other ID falls back to the Label of the handler registered for
        /// that control, or to an empty string.
        /// </summary>
        internal virtual string GetWSControlLabel(IRibbonControl ribbonControl)
        {
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveSync", true) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveSync;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveSync2", true) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveSync;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveSync3", true) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveSync;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteFile", true) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteFile2", true) == 0)
            {
                return LocalizableResources.CTL_INSERTWORKSITE_FILE;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.SendWorkSiteLink3", true) == 0)
            {
                return LocalizableResources.CTL_INSERTWORKSITELINK_CAPTION;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.EditWSProfile3", true) == 0)
            {
                return LocalizableResources.LABEL_EDITPROFILE;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.SendWorkSiteLink2", true) == 0)
            {
                return LocalizableResources.CTL_INSERTWORKSITELINK_CAPTION;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.SendWorkSiteCopy2", true) == 0)
            {
                return LocalizableResources.LABEL_COPY2;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteHelp", true) == 0)
            {
                return LocalizableResources.LABEL_HELP;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteOptions", true) == 0)
            {
                return LocalizableResources.LABEL_GROUPOPTIONS;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.MenuWorkSiteOptions", true) == 0)
            {
                return LocalizableResources.LABEL_MENUOPTIONS;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteReview2", true) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteCompare", true) == 0)
            {
                return LocalizableResources.LABEL_COMPARE;

            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteMailMerge2", true) == 0)
            {
                return LocalizableResources.LABEL_MAILINGS;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteInsert2", true) == 0)
            {
                return LocalizableResources.LABEL_INSERT;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteProperties", true) == 0)
            {
                return LocalizableResources.LABEL_PROPERTIES;
            }

            //Email controls
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupSendMenu", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Groups and menus with no handler of their own are labelled from resources here,
                // before any registry lookup.
                return LocalizableResources.LABEL_EMAIL;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.GroupConnectionMenu", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_CONNECT;
            }

            //Insert group controls                   
            if (String.Compare(ribbonControl.Id, "InsertWorkSiteLink", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "InsertWorkSiteLink2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_LINK2;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLink", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLink2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_INSERT_LINK2;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLinkAsIcon", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLinkAsIcon2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_LINK_ASICON;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteHyperLink", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteHyperLink2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_HYPERLINK;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.ReplaceWorkSiteLinks", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.ReplaceWorkSiteLinks2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_REPLACELINKS;
            }

            if (String.Compare(ribbonControl.Id, "Jaldenex.EditWorkSiteLinks", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.EditWorkSiteLinks2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_EDITLINKS;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.ImportWorkSiteLinks", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.ImportWorkSiteLinks2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_IMPORTLINKS;
            }

            //WorkSiteFile group controls            
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteUpgradeDocument", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.IDS_CONVERT_LABEL;
            }
            if (String.Compare(ribbonControl.Id, "WorkSiteFileConvertGroup", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.IDS_CONVERT_GROUP_LABEL;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteOpen2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITEOPEN2;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSave2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITESAVE2;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteOpen3", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITEOPEN;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSave3", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITESAVE;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.LocalSaveAs2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_LOCALSAVEAS;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsDlg", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveAsDlg;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsDlg2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveAsDlg;
            }
            if (String.Compare(ribbonControl.Id, "Jaldenex.SaveAsNewVersion", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.SaveAsNewVersion2", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.SaveAsNewVersion3", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_SAVEASNEWVERSION;
            }

            //Coauthoring group control
            if (String.Compare(ribbonControl.Id, "Jaldenex.OpenSave", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_OPENSAVE;
            }
            if (String.Compare(ribbonControl.Id, "WorkSite.CoauthorGroup", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_COAUTHORING;
            }

            //Office 2010 New
            if ((MiscUtils.IsOffice2010OrLater(wordApplication) || MiscUtils.IsOffice2010OrLater(excelApplication) || MiscUtils.IsOffice2010OrLater(powerpointApplication)) &&
                (String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsFixedFormatDoc", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsFixedFormatDoc2", StringComparison.OrdinalIgnoreCase) == 0))
            {
                // The PDF label is used only when at least one of the Word, Excel or PowerPoint
                // applications is 2010 or later; otherwise these IDs fall through to the
                // registered handler's label.
                return LocalizableResources.IDS_SAVEAS_PDF_2010;
            }

            // Returned unchanged on every failure path below, so an unknown control shows a blank
            // label instead of raising an error.
            string LabelText = "";

            try
            {
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);
                if (wsEvent == null)
                {
                    return LabelText;
                }

                // Handler instances are looked up in a shared table keyed by OnAction; a null
                // table means no label can be read.
                Hashtable knobCached = _miscUtils.GetCachedInstance();
                if (knobCached == null)
                {
                    return LabelText;
                }

                if (wsEvent.OnAction != null && wsEvent.OnAction.Length > 0)
                {
                    // A missing entry is created through CreateInstance and the table is read
                    // again so the new instance can be found; if creation fails the entry stays
                    // null and the label is empty.
                    if (knobCached != null && !knobCached.Contains(wsEvent.OnAction))
                    {
                        _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                        knobCached = _miscUtils.GetCachedInstance();
                    }

                    object objInstance = knobCached[wsEvent.OnAction];

                    if (objInstance != null)
                    {
                        if (!(objInstance is IWSBaseInterface))
                        {
                            return LabelText;
                        }

                        IWSBaseInterface baseInterface = objInstance as IWSBaseInterface;

                        if (baseInterface == null)
                        {
                            return LabelText;
                        }

                        // The handler's context is set before reading Label, because the label
                        // text may depend on the application, cache and options.
                        baseInterface.ApplicationMode = _enumApplicationMode;
                        baseInterface.ApplicationObject = applicationObject;
                        baseInterface.ApplicationName = _applicationHelper.GetApplicationName();
                        baseInterface.WSCache = g_GlobalCache;

                        baseInterface.ParentWindowHandle = _miscUtils.GetHWnd();
                        baseInterface.StatusChanged = false;
                        baseInterface.WSOptions = _wsOptions;
                        baseInterface.ApplicationMode = _enumApplicationMode;

                        LabelText = baseInterface.Label;
                    }
                }
            }
            catch
            {

            }
            // Any exception in the lookup is swallowed, leaving the empty label.
            return LabelText;
        }
        #endregion
    }
}
