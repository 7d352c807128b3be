/*
 * Toolbar handlers that open WorkSite property and filing dialogs, jump to a folder, remove filing
 * suggestions, notify a background window, show help and run a filing command from a clicked
 * button. Each COM command follows the same pattern: fill a ContextItems bag with the DMS, the
 * parent window handle and item identifiers, then call Initialize and Execute, and release the
 * objects in finally where the code does so. The DMS fields m_oDms, m_oOffSiteDMS and
 * m_oOffsiteLocalDMS are shared and filled lazily, so a handler checks them again after GetDMS
 * before use. FileAction_Click ties the steps together: it raises the file event, runs the bulk
 * loader, updates the filed or queued icon, then returns focus to Outlook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using Interop.quadeZo;
using Interop.zalneLio;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Runtime.InteropServices;
using weldaVo.Worksite.Common.EmailAssist;
using DevComponents.DotNetBar;
using EMM;

namespace DalvaVel {
    public partial class FilingToolbar : UserControl {

        /// <summary>
        /// Opens the WorkSite properties dialog for the item from GetSelectedDocumentID, and does
        /// nothing unless bIsFileSite is true. Exceptions are logged, and the dialog and context
        /// COM objects are released in finally even on failure; oDms is not released here.
        /// </summary>
        private void ShowWorkSiteProperties(bool bIsFileSite)
        {
            Interop.quadeZo.WorkSiteProperties oFileSiteProperty = null;
            Com.Jaldenex.Worksite.iManExt.ContextItems oContext = null;
            IManDMS oDms = null;
            try
            {
                var sMoniker = "";
                if (!bIsFileSite)
                {
                    return;
                }
                // Creates the shared DMS only on first use; the second null check covers GetDMS
                // failing, so the method quits without a dialog.
                if (m_oDms == null)//no dms created - create now
                {
                    GetDMS();
                }
                if (m_oDms == null)
                {
                    return;
                }
                // Offsite mode is refreshed before GetAppModeEx is read, so the mode test below
                // sees the current state.
                GetOffSiteMode(true);
                var enumOnlineMode = m_oDms.GetAppModeEx();
                // In ONLINE_LOCAL mode with an offsite DMS present, the dialog runs against the
                // offsite DMS instead of the online one.
                if (enumOnlineMode == (int)Com.Jaldenex.Worksite.iManExt.enumAppMode.ONLINE_LOCAL &&
                    m_oOffSiteDMS != null)
                {
                    oDms = m_oDms.GetOffSiteDMS();
                    enumOnlineMode = (int)Com.Jaldenex.Worksite.iManExt.enumAppMode.OFFLINE;
                }
                else
                {
                    oDms = m_oDms.GetDMS;
                }
                if (oDms != null)
                {
                    oFileSiteProperty = new Interop.quadeZo.WorkSiteProperties();
                    oContext = new Com.Jaldenex.Worksite.iManExt.ContextItems();
                    oContext.Add(Constants.IMANDMS, oDms);
                    oContext.Add(Constants.PARENTWINDOW, Handle);
                    //this is redundant but used in iManExt.WorkSiteProperties class 
                    oContext.Add(Constants.OFFSITEDMS, m_oOffSiteDMS);
                    // The selected document id is passed under a fixed key name, which the
                    // properties command reads from the context.
                    sMoniker = GetSelectedDocumentID();
                    oContext.Add("quadeZo.SelectedDocumentID", sMoniker);
                    oFileSiteProperty.Initialize(oContext as Interop.quadeZo.IContextItems);
                    oFileSiteProperty.Execute();
                }
            }
            catch (Exception oExc)
            {
                m_oLog.Add(1, "Exception - " + oExc.Message, "ShowWorkSiteProperties");
            }
            finally
            {
                if (oFileSiteProperty != null)
                {
                    Marshal.ReleaseComObject(oFileSiteProperty);
                    oFileSiteProperty = null;
                }
                if (oContext != null)
                {
                    Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
            }
        }

        /// <summary>
        /// Opens the filing properties dialog. A file-site selection goes to ShowWorkSiteProperties
        /// instead. For a mail item, the dialog is given the filed document moniker, or else a
        /// WorkSite GUID header, or else the raw MAPI object. Errors, including the two "Could not
        /// get" exceptions thrown below, are logged with their stack trace and never reach the
        /// caller.
        /// </summary>
        private void FilingProperties_Click(bool bIsFileSite)
        {
            Interop.quadeZo.FilingPropertiesCmd oFilingCmd = null;
            Com.Jaldenex.Worksite.iManExt.ContextItems oContext = null;
            string sMoniker = string.Empty;
            string sWSGuid = string.Empty;
            string strSubject = string.Empty;
            try
            {
                if (bIsFileSite && m_bFileSiteSelected)
                {
                    ShowWorkSiteProperties(bIsFileSite);
                    return;
                }
                if (bIsFileSite && m_oMailItem != null)
                {
                    // A Redemption SafeMailItem wraps the Outlook item so that named MAPI
                    // properties can be looked up by name; an id of zero is treated as "property
                    // not present".
                    var redemptionMailItem = EMM.RedemptionLoader.new_SafeMailItem();
                    redemptionMailItem.Item = m_oMailItem;

                    int id = 0;
                    if ((id = redemptionMailItem.GetIDsFromNames(m_strNamedPropId, "FilingDocumentID")) != 0)
                    {
                        sMoniker = (string)redemptionMailItem[id];
                    }
                    // The x-wsguid header is read only when no FilingDocumentID moniker was found,
                    // so a moniker always takes precedence.
                    if (null == sMoniker || string.Empty == sMoniker)
                    {
                        if ((id = redemptionMailItem.GetIDsFromNames("{00020386-0000-0000-C000-000000000046}", "x-wsguid")) != 0)
                        {
                            sWSGuid = (string)redemptionMailItem[id];
                        }
                    }
                    strSubject = m_oMailItem.Subject;
                }

                oFilingCmd = new Interop.quadeZo.FilingPropertiesCmd();
                oContext = new Com.Jaldenex.Worksite.iManExt.ContextItems();
                // The DMS passed depends on the module's current app mode. In ONLINE mode it is
                // the online DMS, created lazily. In every other mode it is the offsite DMS, which
                // is built from m_oOffsiteLocalDMS if it is still missing and then kept in
                // m_oOffSiteDMS for later calls.
                if (Com.Jaldenex.Worksite.iManExt.enumAppMode.ONLINE == WorkSiteEmailManagement.ModuleState.Instance.CurrentAppMode)
                {
                    if (m_oDms == null)//no dms created - create now
                    {
                        GetDMS();
                    }
                    if (m_oDms == null)
                    {
                        throw new Exception("Could not get OnlineDMS");
                    }
                    oContext.Add(Constants.IMANDMS, m_oDms.GetDMS);
                }
                else
                {
                    if (m_oOffSiteDMS == null && m_oOffsiteLocalDMS != null)
                    {
                        m_oOffSiteDMS = m_oOffsiteLocalDMS.GetOffSiteDMS();
                    }
                    if (m_oOffSiteDMS == null)
                    {
                        throw new Exception("Could not get OfflineDMS");
                    }
                    oContext.Add(Constants.OFFSITEDMS, m_oOffSiteDMS);
                }
                oContext.Add(Constants.PARENTWINDOW, Handle);
                // Only one identifier is chosen in this chain: moniker first, then WSGUID, then
                // the mail item's MAPI object as the selected document.
                if (sMoniker != null && string.Empty != sMoniker)
                {
                    oContext.Add("quadeZo.ValidMonikerID", sMoniker);
                }
                else if (sWSGuid != null && string.Empty != sWSGuid)
                {
                    oContext.Add("quadeZo.ValidWSGUID", sWSGuid);
                }
                else if (m_oMailItem != null)
                {
                    oContext.Add("quadeZo.SelectedDocuments", m_oMailItem.MAPIOBJECT);
                }
                // When an inspector wrapper exists, SelectedDocuments is added here whatever
                // identifier the chain above chose.
                if (m_oMailItemWrapper != null && m_oMailItem != null)
                {
                    oContext.Add("quadeZo.SelectedDocuments", m_oMailItem.MAPIOBJECT);
                }

                if (!string.IsNullOrEmpty(strSubject))
                {
                    oContext.Add("quadeZo.SelectedItemSubject", strSubject);
                }

                // The submenu caption from resources is passed as AppName, so the dialog can show
                // it.
                oContext.Add("AppName", WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption);
                oFilingCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                oFilingCmd.Execute();
            }
            catch (Exception oExc)
            {
                m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Error, "Exception: " + oExc.StackTrace + oExc.Message, "FilingToolBar.FilingProperties_Click");
            }
            finally
            {
                if (oFilingCmd != null)
                {
                    Marshal.ReleaseComObject(oFilingCmd);
                    oFilingCmd = null;
                }
                if (oContext != null)
                {
                    Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
            }
        }

        /// <summary>
        /// Asks the ribbon link component to navigate to oFolder, with a wait cursor shown
        /// meanwhile. Which interop class is used depends on m_nOutlookVersion. The value equal to
        /// maxAttachmentsCount is checked first, then 15 and above, and any other version falls to
        /// NRTExchLib. A null folder does nothing, and the cursor is restored in finally.
        /// </summary>
        private void GOTOLocation(IManFolder oFolder)
        {
            Cursor oRestoreCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                if (oFolder != null)
                {
                    if (m_nOutlookVersion == maxAttachmentsCount)
                    {
                        Interop.imFileSite.imFileSiteRibbonLink oBulkLoader = new Interop.imFileSite.imFileSiteRibbonLink();
                        oBulkLoader.GoToLocation(oFolder);
                    }
                    else if (m_nOutlookVersion >= 15)//>=2013
                    {
                        Interop.imFileSiteEx.imFileSiteRibbonLink oBulkLoader = new Interop.imFileSiteEx.imFileSiteRibbonLink();
                        oBulkLoader.GoToLocation(oFolder);
                    }
                    else
                    {
                        Interop.NRTExchLib.NRTExchIWRibbonLink oBulkLoader = new Interop.NRTExchLib.NRTExchIWRibbonLink();
                        oBulkLoader.GoToLocation(oFolder);
                    }
                }
            }
            catch (Exception oExc)
            {
            }
            finally
            {
                Cursor = oRestoreCursor;
            }
        }

        /// <summary>
        /// Removes a filing suggestion for the mail item selected in the explorer, or for the open
        /// inspector's item. The folder comes from iManLocation if it is non-null, otherwise from
        /// the tree's selected node or m_oSelNode. It returns true once a removal call was made,
        /// whatever that call returned, and false when no mail item is found or an exception
        /// occurs.
        /// </summary>
        private bool RemoveSuggestion(ref IManFolder iManLocation)
        {
            bool bHideControl = false;
            // A local copy of this is needed because C# cannot pass this by ref, and the EFS
            // wrapper's RemoveSuggestion takes the toolbar as a ref argument.
            FilingToolbar voidThisArg = this;
            try
            {
                Microsoft.Office.Interop.Outlook.MailItem oMailItem = null;
                if (m_oExplorerWrapper != null)
                {
                    // Outlook selection collections are 1-based, so selection[1] is the first
                    // selected item; a non-mail item yields null through the as cast.
                    var selection = m_oExplorerWrapper.Explorer.Selection;
                    if (selection != null && 0 < selection.Count)
                    {
                        oMailItem = selection[1] as Microsoft.Office.Interop.Outlook.MailItem;
                    }
                }
                else if (m_oMailItemWrapper != null)
                {
                    oMailItem = m_oMailItem;
                }

                if (null != oMailItem)
                {
                    string sDatabase = "";
                    string sWorkspace = "";
                    string sFolder = "";
                    string sFolderId = "";
                    int nRetValue = 0;
                    string sLog = "";

                    m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, "Checking folder object...", "FilingToolbar.RemoveSuggestion");
                    if (iManLocation != null)
                    {
                        m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, "Found valid folder object", "FilingToolbar.RemoveSuggestion");
                        sDatabase = (null != iManLocation.Database) ? iManLocation.Database.Name : "";
                        sWorkspace = (null != iManLocation.Workspace) ? iManLocation.Workspace.Name : "";
                        sFolder = (null != iManLocation) ? iManLocation.Name : "";
                        // With a live folder object, the folder id and ObjectID moniker come
                        // straight from the folder, so no parsing is needed.
                        sFolderId = iManLocation.FolderID.ToString();
                        sLog = string.Format("Removing suggestion [{0}] for e-mail with subject [{1}]. Folder moniker = {2}", iManLocation.Name, oMailItem.Subject, iManLocation.ObjectID);
                        m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, sLog, "FilingToolbar.RemoveSuggestion");
                        nRetValue = m_oEfsWrapper.RemoveSuggestion(ref oMailItem, iManLocation.ObjectID, sDatabase,
                                    sWorkspace, sFolder, sFolderId, ref voidThisArg);
                        bHideControl = true;
                    }
                    else
                    {
                        m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, "Folder object is not valid...Checking selected node...", "FilingToolbar.RemoveSuggestion");
                        // The filing tree's current selection is consulted only when m_oSelNode is
                        // null; each hashtable value is read with ToString, so a missing key
                        // throws and the method returns false.
                        if (null == m_oSelNode && null != m_oFilingTree)
                        {
                            Hashtable hshNode = new Hashtable();
                            hshNode = m_oFilingTree.GetSelectedNode();
                            if (hshNode != null)
                            {
                                m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, "Found valid node from selected node...", "FilingToolbar.RemoveSuggestion");
                                sDatabase = hshNode[Constants.DATABSE].ToString();
                                sWorkspace = hshNode[Constants.WORKSPACE_NAME].ToString();
                                sFolder = hshNode[Constants.FOLDER_NAME].ToString();
                                string strFolderMoniker = hshNode[Constants.MONIKER].ToString();
                                // The folder id is cut from the moniker: the text after the last
                                // comma minus its final character. For example "x,42)" has its
                                // last comma at index 1, so Substring(2, 5 - 1 - 2) gives "42". A
                                // moniker with no comma leaves sFolderId empty.
                                int nIndex = strFolderMoniker.LastIndexOf(",");
                                if (nIndex >= 0)
                                {
                                    sFolderId = strFolderMoniker.Substring(nIndex + 1, strFolderMoniker.Length - nIndex - 2);
                                }
                                sLog = string.Format("Removing suggestion [{0}]\\...\\[{1}] for e-mail with subject [{2}]. Folder moniker = {3}", sWorkspace, sFolder, oMailItem.Subject, sFolderId);
                                m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, sLog, "FilingToolbar.RemoveSuggestion");
                                nRetValue = m_oEfsWrapper.RemoveSuggestion(ref oMailItem, strFolderMoniker, sDatabase, 
                                       sWorkspace, sFolder, sFolderId, ref voidThisArg);
                                bHideControl = true;
                            }
                        }

                        // The same removal as above, taking its values from m_oSelNode, with the
                        // same moniker parsing.
                        if (null != m_oSelNode)
                        {
                            m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, "Found valid node...", "FilingToolbar.RemoveSuggestion");
                            sDatabase = m_oSelNode[Constants.DATABSE].ToString();
                            sWorkspace = m_oSelNode[Constants.WORKSPACE_NAME].ToString();
                            sFolder = m_oSelNode[Constants.FOLDER_NAME].ToString();
                            string strFolderMoniker = m_oSelNode[Constants.MONIKER].ToString();
                            int nIndex = strFolderMoniker.LastIndexOf(",");
                            if (nIndex >= 0)
                            {
                                sFolderId = strFolderMoniker.Substring(nIndex + 1, strFolderMoniker.Length - nIndex - 2);
                            }
                            sLog = string.Format("Removing suggestion [{0}]\\...\\[{1}] for e-mail with subject [{2}]. Folder moniker = {3}", sWorkspace, sFolder, oMailItem.Subject, sFolderId);
                            m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Trace, sLog, "FilingToolbar.RemoveSuggestion");
                            nRetValue = m_oEfsWrapper.RemoveSuggestion(ref oMailItem, strFolderMoniker, sDatabase,
                                        sWorkspace, sFolder, sFolderId, ref voidThisArg);
                            bHideControl = true;
                        }
                    }

                    // A positive return from the EFS wrapper means a suggestion was removed. The
                    // remaining suggestions are then fetched again, filtered through GetResultsEx
                    // and pushed back into the tree, and the search box and its clear button are
                    // reset.
                    if (nRetValue > 0 && m_oEfsWrapper != null)
                    {
                        Hashtable[] hTable = m_oFilingTree.GetSuggestions(oMailItem);
                        List<Hashtable> stackTable = new List<Hashtable>();
                        // Passing -1 as the match count lets GetResultsEx fill it by reference;
                        // its value is not used afterwards here.
                        int nMatchCount = -1;
                        GetResultsEx(ref hTable, ref stackTable, ref nMatchCount);

                        if (null != stackTable)
                        {
                            m_oFilingTree.SetSuggestions(stackTable);
                        }

                        m_oTextBoxX1.Text = string.Empty;
                        m_oclearbutton.Visible = false;
                    }
                }
                else
                {
                    m_oLog.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Error, "Info: invalid MailItem object", "FilingToolBar.RemoveSuggestion");
                }

            }
            catch (System.Exception exc)
            {
                bHideControl = false;
                m_Log.Add((int)weldaVo.Worksite.Common.EmailAssist.Debug.enumLogMessageTypes.Error, "Exception: " + exc.Message + exc.StackTrace, "FilingToolBar.RemoveSuggestion");
            }

            return bHideControl;
        }

        #region Send Message to File

        /// <summary>
        /// Posts nMsg to the background refresher window found by its class and title, with
        /// folderID as wParam and database as lParam. Win32 SendMessage blocks until that window
        /// has handled the message. If the window is not running, nothing is sent, and the result
        /// is not examined.
        /// </summary>
        private void SendMessageToFile(int nMsg,
            int folderID = 0,
            int database = 0)
        {
            try
            {
                // A zero parent handle makes FindWindowEx search top-level windows only, so the
                // refresher must be a top-level window with exactly this class and caption.
                IntPtr hWndIWobBackgroundRefresher = FindWindowEx(
                    IntPtr.Zero,
                    IntPtr.Zero,
                    "infoLookRefreshWindow",
                    "weldaVoNotifyWindow");

                if (hWndIWobBackgroundRefresher != IntPtr.Zero)
                {
                    int nResult = 0;
                    nResult = SendMessage(hWndIWobBackgroundRefresher, nMsg, (IntPtr)folderID, (IntPtr)database);
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        #endregion

        #region Help

        /// <summary>
        /// Runs the help command for the given help file name. The context carries only that file
        /// name, with no DMS or parent window, and any exception is discarded.
        /// </summary>
        private void CallHelpCommand(string strHelpFile)
        {
            Com.Jaldenex.Worksite.iManExt.ContextItems oContext;
            Interop.quadeZo.HelpCmd oHelpCmd;
            try
            {
                oContext = new Com.Jaldenex.Worksite.iManExt.ContextItems();
                oContext.Add("quadeZo.HelpFileName", strHelpFile);
                oHelpCmd = new Interop.quadeZo.HelpCmd();
                oHelpCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                oHelpCmd.Execute();
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        /// <summary>
        /// Moves keyboard focus back to the Outlook message list. This is done only when
        /// m_nOutlookVersion equals maxAttachmentsCount and a foreground window exists. In an
        /// explorer, it finds the top-level window whose caption matches the active explorer and
        /// focuses its second SUPERGRID child titled m_sTableView. In an inspector, it instead
        /// simulates a mouse click on the inspector's title bar.
        /// </summary>
        private void SetFocusToSuperGridWnd()
        {
            // m_bInsideFocus blocks re-entry while a focus change is in progress; it is cleared on
            // the early return below and after the try block, so a caught exception cannot leave
            // it set.
            if (m_bInsideFocus == true)
            {
                return;
            }

            m_bInsideFocus = true; //Recursion guard
            try
            {
                if (m_nOutlookVersion == maxAttachmentsCount) //Outlook 2010 - do not apply for Outlook 2007
                {
                    IntPtr hwndActive = EMMPanel.NativeMethods.GetForegroundWindow();
                    if (hwndActive != IntPtr.Zero)
                    {
                        string strCaption = string.Empty;
                        if (_cnt != null && _cnt.OutlookApplicationObject != null)
                        {
                            if (m_oExplorerWrapper != null)
                            {
                                var oExplorer = _cnt.OutlookApplicationObject.ActiveExplorer();
                                if (oExplorer != null)
                                {
                                    strCaption = oExplorer.Caption;
                                }
                            }
                            else if (m_oMailItemWrapper != null)
                            {
                                IntPtr hInspectorWnd = m_oMailItemWrapper.GetActiveInspectorWindow();
                                if (hInspectorWnd != IntPtr.Zero)
                                {
                                    UnManagedMethods.BringWindowToTop(hInspectorWnd);
                                    StringBuilder sb = new StringBuilder(5 * 1024);
                                    UnManagedMethods.GetWindowText(hInspectorWnd, sb, sb.Capacity);

                                    RECT oWinRect = new RECT();
                                    UnManagedMethods.GetWindowRect(hInspectorWnd, ref oWinRect);

                                    // mouse_event with MOUSEEVENTF_ABSOLUTE expects coordinates
                                    // scaled to 0..65535 across the primary screen. Take an
                                    // inspector at Left 100, Width 800, Top 50 on a 1920x1080
                                    // screen: X is (100 + 400) * 65535 / 1920 = 17066, and Y is 50
                                    // * 65535 / 1080 = 3034.
                                    var nAbsX = (uint)(m_oMailItemWrapper.Inspector.Left + m_oMailItemWrapper.Inspector.Width / 2);
                                    var nAbsY = (uint)m_oMailItemWrapper.Inspector.Top;

                                    // calculate the width of the top bar
                                    nAbsX = (uint)((nAbsX * 65535) / Screen.PrimaryScreen.Bounds.Width);
                                    nAbsY = (uint)((nAbsY * 65535) / Screen.PrimaryScreen.Bounds.Height);

                                    // calculate size of vertical space to use for title bar and
                                    // approximate to closest pixel
                                    int nTitleSize = 0;
                                    // The title offset is 20 pixels in normalized units, or 5
                                    // pixels when the inspector is narrower than 50. On a screen
                                    // 1080 high, 20 pixels gives 20 * 65535 / 1080 = 1213, so the
                                    // click lands at Y 3034 + 1213, about 70 pixels down.
                                    if (m_oMailItemWrapper.Inspector.Width < 50)
                                    {
                                        nTitleSize = ((5 * 65535) / Screen.PrimaryScreen.Bounds.Height);
                                    }
                                    else
                                    {
                                        nTitleSize = ((20 * 65535) / Screen.PrimaryScreen.Bounds.Height);
                                    }

                                    // The flags combine a move, a left press and a left release
                                    // into a single absolute click at the computed point.
                                    mouse_event(EMMPanel.NativeMethods.MOUSEEVENTF_MOVE | EMMPanel.NativeMethods.MOUSEEVENTF_LEFTDOWN | EMMPanel.NativeMethods.MOUSEEVENTF_LEFTUP | EMMPanel.NativeMethods.MOUSEEVENTF_ABSOLUTE, nAbsX, nAbsY + (uint)nTitleSize, 0, new IntPtr(0));
                                    m_bInsideFocus = false;
                                    return;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(strCaption))
                        {
                            IntPtr hwndWnd = EMMPanel.NativeMethods.FindWindow(SIBLING_WINDOW_CLASS, strCaption); //RCTRL_RenwndX
                            if (hwndWnd != IntPtr.Zero)
                            {
                                // The first SUPERGRID child found is used only as the starting
                                // point for the next search, so focus goes to the second matching
                                // SUPERGRID under the same parent.
                                IntPtr hwndParent = EMMPanel.NativeMethods.FindWindowEx(hwndWnd, IntPtr.Zero, "SUPERGRID", m_sTableView);
                                if (hwndParent != IntPtr.Zero)
                                {
                                    IntPtr hwndSuperGrid = EMMPanel.NativeMethods.FindWindowEx(hwndWnd, hwndParent, "SUPERGRID", m_sTableView);
                                    if (hwndSuperGrid != IntPtr.Zero)
                                    {
                                        //SET FOCUS TO THIS WINDOW HANDLE
                                        EMMPanel.NativeMethods.SetFocus(hwndSuperGrid);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_oLog.Add((int)Debug.enumLogMessageTypes.Error, "Exception:" + ex.Message, "FilingToolBar::SetFocusToSuperGrid");
            }
            m_bInsideFocus = false;
        }

        /// <summary>
        /// Handles a click on a filing button or menu item. It first raises the file-action event
        /// with the option checkbox states, which the handler may cancel. Then it runs the command
        /// stored in the sender's Tag, shows the filed or queued status icon, and may make this
        /// action the new default. The finally block runs even on the early returns: it restores
        /// focus to Outlook and the cursor, and sets ToolbarOptionsClicked.
        /// </summary>
        private void FileAction_Click(object sender, EventArgs e)
        {
            Cursor oRestoreCursor = Cursor;//get restore point
            try
            {
                Cursor = Cursors.WaitCursor;
                // The event and its cancel check are skipped when the registry hides filing
                // options or m_oRegistry is null; filing then proceeds with no event raised.
                if (m_oRegistry != null && m_oRegistry.getHideFilingOption() == false)
                {
                    bool bApprove = false;
                    // Each option counts only while its control exists and is enabled, so a
                    // disabled but checked box is passed as false.
                    if (m_oApprove != null && m_oApprove.Enabled == true)
                    {
                        bApprove = m_oApprove.Checked;
                    }
                    bool bDelete = false;
                    if (m_oFileDelete != null && m_oFileDelete.Enabled == true)
                    {
                        bDelete = m_oFileDelete.Checked;
                    }
                    bool bPrintable = false;
                    if (m_oFilePrint != null && m_oFilePrint.Enabled == true)
                    {
                        bPrintable = m_oFilePrint.Checked;
                    }
                    bool bPrivate = false;
                    if (m_oFileAsPrivate != null && m_oFileAsPrivate.Enabled == true)
                    {
                        bPrivate = m_oFileAsPrivate.Checked;
                    }

                    string bApprovalDestinations = string.Empty;
                    if (null != m_oApprove)
                    {
                        // The approve control's Tag holds the approval destination command, and
                        // its Name is passed to the event as the destination text.
                        Com.Jaldenex.Worksite.iManExt.ICommand pDestination = (Com.Jaldenex.Worksite.iManExt.ICommand)m_oApprove.Tag;
                        if (null != pDestination)
                        {
                            bApprovalDestinations = pDestination.Name;
                        }
                    }

                    bool fCancel = false;
                    // A false result from Fire_OnFileAction stops filing; the ref arguments let
                    // the handler change the options, but the values are not read again in this
                    // method.
                    if (!Fire_OnFileAction(ref bDelete, ref bPrintable, ref bPrivate, ref bApprove, ref bApprovalDestinations, ref fCancel))
                    {
                        m_oLog.Add((int)Debug.enumLogMessageTypes.Error,
                            "***RETURN - Cancel contextItem is true", "FilingToolbar::FileAction_Click");
                        return;
                    }
                }

                clickedFileAction = true;
                // GetDMS is called on every click here, not only when m_oDms is null, and filing
                // stops if it still yields no DMS.
                GetDMS();
                if (m_oDms == null)
                {
                    return;
                }

                // EMM34-442 before "Filing Successful" message - remove Suggestion Box Operator icon. 
                m_picSuggestion.Visible = false;

                ButtonX oButtonX = null;
                ButtonItem oButtonItem = null;
                HideHandles();
                Com.Jaldenex.Worksite.iManExt.ICommand oBulkLoader = null;
                int nFilingType = -1;
                m_bUserSelected = false;

                // The sender is either a DevComponents ButtonX or a ButtonItem. A failed ButtonX
                // cast falls back to ButtonItem, which leaves oButtonX null, and that null value
                // later marks a menu-item click.
                try
                {
                    oButtonX = (ButtonX)sender;
                    oBulkLoader = (Com.Jaldenex.Worksite.iManExt.ICommand)oButtonX.Tag;
                }
                catch (System.Exception ex)
                {
                    oButtonItem = (ButtonItem)sender;
                    oBulkLoader = (Com.Jaldenex.Worksite.iManExt.ICommand)oButtonItem.Tag;
                }

                // The command Name is parsed as the filing type number. A non-numeric name leaves
                // nFilingType at -1, which still lets the default-action update below go ahead.
                try
                {
                    nFilingType = Convert.ToInt32(oBulkLoader.Name);
                }
                catch (Exception ex)
                {
                }

                m_Log.Add((int)Debug.enumLogMessageTypes.Information, "Calling BulkLoaderCommand - " + oBulkLoader.Name, "FileAction_Click");
                // The false argument is passed as the browse flag. The return value decides
                // whether this action may become the remembered default destination.
                bool bRecordDestination = CallBulkLoaderExecute(oBulkLoader, false);

                // EMM34 - 442 " Filing Successfu" Message
                if (m_oMailItem != null && m_picFiledEmail.Visible == false)
                {
                    bool bFilingMessage = false;
                    FilingStatus enumFilingStatus = getFilingStatus(m_oMailItem);

                    if (FilingStatus.Filed == enumFilingStatus)
                    {
                        m_picFiledEmail.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.mail_filed, SystemInformation.SmallIconSize).ToBitmap();
                        bFilingMessage = true;
                    }
                    else if (FilingStatus.Queued == enumFilingStatus)
                    {
                        m_picFiledEmail.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.mailqueued, SystemInformation.SmallIconSize).ToBitmap();
                        bFilingMessage = true;
                    }

                    if (bFilingMessage)
                    {
                        // The icon is placed right after the search control, and the text box and
                        // resize label are shifted right of it to make room.
                        m_picFiledEmail.Top = m_idDB.Top + 3;
                        m_picFiledEmail.Left = m_idSearch.Right + 6;
                        m_picFiledEmail.Visible = true;
                        m_oTextBoxX1.Left = m_picFiledEmail.Right + 6;
                        m_lblResize.Left = m_oTextBoxX1.Right + 6;

                        UpdateButtonControls();
                    }
                }

                // Can't assign labels to toolbar buttons
                if (bRecordDestination && null == oButtonX && nFilingType != 5005) //Don't record approval destinations
                {
                    ChangeDefaultFilingAction(oButtonItem, nFilingType);
                }
            }
            catch (System.Exception exc)
            {
                m_Log.Add((int)Debug.enumLogMessageTypes.Error, "Exception - " + exc.Message, "FileAction_Click");
            }
            finally
            {
                // Registry.DoSendKeyOnFiling chooses between activating Outlook through the
                // utility helper and the SUPERGRID focus routine in this file.
                if (Registry.DoSendKeyOnFiling)
                {
                    WorkSiteEmailManagement.Utilities.ActivateOutlook(m_oMailItem, Connect.Instance, m_nOutlookVersion, m_sTableView);
                }
                else
                {
                    //SET FOCUS TO SUPERGRID WND 
                    SetFocusToSuperGridWnd();
                }

                //To restrict updating files done through Filing Panel  
                ToolbarOptionsClicked = true;

                Cursor = oRestoreCursor;
            }
        }

        /// <summary>
        /// Runs the command held in idFile's Tag with the given browse flag, giving callers outside
        /// the toolbar the same path as a filing click, but with no event, icon update or focus
        /// handling.
        /// </summary>
        public bool CallBulkLoaderExecuteEx(bool bBrowse)
        {
            return CallBulkLoaderExecute((Com.Jaldenex.Worksite.iManExt.ICommand)idFile.Tag, bBrowse);
        }
    }
}
