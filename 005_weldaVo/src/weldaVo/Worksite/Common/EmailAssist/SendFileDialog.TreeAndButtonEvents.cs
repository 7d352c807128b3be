/*
 * Drives the filing-location tree and the action buttons of the send-and-file dialog. Expanding a
 * node fills it once, on first expansion, with sorted visible subfolders found from the node's tag
 * data. Clicks, hovers and keys turn the chosen folder into a path for the search box, tooltips
 * and a filing-location label. Shared form state links the handlers: each expand or click rewrites
 * saveFolder, and m_oPrevNode keeps the last arrow-key selection so focus entering a button can
 * restore it. The send buttons copy option buttons that are both enabled and checked into move,
 * fileAsPrivate, print and approve before sending, and record the action so the split button can
 * repeat it.
 */
using System;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Com.Jaldenex.WorkSite.weldaVo;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class SendFileDialog : LocalizableSendFileDialog
    {
        /// <summary>
        /// Fills a node only the first time it is expanded. After children are added, Nodes.Count
        /// is no longer zero and later expansions skip the lookup. A node whose tag data cannot be
        /// resolved gets the invalid-location handling in the outer else branch instead.
        /// </summary>
        private void advTreeWorkSpaceLocations_BeforeExpand(object sender, AdvTreeNodeCancelEventArgs e)
        {
            // The start time is taken before any lookup, so the total logged at the end includes
            // the database and folder calls.
            DateTime start = DateTime.Now;
            Log.Add(4, "Expanding workspace node - Start Time:  " + start.ToString(), "FileEmail");
            Node selectedNode = e.Node;
            if (selectedNode != null)
            {
                // An empty child list is what starts population. A node that already has children,
                // including ones added by FillLocations2, is left as it is and only the timing is
                // logged.
                if (selectedNode.Nodes != null && selectedNode.Nodes.Count == 0)
                {
                    Log.Add(4, "getTagData for selected node...", "FileEmail");
                    Log.Add(4, "Tag Item: " + selectedNode.Tag, "FileEmail");
                    // The node's Tag must be a TagItems, or this cast throws. A null result from
                    // getTagData is what marks the location invalid further down.
                    TagData selectedTagData = getTagData((TagItems)selectedNode.Tag);

                    if (selectedTagData != null)
                    {
                        Log.Add(4, "get selected database", "FileEmail");
                        IManDatabase selectedDB = (IManDatabase)selectedTagData.interfaceObject;

                        if (selectedDB != null)
                        {
                            Log.Add(4, "getFolderID...", "FileEmail");
                            string tagData = selectedTagData.tagItem;
                            // Pulls the folder ID from the end of the tag string. For "a.FID123",
                            // startIndex points at ".FID", the offset is 4 and the parsed text is
                            // "123". For "a.FIDX45", the offset becomes 5 so the extra X is
                            // skipped, giving 45.
                            int startIndex = tagData.IndexOf(".FID");
                            int flag = 4;
                            if (tagData.Contains(".FIDX"))
                            {
                                flag = 5;
                            }
                            // Int32.Parse throws unless everything after the marker is an integer.
                            // saveFolder is a form field, so expanding a node also replaces the
                            // folder last chosen by a click.
                            saveFolder = Int32.Parse(tagData.Substring(startIndex + flag));

                            if (saveFolder > 0)
                            {
                                Log.Add(4, "FolderID is valid one. get folder object...", "FileEmail");

                                IManFolder openFolder = null;
                                // Without the m_bOffsite flag, the folder is fetched by numeric ID
                                // from the node's database. With it, the numeric ID is only a
                                // gate, and the folder is found through the off-site DMS by the
                                // tag's moniker. In both branches an exception is logged and
                                // leaves openFolder null, so nothing is added to the node.
                                if (!m_bOffsite)
                                {
                                    try
                                    {
                                        openFolder = selectedDB.GetFolder(saveFolder);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Add(0, "Exception : " + ex.Message, "FileEmail");
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        string nativeGUID = selectedTagData.moniker;
                                        // An empty moniker skips the off-site lookup, so
                                        // openFolder stays null and the node gets no children.
                                        if (nativeGUID != "")
                                        {
                                            openFolder = (IManFolder)dms.GetOffSiteDMS().GetObjectBySID(nativeGUID);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Add(0, "Offline Exception : " + ex.Message, "FileEmail");
                                    }
                                }

                                if (openFolder != null)
                                {
                                    Log.Add(4, "Folder object is valid", "FileEmail");

                                    // A workspace lists its own subfolders. Any other folder goes
                                    // through the branch below, which may list its workspace's
                                    // subfolders instead.
                                    if (openFolder.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
                                    {
                                        Log.Add(4, "Object Type is workspace", "FileEmail");
                                        Com.Jaldenex.WorkSite.weldaVo.IManFolders openFolders = null;

                                        openFolders = openFolder.SubFolders;

                                        if (openFolders != null)
                                        {
                                            if (openFolders.Count > 0)
                                            {
                                                Log.Add(4, "Populating workspace folders...", "FileEmail");
                                                CManObjectSort objSort = new CManObjectSort();

                                                // Sorting is skipped for a single item because one
                                                // element is already in order.
                                                if (openFolders.Count > 1)
                                                    openFolders.Sort(objSort);

                                                // The folder collection is indexed from 1 up to
                                                // Count inclusive, not from 0.
                                                for (int i = 1; i <= openFolders.Count; i++)
                                                {
                                                    IManFolder folderObj = openFolders.ItemByIndex(i);
                                                    if (folderObj != null)
                                                    {
                                                        // Hidden folders and saved-search folders are both
                                                        // left out. Each remaining one is added as a child
                                                        // of the expanded node, with its FolderID as text
                                                        // and the folder object passed twice.
                                                        if (!folderObj.Hidden)
                                                        {
                                                            if (folderObj.ObjectType.ObjectType != imObjectType.imTypeDocumentSearchFolder) // skip saved searches for autoexpand.
                                                            {
                                                                FillLocations2(ref selectedNode, folderObj.Name, "", "", folderObj.FolderID.ToString(), folderObj, folderObj);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A workspace with no subfolders loses its expand
                                                // arrow, so the user is not offered an empty branch
                                                // again.
                                                selectedNode.ExpandVisibility = eNodeExpandVisibility.Hidden;
                                            }
                                            Log.Add(4, "Done Populating workspace folders", "FileEmail");
                                        }
                                    }
                                    else
                                    {
                                        Log.Add(4, "Object Type is non-Workspace", "FileEmail");
                                        Com.Jaldenex.WorkSite.weldaVo.IManFolders openFolders = null;

                                        try
                                        {
                                            // A node at the root of the tree, or directly under
                                            // the suggested or recent locations nodes, shows the
                                            // whole workspace's top-level folders. Deeper nodes
                                            // show only their own subfolders. When the folder has
                                            // no workspace, its own subfolders are used.
                                            if (selectedNode.Parent == null || selectedNode.Parent == suggestedLocationsNode || selectedNode.Parent == recentLocationsNode)
                                            {
                                                if (openFolder.Workspace != null)
                                                {
                                                    openFolders = openFolder.Workspace.SubFolders;
                                                }
                                                else
                                                {
                                                    openFolders = openFolder.SubFolders;
                                                }
                                            }
                                            else
                                            {
                                                openFolders = openFolder.SubFolders;
                                            }
                                        }
                                        catch
                                        {
                                            // If reading Parent or Workspace throws, the folder's
                                            // own subfolders are listed instead. An exception from
                                            // this fallback is not caught here.
                                            openFolders = openFolder.SubFolders;
                                        }

                                        Log.Add(4, "Got subfolders", "FileEmail");

                                        if (openFolders != null)
                                        {
                                            if (openFolders.Count > 0)
                                            {
                                                Log.Add(4, "Populating subfolders..", "FileEmail");
                                                CManObjectSort objSort = new CManObjectSort();

                                                if (openFolders.Count > 1)
                                                    openFolders.Sort(objSort);

                                                for (int i = 1; i <= openFolders.Count; i++)
                                                {
                                                    IManFolder folderObj = openFolders.ItemByIndex(i);
                                                    if (folderObj != null)
                                                    {
                                                        if (!folderObj.Hidden)
                                                        {
                                                            if (folderObj.ObjectType.ObjectType != imObjectType.imTypeDocumentSearchFolder) // skip saved searches for autoexpand.
                                                            {
                                                                FillLocations2(ref selectedNode, folderObj.Name, "", "", folderObj.FolderID.ToString(), folderObj, folderObj);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // As with workspaces, a folder with no subfolders
                                                // hides its expander.
                                                selectedNode.ExpandVisibility = eNodeExpandVisibility.Hidden;
                                            }
                                            Log.Add(4, "DONE Populating subfolders..", "FileEmail");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The flag makes the next double-click skip the default filing action. The
                        // expander is hidden so the user cannot expand this node again.
                        invalidFilingLOcation = true;
                        selectedNode.ExpandVisibility = eNodeExpandVisibility.Hidden;
                        MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.InvalidFilingLocation, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Runs for every non-null node, including ones already filled, so the duration is
                // logged even when nothing was loaded.
                DateTime end = DateTime.Now;
                Log.Add(4, "Expanding workspace node - End Time:  " + end.ToString(), "FileEmail");
                TimeSpan totalTime = end - start;
                Log.Add(4, "Total time required for expanding workspace node:  " + totalTime.ToString(), "FileEmail");
            }
        }

        /// <summary>
        /// Event args only carry a key when they are a KeyEventArgs. Any other args are ignored,
        /// and any exception during navigation is swallowed.
        /// </summary>
        private void advTreeWorkSpaceLocations_NonSelectableItemReached(object sender, EventArgs e)
        {
            try
            {
                KeyEventArgs keyEventArgs = e as KeyEventArgs;//Access Nonselectable Items Upon arrow key Navigation
                if (keyEventArgs != null)
                {
                    Node selectedNode = advTreeWorkSpaceLocations.SelectedNode;
                    Keys key = keyEventArgs.KeyData;
                    // Up moves two visible nodes back, so the selection steps over the
                    // non-selectable node the tree reached. If there is nothing two steps back,
                    // the selection stays where it is.
                    if (key == Keys.Up)
                    {
                        if (selectedNode != null && advTreeWorkSpaceLocations.SelectedNode.PrevVisibleNode.PrevVisibleNode != null)
                        {
                            advTreeWorkSpaceLocations.SelectedNode = selectedNode.PrevVisibleNode.PrevVisibleNode;
                        }
                    }
                    else if (key == Keys.Down)
                    {
                        // Down moves to the sibling two places ahead. When the current node has no
                        // next sibling, it looks at the parent's next sibling and, only if that
                        // one is not selectable, jumps to the sibling after it.
                        if (selectedNode != null)
                        {
                            if (advTreeWorkSpaceLocations.SelectedNode.NextNode != null)
                            {
                                if (advTreeWorkSpaceLocations.SelectedNode.NextNode.NextNode != null)
                                {
                                    advTreeWorkSpaceLocations.SelectedNode = selectedNode.NextNode.NextNode;
                                }
                            }
                            else
                            {
                                if (advTreeWorkSpaceLocations.SelectedNode.Parent != null)
                                {
                                    if (advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode != null)
                                    {
                                        if (!advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode.Selectable)
                                        {
                                            if (advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode.NextNode != null)
                                            {
                                                advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode.NextNode;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only the key-up events of Enter, Up and Down have an effect. Other keys fall through the
        /// switch unchanged.
        /// </summary>
        private void advTreeWorkSpaceLocations_KeyUp(object sender, KeyEventArgs e)
        {
            Node selectedNode = null;

            switch (e.KeyValue)
            {
                // Enter counts as an explicit choice in the search box control, as a mouse click
                // does.
                case ((int)Keys.Enter):
                    {
                        sendAndFileSearchBoxControl1.UserSelected = true;
                        break;
                    }
                case ((int)Keys.Up):
                case ((int)Keys.Down):
                    {
                        // Remembers the node reached by arrow keys so buttonBrowse_Enter and
                        // splitButtonSendAndFile_Enter_1 can put the selection back on it.
                        selectedNode = advTreeWorkSpaceLocations.SelectedNode;

                        if (selectedNode != null)
                        {
                            m_oPrevNode = selectedNode;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds a short path as workspace name, separator, folder name. For workspace "WS" and
        /// folder "Letters" directly under it, the result is "WS\Letters". A deeper folder gives
        /// "WS\...\Letters", with the middle levels elided.
        /// </summary>
        private string GetDisplayPath(IManFolder folder, IManDatabase selectedDB)
        {
            IManWorkspace workspace = null;
            string folderPath = "";
            try
            {
                workspace = folder.Workspace;
                IManFolder parentFolder = folder.Parent;

                string pathToken = "";
                // A parent that is the workspace itself needs only a single backslash between the
                // workspace name and the folder name.
                if ((parentFolder != null) && (parentFolder.ObjectType.ObjectType == imObjectType.imTypeWorkspace))//workspace
                {
                    pathToken = "\\";
                }
                else
                {
                    // When off-site and the parent is not a workspace, the separator stays empty,
                    // so the workspace and folder names run together.
                    if (!OffSite)
                    {
                        // A folder with no parent is prefixed with its database name. With folder
                        // "Letters" in database "DB" and no workspace, the result is "DB\Letters".
                        if (parentFolder == null)
                        {
                            pathToken = folder.Database.Name + "\\";
                        }
                        else
                        {
                            pathToken = "\\...\\";
                        }
                    }
                }
                // Without a workspace, the path starts with the separator itself, for example
                // "\...\Letters".
                if (workspace != null)
                {
                    folderPath = workspace.Name + pathToken + folder.Name;
                }
                else
                {
                    folderPath = pathToken + folder.Name;
                }
            }
            catch (Exception)
            {
            }

            // folderPath is only assigned after every property read succeeds, so an exception from
            // any of them returns an empty string.
            return folderPath;
        }

        /// <summary>
        /// A click always marks the search box value as chosen by the user, even when no node is
        /// selected.
        /// </summary>
        private void advTreeWorkSpaceLocations_MouseClick(object sender, MouseEventArgs e)
        {
            Log.Add(4, "Enter advTreeWorkSpaceLocations_MouseClick()", "FileEmail");
            sendAndFileSearchBoxControl1.UserSelected = true;
            Log.Add(4, "get Selected nOde", "FileEmail");
            Node selectedNode = advTreeWorkSpaceLocations.SelectedNode;

            if (selectedNode != null)
            {
                // Child nodes are resolved to a folder whose filing path goes into the search box.
                // Root-level nodes pass their Name straight through.
                if (selectedNode.Parent != null)
                {
                    Log.Add(4, "getTagData for Selected Node...", "FileEmail");
                    Log.Add(4, "TagData is " + selectedNode.Tag, "FileEmail");
                    // The same Tag-to-TagData lookup as in node expansion. The node's Tag must be
                    // a TagItems for the cast to work.
                    TagData selectedTagData = getTagData((TagItems)selectedNode.Tag);

                    if (selectedTagData != null)
                    {
                        Log.Add(4, "Valid TagData", "FileEmail");
                        IManDatabase selectedDB = (IManDatabase)selectedTagData.interfaceObject;

                        if (selectedDB != null)
                        {
                            Log.Add(4, "Valid database interface", "FileEmail");
                            Log.Add(4, "get folderID...", "FileEmail");
                            string tagData = selectedTagData.tagItem;

                            int startIndex = tagData.IndexOf(".FID");
                            int flag = 4;
                            if (tagData.Contains(".FIDX"))
                            {
                                flag = 5;
                            }
                            // Parsed the same way as in advTreeWorkSpaceLocations_BeforeExpand:
                            // offset 4 after ".FID", 5 after ".FIDX". It overwrites the shared
                            // saveFolder.
                            saveFolder = Int32.Parse(tagData.Substring(startIndex + flag));

                            if (saveFolder > 0)
                            {
                                Log.Add(4, "get folderObject...", "FileEmail");
                                IManFolder folder = null;
                                // Off-site lookups need a non-empty moniker and a dms object.
                                // Otherwise folder stays null and the search box is not changed.
                                if (m_bOffsite)
                                {
                                    if ((selectedTagData.moniker != null) && (selectedTagData.moniker != "") && (dms != null))
                                    {
                                        folder = (IManFolder)dms.GetOffSiteDMS().GetObjectBySID(selectedTagData.moniker);
                                    }
                                }
                                else
                                {
                                    // This lookup is not wrapped in a try block, so an exception
                                    // from GetFolder leaves the handler early.
                                    folder = selectedDB.GetFolder(saveFolder);
                                }

                                Log.Add(4, "Prepare filing location fullpath", "FileEmail");
                                if (folder != null)
                                {
                                    string sFullPathWithoutDBName = "";
                                    sFullPathWithoutDBName = GetFilingPath(folder);
                                    // Leading backslashes are removed so the text shown in the
                                    // search box does not start with a separator.
                                    sFullPathWithoutDBName = sFullPathWithoutDBName.TrimStart('\\');
                                    Log.Add(4, "DONE creating filing location fullpath", "FileEmail");
                                    sendAndFileSearchBoxControl1.SetRecentSearch(sFullPathWithoutDBName, true);
                                }
                            }
                        }
                    }
                }
                else //Suggested Locations OR Recent Locations
                {
                    sendAndFileSearchBoxControl1.SetRecentSearch(selectedNode.Name, true);
                }
            }
            Log.Add(4, "EXit advTreeWorkSpaceLocations_MouseClick()", "FileEmail");
        }

        #region HelpButton
        /// <summary>
        /// The title-bar help button and the help key both open the same help through ShowHelp.
        /// </summary>
        private void SendFileDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }
        private void SendFileDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp();
        }
        #endregion

        /// <summary>
        /// Recording the action lets splitButtonSendAndFile_Click repeat send-only later. The
        /// option flags are not refreshed on this path.
        /// </summary>
        private void buttonSendOnly_Click(object sender, EventArgs e)
        {
            currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;
            DoSendOnly();
        }

        /// <summary>
        /// Each option flag becomes true only when its button exists, is enabled and is checked. A
        /// checked button that EnableFilingOptions has disabled therefore counts as off.
        /// </summary>
        private void buttonNewSendAndFile_Click(object sender, EventArgs e)
        {
            int defaultOptions = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);
            int binaryMask1 = defaultOptions & 1;
            int binaryMask2 = defaultOptions & 2;
            int binaryMask3 = defaultOptions & 4;
            int binaryMask4 = defaultOptions & 8;

            if ((btDeleteAfterSending != null) && (btDeleteAfterSending.Enabled) && (btDeleteAfterSending.Checked))
            {
                move = true;
            }
            else
            {
                move = false;
            }
            if ((btFileAsPrivate != null) && (btFileAsPrivate.Enabled) && (btFileAsPrivate.Checked))
            {
                fileAsPrivate = true;
            }
            else
            {
                fileAsPrivate = false;
            }
            if ((btPrint != null) && (btPrint.Enabled) && (btPrint.Checked))
            {
                print = true;
            }
            else
            {
                print = false;
            }
            if ((btCustom != null) && (btCustom.Enabled) && (btCustom.Checked))
            {
                approve = true;
            }
            else
            {
                approve = false;
            }
            // Docket is set only here. The split button's send-and-file branch reuses whatever
            // value this click stored.
            if ((btDocket != null) && (btDocket.Enabled) && (btDocket.Checked))
            {
                Docket = true;
            }
            else
            {
                Docket = false;
            }
            // The action is recorded before sending so the split button repeats send-and-file with
            // freshly read options.
            currentFilingAction = enumFilingOptions.SendAndFile;
            DoSendAndFile();
        }

        /// <summary>
        /// With no tree selection, every option button is disabled and the label is cleared and
        /// hidden. With a selection, or when the tree itself is null, they are enabled and the
        /// label shows the node text.
        /// </summary>
        private void EnableFilingOptions()
        {
            if ((advTreeWorkSpaceLocations != null) && (advTreeWorkSpaceLocations.SelectedNode == null))
            {
                if (btDeleteAfterSending != null)
                {
                    btDeleteAfterSending.Enabled = false;
                }
                if (btFileAsPrivate != null)
                {
                    btFileAsPrivate.Enabled = false;
                }
                if (btPrint != null)
                {
                    btPrint.Enabled = false;
                }
                if (btCustom != null)
                {
                    btCustom.Enabled = false;
                }
                if (btDocket != null)
                {
                    btDocket.Enabled = false;
                }
                labelFilingLocation.Text = "";
                labelFilingLocation.Visible = false;
            }
            else
            {
                string filingLocation = "";
                if (advTreeWorkSpaceLocations != null)
                {
                    if (advTreeWorkSpaceLocations.SelectedNode != null)
                    {
                        filingLocation = advTreeWorkSpaceLocations.SelectedNode.Text;
                    }
                }
                // The label reads the resource prefix, a space, and the selected node's Text. With
                // no tree this becomes the prefix followed by an empty location.
                labelFilingLocation.Text = string.Format("{0} {1}", WorkSiteEmailManagement.Properties.Resources.NewEmailFileTo, filingLocation);
                labelFilingLocation.Visible = true;

                if (btDeleteAfterSending != null)
                {
                    btDeleteAfterSending.Enabled = true;
                }
                if (btFileAsPrivate != null)
                {
                    btFileAsPrivate.Enabled = true;
                }
                if (btPrint != null)
                {
                    btPrint.Enabled = true;
                }
                if (btCustom != null)
                {
                    btCustom.Enabled = true;
                }
                if (btDocket != null)
                {
                    btDocket.Enabled = true;
                }
            }

            // Runs whatever the selection state is, so the print option can be disabled even after
            // the branch above enabled it.
            string version = RegistryHandler.OutlookVersion;

            // Takes the text before the first dot as the major version. For "11.0.6568", tmp is
            // "11", which disables btPrint. int.Parse throws if that text is not numeric.
            int pos = version.IndexOf('.');
            string tmp = version.Substring(0, pos);

            if (int.Parse(tmp) == 11)//Outlook 2003
            {
                if (btPrint != null)
                {
                    btPrint.Enabled = false;
                }
            }
        }

        /// <summary>
        /// When the selection resolves to no folder, the tooltip is set to an empty string, which
        /// clears it.
        /// </summary>
        private void labelFilingLocation_MouseHover(object sender, EventArgs e)
        {
            string path = "";
            IManFolder folder = getSelectedIManFolder(advTreeWorkSpaceLocations.SelectedNode);
            if (folder != null)
            {
                string displayPath = GetFilingPath(folder);
                // Unlike the label text, the prefix and path are joined with no space between
                // them.
                path = string.Format("{0}{1}", WorkSiteEmailManagement.Properties.Resources.NewEmailFileTo, displayPath);
            }

            toolTip1.SetToolTip(labelFilingLocation, path);
        }

        /// <summary>
        /// Hover behaviour depends on m_bShowFullPathOnMouseHover. Any exception, such as a Tag
        /// that is not a TagItems, is swallowed and leaves the previous tooltip in place.
        /// </summary>
        private void advTreeWorkSpaceLocations_NodeMouseHover(object sender, TreeNodeMouseEventArgs e)
        {
            try
            {
                string toolTipText = "";
                // Full-path mode uses the tree's MouseOverNode. The other mode uses the node from
                // the event args.
                if (m_bShowFullPathOnMouseHover)
                {
                    IManFolder folder = getSelectedIManFolder(advTreeWorkSpaceLocations.MouseOverNode);
                    if (folder != null)
                    {
                        toolTipText = GetFilingPath(folder);
                    }
                }
                else
                {
                    IManFolder folder = getSelectedIManFolder(e.Node);
                    if (folder != null)
                    {
                        // A workspace gets two lines, database and workspace. Any other folder
                        // also gets a third line with its own name. A missing workspace shows as
                        // an empty value.
                        if (folder.ObjectType.SupportsType(imObjectType.imTypeWorkspace))
                        {
                            toolTipText = string.Format("{0}: {1}\r\n{2}: {3}\r\n", WorkSiteEmailManagement.Properties.Resources.DatabaseTitle, folder.Database.Name, WorkSiteEmailManagement.Properties.Resources.WorkSpaceTitle, folder.Workspace != null ? folder.Workspace.Name : "");
                        }
                        else
                        {
                            toolTipText = string.Format("{0}: {1}\r\n{2}: {3}\r\n{4}: {5}\r\n", WorkSiteEmailManagement.Properties.Resources.DatabaseTitle, folder.Database.Name, WorkSiteEmailManagement.Properties.Resources.WorkSpaceTitle, folder.Workspace != null ? folder.Workspace.Name : "", WorkSiteEmailManagement.Properties.Resources.FolderTitle, folder.Name);
                        }
                    }
                    else if (e.Node != null)  //Suggested Locations OR Recent Locations
                    {
                        // For nodes with no folder, the database, workspace and folder name are
                        // read from the TagItems fields. Without a tag, the node's own text is the
                        // tooltip.
                        TagItems selectedTagItem = (TagItems)e.Node.Tag;
                        if (selectedTagItem != null)
                        {
                            toolTipText = toolTipText + WorkSiteEmailManagement.Properties.Resources.DatabaseTitle + ": " + selectedTagItem.database + "\r\n";
                            toolTipText = toolTipText + WorkSiteEmailManagement.Properties.Resources.WorkSpaceTitle + ": " + selectedTagItem.workspace + "\r\n";
                            toolTipText = toolTipText + WorkSiteEmailManagement.Properties.Resources.FolderTitle + ": " + selectedTagItem.foldername + "\r\n";
                        }
                        else
                        {
                            toolTipText = e.Node.Text;
                        }
                    }
                }
                // The tooltip is attached to the whole tree control, not to the node, which is why
                // advTreeWorkSpaceLocations_NodeMouseLeave clears it.
                toolTip1.SetToolTip(advTreeWorkSpaceLocations, toolTipText);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Clearing the text on leave keeps the last node's tooltip from showing over other parts
        /// of the tree.
        /// </summary>
        private void advTreeWorkSpaceLocations_NodeMouseLeave(object sender, TreeNodeMouseEventArgs e)
        {
            toolTip1.SetToolTip(advTreeWorkSpaceLocations, "");
        }

        /// <summary>
        /// A double-click files with the default action unless the last expansion hit an invalid
        /// location.
        /// </summary>
        private void advTreeWorkSpaceLocations_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!invalidFilingLOcation)
            {
                sendAndFileSearchBoxControl1.UserSelected = true;
                DoDefaultFilingAction();
            }

            // The flag is reset on every double-click, so an invalid location blocks only one
            // double-click.
            invalidFilingLOcation = false;
        }

        /// <summary>
        /// When focus enters the browse button, the node last reached by arrow keys is reselected
        /// and the option buttons get back their remembered checked states. If no node was
        /// remembered, nothing changes.
        /// </summary>
        private void buttonBrowse_Enter(object sender, EventArgs e)
        {
            if (m_oPrevNode != null)
            {
                advTreeWorkSpaceLocations.SelectedNode = m_oPrevNode;
                if (btDeleteAfterSending != null)
                {
                    btDeleteAfterSending.Checked = m_bPrevDeleteAfterSending;
                }
                if (btFileAsPrivate != null)
                {
                    btFileAsPrivate.Checked = m_bPrevFileAsPrivate;
                }
                if (btPrint != null)
                {
                    btPrint.Checked = m_bPrevPrint;
                }
                if (btCustom != null)
                {
                    btCustom.Checked = m_bPrevCustom;
                }
            }
        }

        /// <summary>
        /// Single click, mouse click and double-click on the item panel all call
        /// SelectDefaultTreeViewItem.
        /// </summary>
        private void itemPanel1_Click(object sender, EventArgs e)
        {
            SelectDefaultTreeViewItem();
        }

        private void itemPanel1_MouseClick(object sender, MouseEventArgs e)
        {
            SelectDefaultTreeViewItem();
        }

        private void itemPanel1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SelectDefaultTreeViewItem();
        }

        /// <summary>
        /// Up, Down and Tab turn attribute querying off for textBoxClient. Return resolves the
        /// typed text right away. Any other key turns querying back on.
        /// </summary>
        private void textBoxClient_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down) || (e.KeyCode == Keys.Tab))
            {
                queryCustom1Attributes = false;
                return;
            }
            else if (e.KeyCode == Keys.Return)
            {
                SelectCustom1Attribute();
            }
            else
            {
                queryCustom1Attributes = true;
            }
        }

        /// <summary>
        /// Same key handling as textBoxClient, using the custom2 query flag and
        /// SelectCustom2Attribute.
        /// </summary>
        private void textBoxMatter_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down) || (e.KeyCode == Keys.Tab))
            {
                queryCustom2Attributes = false;
                return;
            }
            else if (e.KeyCode == Keys.Return)
            {
                SelectCustom2Attribute();
                return;
            }
            else
            {
                queryCustom2Attributes = true;
            }
        }

        /// <summary>
        /// Turns the typed client text into a custom1 attribute object stored in textBoxClient.Tag.
        /// Only the first database in databasesList is searched. When nothing matches, the Tag
        /// keeps whatever it held before.
        /// </summary>
        private void SelectCustom1Attribute()
        {
            if (!string.IsNullOrEmpty(textBoxClient.Text))
            {
                try
                {
                    IManCustomAttribute customAttributeClient = null;
                    string clientValue = textBoxClient.Text;
                    clientValue = clientValue.Trim();

                    if (clientValue.Length > 0)
                    {
                        string strClient = clientValue;
                        // Strips the description part of a displayed entry. "ABC <Some text>"
                        // becomes "ABC", and that alias is what gets searched.
                        int ind = clientValue.IndexOf(" <");//IMPORTANT: Leave the space in front of the '<'
                        int ind2 = clientValue.IndexOf('>');
                        if (ind >= 0 && ind2 >= 0)
                        {
                            strClient = clientValue.Substring(0, ind);
                            strClient = strClient.Trim();
                            clientValue = strClient;
                        }

                        // CLIENT_ALIAS is set from the stripped text even when no attribute
                        // matches later.
                        CLIENT_ALIAS = clientValue;

                        if (databasesList.Count > 0)
                        {
                            IManDatabase db = (IManDatabase)databasesList[0];
                            if (db != null)
                            {
                                IManCustomAttributes customAttrsClient = null;

                                customAttrsClient = db.SearchCustomAttributes(clientValue, custom1, imSearchAttributeType.imSearchBoth, imSearchEnabledDisabled.imSearchEnabledOrDisabled, true);
                                if (customAttrsClient != null)
                                {
                                    // The loop stops at the first item that matches either test.
                                    // The exact test ignores case, but the substring test is
                                    // case-sensitive. Both compare with the full trimmed box text,
                                    // not the stripped alias.
                                    for (int searchIndex = 1; searchIndex <= customAttrsClient.Count; searchIndex++)
                                    {
                                        customAttributeClient = customAttrsClient.ItemByIndex(searchIndex);
                                        if (customAttributeClient != null)
                                        {
                                            // prepare proper display path 
                                            string strKey = string.Format("{0} <{1}>", customAttributeClient.Name, customAttributeClient.Description);
                                            // search whether typed value exactly matches with one of the attribute
                                            if (string.Compare(strKey, textBoxClient.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                textBoxClient.Tag = customAttributeClient;
                                                break;
                                            }

                                            // search typed value as substring
                                            if (strKey.IndexOf(textBoxClient.Text.Trim()) >= 0)
                                            {
                                                // present partially typed value
                                                textBoxClient.Text = strKey;
                                                textBoxClient.Tag = customAttributeClient;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception oEx)
                {
                    Log.Add(0, "Error: " + oEx.Message + oEx.StackTrace, "SendAndFile : SelectCustom1Attribute()");
                }
            }
        }

        /// <summary>
        /// Resolves textBoxMatter the same way as the client box. When textBoxClient.Tag already
        /// holds an attribute, the search is limited to that attribute's children. Otherwise
        /// custom2 is searched across the first database.
        /// </summary>
        private void SelectCustom2Attribute()
        {
            if (!string.IsNullOrEmpty(textBoxMatter.Text))
            {
                try
                {
                    string matterValue = textBoxMatter.Text;
                    matterValue = matterValue.Trim();
                    if (matterValue.Length > 0)
                    {
                        string strMatter = matterValue;
                        int mind = matterValue.IndexOf(" <");//IMPORTANT: Leave the space in front of the '<'
                        int mind2 = matterValue.IndexOf('>');
                        if (mind >= 0 && mind2 >= 0)
                        {
                            strMatter = matterValue.Substring(0, mind);
                            strMatter = strMatter.Trim();
                            matterValue = strMatter;
                        }

                        MATTER_ALIAS = matterValue;

                        if (databasesList.Count > 0)
                        {
                            IManDatabase db = (IManDatabase)databasesList[0];
                            if (db != null)
                            {
                                // A Tag that is not an IManCustomAttribute leaves cAttr null, so
                                // no search runs and nothing changes.
                                object objParentID = textBoxClient.Tag;

                                if (objParentID != null)
                                {
                                    IManCustomAttributes customAttrsCAttr = null;

                                    IManCustomAttribute cAttr = objParentID as IManCustomAttribute;
                                    if (cAttr != null)
                                    {
                                        // Child lookup uses the stripped matter alias, with both
                                        // enabled and disabled attributes included.
                                        customAttrsCAttr = cAttr.GetChildList(matterValue, imSearchAttributeType.imSearchBoth, imSearchEnabledDisabled.imSearchEnabledOrDisabled, true);
                                    }

                                    if (customAttrsCAttr != null)
                                    {
                                        for (int searchIndex2 = 1; searchIndex2 <= customAttrsCAttr.Count; searchIndex2++)
                                        {
                                            IManCustomAttribute subAttr = customAttrsCAttr.ItemByIndex(searchIndex2);
                                            if (subAttr != null)
                                            {
                                                // prepare proper display path 
                                                string strKey = string.Format("{0} <{1}>", subAttr.Name, subAttr.Description);
                                                // search whether typed value exactly matches with one of the attribute
                                                if (string.Compare(strKey, textBoxMatter.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    textBoxMatter.Tag = subAttr;
                                                    break;
                                                }

                                                // search typed value as substring
                                                if (strKey.IndexOf(textBoxMatter.Text.Trim()) >= 0)
                                                {
                                                    // present partially typed value
                                                    textBoxMatter.Text = strKey;
                                                    textBoxMatter.Tag = subAttr;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    IManCustomAttributes customAttrsCAttr = null;

                                    // Without a resolved client, matter values are searched across
                                    // the whole database under custom2.
                                    customAttrsCAttr = db.SearchCustomAttributes(matterValue, custom2, imSearchAttributeType.imSearchBoth, imSearchEnabledDisabled.imSearchEnabledOrDisabled, true);
                                    if (customAttrsCAttr != null)
                                    {
                                        int searchIndex2 = 1;
                                        for (searchIndex2 = 1; searchIndex2 <= customAttrsCAttr.Count; searchIndex2++)
                                        {
                                            IManCustomAttribute subAttr = customAttrsCAttr.ItemByIndex(searchIndex2);
                                            if (subAttr != null)
                                            {
                                                // prepare proper display path 
                                                string strKey = string.Format("{0} <{1}>", subAttr.Name, subAttr.Description);
                                                // search whether typed value exactly matches with one of the attribute
                                                if (string.Compare(strKey, textBoxMatter.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    textBoxMatter.Tag = subAttr;
                                                    break;
                                                }

                                                // search typed value as substring
                                                if (strKey.IndexOf(textBoxMatter.Text.Trim()) >= 0)
                                                {
                                                    // present partially typed value
                                                    textBoxMatter.Text = strKey;
                                                    textBoxMatter.Tag = subAttr;
                                                    break;
                                                }
                                            }
                                        }

                                        // Under this registry option, the client box is filled in
                                        // from the matched matter's parent. That lets typing a
                                        // matter alone also resolve the client.
                                        if (registry.getChildLookupWithNoParent())
                                        {
                                            // searchIndex2 is declared outside the loop, so after
                                            // a break it still holds the matched item's index.
                                            // When the loop finishes without a break, it holds
                                            // Count + 1.
                                            IManCustomAttribute subAttr = customAttrsCAttr.ItemByIndex(searchIndex2);
                                            if ((subAttr != null) && (subAttr.Parent != null))
                                            {
                                                // prepare proper display path 
                                                string strMatterParent = string.Format("{0} <{1}>", subAttr.Parent.Name, subAttr.Parent.Description);
                                                // search whether typed value exactly matches with one of the attribute
                                                if (string.Compare(strMatterParent, textBoxClient.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    textBoxClient.Tag = subAttr.Parent;
                                                }
                                                else if (strMatterParent.IndexOf(textBoxClient.Text.Trim()) >= 0)  // search typed value as substring
                                                {
                                                    // present partially typed value
                                                    textBoxClient.Text = strMatterParent;
                                                    textBoxClient.Tag = subAttr.Parent;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception oEx)
                {
                    Log.Add(0, "Error: " + oEx.Message + oEx.StackTrace, "SendAndFile : SelectCustom2Attribute()");
                }
            }
        }

        /// <summary>
        /// Leaving either box resolves its typed text, as pressing Return does.
        /// </summary>
        private void textBoxClient_Leave(object sender, EventArgs e)
        {
            SelectCustom1Attribute();
        }

        private void textBoxMatter_Leave(object sender, EventArgs e)
        {
            SelectCustom2Attribute();
        }

        /// <summary>
        /// Restores the remembered node and option check states when focus enters the split button,
        /// the same as buttonBrowse_Enter.
        /// </summary>
        private void splitButtonSendAndFile_Enter_1(object sender, EventArgs e)
        {
            if (m_oPrevNode != null)
            {
                advTreeWorkSpaceLocations.SelectedNode = m_oPrevNode;
                if (btDeleteAfterSending != null)
                {
                    btDeleteAfterSending.Checked = m_bPrevDeleteAfterSending;
                }
                if (btFileAsPrivate != null)
                {
                    btFileAsPrivate.Checked = m_bPrevFileAsPrivate;
                }
                if (btPrint != null)
                {
                    btPrint.Checked = m_bPrevPrint;
                }
                if (btCustom != null)
                {
                    btCustom.Checked = m_bPrevCustom;
                }
            }
        }

        private void splitButtonSendAndFile_Click(object sender, EventArgs e)
        {
            // The split button repeats whichever action was last chosen. Send-and-file reads
            // approve from the custom option, the approve path always sets it, and neither path
            // touches the docket flag.
            if (currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
            {
                DoSendOnly();
            }
            else if (currentFilingAction == enumFilingOptions.SendAndFile)
            {
                // Each flag is read from its button again, and only counts when the button is
                // present and enabled, so changes since the last send are picked up.
                if ((btDeleteAfterSending != null) && (btDeleteAfterSending.Enabled) && (btDeleteAfterSending.Checked))
                {
                    move = true;
                }
                else
                {
                    move = false;
                }
                if ((btFileAsPrivate != null) && (btFileAsPrivate.Enabled) && (btFileAsPrivate.Checked))
                {
                    fileAsPrivate = true;
                }
                else
                {
                    fileAsPrivate = false;
                }
                if ((btPrint != null) && (btPrint.Enabled) && (btPrint.Checked))
                {
                    print = true;
                }
                else
                {
                    print = false;
                }
                if ((btCustom != null) && (btCustom.Enabled) && (btCustom.Checked))
                {
                    approve = true;
                }
                else
                {
                    approve = false;
                }
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.SendFileApprove)
            {
                if ((btDeleteAfterSending != null) && (btDeleteAfterSending.Enabled) && (btDeleteAfterSending.Checked))
                {
                    move = true;
                }
                else
                {
                    move = false;
                }
                if ((btFileAsPrivate != null) && (btFileAsPrivate.Enabled) && (btFileAsPrivate.Checked))
                {
                    fileAsPrivate = true;
                }
                else
                {
                    fileAsPrivate = false;
                }
                if ((btPrint != null) && (btPrint.Enabled) && (btPrint.Checked))
                {
                    print = true;
                }
                else
                {
                    print = false;
                }
                // This branch sets approve without looking at btCustom, and it keeps
                // SendFileApprove as the recorded action for the next click.
                approve = true;

                currentFilingAction = enumFilingOptions.SendFileApprove;
                DoSendAndFile();
            }
        }
    }
}
