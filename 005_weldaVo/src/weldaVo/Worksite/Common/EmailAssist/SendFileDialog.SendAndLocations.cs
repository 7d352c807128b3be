/*
 * Part of the send dialog for an outgoing email: it finishes the dialog either by sending alone or
 * by sending after a filing folder has been chosen, and it looks up a workspace's default email
 * folder through a command object. It also handles the browse dialog's OK and Cancel callbacks,
 * builds the database filter menu from registry settings, and fills the locations tree with filing
 * suggestions or a "no results" node. Several methods pick which tree node or filing button gets
 * the selection and focus. The choice made here reaches the send handlers through shared fields
 * such as saveFolder, m_oPrevNode, databasesList, selectedDBs and objDefaultEmailFolder.
 */
#region Using Directives
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;

using DalvaVel;

using Microsoft.Win32;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Interop.quadeZo;
using Interop.imFileSiteEx;
using Interop.imFileSite;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using System.Diagnostics;
using iManExternal = Com.Jaldenex.Worksite.iManExt;

using System.ServiceModel;

using Interop.NRTExchLib;
using System.Linq;

#endregion

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// class SendFileDialog extends LocalizableSendFileDialog
    /// Description: Send And File Dialog
    /// </summary>
    public partial class SendFileDialog : LocalizableSendFileDialog
    {
        #region Private Variables

        #region Properties
        /// <summary>
        /// Plain read/write wrapper over m_bUIDisplayed, with no checks or side effects.
        /// </summary>
        public bool UIDisplayed
        {
            get { return m_bUIDisplayed; }
            set { m_bUIDisplayed = value; }
        }
        #endregion Properties

        #endregion Private Variables

        #region SendFileDialog Funtions
        #region DoSendOnly()
        /// <summary>
        /// Send Only
        /// </summary>
        private void DoSendOnly()
        {
            // Send without filing: the option mode is set and the save folder is reset to 0 with
            // an empty destination name, so the send handler sees no filing target.
            optionMode = 3;

            saveFolder = 0;
            destinationfolderName = "";
            // Close must run on the thread that owns the form, so a call from another thread is
            // marshalled through Invoke before the send event fires.
            if (InvokeRequired == true)
            {
                InvokeCloseCallback d = Close;
                this.Invoke(d, null);
            }
            else
            {
                this.Close();
            }
            // The send event is raised only after the dialog has been closed, on every path
            // through this method.
            this.Fire_OnSend(false);

        }
        #endregion

        #region DoSendAndFile()
        /// <summary>
        /// Sendand File
        /// returns true if filing passed, false if no filing destination chosen or selected destination is not valid (for offline files for sat)
        /// </summary>
        private bool DoSendAndFile()
        {
            // ret changes only through the ref argument given to ValidateOnlineFolder or
            // ValidateOfflineFolder. If there is no node, no database, or a folder number that is
            // not positive, it stays false and the warning below is shown.
            bool ret = false;

            Node treeNode = advTreeWorkSpaceLocations.SelectedNode;


            // When the filing option is enabled and nothing is selected in the tree, the node
            // remembered in m_oPrevNode is used instead.
            if (this.registry.getEnableFilingOption() == true && treeNode == null)
                treeNode = m_oPrevNode;

            try
            {
                if (treeNode != null)
                {
                    // If the node's tag yields no TagData, the user gets a stop message about an
                    // invalid location and the method returns at once. In that case the generic
                    // warning further down is not shown.
                    TagData tagData = getTagData((TagItems)treeNode.Tag);

                    if (tagData != null)
                    {
                        IManDatabase database = (IManDatabase)tagData.interfaceObject;
                        if (database != null)
                        {
                            // The folder number is read from the text that follows the ".FID" or
                            // ".FIDX" marker in the tag item. For example, "…FID123" gives 123
                            // (skip 4 characters) and "…FIDX456" gives 456 (skip 5 characters).
                            string strObjectFID = tagData.tagItem;

                            int startIndex = strObjectFID.IndexOf(".FID");
                            int oIncrFIDText = 4;
                            
                            if (strObjectFID.Contains(".FIDX"))
                            {
                                oIncrFIDText = 5;
                            }
                            
                            // If the text after the marker is not an integer, int.Parse throws.
                            // The catch below logs the exception, ret is still false, and the
                            // filing warning is shown.
                            saveFolder = int.Parse(strObjectFID.Substring(startIndex + oIncrFIDText));

                            // The selected folder is checked against the server when online
                            // (m_bOffsite false) and against the local store when offsite. A false
                            // result from either validator ends the method with false and no
                            // further message.
                            if (saveFolder > 0)
                            {
                                //if selected folder is valid, continue.
                                if (m_bOffsite == false)
                                {
                                    if (ValidateOnlineFolder(tagData, ref ret, ref database) == false)
                                    {
                                        return false;
                                    }

                                }
                                else //if offline
                                {
                                    if (ValidateOfflineFolder(tagData, ref ret, ref database) == false)
                                    {
                                        return false;
                                    }
                                }
                            }//if(saveFolder > 0)
                        }//if(database ! = null)
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.InvalidFilingLocation, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here. The outcome is then decided by ret, which is
                // still false unless a validator set it before the failure.
                Log.Add(0, "Exception - " + ex.Message + ex.StackTrace, "DoSendAndFile");
            }


            // Reached when no valid destination was established. The dialog stays open with a
            // warning so the user can choose another location.
            if (!ret)
            {
                System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.FilingLocation, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Close before raising the send event, the same order DoSendOnly uses.
            this.Close();

			Log.Add(4, "Executing Fire_OnSend()", "DoSendAndFile");
            this.Fire_OnSend(false);
			Log.Add(4, "Done execution of Fire_OnSend()", "DoSendAndFile");
            return true;
        }
        #endregion DoSendAndFile()
        #region IsDefaultEmailFolder
        // folder name
        public bool IsDefaultEmailFolder2(ref IManFolder folder)
        {
            // Matches a folder name against the configured EmailSaveFolder, ignoring case. A
            // leading and/or trailing "*" gives a contains, ends-with or starts-with match. For
            // example, "*mail*" matches "Client Email", "Email*" matches "Emails 2" and "*Mail"
            // matches "Inbox Mail".
            bool b = false;

            // TrimStart/TrimEnd remove every leading or trailing "*". A pattern whose only "*"
            // sits in the middle, such as "E*mail", fits none of the three branches and returns
            // false.
            string emailSaveFolder = this.registry.EmailSaveFolder;

            //if saved email folder name is "*", then return first email folder found based on search criteria
            if (emailSaveFolder.Contains("*"))
            {
                if (emailSaveFolder.StartsWith("*") && emailSaveFolder.EndsWith("*"))
                {
                    if (folder.Name.ToUpper().Contains(emailSaveFolder.TrimStart('*').TrimEnd('*').ToUpper()))
                    {
                        b = true;
                    }
                }
                else if (emailSaveFolder.StartsWith("*"))
                {
                    if (folder.Name.ToUpper().EndsWith(emailSaveFolder.TrimStart('*').ToUpper()))
                    {
                        b = true;
                    }
                }
                else if (emailSaveFolder.EndsWith("*"))
                {
                    if (folder.Name.ToUpper().StartsWith(emailSaveFolder.TrimEnd('*').ToUpper()))
                    {
                        b = true;
                    }
                }
            }
            else if (String.Compare(folder.Name, registry.EmailSaveFolder, StringComparison.OrdinalIgnoreCase) == 0)
            {
                b = true;
            }
            return b;
        }

        /// <param name="imanObject"></param>
        /// <param name="defaultEmailFolder"> </param>
        /// <param name="cancelClicked"></param>
        /// <returns>
        /// • bCancelClicked flag value will not be set by getDefaultEmailFolderCmd.exec() by itself. So its value will be as what was before call, which is false.
        /// • However, if any new key has value in NewDestinationObject key, then set bCancelClicked to false, because it means that user didn't cancel from destination selection.
        /// • This is to take care of a case when user has selected one default email folder earlier and wants to select another same workspace folder but as default email folder for both
        /// </returns>
        public bool IsDefaultEmailFolder(ref IManObject imanObject, ref IManFolder defaultEmailFolder, ref bool cancelClicked)
        {
            // Convenience overload: it runs the full lookup and stores whether several default
            // folders were reported in the MultipleDefaultEmailFolder property, instead of handing
            // that flag back to the caller.
            bool blnMultipleWSFldrFound = false;
            bool bFound = IsDefaultEmailFolder(ref imanObject, ref defaultEmailFolder, ref cancelClicked, ref blnMultipleWSFldrFound);
            this.MultipleDefaultEmailFolder = blnMultipleWSFldrFound;
            return bFound;
        }

        /// <summary>
        /// Runs the default-email-folder command against imanObject and reads its results back from
        /// the shared context item collection. Returns true only when a destination object came
        /// back.
        /// </summary>
        public bool IsDefaultEmailFolder(ref IManObject imanObject, ref IManFolder defaultEmailFolder, ref bool cancelClicked, ref bool bMultipleDefaultFolders)
        {
            // The context keys below are the contract with the command: the source object goes in
            // under "DestinationObject" and the chosen folder comes back under
            // "NewDestinationObject".
            bool findDefaultEmailFolder = false;

            string oSourceObjKey = "DestinationObject";
            string oDefaultFldrKey = "NewDestinationObject";

            GetDefaultEmailFolderCmdClass cmd = new GetDefaultEmailFolderCmdClass();

            Com.Jaldenex.Worksite.iManExt.IContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            
            // The source object must be in the context before Initialize, and Initialize, Update
            // and Execute are called in that order on the same context instance that is read
            // afterwards.
            contextItems.Add(oSourceObjKey, imanObject);
            (cmd as Interop.quadeZo.ICommand).Initialize(contextItems as Interop.quadeZo.IContextItems);
            (cmd as Interop.quadeZo.ICommand).Update();
            (cmd as Interop.quadeZo.ICommand).Execute();

            Object findDefaultEmailFolderObject = null;
            try
            {
                // A true refresh flag means the user did not cancel. If the flag cannot be read,
                // cancelClicked keeps whatever value the caller passed in; PostOnOK passes true,
                // so such a failure counts as a cancel there.
                cancelClicked = !(bool)contextItems.Item("IManExt.Refresh");
            }
            catch
            {
                Log.Add(0, "Exception: Failed to read IManExt.Refresh", "FileEmail.IsDefaultEmailFolder");
            }

            //Check if have multiple default folders
            try
            {
                // A failure to read this flag is ignored, which leaves the caller's value
                // unchanged (false when called through the three-argument overload).
                bMultipleDefaultFolders = (bool)contextItems.Item("quadeZo.MultipleDefaultFolders");
            }
            catch { }

            try
            {
                // The destination is only read when the user did not cancel, so a cancelled
                // selection always returns false.
                if (cancelClicked == false)
                    findDefaultEmailFolderObject = contextItems.Item(oDefaultFldrKey);
            }
            catch
            {
                findDefaultEmailFolderObject = null;
                Log.Add(0, "Exception: Failed to read NewDestinationObject", "FileEmail.IsDefaultEmailFolder");
            }


            // The returned object is cast with "as", so defaultEmailFolder is set to whatever
            // IManFolder the command left under the key.
            if (findDefaultEmailFolderObject != null)
            {
                findDefaultEmailFolder = true;
                defaultEmailFolder = findDefaultEmailFolderObject as IManFolder;
            }
            return findDefaultEmailFolder;
        }
        #endregion

        #region SearchWorkspacesOffSite
        /// <summary>
        /// searches workspaces in offline location using the query provided. If query is empty, all WSs are returned.
        /// </summary>
        /// <param name="strQuery"></param>
        /// <param name="bExactMatch"></param>
        /// <returns></returns>
        /// 
        public List<IManFolder> SearchWorkspacesOffSite(string strQuery, bool bExactMatch)
        {
            // Returns null when creating, initializing or searching the offline store throws.
            // Otherwise it returns the list produced by OffsiteLocalDMS.
            List<IManFolder> oRetList = null;
            try
            {
                OffsiteLocalDMS oOffLocalDMS = new OffsiteLocalDMS();

                if (oOffLocalDMS != null)
                {
                    // The offline store is given the dialog's log before the search runs.
                    oOffLocalDMS.Initialize(Log);
                    oRetList = oOffLocalDMS.SearchWorkspacesOffSite(strQuery, bExactMatch);
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "ERROR: " + ex.Message + "\n\r\n\r" + ex.StackTrace, "DMS.SearchWorkspaces");
            }
            return oRetList;
        }
        #endregion SearchWorkspacesOffSite




        #region obrowseCmd_OnCancel
        /// <summary>
        /// Cancel callback from the browse command. When the sender is an IManBrowseDlg3, the
        /// dialog is allowed to close and bBrowseCmdCancelled records the cancel for later code.
        /// </summary>
        void obrowseCmd_OnCancel(object pMyInterface)
        {
            try
            {
                IManBrowseDlg3 browseDialog = pMyInterface as IManBrowseDlg3;
                if (browseDialog != null)
                {
                    browseDialog.CloseOnOK = true;

                    //set a flag 
                    bBrowseCmdCancelled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, ex.Message + ex.StackTrace, "SendAndFile::browseCmd_OnCancel");
            }
        }
        #endregion obrowseCmd_OnCancel

        #region obrowseCmd_PostOnOK
        /// <summary>
        /// Post-OK callback from the browse command. It validates the last selected object and
        /// keeps the browse dialog open (CloseOnOK false) when that object cannot be used.
        /// </summary>
        void obrowseCmd_PostOnOK(object pMyInterface)
        {
            try
            {
                IManBrowseDlg3 browseDialog = pMyInterface as IManBrowseDlg3;
                if (browseDialog != null)
                {
                    IManBrowseDlg browseDlg = pMyInterface as IManBrowseDlg;

                    object[] selectedObjs = browseDlg.SelectedObjects as object[];

                    // Closing is allowed by default. Each failed check below sets CloseOnOK back
                    // to false so the user stays in the browse dialog.
                    browseDialog.CloseOnOK = true;

                    if (selectedObjs != null && selectedObjs.Length > 0)
                    {
                        // Only the last object in the selection is examined, even when several
                        // were selected.
                        IManObject oSelectedObj = selectedObjs[selectedObjs.Length - 1] as IManObject;
                        if (oSelectedObj != null)
                        {
                            // Three kinds of selection are handled: a shortcut that resolves to a
                            // workspace, a document folder of the NRT type, and a workspace
                            // itself. Any other type passes through with CloseOnOK left true.
                            imObjectType objType = oSelectedObj.ObjectType.ObjectType;

                            if (objType == imObjectType.imTypeWSFolderShortcut)
                            {
                                IManFolderShortcut objFolderShortcut = oSelectedObj as IManFolderShortcut;

                                if (objFolderShortcut != null)
                                {
                                    // Only shortcuts whose target is a workspace are followed.
                                    // Shortcuts to anything else close the dialog without checks.
                                    if (objFolderShortcut.TargetType.ObjectType == imObjectType.imTypeWorkspace)
                                    {
                                        IManFolder objFolder = objFolderShortcut.Resolve() as IManFolder;
                                        if (objFolder != null)
                                        {
                                            IManWorkspace objWS = objFolder as IManWorkspace;

                                            if (objWS != null)
                                            {
                                                //if the selected workspace folder has WRITE permission,
                                                //proceed to find the default email folder.
                                                if (objWS.EffectiveAccess == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imWrite ||
                                                    objWS.EffectiveAccess == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imFullControl)
                                                {
                                                    IManFolder defaultEmailFolder = null;
                                                    // Starts as true, so if the command's refresh flag
                                                    // cannot be read, the not-found warning is still
                                                    // shown.
                                                    bool bCancelClicked = true;
                                                    IManObject selectedFolder = objWS;
                                                    // On success, the flag and the folder are stored on
                                                    // the dialog for the later filing step, and the
                                                    // browse dialog is allowed to close.
                                                    if (IsDefaultEmailFolder(ref selectedFolder, ref defaultEmailFolder, ref bCancelClicked))
                                                    {
                                                        this.DefaultEmailFolder = true;
                                                        objDefaultEmailFolder = defaultEmailFolder;
                                                    }
                                                    else
                                                    {
                                                        // The not-found warning appears only when the lookup
                                                        // was cancelled or reported no refresh. In every
                                                        // failed case the dialog stays open.
                                                        if (bCancelClicked)
                                                        {
                                                            // The format string receives the configured folder
                                                            // name followed by the workspace name twice.
                                                            string message = String.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, objWS.Name, objWS.Name);
                                                            MessageBox.Show(message, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                        }
                                                        //Remote target plugin will handle the folder selection of subsequent option.
                                                        browseDialog.CloseOnOK = false;
                                                    }
                                                }
                                                else
                                                {
                                                    string message = String.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, objWS.Name);
                                                    MessageBox.Show(message, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    browseDialog.CloseOnOK = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (objType == imObjectType.imTypeNRTFolder)
                            {
                                IManDocumentFolder objFolder = oSelectedObj as IManDocumentFolder;

                                if (objFolder != null)
                                {
                                    // Document folders only get the access check; no default email
                                    // folder lookup is done for them.
                                    if (objFolder.EffectiveAccess == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imWrite ||
                                        objFolder.EffectiveAccess == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imFullControl)
                                    {
                                        //OK! Has adequate permissions.
                                        //No Log.
                                    }
                                    else
                                    {
                                        string strMsgText = String.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, objFolder.Name);
                                        MessageBox.Show(strMsgText, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        browseDialog.CloseOnOK = false;
                                    }
                                }
                            }
                            else if (objType == imObjectType.imTypeWorkspace)
                            {
                                // Same handling as a resolved workspace shortcut above, applied to
                                // a directly selected workspace.
                                IManWorkspace objWS = oSelectedObj as IManWorkspace;

                                if (objWS != null)
                                {
                                    if (objWS.EffectiveAccess == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imWrite ||
                                        objWS.EffectiveAccess == Com.Jaldenex.WorkSite.weldaVo.AccessRight.imFullControl)
                                    {
                                        //if the selected workspace folder has WRITE permission,
                                        //proceed to find the default email folder.
                                        IManFolder defaultEmailFolder = null;
                                        // Starts as true for the same reason as in the shortcut
                                        // branch: an unread refresh flag is treated as a cancel.
                                        bool bCancelClicked = true;
                                        IManObject selectedFolder = objWS;
                                        if (IsDefaultEmailFolder(ref selectedFolder, ref defaultEmailFolder, ref bCancelClicked))
                                        {
                                            this.DefaultEmailFolder = true;
                                            objDefaultEmailFolder = defaultEmailFolder;
                                        }
                                        else
                                        {
                                            if (bCancelClicked)
                                            {
                                                string message = String.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, objWS.Name, objWS.Name);
                                                MessageBox.Show(message, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            //Remote target plugin will handle the folder selection of subsequent option.
                                            browseDialog.CloseOnOK = false;
                                        }
                                    }
                                    else
                                    {
                                        string message = String.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, objWS.Name);
                                        MessageBox.Show(message, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        browseDialog.CloseOnOK = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, ex.Message + ex.StackTrace, "SendAndFile::PostOnOK");
            }
        }
        #endregion obrowseCmd_PostOnOK

        #region Checks Selected DB
        /// <summary>
        /// Case-insensitive linear search of the saved database names. PopulateLocations passes the
        /// menu item's display text, which includes the server name when there is more than one
        /// session, so the saved entries must be in that same form to match.
        /// </summary>
        private bool IsDatabaseNamePreviouslyChecked(ref string[] selectedDBs, string dbname)
        {
            bool isChecked = false;
            // Each name is compared with ordinal, case-ignoring comparison, and the loop stops at
            // the first match.
            foreach (string name in selectedDBs)
            {
                if (String.Compare(name, dbname, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    isChecked = true;
                    break;
                }
            }

            return isChecked;
        }
        /// <summary>
        /// Counts checked database entries, skipping the last sub-item of the menu.
        /// PopulateLocations inserts database entries at positions 0 to n−1, ahead of any entry
        /// already in the menu.
        /// </summary>
        private int IsAnyDatabaseSelected()
        {
            int checkedCount = 0;
            // With three databases and one other entry, Count is 4 and indexes 0 to 2 are
            // examined.
            for (int i = 0; i < sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
            {
                ButtonItem buttonItemTmp = (ButtonItem)sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];

                if (buttonItemTmp != null)
                {
                    if (buttonItemTmp.Checked == true)
                    {
                        checkedCount++;
                    }
                }
            }

            // If all the DBs are checked, Select AllDataBases option
            if (checkedCount == sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1)
                sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked = true;

            return checkedCount;
        }
        #endregion

        #region PopulateLocations
        /// <summary>
        /// Populates the textbox with the databases that are checked during checkbox click or when no previous selection of databases are present
        /// </summary>
        private void PopulateLocations()
        {
            // Builds one checkable menu entry per database. Entries are checked from the saved
            // registry state and mirrored into databasesList and selectedDBs; any exception is
            // logged and leaves the menu as far as it got.
            try
            {
                // Select the user previously selected databases
                string[] arrayPrevDbsSelected = RegistryHandler.ReadSelectedDatabases();
                int nActionForAll = RegistryHandler.ReadALLAction();
                // databasesList is rebuilt on every call, but selectedDBs is only appended to,
                // with duplicates skipped below.
                this.databasesList.Clear();

                for (int i = 0; i < dms.Databases.Count; i++)
                {
                    IManDatabase database = (IManDatabase)dms.Databases[i];
                    if (database != null)
                    {
                        ButtonItem buttonItemTmp = new ButtonItem();
                        if (buttonItemTmp != null)
                        {
                            // The item name appends the 1-based position, so two databases with
                            // the same name get distinct item names, for example "Dev1" and
                            // "Dev2".
                            buttonItemTmp.Name = database.Name + (i + 1).ToString();

                            // With more than one session the server name is added in parentheses.
                            // That display text is also what the saved selections are compared
                            // against.
                            if (dms.Sessions.Count > 1)
                            {
                                buttonItemTmp.Text = database.Name + String.Format(" ({0})", database.Session.ServerName);
                                buttonItemTmp.Tooltip = database.Name + String.Format(" ({0})", database.Session.ServerName);
                            }
                            else
                            {
                                buttonItemTmp.Text = database.Name;
                                buttonItemTmp.Tooltip = database.Name;
                            }

                            buttonItemTmp.AutoCheckOnClick = true;
                            buttonItemTmp.AutoCollapseOnClick = true;

                            buttonItemTmp.Tag = database;
                            buttonItemTmp.HotTrackingStyle = eHotTrackingStyle.Standard;

                            // An "all" action of 1 checks every database whatever individual
                            // selections were saved. Otherwise only databases whose display text
                            // appears in the saved list are checked.
                            if (nActionForAll == 1)
                            {
                                buttonItemTmp.Checked = true;
                                databasesList.Add(database);
                                if (!selectedDBs.Contains(database.Name))
                                {
                                    selectedDBs.Add(database.Name);
                                }
                            }
                            else if (arrayPrevDbsSelected != null && IsDatabaseNamePreviouslyChecked(ref arrayPrevDbsSelected, buttonItemTmp.Text))
                            {
                                buttonItemTmp.Checked = true;
                                databasesList.Add(database);
                                if (!selectedDBs.Contains(database.Name))
                                {
                                    selectedDBs.Add(database.Name);
                                }
                            }

                            // Inserting at i keeps the database entries in database order, ahead
                            // of any entry already in the menu.
                            this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Insert(i, buttonItemTmp);
                        }
                    }
                }//for 

                // If there are no previous selections of databases?   Check the first database
                if (IsAnyDatabaseSelected() == 0 && sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count > 1)
                {
                    ButtonItem buttonItemTmp = (ButtonItem)sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[0];
                    if (buttonItemTmp != null)
                    {
                        buttonItemTmp.Checked = true;
                        // Adding current checked DB to the list
                        IManDatabase database = sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[0].Tag as IManDatabase;
                        if (database != null)
                        {
                            databasesList.Add(database);
                        }
                    }
                }

                // A count of 1 means no database entry was added next to the existing item, so the
                // menu is emptied.
                if (sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count == 1)
                {
                    this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Clear();
                }
                else if (sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count > 1)
                {
                    // attach Event handler on check
                    this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Click += new System.EventHandler(this.buttonItemAllDatabases_Click);

                    for (int i = 0; i < sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                    {
                        // Attach normal event handler
                        this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i].Click += new System.EventHandler(this.Locations_Click);
                    }
                }
            }//try
            catch (Exception ex)
            {
                Log.Add(0, "Error: " + ex.Message + ex.StackTrace, "SendAndFile::PopulateLocations");
            }

        }

        /// <summary>
        /// Assigns state only to entries that are currently checked, leaving out the all-databases
        /// item. The call can clear checks, but it never checks an unchecked entry.
        /// </summary>
        protected void ResetCheckedState(bool state)
        {
            DevComponents.DotNetBar.SubItemsCollection col = this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems;

            if (col != null)
            {
                foreach (DevComponents.DotNetBar.ButtonItem cItem in col)
                {
                    if ((cItem != this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION) && cItem.Checked == true)
                        cItem.Checked = state;
                }
            }
        }
        #endregion

        #region PopulateNoResultsFound
        public void PopulateNoResultsFound(string noResultsFoundMessage)
        {
            // Replaces the workspaceLocationsNode field with a new node, so later code that uses
            // that field refers to this message node.
            this.workspaceLocationsNode = new DevComponents.AdvTree.Node();
            this.workspaceLocationsNode.Text = noResultsFoundMessage;
            this.workspaceLocationsNode.Name = noResultsFoundMessage;
            // The icon is rendered at the system's small icon size and converted to a bitmap with
            // transparency applied for display in the tree.
            Bitmap bitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.NoResults, SystemInformation.SmallIconSize).ToBitmap();
            bitmap.MakeTransparent();
            this.workspaceLocationsNode.Image = bitmap;
            this.workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
            this.workspaceLocationsNode.Style.WordWrap = true;
            // The node cannot be selected. SelectDefaultTreeViewItem checks Selectable, so this
            // node is never chosen as the default.
            this.workspaceLocationsNode.Selectable = false;
            this.advTreeWorkSpaceLocations.Nodes.Add(this.workspaceLocationsNode);
        }
        #endregion PopulateNoResultsFound
        #region SelectVisibleNode

        ///<summary>
        /// Gets selected "new" locations TreeNode
        /// </summary>
        public void SelectVisibleNode()
        {
            // only select for advanced search box
            if (this.sendAndFileSearchBoxControl1 != null && advTreeWorkSpaceLocations.Nodes.Count > 0)
            {
                // Only the first top-level node is considered. When it has children and the search
                // box is multi-level, its first child is selected instead.
                Node workSpaceDatabaseNode = this.advTreeWorkSpaceLocations.Nodes[0];
                if (workSpaceDatabaseNode != null)
                {
                    // if the node has children nodes that are visible to user
                    if (workSpaceDatabaseNode.Nodes.Count > 0)
                    {
                        if (this.sendAndFileSearchBoxControl1.MultiLevel == true)
                        {
                            Node workSpaceOptionFirstNode = workSpaceDatabaseNode.Nodes[0];
                            // eTreeAction.Code marks the selection as made by code rather than by
                            // mouse or keyboard, for handlers that look at the action.
                            this.advTreeWorkSpaceLocations.SelectNode(workSpaceOptionFirstNode, DevComponents.AdvTree.eTreeAction.Code);
                        }
                        else
                        {
                            this.advTreeWorkSpaceLocations.SelectNode(workSpaceDatabaseNode, DevComponents.AdvTree.eTreeAction.Code);
                        }
                    }
                    else
                    {
                        this.advTreeWorkSpaceLocations.SelectNode(workSpaceDatabaseNode, DevComponents.AdvTree.eTreeAction.Code);
                    }
                }
            }
        }
        #endregion

        #region SelectDefaultTreeViewItem
        /// <summary>
        /// To select the appropriate node based on the node availability
        /// </summary>
        public void SelectDefaultTreeViewItem()
        {
            //As a default tree node selection first check for workspace nodes created,
            //if nodes are available then select first node in treeview control.
            if (this.advTreeWorkSpaceLocations.Nodes != null && this.advTreeWorkSpaceLocations.Nodes.Count > 0 && this.advTreeWorkSpaceLocations.Nodes[0].Name != this.suggestedLocationsNode.Name && this.advTreeWorkSpaceLocations.Nodes[0].Selectable == true)
            {
                // An existing selection is kept. Otherwise the remembered m_oPrevNode is restored,
                // and only when that is null is the first node of the chosen group used.
                if (this.advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    if (m_oPrevNode != null)
                    {
                        this.advTreeWorkSpaceLocations.SelectedNode = m_oPrevNode;
                    }
                    else
                    {
                        this.advTreeWorkSpaceLocations.SelectedNode = this.advTreeWorkSpaceLocations.Nodes[0];
                    }
                }
                // Select and Focus give the tree keyboard focus, so the chosen node responds to
                // the keyboard at once.
                this.advTreeWorkSpaceLocations.Select();
                this.advTreeWorkSpaceLocations.Focus();
            }
            else if (this.suggestedLocationsNode != null && this.suggestedLocationsNode.Nodes != null && this.suggestedLocationsNode.Nodes.Count > 0)
            {
                if (this.advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    if (m_oPrevNode != null)
                    {
                        this.advTreeWorkSpaceLocations.SelectedNode = m_oPrevNode;
                    }
                    else
                    {
                        this.advTreeWorkSpaceLocations.SelectedNode = this.suggestedLocationsNode.Nodes[0];
                    }
                }
                this.advTreeWorkSpaceLocations.Select();
                this.advTreeWorkSpaceLocations.Focus();
            }
            else if (this.recentLocationsNode != null && this.recentLocationsNode.Nodes != null && this.recentLocationsNode.Nodes.Count > 0)
            {
                if (this.advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    if (m_oPrevNode != null)
                    {
                        this.advTreeWorkSpaceLocations.SelectedNode = m_oPrevNode;
                    }
                    else
                    {
                        this.advTreeWorkSpaceLocations.SelectedNode = this.recentLocationsNode.Nodes[0];
                    }
                }
                this.advTreeWorkSpaceLocations.Select();
                this.advTreeWorkSpaceLocations.Focus();
            }
        }
        #endregion SelectDefaultTreeViewItem
        #region SelectFilingOptions
        public void SelectFilingOptions()
        {
            // Focus goes to the first enabled filing button in the fixed order
            // delete-after-sending, print, file-as-private, custom. The tree is used only when
            // none is enabled.
            if (this.btDeleteAfterSending != null && this.btDeleteAfterSending.Enabled == true)
            {
                // The containing panel is focused first, so the button inside it can take the
                // focus.
                this.itemPanel1.Focus();
                this.btDeleteAfterSending.Focus();
            }
            else if (this.btPrint != null && this.btPrint.Enabled == true)
            {
                this.itemPanel1.Focus();
                this.btPrint.Focus();
            }
            else if (this.btFileAsPrivate != null && this.btFileAsPrivate.Enabled == true)
            {
                this.itemPanel1.Focus();
                this.btFileAsPrivate.Focus();
            }
            else if (this.btCustom != null && this.btCustom.Enabled == true)
            {
                this.itemPanel1.Focus();
                this.btCustom.Focus();
            }
            else
            {
                this.SelectDefaultTreeViewItem();
            }
        }
        #endregion SelectFilingOptions
        #region PopulateFilingSuggestions2
        /// <summary>
        /// Issue# 707: Duplicate suggestions shown in filing toolbar
        /// </summary>
        public void PopulateFilingSuggestions2()
        {
            // Asks the suggestion service for filing locations and adds up to the registry maximum
            // of them under the suggested-locations node. A maximum of 0 or less skips the
            // request. Errors are logged per entry or for the whole call.
            try
            {
                DalvaVel.FilingToolbar toolbarSuggestions = null;
                int iSuggestedLocationMax = RegistryHandler.GetSuggestedLocationsMax();
                if (iSuggestedLocationMax > 0)
                {
                    // IsForce is cleared on the shared wrapper before the request.
                    Connect.GetZalneLioWrapper().IsForce = false;

                    // The wrapper may also hand back a toolbar object through the ref argument;
                    // that object is not used here.
                    Hashtable[] htbSuggestions = Connect.GetZalneLioWrapper().GetFilingSuggestion(ref this.mail, this.dms, ref toolbarSuggestions);

                    if (htbSuggestions != null)
                    {
                        int i = 0;
                        // i counts only suggestions actually added, so numbering and the limit
                        // ignore skipped entries. For example, with a maximum of 3 and five
                        // entries where the second has no moniker, entries 1, 3 and 4 are added as
                        // 1, 2 and 3.
                        for (int num = 0; num < htbSuggestions.Length; num++)
                        {
                            Hashtable ht = htbSuggestions[num];
                            if (ht != null)
                            {
                                // A missing field becomes an empty string, so the formatting below
                                // never sees null values.
                                string moniker = ht[s_strMoniker] != null ? ht[s_strMoniker].ToString() : "";
                                string workspace = ht[s_strWorkspace] != null ? ht[s_strWorkspace].ToString() : "";
                                string folder = ht[s_strFolder] != null ? ht[s_strFolder].ToString() : "";
                                string client = ht[s_strClient] != null ? ht[s_strClient].ToString() : "";
                                string matter = ht[s_strMatter] != null ? ht[s_strMatter].ToString() : "";
                                string database = ht[s_strDatabase] != null ? ht[s_strDatabase].ToString() : "";

                                try
                                {
                                    // Suggestions without a moniker are skipped, because the
                                    // moniker is stored as the node's object ID.
                                    if (moniker != "")
                                    {
                                        IconsBitmapIndex bitmapIndex = IconsBitmapIndex.MY_IDB_WORKSPACE;
                                        string strLocation = "";
                                        // Without a workspace the location reads
                                        // "database\folder"; with one it reads
                                        // "workspace\...\folder".
                                        if (String.IsNullOrEmpty(workspace))
                                        {
                                            strLocation = string.Format("{0}\\{1}", database, folder);
                                        }
                                        else
                                        {
                                            strLocation = string.Format("{0}\\...\\{1}", workspace, folder);
                                            bitmapIndex = IconsBitmapIndex.MY_IDB_WORKSPACE;
                                        }

                                        try
                                        {
                                            // A non-empty folder path replaces the computed
                                            // location. If the key is missing, ToString throws,
                                            // the exception is logged, and the computed location
                                            // is kept.
                                            string strFolderPath = ht[s_strFolderPath].ToString();    //BUG 238: Remove the ellipsis after workspace name in filing toolbar.
                                            if (!String.IsNullOrEmpty(strFolderPath))
                                                strLocation = strFolderPath;
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Add(0, "Exception1: " + ex.ToString(), "SendFileDialog.PopulateFilingSuggestions2");
                                        }

                                        // The title is client and matter joined by " - ". Empty
                                        // fields still produce the separator.
                                        string title = string.Format("{0} - {1}", client, matter);

                                        TagItems tagItems = new TagItems();
                                        // objData is left null; the suggestion carries only the
                                        // moniker and the descriptive fields.
                                        tagItems.objData = null;
                                        tagItems.objID = moniker;
                                        tagItems.database = database;
                                        tagItems.workspace = workspace;
                                        tagItems.foldername = folder;
                                        tagItems.client = client;
                                        tagItems.matter = matter;
                                        AddSuggestedLocations2(i + 1, strLocation, title, tagItems, bitmapIndex);
                                        i++;
                                        // Stops once the registry maximum has been added.
                                        if (i == iSuggestedLocationMax)
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Add(0, "Error: getting the folder/ws object --> " + ex.ToString(), "SendAndFile::PopulateFilingSuggestions2()");
                                }
                            }
                        }
                    }

                    // The suggestions node is expanded only when it received at least one child,
                    // so an empty group stays collapsed.
                    if (this.suggestedLocationsNode != null && this.suggestedLocationsNode.Nodes != null && this.suggestedLocationsNode.Nodes.Count > 0)
                        this.suggestedLocationsNode.Expand();
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception2: " + ex.ToString(), "SendAndFile.PopulateFilingSuggestions2");
            }
        }

        #endregion PopulateFilingSuggestions2

        #region Help

        /// <summary>
        /// Opens the help file in the installation folder named by the registry, at the topic for
        /// the filing location dialog. Nothing happens when registry is null or the path is empty.
        /// </summary>
        private void ShowHelp()
        {
            if (registry != null)
            {
                string helpPath = registry.getEMMInstallationPath();
                if (helpPath != "")
                {
                    // The file name is appended to the registry path with a backslash, for example
                    // "<install>\EMM.chm".
                    string HelpFilePath = String.Format("{0}\\EMM.chm", helpPath);
                    if (HelpFilePath != "")
                    {
                        //Bug 807 Fix - Correct the link of respective help topics
                        string helpTopic = "/Filing_an_Outgoing_Message_Using_the_Select_Filing_Location_Dialog.htm";
                        // The dialog is passed as parent, and the topic is opened inside the
                        // compiled help file.
                        System.Windows.Forms.Help.ShowHelp(this, HelpFilePath, helpTopic);
                    }
                }
            }
        }

        #endregion

        #endregion SendFileDialog Funtions
    }
}
