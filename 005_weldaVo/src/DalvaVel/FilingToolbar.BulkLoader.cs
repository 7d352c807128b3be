/*
 * The code works out where an Outlook email should be filed and then runs a bulk loader command to
 * file it. CallBulkLoaderExecute reads a numeric command id from the command's Name and stops
 * early where filing isn't allowed. It then confirms the target folder through IsFolderExists, or
 * asks for one with a browse dialog. Finally it builds a context of filing options and runs a new
 * cmdBulkLoader with it. IsFolderExists re-reads the folder tied to the selected node and writes
 * any changed names, client and matter values or path back through m_oEfsWrapper.
 * ChangeDefaultFilingAction makes a menu item's command the default for the idFile button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Com.Jaldenex.WorkSite.weldaVo;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using weldaVo.Worksite.Common.EmailAssist;
using Com.Jaldenex.Worksite.iManExt;
using BulkLoader;
using Office = Microsoft.Office.Interop.Outlook;
using WorkSiteEmailManagement.Properties;

namespace DalvaVel
{
    public partial class FilingToolbar : UserControl
    {
        #region Utility Function

        /// <summary>
        /// Call Bulk Loader
        /// </summary>
        /// <param name="oCmd">contains reference to bulk loader command object</param>
        /// <param name="bBrowse">whether Browse dialog should be modal or not</param>
        /// <returns></returns>
        public bool CallBulkLoaderExecute(ICommand oCmd, bool bBrowse)
        {
            // Records whether the private-filing registry value was switched for this run, so that
            // finally can switch it back even when an exception or an early return leaves the
            // method.
            bool bSuperUserModeChanged = false;
            // The current cursor is saved here because a wait cursor is set just before Execute,
            // and finally restores this one.
            Cursor oCursor = Cursor;
            bool bStatus = true;
            int iCmdId = 0;

            try
            {
                try
                {
                    // If Name isn't numeric, the exception is swallowed and iCmdId stays 0, so the
                    // command takes the default branch below like a plain filing command.
                    iCmdId = Convert.ToInt32(oCmd.Name);
                }
                catch (Exception)
                {
                }

                // Commands 5006 and 5010 skip the selection checks. Any other id, when not filing
                // a new email, returns early if a FileSite node is selected (after a message) or
                // if no Outlook items are selected.
                switch (iCmdId)
                {
                    case 5006:
                        break;
                    case 5010:
                        break;
                    default:
                        if (!m_bNewEmail)
                        {
                            if (IsFileSiteNodeSelected())
                            {
                                MessageBox.Show(Resources.msgFilingNotAllowed, Resources.FilingTaskPaneTitle);
                                // This early return gives true, so the caller sees success
                                // although nothing was filed.
                                return bStatus;
                            }
                            if (m_oExplorerWrapper != null && ((Office._Explorer)m_oExplorerWrapper.Explorer).Selection.Count == 0)
                            {
                                return bStatus;
                            }
                        }
                        break;
                }

                //Check For OffSite mode before filing. We don't allow to file from local location when off Site mode is enabled
                GetOffSiteMode(true);
                // If a folder and a node are both set and the destination didn't come from
                // automation, the folder is read again from the current selection instead of
                // reusing the old object.
                if (m_oSelectedFolder != null && m_oSelNode != null && !m_destinationObjectFromAutomation)
                {
                    m_oSelectedFolder = GetSelectedItem();
                }
                if (m_oSelectedFolder != null || m_oSelNode != null)
                {
                    // IsFolderExists refreshes a non-null folder, or else rebuilds one from
                    // m_oSelNode. It returns null on failure, which sends control into the auto or
                    // browse branch below.
                    m_oSelectedFolder = IsFolderExists(m_oSelectedFolder);
                }
                // Command 5010 only removes a suggestion, so it never prompts for a folder.
                if (m_oSelectedFolder == null && 5010 != iCmdId)
                {
                    // Check if we could file automatically
                    int nAutoProfile = RegistryHandler.AutoProfile();
                    // With auto-profile set to not show the dialog, a mail item present and no
                    // browse request, both selection fields are cleared. Filing then goes ahead
                    // with no destination folder, and the DMS comes from m_oDms below.
                    if (nAutoProfile == (int)Constants.SHOWDIALOG.DONTSHOW && m_oMailItem != null && !bBrowse)
                    {
                        m_oSelectedFolder = null;
                        m_oSelNode = null;
                    }
                    else
                    {
                        // show the browase dialog
                        CBrowseFolder oBrowse = new CBrowseFolder(m_oDms, m_Log, m_hWndEdit, m_oRegistry);
                        string title = Resources.buttonSelect;
                        // When browsing, the dialog title is the select-button text; otherwise it
                        // is m_strFile.
                        if (!bBrowse)
                        {
                            title = m_strFile;
                        }
                        IManObject oSelObject = oBrowse.BrowseLocations(title, m_bOffSite);
                        m_oSelectedFolder = (IManFolder)oSelObject;
                        // A cancelled browse dialog gives a null folder, which is logged and
                        // returns false.
                        if (m_oSelectedFolder == null)
                        {
                            m_Log.Add(1, "Selected Folder is NULL", "CallBulkLoaderExecute");
                            return false;
                        }
                        m_oTextBoxX1.Text = GetFullPath(ref m_oSelectedFolder, false);
                        m_bNoSearch = true; //m_bNoSearch true indicates not to search on textbox change.
                        // For a new email, the file-new-email checkbox is checked only while it is
                        // enabled, and the target is set only while it is visible.
                        if (m_bNewEmail && m_bFileNewEMail.Enabled)
                        {
                            m_bFileNewEMail.Checked = true;
                            // If user hasn't selected a folder yet then the checkbox should not be checked.
                            if (m_bFileNewEMail.Visible)
                                SetTargetLocation();
                        }
                        // In browse mode the picked folder is only stored as the user's choice;
                        // nothing is filed.
                        if (bBrowse)
                        {
                            m_bUserSelected = true;
                            m_bSelectedNode = true;
                            return bStatus;
                        }
                    }
                }

                IManDMS dms = null;
                IManDatabase oDatabase = null;
                // get the nrtdms for selected folder or by default
                if (m_oSelectedFolder != null)
                {
                    dms = m_oSelectedFolder.Database.Session.DMS;
                    oDatabase = m_oSelectedFolder.Database;
                }
                else
                {
                    dms = m_oDms.Database.Session.DMS;
                    oDatabase = m_oDms.Database;
                }

                // For a new email the method ends here, once the target has been set; this path
                // does not file it.
                if (m_bNewEmail)
                {
                    return bStatus;
                }

                // Command 5006 only navigates to the folder, and 5010 returns whatever
                // RemoveSuggestion reports. Neither one reaches the bulk loader.
                if (iCmdId == 5006)
                {
                    m_bNoSearch = true;
                    m_bTextboxFocus = false;
                    HideHandles();
                    GOTOLocation(m_oSelectedFolder);
                    m_bTextBoxSelect = false;
                    return bStatus;
                }
                else if (5010 == iCmdId)
                {
                    HideHandles(); // Need to hide handles since drop down box is not visible
                    m_bUserSelected = false;
                    bStatus = RemoveSuggestion(ref m_oSelectedFolder);

                    return bStatus;
                }

                //Set the Related Settings for filing the email
                int nAvailableFilingActions = m_oRegistry.getDefaultFilingOptions(m_windowType); // To check if AutoFile and "Delete E-mail" are selected
                // Each flag is the registry defaults masked with one option bit, so it is nonzero
                // only when that option is set. These defaults count only when no matching control
                // is present and the command id doesn't decide the value.
                int bMove = nAvailableFilingActions & (int)Constants.DefaultFilingOptions.MoveOnFiling;
                int bFileAsPrivate = nAvailableFilingActions & (int)Constants.DefaultFilingOptions.FileAsPrivate;
                int bPrint = nAvailableFilingActions & (int)Constants.DefaultFilingOptions.PrintOnFiling;
                int bApprove = nAvailableFilingActions & (int)Constants.DefaultFilingOptions.ApproveOnFiling;

                ContextItems oContext = new ContextItemsClass();
                ICommand oCmd1 = new cmdBulkLoader();

                if (m_oExplorerWrapper != null)
                {
                    oContext.Add("OutlookApp", ((Office._Explorer)m_oExplorerWrapper.Explorer).Application);
                }
                else if (m_oMailItemWrapper != null)
                {
                    oContext.Add("OutlookApp", m_oMailItemWrapper.Outlook);
                }

                oContext.Add(Constants.OFFSITE, m_bOffSite);
                oContext.Add(Constants.NRTDMS, dms);
                oContext.Add(Constants.OFFSITEDMS, m_oOffSiteDMS);

                oContext.Add(Constants.APPMODE, weldaVo.Worksite.Common.EmailAssist.DMS.GetAppMode());
                oContext.Add(Constants.IMANDESTINATIONOBJECT, m_oSelectedFolder);
                oContext.Add("IgnoreEmailAddress", _ignoreEmailAddress);

                // Move: the delete checkbox wins if it exists. Otherwise command 5003 forces true,
                // and otherwise the registry default applies. If none of these apply, no
                // ISMOVEOPERATION entry is added at all.
                if (m_oFileDelete != null || iCmdId == 5003)
                {
                    oContext.Add(Constants.ISMOVEOPERATION, m_oFileDelete != null ? m_oFileDelete.Checked : true);
                }
                else if (bMove > 0)
                {
                    oContext.Add(Constants.ISMOVEOPERATION, true);

                }

                // Print: an existing but disabled checkbox counts as false. Command 5002 with no
                // checkbox also adds false. The registry default is used only when there is no
                // control and the id isn't 5002.
                if (m_oFilePrint != null || iCmdId == 5002)
                {
                    // When the test is recorded, then while using shortcut key Ctrl+Shift+I m_oFilePrint control is disabled, thats where it is failed.
                    oContext.Add(Constants.ISPRINTING, m_oFilePrint != null && m_oFilePrint.Enabled ? m_oFilePrint.Checked : false);
                }
                else if (bPrint > 0)
                {
                    oContext.Add(Constants.ISPRINTING, true);
                }

                // If FileAsPrivate is disabled, then (m_oFileAsPrivate.Checked == false), so we need this condition.
                if ((m_oFileAsPrivate != null && m_oFileAsPrivate.Enabled) || iCmdId == 5005)
                {
                    oContext.Add(Constants.IMANEXT_FILE_AS_PRIVATE, m_oFileAsPrivate != null ? m_oFileAsPrivate.Checked : true);
                }
                else if (bFileAsPrivate > 0)
                {
                    oContext.Add(Constants.IMANEXT_FILE_AS_PRIVATE, true);
                }

                // If the user unchecked private while the registry says private, the registry
                // value is set to normal for this run only. finally sets it back to PRIVATE.
                if (m_oFileAsPrivate != null && !m_oFileAsPrivate.Checked && RegistryHandler.EMailPrivate == (int)Constants.PROFILE.PRIVATE)
                {
                    // The registry entry will be reset while closing
                    // in private mode filing should not be considered as the users preference
                    RegistryHandler.EMailPrivate = (int)Constants.PROFILE.NORMAL;
                    bSuperUserModeChanged = true;
                }

                // Approve has no command-id override. It is either the checkbox value or, with no
                // checkbox, the registry default.
                if (m_oApprove != null)
                {
                    oContext.Add(Constants.ISAPPROVED, m_oApprove.Checked);
                }
                else if (bApprove > 0)
                {
                    oContext.Add(Constants.ISAPPROVED, true);
                }

                // These flags, along with the parent window handle, tell the bulk loader to skip
                // its profile and open-command dialogs.
                oContext.Add(Constants.IMANEXT_NEWPROFILE_PROFILENOUI, true); // no need for webprofile dialog on slow connections.
                oContext.Add(Constants.IMANEXT_OPENCMD_NOCMDUI, true); // no need for open command dialog on slow connections.
                oContext.Add(Constants.PARENTWINDOW, m_hWndEdit);

                // Command 5011, or an enabled and checked docket box, marks the item for docketing
                // straight away. Command 5012 asks through a dialog and also passes its comments.
                if (5011 == iCmdId || (m_oDocket != null && m_oDocket.Enabled && m_oDocket.Checked))
                {
                    oContext.Add(Constants.CUSTOM25, true);
                }
                else if (5012 == iCmdId)
                {
                    WorkSiteEmailManagement.Docketing oDocketDailog = new WorkSiteEmailManagement.Docketing();
                    oDocketDailog.ShowDialog(new WindowWrapper(m_hwndExplorer)); // It hides behind MS-Outlook window without this parameter.
                    if (oDocketDailog.RESULT)
                    {
                        oContext.Add(Constants.CUSTOM25, true);
                        string sComments = oDocketDailog.COMMENTS;
                        oContext.Add(Constants.COMMENTS, sComments);
                    }
                    else
                    {
                        // Cancelling the docketing dialog returns false without filing. finally
                        // still restores the cursor and the registry value.
                        return false;
                    }
                }

                if (m_oMailItem != null)
                {
                    // For inner item we must get the latest email object not the reference of outer one.
                    // Point to the inner item if open email is found.
                    if (m_oInspector != null)
                    {
                        m_oMailItem = (Office.MailItem)m_oInspector.CurrentItem;
                    }

                    // The mail item is passed under s_strEMail, and only when one exists. Outlook
                    // selection filing relies on the OutlookApp entry instead.
                    oContext.Add(s_strEMail, m_oMailItem); // Shares the related mail item with the processing command
                    try
                    {
                        // When delete is checked and the registry close-on-delete value is 1, the
                        // mail is saved and closed before filing. Any failure here is logged at
                        // level 1 and filing goes on.
                        if (m_oFileDelete.Checked && m_oRegistry.GetCloseEMailOnDelete() == 1)
                        {
                            Office._MailItem oMailItem = m_oMailItem;
                            oMailItem?.Close(Office.OlInspectorClose.olSave);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_Log.Add(1, "Exception during closing: " + ex.Message, "CallBulkLoaderExecute");
                    }
                }

                // Call BulkLoader Execute Function
                oCmd1.Initialize(oContext);
                m_Log.Add(4, "Calling BulkLoader->Execute", "CallBulkLoaderExecute");
                Cursor = Cursors.WaitCursor;
                oCmd1.Execute();
                // The user-selected flag and the local references are cleared only when Execute
                // returns without throwing.
                m_bUserSelected = false;
                oContext = null;
                oCmd1 = null;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the bulk loader, is logged at level 0 and
                // makes the result false.
                m_Log.Add(0, "Exception - " + ex.Message, "CallBulkLoaderExecute");
                bStatus = false;
            }
            finally
            {
                // This runs on every exit, including the early returns above, so the cursor and
                // the private-mode registry value are always put back.
                Cursor = oCursor;
                // restore the superUserMode

                if (bSuperUserModeChanged)
                    RegistryHandler.EMailPrivate = (int)Constants.PROFILE.PRIVATE;
            }
            return bStatus;
        }

        /// <summary>
        /// See if the folder object is NULL or not. Check if the object is still = m_oselectedNode object attribute
        /// if not then get a new object.
        /// </summary>
        /// <param name="oFolder">reference to folder object that is to be checked</param>
        /// <returns>returns new object of matching the selected node object attributes</returns>
        private IManFolder IsFolderExists(IManFolder oFolder)
        {
            // A non-null folder is only refreshed and returned, with no check against the node.
            // Otherwise the folder is looked up by the node's moniker and compared with the node's
            // stored values. The result is null when the lookup finds nothing or anything throws.
            IManFolder oFolder1 = null;

            string nrtId = "";
            try
            {
                if (oFolder != null)
                {
                    oFolder.Refresh();
                    return oFolder;
                }
                if (m_oSelNode != null && m_oDms != null)
                {
                    // The moniker is the lookup key in both modes and is also the id passed to
                    // UpdateLocation.
                    nrtId = m_oSelNode[Constants.MONIKER].ToString();

                    if (m_bOffSite)
                    {
                        if (m_oOffSiteDMS != null)
                        {

                            // In offsite mode the object is looked up by SID in the offsite DMS.
                            // If it isn't a folder, the as-cast gives null; unlike the online
                            // path, it isn't refreshed.
                            oFolder1 = m_oOffSiteDMS.GetObjectBySID(nrtId) as IManFolder;
                        }
                    }
                    else
                    {
                        oFolder1 = m_oDms.GetObjectByID(nrtId); // use m_oDMs instead of .GetDefaultDms
                        if (oFolder1 != null)
                        {
                            oFolder1.Refresh();
                        }
                    }

                    // compare the attributes of the object with those in xml
                    if (oFolder1 != null)
                    {
                        string workspaceNameInXML = m_oSelNode[Constants.WORKSPACE_NAME].ToString();
                        string folderNameInXML = m_oSelNode[Constants.FOLDER_NAME].ToString();
                        string client = m_oSelNode[Constants.CLIENT].ToString();
                        string matter = m_oSelNode[Constants.MATTER].ToString();

                        string fullPath = string.Empty;
                        try
                        {
                            // FOLDER_PATH is optional in the node. If it is missing or can't be
                            // read, fullPath stays empty.
                            if (m_oSelNode.ContainsKey(Constants.FOLDER_PATH) )// get the full path stored in xml.
                            {
                                fullPath = m_oSelNode[Constants.FOLDER_PATH].ToString();
                            }
                        }
                        catch
                        {
                            // Don't do error handling here. If error, not an issue.
                        }

                        string workspaceName = string.Empty;
                        string folderName = string.Empty;
                        string tmpClientAtt = string.Empty;
                        string tmpMatterAtt = string.Empty;
                        string tmpFullPath = string.Empty;

                        // With a workspace, the folder and workspace names, full path and client
                        // and matter values are read live. Client and matter come from the Custom1
                        // and Custom2 attribute ids. Without a workspace only the folder name is
                        // read, so the other live values stay empty.
                        if (oFolder1.Workspace != null)
                        {
                            IManWorkspace oWorkspace = oFolder1.Workspace;
                            oWorkspace.Refresh();

                            folderName = oFolder1.Name;
                            workspaceName = oWorkspace.Name;

                            tmpFullPath = GetFullPathEx(oFolder1, false);

                            // Get the matter and client value of the workspace
                            object attr1 = oWorkspace.GetAttributeByID(RegistryHandler.Custom1);
                            // The attribute may come back as a plain string or as a custom
                            // attribute object. For the object the Name is used, and any other
                            // type leaves the value empty.
                            if (attr1 is string)
                                tmpClientAtt = (string)attr1;
                            else if (attr1 is IManCustomAttribute)
                            {
                                IManCustomAttribute iAttr = (attr1 as IManCustomAttribute);
                                if (iAttr != null)
                                    tmpClientAtt = iAttr.Name;
                            }


                            object attr2 = oWorkspace.GetAttributeByID(RegistryHandler.Custom2);
                            if (attr2 is string)
                                tmpMatterAtt = (string)attr2;
                            else if (attr2 is IManCustomAttribute)
                            {
                                IManCustomAttribute iAttr = (attr2 as IManCustomAttribute);
                                if (iAttr != null)
                                    tmpMatterAtt = iAttr.Name;
                            }
                        }
                        else if (oFolder1.Database != null)
                        {
                            folderName = oFolder1.Name;
                        }
                        // All five values are compared case-insensitively, and any single
                        // difference triggers one update with all live values. For example, a
                        // stored folder "Emails" against a live "emails" matches, but a live
                        // "Mail" updates the stored location.
                        if (string.Compare(workspaceName, workspaceNameInXML, true) != 0 ||
                            string.Compare(folderName, folderNameInXML, true) != 0   ||
                            string.Compare(tmpClientAtt, client, true) != 0          ||
                            string.Compare(tmpMatterAtt, matter, true) != 0          ||
                            string.Compare(fullPath, tmpFullPath, true) != 0
                            )
                        {
                            // The computed full path is passed as the last argument.
                            m_oEfsWrapper.UpdateLocation(nrtId, workspaceName, folderName, tmpClientAtt, tmpMatterAtt, tmpFullPath);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception anywhere returns null, even if the folder was found first, so the
                // caller treats the folder as missing.
                oFolder1 = null;
                m_Log.Add(0, "Exception - " + ex.Message, "IsFolderExists");
            }
            return oFolder1;
        }

        /// <summary>
        /// The item's Tag must hold an ICommand. A null Tag leaves everything unchanged, and a Tag
        /// of another type throws on the cast, which is caught and logged. Otherwise idFile takes
        /// the command's image, tag and tooltip, and the command's Name is stored as the default
        /// filing action.
        /// </summary>
        private void ChangeDefaultFilingAction(ButtonItem oItem, int nTag)
        {
            try
            {
                if (oItem != null)
                {
                    ICommand oItemCommand = (ICommand)oItem.Tag;
                    if (oItemCommand == null)
                        return;

                    idFile.Image = GetFileActionImage(oItemCommand);
                    idFile.Tag = oItemCommand;
                    idFile.Tooltip = GetFileToolTip(oItemCommand);
                    m_strDefaultFilingAction = oItemCommand.Name;
                }
            }
            catch (Exception ex)
            {
                m_Log.Add(0, "Exception - " + ex.Message, "ChangeDefaultFilingAction");
            }
        }
        #endregion
    }
}
