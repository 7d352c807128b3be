/*
 * Handles the end of the filing dialog's life and exposes the settings it collected. When the form
 * closes, FileEmail_FormClosing saves the checked databases and the all-databases state to the
 * registry. If filing was confirmed, it also saves the chosen folder as a location, then releases
 * images, COM autocomplete objects and the search box. FileEmail_Disposed later disposes buttons,
 * tree nodes and the workspace tree. DoSendOnly and DoSendAndFile set the result fields, call
 * Close and only then raise Fire_OnSend, so the closing handler has already run when listeners
 * read the properties. PopulateLocations builds the database menu from saved registry state, and
 * the browse-dialog handlers check a picked workspace or folder through IsDefaultEmailFolder.
 */
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.WorkSite.weldaVo;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using IManEmailCommon;
using IManEmailCommon.Online;
using IManExtensionWorksite;
using DalvaVel;
using DalvaVel.ViewWorkspaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using weldaVo.Worksite.Common.DefaultEmailFolders;
using weldaVo.Worksite.Common.DocketAccountLookUp;
using weldaVo.Worksite.Common.SendAndFile;
using iManExt.WorkSite.Interop;
using Microsoft.Win32;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class FileEmail : Form
    {
        /// <summary>
        /// Form closing method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ex"></param>
        private void FileEmail_FormClosing(object sender, FormClosingEventArgs ex)
        {

            // Everything below runs in one try block, so an exception at any step is logged and
            // the remaining cleanup is skipped; the catch does not change ex.Cancel.
            try
            {
                // The last filing action is remembered only when one of these two registry options
                // is on.
                if (registry.getEnableFilingOption() || registry.getRestoreSendAndFileAction())
                {
                    registry.SetLastFilingAction((int)this.currentFilingAction);
                }

                // selectedDBs is rebuilt from the menu's current check marks, so entries added
                // earlier by PopulateLocations are dropped first.
                selectedDBs.Clear();

                // The final sub-item is left out, as in the other Count - 1 loops in this file,
                // which treat the last entry as not a database; with four sub-items indexes 0 to 2
                // are read.
                int numberOfItemsToRead = sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1;
                for (int i = 0; i < numberOfItemsToRead; i++)
                {
                    ButtonItem item = (ButtonItem)sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                    if (item != null && item.Checked == true)
                    {
                        // The saved name is the menu text trimmed. It includes the server suffix
                        // when PopulateLocations added one, which is the form
                        // IsDatabaseNamePreviouslyChecked compares against on the next load.
                        string databaseName = item.Text;
                        string databaseNameToTrim = databaseName;
                        databaseNameToTrim = databaseNameToTrim.Trim();

                        if (!selectedDBs.Contains(databaseNameToTrim))
                        {
                            selectedDBs.Add(databaseNameToTrim);
                        }

                    }
                }

                // The flag is true only when every database item was checked; in that case the
                // selected list in the registry is left as it was.
                bool bAnyItemChecked = false;
                if (selectedDBs.Count == numberOfItemsToRead)
                {

                    bAnyItemChecked = true;
                }

                if (bAnyItemChecked == false)
                {
                    RegistryHandler.WriteSelectedDatabasesAndFilingActions(ref selectedDBs, "");
                }

                // -1 is written first and then overwritten with 1 or 0 from the all-databases
                // check mark; PopulateLocations treats only 1 as "check every database".
                RegistryHandler.WriteALLAction(-1);

                if (sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked == true)
                {
                    RegistryHandler.WriteALLAction(1);
                }
                else
                {
                    RegistryHandler.WriteALLAction(0);
                }


                // ok is false unless a send path set it before Close. An unconfirmed close clears
                // the chosen folder, so callers reading SaveFolder and SaveFolderMoniker see
                // nothing selected.
                if (this.ok == false)
                {
                    this.saveFolder = 0;
                    this.savefolderMonikerID = "";

                    // With the cancel flag set, the close is cancelled and the flag is cleared,
                    // and the return skips all the release code below, leaving the form and its
                    // resources in place.
                    if (cancelButtonClicked)
                    {
                        //If escape is pressed, not to display any other pop-up
                        ex.Cancel = true;
                        cancelButtonClicked = false;
                        return;
                    }
                    else
                    {
                        ex.Cancel = false;
                    }
                    cancelButtonClicked = false;
                }
                else if (this.saveFolder > 1 && this.m_selectedDatabase != null && registry.Databases.ContainsKey(this.m_selectedDatabase.Name.ToUpper()))
                {
                    // This branch is reached only for a confirmed close with a folder index above
                    // 1 and a database listed in registry.Databases under its upper-cased name.
                    // The hive key is the database's registry string, then .FID, or .FIDX for
                    // private filing, then the folder index: with a string K, index 25 and private
                    // filing off, it is K.FID25. DoSendAndFile reads the index back by parsing
                    // after that marker.
                    string extension = ".FID";

                    if (this.fileAsPrivate == true)
                    {
                        extension = ".FIDX";
                    }

                    string newHive = (registry.Databases[this.m_selectedDatabase.Name.ToUpper()].ToString()) + extension + this.saveFolder.ToString();

                    if (this.workspace != null)
                    {
                        // The saved record is a three-item list: a database id fixed at 0, the
                        // workspace name, and its folder id as text.
                        ArrayList tmp = new ArrayList();
                        //Database Id of the folder workspace
                        tmp.Add(0);
                        //Folder Workspace Name
                        tmp.Add(workspace.Name);
                        //Folder Workspace folder
                        tmp.Add(workspace.FolderID.ToString());

                        registry.DefaultOption = 1;

                        // An existing key is not replaced, so the first record saved under a hive
                        // key stays; the whole locations table is still passed to AddLocation.
                        if (locations != null && locations.Contains(newHive) == false)
                        {
                            locations.Add(newHive, tmp);
                        }
                        registry.AddLocation(newHive, locations);
                    }
                    Log.Add(4, "Finding User", "FileEmail");

                }

                // Each image is disposed before the list itself, and the field is nulled so the
                // check above guards any later pass.
                if (m_imageList != null)
                {
                    for (int j = 0; j < m_imageList.Images.Count; j++)
                    {
                        m_imageList.Images[j].Dispose();
                    }

                    m_imageList.Dispose();
                    m_imageList = null;
                }


                // The autocomplete options are reset to 0 before Marshal.ReleaseComObject drops
                // the runtime wrapper's reference. Nulling the fields keeps later code from
                // calling through a released wrapper, which would throw.
                if (iAutoComplete2Custom1 != null)
                {
                    iAutoComplete2Custom1.SetOptions(0);
                    Marshal.ReleaseComObject(iAutoComplete2Custom1);
                    iAutoComplete2Custom1 = null;
                }

                if (iAutoComplete2Custom2 != null)
                {
                    iAutoComplete2Custom2.SetOptions(0);
                    Marshal.ReleaseComObject(iAutoComplete2Custom2);
                    iAutoComplete2Custom2 = null;
                }

                if (custom1CandidateList != null)
                {
                    custom1CandidateList = null;
                }

                if (custom2CandidateList != null)
                {
                    custom2CandidateList = null;
                }

                // Autocomplete is switched off on both text boxes and the custom source is
                // detached, so the boxes no longer refer to the candidate data.
                if (textBoxClient != null)
                {
                    textBoxClient.AutoCompleteMode = AutoCompleteMode.None;
                    textBoxClient.AutoCompleteCustomSource = null;
                    textBoxClient.AutoCompleteSource = AutoCompleteSource.None;
                }

                if (textBoxMatter != null)
                {
                    textBoxMatter.AutoCompleteMode = AutoCompleteMode.None;
                    textBoxMatter.AutoCompleteCustomSource = null;
                    textBoxMatter.AutoCompleteSource = AutoCompleteSource.None;
                }

                // The search box control is disposed here rather than in FileEmail_Disposed and
                // then nulled. Any code that reads sendAndFileSearchBoxControl1 after closing,
                // such as IsAnyDatabaseSelected, would meet null.
                this.sendAndFileSearchBoxControl1.Dispose();
                this.sendAndFileSearchBoxControl1 = null;

            }
            catch (Exception exc)
            {
                // Errors are only logged. The close goes ahead with whatever ex.Cancel value was
                // set before the exception.
                Log.Add(0, "ERROR: FileEmail.FileEmail_FormClosing -" + exc.Message + "-" + exc.StackTrace, "FileEmail");

            }
        }

        /// <summary>
        /// Dispose the objects upon form disposed
        /// </summary>
        private void FileEmail_Disposed(object sender, EventArgs e)
        {
            try
            {
                // The client/matter panel is disposed first through its own helper. The null
                // checks let the rest run whichever of these fields were created.
                DisposePanelClientMatterFields();

                if (btDeleteAfterSending != null)
                    btDeleteAfterSending.Dispose();

                if (btPrint != null)
                    btPrint.Dispose();

                if (btFileAsPrivate != null)
                    btFileAsPrivate.Dispose();

                if (btCustom != null)
                    btCustom.Dispose();

                if (suggestedLocationsNode != null)
                    suggestedLocationsNode.Dispose();

                // m_oPrevNode is the node DoSendAndFile falls back to when the tree has no
                // selection; it is disposed here with the other tree nodes.
                if (m_oPrevNode != null)
                    m_oPrevNode.Dispose();

                if (recentLocationsNode != null)
                    recentLocationsNode.Dispose();

                if (workspaceLocationsNode != null)
                    workspaceLocationsNode.Dispose();

                if (advTreeWorkSpaceLocations != null)
                {
                    // Handlers are detached before Dispose. Removing with a new delegate instance
                    // works because delegates compare equal when they wrap the same method on the
                    // same target.
                    advTreeWorkSpaceLocations.NonSelectableItemReached -= new EventHandler(advTreeWorkSpaceLocations_NonSelectableItemReached);
                    advTreeWorkSpaceLocations.NodeMouseHover -= new TreeNodeMouseEventHandler(advTreeWorkSpaceLocations_NodeMouseHover);
                    advTreeWorkSpaceLocations.Leave -= new EventHandler(advTreeWorkSpaceLocations_Leave);
                    advTreeWorkSpaceLocations.MouseClick -= new MouseEventHandler(advTreeWorkSpaceLocations_MouseClick);
                    advTreeWorkSpaceLocations.SelectionChanged -= new EventHandler(advTreeWorkSpaceLocations_SelectionChanged);
                    advTreeWorkSpaceLocations.MouseDoubleClick -= new MouseEventHandler(advTreeWorkSpaceLocations_MouseDoubleClick);
                    advTreeWorkSpaceLocations.KeyUp -= new KeyEventHandler(advTreeWorkSpaceLocations_KeyUp);
                    advTreeWorkSpaceLocations.BeforeExpand -= new AdvTreeNodeCancelEventHandler(advTreeWorkSpaceLocations_BeforeExpand);
                    advTreeWorkSpaceLocations.NodeMouseLeave -= new TreeNodeMouseEventHandler(advTreeWorkSpaceLocations_NodeMouseLeave);
                    advTreeWorkSpaceLocations.Dispose();
                    advTreeWorkSpaceLocations = null;
                }
            }
            catch (Exception exc)
            {
                Log.Add(0, "ERROR: FileEmail_Disposed -" + exc.Message + "-" + exc.StackTrace, "FileEmail");
            }
        }

        /// <summary>
        /// Property to set the selected workspace
        /// </summary>
        public IManWorkspace SelectedWorkspace
        {
            get
            {
                return m_selectedWorkSpace;
            }
            set
            {
                m_selectedWorkSpace = value;
            }
        }

        /// <summary>
        /// Get/Set property to mark whether it is recently creatd workspace-search item
        /// </summary>
        public bool RecentSearchItem
        {
            get
            {
                return recentSearchItem;
            }
            set
            {
                recentSearchItem = value;
            }
        }

        /// <summary>
        /// Returns whether the dialog works offsite
        /// </summary>
        public bool OffSite
        {
            get
            {
                // Read-only; DoSendAndFile uses it to choose offline rather than online validation
                // of the picked folder.
                return m_bOffsite;
            }
        }

        /// <summary>
        /// Get/Set destination folder name
        /// </summary>
        public string DestinationFolderName
        {
            get { return destinationfolderName; }
            set { destinationfolderName = value; }
        }

        /// <summary>
        /// Get/Set flag to identify if the workspace has default email folder
        /// </summary>
        public bool DefaultEmailFolder
        {
            // Set to true by obrowseCmd_PostOnOK when the default-email-folder lookup for a picked
            // workspace succeeds.
            get { return defaultEmailFolder; }
            set { defaultEmailFolder = value; }
        }

        /// <summary>
        /// Default email folder of the selected workspace
        /// </summary>
        public IManFolder ObjDefaultEmailFolder
        {
            get
            {
                // Filled by obrowseCmd_PostOnOK with the folder that IsDefaultEmailFolder
                // returned. It is null when that lookup returned an object that is not an
                // IManFolder.
                return objDefaultEmailFolder;
            }
        }


        /// <summary>
        /// return toggleLookup flag value
        /// </summary>
        public bool TOGGLE
        {
            get { return this.toggleLookUp; }
        }

        /// <summary>
        /// Get the selecetd databases
        /// </summary>
        public ArrayList SELECTED_DATABASES
        {
            // Holds the IManDatabase objects that PopulateLocations found checked, plus the first
            // database when none were checked.
            get { return this.databasesList; }
        }

        /// <summary>
        /// Set the DeleteAfterSending flag
        /// </summary>
        public bool DeleteAfterSending
        {
            get { return this.deleteAfterSending; }
            set { this.deleteAfterSending = value; }
        }

        /// <summary>
        /// Set the print flag
        /// </summary>
        public bool PRINT
        {
            get { return this.print; }
            set { this.print = value; }
        }


        /// <summary>
        /// Set FileAsPrivate flag
        /// </summary>
        public bool FileAsPrivate
        {
            get { return this.fileAsPrivate; }
            // FileEmail_FormClosing uses this flag to choose the .FIDX marker instead of .FID in
            // the saved hive key.
            set { this.fileAsPrivate = value; }
        }


        /// <summary>
        /// Set Docket flag
        /// </summary>
        public bool Docket
        {
            get { return this.bDocket; }
            set { this.bDocket = value; }
        }


        /// <summary>
        /// Set Client attribute alias flag
        /// </summary>
        /// 

        public String CLIENT_ALIAS
        {
            get { return this.clientAlias; }
            set { this.clientAlias = value; }
        }

        /// <summary>
        /// Set Matter attribute alias flag
        /// </summary>
        /// 

        public String MATTER_ALIAS
        {
            get { return this.matterAlias; }
            set { this.matterAlias = value; }
        }

        /// <summary>
        /// Set CLIENT attribute value
        /// </summary>
        public String CLIENT
        {
            get { return this._client; }
            set { this._client = value; }
        }

        /// <summary>
        /// Set MATTER attribute value
        /// </summary>
        public String MATTER
        {
            get { return this._matter; }
            set { this._matter = value; }
        }

        /// <summary>
        /// Set the selected database
        /// </summary>
        public IManDatabase Database
        {
            get { return this.m_selectedDatabase; }
            // FileEmail_FormClosing looks up this database by its upper-cased name when saving the
            // chosen folder as a location.
            set { this.m_selectedDatabase = value; }
        }

        /// <summary>
        /// Set SaveFolder
        /// </summary>
        public int SaveFolder
        {
            // DoSendAndFile parses this index from the selected node's tag, and DoSendOnly and an
            // unconfirmed close reset it to 0. Only values above 1 are saved as locations on
            // close.
            get { return this.saveFolder; }
            set { this.saveFolder = value; }
        }


        /// <summary>
        /// Gets or Sets the save folder moniker ID
        /// </summary>
        public string SaveFolderMoniker
        {
            get { return savefolderMonikerID; }
            // Cleared to an empty string when the dialog closes without ok being set.
            set { this.savefolderMonikerID = value; }
        }

        /// <summary>
        /// return flag value
        /// </summary>
        public bool MultipleDefaultEmailFolder
        {
            // Set by the three-argument IsDefaultEmailFolder from the command's multiple-folders
            // flag.
            get { return this._multipleDefaultEmailFolder; }
            set { this._multipleDefaultEmailFolder = value; }
        }


        /// <summary>
        /// Returns the fileoption chosen
        /// </summary>
        public int OptionMode
        {
            // DoSendOnly sets this to 3 before closing.
            get { return this.optionMode; }
            set { this.optionMode = value; }
        }

        /// <summary>
        /// Set the workspace
        /// </summary>
        public IManWorkspace Workspace
        {
            get { return this.workspace; }
            // When this is non-null at a confirmed close, its name and folder id make up the saved
            // location record.
            set { this.workspace = value; }
        }

        /// <summary>
        /// Return the delimited values
        /// </summary>
        public string DelimitedValues
        {
            get { return delimitString; }
        }

        /// <summary>
        /// Get/Set flag to identify whether to move or copy mail
        /// </summary>
        public bool MoveEmail
        {
            get { return move; }
            set { move = value; }
        }

        /// <summary>
        /// Get/Set flag to identify whether to approve email
        /// </summary>
        public bool ApproveEmail
        {
            get { return approve; }
            set { approve = value; }
        }

        /// <summary>
        /// Get/Set flag to identify whether to include header
        /// </summary>
        public bool IncludeHeader
        {
            get { return includeHeader; }
            set { includeHeader = value; }
        }

        public bool UIDisplayed
        {
            get { return m_bUIDisplayed; }
            set { m_bUIDisplayed = value; }
        }

        /// <summary>
        /// Sends the mail without filing it
        /// </summary>
        private void DoSendOnly()
        {

            // Order matters here. ok is set before Close so FileEmail_FormClosing does not treat
            // the close as unconfirmed, and saveFolder 0 keeps that handler from saving a
            // location. Fire_OnSend is raised only after Close returns.
            this.optionMode = 3;

            saveFolder = 0;
            destinationfolderName = "";
            ok = true;
            this.Close();
            Fire_OnSend(false);
        }
        /// <summary>
        /// Files the email to the selected workspace folder
        /// </summary>
        private bool DoSendAndFile()
        {
            // Only the validate helpers can set this flag, through ref, so every path that does
            // not pass validation ends at the warning below.
            bool bCheckValidFolder = false;
            Node itemNode = this.advTreeWorkSpaceLocations.SelectedNode;
            // When the filing option is on and nothing is selected, the previously selected node
            // stands in.
            if(registry.getEnableFilingOption()&&itemNode==null)
                    itemNode=m_oPrevNode;

            try
            {
                if (itemNode != null)
                {
                    // interfaceObject is cast straight to IManDatabase, so a tag holding another
                    // kind of object throws and is handled by the catch below.
                    TagData item = getTagData((TagItems)itemNode.Tag);
                    if (item != null)
                    {
                        IManDatabase database = (IManDatabase)item.interfaceObject;
                        if (database != null)
                        {
                            string tag = item.tagItem;
                            // The folder index follows the .FID or .FIDX marker, and IndexOf finds
                            // .FID in both forms. For a tag ending in .FID12 the index is 12; for
                            // .FIDX7 the extra X moves the start one place further, giving 7. A
                            // tag without a number there makes int.Parse throw, and the catch logs
                            // it before the warning.
                            int hiveIndex = tag.IndexOf(".FID");
                            int incrementBy = 4;

                            if (tag.Contains(".FIDX"))
                            {
                                incrementBy = 5;
                            }
                            saveFolder = int.Parse(tag.Substring(hiveIndex + incrementBy));

                            // An index of 0 or less skips validation, which leaves the flag false
                            // and leads to the warning.
                            if (saveFolder > 0)
                            {
                                if (m_bOffsite == true)
                                {
                                    // Returning false here leaves the form open without raising
                                    // Fire_OnSend.
                                    if (!ValidateOfflineFolder(item, ref bCheckValidFolder, ref database))
                                        return false;

                                }
                                else
                                {

                                    if (!ValidateOnlineFolder(item, ref bCheckValidFolder, ref database))
                                        return false;

                                }

                            }
                        }
                    }
                    else
                    {
                        // A node whose tag yields no TagData gets an error box and returns false
                        // at once, without the later warning.
                        System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.InvalidFilingLocation,
                            WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

            }
            catch (Exception exc)
            {
                Log.Add(0, "Exception - " + exc.Message + exc.StackTrace, "DoSendAndFile");
            }
            // This check is also reached after a caught exception, so any failure before
            // validation finishes is reported as an invalid location.
            if (!bCheckValidFolder)
            {

                System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.FilingLocation,
                                    WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Close runs FileEmail_FormClosing before listeners are told, so they see the state
            // that handler leaves.
            this.Close();
            Log.Add(4, "Executing Fire_OnSend()", "DoSendAndFile");
            this.Fire_OnSend(false);
            Log.Add(4, "Done execution of Fire_OnSend()", "DoSendAndFile");
            return true;
        }

        /// <summary>
        /// Checks whether the folder name matches the configured email save folder name
        /// </summary>
        /// <param name="folder"></param>

        public bool IsDefaultEmailFolder2(ref IManFolder folder)
        {
            bool isDefaultFolder = false;
            string test = registry.EmailSaveFolder;
            // A pattern with asterisks is matched against the folder name case-insensitively, by
            // position. *Mail* means the name contains MAIL, *Mail that it ends with MAIL, and
            // Mail* that it starts with MAIL. An asterisk only in the middle, as in Ma*il, matches
            // none of the branches and gives false. Without asterisks the whole name must match,
            // ignoring case.
            if (test.Contains("*"))
            {
                if (test.StartsWith("*") && test.EndsWith("*"))
                {
                    if (folder.Name.ToUpper().Contains(test.TrimStart('*').TrimEnd('*').ToUpper()))
                        isDefaultFolder = true;
                }
                else if (test.StartsWith("*"))
                {
                    if (folder.Name.ToUpper().EndsWith(test.TrimStart('*').ToUpper()))
                        isDefaultFolder = true;
                }
                else if (test.EndsWith("*"))
                {
                    if (folder.Name.ToUpper().StartsWith(test.TrimEnd('*').ToUpper()))
                        isDefaultFolder = true;
                }

            }
            else
            {
                if (string.Compare(folder.Name, registry.EmailSaveFolder, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    isDefaultFolder = true;
                }
            }
            return isDefaultFolder;
        }

        /// <summary>
        /// Checks for default email folders of the first workspace that is selected
        /// </summary>
        /// <param name="imanObject"></param>
        /// <param name="defaultEmailFolder"></param>
        /// <param name="cancelClicked"></param>
        public bool IsDefaultEmailFolder(ref IManObject imanObject, ref IManFolder defaultEmailFolder, ref bool cancelClicked)
        {
            bool bMultipleDefaultFolders = false;

            // Delegates to the four-argument overload and keeps its multiple-folders result in
            // MultipleDefaultEmailFolder; the other results reach the caller through the ref
            // parameters.
            bool isDefaultFolder = IsDefaultEmailFolder(ref imanObject, ref defaultEmailFolder, ref cancelClicked, ref bMultipleDefaultFolders);

            this.MultipleDefaultEmailFolder = bMultipleDefaultFolders;

            return isDefaultFolder;
        }

        /// <summary>
        /// Runs the default-email-folder command on imanObject and reads its outcome back from the
        /// shared context items: a refresh flag, a multiple-folders flag and the new destination
        /// object. Returns true only when a destination object was found.
        /// </summary>
        public bool IsDefaultEmailFolder(ref IManObject imanObject, ref IManFolder defaultEmailFolder, ref bool cancelClicked, ref bool bMultipleDefaultFolders)
        {

            bool isDefaultFolder = false;

            string DESTINATION_OBJECT = "DestinationObject";
            string DESTINATION_NEW_OBJECT = "NewDestinationObject";

            Interop.quadeZo.GetDefaultEmailFolderCmd getDefaultEmailFolderCMD = new Interop.quadeZo.GetDefaultEmailFolderCmdClass();
            Com.Jaldenex.Worksite.iManExt.IContextItems contextItems;
            contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            // The command gets its input under DestinationObject and runs through Initialize,
            // Update and Execute. Its results are read from the same contextItems afterwards, so
            // the collection acts as both input and output.
            contextItems.Add(DESTINATION_OBJECT, imanObject);
            ((Interop.quadeZo.ICommand)getDefaultEmailFolderCMD).Initialize(contextItems as Interop.quadeZo.IContextItems);
            ((Interop.quadeZo.ICommand)getDefaultEmailFolderCMD).Update();
            ((Interop.quadeZo.ICommand)getDefaultEmailFolderCMD).Execute();
            object defaultFolder = null;
            try
            {
                // A false refresh value marks the run as cancelled. If the key cannot be read,
                // cancelClicked keeps the caller's value; obrowseCmd_PostOnOK passes true, so in
                // that case no folder is read and the not-found warning follows.
                cancelClicked = !((bool)contextItems.Item("IManExt.Refresh"));
            }
            catch
            {
                Log.Add(0, "Exception: Failed to read IManExt.Refresh", "FileEmail.IsDefaultEmailFolder");
            }

            try
            {
                // If the flag is missing, the failure is ignored and the caller's value stands.
                bMultipleDefaultFolders = (bool)contextItems.Item("quadeZo.MultipleDefaultFolders");
            }
            catch
            {
                ;
            }

            try
            {
                // The destination is read only when the run was not cancelled, and a failed read
                // counts as no folder.
                if (!cancelClicked)
                    defaultFolder = contextItems.Item(DESTINATION_NEW_OBJECT);
            }
            catch
            {
                defaultFolder = null;
                Log.Add(0, "Exception: Failed to read NewDestinationObject", "FileEmail.IsDefaultEmailFolder");
            }

            // Any non-null result returns true, but the as-cast leaves defaultEmailFolder null
            // when the object is not an IManFolder.
            if (defaultFolder != null)
            {
                isDefaultFolder = true;
                defaultEmailFolder = defaultFolder as IManFolder;
            }
            return isDefaultFolder;
        }

        public List<IManFolder> SearchWorkspacesOffSite(string strQuery, bool bExactMatch)
        {
            // Returns null rather than an empty list when the search throws, so callers must check
            // for null.
            List<IManFolder> foundWorkspaces = null;
            try
            {
                // The local store is given the form's log before the search runs.
                OffsiteLocalDMS offsiteLocalDMS = new OffsiteLocalDMS();
                if (offsiteLocalDMS != null)
                {
                    offsiteLocalDMS.Initialize(Log);
                    foundWorkspaces = offsiteLocalDMS.SearchWorkspacesOffSite(strQuery, bExactMatch);
                }
            }
            catch (Exception exc)
            {
                Log.Add(0, "ERROR: " + exc.Message + "\n\r\n\r" + exc.StackTrace, "DMS.SearchWorkspaces");
            }
            return foundWorkspaces;
        }
        /// <summary>
        /// Handles the cancel button of the browse dialog
        /// </summary>
        /// <param name="pMyInterface"></param>

        private void obrowseCmd_OnCancel(object pMyInterface)
        {
            try
            {
                // The as-cast means an argument of another type is ignored; otherwise the dialog
                // is told to close on OK and the form records that browsing was cancelled.
                IManBrowseDlg3 dialog = pMyInterface as IManBrowseDlg3;
                if (dialog != null)
                {
                    dialog.CloseOnOK = true;
                    this.bBrowseCmdCancelled = true;
                }
            }
            catch (Exception exc)
            {
                Log.Add(0, exc.Message + exc.StackTrace, "SendAndFile::browseCmd_OnCancel"); ;
            }
        }

        /// <summary>
        /// Handles the ok button of the browse dialog
        /// </summary>
        /// <param name="pMyInterface"></param>
        private void obrowseCmd_PostOnOK(object pMyInterface)
        {
            try
            {
                // CloseOnOK is set to true first, and each rejection below sets it back to false,
                // which keeps the browse dialog open for another choice.
                IManBrowseDlg3 dialog = pMyInterface as IManBrowseDlg3;
                if (dialog != null)
                {
                    IManBrowseDlg iManBrowser = pMyInterface as IManBrowseDlg;

                    object[] objSelected = (object[])iManBrowser.SelectedObjects;
                    dialog.CloseOnOK = true;

                    if (objSelected != null && objSelected.Length > 0)
                    {
                        // When several objects are selected, only the last one is checked.
                        IManObject iManObject = objSelected[objSelected.Length - 1] as IManObject;
                        if (iManObject != null)
                        {
                            imObjectType objectType = iManObject.ObjectType.ObjectType;
                            switch(objectType)
                            {
                                case imObjectType.imTypeFolderShortcut:
                                    // A folder shortcut counts only when its target is a
                                    // workspace. It is resolved and then checked like a workspace
                                    // picked directly; shortcuts to other targets close the dialog
                                    // without checks.
                                    IManFolderShortcut shortcut = iManObject as IManFolderShortcut;
                                    if (shortcut != null)
                                    {
                                        if (shortcut.TargetType.ObjectType == imObjectType.imTypeWorkspace)
                                        {
                                            Com.Jaldenex.WorkSite.weldaVo.IManFolder customFolderSelected = shortcut.Resolve();
                                            if (customFolderSelected != null)
                                            {
                                                IManWorkspace customWorkspaceSelected = customFolderSelected as IManWorkspace;
                                                if (customWorkspaceSelected != null)
                                                {
                                                    AccessRight ar = customWorkspaceSelected.EffectiveAccess;
                                                    // Edit or owner access is required before the
                                                    // default email folder is looked up.
                                                    if (ar == AccessRight.imEditAccess || ar == AccessRight.imOwnerAccess)
                                                    {
                                                        IManFolder oDefaultEmailFolder = null;
                                                        bool isCancel = true;
                                                        IManObject oSelectedWorkspace = customWorkspaceSelected;
                                                        if (this.IsDefaultEmailFolder(ref oSelectedWorkspace, ref oDefaultEmailFolder, ref isCancel))
                                                        {
                                                            DefaultEmailFolder = true;
                                                            this.objDefaultEmailFolder = oDefaultEmailFolder;
                                                        }
                                                        else
                                                        {
                                                            // The not-found warning shows only while isCancel is
                                                            // still true after the lookup; in either case the
                                                            // dialog stays open.
                                                            if (isCancel)
                                                            {
                                                                string strError = string.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, customWorkspaceSelected.Name, customWorkspaceSelected.Name);
                                                                System.Windows.Forms.MessageBox.Show(strError,
                                                                    WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            }
                                                            dialog.CloseOnOK = false;
                                                        }

                                                    }                                                 
                                                    else
                                                    {
                                                        string strFolderError = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, customWorkspaceSelected.Name);
                                                        System.Windows.Forms.MessageBox.Show(strFolderError,
                                                                    WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                        dialog.CloseOnOK = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case imObjectType.imTypeDocumentFolder:                                
                                    // Document folders only need edit or owner access; no
                                    // default-folder lookup is made for them.
                                    IManDocumentFolder folder = iManObject as IManDocumentFolder;
                                    if (folder != null)
                                    {
                                        AccessRight ar = folder.EffectiveAccess;
                                        if (ar != AccessRight.imEditAccess && ar != AccessRight.imOwnerAccess)
                                        {
                                            string strFolderError = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, folder.Name);
                                            System.Windows.Forms.MessageBox.Show(strFolderError,
                                                        WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            dialog.CloseOnOK = false;
                                        }
                                    }
                                    break;
                                case imObjectType.imTypeWorkspace:
                                    // Same checks as the shortcut case, applied to a workspace
                                    // picked directly. Any other object type leaves the switch
                                    // with the dialog set to close.
                                    IManWorkspace customWorkspace = iManObject as IManWorkspace;
                                    if (customWorkspace != null)
                                    {
                                        AccessRight ar = customWorkspace.EffectiveAccess;
                                        if (ar == AccessRight.imEditAccess || ar == AccessRight.imOwnerAccess)
                                        {
                                            IManFolder oDefaultEmailFolder = null;
                                            bool isCancel = true;
                                            IManObject oSelectedWorkspace = customWorkspace;
                                            if (this.IsDefaultEmailFolder(ref oSelectedWorkspace, ref oDefaultEmailFolder, ref isCancel))
                                            {
                                                DefaultEmailFolder = true;
                                                this.objDefaultEmailFolder = oDefaultEmailFolder;
                                            }
                                            else
                                            {
                                                if (isCancel)
                                                {
                                                    string strError = string.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, customWorkspace.Name, customWorkspace.Name);
                                                    System.Windows.Forms.MessageBox.Show(strError,
                                                        WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                                dialog.CloseOnOK = false;
                                            }

                                        }
                                        else
                                        {
                                            string strFolderError = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderPermissionWarningMessage, customWorkspace.Name);
                                            System.Windows.Forms.MessageBox.Show(strFolderError,
                                                        WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            dialog.CloseOnOK = false;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Add(0, exc.Message + exc.StackTrace, "SendAndFile::PostOnOK"); ;
            }
        }

        /// <summary>
        /// Check if the passed name of the database is present in the selected database names array
        /// </summary>
        /// <param name="selectedDBs"></param>
        /// <param name="dbname"></param>
        /// <returns></returns>
        private bool IsDatabaseNamePreviouslyChecked(ref string[] selectedDBs, string dbname)
        {
            // Linear, case-insensitive search that stops at the first match; an empty array gives
            // false, and the array is not changed.
            bool retVal = false;

            foreach (string dbName in selectedDBs)
            {
                if (string.Compare(dbName, dbname, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the number of selected DATABASE_LOCATION items in the sendAndFileSearchBoxControl1.
        /// </summary>        
        /// <returns></returns>
        private int IsAnyDatabaseSelected()
        {
            // Besides counting, this ticks the all-databases item whenever every database item is
            // checked. With four sub-items, indexes 0 to 2 are read, and three checks tick the all
            // item. With a single sub-item the loop reads nothing and 0 equals 0, so the all item
            // is ticked as well.
            int noOfSelectedItems = 0;

            for (int i = 0; i < sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
            {
                ButtonItem item = (ButtonItem)sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                if (item != null && item.Checked == true)
                {
                    noOfSelectedItems++;
                }
            }
            if (noOfSelectedItems == sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1)
            {
                sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked = true;
            }
            return noOfSelectedItems;
        }

        /// <summary>
        /// Fills the locations of the selected databases
        /// </summary>
        private void PopulateLocations()
        {

            try
            {
                // Saved state comes from the registry: the names written on close, and the ALL
                // action, where 1 means check every database.
                string[] databaseNames = RegistryHandler.ReadSelectedDatabases();
                int AllDatabasesActionState = RegistryHandler.ReadALLAction();
                // Only databasesList is cleared here; selectedDBs keeps earlier entries, and the
                // Contains checks below avoid duplicates.
                databasesList.Clear();

                //Loop through each database
                for (int i = 0; i < dms.Databases.Count; i++)
                {
                    IManDatabase database = (IManDatabase)dms.Databases[i];
                    if (database != null)
                    {
                        ButtonItem btnItem1 = new ButtonItem();
                        if (btnItem1 != null)
                        {
                            // Add each database as a menu item to the menu
                            btnItem1.Name = database.Name + (i + 1).ToString();

                            // With more than one session the server name is appended, as in Name
                            // (Server), so the same database name on two servers stays distinct.
                            // This text is what gets saved on close and compared on the next load.
                            if (dms.Sessions.Count > 1)
                            {
                                btnItem1.Text = database.Name + string.Format(" ({0})", database.Session.ServerName);
                                btnItem1.Tooltip = database.Name + string.Format(" ({0})", database.Session.ServerName);
                            }
                            else
                            {
                                btnItem1.Text = database.Name;
                                btnItem1.Tooltip = database.Name;
                            }

                            btnItem1.AutoCheckOnClick = true;
                            btnItem1.AutoCollapseOnClick = true;
                            // The database object is stored on the Tag, and the fallback below
                            // reads it back.
                            btnItem1.Tag = database;
                            btnItem1.HotTrackingStyle = eHotTrackingStyle.Image;          

                            // With ALL action 1 every database starts checked; otherwise only
                            // those whose displayed text is in the saved list. selectedDBs gets
                            // the bare database name, not the display text.
                            if (AllDatabasesActionState == 1)
                            {
                                btnItem1.Checked = true;
                                databasesList.Add(database);
                                if (!selectedDBs.Contains(database.Name))
                                {
                                    selectedDBs.Add(database.Name);
                                }
                            }
                            else if (databaseNames != null)
                            {
                                if (this.IsDatabaseNamePreviouslyChecked(ref databaseNames, btnItem1.Text))
                                {
                                    btnItem1.Checked = true;
                                    databasesList.Add(database);

                                    if (!selectedDBs.Contains(database.Name))
                                    {
                                        selectedDBs.Add(database.Name);
                                    }
                                }
                            }
                            // Inserting at index i places the databases in order ahead of any item
                            // already in the menu, so such an item stays at the end, where the
                            // Count - 1 loops skip it.
                            sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Insert(i, btnItem1);
                        }
                    }
                }

                // If nothing ended up checked and at least one database was added, the first one
                // is checked and added to databasesList, though not to selectedDBs.
                if (IsAnyDatabaseSelected() == 0 && sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count > 1)
                {
                    ButtonItem item = (ButtonItem)sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[0];
                    if (item != null)
                    {
                        item.Checked = true;
                        IManDatabase db = sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[0].Tag as IManDatabase;
                        if (db != null)
                        {
                            databasesList.Add(db);
                        }
                    }
                }

                //Clear all the sub menu items, if only one is present
                if (sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count == 1)
                {
                    sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Clear();
                }
                else if (sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count > 1)
                {
                    // Attach events to the menus if there are more than 1 menu item
                    sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Click += new EventHandler(buttonItemAllDatabases_Click);
                    // Handlers are added each time this branch runs, so running it again on the
                    // same menu attaches them again; the final entry gets no Locations_Click.
                    for (int count = 0; count < sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; count++)
                    {
                        sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[count].Click += new EventHandler(Locations_Click);
                    }
                }
            }
            catch (Exception exLocations)
            {
                Log.Add(0, "Error: " + exLocations.Message + exLocations.StackTrace, "SendAndFile::PopulateLocations");
            }
        }

        /// <summary>
        /// Sets the checked state of the items apart from "All Databases"
        /// </summary>
        /// <param name="state"></param>
        protected void ResetCheckedState(bool state)
        {
            SubItemsCollection items = this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems;
            if (items != null)
            {
                // Only items that are already checked are touched, so passing false unchecks every
                // database item and passing true leaves the set unchanged. The all-databases item
                // is skipped by reference.
                foreach (ButtonItem item in items)
                {
                    if (item != (ButtonItem)sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION)
                    {
                        if (item.Checked)
                        {
                            item.Checked = state;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populates "No results found" message
        /// </summary>
        /// <param name="noResultsFoundMessage">Message to be shown when no results found in workspace search</param>
        public void PopulateNoResultsFound(string noResultsFoundMessage)
        {
            // The new node replaces whatever workspaceLocationsNode referred to, so
            // FileEmail_Disposed later disposes this message node.
            workspaceLocationsNode = new Node();
            workspaceLocationsNode.Text = noResultsFoundMessage;
            workspaceLocationsNode.Name = noResultsFoundMessage;

            //Create image for the node
            Bitmap bitmapcancel = new Icon(WorkSiteEmailManagement.Properties.Resources.NoResults, SystemInformation.SmallIconSize).ToBitmap();
            bitmapcancel.MakeTransparent();

            workspaceLocationsNode.Image = bitmapcancel;
            // Style

            workspaceLocationsNode.Style = new ElementStyle();
            // Word wrap lets a long message span several lines, and the node is made
            // non-selectable so it cannot be taken as a filing location.
            workspaceLocationsNode.Style.WordWrap = true;
            workspaceLocationsNode.Selectable = false;
            advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);

        }
    }
}
