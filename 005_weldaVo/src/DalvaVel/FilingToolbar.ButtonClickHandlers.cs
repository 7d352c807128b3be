/*
 * Handles clicks on the filing toolbar and ribbon buttons, runs the matching document-management
 * commands, and fills the "where filed" menus. Button_Click takes the command object from the
 * clicked button's Tag. Commands with numeric names go through a switch: in FileSite mode most are
 * forwarded to the host window with SendMessageToFile, and otherwise the COM command classes run
 * here. Commands with non-numeric names run directly. The where-filed helpers read WhereFiledCmd
 * results, or the folders of a document found by decoding an Outlook EntryID, into submenu items
 * whose Tag is resolved again when an item is clicked. The shared state is m_oDms, m_oContext,
 * m_bIsFileSite and m_oExplorerWrapper, and every COM object created locally is released in a
 * finally block.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Linq;

using Interop.quadeZo;
using Com.Jaldenex.Worksite.iManExt;



using weldaVo.Worksite.Common.EmailAssist;
using Com.Jaldenex.WorkSite.weldaVo;
using iao = Com.Jaldenex.Worksite.iManExt;
using WorkSiteEmailManagement;
using Res = WorkSiteEmailManagement.Properties.Resources;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using System.Reflection;

namespace DalvaVel
{
    public partial class FilingToolbar : UserControl
    {
        #region Button Click Event Handlers

        /// <summary>
        /// Handles a button click from the ribbon
        /// </summary>
        void Button_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is set first, so it is true even when the method returns early below.
                ToolbarOptionsClicked = true;
                m_Log.Add(4,"Button_Click - called","FilingToolbar");

                // GetDMS refreshes m_oDms. With no DMS the click is ignored completely, and even
                // the suggestion picture stays visible.
                GetDMS();
                if (m_oDms == null)
                {
                    return;
                }
                m_picSuggestion.Visible = false;
                // A click can come from a ButtonX control or from a ButtonItem menu entry. Each
                // cast gives null when the sender is of the other type.
                var buttonX = sender as ButtonX;
                var buttonItem = sender as ButtonItem;

                HideHandles();

                iao.ICommand command = null;

                if (buttonX != null)
                {
                    if (buttonX != null)
                    {
                        // A ButtonX with sub-items works as a drop-down, so the click only opens
                        // its menu and no command runs.
                        if (buttonX.SubItems.Count > 0)
                        {
                            buttonX.Expanded = true;
                            return;
                        }

                    }

                    // The Tag holds the command object. If the sender is neither type, command
                    // stays null, the Name read below throws, and the outer catch logs it.
                    command = (iao.ICommand)buttonX.Tag;
                }
                else if (buttonItem != null)
                {
                    command = (iao.ICommand)buttonItem.Tag;
                }

                int filingViewCommand = -1;
                try
                {
                    // The command name is also the selector. A name that parses as an integer
                    // picks a case in the switch below. Any other name, such as
                    // "IManExt2.WorkspaceSearchExCmd", makes Convert.ToInt32 throw, so the command
                    // runs in the catch block instead.
                    filingViewCommand = Convert.ToInt32(command.Name);
                }
                catch (Exception ex)
                {
                    // For Full Text Search, Advance search
                    if (command.Name == "IManExt2.WorkspaceSearchExCmd")
                    {
                        // Call workspace (advance) search
                        SendMessageToFile((int)FileSiteexWindowsMessages.WM_WORKSPACESEARCHEXBUTTONCLICK, 0, 0);
                        // Advanced workspace search is sent to the host window as a message, and
                        // the command object itself is never run.
                        return;
                    }
                    // The shared context is rebuilt and the current selection gathered before
                    // Initialize, so the command is set up with the current selection. Calling
                    // Initialize first would give it the earlier context.
                    InitializeContextItems();
                    getSelectedDocuments();
                    command.Initialize(m_oContext);
                    command.Execute();
                    return;
                }
                // Each case matches one ViewConstants value. Cases with an empty body, and values
                // with no case, do nothing.
                switch (filingViewCommand)
                {
                    case ((int)ViewConstants.WorkspaceSearchWindowsMessage):
                        SendMessageToFile((int)FileSiteexWindowsMessages.WM_WORKSPACESEARCHBUTTONCLICK, 0, 0);
                        break;
                    case ((int)ViewConstants.DocumentSearchWindowsMessage):
                        {
                            // The wait cursor is put back in finally, so it is restored even if
                            // the send throws.
                            Cursor previousCursor = this.Cursor;
                            this.Cursor = Cursors.WaitCursor;
                            try
                            {
                                // The flag is set before the message is sent.
                                searchDocumentTwice = true;
                                SendMessageToFile((int)FileSiteexWindowsMessages.WM_DOCUMENTSEARCHBUTTONCLICK, 0, 0);
                            }
                            finally
                            {
                                this.Cursor = previousCursor;
                            }
                        }
                        break;
                    case ((int)ViewConstants.AddNewDocumentWindowsMessage):
                        // In FileSite mode the host window does the import. Otherwise
                        // AddNewDocument runs the import command in this control.
                        if (m_bIsFileSite)
                        {
                            SendMessageToFile((int)FileSiteexWindowsMessages.WM_ADDNEWDOCUMENT, 0, 0);
                        }
                        else
                        {
                            AddNewDocument();
                        }
                        break;
                    case ((int)ViewConstants.MailItemMoveWindowsMessage):
                        // folderID and atom start at 0, so an ordinary click sends 0 and 0. Only
                        // AutomationEventArgs carry a destination folder and a database name.
                        int folderID = 0;
                        ushort atom = 0;
                        AutomationEventArgs args = e as AutomationEventArgs;
                        if (args != null)
                        {
                            folderID = args.DestinationFolderID;
                            // GlobalAddAtom turns the database name into a number that can travel
                            // as a message parameter. A return of 0 means no atom was added.
                            atom = GlobalAddAtom(args.Database);
                        }

                        if (m_bIsFileSite)
                        {
                            SendMessageToFile((int)FileSiteexWindowsMessages.WM_MAILITEM_MOVE, folderID, atom);
                            // The atom is deleted after the send, and only when it is non-zero,
                            // because 0 never named an atom.
                            if (atom > 0)
                                GlobalDeleteAtom(atom);
                        }
                        else
                        {
                            // Outside FileSite mode the destination data from automation is not
                            // used, and MailItemMove_Click runs with its own context.
                            MailItemMove_Click();
                        }
                        break;
                    case ((int)ViewConstants.MailItemCopyWindowsMessage):
                        // Switch sections share one scope, so the folderID, atom and args declared
                        // in the move case are reused here. They must be assigned again before use
                        // in this section.
                        folderID = 0;
                        atom = 0;
                        args = e as AutomationEventArgs;
                        if (args != null)
                        {
                            folderID = args.DestinationFolderID;
                            atom = GlobalAddAtom(args.Database);
                        }
                        if (m_bIsFileSite)
                        {
                            SendMessageToFile((int)FileSiteexWindowsMessages.WM_MAILITEM_COPY, folderID, atom);
                            if (atom > 0)
                                GlobalDeleteAtom(atom);
                        }
                        else
                        {
                            MailItemCopy_Click();
                        }
                        break;
                    case ((int)ViewConstants.MailFolderMoveWindowsMessage):
                        // Same pattern as the item cases: reset, read the automation destination,
                        // then either send WM_MAILFOLDER_MOVE or run the move locally.
                        folderID = 0;
                        atom = 0;
                        args = e as AutomationEventArgs;
                        if (args != null)
                        {
                            folderID = args.DestinationFolderID;
                            atom = GlobalAddAtom(args.Database);
                        }
                        if (m_bIsFileSite)
                        {
                            SendMessageToFile((int)FileSiteexWindowsMessages.WM_MAILFOLDER_MOVE, folderID, atom);
                            if (atom > 0)
                                GlobalDeleteAtom(atom);
                        }
                        else
                        {
                            MailFolderMove_Click();
                        }
                        break;
                    case ((int)ViewConstants.MailFolderCopyWindowsMessage):
                        // Folder copy mirrors folder move, with the atom deleted after the send
                        // and only when non-zero.
                        folderID = 0;
                        atom = 0;
                        args = e as AutomationEventArgs;
                        if (args != null)
                        {
                            folderID = args.DestinationFolderID;
                            atom = GlobalAddAtom(args.Database);
                        }
                        if (m_bIsFileSite)
                        {
                            SendMessageToFile((int)FileSiteexWindowsMessages.WM_MAILFOLDER_COPY, folderID, atom);
                            if (atom > 0)
                                GlobalDeleteAtom(atom);
                        }
                        else
                        {
                            MailFolderCopy_Click();
                        }
                        break;
                    case ((int)ViewConstants.RefreshWindowsMessage):
                        // Refresh always goes to the host by message, whatever the mode.
                        SendMessageToFile((int)FileSiteexWindowsMessages.WM_REFRESH, 0, 0);
                        break;
                    case ((int)ViewConstants.HelpWindowsMessage):
                        if (m_bIsFileSite)
                        {
                            SendMessageToFile((int)FileSiteexWindowsMessages.WM_HELP, 0, 0);
                        }
                        else
                        {
                            // Outside FileSite mode the help file EMM.chm is opened through
                            // CallHelpCommand.
                            CallHelpCommand("EMM.chm");
                        }
                        break;
                    case ((int)ViewConstants.WhereFiledWindowsMessage):
                        // WhereFiled casts the sender to ButtonItem. A ButtonX sender makes that
                        // cast fail, and WhereFiled swallows the failure.
                        WhereFiled(sender);
                        break;
                    case ((int)ViewConstants.ToolbarOptionsWindowsMessage):
                        break;
                    case ((int)ViewConstants.WhereUsedWindowsMessage):
                        // Where-used only works outside FileSite mode. In FileSite mode the button
                        // does nothing.
                        if (!m_bIsFileSite)
                        {
                            WhereUsed_Click();
                        }
                        break;
                    case ((int)ViewConstants.DMOptionsWindowsMessage):
                        break;
                    case ((int)ViewConstants.ViewChangeMessage):
                        if (!m_bIsFileSite)
                        {
                            ViewChange_Click(sender);
                        }
                        break;
                    case ((int)ViewConstants.InsertWorksiteAttachmentMessage):
                        InsertWorkSiteAttachment(InsertType.None, null);
                        break;
                    case ((int)ViewConstants.SyncOverlayStatusMessage):
                        if (!m_bIsFileSite)
                        {
                            if (m_oExplorerWrapper != null)
                            {
                                // Runs only outside FileSite mode and only when an explorer
                                // wrapper exists, and passes true to GetConnectedServersEx.
                                m_oExplorerWrapper.GetConnectedServersEx(true);
                            }
                        }
                        break;
                    case ((int)ViewConstants.FilingPropertiesWindowsMessage):
                        // FileSite mode alone is not enough to send the message. Without an
                        // explorer wrapper even FileSite mode falls through to
                        // FilingProperties_Click, which is passed the mode flag.
                        if (m_bIsFileSite && m_oExplorerWrapper != null)
                        {
                            SendMessageToFile((int)FileSiteexWindowsMessages.WM_FILINGPROPERTIES, 0, 0);
                        }
                        else
                        {
                            FilingProperties_Click(m_bIsFileSite);
                        }
                        break;
                    case ((int)ViewConstants.BulkLoaderMessage):
                        // Both bulk loader values are handled the same way and pass the clicked
                        // command along with false.
                        CallBulkLoaderExecute(command, false);
                        break;
                    case ((int)ViewConstants.BulkLoaderButtonMessage):
                        CallBulkLoaderExecute(command, false);
                        break;
                        
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception while dispatching is logged and swallowed, so a failing button
                // never raises an error to the host.
                m_Log.Add(0, "Exception - " + ex.Message, "Button_Click");
            }
        }

        /// <summary>
        /// Runs the insert-document command with a fresh context built from insertType and
        /// destination. The button path passes InsertType.None and null. The automation flag is
        /// forwarded to InitializeContextItems.
        /// </summary>
        public void InsertWorkSiteAttachment(InsertType insertType, object destination, bool automation = false)
        {
            InsertDocumentCmd oInsertDocCmd = null;
            ContextItems oContext = null;
            try
            {
                oContext = new ContextItemsClass();
                // The context is passed by ref, so InitializeContextItems may fill it or replace
                // it before the command sees it.
                InitializeContextItems(automation, insertType, destination, ref oContext);

                oInsertDocCmd = new InsertDocumentCmdClass();
                oInsertDocCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                // In sending with attachment(during send not compose) when attach is selected below function return null
                if (m_oExplorerWrapper != null)
                {
                    // When an inline response is active, it is added as "CurrentItem" after
                    // Initialize, into the same context object the command was given.
                    var mailitem = m_oExplorerWrapper.ActiveInlineResponse();
                    if (mailitem != null)
                    {
                        oContext.Add("CurrentItem", mailitem);
                    }
                }
                try
                {
                    // A failed Execute is logged as information, since it may be a user cancel,
                    // and the method then returns normally.
                    oInsertDocCmd.Execute();
                }
                catch (Exception ex)
                {
                    m_oLog.Add(0, "Info: " + ex.Message + "-" + ex.StackTrace + "- The user may have canceled the opeation", "Toolbar.InsertWorkSiteAttachment");
                }

                return;
            }
            catch (Exception ex)
            {
                m_oLog.Add(0, "Exception: " + ex.Message + "-" + ex.StackTrace, "Toolbar.InsertWorkSiteAttachment");
                return;
            }
            finally
            {
                // Both COM wrappers are released on every exit path: normal return, the logged
                // exception, or a failed Execute.
                if (oContext != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
                if (oInsertDocCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oInsertDocCmd);
                    oInsertDocCmd = null;
                }
            }
        }
        /// <summary>
        /// Finds the folders the selected item is filed in and lists them in FileForm, or shows a
        /// warning when no locations come back.
        /// </summary>
        private void WhereUsed_Click()
        {
            WhereFiledCmd oWhereFiledCmd = null;
            ContextItems oContext = null;

            try
            {
                oWhereFiledCmd = new WhereFiledCmdClass();
                oContext = new ContextItemsClass();

                // Online mode puts the online DMS into the context and tries GetDMS once more if
                // it is missing. Offline mode needs m_oOffSiteDMS. If either is missing the method
                // throws, which is logged, and no dialog opens.
                if (enumAppMode.online == ModuleState.Instance.CurrentAppMode)
                {
                    if (null == m_oDms) 
                    {
                        GetDMS();
                    }
                    if (null == m_oDms) 
                    {
                        throw new Exception("Could not get OnlineDMS");
                    }
                    oContext.Add(Constants.IMANDMS, m_oDms.GetDMS);
                }
                else
                {
                    if (null == m_oOffSiteDMS)
                    {
                        throw new Exception("Could not get OfflineDMS");
                    }
                    oContext.Add(Constants.OFFSITEDMS, m_oOffSiteDMS);
                }

                // The app mode is added in both branches, after the DMS entry.
                oContext.Add(Constants.IMANEXT_APPMODE, ModuleState.Instance.CurrentAppMode);

                oWhereFiledCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                
                // if this fails, no filed documents were found
                try
                {
                    // A failed Execute is logged and not rethrown. Whether anything is shown then
                    // depends only on the monikers read below.
                    oWhereFiledCmd.Execute();
                }
                catch 
                {
                    m_Log.Add(1, "Info: WhereFiledCmd.Execute Failed", "FilingToolbar.WhereUsed_Click");
                }

                string[] m_sMoniker = null;

                try 
                {
                    // "quadeZo.FilingMonikers" is read from the context after Execute. A missing
                    // entry or a non-string array leaves null and leads to the warning box.
                    m_sMoniker = (string[])oContext.Item("quadeZo.FilingMonikers");
                }
                catch
                {
                }

                if (null != m_sMoniker && m_sMoniker.Length > 0)
                {
                    Hashtable htVersionNumber = new Hashtable();

                    // Each moniker is resolved through m_oDms and stored as FolderID → Database.
                    // Hashtable.Add throws on a repeated FolderID, and the outer catch then logs
                    // it without showing the form.
                    for (int index = 0; index < m_sMoniker.Length; index++)
                    {
                        IManFolder oFolder = m_oDms.GetObjectByID(m_sMoniker[index]);
                        if (null != oFolder)
                        {
                            htVersionNumber.Add(oFolder.FolderID, oFolder.Database);
                        }
                    }
                   
                    
                    // FileForm is shown modally with the collected folders, the DMS and the log.
                    // The dialog is not disposed here.
                    FileForm frmFileForm = new FileForm(htVersionNumber, m_oDms, m_Log, true, Connect.IsEMDeskSite);
                    frmFileForm.ShowDialog();
                }
                else
                {
                    // No monikers means the item has no known filing location, so a warning
                    // replaces the dialog.
                    MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.WhereUsed_NotAvailable_Error, 
                                    WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                }

                return;
            }
            catch (Exception ex)
            {
                m_Log.Add(0, "ERROR: " + ex.Message + "-" + ex.StackTrace, "FilingToolbar.WhereUsed_Click");
                return;
            }
            finally
            {
                if (oContext != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
                if (oWhereFiledCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oWhereFiledCmd);
                    oWhereFiledCmd = null;
                }
            }
        }

        private void ViewChange_Click(object sender)
        {
            try
            {
                // Refreshes the filing status view with true. Any exception, including a failed
                // cast of the sender, is swallowed.
                ExplorerWrapper.RefreshFilingStatusView(true);
                
                ButtonItem item = (ButtonItem)sender;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Fills the clicked ButtonItem's submenu with the filing locations from WhereFiledCmd and
        /// copies them into m_oWhereFiled.
        /// </summary>
        private void WhereFiled(object sender)
        {
            string strLocation = "";

            // Where Filed options
            try
            {
                // The cast throws for any sender that is not a ButtonItem. The empty catch at the
                // end hides that failure.
                ButtonItem src = (ButtonItem)sender;

                WhereFiledCmd oWhereFiledCmd = new WhereFiledCmdClass();

                // The shared m_oContext is rebuilt before the app mode is added, so the command is
                // initialized with the current selection.
                InitializeContextItems();
                m_oContext.Add(Constants.IMANEXT_APPMODE, 1);
                oWhereFiledCmd.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                oWhereFiledCmd.Execute();

                object[] oArrayObject = null;

                try
                {
                    // A missing "quadeZo.FilingLocations" entry leaves null, and the menu keeps
                    // its old sub-items.
                    oArrayObject = (object[])m_oContext.Item("quadeZo.FilingLocations");
                }
                catch
                {
                }
                if((null != oArrayObject) && oArrayObject.Length > 0)
                {
                    // Old entries are cleared only once new locations exist, so an empty result
                    // leaves the previous menu in place.
                    src.SubItems.Clear();
                    m_oWhereFiled.Items.Clear();

                    for (int a = 0; a < oArrayObject.Length; a++)
                    {
                        strLocation = oArrayObject[a].ToString();
                        m_oWhereFiled.Items.Add(strLocation);

                        ButtonItem item = new ButtonItem();
                        // "&" is doubled so the menu shows it as text and not as a mnemonic. For
                        // example, "R&D" becomes "R&&D" and is shown as "R&D".
                        item.Text = strLocation.Replace("&", "&&");
                        item.Name = strLocation.Replace("&", "&&");
                        src.SubItems.Add(item);
                    }
                    src.ShowSubItems = true;
                    src.Expanded = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns the EntryID of the single selected Outlook item into a moniker string. Returns ""
        /// when there is no wrapper, no selection, or more than one item selected.
        /// </summary>
        private string GetSelectedDocumentID()
        {
            string strMoniker = "";
            string strWSCommand = "";

            try
            {
                string strPath = "";

                if (m_oExplorerWrapper == null)
                    return strPath;

                // Get the details of the first message
                Microsoft.Office.Interop.Outlook.Selection objSelection = m_oExplorerWrapper.Explorer.Selection;
                if ((null == objSelection) || (objSelection.Count != 1))
                    return strPath;

                object myMessage = objSelection[1];
                // EntryID is read by late binding, so any selected item type with that property
                // works, not only MailItem.
                object entryId = myMessage.GetType().InvokeMember("EntryID", System.Reflection.BindingFlags.GetProperty, null, myMessage, null);

                if (null != entryId)
                {
                    strPath = entryId.ToString();
                }

                string moniker64ID = "!nrtdms:";

                int iLength = strPath.Length;

                // The leading 64 characters are dropped. An EntryID shorter than 64 throws here,
                // the error is logged, and "" is returned.
                string sT1 = strPath.Substring(64);



                char c;
                int iChar = 0;
                string hex1 = "0";
                char[] myChars = strPath.ToCharArray();

                iLength = sT1.Length;

                // Every fourth character starts a two-digit hex pair that becomes one character,
                // and the two characters after the pair are skipped. For example, "21006E00" gives
                // "!n". A length that leaves one character at the start of a pair throws and is
                // logged.
                for (int i = 0; i < iLength; i = i + 4)
                {
                    hex1 = sT1.Substring(i, 2);
                    iChar = Convert.ToInt32(hex1, 16);
                    c = (char)iChar;
                    strWSCommand += c.ToString();
                }

                iLength = strWSCommand.Length;

                // The comparison is with the character code 0, so only one trailing NUL is
                // stripped.
                if (iLength > 1 && strWSCommand[iLength - 1] == 0)
                    strWSCommand = strWSCommand.Substring(0, iLength - 1);

                // The result starts at the last "!nrtdms:" and includes it. If the marker is
                // absent, LastIndexOf returns -1, Substring throws, and "" is returned.
                int iIndex = strWSCommand.LastIndexOf(moniker64ID);

                strMoniker = strWSCommand.Substring(iIndex);

            }

            catch (Exception ex)
            {
                m_Log.Add(0, "ERROR: " + ex.Message + "-" + ex.StackTrace, "FilingToolbar.GetSelectedDocumentID");
            }           
            return strMoniker;
        }


        /// <summary>
        /// Decodes the current Outlook folder's EntryID with the same hex-pair scheme and returns
        /// the folder moniker text. On an exception it returns whatever had been decoded so far.
        /// </summary>
        private string GetCurrentFolderMoniker()
        {
            string strMoniker = string.Empty;

            try
            {
                if ( m_oExplorerWrapper != null)
                {
                    String strFolderID = m_oExplorerWrapper.Explorer.CurrentFolder.EntryID;
                    // The leading 64 characters are dropped only when the ID is longer than 64.
                    // Shorter IDs are decoded whole and do not throw here.
                    if (64 < strFolderID.Length)
                    {
                        strFolderID = strFolderID.Substring(64);
                    }

                    int iLength = strFolderID.Length;
                    // Same decoding: two hex digits every four characters. For example, "6600"
                    // gives 'f'.
                    for (int i = 0; i < iLength; i = i + 4)
                    {
                        string hex1 = strFolderID.Substring(i, 2);
                        int iChar = Convert.ToInt32(hex1, 16);
                        char c = (char)iChar;
                        strMoniker += String.Format("{0}", c);
                    }

                    iLength = strMoniker.Length;

                    if (iLength > 1 && strMoniker[iLength - 1] == 0)
                        strMoniker = strMoniker.Substring(0, iLength - 1);

                    // in case the folder moniker contains "\0"
                    int nIndex = strMoniker.IndexOf("\0");
                    // After one trailing NUL is stripped, the text is also cut at the first NUL
                    // anywhere. For example, "ab\0cd" becomes "ab".
                    if (-1 != nIndex)
                        strMoniker = strMoniker.Substring(0, nIndex);
                }
            }
            catch (Exception ex)
            {
                // This method logs through Debug.Log and not through m_Log.
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "FilingToolbar.GetCurrentFolderMoniker");
            }
            return strMoniker;
        }
        /// <summary>
        /// Decodes an EntryID into text, takes the document ID that starts at the last "!nrtdms:",
        /// and looks it up in the offline or online DMS. Any failure returns null.
        /// </summary>
        private IManDocument GetDocumentFromEntryID(string strEntryID)
        {
            IManDocument iManDocument = null;

            try
            {
                string moniker64ID = "!nrtdms:";
                string strMonikerID = "document:";

                int iLength = strEntryID.Length;
                // An EntryID shorter than 64 characters throws here, and the method returns null.
                string sT1 = strEntryID.Substring(64);

                char c;
                int iChar = 0;
                string hex1 = "0";
                string strWSCommand = "";
                string strMoniker = "";
                char[] myChars = strEntryID.ToCharArray();

                iLength = sT1.Length;

                // Same hex-pair decoding as GetSelectedDocumentID: characters i and i+1 of every
                // group of four.
                for (int i = 0; i < iLength; i = i + 4)
                {
                    hex1 = sT1.Substring(i, 2);
                    iChar = Convert.ToInt32(hex1, 16);
                    c = (char)iChar;
                    strWSCommand += String.Format("{0}", c);
                }

                iLength = strWSCommand.Length;

                // Remove the extra characters from the end of the document moniker
                // The moniker seems to have a couple of hex 0's / change to decimal value 0 /.
                if (iLength > 1 && strWSCommand[iLength - 1] == 0)
                {
                    strWSCommand = strWSCommand.Substring(0, iLength - 1);
                }

                int iIndex = strWSCommand.LastIndexOf(strMonikerID);

                strMoniker = strWSCommand.Substring(iIndex + strMonikerID.Length);

                // Remove the database information - this moniker is for getting Document information.
                iIndex = strMoniker.IndexOf(',');
                if (iIndex > 0)
                {
                    strMoniker = strMoniker.Substring(0, iIndex);
                }

                // We need the document ID which is *after* all the database and LOCATION information so let's get it.
                iIndex = strWSCommand.LastIndexOf(moniker64ID);

                // The document ID is the tail from the last "!nrtdms:", including the marker.
                // Without the marker, Substring(-1) throws and null is returned.
                string strDocumentID = strWSCommand.Substring(iIndex);

                // Get the document by moniker
                if (m_bOffSite)
                {
                    if (null != m_oOffSiteDMS)
                    {
                        // Offline lookup uses GetObjectBySID. A result that is not an IManDocument
                        // makes the cast throw, and the method returns null.
                        object itemTmp_oOBJ = m_oOffSiteDMS.GetObjectBySID(strDocumentID);
                        if (null != itemTmp_oOBJ)
                        {
                            iManDocument = (IManDocument)itemTmp_oOBJ;
                        }
                    }
                }
                else
                {
                    if (null != m_oDms)
                    {
                        // Online lookup uses GetDocumentByID on the wrapper, and leaves null when
                        // m_oDms is missing.
                        iManDocument = m_oDms.GetDocumentByID(strDocumentID);
                    }
                }
            }
            catch (Exception)
            {
            }
            return iManDocument;
        }

        /// <summary>
        /// Fills the sender's submenu with where-filed entries whose Tag identifies the folder for
        /// WhereFiled_Click. bFullPath chooses between full folder paths and plain folder names.
        /// </summary>
        private void WhereFiledEx(object sender, EventArgs e, bool bFullPath = false)
        {
            string strMoniker = "";

            string strLocation = "";

            object[] oArrayObject = null;

            ButtonItem dest = null;
            
            try
            {
                // Where Filed options
                dest = (ButtonItem)sender;

                // Avoid an error giving the where filed information when a file site node is selected.
                bool bFileSiteNode = IsFileSiteNodeSelected();

                // For a file-site node, the folders come straight from the selected document and
                // not from WhereFiledCmd.
                if (bFileSiteNode)
                {
                    // If multiple documents are selected then clear the subitems that would have got filled up
                    Microsoft.Office.Interop.Outlook.Selection objSelection = m_oExplorerWrapper.Explorer.Selection;
                    if (objSelection.Count == 0 || objSelection.Count > 1)
                    {
                        // With zero or several items selected, the submenu gets only the dummy
                        // entry and opens.
                        AddDummyItemToWhereFiled();

                        dest.Expanded = true;
                        return;
                    }

                    // Get the details of the first message
                    
                    string entryID = "";
                    object myItem = objSelection[1];

                    // A MailItem gives its EntryID through the typed interface. Other item types
                    // are read by late binding.
                    if (myItem is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        Microsoft.Office.Interop.Outlook.MailItem oMailItem = (Microsoft.Office.Interop.Outlook.MailItem)objSelection[1];
                        entryID = oMailItem.EntryID;
                    }
                    else
                    {

                        object oEntryID = myItem.GetType().InvokeMember("EntryID", System.Reflection.BindingFlags.GetProperty,
                   null, myItem, null);
                      
                        if (null != oEntryID)
                        {
                            entryID = oEntryID.ToString();
                        }
                    }                    
                    
                    IManDocument oDocument = GetDocumentFromEntryID(entryID);

                    // When no document is found, the method returns without changing the submenu.
                    // The dummy fallback at the end is skipped on this path.
                    if (null != oDocument)
                    {
                        IManFolders oFolders = oDocument.Folders;

                        // If there is at least one folder then don't bother about adding dummy item
                        if (oFolders.Count > 0)
                            dest.SubItems.Clear();
                        else
                            AddDummyItemToWhereFiled();

                        foreach (IManFolder oFolderTmp in oFolders)
                        {
                            // The bFullPath check decides between the entire folder path and the folder name.
                            string sTemp = GetFullPathEx(oFolderTmp, bFullPath);

                            ButtonItem objMenuItem = new ButtonItem();

                            objMenuItem.Text = sTemp.Replace("&", "&&");
                            objMenuItem.Name = sTemp.Replace("&", "&&");

                            // On this path the Tag is the folder's ObjectID, while the command
                            // path stores a moniker. WhereFiled_Click passes either one to
                            // GetObjectByID.
                            objMenuItem.Tag = oFolderTmp.ObjectID;

                            objMenuItem.Click += WhereFiled_Click;

                            dest.SubItems.Add(objMenuItem);
                        }
                        dest.Expanded = true;
                        dest.ShowSubItems = true;
                    }

                    return;
                }

                // Other nodes use WhereFiledCmd on the rebuilt shared context, in the same way as
                // WhereFiled.
                WhereFiledCmd oWhereFiledCmd = new WhereFiledCmdClass();

                InitializeContextItems();
                m_oContext.Add(Constants.IMANEXT_APPMODE, 1);
                oWhereFiledCmd.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                oWhereFiledCmd.Execute();

                try
                {
                    // bFullPath picks "quadeZo.FullFilingPath". Otherwise the short
                    // "quadeZo.FilingLocations" list is read.
                    if (bFullPath)
                        oArrayObject = (object[])m_oContext.Item("quadeZo.FullFilingPath");
                    else
                        oArrayObject = (object[])m_oContext.Item("quadeZo.FilingLocations");
                }
                catch
                {
                }
                if ((null != oArrayObject) && oArrayObject.Length > 0)
                {
                    // The monikers are matched to the locations by index, so the monikers array
                    // must be at least as long. A shorter or missing array throws, and the outer
                    // catch logs it after part of the menu has been built.
                    object[] objMonikers = (object[])m_oContext.Item("quadeZo.FilingMonikers");
                    dest.SubItems.Clear();

                    for (int a = 0, itemCount = oArrayObject.Length; a < itemCount; a++)
                    {
                        strLocation = oArrayObject[a].ToString();
                        strMoniker = objMonikers[a].ToString();

                        ButtonItem objMenuItem = new ButtonItem();

                        objMenuItem.Text = strLocation.Replace("&", "&&");
                        objMenuItem.Name = strLocation.Replace("&", "&&");

                        objMenuItem.Tag = strMoniker;

                        // Each entry navigates through WhereFiled_Click using the moniker stored
                        // in its Tag.
                        objMenuItem.Click += WhereFiled_Click;

                        dest.SubItems.Add(objMenuItem);
                    }

                    dest.Expanded = true;
                    dest.ShowSubItems = true;
                }
            }
            catch (Exception ex)
            {
                m_Log.Add(0, "Exception: " + ex.ToString(), "FilingToolbar:WhereFiledEx");
            }

            // Runs after the try/catch: when a sender exists but no locations were read, the dummy
            // entry is added and the menu opens. If an exception came after locations were read,
            // no dummy is added.
            if(null != dest)
            {
                if(null == oArrayObject || oArrayObject.Length == 0)
                {
                    AddDummyItemToWhereFiled();

                    dest.Expanded = true;
                }
            }
        }
        /// <summary>
        /// Resolves the clicked entry's Tag string through m_oDms.GetObjectByID and navigates there
        /// with GOTOLocation. An unknown moniker is only logged. A non-string Tag or a missing DMS
        /// throws and is logged.
        /// </summary>
        void WhereFiled_Click(object sender, EventArgs e)
        {
            m_Log.Add(4, "WhereFiled_Click - called", "FilingToolbar");
            try
            {
                ButtonItem item = (ButtonItem)sender;

                string eMoniker = (string)item.Tag;

                IManFolder oLocation = m_oDms.GetObjectByID(eMoniker);
                if (null != oLocation)
                {
                    GOTOLocation(oLocation);
                }
                else
                {
                    m_Log.Add(4, "Location is null for moniker - " + eMoniker, "WhereFiled_Click");
                }
            }
            catch (Exception ex)
            {
                m_Log.Add(0, "WhereFiled_Click - exception " + ex.Message, "FilingToolbar");
            }
        }
        /// <summary>
        /// Runs the document import command with the shared m_oContext, but only when a DMS
        /// connection exists or can be got with GetDMS.
        /// </summary>
        private void AddNewDocument()
        {
            DocImportCmd oDocImport = null;
            ContextItems oContextItems = null;
            try
            {
                if (m_oDms == null)
                {
                    GetDMS();
                }
                if (m_oDms != null)
                {
                    oDocImport = new DocImportCmdClass();
                    // The context is rebuilt after the command object is created and before
                    // Initialize, so the import is set up with the current selection.
                    InitializeContextItems();

                    oDocImport.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                    oDocImport.Execute();
                }
                return;

            }
            catch (Exception ex)
            {
                m_Log.Add(0, "AddNewDocument - exception " + ex.Message, "FilingToolbar");
                return;
            }
            finally
            {
                // Only local objects are released here. The shared m_oContext field is not
                // released.
                if (oDocImport != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oDocImport);
                    oDocImport = null;
                }
                if (oContextItems != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContextItems);
                    oContextItems = null;
                }
            }
        }
        /// <summary>
        /// Runs the mail item copy command with its own context, which holds only the DMS.
        /// Exceptions end the method silently, without logging.
        /// </summary>
        private void MailItemCopy_Click()
        {
            MailItemCopyCmd oMailItemCopyCmd = null;
            ContextItems oContext = null;
            try
            {
                if (m_oDms == null)
                {
                    GetDMS();
                }
                if (m_oDms != null)
                {
                    oMailItemCopyCmd = new MailItemCopyCmdClass();
                    oContext = new ContextItemsClass();
                    // The object stored under IMANDMS is the GetDMS value of the wrapper, not the
                    // wrapper itself.
                    oContext.Add(Constants.IMANDMS, m_oDms.GetDMS);
                    oMailItemCopyCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                    oMailItemCopyCmd.Execute();
                }
                return;
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                if (oMailItemCopyCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMailItemCopyCmd);
                    oMailItemCopyCmd = null;
                }
                if (oContext != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
            }
        }
        /// <summary>
        /// Same pattern as MailItemCopy_Click, for moving mail items: its own context with the DMS,
        /// silent on failure, and both COM objects released.
        /// </summary>
        private void MailItemMove_Click()
        {
            MailItemMoveCmd oMailItemMoveCmd = null;
            ContextItems oContext = null;
            try
            {
                if (m_oDms == null)
                {
                    GetDMS();
                }
                if (m_oDms != null)
                {
                    oMailItemMoveCmd = new MailItemMoveCmdClass();
                    oContext = new ContextItemsClass();
                    oContext.Add(Constants.IMANDMS, m_oDms.GetDMS);
                    oMailItemMoveCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                    oMailItemMoveCmd.Execute();
                }
                return;
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                if (oMailItemMoveCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMailItemMoveCmd);
                    oMailItemMoveCmd = null;
                }
                if (oContext != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
            }
        }
        /// <summary>
        /// Runs the mail folder copy command. Unlike the item commands, its context also holds this
        /// control's window handle as the parent window, and an app mode of 1.
        /// </summary>
        private void MailFolderCopy_Click()
        {
            MailFolderCopyCmd oMailFolderCopyCmd = null;
            ContextItems oContext = null;
            try
            {
                if (m_oDms == null)
                {
                    GetDMS();
                }
                if (m_oDms != null)
                {
                    oMailFolderCopyCmd = new MailFolderCopyCmdClass();
                    oContext = new ContextItemsClass();
                    oContext.Add(Constants.IMANDMS, m_oDms.GetDMS);
                    // Reading Handle creates the control's window handle if it does not exist yet.
                    oContext.Add(Constants.PARENTWINDOW,this.Handle);
                    oContext.Add(Constants.IMANEXT_APPMODE, 1);
                    oMailFolderCopyCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                    oMailFolderCopyCmd.Execute();
                }
                return;
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                if (oMailFolderCopyCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMailFolderCopyCmd);
                    oMailFolderCopyCmd = null;
                }
                if (oContext != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
            }
        }
        /// <summary>
        /// Same context as MailFolderCopy_Click (DMS, parent window handle and app mode 1), used to
        /// move a mail folder. Exceptions return silently.
        /// </summary>
        private void MailFolderMove_Click()
        {
            MailFolderMoveCmd oMailFolderMoveCmd = null;
            ContextItems oContext = null;
            try
            {
                if (m_oDms == null)
                {
                    GetDMS();
                }
                if (m_oDms != null)
                {
                    oMailFolderMoveCmd = new MailFolderMoveCmdClass();
                    oContext = new ContextItemsClass();
                    oContext.Add(Constants.IMANDMS, m_oDms.GetDMS);
                    oContext.Add(Constants.PARENTWINDOW, this.Handle);
                    oContext.Add(Constants.IMANEXT_APPMODE, 1);

                    oMailFolderMoveCmd.Initialize(oContext as Interop.quadeZo.IContextItems);
                    oMailFolderMoveCmd.Execute();
                }
                return;
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                if (oMailFolderMoveCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMailFolderMoveCmd);
                    oMailFolderMoveCmd = null;
                }
                if (oContext != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContext);
                    oContext = null;
                }
            }
        }
        #endregion
    }
}
