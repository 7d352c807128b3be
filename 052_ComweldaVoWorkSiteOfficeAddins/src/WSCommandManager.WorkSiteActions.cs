/*
 * Routes Office ribbon and menu commands, plus the host's own Print and Save commands, to WorkSite
 * command objects. OnWorkSiteAction and OnWSToggleButtonAction create a command instance from an
 * assembly name and an action name. They pass it to a chain of specialised handlers or to
 * HandleBaseInterface, then merge the command's cache back into g_GlobalCache and refresh the UI.
 * OnFileSave and OnFilePrint use the CancelDefault flag to decide whether Office runs its built-in
 * save or print, or whether the add-in takes over; a save goes into WorkSite as a new version when
 * the document's format no longer matches the profile's file name. OnUpdateProfileInfoBar and
 * GetWSControlLabel load cached command instances with the shared application context before
 * reading results from them, while GetWSHelperText and GetWSControlLabel map ribbon control ids to
 * localized strings.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using stdole;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using word = Microsoft.Office.Interop.Word;
using excel = Microsoft.Office.Interop.Excel;
using Com.Jaldenex.Worksite.IManExProfile;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Runs the command bound to a ribbon or menu action. The instance is created from
        /// assemblyName and onAction, and a null instance ends the call before anything is
        /// suspended or cancelled. ID is the control id that the fixed-format export and check-in
        /// handlers test. Once an instance exists, CancelDefault is set to true, so Office's own
        /// command is suppressed unless a handler resets it.
        /// </summary>
        protected virtual void OnWorkSiteAction(string assemblyName, string onAction, string ID, ref bool CancelDefault)
        {
            // Handlers set this through ref. When it ends up true, the handler fallback, the cache
            // merge and the UI refresh after the handler chain are all skipped.
            bool bIsSynchronous = false;

            try
            {
                LogHelper.Debug(String.Format("OnWorkSiteAction - {0}", onAction));

                object instance = _miscUtils.CreateInstance(assemblyName, onAction, true);
                if (instance == null)
                {
                    return;
                }

                IWSBaseInterface worksiteBaseInterface = null;
                CancelDefault = true;

                // The switch manager stays suspended while the command runs. The matching resume
                // sits after both catch blocks, and those blocks swallow every exception, so it
                // runs on success and after any failure past this point.
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();

                // Mail merge is handled apart from the base-interface chain. Any earlier
                // WSMailMerge window is closed and a new one is built on each call; the instance
                // created above serves only for this type test.
                if (instance is WSMailMerge)
                {
                    using (new EnableThemingInScope(true))
                    {
                        if (_wsMailMerge != null)
                        {
                            _wsMailMerge.Close();
                        }

                        _wsMailMerge = null;
                        _wsMailMerge = new WSMailMerge();
                        this.HandleMailMerge(_wsMailMerge);
                    }
                }
                else
                {
                    if (instance is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface)
                    {
                        worksiteBaseInterface = instance as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                    }
                    else
                    {
                        // An instance that lacks IWSBaseInterface only produces a message naming
                        // the action. worksiteBaseInterface stays null and nothing else runs.
                        MessageBox.Show(LocalizableResources.IDB_UNSUPPORTED_INTERFACE.Replace("%1", onAction), LocalizableResources._WORKSITE);
                    }

                    if (worksiteBaseInterface != null)
                    {
                        // Clearing StatusChanged before any handler runs means the later check
                        // sees only changes made by this action.
                        worksiteBaseInterface.StatusChanged = false;
                        var cmdInterface = worksiteBaseInterface as IWSCommandNotifications;
                        if (cmdInterface != null)
                        {
                            // Each handler is removed before it is added, so there is exactly one
                            // subscription even when the same instance is handled again. Removing
                            // a handler that was never added has no effect.
                            cmdInterface.OnStatusChanged -= new System.EventHandler(this.OnStatusChanged);
                            cmdInterface.OnSnapConnect -= new System.EventHandler(this.OnSnapConnect);
                            cmdInterface.OnStatusChanged += new System.EventHandler(this.OnStatusChanged);
                            cmdInterface.OnSnapConnect += new System.EventHandler(this.OnSnapConnect);
                        }

                        // The specialised handlers below are tried in order, and the first one
                        // that returns true claims the command. Every later test is skipped once
                        // bWSApi2 is true, and HandleBaseInterface is reached only when none
                        // claimed it.
                        bool bWSApi2 = this.IsWSSession(worksiteBaseInterface, ref bIsSynchronous);
                        if (!bWSApi2)
                        {
                            bWSApi2 = this.IsWSOpenFiles(worksiteBaseInterface, ref bIsSynchronous, ref CancelDefault);
                        }

                        if (!bWSApi2)
                        {
                            // The assignment inside the condition records the match, so a
                            // fixed-format export id both triggers the check-in and stops the rest
                            // of the chain.
                            if (bWSApi2 = IsExPortAsFixedFormatId(ID))
                            {
                                this.CheckinFixedFormatDocumentToWorkSite(worksiteBaseInterface, ref bIsSynchronous, ref CancelDefault);
                            }
                        }

                        if (!bWSApi2)
                        {
                            bWSApi2 = IsCheckinWSDocument(worksiteBaseInterface, ref bIsSynchronous, ref CancelDefault, ID);
                        }

                        if (!bWSApi2)
                        {
                            bWSApi2 = this.IsWSFilesHandler(worksiteBaseInterface, ref bIsSynchronous, ref CancelDefault);
                        }

                        if (!bWSApi2)
                        {
                            bWSApi2 = this.IsWSFileHandler(worksiteBaseInterface, ref bIsSynchronous, ref CancelDefault, ID);
                        }

                        if (!bWSApi2)
                        {
                            bWSApi2 = this.IsWSInsertFooter(worksiteBaseInterface, ref bIsSynchronous, ref CancelDefault);
                        }

                        bool bSaveAllowed = true;
                        if (bWSApi2 == false)
                        {
                            // A command no handler claimed goes to HandleBaseInterface only when
                            // no handler flagged it as synchronous. A local save must also pass
                            // IsSaveAllowed, or the command is dropped without running.
                            if (bIsSynchronous == false)
                            {
                                if (worksiteBaseInterface is WSLocalSave)
                                {
                                    bSaveAllowed = this._applicationHelper.IsSaveAllowed(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, true);
                                }

                                if (bSaveAllowed)
                                {
                                    this.HandleBaseInterface(worksiteBaseInterface, ref bIsSynchronous, ref CancelDefault);
                                }
                            }
                        }

                        // When the local-save check fails, the cache merge and UI refresh are
                        // skipped as well.
                        if (bSaveAllowed)
                        {
                            if (bIsSynchronous == false)
                            {
                                // Copies the command's WSCache back into the shared cache. The UI
                                // is refreshed only if the command reported a status change, and
                                // the flag is then cleared so a reused instance starts clean.
                                UpdateGlobalCache(worksiteBaseInterface.WSCache);

                                if (worksiteBaseInterface.StatusChanged == true)
                                {
                                    OnStartUpdateUI();
                                }

                                worksiteBaseInterface.StatusChanged = false;
                            }

                            worksiteBaseInterface = null;
                        }
                    }
                }
            }
            catch (COMException comEx)
            {
                // COM failures carrying this one error code end the action silently. Every other
                // exception is logged as fatal and shown with its type, message and full stack
                // trace.
                if (comEx.ErrorCode != -2146827284)
                {
                    LogHelper.PublishException(ExceptionType.FATAL, comEx, String.Empty);
                    string msg = LocalizableResources.ERROR_WORKSITEACTION.Replace("%1", onAction);

                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(msg + Environment.NewLine, comEx.GetType().ToString() + Environment.NewLine + comEx.Message, ExceptionHelper.GetCompleteStackTrace(comEx));
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.FATAL, e, String.Empty);
                string msg = LocalizableResources.ERROR_WORKSITEACTION.Replace("%1", onAction);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
        }

        /// <summary>
        /// Builds the item list for the profile info bar. The handler is created once from the
        /// OnUpdateProfileInfoBar event and kept in _wsProfileInfoHandler, so later calls reuse it.
        /// Errors are shown to the user, and whatever list exists at that point is still returned.
        /// </summary>
        internal virtual ArrayList OnUpdateProfileInfoBar()
        {
            ArrayList WSInfoList = new ArrayList();
            try
            {
                if (this._wsProfileInfoHandler == null)
                {
                    // The event is looked up by this fixed id, not by a ribbon control id.
                    IWSEvent command = this._wsEvents.ItemByWorkSiteId("OnUpdateProfileInfoBar");
                    if (command != null)
                    {
                        object instance = _miscUtils.CreateInstance(command.AssemblyName, command.OnAction, false);

                        if (instance is IWSFileHandler2)
                        {
                            this._wsProfileInfoHandler = instance as IWSFileHandler2;
                        }

                        // This return happens only when the event exists but gives no
                        // IWSFileHandler2. A missing event falls through, and the null check below
                        // then returns the empty list.
                        if (this._wsProfileInfoHandler == null)
                        {
                            return WSInfoList;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.FATAL, e, String.Empty);
                string msg = LocalizableResources.ERROR_PROFILEINFOBAR;

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            if (this._wsProfileInfoHandler != null)
            {
                try
                {
                    // With no open document, or when a file operation is refused, the result is an
                    // empty list; a refusal also beeps.
                    int iCount = this._applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);
                    if (iCount == 0)
                    {
                        return WSInfoList;
                    }

                    if (this.ShouldAllowFileOperation() == false)
                    {
                        Console.Beep();                        
                        return WSInfoList;
                    }

                    // The same handler instance serves every call, so it gets the current
                    // application, cache, window, mode, options and active file before each run.
                    this._wsProfileInfoHandler.ApplicationObject = applicationObject;
                    this._wsProfileInfoHandler.ApplicationName = this._applicationHelper.GetApplicationName();
                    this._wsProfileInfoHandler.WSCache = this.g_GlobalCache;
                    this._wsProfileInfoHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    this._wsProfileInfoHandler.ApplicationMode = this._enumApplicationMode;
                    this._wsProfileInfoHandler.WSOptions = this._wsOptions;
                    WSFile wsFile = null;

                    this._applicationHelper.GetActiveDocumentFullName(ref wsFile);
                    this._wsProfileInfoHandler.ActiveFile = wsFile;

                    this._wsProfileInfoHandler.StatusChanged = false;
                    // Pre- and post-execute notifications wrap Execute, and the post notification
                    // receives the cancel flag that Execute set.
                    this.FirePreCommandExecute(this._wsProfileInfoHandler);

                    bool bCancel = false;
                    bool bRetVal = this._wsProfileInfoHandler.Execute(ref bCancel);

                    this.FirePostCommandExecute(bCancel, this._wsProfileInfoHandler);

                    if (this._wsProfileInfoHandler.StatusChanged)
                    {
                        OnStartUpdateUI();
                        this._wsProfileInfoHandler.StatusChanged = false;
                    }

                    // Items are copied from WSItemList only when Execute returns true. A false
                    // result still gets its status change handled above.
                    if (bRetVal == true)
                    {
                        WSInfoList.AddRange((ICollection)this._wsProfileInfoHandler.WSItemList);
                    }
                }
                catch (Exception e)
                {
                    LogHelper.PublishException(ExceptionType.FATAL, e, String.Empty);
                    string msg = LocalizableResources.ERROR_PROFILEINFOBAR;

                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(msg + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                    }
                }
            }

            return WSInfoList;
        }

        /// <summary>
        /// Decides whether Office's own print runs. CancelDefault starts false, so every early
        /// return lets the host print normally: inside another container, with no document, in
        /// menu-toolbar mode without integration, or for a non-WorkSite file.
        /// </summary>
        protected virtual void OnFilePrint(ref bool CancelDefault)
        {
            CancelDefault = false;

            if (_applicationHelper.IsOperatingInsideOtherContainer() == true)
            {
                return;
            }

            int iCount = _applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE);
            if (iCount == 0)
            {
                return;
            }

            // This is the same mode test that OnFileSave logs as local mode.
            if (this._enumApplicationMode == EnumApplicationMode.modeMenuToolbar && this.g_IntegrationMode == EnumIntegrationMode.INTEGRATE_NONE)
            {
                return;
            }

            string localFileName = "";
            object doc = null;
            // The helper fills localFileName and doc. The path decides whether the file is a
            // WorkSite document, and doc goes to the print-job check.
            this._applicationHelper.GetActiveDocumentFullName(ref localFileName, out doc);
            if (!this._fileUtil.IsWorkSiteDocument(localFileName))
            {
                return;
            }

            bool bSave = true;
            // When no print-job handling is needed, bSave chooses the outcome: true lets Office
            // print, and false cancels the print altogether.
            if (this.IsHandlePrintJobRequired(doc, false, ref bSave) == false)
            {
                if (bSave)
                {
                    CancelDefault = false;
                    return;
                }

                CancelDefault = true;
                return;
            }

            int outStatus = 0;
            // FilePrint fills outStatus and may change CancelDefault. FilePrintOut runs only when
            // FilePrint returns true, and it receives that status.
            if (this.FilePrint(localFileName, ref outStatus, ref CancelDefault))
            {
                this.FilePrintOut(localFileName, outStatus);
            }
        }

        /// <summary>
        /// Decides whether Office's built-in save runs or the add-in saves into WorkSite. The
        /// application helper is consulted first and may cancel or suspend the save; in either case
        /// nothing else happens here.
        /// </summary>
        protected virtual void OnFileSave(ref bool CancelDefault)
        {
            bool bSuspended = false;
            this._applicationHelper.OnFileSave(ref CancelDefault, ref bSuspended);
            if (bSuspended || CancelDefault)
            {
                return;
            }

            // Until CancelDefault becomes true below, each early return lets Office save normally.
            // The one exception is a refused save, which cancels it.
            CancelDefault = false;

            if (_applicationHelper.IsOperatingInsideOtherContainer() == true)
            {
                LogHelper.Debug("IsOperatingInsideOtherContainer() true");
                return;
            }

            if (this._applicationHelper.IsSaveAllowed(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, true) == false)
            {
                LogHelper.Debug("Save Not Allowed");
                CancelDefault = true;
                return;
            }

            if (this._enumApplicationMode == EnumApplicationMode.modeMenuToolbar && this.g_IntegrationMode == EnumIntegrationMode.INTEGRATE_NONE)
            {
                LogHelper.Debug("Local Mode");
                return;
            }

            if (this._miscUtils.IsPassiveMode())
            {
                LogHelper.Debug("PassiveMode true");
                return;
            }

            // From here on Office's save is cancelled, so every return below still cancels it. On
            // the normal path SaveToWorkSite performs the save.
            CancelDefault = true;

            int fileFormat = this._applicationHelper.GetActiveDocumentFileFormat();
            // The format check reads the profile before UpdateProfile rewrites it, so it has to
            // run first.
            bool bFormatChanged = HasFormatChanged();

            string activeFile = "";
            object doc = null;
            this._applicationHelper.GetActiveDocumentFullName(ref activeFile, out doc);

            // Either helper check can end the call here with Office's save still cancelled; for
            // EnableSaveActiveFile, any result above zero does so.
            if (this._applicationHelper.CancelNoneNativeFileTypeSave(fileFormat, activeFile))
            {
                LogHelper.Debug("CancelNoneNativeFileTypeSave is true");
                return;
            }

            if (this._applicationHelper.EnableSaveActiveFile() > 0)
            {
                LogHelper.Debug("EnableSaveActiveFile is true");
                return;
            }

            EnumCheckinDisposition enumCheckinDisposition = EnumCheckinDisposition.CHECKIN_SAVECHANGES;

            // A changed format renames the profile's file to the new extension and checks in a new
            // version. Otherwise the changes go into the current version;
            // CHECKIN_DATE_MATCH_WORKSITE is used in both cases.
            if (bFormatChanged == true)
            {
                UpdateProfile();
                enumCheckinDisposition = EnumCheckinDisposition.CHECKIN_NEW_VERSION;
            }

            fileFormat = this._applicationHelper.GetActiveDocumentFileFormat();

            bool Cancel = false;

            LogHelper.Debug("WSCommandManager::OnFileSave Before SaveToWorkSite()");
            // The Cancel flag is passed by ref but is not read afterwards.
            SaveToWorkSite(enumCheckinDisposition, EnumCheckinOption.CHECKIN_DATE_MATCH_WORKSITE, null, ref CancelDefault, ref Cancel);
            LogHelper.Debug("WSCommandManager::OnFileSave After SaveToWorkSite()");
        }

        /// <summary>
        /// Rewrites the file name in the active document's WorkSite profile so its extension
        /// matches the current save-as type. Nothing happens unless the file exists on disk and is
        /// a WorkSite document.
        /// </summary>
        protected virtual void UpdateProfile()
        {
            string activeFile = "";
            object doc = null;
            this._applicationHelper.GetActiveDocumentFullName(ref activeFile, out doc);

            if (File.Exists(activeFile) && this._fileUtil.IsWorkSiteDocument(activeFile))
            {
                ExProfileClass profile = new ExProfileClass();
                profile.LoadFromFile(activeFile, false);
                string fileName = profile.File;
                // The kept part includes the last dot. 'memo.doc' yields 'memo.', and with the
                // entry 'docx' the profile file becomes 'memo.docx'. A name with no dot gives an
                // empty prefix, because LastIndexOf returns -1 and the length becomes 0.
                string name = fileName.Substring(0, fileName.LastIndexOf('.') + 1);
                string[] displayNames = null;
                int index = 0;
                bool canSave = true;

                string[] formats = this._applicationHelper.GetDocumentSaveAsTypes(
                                activeFile, ref displayNames, ref index, ref canSave);

                // The display-name entry at index becomes the new extension. displayNames and
                // index are read after GetDocumentSaveAsTypes returns them through ref.
                profile.File = name + displayNames[index];
                profile.Save(false);
            }
        }

        /// <summary>
        /// Reports whether the extension stored in the active document's profile differs from the
        /// save-as type the application now reports. A missing file or a non-WorkSite document
        /// gives false.
        /// </summary>
        protected virtual bool HasFormatChanged()
        {
            bool bFormatChanged = false;
            string activeFile = "";
            object doc = null;
            this._applicationHelper.GetActiveDocumentFullName(ref activeFile, out doc);

            if (File.Exists(activeFile) && _fileUtil.IsWorkSiteDocument(activeFile))
            {
                ExProfileClass profile = new ExProfileClass();
                profile.LoadFromFile(activeFile, false);

                string fileName = profile.File;
                // Takes everything after the last dot, so 'memo.doc' gives 'doc', and a name
                // without a dot gives the whole name.
                string oldExtension = fileName.Substring(fileName.LastIndexOf('.') + 1);

                string[] displayNames = null;
                int index = -1;
                bool canSave = true;

                string[] formats = this._applicationHelper.GetDocumentSaveAsTypes(
                                activeFile, ref displayNames, ref index, ref canSave);

                // Case is ignored, so 'DOCX' against 'docx' counts as unchanged, while 'doc'
                // against 'docx' marks a change.
                if (string.Compare(oldExtension, displayNames[index], true) != 0)
                {
                    bFormatChanged = true;
                }
            }

            return bFormatChanged;
        }

        /// <summary>
        /// Runs the command behind a ribbon toggle button, found by the control's id. A missing
        /// event, a failed creation or an instance without IWSBaseInterface ends the call quietly.
        /// IsWSSession handles session commands, and everything else goes to HandleBaseInterface.
        /// Unless the command reported synchronous handling, the cache is merged and the UI
        /// refreshed, even when no status change was flagged.
        /// </summary>
        internal virtual void OnWSToggleButtonAction(IRibbonControl ribbonControl, bool getPressed)
        {
            bool bSynchronousCallback = false;

            try
            {
                IWSEvent command = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);

                if (command == null)
                {
                    return;
                }

                object instance = _miscUtils.CreateInstance(command.AssemblyName, command.OnAction, true);

                if (instance == null)
                {
                    return;
                }

                if (instance is IWSBaseInterface == false)
                {
                    return;
                }

                var worksiteBaseInterface = instance as IWSBaseInterface;
                // This CancelDefault is local, and its value after HandleBaseInterface is not
                // read.
                bool CancelDefault = true;
                bool bWSApi2 = this.IsWSSession(worksiteBaseInterface, ref bSynchronousCallback);
                if (!bWSApi2)
                {
                    this.HandleBaseInterface(worksiteBaseInterface, ref bSynchronousCallback, ref CancelDefault);
                }

                if (bSynchronousCallback == false)
                {
                    UpdateGlobalCache(worksiteBaseInterface.WSCache);
                    OnStartUpdateUI();
                    worksiteBaseInterface.StatusChanged = false;
                }

                worksiteBaseInterface = null;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.FATAL, e, String.Empty);
                string msg = LocalizableResources.ERROR_WSBUTTONACTION;

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msg + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
        }

        /// <summary>
        /// Only the file-convert group has helper text; every other control gets an empty string.
        /// </summary>
        internal virtual string GetWSHelperText(IRibbonControl ribbonControl)
        {
            if (String.Compare(ribbonControl.Id, "WorkSiteFileConvertGroup", true) == 0)
            {
                return LocalizableResources.IDS_CONVERT_TEXT;
            }

            return "";
        }

        /// <summary>
        /// Returns a ribbon control's label. Fixed ids map straight to localized resources and are
        /// compared without regard to case. The fixed-format save ids get their label only when
        /// Word, Excel or PowerPoint is 2010 or later. Any other id takes its label from the
        /// command instance registered for it, or gets an empty string when none is found or
        /// anything fails.
        /// </summary>
        internal virtual string GetWSControlLabel(IRibbonControl ribbonControl)
        {
            if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveSync", true) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveSync;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveSync2", true) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveSync;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveSync3", true) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveSync;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteFile", true) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteFile2", true) == 0)
            {
                return LocalizableResources.CTL_INSERTWORKSITE_FILE;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.SendWorkSiteLink3", true) == 0)
            {
                return LocalizableResources.CTL_INSERTWORKSITELINK_CAPTION;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.EditWSProfile3", true) == 0)
            {
                return LocalizableResources.LABEL_EDITPROFILE;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.SendWorkSiteLink2", true) == 0)
            {
                return LocalizableResources.CTL_INSERTWORKSITELINK_CAPTION;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.SendWorkSiteCopy2", true) == 0)
            {
                return LocalizableResources.LABEL_COPY2;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteHelp", true) == 0)
            {
                return LocalizableResources.LABEL_HELP;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteOptions", true) == 0)
            {
                return LocalizableResources.LABEL_GROUPOPTIONS;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.MenuWorkSiteOptions", true) == 0)
            {
                return LocalizableResources.LABEL_MENUOPTIONS;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteReview2", true) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteCompare", true) == 0)
            {
                return LocalizableResources.LABEL_COMPARE;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteMailMerge2", true) == 0)
            {
                return LocalizableResources.LABEL_MAILINGS;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteInsert2", true) == 0)
            {
                return LocalizableResources.LABEL_INSERT;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupWorkSiteProperties", true) == 0)
            {
                return LocalizableResources.LABEL_PROPERTIES;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupSendMenu", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_EMAIL;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.GroupConnectionMenu", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_CONNECT;
            }
            else if (string.Compare(ribbonControl.Id, "InsertWorkSiteLink", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "InsertWorkSiteLink2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_LINK2;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLink", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLink2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_INSERT_LINK2;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLinkAsIcon", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteLinkAsIcon2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_LINK_ASICON;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteHyperLink", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.InsertWorkSiteHyperLink2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_HYPERLINK;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.ReplaceWorkSiteLinks", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.ReplaceWorkSiteLinks2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_REPLACELINKS;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.EditWorkSiteLinks", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.EditWorkSiteLinks2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_EDITLINKS;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.ImportWorkSiteLinks", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.ImportWorkSiteLinks2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_IMPORTLINKS;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteUpgradeDocument", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.IDS_CONVERT_LABEL;
            }
            else if (string.Compare(ribbonControl.Id, "WorkSiteFileConvertGroup", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.IDS_CONVERT_GROUP_LABEL;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteOpen2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITEOPEN2;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSave2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITESAVE2;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteOpen3", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITEOPEN;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSave3", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_WORKSITESAVE;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.LocalSaveAs2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_LOCALSAVEAS;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsDlg", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveAsDlg;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsDlg2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.Jaldenex_WorkSiteSaveAsDlg;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.SaveAsNewVersion", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.SaveAsNewVersion2", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.SaveAsNewVersion3", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_SAVEASNEWVERSION;
            }
            else if (string.Compare(ribbonControl.Id, "Jaldenex.OpenSave", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_OPENSAVE;
            }
            else if (string.Compare(ribbonControl.Id, "WorkSite.CoauthorGroup", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocalizableResources.LABEL_COAUTHORING;
            }
            else if (MiscUtils.IsOffice2010OrLater(wordApplication) || MiscUtils.IsOffice2010OrLater(excelApplication) || MiscUtils.IsOffice2010OrLater(powerpointApplication))
            {
                if (string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsFixedFormatDoc", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(ribbonControl.Id, "Jaldenex.WorkSiteSaveAsFixedFormatDoc2", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return LocalizableResources.IDS_SAVEAS_PDF_2010;
                }
            }

            string strRetVal = "";
            try
            {
                IWSEvent command = _wsEvents.ItemByWorkSiteId(ribbonControl.Id);

                if (command == null)
                    return strRetVal;

                // The instance cache is a Hashtable keyed by action name. A missing entry is
                // created with CreateInstance, and the cache is read again so the new instance can
                // be found.
                Hashtable instanceList = _miscUtils.GetCachedInstance();
                if (instanceList == null)
                {
                    return strRetVal;
                }

                // A null or empty action yields an empty label.
                if (command.OnAction != null && command.OnAction.Length > 0)
                {
                    if (instanceList != null && !instanceList.Contains(command.OnAction))
                    {
                        _miscUtils.CreateInstance(command.AssemblyName, command.OnAction, true);
                        instanceList = _miscUtils.GetCachedInstance();
                    }

                    object instance = instanceList[command.OnAction];

                    if (instance != null)
                    {
                        if (instance is IWSBaseInterface == false)
                        {
                            return strRetVal;
                        }

                        var worksiteBaseInterface = instance as IWSBaseInterface;

                        if (worksiteBaseInterface == null)
                        {
                            return strRetVal;
                        }

                        // The instance gets the current mode, application, name, cache, window
                        // handle and options, and its status flag is cleared, before Label is
                        // read.
                        worksiteBaseInterface.ApplicationMode = this._enumApplicationMode;
                        worksiteBaseInterface.ApplicationObject = applicationObject;
                        worksiteBaseInterface.ApplicationName = _applicationHelper.GetApplicationName();
                        worksiteBaseInterface.WSCache = g_GlobalCache;
                        worksiteBaseInterface.ParentWindowHandle = _miscUtils.GetHWnd();
                        worksiteBaseInterface.StatusChanged = false;
                        worksiteBaseInterface.WSOptions = this._wsOptions;
                        worksiteBaseInterface.ApplicationMode = _enumApplicationMode;

                        strRetVal = worksiteBaseInterface.Label;
                    }
                }
            }
            catch
            {
                //ignore any exception to prevent VSTA from heavy corrupted 
            }

            return strRetVal;
        }
    }
}
