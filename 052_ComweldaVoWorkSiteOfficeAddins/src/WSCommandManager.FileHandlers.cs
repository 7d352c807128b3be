/*
 * Dispatches the add-in's document-management commands and the connect and disconnect of the DMS
 * session. Each handler method takes a command object, returns false if it is not of the kind it
 * serves, and otherwise gates the command on host checks. It then copies shared context into the
 * object: application object, global cache, window handle, application mode, options and active
 * file. Most methods run the command between FirePreCommandExecute and FirePostCommandExecute
 * while the switch manager is suspended, then apply its result to the host or refresh the UI. The
 * session methods keep _enumApplicationMode, the extensibility object's DMS and mode, and
 * _bNoZeroByteCreation in step with the session. Exceptions are mostly logged and shown in a
 * message box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Microsoft.Office.Core;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Generic entry point for the filehandlers.
        /// Any concrete instance of IWSFilesHandler can use this method to handle the standard WS operations.
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="Cancel"></param>
        /// <param name="CancelDefault"></param>
        /// <returns></returns>
        protected virtual bool IsWSFilesHandler(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            // Stays false only when baseObject is not an IWSFilesHandler, so the caller can try
            // another handler kind; once the type matches, the method returns true even if nothing
            // runs.
            bool bRet = false;
            if (!(baseObject is IWSFilesHandler))
                return bRet;

            // The type test above guarantees this cast succeeds, so the null check that follows is
            // always passed.
            IWSFilesHandler _IWSFilesHandler = (IWSFilesHandler)baseObject as IWSFilesHandler;
            // Null when the handler does not implement ICompareWSOptions; it is only read by the
            // compare and combine branches below.
            ICompareWSOptions _ICompareWSOptions = baseObject as ICompareWSOptions;

            if (_IWSFilesHandler != null)
            {
                bRet = true;
                try
                {
                    //M-Files does not support save feature, no point in going any further down.
                    if (!ShouldAllowFileSaveOperation())
                    {
                        // The command counts as handled but nothing runs, and Cancel and
                        // CancelDefault are left as the caller passed them; the finally block
                        // still runs on this path.
                        return bRet;
                    }

                    // Suspended for the rest of the command; the finally block resumes it on
                    // normal exit and after a caught exception.
                    WSApplication.GetWSApplication().SuspendSwitchManager();
                    bool bContinueCommand = false;
                    // Compare and combine go ahead whatever the number of open documents; every
                    // other operation needs the document count checked below.
                    if (_IWSFilesHandler.AttemptFileOperation ==
                        EnumAttemptFileOperation.EnumAttemptFileOperationCompare ||
                        _IWSFilesHandler.AttemptFileOperation ==
                        EnumAttemptFileOperation.EnumAttemptFileOperationCombine)
                    {
                        bContinueCommand = true;
                    }
                    else
                    {
                        // With a count of zero, bContinueCommand stays false, no handler code runs
                        // and the method still returns true.
                        if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) > 0)
                            bContinueCommand = true;
                    }
                    if (bContinueCommand)
                    {
                        // Tries a silent connection first if the session is offline or has
                        // dropped; its return value is not used here.
                        SnapConnect();

                        // The handler reads this context during Execute, so all of it must be set
                        // before the call.
                        _IWSFilesHandler.ApplicationObject = applicationObject;
                        _IWSFilesHandler.ApplicationName = _applicationHelper.GetApplicationName();
                        _IWSFilesHandler.WSCache = g_GlobalCache;
                        _IWSFilesHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                        _IWSFilesHandler.ApplicationMode = _enumApplicationMode;
                        _IWSFilesHandler.WSOptions = _wsOptions;
                        // Cleared so that only a status change made during this run triggers the
                        // UI refresh further down.
                        _IWSFilesHandler.StatusChanged = false;
                        WSFile _ActiveFile = null;
                        // The helper fills _ActiveFile through the ref parameter; it stays null if
                        // the helper sets nothing.
                        _applicationHelper.GetActiveDocumentFullName(ref _ActiveFile);
                        _IWSFilesHandler.ActiveFile = _ActiveFile;
                        // A disabled handler leaves CancelDefault false so the host's own command
                        // runs; Cancel is not touched.
                        if (!_IWSFilesHandler.Enabled)
                        {
                            CancelDefault = false;
                        }
                        else
                        {
                            // An enabled handler suppresses the host's own command and resets
                            // Cancel so that only the handler's Execute can set it.
                            CancelDefault = true;
                            Cancel = false;
                            FirePreCommandExecute(_IWSFilesHandler);
                            bool bRetValue = _IWSFilesHandler.Execute(ref Cancel);
                            // Results are applied to the host only when Execute reports success
                            // and did not set Cancel; otherwise control goes straight to the
                            // post-command event.
                            if (bRetValue && !Cancel)
                            {
                                // A null selection skips every branch, but the post-command event
                                // and UI refresh below still run.
                                if (_IWSFilesHandler.SelectedFiles != null)
                                {
                                    // Operations are matched one at a time; a value not listed
                                    // below applies nothing to the host.
                                    if (_IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationCompare)
                                    {
                                        // Compare runs once for the whole selection, driven by the
                                        // handler's compare options, and only then are the
                                        // selected files closed.
                                        _applicationHelper.CompareDocument(_ICompareWSOptions);
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            // Each selected file is closed after use, passing its
                                            // read-only state as reported by _fileUtil; all three
                                            // remaining flags are false.
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (_IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationCombine)
                                    {
                                        // Combine follows the same pattern as compare: one helper
                                        // call for the selection, then a close for each file.
                                        _applicationHelper.CombineDocument(_ICompareWSOptions);
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }

                                    else if (_IWSFilesHandler.AttemptFileOperation ==
                                     EnumAttemptFileOperation.EnumAttemptFileOperationMerge)
                                    {
                                        // Merge works per file: for files A and B the order is
                                        // merge A, close A, merge B, close B.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;
                                        
                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            // The operation value is passed through so the helper
                                            // knows which action is requested.
                                            _applicationHelper.CompareMergeDocument(file, _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false, false, false);
                                        }
                                       
                                    }
                                    else if (_IWSFilesHandler.AttemptFileOperation ==
                                             EnumAttemptFileOperation.EnumAttemptFileOperationInsert)
                                    {
                                        // Insert works per file, inserting each into the active
                                        // document before closing it.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.InsertFile(file, _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (_IWSFilesHandler.AttemptFileOperation ==
                                             EnumAttemptFileOperation.EnumAttemptFileOperationInsertLink)
                                    {
                                        // Each file is inserted as a link, then closed.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.InsertLink(file, _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (_IWSFilesHandler.AttemptFileOperation ==
                                             EnumAttemptFileOperation.EnumAttemptFileOperationInsertLinkAsIcon)
                                    {
                                        // Each file is inserted as a link shown as an icon, then
                                        // closed.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.InsertLinkAsIcon(file,
                                                                                _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (_IWSFilesHandler.AttemptFileOperation ==
                                             EnumAttemptFileOperation.EnumAttemptFileOperationInsertHyperLink)
                                    {
                                        // Each file is inserted as a hyperlink, then closed.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.InsertHyperLink(file,
                                                                               _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (
                                        _IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationExportToWord ||
                                        _IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationInsertWordDocument ||
                                        _IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationInsertPicture
                                        )
                                    {
                                        // Export to Word, insert Word document and insert picture
                                        // share one helper; the operation value passed to
                                        // InsertPicture is what tells them apart.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.InsertPicture(file, _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (
                                        _IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationEditLinks)
                                    {
                                        // Links in the host are edited against each selected file,
                                        // which is then closed.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.EditLinks(file, _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (
                                        _IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationImportLinks)
                                    {
                                        // Links are imported from each selected file, which is
                                        // then closed.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.ImportLinks(file, _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                    else if (
                                        _IWSFilesHandler.AttemptFileOperation ==
                                        EnumAttemptFileOperation.EnumAttemptFileOperationReplaceLinks
                                        )
                                    {
                                        // Links are replaced using each selected file, which is
                                        // then closed.
                                        IWSFiles files = _IWSFilesHandler.SelectedFiles;

                                        for (int i = 0; i < files.Count; i++)
                                        {
                                            IWSFile file = files.ItemByIndex(i);
                                            _applicationHelper.ReplaceLinks(file, _IWSFilesHandler.AttemptFileOperation);
                                            RequestClose(file.FullName, _fileUtil.IsReadOnly(file.FullName), false,
                                                         false, false
                                                        );
                                        }
                                    }
                                }
                            }
                            // Fires after any applied results whether Execute succeeded or was
                            // cancelled, carrying the final Cancel value to listeners.
                            FirePostCommandExecute(Cancel, _IWSFilesHandler);
                            // The UI is refreshed once, and the flag is cleared so a later command
                            // does not repeat the refresh.
                            if (_IWSFilesHandler.StatusChanged)
                            {
                                OnStartUpdateUI();
                                _IWSFilesHandler.StatusChanged = false;
                            }
                        }
                    }
                }
                catch (Exception except)
                {
                    // The exception is not rethrown, so the caller still gets true; the handler's
                    // Name replaces %1 in the localized error text.
                    LogHelper.PublishException(ExceptionType.WSUnspecified, except, (object)string.Empty);
                    string strErrorMsg = LocalizableResources.ERROR_FILEHANDLER.Replace("%1", _IWSFilesHandler.Name);
                    // Theming is enabled only for the lifetime of the error dialog.
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strErrorMsg + Environment.NewLine, except.GetType().ToString() + Environment.NewLine + except.Message, ExceptionHelper.GetCompleteStackTrace(except));
                    }
                }
                finally
                {
                    // Runs even after the early return for a blocked save, as well as after
                    // success or a caught exception.
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }
            // True whenever baseObject was an IWSFilesHandler, regardless of whether the operation
            // ran or failed.
            return bRet;
        }

        /// <summary>
        /// Handles a command on the single active document; ID is optional and only checked for the
        /// send-as-attachment case.
        /// </summary>
        protected virtual bool IsWSFileHandler(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault, string ID = null)
        {
            bool bRet = false;
            bool IsSendAsAttachment=false;
            // The match is a case-sensitive substring test, so any ID containing that exact text
            // selects the attachment path.
            if (!string.IsNullOrEmpty(ID) && ID.Contains("FileSendAsAttachment"))
                IsSendAsAttachment = true;

            // Declared outside the try block so the finally block can delete the temporary copy
            // made for an attachment.
            WSFile _ActiveFile = null;

            if (!(baseObject is IWSFileHandler))
                return bRet;

            IWSFileHandler _IWSFileHandler = (IWSFileHandler)baseObject as IWSFileHandler;
            if (_IWSFileHandler != null)
            {
                // From here on the object is recognized, so every exit reports true to the caller.
                bRet = true;

                //M-Files does not support save feature, no point in going any further down.
                if(!ShouldAllowFileSaveOperation())
                {
                    // This return happens before the try block, so the switch manager is never
                    // touched and no temporary file exists.
                    return bRet;
                }

                try
                {
                    // With no open document the command is treated as handled and the cancel flags
                    // are left unchanged.
                    if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) == 0)
                        return bRet;

                    // If the host blocks file operations, a beep is the only feedback and the
                    // command counts as handled.
                    if (!ShouldAllowFileOperation())
                    {
                        Console.Beep();
                        return bRet;
                    }
                    // Suspended from here until the finally block resumes it.
                    WSApplication.GetWSApplication().SuspendSwitchManager();
                    _IWSFileHandler.ApplicationObject = applicationObject;
                    _IWSFileHandler.ApplicationName = _applicationHelper.GetApplicationName();
                    _IWSFileHandler.WSCache = g_GlobalCache;
                    _IWSFileHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    _IWSFileHandler.ApplicationMode = _enumApplicationMode;
                    _IWSFileHandler.WSOptions = _wsOptions;

                    // Only consulted together with IsSendAsAttachment, so its false default does
                    // not matter on the normal path.
                    bool bSuccessfullyCopyFile = false;
                    if (IsSendAsAttachment)
                    {
                        // For attachments, a copy of the active document is taken and its path
                        // recorded; the return value reports whether the copy succeeded.
                        bSuccessfullyCopyFile=_applicationHelper.GetActiveDocumentCopyAndFullName(ref _ActiveFile);
                    }
                    else
                    {
                        _applicationHelper.GetActiveDocumentFullName(ref _ActiveFile);
                    }
                    // The handler sees the copy's details on the attachment path and the document
                    // itself otherwise.
                    _IWSFileHandler.ActiveFile = _ActiveFile;
                    _IWSFileHandler.StatusChanged = false;
                    // A disabled handler lets the host's own command run.
                    if (!_IWSFileHandler.Enabled)
                    {
                        CancelDefault = false;
                    }
                    else if (!bSuccessfullyCopyFile&&IsSendAsAttachment)
                    {
                        // A failed copy blocks both the handler and the host's own command, and no
                        // pre or post event fires.
                        CancelDefault = true;
                        Cancel = true;
                    }
                    else
                    {
                        // The host's own command is suppressed and Cancel is reset before the
                        // handler decides.
                        CancelDefault = true;
                        Cancel = false;
                        FirePreCommandExecute(_IWSFileHandler);
                        bool bRetValue = _IWSFileHandler.Execute(ref Cancel);
                        // The post-command event fires right after Execute, before the UI refresh
                        // and window caption update below.
                        FirePostCommandExecute(Cancel, _IWSFileHandler);
                        if (_IWSFileHandler.StatusChanged)
                        {
                            OnStartUpdateUI();
                            _IWSFileHandler.StatusChanged = false;
                        }
                        // After a successful open the window caption is updated; a failed Execute
                        // clears CancelDefault so the host's own command still runs.
                        if (bRetValue)
                        {
                            if (_IWSFileHandler.AttemptFileOperation ==
                                EnumAttemptFileOperation.EnumAttemptFileOperationOpen)
                            {
                                _applicationHelper.UpdateWindowCaption();
                            }
                        }
                        else
                        {
                            CancelDefault = false;
                        }
                    }
                }
                catch (Exception except)
                {
                    LogHelper.PublishException(ExceptionType.WSUnspecified, except, (object)string.Empty);
                    string strErrorMsg = LocalizableResources.ERROR_FILEHANDLER.Replace("%1", _IWSFileHandler.Name);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strErrorMsg + Environment.NewLine, except.GetType().ToString() + Environment.NewLine + except.Message, ExceptionHelper.GetCompleteStackTrace(except));
                    }
                }
                finally
                {
                    // The temporary copy is deleted whether the handler succeeded or threw; the
                    // guard skips it for ordinary commands.
                    if (IsSendAsAttachment && _ActiveFile != null)
                    {
                        File.Delete(_ActiveFile.TempFileFullName);
                    }
                    // Resumed after the temporary file cleanup, on every path that entered the try
                    // block.
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Runs a footer command and writes the footer text it produces into the active document;
        /// returns false only for objects that are not IWSFooter.
        /// </summary>
        protected virtual bool IsWSInsertFooter(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            bool bRet = false;
            if (!(baseObject is IWSFooter))
                return bRet;

            IWSFooter _IWSFooter = (IWSFooter)baseObject as IWSFooter;
            if (_IWSFooter != null)
            {
                bRet = true;
                try
                {
                    //M-Files does not support save feature, no point in going any further down.
                    if (!ShouldAllowFileSaveOperation())
                    {
                        // A blocked save leaves the command handled but unexecuted, with the
                        // cancel flags unchanged.
                        return bRet;
                    }

                    // No open document means nothing to add a footer to, so the method returns
                    // true and does nothing.
                    if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) == 0)
                        return bRet;

                    // Same host gate as the other handlers: beep and report handled.
                    if (!ShouldAllowFileOperation())
                    {
                        Console.Beep();
                        return bRet;
                    }
                    // Suspended until the finally block resumes it.
                    WSApplication.GetWSApplication().SuspendSwitchManager();
                    _IWSFooter.ApplicationObject = applicationObject;
                    _IWSFooter.ApplicationName = _applicationHelper.GetApplicationName();
                    _IWSFooter.WSCache = g_GlobalCache;
                    _IWSFooter.ParentWindowHandle = _miscUtils.GetHWnd();
                    _IWSFooter.ApplicationMode = _enumApplicationMode;
                    _IWSFooter.WSOptions = _wsOptions;

                    WSFile _ActiveFile = null;
                    
                    // The active document's details fill _ActiveFile through the ref parameter.
                    _applicationHelper.GetActiveDocumentFullName(ref _ActiveFile);
                        
                        // The footer command receives the active document's details before
                        // running.
                        _IWSFooter.ActiveFile = _ActiveFile;
                    _IWSFooter.StatusChanged = false;

                    // A disabled footer command lets the host's own command run.
                    if (!_IWSFooter.Enabled)
                    {
                        CancelDefault = false;
                    }
                    else
                    {
                        // The host's own command is suppressed and Cancel reset so that only
                        // Execute can cancel.
                        CancelDefault = true;
                        Cancel = false;
                        FirePreCommandExecute(_IWSFooter);
                        bool bRetValue = _IWSFooter.Execute(ref Cancel);
                        // Listeners are notified before the footer is written, so they see the
                        // command's outcome but not the inserted text.
                        FirePostCommandExecute(Cancel, _IWSFooter);
                        // The footer is written only when Execute succeeds and is not cancelled,
                        // using the FooterString that Execute produced.
                        if (bRetValue)
                        {
                            if (!Cancel)
                            {
                                _applicationHelper.InsertFooter(_IWSFooter.FooterString);
                            }
                        }
                        // Refresh the UI once if the command changed status, then clear the flag.
                        if (_IWSFooter.StatusChanged)
                        {
                            OnStartUpdateUI();
                            _IWSFooter.StatusChanged = false;
                        }
                    }
                }
                catch (Exception except)
                {
                    LogHelper.PublishException(ExceptionType.WSUnspecified, except, (object)string.Empty);
                    // The footer command's Name replaces %1 in the localized error text.
                    string strErrorMsg = LocalizableResources.ERROR_FILEHANDLER.Replace("%1", _IWSFooter.Name);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strErrorMsg + Environment.NewLine, except.GetType().ToString() + Environment.NewLine + except.Message, ExceptionHelper.GetCompleteStackTrace(except));
                    }
                }
                finally
                {
                    // Resumed on normal exit and after a caught exception.
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }
            return bRet;
        }

        /// <summary>
        /// General path for command objects not served by the typed handlers; returns Execute's
        /// result, or false when the command is blocked or disabled.
        /// </summary>
        protected virtual bool HandleBaseInterface(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            // Assigned only inside the try block below, which is the only path that returns it.
            bool bRetValue;

            // Unlike the typed handlers, there is no save check and no open-document check here,
            // only the host's file-operation gate.
            if (!ShouldAllowFileOperation())
            {
                Console.Beep();
                return false;
            }
            // Shared context the command reads during Execute; it must be set before the enabled
            // check and the call below.
            baseObject.ApplicationObject = applicationObject;
            baseObject.ApplicationName = _applicationHelper.GetApplicationName();
            baseObject.WSCache = g_GlobalCache;
            baseObject.ParentWindowHandle = _miscUtils.GetHWnd();
            baseObject.ApplicationMode = _enumApplicationMode;
            baseObject.WSOptions = _wsOptions;
            // A disabled command lets the host's own command run.
            if (!baseObject.Enabled)
            {
                CancelDefault = false;
            }
            else
            {
                // The host's own command is suppressed and Cancel reset before the command
                // decides.
                CancelDefault = true;
                Cancel = false;
                // Commands whose ToString text contains "wslocalsave" in any case go to
                // HandleLocalFileSaveAs, skipping the pre-command event and the switch manager
                // suspension done on this path.
                if (baseObject.ToString().ToLower().Contains("wslocalsave"))
                    return HandleLocalFileSaveAs(baseObject, ref Cancel);
                else
                {
                    // Suspended before the try block so the finally block pairs each resume with
                    // this suspend.
                    WSApplication.GetWSApplication().SuspendSwitchManager();
                    try
                    {
                        // Fired before the local-open flag is set and before Execute.
                        FirePreCommandExecute(baseObject);

                        //BUG-9928 - Open in Embedded dialogon excel worksheet on selecting active document during open
                        if (baseObject.ToString().ToLower().Contains("wslocalopen"))
                            bEnableInvokeBuildInOp = true;

                        // bEnableInvokeBuildInOp is true only while a local-open command executes.
                        // It is cleared after the post-command event, or when the command throws.
                        bRetValue = baseObject.Execute(ref Cancel);
                        // Skipped when Execute throws, since no catch block follows.
                        FirePostCommandExecute(Cancel, baseObject);
                    }
                    finally
                    {
                        // Cleared before resuming the switch manager; an exception from Execute
                        // still reaches the caller, because there is no catch block.
                        bEnableInvokeBuildInOp = false;

                        WSApplication.GetWSApplication().ResumeSwitchManager();
                    }

                    // Execute's own result, passed through unchanged.
                    return bRetValue;
                }
            }
            // Reached only for a disabled command, which returns false with CancelDefault cleared.
            return false;
        }

        /// <summary>
        /// Connects/Disconnects to DMS.
        /// </summary>
        /// <param name="noUI">If false shows the UI, else not.</param>
        /// <param name="Cancel">Whether to cancel or not.</param>
        protected virtual void ConnectDisconnectServer(IWSSession wsSession, bool noUI, ref bool Cancel)
        {
            // Inside another host container, the command is refused with a message and Cancel set,
            // and the session is left untouched.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                MessageBox.Show(LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Cancel = true;
                return;
            }
            try
            {
                // The session needs the shared cache, window and options before either connecting
                // or disconnecting.
                wsSession.WSCache = g_GlobalCache;
                wsSession.ParentWindowHandle = _miscUtils.GetHWnd();
                wsSession.ApplicationObject = applicationObject;
                wsSession.WSOptions = _wsOptions;
                // Acts as a toggle: a session that is not connected is connected, and a connected
                // one is disconnected.
                if (!wsSession.IsConnected)
                {
                    // If the offline document check fails, the method returns without connecting,
                    // without firing events and without changing the mode.
                    if (!_miscUtils.CheckForActiveOfflineDocs())
                    {
                        return;
                    }
                    FirePreCommandExecute(wsSession);
                    // noUI is passed through, so the connect can run without dialogs; the session
                    // may set Cancel.
                    bool bRetValue = wsSession.ConnectServer(noUI, ref Cancel);
                    FirePostCommandExecute(Cancel, wsSession);
                    // The new mode is read back from the session, and the DMS context and mode are
                    // pushed to the extensibility object in that order.
                    _enumApplicationMode = wsSession.ApplicationMode;
                    g_objWSExtensibility.DMS = WSApplication.GetWSApplication().DMS;
                    ExtensibilitySetDMSContext();
                    g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                }
                else
                {
                    FirePreCommandExecute(wsSession);
                    // Disconnect may set Cancel; the mode is re-read afterwards the same way as
                    // after a connect.
                    bool bRetValue = wsSession.DisconnectServer(ref Cancel);
                    FirePostCommandExecute(Cancel, wsSession);
                    // Mirrors the connect path so the extensibility object always matches the
                    // session after a toggle.
                    _enumApplicationMode = wsSession.ApplicationMode;
                    g_objWSExtensibility.DMS = WSApplication.GetWSApplication().DMS;
                    ExtensibilitySetDMSContext();
                    g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                }
                // The zero-byte creation flag is cleared whenever the mode is not online; in
                // online mode it is re-read, for example after a connect that ends online.
                if (((_enumApplicationMode != EnumApplicationMode.EnumOnline)) && _bNoZeroByteCreation)
                {
                    _bNoZeroByteCreation = false;
                }
                else if (_enumApplicationMode == EnumApplicationMode.EnumOnline)
                {
                    //Need to retrieve property if connect/disconnect is pressed
                    _bNoZeroByteCreation = GetNoZeroByteCreation();
                }
            }
            catch (Exception except)
            {
                // Errors are always logged; a dialog appears only when UI is allowed, otherwise
                // the error goes to the event log.
                LogHelper.PublishException(ExceptionType.WSUnspecified, except, (object)string.Empty);
                if (!noUI)
                {
                    string strErrorMsg = LocalizableResources.ERROR_SESSIONCONNECTDISCONNECT;
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strErrorMsg + Environment.NewLine, except.GetType().ToString() + Environment.NewLine + except.Message, ExceptionHelper.GetCompleteStackTrace(except));
                    }
                }
                else
                {
                    _logEvent.LogErrorEvent(except.ToString());
                }
            }
        }


        #region Connection

        /// <summary>
        /// Snap connect. Do not enforce UI.
        /// </summary>
        /// <returns></returns>
        internal virtual bool SnapConnect()
        {
            // Passes isStartUp as false, so the session's AutoDetectWSConnection setting is left
            // as it is.
            return SnapConnect(false);
        }

        /// <summary>
        ///  Snap connect. Do not enforce UI.
        ///  If isStartUp is true Autodetect Worksite connection becomes false
        /// </summary>
        /// <param name="isStartUp"></param>
        /// <returns></returns>
        internal virtual bool SnapConnect(bool isStartUp)
        {
            // With no event configuration, there is nothing to connect through, so the method
            // reports success.
            if (_wsEvents == null)
            {
                return true;
            }
            bool bRetValue = false;
            // Inside another host container, connecting is skipped and success is reported.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                return true;
            }
            // Only an offline mode, or an online mode whose application reports not connected,
            // goes on; online and connected, or any other mode, returns true here.
            if (_enumApplicationMode != EnumApplicationMode.EnumOffline)
            {
                if (!(_enumApplicationMode == EnumApplicationMode.EnumOnline && !WSApplication.GetWSApplication().Connected))
                {
                    return true;
                }
            }
            // The session object comes from the "OnWSConnection" event entry; a missing entry or
            // failed instance creation returns false without a message.
            IWSEvent _IWSEvent = _wsEvents.ItemByWorkSiteId("OnWSConnection");
            bool bAutoDetectWSConnectionDefault = false;
            try
            {
                if (_IWSEvent == null)
                {
                    return bRetValue;
                }
                // The instance is built from the event's assembly name and action.
                object obj = _miscUtils.CreateInstance(_IWSEvent.AssemblyName, _IWSEvent.OnAction, true);
                if (obj == null)
                {
                    return bRetValue;
                }
                IWSSession _IWSSession = null;
                if (obj is IWSSession)
                {
                    _IWSSession = obj as IWSSession;
                }
                if (_IWSSession == null)
                {
                    // An object that does not implement IWSSession raises an error, which the
                    // catch below shows in a dialog before returning false.
                    throw new Exception(LocalizableResources.IDB_UNSUPPORTED_INTERFACE.Replace("%1", _IWSEvent.OnAction));
                }
                // ApplicationName comes from g_configMgr here, unlike the handler paths, which ask
                // the application helper.
                _IWSSession.WSCache = g_GlobalCache;
                _IWSSession.ParentWindowHandle = _miscUtils.GetHWnd();
                _IWSSession.ApplicationObject = applicationObject;
                _IWSSession.WSOptions = _wsOptions;
                _IWSSession.ApplicationName = g_configMgr.ApplicationName;
                //Set autodetect worksite connection to false if it is true
                if (isStartUp && _IWSSession.AutoDetectWSConnection)
                {
                    // Remembered so the setting can be turned back on once the connect attempt
                    // below has finished.
                    bAutoDetectWSConnectionDefault = true;
                    _IWSSession.AutoDetectWSConnection = false;
                }
                // Not connected: the zero-byte flag is cleared first and is set again only if the
                // session reports a status change.
                if (!_IWSSession.IsConnected)
                {
                    _bNoZeroByteCreation = false;
                    bool bIsConverted = false;
                    // The connect runs without UI; bIsConverted is handed over as the cancel
                    // argument and is not read afterwards.
                    if (_IWSSession.ConnectServer(true, ref bIsConverted))
                    {
                        // The mode is updated only when ConnectServer succeeds.
                        _enumApplicationMode = _IWSSession.ApplicationMode;
                        //workshare changes
                        if (g_objWSExtensibility != null)
                        {
                            g_objWSExtensibility.DMS = WSApplication.GetWSApplication().DMS;
                            ExtensibilitySetDMSContext();
                            g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                        }
                    }
                    // The session's cache is merged into the global cache whether or not the
                    // connect succeeded.
                    UpdateGlobalCache(_IWSSession.WSCache);
                    // Success is reported only when the session flags a status change; a connect
                    // that changes no status still returns false.
                    if (_IWSSession.StatusChanged)
                    {
                        _IWSSession.StatusChanged = false;
                        bRetValue = true;
                        _bNoZeroByteCreation = GetNoZeroByteCreation();
                        OnStartUpdateUI();
                    }
                }
                else
                {
                    // An already connected session counts as success, and its mode is copied back.
                    bRetValue = true;
                    _enumApplicationMode = _IWSSession.ApplicationMode;
                    //workshare changes
                    if (g_objWSExtensibility != null)
                    {
                        g_objWSExtensibility.DMS = WSApplication.GetWSApplication().DMS;
                        ExtensibilitySetDMSContext();
                        g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                    }
                }

                // Turns AutoDetectWSConnection back on if it was switched off for start-up.
                if (bAutoDetectWSConnectionDefault)
                {
                    _IWSSession.AutoDetectWSConnection = true;
                }
            }
            catch (Exception except)
            {
                // Unlike ConnectDisconnectServer, errors here always show a dialog.
                LogHelper.PublishException(ExceptionType.WSUnspecified, except, (object)string.Empty);
                string strErrorMsg = LocalizableResources.ERROR_SESSIONCONNECTDISCONNECT;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrorMsg + Environment.NewLine, except.GetType().ToString() + Environment.NewLine + except.Message, ExceptionHelper.GetCompleteStackTrace(except));
                }
            }
            return bRetValue;
        }

        #endregion

        /// <summary>
        /// Checks whether user can create a new document, by simply checking whether New is enabled.
        /// Applies only for Excel as Forms does not support new and blank new...
        /// </summary>
        /// <returns></returns>
        internal virtual bool ShouldAllowFileOperation()
        {
            //NB - Xl is critical...
            if (!_applicationHelper.IsExcelAvailable)
                return true;
            //This for ribbon - execption is thrown
            if (_applicationHelper.IsRibbonControl())
                return true;

            //Get the file new command bar and then see whether it is enabled
            if (_FileNewBtn == null)
                _FileNewBtn = _cmdBarHelper.InternalGetCommandBarButtonByIDMso(FILE_MENU, FILE_NEW_ID);
            // The button is looked up once and cached in _FileNewBtn; while the lookup finds
            // nothing, it is repeated on each call and the operation is blocked.
            if (_FileNewBtn == null)
                return false;
            // The enabled state of the host's new-file button decides; without Excel, or with the
            // ribbon, true was returned earlier.
            return _FileNewBtn.Enabled;
        }

        /// <summary>
        /// Checks whether user can save the active document for M-Files.
        /// </summary>
        /// <returns></returns>
        internal virtual bool ShouldAllowFileSaveOperation()
        {
            //This for ribbon - execption is thrown
            if (_applicationHelper.IsRibbonControl())
                return true;

            //Get the file save command bar and then see whether it is enabled
            CommandBarButton cb = _cmdBarHelper.InternalGetCommandBarButtonByIDMso(FILE_MENU, 3);
            // If the button cannot be found, the operation is blocked without any message; the
            // handlers then report the command as handled without running it.
            if (cb == null)
                return false;
            // The button looked up by id 3 in FILE_MENU is read each call, with no caching, and
            // unlike ShouldAllowFileOperation this check is not limited to Excel.
            bool cbEnabled = cb.Enabled;
            // A disabled button shows an information box before returning false, so the user sees
            // why the command did nothing.
            if (cbEnabled == false)
                MessageBox.Show(LocalizableResources.IDS_OPERATION_DISABLED,
                    LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            // True only when the button exists and is enabled, or earlier when a ribbon control is
            // in use.
            return cbEnabled;
        }
    }
}
