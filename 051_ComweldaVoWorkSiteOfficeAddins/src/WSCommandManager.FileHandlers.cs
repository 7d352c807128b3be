/*
 * Routes WorkSite command objects raised from the Office host's command bars or ribbon to the code
 * that runs them: multi-file operations (merge, combine, compare, inserts and link edits),
 * single-file commands, footer insertion and generic commands. It also connects or disconnects the
 * WorkSite session. Each typed handler first checks the object's interface and whether the host's
 * File menu buttons are enabled. It then gives the object the shared context (application object,
 * global cache, parent window, application mode, options, active file) and wraps Execute between
 * FirePreCommandExecute and FirePostCommandExecute, with SuspendSwitchManager before the work and
 * ResumeSwitchManager in a finally block. The ref flags Cancel and CancelDefault are written back
 * so the caller knows whether the host's own built-in command should still run. Session changes
 * update _enumApplicationMode, the extensibility object's DMS and mode, and _bNoZeroByteCreation.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Extensibility;

using Microsoft.Office.Core;

using Com.weldaVo.WorkSiteLib;
using WSFile = Com.weldaVo.WorkSiteAddinInterfaces.WSFile;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Class responsible for working with commandbars.
    /// </summary>
    public partial class WSCommandManager
    {
        #region WSFiles Handler
        /// <summary>
        /// This function is used to handle the "WSFiles" command with the supplied IWSBaseInterface object.
        /// </summary>
        /// <param name="baseObject">The input IWSBaseInterface object, whose type should be IWSFilesHandler.</param>
        /// <param name="Cancel">True if the operation is cancelled and is passed by reference.</param>
        /// <param name="CancelDefault">True if the default operation is cancelled and is passed by reference.</param>
        /// <returns>True if the input object is of right type and is handled, default is false.</returns>
        protected virtual bool IsWSFilesHandler(Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            // ret stays false only when the object is not an IWSFilesHandler; once the type
            // matches, the method returns true on every later path, early returns included, so the
            // caller treats the command as claimed by this handler.
            bool ret = false;
            if (!(baseObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler))
                return ret;

            // compareWSOptions is the same object seen through ICompareWSOptions; it is null when
            // the handler does not implement that interface, and it is only passed on for
            // MergeFiles and CombineDocuments.
            Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler proxyFilesHandler = baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler;
            Com.weldaVo.WorkSiteAddinInterfaces.ICompareWSOptions compareWSOptions = baseObject as Com.weldaVo.WorkSiteAddinInterfaces.ICompareWSOptions;

            if (proxyFilesHandler != null)
            {
                ret = true;

                try
                {
                    // This check sits inside the try, so returning here still reports the command
                    // as handled and still runs the finally block. ShouldAllowFileSaveOperation
                    // itself shows the "operation disabled" message when the Save button is
                    // disabled.
                    if (!(ShouldAllowFileSaveOperation()))
                        return ret;

                    // Paired with ResumeSwitchManager in the finally block below; any new exit
                    // added after this line must stay inside the try so the two calls remain
                    // balanced.
                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager(); // synch switch manager with me object in WSAPI
                    // Decides whether anything runs at all. MergeFiles and CombineDocuments go
                    // ahead regardless of open documents, and every other operation needs at least
                    // one open document. For example, InsertFile with zero open documents leaves
                    // the flag false, so nothing runs, Cancel and CancelDefault are left as the
                    // caller passed them, and the method still returns true.
                    bool bis_ATT_COMPARE_FILES = false;
                    if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.MergeFiles || proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.CombineDocuments)
                        bis_ATT_COMPARE_FILES = true;
                    else
                    {
                        int iDocumentCount = _applicationHelper.GetDocumentCount(Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);
                        if (iDocumentCount > 0)
                            bis_ATT_COMPARE_FILES = true;
                    }
                    if (bis_ATT_COMPARE_FILES)
                    {
                        // Lets SnapConnect try an automatic session connection first, so the
                        // _enumApplicationMode given to the handler a few lines below reflects any
                        // change it made; its bool result is not used here.
                        SnapConnect();

                        // The context is set before Enabled is read and before Execute, so both
                        // see the current application object, cache, parent window, mode and
                        // options.
                        proxyFilesHandler.ApplicationObject = this.applicationObject;
                        proxyFilesHandler.ApplicationName = _applicationHelper.GetApplicationName();
                        proxyFilesHandler.WSCache = this.g_GlobalCache;
                        proxyFilesHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                        proxyFilesHandler.ApplicationMode = this._enumApplicationMode;
                        proxyFilesHandler.WSOptions = _wsOptions;
                        // Cleared before the run so that a true value after Execute means this run
                        // changed status and the UI needs refreshing.
                        proxyFilesHandler.StatusChanged = false;
                        // wsActiveFile starts as null and is filled through the ref parameter by
                        // the helper before being handed to the handler as its ActiveFile.
                        Com.weldaVo.WorkSiteAddinInterfaces.WSFile wsActiveFile = null;
                        _applicationHelper.GetActiveDocumentFullName(ref wsActiveFile);
                        proxyFilesHandler.ActiveFile = wsActiveFile;

                        // A disabled handler sets CancelDefault to false so the host's built-in
                        // command proceeds; Cancel is left unchanged and Execute is never called.
                        if (!proxyFilesHandler.Enabled)
                        {
                            CancelDefault = false;
                        }
                        else
                        {
                            // An enabled handler suppresses the host's default command and resets
                            // Cancel to false, so that only Execute can set it to abort the
                            // follow-up work.
                            CancelDefault = true;
                            Cancel = false;
                            FirePreCommandExecute(proxyFilesHandler);

                            bool retValue = proxyFilesHandler.Execute(ref Cancel);

                            // Per-file work runs only when Execute returned true, did not cancel
                            // and produced a selection. The post-execute event and UI refresh
                            // below run on every enabled path, including a cancelled or failed
                            // Execute.
                            if (retValue && !Cancel && proxyFilesHandler.SelectedFiles != null)
                            {
                                // MergeFiles and CombineDocuments make one document-level helper
                                // call for the whole selection using compareWSOptions, then close
                                // every selected file. All the later branches instead call the
                                // helper once per file.
                                if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.MergeFiles)
                                {
                                    _applicationHelper.CompareDocument(compareWSOptions);
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        // Each selected file is closed after use; RequestClose
                                        // receives its full path together with whether _fileUtil
                                        // reports it as read-only.
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.CombineDocuments)
                                {
                                    _applicationHelper.CombineDocument(compareWSOptions);
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.CompareMergeFiles)
                                {
                                    // CompareMergeFiles compares one selected file at a time,
                                    // passing the operation value through, and closes each file
                                    // right after its own compare.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.CompareMergeDocument(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.InsertFile)
                                {
                                    // InsertFile follows the per-file pattern: insert the file
                                    // into the active document, then close it, in selection order
                                    // from index 0 to Count - 1.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.InsertFile(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }

                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.InsertLink)
                                {
                                    // InsertLink uses the same per-file loop, calling InsertLink
                                    // and then closing each file.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.InsertLink(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.InsertLinkIcon)
                                {
                                    // InsertLinkIcon maps to the helper's InsertLinkAsIcon, again
                                    // with one call and one close per selected file.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.InsertLinkAsIcon(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.InsertHyperlink)
                                {
                                    // InsertHyperlink maps to InsertHyperLink, once per selected
                                    // file, each followed by its close request.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.InsertHyperLink(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if ((proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.InsertPicture) ||
                                    (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.InsertLinkPreview) ||
                                    (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.InsertLinkPreviewTop))
                                {
                                    // InsertPicture, InsertLinkPreview and InsertLinkPreviewTop
                                    // all go through the single InsertPicture helper call; the
                                    // operation value passed along is the only thing that differs
                                    // between the three.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.InsertPicture(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.EditLink)
                                {
                                    // EditLink calls EditLinks per selected file. Any operation
                                    // value not matched by this chain of branches does no per-file
                                    // work, but the post-execute event still fires.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.EditLinks(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }
                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.ImportLinks)
                                {
                                    // ImportLinks runs per selected file and closes each one
                                    // afterwards.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.ImportLinks(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }

                                }
                                else if (proxyFilesHandler.AttemptFileOperation == Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.ReplaceLinks)
                                {
                                    // ReplaceLinks is the last branch; it also handles one file at
                                    // a time and closes each.
                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles iowsFiles = proxyFilesHandler.SelectedFiles;
                                    for (int idx = 0; idx < iowsFiles.Count; idx++)
                                    {
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSFile oFile = iowsFiles.ItemByIndex(idx);
                                        _applicationHelper.ReplaceLinks(oFile, proxyFilesHandler.AttemptFileOperation);
                                        RequestClose(oFile.FullName, _fileUtil.IsReadOnly(oFile.FullName));
                                    }

                                }

                            }

                            // The post-execute event fires after the per-file work and carries the
                            // final Cancel value written by Execute.
                            FirePostCommandExecute(Cancel, proxyFilesHandler);
                            // A status change reported by the handler triggers one UI refresh, and
                            // the flag is cleared so the same change is not handled again.
                            if (proxyFilesHandler.StatusChanged)
                            {
                                OnStartUpdateUI();
                                proxyFilesHandler.StatusChanged = false;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any exception is logged and then shown in a dialog whose message has %1
                    // replaced by the handler's Name. ret is not changed, so the command is still
                    // reported as handled, and Cancel and CancelDefault keep whatever values they
                    // had when the exception was thrown.
                    LogHelper.PublishException(ExceptionType.General, exception); //Log Expception In File
                    string errorMessage = Properties.LocalizableResources.ERROR_FILEHANDLER.Replace("%1",
                        proxyFilesHandler.Name);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(errorMessage + Environment.NewLine,
                        exception.GetType() + Environment.NewLine
                        + exception.Message,
                        ExceptionHelper.GetCompleteStackTrace(exception));
                    }
                }
                finally
                {
                    // ...ensure that ResumeSwitchManager() always gets called.
                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                }
                proxyFilesHandler = null;
            }

            // Returns true for any IWSFilesHandler, whether it ran, was skipped or failed.
            return ret;
        }

        #endregion

        #region WSFile Handler
        /// <summary>
        /// This function is used to handle the "WSFile" command with the supplied IWSBaseInterface object.
        /// </summary>
        /// <param name="baseObject">The input IWSBaseInterface object, whose type should be IWSFileHandler.</param>
        /// <param name="Cancel">True if the operation is cancelled and is passed by reference.</param>
        /// <param name="CancelDefault">True if the default operation is cancelled and is passed by reference.</param>
        /// <returns>True if the input object is of right type and is handled, default is false.</returns>
        protected virtual bool IsWSFileHandler(
            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault, string ID = null)
        {
            // As in the multi-file handler, false is returned only when the object is not an
            // IWSFileHandler.
            bool ret = false;
            // bissendAs is true only when ID contains "FileSendAsAttachment" with the same letter
            // case; a null or empty ID leaves it false. In that mode the handler works on a copy
            // of the active document, and the finally block deletes that copy.
            bool bissendAs = false;
            if (!string.IsNullOrEmpty(ID) && ID.Contains("FileSendAsAttachment"))
            {
                bissendAs = true;
            }

            // Declared outside the try so the finally block can reach the copy's TempFileFullName
            // and delete it.
            WSFile wsActiveFile = null;
            if (!(baseObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler))
                return ret;
            Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler proxyFileHandler = baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler;

            if (proxyFileHandler != null)
            {
                ret = true;
                // Unlike the multi-file and footer handlers, this check runs before the try, so
                // returning here skips the finally block entirely.
                if (!(ShouldAllowFileSaveOperation()))
                    return ret;
                try
                {
                    // With no open documents the method returns true without touching the handler
                    // or the Cancel flags.
                    int iDocumentCount = _applicationHelper.GetDocumentCount(Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);

                    if (iDocumentCount == 0)
                        return ret;

                    // A disabled File New button gives an audible beep and a silent return of
                    // true, so the host's command is not reported as unhandled.
                    if (ShouldAllowFileOperation() == false)
                    {
                        Console.Beep();
                        return ret;
                    }

                    // Paired with ResumeSwitchManager in the finally block.
                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager(); // synch switch manager with me object in WSAPI

                    proxyFileHandler.ApplicationObject = this.applicationObject;
                    proxyFileHandler.ApplicationName = _applicationHelper.GetApplicationName();
                    proxyFileHandler.WSCache = this.g_GlobalCache;
                    proxyFileHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    proxyFileHandler.ApplicationMode = this._enumApplicationMode;
                    proxyFileHandler.WSOptions = _wsOptions;
                    // result is set only on the send-as path. It stays false otherwise, but the
                    // branch that reads it also requires bissendAs, so it never blocks ordinary
                    // commands.
                    bool result = false;
                    if (bissendAs)
                    {
                        // Gets a copy of the active document along with its name; a false return
                        // means the copy could not be made, which stops the command below.
                        result = _applicationHelper.GetActiveDocumentCopyAndFullName(ref wsActiveFile);
                    }
                    else
                    {
                        _applicationHelper.GetActiveDocumentFullName(ref wsActiveFile);
                    }
                    proxyFileHandler.ActiveFile = wsActiveFile;
                    proxyFileHandler.StatusChanged = false;

                   

                    // Three outcomes: a disabled handler lets the host's command run; a failed
                    // send-as copy sets both Cancel and CancelDefault to true, which stops the
                    // host command and skips Execute; otherwise the handler runs. For example, an
                    // enabled handler with ID "FileSendAsAttachment" and a failed copy returns
                    // true without calling Execute.
                    if (!proxyFileHandler.Enabled)
                    {
                        CancelDefault = false;
                    }
                    else if (!result && bissendAs)
                    {
                        CancelDefault = true;
                        Cancel = true;
                    }
                    else
                    {
                        CancelDefault = true;
                        Cancel = false;
                        FirePreCommandExecute(proxyFileHandler);

                        // Execute's bool result decides below whether the host's default command
                        // is restored.
                        bool retValue = proxyFileHandler.Execute(ref Cancel); // Execute the command, if returns success.  

                        

                        // Here the post-execute event and UI refresh run before the result is
                        // checked, so they happen whether Execute succeeded or not.
                        FirePostCommandExecute(Cancel, proxyFileHandler);
                        if (proxyFileHandler.StatusChanged)
                        {
                            OnStartUpdateUI();
                            proxyFileHandler.StatusChanged = false;
                        }

                        // On success only WSNew needs the extra step of refreshing the window
                        // caption. On failure CancelDefault goes back to false, so the host's
                        // built-in command runs after all.
                        if (retValue)
                        {
                            if (proxyFileHandler.AttemptFileOperation ==
                                Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation.WSNew)
                                _applicationHelper.UpdateWindowCaption();
                        }
                        else
                        {
                            CancelDefault = false;
                        }
                    }
                }
                catch (Exception exception)
                {
                    LogHelper.PublishException(ExceptionType.General, exception); //Log Expception In File
                    // Errors are logged and shown with %1 replaced by the handler's Name; the
                    // method still returns true.
                    string errorMessage = Properties.LocalizableResources.ERROR_FILEHANDLER.Replace("%1", proxyFileHandler.Name);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(errorMessage + Environment.NewLine,
                        exception.GetType() + Environment.NewLine
                        + exception.Message,
                        ExceptionHelper.GetCompleteStackTrace(exception));
                    }
                }
                finally
                {
                    // The temporary copy from the send-as path is deleted whenever wsActiveFile
                    // was filled, even after an exception. File.Delete raises no error when the
                    // file is already gone.
                    if(bissendAs && wsActiveFile != null)
                    {
                        File.Delete(wsActiveFile.TempFileFullName);
                    }
                    // ...ensure that ResumeSwitchManager() always gets called.
                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }
            // True for any IWSFileHandler that reached this point.
            return ret;
        }
        #endregion

        #region WSInsertFooter Handler
        /// <summary>
        /// This function is used to handle the "WSInsertFooter" command with the supplied IWSBaseInterface object.
        /// </summary>
        /// <param name="baseObject">The input IWSBaseInterface object, whose type should be IWSFooter.</param>
        /// <param name="Cancel">True if the operation is cancelled and is passed by reference.</param>
        /// <param name="CancelDefault">True if the default operation is cancelled and is passed by reference.</param>
        /// <returns>True if the input object is of right type and is handled, default is false.</returns>
        protected virtual bool IsWSInsertFooter(
            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            // False only when the object is not an IWSFooter.
            bool ret = false;

            if (!(baseObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter))
                return ret;

            Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter proxyFooter = baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter;

            if (proxyFooter != null)
            {
                ret = true;

                try
                {
                    // Inside the try, so an early return here still runs ResumeSwitchManager in
                    // the finally block.
                    if (!(ShouldAllowFileSaveOperation()))
                        return ret;

                    // No open document means there is nothing to add a footer to, so the method
                    // returns true and leaves the Cancel flags unchanged.
                    int iDocumentCount = _applicationHelper.GetDocumentCount(Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);

                    if (iDocumentCount == 0)
                        return ret;

                    // Same File New gate as the single-file handler: beep, then return true.
                    if (ShouldAllowFileOperation() == false)
                    {
                        Console.Beep();
                        return ret;
                    }

                    // Paired with ResumeSwitchManager in the finally block.
                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager(); // synch switch manager with me object in WSAPI

                    // The context is given to the footer object before Enabled and Execute are
                    // read.
                    proxyFooter.ApplicationObject = this.applicationObject;
                    proxyFooter.ApplicationName = _applicationHelper.GetApplicationName();
                    proxyFooter.WSCache = this.g_GlobalCache;
                    proxyFooter.ParentWindowHandle = _miscUtils.GetHWnd();
                    proxyFooter.ApplicationMode = this._enumApplicationMode;
                    proxyFooter.WSOptions = _wsOptions;
                    // The active document is looked up through the ref parameter and attached so
                    // the footer object can build text for it.
                    WSFile wsActiveFile = null;
                    _applicationHelper.GetActiveDocumentFullName(ref wsActiveFile);
                    proxyFooter.ActiveFile = wsActiveFile;
                    proxyFooter.StatusChanged = false;

                    // A disabled footer object lets the host's command proceed; an enabled one
                    // suppresses it and resets Cancel before running.
                    if (!proxyFooter.Enabled)
                    {
                        CancelDefault = false;
                    }
                    else
                    {
                        CancelDefault = true;
                        Cancel = false;
                        FirePreCommandExecute(proxyFooter);

                        // Execute produces the footer text, which is read from FooterString
                        // afterwards.
                        bool retValue = proxyFooter.Execute(ref Cancel); // Execute the command, if returns success.  

                        // The post-execute event fires before the footer is actually inserted into
                        // the document.
                        FirePostCommandExecute(Cancel, proxyFooter);

                        // The footer is inserted only when Execute succeeded and did not cancel; a
                        // cancelled run leaves the document unchanged.
                        if (retValue && !Cancel)
                        {
                            _applicationHelper.InsertFooter(proxyFooter.FooterString);
                        }

                        // The UI is refreshed after the insert when the footer object reports a
                        // status change, and the flag is cleared.
                        if (proxyFooter.StatusChanged)
                        {
                            OnStartUpdateUI();
                            proxyFooter.StatusChanged = false;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Logged and shown with %1 replaced by the footer object's Name; ret stays
                    // true.
                    LogHelper.PublishException(ExceptionType.General, exception); //Log Expception In File
                    string errorMessage = Properties.LocalizableResources.ERROR_FILEHANDLER.Replace("%1", proxyFooter.Name);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(errorMessage + Environment.NewLine,
                        exception.GetType() + Environment.NewLine
                        + exception.Message,
                        ExceptionHelper.GetCompleteStackTrace(exception));
                    }
                }
                finally
                {
                    // ...ensure that ResumeSwitchManager() always gets called.
                    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }
            // True for any IWSFooter.
            return ret;
        }
        #endregion

        /// <summary>
        /// This is the place to write the code for commands handling
        /// </summary>
        /// <remarks>
        /// This function gets called while processing the OnClick event, all the commands are 
        /// fired from this function only.   
        /// </remarks>
        protected virtual bool HandleBaseInterface(Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            // Disable the command After End User Clicked.
            if (ShouldAllowFileOperation() == false)
            {
                // Unlike the typed handlers, a disabled File New button makes this method return
                // false after the beep.
                Console.Beep();
                // Cancel and CancelDefault are left as the caller passed them.
                return false;
            }

            // Same shared context as the typed handlers, except that no ActiveFile is set here.
            baseObject.ApplicationObject = applicationObject;
            baseObject.ApplicationName = _applicationHelper.GetApplicationName();
            baseObject.WSCache = this.g_GlobalCache;
            baseObject.ParentWindowHandle = _miscUtils.GetHWnd();
            baseObject.ApplicationMode = this._enumApplicationMode;
            baseObject.WSOptions = _wsOptions;

            // A disabled command lets the host's default run and falls through to the final return
            // of false.
            if (!baseObject.Enabled)
            {
                CancelDefault = false;
            }
            else
            {
                // An enabled command suppresses the host default and resets Cancel before the
                // local-save check and Execute.
                CancelDefault = true;
                Cancel = false;

                // Start of Addition for Save AS Local Feature ...

                if (baseObject.ToString().ToLower().Contains("wslocalsave"))
                {
                    // Save As Local Feature Handling ...
                    return HandleLocalFileSaveAs(baseObject, ref Cancel); //...go no further.
                }

                // End of Addition for Save As Local Feature ...


                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager(); // synch switch manager with me object in WSAPI
                // The local-save branch above returns before SuspendSwitchManager, so it runs
                // outside the suspend/resume pair that this try/finally protects.
                try
                {
                // The pre-execute event fires before the flag below is set and before Execute.
                FirePreCommandExecute(baseObject);
                // Matches on the lower-cased ToString() result, so it depends on what the object's
                // ToString returns (by default its full type name). bEnableInvokeBuildInOp is true
                // only while this command's Execute runs.
                if (baseObject.ToString().ToLower().Contains("wslocalopen"))
                {
                    bEnableInvokeBuildInOp = true;
                }
                // There is no catch here, so an exception from Execute or the events reaches the
                // caller after the finally block runs.
                bool retValue = baseObject.Execute(ref Cancel); // Execute the command, if returns success.  
                FirePostCommandExecute(Cancel, baseObject);
                // Returns Execute's own result rather than a fixed handled flag.
                return retValue;
                }
                finally
                {
                // The flag is reset even when Execute throws, so it cannot leak into later
                // commands.
                bEnableInvokeBuildInOp = false;
                
                // Resumes the switch manager on every path through the try, including exceptions.
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }

            // Reached only when the command is disabled.
            return false;
        }

        /// <summary>
        /// This method is used to connect or disconnect WorkSite using the input IWSSession object.
        /// </summary>
        /// <param name="wsSession">The input IWSSession object.</param>
        /// <param name="noUI">The flag for showing/hiding messages dialog.</param>
        /// <param name="Cancel">True if the operation is cancelled and is passed by reference.</param>
        protected virtual void ConnectDisconnectServer(Com.weldaVo.WorkSiteAddinInterfaces.IWSSession wsSession, bool noUI, ref bool Cancel)
        {
            // Inside another host container the command is refused with a warning, Cancel is set
            // to true and the session is not touched.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                MessageBox.Show(Properties.LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP, Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Cancel = true;
                return;
            }
            try
            {
                // The context is assigned before IsConnected is read, so the session works with
                // the current cache, window, application and options.
                wsSession.WSCache = this.g_GlobalCache;
                wsSession.ParentWindowHandle = _miscUtils.GetHWnd();
                wsSession.ApplicationObject = this.applicationObject;
                wsSession.WSOptions = _wsOptions;
                // Acts as a toggle: a disconnected session is connected, a connected one is
                // disconnected.
                if (!(wsSession.IsConnected))
                {
                    // When CheckForActiveOfflineDocs returns false the method returns silently
                    // before connecting, leaving Cancel and the mode unchanged.
                    if (!_miscUtils.CheckForActiveOfflineDocs())
                        return;
                    FirePreCommandExecute(wsSession);
                    // The connect result is not used; the mode is read back from the session
                    // whether or not the connect succeeded.
                    bool retValue = wsSession.ConnectServer(noUI, ref Cancel);
                    FirePostCommandExecute(Cancel, wsSession);

                    // Mirrors the session's mode into _enumApplicationMode and refreshes the
                    // extensibility object's DMS, DMS context and mode so all three agree.
                    _enumApplicationMode = wsSession.ApplicationMode;
                    g_objWSExtensibility.DMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;
                    ExtensibilitySetDMSContext();
                    g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                }
                else
                {
                    // The disconnect path follows the same event and mirroring steps as the
                    // connect path.
                    FirePreCommandExecute(wsSession);
                    bool retValue = wsSession.DisconnectServer(ref Cancel);
                    FirePostCommandExecute(Cancel, wsSession);
                    _enumApplicationMode = wsSession.ApplicationMode;
                    g_objWSExtensibility.DMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;
                    ExtensibilitySetDMSContext();
                    g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                }
                // _bNoZeroByteCreation is cleared when the new mode is anything other than
                // ClientOffline, and recomputed with GetNoZeroByteCreation when it is
                // ClientOffline. For example, Online gives false, while ClientOffline takes
                // whatever GetNoZeroByteCreation returns.
                if (_enumApplicationMode != Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.ClientOffline && _bNoZeroByteCreation) _bNoZeroByteCreation = false;
                else if (_enumApplicationMode == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.ClientOffline) _bNoZeroByteCreation = GetNoZeroByteCreation();
            }
            catch (Exception exception)
            {
                // Errors are always logged; with noUI true the dialog is replaced by an error
                // event through _logEvent.
                LogHelper.PublishException(ExceptionType.General, exception); //Log Expception In File
                if (noUI == false)
                {
                    string errorMessage = Properties.LocalizableResources.ERROR_SESSIONCONNECTDISCONNECT;
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(errorMessage + Environment.NewLine,
                        exception.GetType() + Environment.NewLine
                        + exception.Message,
                        ExceptionHelper.GetCompleteStackTrace(exception));
                    }
                }
                else _logEvent.LogErrorEvent(exception.ToString());
            }
        }

        /// <summary>
        /// This method is used to auto connection if the third party app
        /// is not connected to WorkSite.
        /// </summary>
        /// <remarks>
        /// This method is called at the start-up time of the Add-in. It denpends 
        /// on the OnWSConnection entry in the WSEvents.xml file.  
        /// </remarks>
        internal virtual bool SnapConnect()
        {
            // The parameterless form is the non-startup call, so AutoDetectWSConnection is never
            // changed through it.
            return SnapConnect(false);
        }

        internal virtual bool SnapConnect(bool isStartUp)
        {
            // With no events configuration there is nothing to connect with, so the method reports
            // true.
            if (_wsEvents == null)
                return true;

            // retValue is true only when the session was already connected or a connect attempt
            // changed its status; every other path returns false.
            bool retValue = false;

            // Inside another host container no connection is attempted, and the method reports
            // true.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
                return true;

            // Online always proceeds. ClientOffline proceeds only when the WorkSite application
            // reports Connected as false, and any other mode returns true at once. For example,
            // ClientOffline with Connected true returns true without loading the session.
            if (this._enumApplicationMode != Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.Online)
            {
                if (!(this._enumApplicationMode == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.ClientOffline && global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().Connected == false))
                    return true;
            }

            // The session class comes from the "OnWSConnection" event entry; a missing entry
            // returns false.
            Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnWSConnection");
            bool bAutoDetectWSConnectionCheckedInAdmin = false;
            try
            {
                if (wsEvent == null)
                    return retValue;

                // The object is created from the event's AssemblyName and OnAction; a null
                // instance returns false.
                object wsObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);

                if (wsObject == null)
                    return retValue;

                Com.weldaVo.WorkSiteAddinInterfaces.IWSSession wsSession = null;
                if (wsObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSSession)
                    wsSession = wsObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSSession;

                // An object that is not an IWSSession raises an exception naming OnAction, which
                // the catch below shows to the user; the method then returns false.
                if (wsSession == null)
                    throw new Exception(Properties.LocalizableResources.IDB_UNSUPPORTED_INTERFACE.Replace("%1", wsEvent.OnAction));

                wsSession.WSCache = this.g_GlobalCache;
                wsSession.ParentWindowHandle = _miscUtils.GetHWnd();
                wsSession.ApplicationObject = this.applicationObject;
                wsSession.WSOptions = _wsOptions;
                // Here the name comes from g_configMgr, not from _applicationHelper as in the
                // other handlers.
                wsSession.ApplicationName = g_configMgr.ApplicationName;
                // At startup an enabled AutoDetectWSConnection is switched off for the connect
                // attempt and restored after it; an exception thrown in between skips the restore.
                if (isStartUp && wsSession.AutoDetectWSConnection)
                {
                    bAutoDetectWSConnectionCheckedInAdmin = true;
                    wsSession.AutoDetectWSConnection = false;
                }
                if (!(wsSession.IsConnected))
                {
                    // Cleared before connecting and recomputed below only when the connect changes
                    // the session status.
                    _bNoZeroByteCreation = false;
                    bool Cancel = false;
                    // Connects with noUI true; the local Cancel value is discarded.
                    if (wsSession.ConnectServer(true, ref Cancel))
                    {
                        this._enumApplicationMode = wsSession.ApplicationMode;
                        // Mode and DMS are mirrored only after a successful connect, and only when
                        // the extensibility object exists.
                        if (g_objWSExtensibility != null)
                        {
                            g_objWSExtensibility.DMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;
                            ExtensibilitySetDMSContext();
                            g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                        }
                    }

                    // The global cache is updated from the session after every connect attempt,
                    // successful or not.
                    this.UpdateGlobalCache(wsSession.WSCache);
                    // A status change marks success, recomputes _bNoZeroByteCreation, refreshes
                    // the UI and clears the flag.
                    if (wsSession.StatusChanged)
                    {
                        wsSession.StatusChanged = false;
                        retValue = true;
                        _bNoZeroByteCreation = GetNoZeroByteCreation();
                        OnStartUpdateUI();
                    }
                }
                else
                {
                    // An already connected session counts as success and only needs its mode
                    // mirrored.
                    retValue = true;
                    this._enumApplicationMode = wsSession.ApplicationMode;
                    if (g_objWSExtensibility != null)
                    {
                        g_objWSExtensibility.DMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;
                        ExtensibilitySetDMSContext();
                        g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
                    }
                }

                if (bAutoDetectWSConnectionCheckedInAdmin)
                    wsSession.AutoDetectWSConnection = true;
            }
            catch (Exception exception)
            {
                // Errors are logged and always shown in a dialog, on the startup call too;
                // retValue then keeps its value, false unless it was already set before the
                // exception.
                LogHelper.PublishException(ExceptionType.General, exception); //Log Expception In File
                string errorMessage = Properties.LocalizableResources.ERROR_SESSIONCONNECTDISCONNECT;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errorMessage + Environment.NewLine,
                    exception.GetType() + Environment.NewLine
                    + exception.Message,
                    ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }

            // The caller uses true to mean connected, or that no connection was needed.
            return retValue;
        }

        

        /// <summary>
        /// Returns true when _applicationHelper.IsExcelAvailable is false or the command comes from
        /// the ribbon; otherwise it returns the File New button's Enabled state. The button is
        /// cached in _FileNewBtn after the first successful lookup, and a failed lookup returns
        /// false and is retried on the next call.
        /// </summary>
        internal virtual bool ShouldAllowFileOperation()
        {
            if (!_applicationHelper.IsExcelAvailable)
                return true;
            // If the command is on ribbon, it is not possible to disable it, so here we
            // need not worry.
            if (_applicationHelper.IsRibbonControl())
                return true;

            if (_FileNewBtn == null)
            {
                _FileNewBtn = _cmdBarHelper.InternalGetCommandBarButtonByIDMso(FILE_MENU, FILE_NEW_ID);
            }

            if (_FileNewBtn == null)
                return false;

            return _FileNewBtn.Enabled;
        }

        internal virtual bool ShouldAllowFileSaveOperation()
        {
            if (_applicationHelper.IsRibbonControl())
                return true;

            // The Save button is looked up with ID 3 on every call and is not cached, unlike the
            // File New button.
            CommandBarButton _saveBtn = _cmdBarHelper.InternalGetCommandBarButtonByIDMso(FILE_MENU, 3);

            // A missing button gives false with no message, so the calling handler does nothing.
            if (_saveBtn == null)
                return false;

            bool enabled = _saveBtn.Enabled;

            // The user is told only when the button exists but is disabled; the caller just
            // returns.
            if (enabled == false)
                MessageBox.Show(Properties.LocalizableResources.IDS_OPERATION_DISABLED, Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);

            return enabled;
        }
    }


}
