/*
 * Fills and drives the location tree of the filing dialog. Suggested and recent filing locations
 * arrive as hashtables and become root-level nodes, while workspace search and path-style
 * subfolder search build nodes through PopulateSubfolders and AddClientMatterLocations2. Each node
 * builder writes into the shared field workspaceLocationsNode and puts a TagItems record in the
 * node's Tag, adding a client-matter cell only when the registry setting asks for one. Selection
 * and focus helpers pick a starting node or filing-option button, and DoDefaultFilingAction turns
 * the chosen action, checked buttons and registry bit flags into the move, private, print and
 * approve flags before calling DoSendAndFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;
using Microsoft.Win32;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Com.Jaldenex.WorkSite.weldaVo;

namespace weldaVo.Worksite.Common.EmailAssist
{
	public partial class FileEmail : System.Windows.Forms.Form
	{
        /// <summary>
        /// Chooses which node to select after a search has filled the tree, always looking under
        /// the first root node.
        /// </summary>
        public void SelectVisibleNode()
        {
            // Nothing is selected when the search box control is missing or the tree has no root
            // nodes.
            if (sendAndFileSearchBoxControl1 != null && this.advTreeWorkSpaceLocations.Nodes.Count > 0)
            {

                // Only the first root node is considered, so the search results are expected to
                // sit under it.
                Node workspace = this.advTreeWorkSpaceLocations.Nodes[0];
                if (workspace != null)
                {
                    if (workspace.Nodes.Count > 0)
                    {
                        // In multi-level mode the first child of the root is selected; in
                        // single-level mode the root itself is selected. With root "WS1" holding
                        // children "Inbox" and "Sent", multi-level selects "Inbox".
                        if (sendAndFileSearchBoxControl1.MultiLevel)
                        {
                            Node workspaceNode = workspace.Nodes[0];
                            // eTreeAction.Code marks the selection as made by code rather than by
                            // mouse or keyboard.
                            this.advTreeWorkSpaceLocations.SelectNode(workspaceNode, eTreeAction.Code);
                        }
                        else
                        {
                            this.advTreeWorkSpaceLocations.SelectNode(workspace, eTreeAction.Code);
                        }
                    }
                    else
                    {
                        // A root with no children is selected directly whatever the search mode.
                        this.advTreeWorkSpaceLocations.SelectNode(workspace, eTreeAction.Code);
                    }
                }
                
            }
        }

        /// <summary>
        /// Restores or sets a selection in the location tree and gives it focus. The first path
        /// applies when the first root node is selectable. Otherwise it falls back to the first
        /// entry after the suggested-locations header, then to the first entry after the
        /// recent-locations header.
        /// </summary>
        public void SelectDefaultTreeViewItem()
        {

            // An existing selection is never replaced. m_oPrevNode wins over any default, and the
            // default is used only when both are empty.
            if (advTreeWorkSpaceLocations.Nodes != null)
            {
                if (advTreeWorkSpaceLocations.Nodes.Count > 0)
                {
                    if (advTreeWorkSpaceLocations.Nodes[0].Selectable)
                    {
                        if (advTreeWorkSpaceLocations.SelectedNode == null)
                        {
                            if (this.m_oPrevNode != null)
                            {
                                advTreeWorkSpaceLocations.SelectedNode = this.m_oPrevNode;
                            }
                            else
                            {
                                advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.Nodes[0];
                            }
                        }
                        // Select then Focus moves keyboard focus into the tree. The return stops
                        // the header-based fallbacks below from running.
                        this.advTreeWorkSpaceLocations.Select();
                        this.advTreeWorkSpaceLocations.Focus();

                        return;
                    }
                }

            }

            // Reached only when the first root node is missing or not selectable. The entry
            // following the suggested-locations header node is taken as the first real suggestion.
            if (suggestedLocationsNode.NextNode != null)
            {
                
                if (advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    if (this.m_oPrevNode != null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = this.m_oPrevNode;
                    }
                    else
                    {
                        advTreeWorkSpaceLocations.SelectedNode = suggestedLocationsNode.NextNode;
                    }
                }
                this.advTreeWorkSpaceLocations.Select();
                this.advTreeWorkSpaceLocations.Focus();
            }
            else if (this.recentLocationsNode.NextNode != null)
            {
                
                // Same rule as above for recent locations. If neither header has a following node,
                // nothing is selected and focus is not moved.
                if (advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    if (this.m_oPrevNode != null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = this.m_oPrevNode;
                    }
                    else
                    {
                        advTreeWorkSpaceLocations.SelectedNode = this.recentLocationsNode.NextNode;
                    }
                }
                this.advTreeWorkSpaceLocations.Select();
                this.advTreeWorkSpaceLocations.Focus();
            }
        }
        /// <summary>
        /// Moves focus to the first enabled filing-option button, in the order
        /// delete-after-sending, print, file-as-private, custom. If none is enabled, focus goes to
        /// the location tree instead.
        /// </summary>
        public void SelectFilingOptions()
        {
            // The null check covers buttons that were never created. A disabled button is skipped
            // so focus never lands on an inactive item.
            if (this.btDeleteAfterSending != null && this.btDeleteAfterSending.Enabled)
            {
                // tell our itempanel to focus
                this.itemPanel1.Focus();
                // put the focus on our item
                this.btDeleteAfterSending.Focus();
                return;
            }
            // The panel is focused before the button so the button inside it can take focus, the
            // same two steps as for the first button.
            if (this.btPrint != null && this.btPrint.Enabled)
            {
                this.itemPanel1.Focus();
                this.btPrint.Focus();
                return;
            }

            if (this.btFileAsPrivate != null && this.btFileAsPrivate.Enabled)
            {
                this.itemPanel1.Focus();
                this.btFileAsPrivate.Focus();
                return;
            }

            if (this.btCustom != null && this.btCustom.Enabled)
            {
                this.itemPanel1.Focus();
                this.btCustom.Focus();
                return;
            }
            
            // With no usable option button, focus falls back to the tree through the
            // default-selection rules.
            SelectDefaultTreeViewItem();
        }

        /// <summary>
        /// Adds up to the registry maximum of filing suggestions as root-level nodes under the
        /// tree. Each entry comes from a hashtable with moniker, workspace, folder, client, matter
        /// and database keys.
        /// </summary>
        public void PopulateFilingSuggestions2()
        {
            try
            {
                DalvaVel.FilingToolbar showBar = null;
                // A maximum of zero or less skips the lookup entirely, so no suggestion nodes are
                // added.
                int maxFilingSuggestions = RegistryHandler.GetSuggestedLocationsMax();
                if (maxFilingSuggestions > 0)
                {
                    // mail and showBar are passed by reference, so the wrapper can replace them. A
                    // null result array simply adds nothing.
                    Hashtable[] SugArray = Connect.GetZalneLioWrapper().GetFilingSuggestion(ref mail, dms, ref showBar);

                    if (SugArray != null)
                    {
                        // index counts only the entries actually added, and is separate from i,
                        // which walks the whole array.
                        int index = 0;
                        for (int i = 0; i < SugArray.Length; i++)
                        {
                            Hashtable hash = SugArray[i];
                            // These reads sit outside the inner try. A missing key makes ToString
                            // throw, the outer handler logs it, and no further suggestions are
                            // added.
                            string strMoniker = hash[s_strMoniker].ToString();
                            string strWorkspace = hash[s_strWorkspace].ToString();
                            string strFolder = hash[s_strFolder].ToString();
                            string strClient = hash[s_strClient].ToString();
                            string strMatter = hash[s_strMatter].ToString();
                            string strDatabase = hash[s_strDatabase].ToString();

                            try
                            {
                                // Entries with an empty moniker are skipped and do not count
                                // toward the maximum. With a maximum of 3 and five entries where
                                // the second is empty, entries one, three and four are added.
                                if (strMoniker != "")
                                {
                                    weldaVo.Worksite.Common.EmailAssist.FileEmail.IconsBitmapIndex imgIndex = FileEmail.IconsBitmapIndex.MY_IDB_WORKSPACE;
                                    string strLocation = "";
                                    // Without a workspace the label is database then folder, for
                                    // example "DB1\Inbox". With one it is workspace, ellipsis,
                                    // folder, for example "WS1\...\Inbox".
                                    if (string.IsNullOrEmpty(strWorkspace))
                                    {
                                        strLocation = string.Format("{0}\\{1}", strDatabase, strFolder);
                                    }
                                    else
                                    {
                                        strLocation = string.Format("{0}\\...\\{1}", strWorkspace, strFolder);
                                        imgIndex = FileEmail.IconsBitmapIndex.MY_IDB_WORKSPACE;
                                    }

                                    // The client-matter text is always built, even when both parts
                                    // are empty, giving " - ".
                                    string strClMat = string.Format("{0} - {1}", strClient, strMatter);
                                    string strTagItem = strMoniker;
                                    // The TagItems record carries the moniker as objID with no
                                    // live folder object (objData null), plus the text fields
                                    // needed to show or file to the location later.
                                    TagItems item = new TagItems();
                                    item.objData = null;
                                    item.objID = strMoniker;
                                    item.database = strDatabase;
                                    item.workspace = strWorkspace;
                                    item.foldername = strFolder;
                                    item.client = strClient;
                                    item.matter = strMatter;
                                    // index + 1 is passed as a one-based position; the node itself
                                    // is appended after whatever root nodes already exist.
                                    AddSuggestedLocations2(index + 1, strLocation, strClMat, item, imgIndex);
                                    index++;

                                    // The loop stops as soon as the number of added suggestions
                                    // reaches the maximum.
                                    if (index == maxFilingSuggestions) break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while building one entry is logged and the loop moves
                                // on to the next entry.
                                Log.Add(0, "Error: getting the folder/ws object --> " + ex.Message + ex.StackTrace, "SendAndFile::PopulateFilingSuggestions()");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure, including the wrapper call or a missing hashtable key, is
                // logged with its stack trace and ends the population.
                Log.Add(0, "Exception: " + e.Message + e.StackTrace, "PopulateFilingSuggestions");
            }
        }


        /// <summary>
        /// Opens the compiled help file at the topic for this dialog. When the registry object is
        /// missing or the install path is empty, no help is shown.
        /// </summary>
        private void ShowHelp()
        {
            if (registry != null)
            {
                string EMMInstallationPath = registry.getEMMInstallationPath();
                if (EMMInstallationPath != "")
                {
                    // The install language decides the help subfolder.
                    var culture = Localization.GetInstallLanguageCI();
                    
                    string helppath = EMMInstallationPath;
                    // For any LCID other than 1033 the LCID number becomes a subfolder. An install
                    // path "X" with LCID 1036 gives "X\1036\EMM.chm", while LCID 1033 gives
                    // "X\EMM.chm".
                    if (culture.LCID != 1033)
                        helppath += @"\" + culture.LCID.ToString();

                    helppath += "\\EMM.chm";
                    if (helppath != "")
                    {
                        // The third argument names the topic page inside the .chm to open.
                        Help.ShowHelp(this, helppath, "/Filing_an_Outgoing_Message_Using_the_Select_Filing_Location_Dialog.htm");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the move, private, print and approve flags for the current filing action, then
        /// sends. SendOnlyAndSkipFiling sends without filing; every other path ends in
        /// DoSendAndFile.
        /// </summary>
        private void DoDefaultFilingAction()
        {
            // Each explicit action below sets its own flag and clears the others it lists before
            // filing, so a flag left over from an earlier choice cannot carry into this send.
            if (currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
            {
                DoSendOnly();
            }
            else if (currentFilingAction == enumFilingOptions.DeleteAfterSending)
            {
                // The delete-after-sending action is carried by the move flag.
                fileAsPrivate = false;
                print = false;
                approve = false;
                this.move = true;
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.FileAsPrivate)
            {
                deleteAfterSending = false;
                print = false;
                approve = false;
                this.fileAsPrivate = true;
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.SendFileAndPrint)
            {
                deleteAfterSending = false;
                fileAsPrivate = false;
                approve = false;
                this.print = true;
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.SendFileApprove)
            {
                deleteAfterSending = false;
                fileAsPrivate = false;
                this.print = false;
                approve = true;
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.SendFileDeleteAndPrint)
            {
                // This combined action sets both deleteAfterSending and print.
                deleteAfterSending = true;
                fileAsPrivate = false;
                this.print = true;
                approve = false;
                DoSendAndFile();
            }
            else
            {
                // With no explicit action, the flags come from the buttons. When filing options
                // are enabled in the registry, a set bit in the stored default also turns a flag
                // on.
                if (registry.getEnableFilingOption())
                {
                    // The stored default is a bit set: 1 move or delete after send, 2 file as
                    // private, 4 print, 8 approve. A value of 6 turns on private and print, and
                    // move stays off unless its button is checked.
                    int filingOption = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);
                    int moveDeleteAfterSend = filingOption & 1; // 1
                    int fileAsPrivateDocument = filingOption & 2;//2
                    int printMail = filingOption & 4; // 4
                    int moveApproveMail = filingOption & 8; // 8
                    // A flag is on when its button exists, is enabled and is checked, or else when
                    // its registry bit is set. A disabled but checked button is ignored and the
                    // bit decides.
                    if (this.btDeleteAfterSending != null && this.btDeleteAfterSending.Enabled && this.btDeleteAfterSending.Checked)
                        move = true;
                    else if (moveDeleteAfterSend > 0)
                        move = true;
                    else
                        move = false;

                    if (this.btFileAsPrivate != null && this.btFileAsPrivate.Enabled && this.btFileAsPrivate.Checked)
                        fileAsPrivate = true;
                    else if (fileAsPrivateDocument > 0)
                        fileAsPrivate = true;
                    else
                        fileAsPrivate = false;

                    if (this.btPrint != null && this.btPrint.Enabled && this.btPrint.Checked)
                        print = true;
                    else if (printMail > 0)
                        print = true;
                    else
                        print = false;

                        // Approve follows the current action or bit 8, not the custom button, in
                        // this branch.
                        if (this.currentFilingAction == enumFilingOptions.SendFileApprove)
                            approve = true;
                        else if (moveApproveMail > 0)
                            approve = true;
                        else
                            approve = false;
                }
                else
                {
                    // Without registry filing options, each flag mirrors only its enabled, checked
                    // button, and the custom button drives approve.
                    if (this.btDeleteAfterSending != null && this.btDeleteAfterSending.Enabled && this.btDeleteAfterSending.Checked)
                        move = true;
                    else
                        move = false;

                    if (this.btFileAsPrivate != null && this.btFileAsPrivate.Enabled && this.btFileAsPrivate.Checked)
                        fileAsPrivate = true;
                    else
                        fileAsPrivate = false;

                    if (this.btPrint != null && this.btPrint.Enabled && this.btPrint.Checked)
                        print = true;
                    else
                        print = false;

                    if (this.btCustom != null && this.btCustom.Enabled && this.btCustom.Checked)
                        approve = true;
                    else
                        approve = false;
                }

                // Sending happens once the four flags are settled, whichever branch set them.
                DoSendAndFile();
            }
        }

        /// <summary>
        /// Builds a node for a folder and attaches it under parentNode, or at the tree root when
        /// parentNode is null. Returns the node held in the shared field workspaceLocationsNode.
        /// Used by PopulateSubfolders to build nested search results.
        /// </summary>
        private Node AddClientMatterLocations2(ref Node parentNode, string location, string clientmatter, string tagItem, Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, IManObject imgObjIndex, bool expand)
        {
            // A node is built only when the folder reports a database.
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase OObjDatabase = folder.Database;

            if (OObjDatabase != null)
            {
                // The node is stored in the shared field, so each call replaces what the field
                // held before.
                workspaceLocationsNode = new Node();
                    workspaceLocationsNode.Text = location;
                    workspaceLocationsNode.Name = location;
                    // The image object is cast to a folder, so callers must pass a folder-type
                    // object. The icon index is then taken from it.
                    Com.Jaldenex.WorkSite.weldaVo.IManFolder imgFolder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)imgObjIndex;
                    workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imgFolder);
                    workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
                    // Only the live folder and its ObjectID go into the tag here; the text fields
                    // of TagItems are not filled in this overload.
                    TagItems items = new TagItems();
                    items.objData = folder;
                    items.objID = folder.ObjectID;
                    workspaceLocationsNode.Tag = items;
                    workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

                    // The client-matter cell is a second column, present only when the registry
                    // setting asks for it.
                    if (registry.ShowClientMatter())
                    {
                        Cell cell = new Cell(clientmatter);
                        cell.Name = clientmatter;
                        cell.Text = clientmatter;
                        workspaceLocationsNode.Cells.Add(cell);
                    }

                    // A null parent means a top-level entry.
                    if (parentNode == null)
                        advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);
                    else
                        parentNode.Nodes.Add(workspaceLocationsNode);
            }

            // The shared field is returned rather than a local variable.
            return workspaceLocationsNode;
        }

        /// <summary>
        /// Root-level form of the builder: always appends at the tree root and fills the full
        /// TagItems record, including database, workspace, folder name and the form's client and
        /// matter aliases.
        /// </summary>
        private void AddClientMatterLocations2(string location, string clientmatter, string tagItem, Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, IManObject imgObjIndex, bool expand)
        {
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase OObjDatabase = folder.Database;

            if (OObjDatabase != null)
            {
                workspaceLocationsNode = new Node();
                    workspaceLocationsNode.Text = location;
                    workspaceLocationsNode.Name = location;
                    Com.Jaldenex.WorkSite.weldaVo.IManFolder imgFolder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)imgObjIndex;
                    workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imgFolder);
                    workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();

                    TagItems items = new TagItems();
                    items.objData = folder;
                    items.objID = folder.ObjectID;
                    // Missing database or workspace objects give empty strings instead of names.
                    items.database = folder.Database != null? folder.Database.Name : "";
                    items.workspace =folder.Workspace != null?  folder.Workspace.Name : "";
                    items.foldername = folder.Name;
                    // Client and matter come from the form's alias fields, not from the
                    // clientmatter argument.
                    items.client = this.clientAlias;
                    items.matter = this.matterAlias;

                    workspaceLocationsNode.Tag = items;
                    workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;
                    // The node is added to the tree before its cell is added, and expanded only
                    // after both steps.
                    advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);

                    if (registry.ShowClientMatter())
                    {
                        Cell cell = new Cell(clientmatter);
                        cell.Name = clientmatter;
                        cell.Text = clientmatter;
                        workspaceLocationsNode.Cells.Add(cell);
                    }

                    // Expansion is requested only when the caller passes expand as true.
                    if (expand)
                        workspaceLocationsNode.Expand();
            }
        }

        /// <summary>
        /// Appends one recent-location node at the tree root, using the TagItems record built by
        /// the caller as its tag.
        /// </summary>
        private void AddRecentLocations2(int index, string location, string clientmatter, TagItems tagItems, FileEmail.IconsBitmapIndex imgIndex)
        {
            workspaceLocationsNode = new Node();
                workspaceLocationsNode.Text = location;
                workspaceLocationsNode.Name = location;
                // The icon index is the enum value cast to int, so the enum order must match the
                // tree's image list.
                workspaceLocationsNode.ImageIndex = (int)imgIndex;
                workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
                workspaceLocationsNode.Tag = tagItems;
                workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

                // The node is appended after all existing root nodes, so recent entries follow
                // whatever was added before them.
                advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);

                if (registry.ShowClientMatter())
                {
                    Cell cell = new Cell(clientmatter);
                    cell.Name = clientmatter;
                    cell.Text = clientmatter;
                    workspaceLocationsNode.Cells.Add(cell);
                }
        }

        /// <summary>
        /// Adds a browsed folder under parentNode, or at the root when parentNode is null. Only
        /// folders whose database name, upper-cased, is a key in registry.Databases are added.
        /// </summary>
        private void AddBrowseLocations2(ref Node parentNode, string folderLocation, string clientAlias, string matterAlias, string folderID, Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, IManObject imgIndexObject)
        {
            string clientMatter = string.Empty;
            // The client-matter text is built only when both aliases are non-empty. For example,
            // "C1" and "M1" give "C1 - M1", while "C1" with an empty matter gives no text.
            if (clientAlias != "" && matterAlias != "")
                clientMatter = string.Format("{0} - {1}", clientAlias, matterAlias);

            Com.Jaldenex.WorkSite.weldaVo.IManDatabase OObjDatabase = folder.Database;

            // Database lookup in registry.Databases is by upper-cased name, so the map keys must
            // be upper case.
            if (OObjDatabase != null && registry.Databases.ContainsKey(OObjDatabase.Name.ToUpper()))
            {
                // Private filing switches the tag suffix from ".FID" to ".FIDX".
                string ext = ".FID";
                if (this.fileAsPrivate)
                    ext = ".FIDX";

                // tagitem joins the registry value for the database, the suffix and the folder ID.
                // The node's Tag holds a TagItems record instead.
                string tagitem = registry.Databases[OObjDatabase.Name.ToUpper()].ToString() + ext + folderID;

                workspaceLocationsNode = new Node();

                    workspaceLocationsNode.Text = folderLocation;
                    workspaceLocationsNode.Name = folderLocation;
                    Com.Jaldenex.WorkSite.weldaVo.IManFolder imgFolder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)imgIndexObject;
                    workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imgFolder);
                    workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
                    TagItems items = new TagItems();
                    items.objData = folder;
                    items.objID = folder.ObjectID;
                    workspaceLocationsNode.Tag = items;
                    workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

                    // A null parent puts the node at the root of the tree.
                    if (parentNode == null)
                        advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);
                    else
                        parentNode.Nodes.Add(workspaceLocationsNode);

                    // The cell needs both the registry setting and a non-empty client-matter text,
                    // unlike the other builders, which add the cell whenever the setting is on.
                    if (registry.ShowClientMatter() && !string.IsNullOrEmpty(clientMatter))
                    {
                        Cell cell = new Cell(clientMatter);
                        cell.Name = clientMatter;
                        cell.Text = clientMatter;

                        workspaceLocationsNode.Cells.Add(cell);
                    }
            }
        }

        /// <summary>
        /// Appends one suggested-location node at the tree root. Built the same way as the
        /// recent-location node, with the caller's TagItems as its tag.
        /// </summary>
        private void AddSuggestedLocations2(int index, string location, string clientmatter, TagItems items, FileEmail.IconsBitmapIndex imgIndex)
        {
            workspaceLocationsNode = new Node();

                workspaceLocationsNode.Text = location;
                workspaceLocationsNode.Name = location;
                workspaceLocationsNode.ImageIndex = (int)imgIndex;
                workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
                workspaceLocationsNode.Tag = items;
                workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

                // The node is added to the tree before its optional client-matter cell is
                // attached.
                advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);

                if (registry.ShowClientMatter())
                {
                    Cell cell = new Cell(clientmatter);
                    cell.Name = clientmatter;
                    cell.Text = clientmatter;
                    workspaceLocationsNode.Cells.Add(cell);
                }
        }

		/// <summary>
		/// Adds up to the registry maximum of recent or frequent locations as root-level nodes.
		/// Entries come from the business object as hashtables with the same six keys as the filing
		/// suggestions.
		/// </summary>
		public void PopulateRecentLocations2()
		{
            try
            {
                // Unlike the suggestions, there is no early exit for a maximum of zero or less.
                // The value goes straight to the lookup.
                int recentLocMax = RegistryHandler.GetRecentLocationsMax();

                zalneLio.efsBusinessObject efsLogic;
                efsLogic = new zalneLio.efsBusinessObject();

                if (efsLogic != null)
                {
                    // The maximum is passed to the lookup as well as checked in the loop below.
                    Hashtable[] hashArray = efsLogic.GetLastFrequentLocations(recentLocMax);
                    if (hashArray != null)
                    {
                        int index = 0;
                        for (int i = 0; i < hashArray.Length; i++)
                        {
                            Hashtable hash = hashArray[i];
                            // A missing key makes ToString throw outside the inner try, so the
                            // outer handler logs it and the remaining entries are not added.
                            string strMoniker = hash[s_strMoniker].ToString();
                            string strWorkspace = hash[s_strWorkspace].ToString();
                            string strFolder = hash[s_strFolder].ToString();
                            string strClient = hash[s_strClient].ToString();
                            string strMatter = hash[s_strMatter].ToString();
                            string strDatabase = hash[s_strDatabase].ToString();

                            try
                            {
                                // Entries with an empty moniker are skipped and do not count
                                // toward the maximum.
                                if (strMoniker != "")
                                {
                                    weldaVo.Worksite.Common.EmailAssist.FileEmail.IconsBitmapIndex imgIndex = FileEmail.IconsBitmapIndex.MY_IDB_WORKSPACE;
                                    string strLocation = "";
                                    if (string.IsNullOrEmpty(strWorkspace))
                                    {
                                        // The label is built as for suggestions, for example
                                        // "DB1\Inbox" without a workspace, or "WS1\...\Inbox" with
                                        // one.
                                        strLocation = string.Format("{0}\\{1}", strDatabase, strFolder);
                                    }
                                    else
                                    {
                                        strLocation = string.Format("{0}\\...\\{1}", strWorkspace, strFolder);
                                        imgIndex = FileEmail.IconsBitmapIndex.MY_IDB_WORKSPACE;
                                    }

                                    string strClMat = string.Format("{0} - {1}", strClient, strMatter);
                                    string strTagItem = strMoniker;
                                    TagItems items = new TagItems();
                                    items.objData = null;
                                    items.objID = strMoniker;
                                    items.database = strDatabase;
                                    items.workspace = strWorkspace;
                                    items.foldername = strFolder;
                                    items.client = strClient;
                                    items.matter = strMatter;
                                    AddRecentLocations2(index + 1, strLocation, strClMat, items, imgIndex);
                                    index++;

                                    // Stops once the number of added entries reaches the maximum.
                                    if (index == recentLocMax) break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while building one entry is logged and the loop
                                // continues with the next entry.
                                Log.Add(0, "Error: getting the folder/ws object --> " + ex.Message + ex.StackTrace, "SendAndFile::PopulateRecentLocations()");
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Outer failures are logged at level 3 with the message only, without the stack
                // trace.
                Log.Add(3, "Exception: " + e.Message, "PopulateRecentLocations");
            }
		}

		/// <summary>
		/// Searches profiled folders by name in every connected session and returns all matches
		/// gathered across sessions. Failures are logged and whatever was collected so far is
		/// returned, possibly an empty list.
		/// </summary>
		public System.Collections.Generic.List<Com.Jaldenex.WorkSite.weldaVo.IManFolder> SearchWorkspaces(string workspaceName)
		{
			System.Collections.Generic.List<Com.Jaldenex.WorkSite.weldaVo.IManFolder> resultFolders = new System.Collections.Generic.List<Com.Jaldenex.WorkSite.weldaVo.IManFolder>();
			Com.Jaldenex.WorkSite.weldaVo.IManFolders workspaces = null;
			Log.Add(4, "Search Workspaces...", "SendAndFile::SearchWorkspaces");
			try
			{
				if (dms != null)
				{
					// Nothing is searched when either the outer DMS wrapper or the DMS object it
					// exposes is null.
					Com.Jaldenex.WorkSite.weldaVo.IManDMS dms2 = dms.GetDMS;
					if (dms2 != null)
					{
						
                        foreach (Com.Jaldenex.WorkSite.weldaVo.IManSession session in dms2.Sessions)
						{
                            // The result holder is reset for each session, so results from one
                            // session are never added twice.
                            workspaces = null;
                            // Null or disconnected sessions are skipped.
                            if (session != null && session.Connected)
							{
								Log.Add(4, "Valid dms object and session", "SendAndFile::SearchWorkspaces");
								Log.Add(4, "Checking client-matter fields...", "SendAndFile::SearchWorkspaces");

                                string clientname = "";
                                string mattername = "";
                                // The alias is cut at " <" when both " <" and ">" appear. "Client
                                // A <C001>" becomes "Client A"; text without both markers is only
                                // trimmed.
                                string CUSTOM_1_ALIAS = this.CLIENT_ALIAS;
                                int open_brace = CUSTOM_1_ALIAS.IndexOf(" <");
                                int close_brace = CUSTOM_1_ALIAS.IndexOf('>');
                                if (open_brace >= 0 && close_brace >= 0)
                                {
                                    clientname = CUSTOM_1_ALIAS.Substring(0, open_brace);
                                    clientname = clientname.Trim();
                                }
                                else
                                {
                                    clientname = CUSTOM_1_ALIAS.Trim();
                                }
                                // The matter name is parsed only when a matter alias is set. The
                                // client and matter names are written to the log only.
                                if(this.MATTER_ALIAS.Length > 0)
                                {
                                    string CUSTOM_2_ALIAS = this.MATTER_ALIAS;
                                    open_brace = CUSTOM_2_ALIAS.IndexOf(" <");
                                    close_brace = CUSTOM_2_ALIAS.IndexOf('>');
                                    if (open_brace >= 0 && close_brace >= 0)
                                    {
                                        mattername = CUSTOM_2_ALIAS.Substring(0, open_brace);
                                        mattername = mattername.Trim();
                                    }
                                    else
                                    {
                                        mattername = CUSTOM_2_ALIAS.Trim();
                                    }
                                }

								Log.Add(4, "get client-matter fields..." + clientname + mattername, "SendAndFile::SearchWorkspaces");

                                // Both parameter objects come from the same DMS object; the
                                // workspace parameters are later passed to the search as folder
                                // search parameters.
                                Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters profileSearchParams =
                                dms2.CreateProfileSearchParameters();
                                Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters WSSearchParams =
                                dms2.CreateWorkspaceSearchParameters();

								string fullTextSearchString = string.Empty;

								// An empty workspace name leaves the full-text string empty, and
								// that empty string is still added as the search term.
								if (workspaceName != "")
								{
                                    fullTextSearchString = string.Format("FILE_TARGET: ({0})", workspaceName);
								}
		
                                // The name is searched as FILE_TARGET, so "Budget" produces
                                // "FILE_TARGET: (Budget)".
                                profileSearchParams.AddFullTextSearch(fullTextSearchString, imFullTextSearchLocation.imFTSLocationFull);

								// The value "*" means any language, so no language filter is
								// added. Any other key restricts the search to that language.
								if (!(string.Compare(this.m_selectedLangKey, "*", StringComparison.OrdinalIgnoreCase) == 0))
									profileSearchParams.Add(imProfileAttributeID.imProfileAttributeLanguage, this.m_selectedLangKey);

								Log.Add(4, "Selected Language :  " + this.m_selectedLangKey, "SendAndFile::SearchWorkspaces");
								Log.Add(4, "FullTextSearch " + fullTextSearchString, "SendAndFile::SearchWorkspaces");
								Log.Add(4, "Selected database list...", "SendAndFile::SearchWorkspaces");

                                // The database list for this session is built from the selected
                                // databases, keeping only those served by this session's server.
                                Com.Jaldenex.WorkSite.weldaVo.ManStrings mDatabases = new Com.Jaldenex.WorkSite.weldaVo.ManStrings();

                                // SELECTED_DATABASES is indexed from zero here, unlike the
                                // one-based session database collection.
                                for(int i = 0; i < SELECTED_DATABASES.Count; ++i)
                                {
                                    IManDatabase m_Database = (IManDatabase)(SELECTED_DATABASES[i]);
                                    if (m_Database != null)
                                    {
                                        IManSession currSession = session;
                                        // A database is kept only if a database of the same name
                                        // exists in this session on the same server.
                                        if (IsDatabaseExistsForCurrentServer(ref currSession, m_Database.Name, m_Database.Session.ServerName))
                                        {
                                            // Duplicate names are added once, so a database
                                            // selected twice is searched once.
                                            if(!mDatabases.Contains(m_Database.Name))
                                            {
                                                mDatabases.Add(m_Database.Name);
                                            }
                                            Log.Add(4, "Database name exists for current session...Adding " + m_Database.Name + " into databases list...", "SendAndFile::SearchWorkspaces");
                                        }

                                        Log.Add(4, m_Database.Name, "SendAndFile::SearchWorkspaces");
                                    }
                                }


                                // The session's row limit is saved so it can be restored after the
                                // search. The temporary limit is 100 when no registry is
                                // available, otherwise the registry maximum.
                                int iMaxRowsForSearch = session.MaxRowsForSearch;
                                if (registry == null)
                                    session.MaxRowsForSearch = 100;
                                else
                                    session.MaxRowsForSearch = registry.getMaximumSearchResults();

                                Log.Add(4, "Calling SearchProfiledFolders...", "SendAndFile::SearchWorkspaces");


                                try
                                {
                                    // The search runs only when at least one database matched this
                                    // session; otherwise the session adds no results.
                                    if (mDatabases.Count > 0)
                                        workspaces = session.WorkArea.SearchProfiledFolders(mDatabases, profileSearchParams, (Com.Jaldenex.WorkSite.weldaVo.IManFolderSearchParameters)WSSearchParams);
                                }
                                catch (Exception ex)
                                {
                                    Log.Add(0, "###Error: " + ex.Message, "SendAndFile::SearchWorkspaces");
                                }
                                // Restored after the inner try and catch, so a failed search still
                                // puts the original row limit back.
                                session.MaxRowsForSearch = iMaxRowsForSearch;

								// Matches are appended to the list shared across all sessions.
								if (workspaces != null && workspaces.Count > 0)
								{
									foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder ws in workspaces)
									{
										resultFolders.Add(ws);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Add(0, "###Exception: " + ex.Message + ex.StackTrace, "SendAndFile::SearchWorkspaces");
			}
			return resultFolders;
		}

        /// <summary>
        /// Checks whether the session lists a database with the given name on the given server. Any
        /// exception is logged and reported as false.
        /// </summary>
        private bool IsDatabaseExistsForCurrentServer(ref Com.Jaldenex.WorkSite.weldaVo.IManSession session, string databaseName, string serverName)
        {
            bool databaseExists = false;

            try
            {
                // The session database collection is one-based, hence the loop from 1 to Count
                // inclusive.
                for (int i = 1; i <= session.Databases.Count; ++i)
                {
                    IManDatabase dbs = session.Databases.ItemByIndex(i);
                    // The database name is compared ignoring case, and the server names are
                    // compared after upper-casing both. The first match ends the loop.
                    if (dbs != null && string.Compare(dbs.Name, databaseName, StringComparison.OrdinalIgnoreCase) == 0 && serverName.ToUpper() == dbs.Session.ServerName.ToUpper())
                    {
                        databaseExists = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "###Exception: " + ex.Message + ex.StackTrace, "SendAndFile::IsDatabaseExistsForCurrentServer");
            }

            return databaseExists;
        }

        /// <summary>
        /// Suspends tree layout and repaint while nodes are added in bulk. Each call should be
        /// paired with EndUpdate, or the tree may stay frozen.
        /// </summary>
        public void BeginUpdate()
        {
            if (this.advTreeWorkSpaceLocations != null)
            {
                this.advTreeWorkSpaceLocations.BeginUpdate();
            }
        }

        /// <summary>
        /// Resumes tree updates after BeginUpdate. Both methods do nothing when the tree control is
        /// null.
        /// </summary>
        public void EndUpdate()
        {
            if (this.advTreeWorkSpaceLocations != null)
            {
                this.advTreeWorkSpaceLocations.EndUpdate();
            }
        }

        /// <summary>
        /// Searches a folder's subfolders along a path such as "Clients/Acme/Mail" and builds
        /// matching nodes under parentTreeNode. Only matches at the last path part are returned;
        /// matches from deeper recursive calls are shown in the tree but not added to this list.
        /// </summary>
        public System.Collections.Generic.List<Com.Jaldenex.WorkSite.weldaVo.IManFolder> SearchSubFolders(ref Node parentTreeNode, Com.Jaldenex.WorkSite.weldaVo.IManFolder parentIManFolder, string searchText, bool multiLevel)
        {
            System.Collections.Generic.List<Com.Jaldenex.WorkSite.weldaVo.IManFolder> resultFolders = new System.Collections.Generic.List<Com.Jaldenex.WorkSite.weldaVo.IManFolder>();
            try
            {
                // The subfolders are sorted by the CManObjectSort comparer when there are at least
                // two, so nodes appear in that order.
                Com.Jaldenex.WorkSite.weldaVo.IManFolders folders = parentIManFolder.SubFolders;
                CManObjectSort mObjSort = new CManObjectSort();
                // If SubFolders is null, the foreach below throws, the catch logs the error, and
                // an empty list is returned.
                if (folders != null && folders.Count > 1)
                {
                    folders.Sort(mObjSort);
                }
                // A non-empty text is treated as a path. An empty text lists every subfolder of
                // the parent instead.
                if (searchText != "")
                {
                    string firstPart = string.Empty;
                    char[] splitters = { '\\', '/' };
                    // Both backslash and slash split the path. "A/B\C" gives the parts A, B and C.
                    string[] parts = searchText.Split(splitters);
                    string restParts = string.Empty;

                    if (parts != null && parts.Length > 1)
                    {
                        // If we have more than one then need to perform recurssive search

                        firstPart = parts[0];
                        // restParts is everything after the first separator. "Cli/Mat/Docs" gives
                        // firstPart "Cli" and restParts "Mat/Docs", which the next recursive call
                        // splits again.
                        restParts = searchText.Substring(firstPart.Length + 1);

                    }
                    else
                    {
                        firstPart = parts[0]; // we don't have restPart
                    }

                    Node subWorkSpaceNode = null;
                    // Each subfolder whose name starts with the first part, ignoring case, is a
                    // match. "cli" matches "Clients".
                    foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder workspace in folders)
                    {
                        string folderName = workspace.Name;
                        if (folderName.StartsWith(firstPart, true, null))
                        {
                            // The parent's own node is created once, on the first match, so a
                            // level without matches adds nothing to the tree.
                            if (subWorkSpaceNode == null)
                            {
                                subWorkSpaceNode = PopulateSubfolders(ref parentTreeNode, ref parentIManFolder, multiLevel);
                            }

                            // At the last path part, each match gets its own node under the
                            // parent's node, is scrolled into view and is added to the results.
                            if (parts.Length == 1)
                            {
                                // if we know that nothing left to search then show matching results
                                Com.Jaldenex.WorkSite.weldaVo.IManFolder subFolder = workspace;
                                // The ref copy keeps the loop variable intact, because
                                // PopulateSubfolders takes the folder by reference.
                                Node workspaceNode = PopulateSubfolders(ref subWorkSpaceNode, ref subFolder, multiLevel);

                                if (workspaceNode != null)
                                    workspaceNode.EnsureVisible();

                                resultFolders.Add(workspace);
                            }
                            else
                            {
                                //if we know we have more searches then do next search for the matching item
                                SearchSubFolders(ref subWorkSpaceNode, workspace, restParts, multiLevel);
                            }
                        }
                    }
                }
                else if (searchText == "")
                {
                    // show all subfolders.

                    foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder workspace in folders)
                    {
                        // Every subfolder is returned, but only the parent folder itself gets a
                        // node, which is then expanded and scrolled into view.
                        resultFolders.Add(workspace);
                    }

                    Com.Jaldenex.WorkSite.weldaVo.IManFolder pFolder = parentIManFolder;
                    Node subWorkSpaceNode = PopulateSubfolders(ref parentTreeNode, ref pFolder, multiLevel);

                    if (subWorkSpaceNode != null)
                    {
                        subWorkSpaceNode.Expand();
                        subWorkSpaceNode.EnsureVisible();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "###Exception: " + ex.Message + ex.StackTrace, "SendAndFile::SearchSubFolders");
            }
            return resultFolders;
        }

        /// <summary>
        /// Builds one tree node for a folder under parentNode, with a client-matter cell and a
        /// workspace or folder icon. Returns null when the folder's database is not listed in
        /// registry.Databases.
        /// </summary>
        public DevComponents.AdvTree.Node PopulateSubfolders(ref Node parentNode, ref Com.Jaldenex.WorkSite.weldaVo.IManFolder folder, bool multiLevel)
        {
            Node node = null;
            string workspaceLocation = string.Empty;
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase OObjDatabase = folder.Database;
            Com.Jaldenex.WorkSite.weldaVo.IManWorkspace workspace = folder.Workspace;
            // Client and matter default to the dialog's text boxes. When the folder belongs to a
            // workspace, they are replaced by its custom1 and custom2 attribute values.
            string strCustomAttribute1 = textBoxClient.Text;
            string strCustomAttribute2 = textBoxMatter.Text;

            if (workspace != null)
            {
                strCustomAttribute1 = (string)workspace.GetAttributeValueByID((imProfileAttributeID)custom1);
                strCustomAttribute2 = (string)workspace.GetAttributeValueByID((imProfileAttributeID)custom2);
            }

            // The cell text joins the two values, for example "C1" and "M1" give "C1 - M1".
            string clientmatter = string.Format("{0} - {1}", strCustomAttribute1, strCustomAttribute2);
            Com.Jaldenex.WorkSite.weldaVo.IManDatabase folderObjDatabase = folder.Database;
            // Database lookup in registry.Databases is by upper-cased name; a folder from an
            // unlisted database produces no node.
            if (folderObjDatabase != null && registry.Databases.ContainsKey(folderObjDatabase.Name.ToUpper()))
            {
                // Private filing switches the tag suffix from ".FID" to ".FIDX" before the
                // database value and folder ID are joined.
                string ext = ".FID";
                if (fileAsPrivate)
                    ext = ".FIDX";

                string tagitem = registry.Databases[folderObjDatabase.Name.ToUpper()].ToString() +
                    ext + folder.FolderID;

                Com.Jaldenex.WorkSite.weldaVo.IManObject imgIndexObject = null;
                // For a single-workspace object the icon comes from the workspace when not
                // OffSite; otherwise it comes from the folder itself.
                if((int)folder.ObjectType.ObjectType == (int)iManObjectType.imSingleWorkspace)
                {
                    if (OffSite == false)
                        imgIndexObject = workspace;
                    else
                        imgIndexObject = folder;
                }
                else
                    imgIndexObject = folder;

                workspaceLocation = folder.Name;
                // multiLevel is passed as the expand argument of the builder.
                node = AddClientMatterLocations2(ref parentNode, workspaceLocation,
                                                          clientmatter, tagitem, folder, imgIndexObject, multiLevel);
            }

            // When not OffSite, the COM database object fetched at the start is released after the
            // node is built, whether or not a node was made.
            if (OffSite == false && OObjDatabase != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(OObjDatabase);
                OObjDatabase = null;
            }

            // Null when the database check above failed.
            return node;
        }

        /// <summary>
        /// Removes every root node and, with them, all their children from the location tree.
        /// </summary>
        public void ClearAdvTreeWorkSpaceLocations()
        {
            this.advTreeWorkSpaceLocations.Nodes.Clear();
        }
	}
}
