using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Windows.Forms;

using Microsoft.Office.Core;
using Microsoft.Win32;
using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.iManExtManagedUtil;
using Com.weldaVo.WorkSiteAddinInterfaces;

using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Contains all events implementation defined in Extender Class and manages all
    /// the different features of Custom Office Addins. It does registration, initializes
    /// WS helper objects/UI and handles different WS events raised out of Custom Office Addins.
    /// Finally, it does cleanup of allocated memory for COM objectss as well as providing methods for
    /// new COM reference need by member objects.
    /// </summary>
    public partial class WSCommandManager
    {
        #region Office UI Update

        internal virtual void UpdateOutlookMenubarOnStatusChange()
        {
            // Ribbon-based hosts have no command bars to update.
            if (_applicationHelper.IsRibbonControl()) return;
            // Outlook UpdateMenubarOnStatusChange: change the visible property of
            // the WorkSite email toolbar menu on the top (view->toolbars) and the WorkSite
            // attachment toolbar buttons connected with each attachment.

            bool bNonIntegratedOutlookEmailEditMode
                = _applicationHelper.IsOperatingInsideOtherContainer();

            // Every failure in this method is swallowed and the UI is left as it was.
            try
            {
                // 1. change the property of the email toolbar menu
                //----------------------------------------------------

                // 1.1 setup the email toolbar

                Microsoft.Office.Core.CommandBar cmdbarEmailToolBar =
                    _cmdBarHelper.GetCommandBar("WorkSite Email Toolbar");

                if (cmdbarEmailToolBar != null)
                {
                    // The toolbar and attachment buttons are shown only while editing inside
                    // another container and hidden otherwise.
                    cmdbarEmailToolBar.Visible = bNonIntegratedOutlookEmailEditMode;

                    // 1.2. setup the attachment toolbar buttons in the menubar

                    Microsoft.Office.Core.CommandBar cmbarMenubar =
                        _cmdBarHelper.GetCommandBar("Menu Bar");

                    // Without the menu bar the attachment buttons keep their state, though the
                    // toolbar visibility above has already changed.
                    if (cmbarMenubar == null)
                        return;

                    // 1.2.1 Find the toolbar buttons base on their Tag.
                    // Note that we hard-coded the ID of the "Edit" button 30005 here

                    Object oplMissing = System.Type.Missing;
                    // the id for the "Edit" button in Outlook 2003
                    Object obID = "30005";

                    Microsoft.Office.Core.CommandBarPopup objCommandBarEditPopup = null;
                    string strWorkSiteAttachmentBtnTag = "WorkSiteAttachmentTag";
                    try
                    {
                        // The popup is looked up by ID first. If the indexer throws, FindControl
                        // on the parent bar is tried. A second failure leaves the popup null and
                        // the buttons untouched.
                        objCommandBarEditPopup = (CommandBarPopup)cmbarMenubar.Controls[obID];
                    }
                    catch
                    {
                        try
                        {
                            objCommandBarEditPopup = (CommandBarPopup)cmbarMenubar.Controls.Parent.FindControl(oplMissing, obID, null, oplMissing, oplMissing);
                        }
                        catch
                        { ;}
                    }

                    if (objCommandBarEditPopup != null)
                    {
                        try
                        {
                            Microsoft.Office.Core.CommandBarButton objCommandBarButton = null;

                            // Any exception in the scan, such as a control that cannot be cast to
                            // a button, stops it and leaves later controls unchanged.
                            for (int i = 1; i <= objCommandBarEditPopup.Controls.Count; i++)
                            {
                                objCommandBarButton = (CommandBarButton)objCommandBarEditPopup.Controls[i];
                                // IndexOf matches the marker anywhere in the tag, so any tag
                                // containing "WorkSiteAttachmentTag" counts.
                                if ((objCommandBarButton != null) && (objCommandBarButton.Tag != null) && objCommandBarButton.Tag.IndexOf(strWorkSiteAttachmentBtnTag) >= 0)
                                {
                                    objCommandBarButton.Visible = bNonIntegratedOutlookEmailEditMode;

                                }//if index of
                            }//for Loop
                        }
                        catch
                        { ;}
                    }// if commandbarpopup


                }

            }
            catch
            { ;}

        }// end of function      

        internal virtual void OnHandlingPendingFiles(bool isOnShutDown)
        {
            LogHelper.Debug("OnHandlingPendingFiles starts isOnShutDown=" + isOnShutDown.ToString());

            if (isOnShutDown)
            {
                // Timers are stopped first on shutdown so their handlers do not fire while pending
                // documents are being closed.
                if (_startTimer != null) _startTimer.Stop();
                if (_uiTimer != null) _uiTimer.Stop();
            }


            // This check runs before taking the lock so nothing is locked when no document is
            // pending. The count is read again inside the lock.
            if (m_objPendingDocsHash == null || m_objPendingDocsHash.Count == 0) return;
            LogHelper.Debug("OnHandlingPendingFiles lock m_objPendingDocs");
            lock (_pendingLock)
            {
                // The loop runs once per entry counted from the hash, but entries are read from
                // the list. Both collections must hold the same documents for the index to line
                // up.
                int count = m_objPendingDocsHash.Count;

                int ic = 0;
                LogHelper.Debug("OnHandlingPendingFiles Count " + count.ToString());
                for (int i = 0; i < count; i++)
                {
                    PendingDoc pendingDoc = null;
                    try
                    {
                        // ic is a separate read index into m_objPendingDocs. It is stepped back
                        // after every removal so the next read lands on the entry that slid into
                        // the freed slot. A read past the end throws, is swallowed, and leaves
                        // pendingDoc null.
                        pendingDoc = (PendingDoc)m_objPendingDocs[ic++];
                    }
                    catch
                    {
                    }

                    if (pendingDoc != null)
                    {
                        LogHelper.Debug(string.Format("OnHandlingPendingFiles pendingDoc {0} i:{1} ic:{2}", pendingDoc.FullName, i, (ic - 1).ToString()));
                        if (!File.Exists(pendingDoc.FullName))//Switch user case we can remove the entry for close operation
                        {
                            try
                            {
                                // This swaps the extension for ".tmp", so "C:\Docs\123.docx" gives
                                // "C:\Docs\123.tmp". A name with no '.' makes Substring throw,
                                // which the catch only logs.
                                string tmpfile = pendingDoc.FullName.Substring(0, pendingDoc.FullName.LastIndexOf("."));
                                tmpfile += ".tmp";
                                if (File.Exists(tmpfile))
                                {
                                    File.Delete(tmpfile);
                                }
                            }
                            catch (Exception exp)
                            {
                                LogHelper.Debug("OnHandlingPendingFiles error " + exp.Message);
                            }
                            // The entry leaves both the hash and the list together so the two stay
                            // in step.
                            m_objPendingDocsHash.Remove(pendingDoc.FullName);
                            m_objPendingDocs.Remove(pendingDoc);
                            ic--;
                            LogHelper.Debug(string.Format("OnHandlingPendingFiles removing {0} as file doesnt exists ", pendingDoc.FullName));
                            continue;
                        }


                        object officeObject = _applicationHelper.GetOfficeObjectByFileName(pendingDoc.FullName);
                        if (officeObject == null)
                        {
                            // If the file is not in use, we should take care of the pending events as it may be closed mostly in all cases.
                            if (!_fileUtil.IsFileInUse(pendingDoc.FullName))
                            {
                                LogHelper.Debug(string.Format("OnHandlingPendingFiles - not in use trying to close {0}", pendingDoc.FullName));
                                FileClose(pendingDoc.FullName, pendingDoc.ReadOnly, pendingDoc.UndoCheckout, pendingDoc.NewVersionOrDocument, pendingDoc.ResetClipboard, pendingDoc.ForceAutoversionAfterClose, pendingDoc.SyncFileModifyTime);
                                // Stepping back here matches the removals below. That keeps the
                                // next read on the right slot only if FileClose drops this entry
                                // from m_objPendingDocs.
                                ic--;
                            }
                            else
                            {
                                // if file is still in use it, give the attempt chance to close the file again
                                pendingDoc.CloseAttempts++;
                                LogHelper.Debug("OnHandlingPendingFiles CloseAttempts " + pendingDoc.CloseAttempts.ToString());

                                // the msgbox is only shown on shutdown and not for read-only links
                                if (!_fileUtil.IsDocumentReadOnlyLink(pendingDoc.FullName) & isOnShutDown)
                                {
                                    LogHelper.Debug("OnHandlingPendingFiles showing msgbox couldn't close file in use " + pendingDoc.FullName);
                                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.FILECLOSE_FILEINUSE.Replace("%1", pendingDoc.FullName).Replace("\\n", System.Environment.NewLine), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE);
                                }
                                else
                                {
                                    LogHelper.Debug("OnHandlingPendingFiles msgbox is supressed for " + pendingDoc.FullName);
                                }

                                try
                                {
                                    //Delete the .tmp file.
                                    string tmpfile = pendingDoc.FullName.Substring(0, pendingDoc.FullName.LastIndexOf("."));
                                    tmpfile += ".tmp";
                                    if (File.Exists(tmpfile))
                                    {
                                        File.Delete(tmpfile);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    LogHelper.Debug("OnHandlingPendingFiles error " + exp.Message);
                                }

                                LogHelper.Debug(string.Format("*** OnHandlingPendingFiles - couldn't close pending {0} as it still in use", pendingDoc.FullName));

                                // if shut down has happened, stop giving chance to close pending doc, as excel seems to be busy.
                                if (isOnShutDown)
                                {
                                    // On shutdown there is no later pass, so the entry is dropped
                                    // even though the file could not be closed.
                                    m_objPendingDocsHash.Remove(pendingDoc.FullName);
                                    m_objPendingDocs.Remove(pendingDoc);
                                    ic--;
                                }
                                else //give a chance to close the document
                                {
                                    // ic is not stepped back, so the entry stays in place for a
                                    // later pass and the next iteration reads the following one.
                                    continue;
                                }
                            }

                        }
                        else
                        {
                            LogHelper.Debug("OnHandlingPendingFiles officeObject is not null");
                            // The document is still open in the office program, so the entry stays
                            // pending and only the COM reference obtained for the check is
                            // released.
                            _applicationHelper.ComRelease(officeObject);
                        }

                    } //if pendingDoc is not null.
                    else
                    {
                        LogHelper.Debug("OnHandlingPendingFiles pendingDoc is null");
                    }
                }
            }//End Lock
        }

        internal virtual void CleanupLeftoutFiles()
        {
            LogHelper.Debug("CleanupLeftoutFiles 01");
            if (m_FilesToCleanupOnClose == null) return;
            if (m_FilesToCleanupOnClose.Count > 0)
            {
                try
                {
                    IDictionaryEnumerator en = m_FilesToCleanupOnClose.GetEnumerator();
                    while (en != null && en.MoveNext())
                    {
                        string fileName = en.Value.ToString();
                        LogHelper.Debug("CleanupLeftoutFiles 04 " + fileName);
                        if (!File.Exists(fileName))
                        {
                            // Entries are removed using their value, so the scan can end only if
                            // each key equals its stored file name.
                            m_FilesToCleanupOnClose.Remove(fileName);
                            // A Hashtable enumerator is invalid once the table changes, so the
                            // scan restarts from the first entry after every removal. Files
                            // already skipped as in use are checked again.
                            en = m_FilesToCleanupOnClose.GetEnumerator();
                            continue;
                        }

                        // Files still in use or not recognised as store documents stay listed for
                        // a later call.
                        if (_fileUtil.IsFileInUse(fileName) || !_fileUtil.IsWorkSiteDocument(fileName))
                            continue;

                        if (_fileUtil.IsReadOnly(fileName))
                        {
                            LogHelper.Debug("CleanupLeftoutFiles 07");
                            Com.weldaVo.WorkSiteAddinInterfaces.WSFile wsfile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile();
                            wsfile.FullName = fileName;
                            wsfile.ReadOnly = true;
                            wsfile.UndoCheckout = false;
                            wsfile.NewVersionOrDocument = false;
                            wsfile.ForceAutoversionAfterClose = false;
                            wsfile.SyncFileModifyTime = false;
                            // A read-only copy is first offered back to the store. Only if that
                            // fails is it moved to the echo location and given portable cleanup.
                            // Either way it leaves the list.
                            if (!this.AttemptToUpdateWSFile(ref wsfile))
                            {
                                LogHelper.Debug("CleanupLeftoutFiles 08" + fileName);
                                _miscUtils.MoveDocumentToEcho(fileName);
                                _miscUtils.DoPortableCleanup(fileName);
                            }
                            m_FilesToCleanupOnClose.Remove(fileName);
                            en = m_FilesToCleanupOnClose.GetEnumerator();
                        }
                        else
                        {
                            // The entry is not removed here, so it stays listed after the close
                            // request.
                            RequestClose(fileName, false, false, false, false);
                        }
                    }
                }
                catch (Exception oExcep)
                {
                    // An exception ends the scan, so later entries wait for the next call. The
                    // error is logged and shown to the user.
                    LogHelper.PublishException(ExceptionType.GENERIC_MODULE_ERROR, oExcep, string.Empty);
                    string strAppName = LocalizableResources.ERROR_CLEANUPFILES;
                    using (new EnableThemingInScope(true))
                    {
                        // this condition is applicable only when WorkSite Op is disabled, WSMessageBoxExp function will not get invoked.
                        WSMessageBox.Show(strAppName + System.Environment.NewLine, oExcep.GetType().ToString() + System.Environment.NewLine + oExcep.Message, ExceptionHelper.GetCompleteStackTrace(oExcep));
                    }
                }
            }
        }

        internal virtual void CleanupLeftoutFile(string fileName)
        {
            LogHelper.Debug("CleanupLeftoutFile 01");
            if (m_FilesToCleanupOnClose == null
                || string.IsNullOrEmpty(fileName))
            {
                return;
            }
            if (m_FilesToCleanupOnClose.Count > 0)
            {
                try
                {
                    // Files not in the list are ignored. A listed file that is in use or not a
                    // store document stays listed.
                    if (m_FilesToCleanupOnClose.Contains(fileName))
                    {
                        // Remove the file from the list if it is not available
                        if (!File.Exists(fileName))
                        {
                            LogHelper.Debug("CleanupLeftoutFile fileName " + fileName);
                            m_FilesToCleanupOnClose.Remove(fileName);
                        }
                        // If the file in use or a WorkSite file do not do any thing   
                        else if (!_fileUtil.IsFileInUse(fileName) && _fileUtil.IsWorkSiteDocument(fileName))
                        {
                            // Unlike CleanupLeftoutFiles, a read-only file goes straight to the
                            // echo location without first trying AttemptToUpdateWSFile.
                            if (_fileUtil.IsReadOnly(fileName))
                            {
                                LogHelper.Debug("CleanupLeftoutFile MoveDocumentToEcho");
                                _miscUtils.MoveDocumentToEcho(fileName);
                                _miscUtils.DoPortableCleanup(fileName);
                                m_FilesToCleanupOnClose.Remove(fileName);
                            }
                            // Give request close for the file
                            else
                            {
                                LogHelper.Debug("CleanupLeftoutFiles RequestClose");
                                RequestClose(fileName, false, false, false, false);
                            }
                        }
                    }

                    LogHelper.Debug("CleanupLeftoutFile CleanupLeftoutFile end");
                }
                catch (Exception oExcep)
                {
                    LogHelper.PublishException(ExceptionType.GENERIC_MODULE_ERROR, oExcep, string.Empty);
                    string strAppName = LocalizableResources.ERROR_CLEANUPFILES;
                    using (new EnableThemingInScope(true))
                    {
                        // this condition is applicable only when WorkSite Op is disabled, WSMessageBoxExp function will not get invoked.
                        WSMessageBox.Show(strAppName + Environment.NewLine,
                            oExcep.GetType().ToString() + Environment.NewLine + oExcep.Message,
                            ExceptionHelper.GetCompleteStackTrace(oExcep));
                    }
                }
            }
        }

        internal virtual void RemoveFileFromLeftoutFiles(string fileName)
        {
            if (m_FilesToCleanupOnClose == null || m_FilesToCleanupOnClose.Count == 0) return;
            if (m_FilesToCleanupOnClose.Contains(fileName))
            {
                m_FilesToCleanupOnClose.Remove(fileName);
            }

        }


        internal virtual void UpdateGlobalCache(object wsCache)
        {
            WSCache _wsCache = (Com.weldaVo.WorkSiteAddinInterfaces.WSCache)wsCache;
            // Only a cache owned under KEY_GLOBAL_CACHE replaces the global one. Null is ignored,
            // and an object of another type makes the cast throw.
            if (_wsCache != null && _wsCache.IsWSCacheOwner(KEY_GLOBAL_CACHE))
            {
                g_GlobalCache = _wsCache;
                // Only NOT_SETUP is promoted, and only once a logged-on user is present in the
                // cache. Other modes are kept.
                if (_enumApplicationMode == EnumApplicationMode.NOT_SETUP
                    && g_GlobalCache.ItemByName("LoggedOnUser") != null)
                {
                    _enumApplicationMode = EnumApplicationMode.CONNECTED;
                }
            }
        }

        internal virtual void CleanupAllObjects()
        {
            // Any exception skips all remaining steps without logging, so later timers and caches
            // may be left as they are.
            try
            {
                //clear the worksite Extensibility object to Global CACHE WS_IMEXT_WSO_EXTENSIBILITY_KEY

                if (g_GlobalCache != null)
                {
                    // The extensibility object is withdrawn from the shared cache first so other
                    // components stop finding it during teardown.
                    g_GlobalCache.RemoveProtectedObjectByName
                    (KEY_WORKSITE_EXTENSIBILITY, "brameZaensibility");
                }

                this.ResetMailMerge();
                //Unhook toolbars
                CleanUpCustomizedCmdGroupAndButtons();
                //Reset the registration Manager
                g_RegMgr = null;

                // These caches are cleared only after toolbar cleanup, which looks up the popups,
                // command bars and buttons to delete in them.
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
                //release these object to enable it run during shut down time
                m_FileSaveBtn = null;
                m_FilePrintBtn = null;

                if (_miscUtils != null)
                    _miscUtils.CleanupCachedComponents();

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

                if (m_ProtectedFilesToClose != null)
                {
                    m_ProtectedFilesToClose.Clear();
                }

                g_objWSExtensibility = null;

                if (_wsProfileInfoHandler != null)
                {

                    _wsProfileInfoHandler = null;
                }
                if (_wsFileCloseHandler != null)
                {
                    _wsFileCloseHandler = null;

                }
            }
            catch
            { ;}
        } // end of function

        internal virtual void CleanUpCustomizedCmdGroupAndButtons()
        {
            //main cleanup

            if (_applicationHelper == null || _applicationHelper.IsRibbonControl()) return;
            // Ribbon hosts have no command bar controls of this kind, so nothing is removed for
            // them.
            if (_wsCombarGroups == null) return;


            for (int i = 0; i < _wsCombarGroups.Count; i++)
            {
                Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandGroup wsCommandBarGroup = _wsCombarGroups.ItemByIndex(i);

                // Clean up all child command groups first
                this.CleanUpCustomizedCmdGroups(wsCommandBarGroup.WSCommandGroups);

                // Clean up all child command buttons second
                this.CleanUpCustomizedCmdButtons(wsCommandBarGroup.WSCommandButtons);

                // Clean up parent command group
                this.RemoveGroupFromTheCollection(wsCommandBarGroup);
            }
        }

        protected virtual void CleanUpCustomizedCmdGroups(Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandGroups wsGroups)
        {
            //recursive internal function
            //childcmmand cleanup
            if (wsGroups == null) return;

            if (_applicationHelper == null || _applicationHelper.IsRibbonControl()) return;

            // This recurses depth first, so the deepest groups and their buttons are removed
            // before the group that holds them.
            IEnumerator en = wsGroups.GetEnumerator();
            while (en.MoveNext())
            {
                Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandGroup wsSubGroup = (Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandGroup)en.Current;

                // Clean up the child command groups 
                CleanUpCustomizedCmdGroups(wsSubGroup.WSCommandGroups);

                // Clean up the child command buttons and remove from the collection
                CleanUpCustomizedCmdButtons(wsSubGroup.WSCommandButtons);

                // Clean up the child command group and remove from the collection
                RemoveGroupFromTheCollection(wsSubGroup);
            }

        }

        protected virtual void RemoveGroupFromTheCollection(Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandGroup wsGroup)
        {

            if (wsGroup == null) return;
            // Groups with an IdMso stand for built-in Office menus and are left alone. A group
            // with no Id cannot be found in the caches.
            if ((wsGroup.IdMso != null) ||
                (wsGroup.Id == null))
            {
                //skip this if we have idmso specified or any other like File
                return;
            }

            if (_applicationHelper.IsRibbonControl()) return;

            // Release popup control
            try
            {
                if (m_OffCmdPopups.Contains(wsGroup.Id))
                {
                    Microsoft.Office.Core.CommandBarPopup oCmdPopup =
                        _cmdBarHelper.GetPopupMenu(wsGroup);
                    if (oCmdPopup != null)
                    {
                        // Delete all menu items individually before deleting the menu
                        while (oCmdPopup.Controls.Count > 0)
                        {
                            // Office command bar Controls are 1-based, so Controls[Count] is the
                            // last item. Deleting from the end keeps the remaining indexes stable
                            // until the popup is empty.
                            oCmdPopup.Controls[(object)oCmdPopup.Controls.Count].Delete(missing);

                        }
                        oCmdPopup.Delete(missing);
                        oCmdPopup = null;
                    }


                    m_OffCmdPopups.Remove(wsGroup.Id);
                }
            }
            catch (Exception e)
            {
                //Just trap the error and use this variable
                _logEvent.LogWarningEvent("RemovePopupFromTheCollection: " + wsGroup.Id + ">: " + e.ToString());
            }

            // Release toolbar/command bar
            try
            {
                // This block has its own try, so a failure removing the popup above does not
                // prevent removing the command bar.
                if (m_OffCommandBars.Contains(wsGroup.Id))
                {
                    int iIdx = m_OffCommandBars.IndexOf(wsGroup.Id);
                    if (iIdx >= 0)
                    {
                        Microsoft.Office.Core.CommandBar oCommandBar = _cmdBarHelper.GetCommandBar(wsGroup.Id);
                        if (oCommandBar != null)
                        {
                            // Delete all menu items individually before deleting the menu
                            while (oCommandBar.Controls.Count > 0)
                            {
                                // As with popups, items are deleted from the last one so indexes
                                // stay stable until the bar is empty.
                                oCommandBar.Controls[(object)oCommandBar.Controls.Count].Delete(missing);

                            }

                            oCommandBar.Delete();
                            oCommandBar = null;
                        }

                        // m_OffCommandBars is positional, so the entry is removed by the index
                        // found above.
                        m_OffCommandBars.RemoveAt(iIdx);
                    }
                }
            }
            catch (Exception e)
            {
                //Just trap the error and use this variable
                _logEvent.LogWarningEvent("RemoveToolbarFromTheCollection: " + wsGroup.Id + ">: " + e.ToString());
            }

        } // end of function

        /// <summary>
        /// Cleans customized menu buttons and controls from OA
        /// </summary>
        /// <param name="wsButtons"></param>
        protected virtual void CleanUpCustomizedCmdButtons(Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandButtons wsButtons)
        {
            if (wsButtons == null) return;

            if (_applicationHelper.IsRibbonControl()) return;
            IEnumerator en = wsButtons.GetEnumerator();
            // One try covers the whole loop, so an exception leaves the remaining buttons in
            // place.
            try
            {
                while (en.MoveNext())
                {
                    Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandButton wsButton =
                        (Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandButton)en.Current;

                    // Remove the customized command button from the UpdateUIElements cache
                    if ((wsButton.IdMso != null) &&
                        m_OffWSAddinsButtonsCache.ContainsKey(wsButton.IdMso))
                    {
                        // Because of the else-if, at most one cache key is removed per button, and
                        // IdMso wins over Id.
                        m_OffWSAddinsButtonsCache.Remove(wsButton.IdMso);
                    }
                    else if ((wsButton.Id != null) &&
                        m_OffWSAddinsButtonsCache.ContainsKey(wsButton.Id))
                    {
                        m_OffWSAddinsButtonsCache.Remove(wsButton.Id);
                    }

                    // Remove the button if this was created and available in the collection
                    if (((wsButton.IdMso != null) && (m_OffCmdButtons.Contains(wsButton.IdMso))))
                    {
                        Microsoft.Office.Core.CommandBarControl oCtrlCustomCmdButton =
                            _cmdBarHelper.GetCommandBarControl(wsButton);
                        if (oCtrlCustomCmdButton != null)
                        {
                            // Built-in controls named by IdMso are reset to their Office defaults
                            // rather than deleted. Controls named only by Id are deleted below.
                            oCtrlCustomCmdButton.Reset();
                        }

                        // Remove the button from the collection.
                        m_OffCmdButtons.Remove(wsButton.IdMso);
                    }
                    else if (((wsButton.Id != null) && (m_OffCmdButtons.Contains(wsButton.Id))))
                    {
                        Microsoft.Office.Core.CommandBarControl oCtrlCustomCmdButton =
                            _cmdBarHelper.GetCommandBarControl(wsButton);
                        if (oCtrlCustomCmdButton != null)
                        {
                            oCtrlCustomCmdButton.Delete(missing);
                        }

                        // Remove the button from the collection.
                        m_OffCmdButtons.Remove(wsButton.Id);
                    }
                }
            }
            catch (Exception e)
            {
                //Just trap the error and use this variable
                _logEvent.LogWarningEvent("CleanUpCustomizedCmdButtons: " + e.ToString());
            }

        }//CleanUpCustomizedCmdButtons

        internal virtual MiscUtils GetMiscUtils()
        {
            // The current global cache is pushed into the utilities on every call, so callers see
            // it even after UpdateGlobalCache swapped it.
            if (_miscUtils != null && g_GlobalCache != null)
                _miscUtils.SetGlobalCache(g_GlobalCache);
            return _miscUtils;
        }


        /// <summary>
        /// This method returns the current EnumApplicationMode.
        /// </summary>
        /// <returns>EnumApplicationMode</returns>
        internal virtual EnumApplicationMode GetConnectionMode()
        {
            return _enumApplicationMode;
        }

        internal virtual Com.weldaVo.WorkSiteAddinInterfaces.WorksitePropertiesBarEvent
            GetWSPropertiesBarEvent()
        {

            return _wsPrBar;
        }

        internal virtual Com.weldaVo.WorkSiteAddinInterfaces.brameZaensibility GetWSExtensibility()
        {
            // Options and mode are copied in on every call so the object reflects the session at
            // the moment it is handed out.
            if (g_objWSExtensibility != null)
            {
                //WORKSITEEVENTS_00190: Update the current session properties into this extensibility object
                g_objWSExtensibility.WSOptions = _wsOptions;
                g_objWSExtensibility.ApplicationMode = this._enumApplicationMode;
            }

            return g_objWSExtensibility;
        }

        internal virtual Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibility
            GetWSExtensibilityPlus()
        {
            // The extended object is created once and wraps the base extensibility object as its
            // sink.
            if (g_objWSExtensibilityPlus == null)
            {
                g_objWSExtensibilityPlus =
                    new Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibilityClass();

                Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibility1
                    wsExtEx1 =
                    g_objWSExtensibilityPlus as
                     Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibility1;

                wsExtEx1.SetSink(GetWSExtensibility());
            }

            //subscribe for onsnap connect event
            g_objWSExtensibility.OnSnapConnect -=
                new EventHandler(OnSnapConnect);
            g_objWSExtensibility.OnSnapConnect +=
                new EventHandler(OnSnapConnect);

            return g_objWSExtensibilityPlus;
        }

        internal virtual void ExtensibilitySetDMSContext()
        {
            // Connected and disconnected modes register the DMS as "NRTDMS". The
            // encryption-unavailable mode registers the same object as "PortableNRTSession". Any
            // other mode sets nothing.
            switch (_enumApplicationMode)
            {
                case EnumApplicationMode.CONNECTED:
                case EnumApplicationMode.DISCONNECTED:
                    g_objWSExtensibility.SetContextItem
                        ("NRTDMS",
                        WSApplication.GetWSApplication().DMS);
                    break;

                case EnumApplicationMode.DISCONN_ENCRYPTION_NOT_AVAILABLE:
                    g_objWSExtensibility.SetContextItem
                        ("PortableNRTSession",
                        WSApplication.GetWSApplication().DMS);
                    break;


            }


        }// end of function

        /// <summary>
        /// return the global cache object
        /// </summary>
        internal virtual Com.weldaVo.WorkSiteAddinInterfaces.WSCache GetGlobalWSCache()
        {
            return g_GlobalCache;
        }

        /// <summary>
        /// return the WSOptions property which contains information about the current WS session
        /// (such as WSOptions.CurrentSession, and WSOptions.Currentpassword)
        /// </summary>
        internal virtual Com.weldaVo.WorkSiteAddinInterfaces.WSOptions GetWSOptions()
        {
            return _wsOptions;
        }

        /// <summary>
        /// return the WSEvents property which contains information about the events fired in Office
        /// </summary>
        internal virtual Com.weldaVo.WorkSiteAddinInterfaces.WSEvents GetWSEvents()
        {
            return _wsEvents;
        }

        internal virtual bool IsRibbonControl()
        {
            return _applicationHelper.IsRibbonControl();
        }

        #endregion

        #region WorkSitemenu buttons event handler
        /// <summary>
        /// Invoked whenever a menu item is clicked.  This procedure calls the procedure
        /// for the command executes.
        /// 
        /// <param name="Ctrl">A CommandBarButton object that received the click.</param>
        /// <param name="CancelDefault">A value that determines whether the default
        /// handler for the button will be called</param>
        ///</summary>
        private void oBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            oBtn_Click_Overridable(Ctrl, ref CancelDefault);
        }

        /// <summary>
        /// Invoked whenever a menu item is clicked.  This procedure calls the procedure
        /// for the command executes.
        /// 
        /// <param name="Ctrl">A CommandBarButton object that received the click.</param>
        /// <param name="CancelDefault">A value that determines whether the default
        /// handler for the button will be called</param>
        ///</summary>
        protected virtual void oBtn_Click_Overridable(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            string strID = Ctrl.Tag;

            // The tag is the lookup key into m_wsCombarButtons. Untagged buttons fall back to
            // their numeric Id as text, so Id 30005 becomes "30005".
            if (Ctrl.Tag == null || Ctrl.Tag.Length == 0)
            {
                //Tag is not set, use the id instead.
                strID = Ctrl.Id.ToString();
            }

            //Execute the code and do whatever it is supposed to do.
            Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandButton wsButton =
                (Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandButton)m_wsCombarButtons.ItemByName(strID);

            // Without an OnAction the handler returns with CancelDefault untouched, so the office
            // program's own action still runs.
            if (wsButton.OnAction == null || wsButton.OnAction.Length == 0) return;

            // Inside another container, buttons that repurpose built-in controls do nothing.
            if (_applicationHelper.IsOperatingInsideOtherContainer() && wsButton.IdMso != null) return;
            //default parameter is an empty string

            string strParameter = "";

            // A button without its own assembly name uses its parent group's.
            string onActionAssemblyName = wsButton.AssemblyName != null ? wsButton.AssemblyName : wsButton.Parent.AssemblyName;
            OnWorkSiteAction(
                onActionAssemblyName,
                wsButton.OnAction,
                strParameter,
                ref CancelDefault);
        }
        #endregion WorkSitemenu buttons event handler

        #region MailMerge functions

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
            //Reloads the MM database and resets the variable is there is a MM Doc open.
            if (_wsMailMerge != null)
            {
                // Only the reference is dropped; nothing is reloaded here.
                _wsMailMerge = null;
            }

        }

        #endregion mail merge functions

        #region ************* WSBx events handler ***************
        //note - WSBx events no longer get called from Word 10 or Word 11.
        //these move to the document wrapper sink.

        /// <summary>
        /// serves as the event sink for the WS session object.
        /// </summary>
        ///<param name="baseObject">The WS session object.</param>
        ///<param name="Cancel">Abort event.</param>
        protected virtual bool IsWSSession(Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject, ref bool Cancel)
        {

            bool bIsWSSession = false;

            // Other object types return false so the caller can try the next handler.
            if (!(baseObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSSession)) return bIsWSSession;

            Com.weldaVo.WorkSiteAddinInterfaces.IWSSession icoWSSession =
                baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSSession;

            // Window activation switching is suspended while connecting or disconnecting and
            // resumed afterwards.
            if (icoWSSession != null)
            {

                // Suspend Window activation while we are handling connect and disconnect
                WSApplication.GetWSApplication().SuspendSwitchManager();

                bIsWSSession = true;

                ConnectDisconnectServer(icoWSSession, false, ref Cancel);

                icoWSSession = null;

                // Restart Window activation
                WSApplication.GetWSApplication().ResumeSwitchManager();
            }
            return bIsWSSession;
        }


        /// <summary>
        /// Serves as the event sink for the WSOpenFiles object.
        /// </summary>
        ///<param name="baseObject">The WS open file object.</param>
        ///<param name="Cancel">Abort event.</param>
        protected virtual bool IsWSOpenFiles(
            Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
        {

            bool bIsWSOpenFiles = false;

            if (!(baseObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSOpenFiles)) return bIsWSOpenFiles;

            Com.weldaVo.WorkSiteAddinInterfaces.IWSOpenFiles icoWSOpenFiles =
                baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSOpenFiles;

            if (icoWSOpenFiles != null)
            {
                bIsWSOpenFiles = true;
                //in portable disconnected state with integrated mode the open is cancelled
                if (_enumApplicationMode == EnumApplicationMode.PORTABLE_DISCONNECTED_STATE &&
                    g_IntegrationMode == EnumIntegrationMode.INTEGRATED)
                {
                    // Cancel stops the store open, while CancelDefault stays false so the office
                    // program's own handler is not suppressed.
                    CancelDefault = false;
                    Cancel = true;
                }
                else
                {
                    // Setup the host info to be used by model dialog for back stage views
                    if (icoWSOpenFiles is Com.weldaVo.WorkSiteAddinInterfaces.IWSBackstageViewAction)
                    {
                        Com.weldaVo.WorkSiteAddinInterfaces.IWSBackstageViewAction backstageViewAction =
                            icoWSOpenFiles as Com.weldaVo.WorkSiteAddinInterfaces.IWSBackstageViewAction;
                        backstageViewAction.ActionParams = _actionParams;
                        backstageViewAction = null;
                    }

                    // Suspend Window activation while we are handling Open
                    WSApplication.GetWSApplication().SuspendSwitchManager();

                    OpenFromWorkSite(icoWSOpenFiles, ref Cancel, ref CancelDefault);

                    // Restart Window activation
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
                icoWSOpenFiles = null;
            }
            return bIsWSOpenFiles;
        }

        /// <summary>
        /// serves as the event sink for the WSCheckinDocument object
        /// </summary>
        ///<param name="baseObject">The WS checkin document object.</param>
        ///<param name="Cancel">Abort event.</param>
        protected virtual bool IsCheckinWSDocument(Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject,
            ref bool Cancel, ref bool CancelDefault, string ID)
        {

            bool bIsWSCheckinDocument = false;

            if (!(baseObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument)) return
                bIsWSCheckinDocument;

            Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument icoWSCheckinDocument =
                baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument;

            if (icoWSCheckinDocument != null)
            {
                // True is returned as soon as the object matches, even when saving is not allowed.
                // Otherwise the check-in result replaces it.
                bIsWSCheckinDocument = true;

                if (ShouldAllowFileSaveOperation())
                {
                    // Suspend Window activation while we are handling save
                    WSApplication.GetWSApplication().SuspendSwitchManager();

                    bIsWSCheckinDocument =
                        CheckinDocumentToWorkSite(icoWSCheckinDocument, ref Cancel, ref CancelDefault, ID);
                    icoWSCheckinDocument = null;

                    // Restart Window activation
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
            }
            return bIsWSCheckinDocument;
        }

        private bool CheckinFixedFormatDocumentToWorkSite(Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface baseObject,
          ref bool Cancel, ref bool CancelDefault)
        {

            bool bIsWSCheckinDocument = false;

            if (!(baseObject is Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument)) return bIsWSCheckinDocument;

            Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument icoWSCheckinDocument =
                baseObject as Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument;

            if (icoWSCheckinDocument != null)
            {
                bIsWSCheckinDocument = true;

                if (ShouldAllowFileSaveOperation())
                {
                    // CancelDefault stays false on the early exits below so the office program's
                    // own save runs. It becomes true only once the save is handed to the store.
                    CancelDefault = false;

                    //if in integrated mode in non outlook environment - dont allow a save on no files open 
                    if (_applicationHelper.IsOperatingInsideOtherContainer())
                    {
                        return false;
                    }
                    // With no open document there is nothing to save.
                    if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE) == 0)
                    {
                        return false;
                    }

                    // Suspend Window activation while we are handling save
                    WSApplication.GetWSApplication().SuspendSwitchManager();

                    CancelDefault = true;

                    bIsWSCheckinDocument = SaveFixedFormatDocToWorkSite(null,
                       EnumCheckinDisposition.AS_CURRENT_VERSION, EnumCheckinOption.GENERAL, icoWSCheckinDocument, ref CancelDefault, ref Cancel);
                    icoWSCheckinDocument = null;

                    // Restart Window activation
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                }
                else
                {
                    return true;
                }
            }
            return true;
        }
        #endregion
    }
}
