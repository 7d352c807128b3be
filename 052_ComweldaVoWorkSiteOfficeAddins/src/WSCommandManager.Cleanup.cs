/*
 * Handles cleanup for files opened through the add-in and for the Office UI it added, plus
 * accessors for cached objects and a few command handlers. OnHandlingPendingFiles walks the
 * pending-document list under _pendingLock, closes entries whose files are free, and drops entries
 * whose files are gone. CleanupLeftoutFiles and CleanupLeftoutFile do the same for
 * m_FilesToCleanupOnClose: read-only files go through MoveDocumentToEcho and DoPortableCleanup,
 * and writable ones go to RequestClose. CleanupAllObjects tears down state in a fixed order,
 * removing custom command bars and popups before it clears the collections those removals look up.
 * The Is* handlers claim a command object by its interface type, and most bracket their work with
 * SuspendSwitchManager and ResumeSwitchManager.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Diagnostics;
using Microsoft.Office.Core;
using Jaldenex.Worksite.Common;


using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteAddinInterfacesEx;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
#pragma warning disable 108
#pragma warning disable 618
#pragma warning disable 1591

namespace Com.weldaVo.WorkSiteOfficeAddins {
    public partial class WSCommandManager {
        /// <summary>
        /// Runs one pass over m_objPendingDocs to close pending files. When isOnShutDown is true it
        /// also stops the timers, shows a message for files still in use, and drops those entries.
        /// When it is false, in-use entries stay in the list and their CloseAttempts counts keep
        /// growing across passes.
        /// </summary>
        internal virtual void OnHandlingPendingFiles(bool isOnShutDown)
        {
            LogHelper.Debug("OnHandlingPendingFiles starts isOnShutDown=" + isOnShutDown.ToString());

            // Both timers are stopped before the list is walked, so neither fires again during
            // shutdown handling.
            if (isOnShutDown)
            {
                if (_startTimer != null)
                    _startTimer.Stop();
                if (_uiTimer != null)
                    _uiTimer.Stop();
            }

            // This function is called on SHUTDOWN
            //by menu item of WSO and Document one
            if (m_objPendingDocsHash == null || m_objPendingDocsHash.Count == 0)
                return;

            LogHelper.Debug("OnHandlingPendingFiles lock m_objPendingDocs");
            // The emptiness check above runs without the lock, so an empty or null hash returns
            // early without taking _pendingLock.
            lock (_pendingLock)
            {
                // The loop runs once per entry counted at the start, and nTotal is the separate
                // read index into m_objPendingDocs. Each removal decrements nTotal so that the
                // next iteration reads the same slot again. For example, with A, B and C where A's
                // file is missing, A is removed, nTotal returns to 0, and the next iteration reads
                // B at index 0.
                int nOrgTotal = m_objPendingDocsHash.Count;
                int nTotal = 0;

                LogHelper.Debug("OnHandlingPendingFiles Count " + nOrgTotal.ToString());

                    // Since this list could be modified during this function
                    // iterate from the front to avoid collection out of synch error
                for (int i = 0; i < nOrgTotal; i++)
                {
                    PendingDoc objPendingDoc = null;
                    try
                    {
                        // The loop count stays fixed at nOrgTotal, so a read can fall past the end
                        // of the list. The resulting exception is swallowed, objPendingDoc stays
                        // null, and the iteration only logs.
                        objPendingDoc = (PendingDoc)m_objPendingDocs[nTotal++];
                    }
                    catch
                    {
                    }
                    // If exception occurs, continue to clean up next ones
                    if (objPendingDoc != null)
                    {
                        // Similar to base OnDocumentBeforeClose(), But Hashtable
                        // has been cleared becuase DocBeforeClose is run before WBB OBC
                        LogHelper.Debug("OnHandlingPendingFiles pendingDoc " + objPendingDoc.FullName + " i:" + i + " ic:" + (nTotal - 1).ToString());

                        // Workaround for MSWORD2003  SP3  bug - #475364
                        if (File.Exists(objPendingDoc.FullName) == false)
                        {
                            // Suppress any msgboxes if the file doesn't exists
                            // This can occur if the file was attempted for publish
                            // but later canceled the publish timer can drop this item
                            // if the file was attempted too many times to close and had no
                            // success
                            // This scenario wouldnt get hit for Word2013

                            // Remove fake tmp files created by Office on behalf of this file for save operation
                            try
                            {
                                // The temporary name replaces everything after the last dot with
                                // "tmp", so "C:\d\memo.docx" becomes "C:\d\memo.tmp". A path
                                // without a dot makes LastIndexOf return -1, Substring throws, and
                                // the catch below only logs it.
                                string strTmpFile = objPendingDoc.FullName.Substring(0, objPendingDoc.FullName.LastIndexOf("."));
                                strTmpFile += ".tmp";
                                if (File.Exists(strTmpFile))
                                {
                                    File.Delete(strTmpFile);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Debug("OnHandlingPendingFiles error " + ex.Message);
                            }

                            // The entry must leave both the hash, keyed by full name, and the
                            // ordered list, or the two would disagree on the next pass.
                            m_objPendingDocsHash.Remove(objPendingDoc.FullName);
                            m_objPendingDocs.Remove(objPendingDoc);
                            nTotal--;   // Adjust the acutal total count.

                            LogHelper.Debug("OnHandlingPendingFiles removing " + objPendingDoc.FullName + " as file doesnt exists ");
                            continue;
                        }

                        // A non-null result means the host still has the file open, so the entry
                        // is left in place for a later pass. Only the returned COM reference is
                        // released.
                        object officeObject = _applicationHelper.GetOfficeObjectByFileName(objPendingDoc.FullName);
                        if (officeObject == null)
                        {
                            // 1. Try to close and update file info to Worksite if it can be successful
                            //else will just do the messages only
                            // 1. Try to close only files that are not open in Office
                            if (!_fileUtil.IsFileInUse(objPendingDoc.FullName))
                            {
                                LogHelper.Debug("OnHandlingPendingFiles - not in use trying to close " + objPendingDoc.FullName);
                                // All seven flags recorded on the pending entry are passed
                                // straight through to FileClose.
                                FileClose(objPendingDoc.FullName,
                                          objPendingDoc.ReadOnly,
                                          objPendingDoc.UndoCheckout,
                                          objPendingDoc.NewVersionOrDocument,
                                          objPendingDoc.ResetClipboard,
                                          objPendingDoc.ForceAutoversionAfterClose,
                                          objPendingDoc.SyncFileModifyTime);
                                // The decrement makes the next iteration read the same index
                                // again, the same step taken after an explicit removal.
                                nTotal--;
                            }
                            // inform only twice during Shutdown. if still in use remove the file
                            // If Doc is closed with ReadOnlyLink, dont keep retrying,
                            // this would cause msgboxes and hangup on Shutdown
                            // Hence removing it out of the list
                            else
                            {
                                // CloseAttempts is incremented on every pass that finds the file
                                // still in use, whether or not this is shutdown.
                                objPendingDoc.CloseAttempts++;
                                LogHelper.Debug("OnHandlingPendingFiles CloseAttempts " + objPendingDoc.CloseAttempts);
                                // The non-short-circuit & evaluates IsDocumentReadOnlyLink every
                                // time. The message appears only on shutdown and only when the
                                // file is not a read-only link, so all other cases just log.
                                if (_fileUtil.IsDocumentReadOnlyLink(objPendingDoc.FullName) == false & isOnShutDown)
                                {
                                    LogHelper.Debug("OnHandlingPendingFiles showing msgbox couldn't close file in use " + objPendingDoc.FullName);
                                    // The resource text gets the file path in place of %1, and
                                    // each literal backslash-n sequence becomes a real line break.
                                    MessageBox.Show(LocalizableResources.FILECLOSE_FILEINUSE.Replace("%1", objPendingDoc.FullName).Replace("\\n", System.Environment.NewLine), LocalizableResources._WORKSITE);
                                }
                                else
                                {
                                    LogHelper.Debug("OnHandlingPendingFiles msgbox is supressed for "+ objPendingDoc.FullName);
                                }

                                // Remove fake tmp files created by Office on behalf of this file for save operation
                                try
                                {
                                    string strTmpFile = objPendingDoc.FullName.Substring(0, objPendingDoc.FullName.LastIndexOf("."));
                                    strTmpFile += ".tmp";
                                    if (File.Exists(strTmpFile))
                                    {
                                        File.Delete(strTmpFile);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogHelper.Debug("OnHandlingPendingFiles error " + ex.Message);
                                }
                                
                                LogHelper.Debug("*** OnHandlingPendingFiles - couldn't close pending " + objPendingDoc.FullName + " as it still in use");
                                // Outside shutdown the entry is kept, so a later pass retries it.
                                if (isOnShutDown)
                                {
                                    m_objPendingDocsHash.Remove(objPendingDoc.FullName);
                                    m_objPendingDocs.Remove(objPendingDoc);
                                    nTotal--;   // Adjust the acutal total count.
                                }
                            }
                        }
                        else
                        {
                            LogHelper.Debug("OnHandlingPendingFiles officeObject is not null");
                            // The entry stays pending. Only the COM reference obtained above is
                            // released here.
                            _applicationHelper.ComRelease(officeObject);
                        }
                    }
                    else
                    {
                        LogHelper.Debug("OnHandlingPendingFiles pendingDoc is null");
                    }
                }
            }
        }

        /// <summary>
        /// Walks every entry in m_FilesToCleanupOnClose. Missing files are removed. Read-only files
        /// that are not in use and pass IsWorkSiteDocument are updated or moved and then removed.
        /// Writable ones are handed to RequestClose and stay in the collection. Any exception stops
        /// the walk, publishes it, and shows an error box.
        /// </summary>
        internal virtual void CleanupLeftoutFiles()
        {
            LogHelper.Debug("CleanupLeftoutFiles 01");   
            if(m_FilesToCleanupOnClose == null)
                return;

            if (m_FilesToCleanupOnClose.Count > 0)
            {
                // Items to be skipped by Office inorder to clear them later
                // Iterate thru and remove
                try
                {
                    // A removal changes the collection, so after each one the loop takes a new
                    // enumerator instead of advancing the old one. Entries that are kept are then
                    // visited again after each restart.
                    IDictionaryEnumerator enm = m_FilesToCleanupOnClose.GetEnumerator();
                    while (enm != null && enm.MoveNext())
                    {
                        // The entry's value is used both as the file path and as the key passed to
                        // Remove.
                        string StrFilePath = enm.Value.ToString();
                        LogHelper.Debug("CleanupLeftoutFiles 04 " + StrFilePath);
                        // Remove redundant files that are no longer existing
                        if (File.Exists(StrFilePath) == false)
                        {
                            // Dropping a path whose file no longer exists keeps the loop from
                            // checking it again after the restart.
                            m_FilesToCleanupOnClose.Remove(StrFilePath);
                            // Restart the selection on Media
                            enm = m_FilesToCleanupOnClose.GetEnumerator();
                            continue;
                        }

                        // If file not in use and are WorkSite Doc
                        if (!_fileUtil.IsFileInUse(StrFilePath) && _fileUtil.IsWorkSiteDocument(StrFilePath))
                        {
                            // Files in use, or files that fail IsWorkSiteDocument, are skipped and
                            // stay in the collection for a later call.
                            if (_fileUtil.IsReadOnly(StrFilePath))
                            {
                                LogHelper.Debug("CleanupLeftoutFiles 07");
                                // The read-only descriptor has every update option off. Only the
                                // path and the read-only flag carry information into
                                // AttemptToUpdateWSFile.
                                WSFile wsf = new WSFile();
                                wsf.FullName = StrFilePath;
                                wsf.ReadOnly = true;
                                wsf.UndoCheckout = false;
                                wsf.NewVersionOrDocument = false;
                                wsf.ForceAutoversionAfterClose = false;
                                wsf.SyncFileModifyTime = false;

                                // MoveDocumentToEcho and DoPortableCleanup run only when the
                                // update attempt returns false.
                                if (!AttemptToUpdateWSFile(ref wsf))
                                {
                                    LogHelper.Debug("CleanupLeftoutFiles 08" + StrFilePath);
                                    _miscUtils.MoveDocumentToEcho(StrFilePath);
                                    _miscUtils.DoPortableCleanup(StrFilePath);
                                }
                                // The path is removed whether or not the update succeeded.
                                m_FilesToCleanupOnClose.Remove(StrFilePath);
                                // Restart the selection on this Media
                                enm = m_FilesToCleanupOnClose.GetEnumerator();
                                continue;
                            }
                            else
                            {
                                // Writable files are only queued with RequestClose using all-false
                                // flags. They remain in the collection, so the loop keeps passing
                                // them until it runs out of entries.
                                RequestClose(StrFilePath, false, false, false, false);
                            }
                        }
                    } // END - while
                }
                catch (Exception exc)
                {
                    // The exception is published before the message box, so it is recorded even if
                    // the box is left open.
                    LogHelper.PublishException(ExceptionType.STYPE_RELEASE, exc, string.Empty);

                    string strErrMsg1 = LocalizableResources.ERROR_CLEANUPFILES;
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strErrMsg1 + Environment.NewLine, exc.GetType().ToString() + Environment.NewLine + exc.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(exc));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the CleanupLeftoutFiles rules to a single path that is already in the
        /// collection. Unlike the loop, a read-only file here goes straight to MoveDocumentToEcho
        /// and DoPortableCleanup without first trying AttemptToUpdateWSFile.
        /// </summary>
        internal virtual void CleanupLeftoutFile(string fileName)
        {
            LogHelper.Debug("CleanupLeftoutFile 01");
            if (m_FilesToCleanupOnClose == null || String.IsNullOrEmpty(fileName))
                return;

            if (m_FilesToCleanupOnClose.Count > 0)
            {
                // Items to be skipped by Office inorder to clear them later
                // Iterate thru and remove
                try
                {
                    // Paths that are not in the collection are ignored, so calling this with an
                    // unknown file does nothing beyond logging.
                    if (m_FilesToCleanupOnClose.Contains(fileName))
                    {
                        // Remove redundant files that are no longer existing
                        if (File.Exists(fileName) == false)
                        {
                            LogHelper.Debug("CleanupLeftoutFile fileName " + fileName);
                            m_FilesToCleanupOnClose.Remove(fileName);
                        }
                        else if (!_fileUtil.IsFileInUse(fileName) && _fileUtil.IsWorkSiteDocument(fileName))
                        {
                            // If file not in use and are WorkSite Doc
                            if (_fileUtil.IsReadOnly(fileName))
                            {
                                // The path is removed only after both cleanup calls have returned,
                                // so an exception in either one leaves it in the collection.
                                LogHelper.Debug("CleanupLeftoutFile MoveDocumentToEcho");
                                _miscUtils.MoveDocumentToEcho(fileName);
                                _miscUtils.DoPortableCleanup(fileName);
                                m_FilesToCleanupOnClose.Remove(fileName);
                            }
                            else
                            {
                                LogHelper.Debug("CleanupLeftoutFiles RequestClose");
                                // A writable file stays in the collection after the close request,
                                // as in the loop version.
                                RequestClose(fileName, false, false, false, false);
                            }
                        }
                    }

                    LogHelper.Debug("CleanupLeftoutFile CleanupLeftoutFile end");
                }
                catch (Exception exc)
                {
                    LogHelper.PublishException(ExceptionType.STYPE_RELEASE, exc, string.Empty);

                    string strErrMsg1 = LocalizableResources.ERROR_CLEANUPFILES;
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strErrMsg1 + Environment.NewLine, exc.GetType().ToString() + Environment.NewLine + exc.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(exc));
                    }
                }
            }
        }

        /// <summary>
        /// Removes a path without touching the file itself. A null or empty collection returns
        /// before Contains is reached.
        /// </summary>
        internal virtual void RemoveFileFromLeftoutFiles(string fileName)
        {
            if (m_FilesToCleanupOnClose == null || m_FilesToCleanupOnClose.Count == 0)
                return;

            if (m_FilesToCleanupOnClose.Contains(fileName))
            {
                m_FilesToCleanupOnClose.Remove(fileName);
            }
        }

        // this should be treated as WSGlobalCache since its available till the life of an off session
        internal virtual void UpdateGlobalCache(object wsCache)
        {
            // The direct cast throws for any non-null object that is not a WSCache, while a null
            // argument passes through and is ignored by the check below.
            WSCache localGCache = (WSCache)wsCache;
            if (localGCache != null)
            {
                // Only a cache that reports ownership of KEY_GLOBAL_CACHE replaces g_GlobalCache.
                // Any other cache is ignored.
                if (localGCache.IsWSCacheOwner(KEY_GLOBAL_CACHE))
                {
                    // Once adopted, a cache holding a "LoggedOnUser" item promotes the mode from
                    // not-logged-in to logged-in. Every other mode is left unchanged.
                    g_GlobalCache = localGCache;
                    // if g_GlobalCache contains LoggedOrUser object then update logged in mode
                    // Provided we do not see woAddinsLoggedIn. For words case if user clicks on cancel at switch open
                    // before actually loggin on and wordcommands sees that cached value and updates the mode to
                    if (_enumApplicationMode == EnumApplicationMode.IM_APP_MODE_NOTLOGGEDIN && g_GlobalCache.ItemByName("LoggedOnUser") != null)
                        _enumApplicationMode = EnumApplicationMode.IM_APP_MODE_LOGGEDIN;
                }
            }
        }

        /// <summary>
        /// The whole teardown runs inside one try with an empty catch. If any step throws, every
        /// later field keeps its old value and nothing reports it.
        /// </summary>
        internal virtual void CleanupAllObjects()
        {
            try
            {
                if (g_GlobalCache != null)
                {
                    // The brameZaensibility entry is removed from the global cache before
                    // g_objWSExtensibility is set to null further down.
                    g_GlobalCache.RemoveProtectedObjectByName(KEY_WORKSITE_EXTENSIBILITY, "brameZaensibility");
                }
                // Reset mail merge
                ResetMailMerge();

                // This call must come before the collections are cleared, because
                // RemoveGroupFromTheCollection looks groups up in m_OffCmdPopups and
                // m_OffCommandBars.
                CleanUpCustomizedCmdGroupAndButtons();
                g_RegMgr = null;
                if (_wsOptions != null)
                    _wsOptions.Clear();
                if (_wsCombarGroups != null)
                    _wsCombarGroups.Clear();
                if (m_wsCombarButtons != null)
                    m_wsCombarButtons.Clear();
                if (m_OffCmdButtons != null)
                    m_OffCmdButtons.Clear();
                if (m_OffCmdPopups != null)
                    m_OffCmdPopups.Clear();
                if (m_OffCommandBars != null)
                    m_OffCommandBars.Clear();
                if (m_OffWSAddinsButtonsCache != null)
                    m_OffWSAddinsButtonsCache.Clear();


                m_FileSaveBtn = null;
                m_FilePrintBtn = null;

                // Release all the MiscUtils Cached objects
                if (_miscUtils != null)
                    _miscUtils.CleanupCachedComponents();


                // Each timer is disposed and then set to null, so the null checks elsewhere treat
                // it as gone.
                if (_startTimer != null)
                {
                    _startTimer.Dispose();
                    _startTimer = null;
                }
                if (_uiTimer != null)
                {
                    _uiTimer.Dispose();
                    _uiTimer = null;
                }
                if (_requestClosePVTimer != null)
                {
                    _requestClosePVTimer.Dispose();
                    _requestClosePVTimer = null;
                }
                // Clear the protected file list
                if (m_ProtectedFilesToClose != null)
                    m_ProtectedFilesToClose.Clear();
                // Clear Extensibility
                g_objWSExtensibility = null;
                if (_wsProfileInfoHandler != null)
                    _wsProfileInfoHandler = null;
                // Finally clear file close handler
                if (_wsFileCloseHandler != null)
                    _wsFileCloseHandler = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks the top-level groups by index and cleans each one's nested groups and buttons
        /// before the group itself. It does nothing when there is no helper or when the host uses
        /// the ribbon.
        /// </summary>
        internal virtual void CleanUpCustomizedCmdGroupAndButtons()
        {
            if(_applicationHelper == null || _applicationHelper.IsRibbonControl())
                return;

            if (_wsCombarGroups == null)
                return;

            // The index loop stays valid because RemoveGroupFromTheCollection only removes from
            // m_OffCmdPopups and m_OffCommandBars, never from _wsCombarGroups.
            for (int nCount = 0; nCount < _wsCombarGroups.Count; nCount++)
            {
                IWSCommandGroup objGroup = (IWSCommandGroup)_wsCombarGroups.ItemByIndex(nCount);
                CleanUpCustomizedCmdGroups(objGroup.WSCommandGroups);
                CleanUpCustomizedCmdButtons(objGroup.WSCommandButtons);
                RemoveGroupFromTheCollection(objGroup);
            }
        }

        /// <summary>
        /// Recurses depth first, so the innermost groups and their buttons are removed before the
        /// groups that contain them.
        /// </summary>
        protected virtual void CleanUpCustomizedCmdGroups(IWSCommandGroups wsGroups)
        {
            if (wsGroups == null)
                return;

            if (_applicationHelper == null || _applicationHelper.IsRibbonControl())
                return;

            IEnumerator enm = ((IEnumerable)wsGroups).GetEnumerator();

            while (enm.MoveNext())
            {
                IWSCommandGroup objGroup = (IWSCommandGroup)enm.Current;
                CleanUpCustomizedCmdGroups(objGroup.WSCommandGroups);
                CleanUpCustomizedCmdButtons(objGroup.WSCommandButtons);
                RemoveGroupFromTheCollection(objGroup);
            }
        }

        /// <summary>
        /// Deletes the Office popup and toolbar created for one custom group. Groups with an IdMso,
        /// or with no Id, are left alone.
        /// </summary>
        protected virtual void RemoveGroupFromTheCollection(IWSCommandGroup wsGroup)
        {
            if (wsGroup == null)
                return;
            
            // Customized Idmso always had Id == null
            // Cleanup customized ones only which have Id != null and IdMso == null
            if (wsGroup.IdMso !=null || wsGroup.Id == null)
                return;

            // The null check on _applicationHelper is left to callers, which test it before
            // recursing.
            if (_applicationHelper.IsRibbonControl())
                return;

            CommandBarPopup objPopup = null;
            try
            {
                // The popup and the toolbar are handled in separate try blocks, so a failure
                // deleting one does not stop removal of the other.
                if (m_OffCmdPopups.Contains(wsGroup.Id))
                {
                    objPopup = _cmdBarHelper.GetPopupMenu(wsGroup);
                    if (objPopup != null)
                    {
                        // Office control collections are 1-based, so Controls[Count] is the last
                        // control. Deleting from the end empties the collection one control at a
                        // time until Count reaches 0.
                        while (objPopup.Controls.Count > 0)
                        {
                            objPopup.Controls[objPopup.Controls.Count].Delete(missing);
                        }
                        objPopup.Delete(missing);
                        objPopup = null;
                    }
                    m_OffCmdPopups.Remove(wsGroup.Id);
                }
            }
            catch (Exception exc)
            {
                _logEvent.LogWarningEvent("RemovePopupFromTheCollection: " + wsGroup.Id + ">: " + exc.ToString());
            }

            CommandBar objMenu = null;

            try
            {
                if (m_OffCommandBars.Contains(wsGroup.Id))
                {
                    // m_OffCommandBars is removed by position, so the index is looked up first,
                    // and a negative result skips removal.
                    int nIndex = m_OffCommandBars.IndexOf(wsGroup.Id);
                    if (nIndex >= 0)
                    {
                        objMenu = _cmdBarHelper.GetCommandBar(wsGroup.Id);
                        if (objMenu != null)
                        {
                            while (objMenu.Controls.Count > 0)
                            {
                                objMenu.Controls[objMenu.Controls.Count].Delete(missing);
                            }
                            objMenu.Delete();
                            objMenu = null;
                        }
                        m_OffCommandBars.RemoveAt(nIndex);
                    }
                }
            }
            catch (Exception exc)
            {
                _logEvent.LogWarningEvent("RemoveToolbarFromTheCollection: " + wsGroup.Id + ">: " + exc.ToString());
            }
        }

        /// <summary>
        /// Removes one level of buttons from the cache and the Office UI. Built-in buttons,
        /// identified by IdMso, are reset to Office's own state, and custom buttons, identified by
        /// Id, are deleted. The first exception ends the walk for the remaining buttons.
        /// </summary>
        protected virtual void CleanUpCustomizedCmdButtons(IWSCommandButtons wsButtons)
        {
            if (wsButtons == null)
                return;


            if (_applicationHelper.IsRibbonControl()) 
            {
                return;
            }

            IEnumerator enm = ((IEnumerable)wsButtons).GetEnumerator();
            CommandBarButton objBtn = null;
            try
            {
                while (enm.MoveNext())
                {
                    IWSCommandButton objButton = (IWSCommandButton)enm.Current;

                    // For Button Customization changes update this flag so that we dont try to clean up these
                    // links since they wont be in the Officw Collectives any more 
                    // These logics have to be reset by another customization callback logic
                    if (objButton.IdMso != null && m_OffWSAddinsButtonsCache.ContainsKey(objButton.IdMso))
                    {
                        // IdMso is checked before Id, so a button carrying both is looked up in
                        // the cache only under its IdMso.
                        m_OffWSAddinsButtonsCache.Remove(objButton.IdMso);
                    }
                    else if (objButton.Id != null && m_OffWSAddinsButtonsCache.ContainsKey(objButton.Id))
                    {
                        m_OffWSAddinsButtonsCache.Remove(objButton.Id);
                    }

                    // A built-in control is reset rather than deleted, because the control belongs
                    // to Office.
                    if (objButton.IdMso != null && m_OffCmdButtons.Contains(objButton.IdMso))
                    {
                        CommandBarControl objCtrl = _cmdBarHelper.GetCommandBarControl(objButton);
                        if (objCtrl != null)
                        {
                            objCtrl.Reset();
                        }
                        m_OffCmdButtons.Remove(objButton.IdMso);
                    }
                    else if (objButton.Id != null && m_OffCmdButtons.Contains(objButton.Id))
                    {
                        // A custom control is deleted outright. Its key is still removed even when
                        // no live control is found.
                        CommandBarControl objCtrl = _cmdBarHelper.GetCommandBarControl(objButton);
                        if (objCtrl != null)
                        {
                            objCtrl.Delete(missing);
                        }
                        m_OffCmdButtons.Remove(objButton.Id);
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception is only logged as a warning, so callers carry on with the next
                // group.
                _logEvent.LogWarningEvent("CleanUpCustomizedCmdButtons: " + exc.ToString());
            }
        }

        /// <summary>
        /// Each call gives the utilities the current global cache before returning them, so they
        /// see a cache adopted after they were created.
        /// </summary>
        internal virtual MiscUtils GetMiscUtils()
        {
            if (_miscUtils != null && g_GlobalCache != null)
                _miscUtils.SetGlobalCache(g_GlobalCache);
            return _miscUtils;
        }

        internal virtual EnumApplicationMode GetConnectionMode()
        {
            return _enumApplicationMode;
        }

        #region Copied from base classes

        internal virtual WorksitePropertiesBarEvent GetWSPropertiesBarEvent()
        {
            return _wsPrBar;
        }

        /// <summary>
        /// Each call copies the current options and application mode onto the extensibility object
        /// before returning it.
        /// </summary>
        internal virtual Com.weldaVo.WorkSiteAddinInterfaces.brameZaensibility GetWSExtensibility()
        {
            if (g_objWSExtensibility != null)
            {
                g_objWSExtensibility.WSOptions = _wsOptions;
                g_objWSExtensibility.ApplicationMode = _enumApplicationMode;
            }
            return g_objWSExtensibility;
        }

        /// <summary>
        /// main initialization of the global brameZaensibility.
        /// May be called from any place in order to connect
        /// to the extensibility plus interface assuming a global interface has not been instantiated yet.
        /// </summary>
        internal virtual Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibility GetWSExtensibilityPlus()
        {
            // The plus object is created only once. Its sink is the base extensibility object,
            // refreshed by GetWSExtensibility, and OnSnapConnect is attached only inside this
            // branch, so repeated calls do not add more handlers.
            if (g_objWSExtensibilityPlus == null)
            {
                g_objWSExtensibilityPlus = new brameZaensibilityClass();
                brameZaensibility1 extensibilitySink = g_objWSExtensibilityPlus as brameZaensibility1;
                extensibilitySink.SetSink(GetWSExtensibility());
                // Subscribed once, together with the creation of the plus object.
                if (g_objWSExtensibility != null)
                    g_objWSExtensibility.OnSnapConnect += OnSnapConnect;
            }
            return g_objWSExtensibilityPlus;
        }

        internal virtual void ExtensibilitySetDMSContext()
        {
            // Logged-in and offline modes share one context key, and portable mode uses another.
            // Every other mode leaves the context unchanged.
            switch (_enumApplicationMode)
            {
                case EnumApplicationMode.IM_APP_MODE_LOGGEDIN:
                case EnumApplicationMode.IM_APP_MODE_PD_WORKON_OFFLINE:

                    g_objWSExtensibility.SetContextItem("NRTDMS", WSApplication.GetWSApplication().DMS);
                    break;

                // set dms context to a pregenerated portable string
                case EnumApplicationMode.IM_APP_MODE_PORTABLE:
                    g_objWSExtensibility.SetContextItem("PortableNRTSession", WSApplication.GetWSApplication().DMS);
                    break;
            }
        }

        internal virtual WSCache GetGlobalWSCache()
        {
            return g_GlobalCache;
        }

        internal virtual WSOptions GetWSOptions()
        {
            return _wsOptions;
        }

        internal virtual WSEvents GetWSEvents()
        {
            return _wsEvents;
        }

        internal virtual bool IsRibbonControl()
        {
            return _applicationHelper.IsRibbonControl();
        }

        private void oBtn_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            oBtn_Click_Overridable(Ctrl, ref CancelDefault);
        }

        /// <summary>
        /// Finds the add-in's button definition for a clicked Office control and raises its action.
        /// Buttons without an action, and built-in buttons clicked while embedded in another
        /// container, do nothing.
        /// </summary>
        protected virtual void oBtn_Click_Overridable(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            string aKey;

            // If Ctrl.Tag is not null proceed with it since ID could be missing
            // This woul happen for dynamically inserted commands from another add-in
            if (Ctrl.Tag == null || Ctrl.Tag.Length == 0)
            {
                // With no tag, the numeric control Id becomes the key, so a control with an empty
                // tag and Id 3 is looked up as "3".
                aKey = Ctrl.Id.ToString();
            }
            else
            {
                aKey = Ctrl.Tag;
            }
            // The direct cast means a key that is in m_wsCombarButtons must resolve to an
            // IWSCommandButton.
            IWSCommandButton objButton = (IWSCommandButton)m_wsCombarButtons.ItemByName(aKey);

            if (objButton.OnAction == null || objButton.OnAction.Length == 0)
                return;
            // If this is an Office menu item then don't raise the event when embedded
            if (_applicationHelper.IsOperatingInsideOtherContainer() && objButton.IdMso != null)
                return;

            string strArg = "";

            // The button's own assembly name is used when present. Otherwise its parent group's
            // name is used.
            OnWorkSiteAction(objButton.AssemblyName != null ? objButton.AssemblyName : objButton.Parent.AssemblyName, 
                objButton.OnAction, strArg, ref CancelDefault);
        }

        protected virtual void HandleMailMerge(WSMailMerge mmMerge)
        {
            _applicationHelper.HandleMailMerge(mmMerge);
        }

        internal virtual bool IsOperatingInsideOtherContainer()
        {
            return _applicationHelper.IsOperatingInsideOtherContainer();
        }

        internal virtual void ResetMailMerge()
        {
            if (_wsMailMerge != null)
                _wsMailMerge = null;
        }

        /// <summary>
        /// Returns true whenever the object is an IWSSession, whatever ConnectDisconnectServer does
        /// with Cancel.
        /// </summary>
        protected virtual bool IsWSSession(IWSBaseInterface baseObject, ref bool Cancel)
        {
            bool bResult = false;

            if (!(baseObject is IWSSession))
                return bResult;

            IWSSession wsSession = baseObject as IWSSession;

            if (wsSession != null)
            {
                // The switch manager is suspended only around the connect or disconnect call and
                // resumed right after it.
                WSApplication.GetWSApplication().SuspendSwitchManager();

                bResult = true;

                ConnectDisconnectServer(wsSession, false, ref Cancel);

                wsSession = null;
                WSApplication.GetWSApplication().ResumeSwitchManager();

            }
            return bResult;
        }

        protected virtual bool IsWSOpenFiles(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            bool bResult = false;

            if (!(baseObject is IWSOpenFiles))
                return bResult;

            IWSOpenFiles wsOpenFiles = baseObject as IWSOpenFiles;

            if (wsOpenFiles != null)
            {
                bResult = true;
                // When the add-in could not connect in active-document integration mode, it sets
                // Cancel and clears CancelDefault without opening anything.
                if (_enumApplicationMode == EnumApplicationMode.IM_APP_MODE_UNABLE_TO_CONNECT &&
                    g_IntegrationMode == EnumIntegrationMode.IM_ACTIVEDOC_MODE)
                {
                    CancelDefault = false;
                    Cancel = true;
                }
                else
                {
                    // Passsing the Backstageview's Action accumulated parameters.
                    // This would include most recently filled MailMerge info..
                    if (wsOpenFiles is IWSBackstageViewAction)
                    {
                        IWSBackstageViewAction wsAction = wsOpenFiles as IWSBackstageViewAction;
                        // Backstage-view actions receive the accumulated _actionParams before the
                        // open starts.
                        wsAction.ActionParams = _actionParams;
                        wsAction = null;
                    }

                    WSApplication.GetWSApplication().SuspendSwitchManager();

                    OpenFromWorkSite(wsOpenFiles, ref Cancel, ref CancelDefault);

                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
                wsOpenFiles = null;
            }
            return bResult;
        }

        /// <summary>
        /// For a check-in object, the result starts as true and is replaced by
        /// CheckinDocumentToWorkSite's result only when ShouldAllowFileSaveOperation allows the
        /// save.
        /// </summary>
        protected virtual bool IsCheckinWSDocument(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault, string ID)
        {
            bool bResult = false;

            if (!(baseObject is IWSCheckinDocument))
                return bResult;

            IWSCheckinDocument wsCheckinDoc = baseObject as IWSCheckinDocument;
            if (wsCheckinDoc != null)
            {
                bResult = true;

                if (ShouldAllowFileSaveOperation())
                {
                    WSApplication.GetWSApplication().SuspendSwitchManager();

                    bResult = CheckinDocumentToWorkSite(wsCheckinDoc, ref Cancel, ref CancelDefault, ID);

                    wsCheckinDoc = null;

                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }
            return bResult;
        }

        private bool CheckinFixedFormatDocumentToWorkSite(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {
            bool bResult = false;

            if (!(baseObject is IWSCheckinDocument))
                return bResult;

            IWSCheckinDocument wsCheckinDoc = baseObject as IWSCheckinDocument;

            if (wsCheckinDoc != null)
            {
                bResult = true;

                if (ShouldAllowFileSaveOperation())
                {
                    // CancelDefault is cleared before the two early exits, so returning while
                    // embedded or with no open documents leaves the default action uncancelled.
                    CancelDefault = false;

                    if (_applicationHelper.IsOperatingInsideOtherContainer())
                    {
                        return false;
                    }

                    if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE) == 0)
                    {
                        return false;
                    }
                    
                    WSApplication.GetWSApplication().SuspendSwitchManager();

                    // CancelDefault is set again only once a save to the server is actually
                    // starting.
                    CancelDefault = true;

                    bResult = SaveFixedFormatDocToWorkSite(null, EnumCheckinDisposition.IM_DISP_KEEPCHECKEDOUT, EnumCheckinOption.IM_FILE_DOCUMENT, wsCheckinDoc, ref CancelDefault, ref Cancel);

                    wsCheckinDoc = null;

                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }

            return true;
        }

        #endregion
    }
}
#pragma warning restore 108
#pragma warning restore 618
#pragma warning restore 1591
