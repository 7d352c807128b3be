/*
 * Handles the send-and-file dialog's tree, keyboard, mouse and button events. The location tree is
 * filled one level at a time as nodes expand. Clicks and hovers turn the chosen node back into a
 * folder object so its path can be shown. The client and matter text boxes are resolved against
 * the first database's custom attributes. Several handlers share form fields: saveFolder is
 * overwritten with the parsed folder id on each expand and click, m_oPrevNode remembers the node
 * reached by arrow keys so focus handlers can restore it, and invalidFilingLOcation carries a
 * failed expansion over to the next double-click. The option buttons are read into move,
 * fileAsPrivate, print, approve and Docket only at click time, and currentFilingAction is stored
 * before DoSendAndFile or DoSendOnly runs so the split button can repeat the last action.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Com.Jaldenex.WorkSite.weldaVo;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Properties = WorkSiteEmailManagement.Properties;


namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class FileEmail : Form
    {
        #region Methods

        /// <summary>
        /// Loads a node's children only while it has none: a node that already has child nodes is
        /// left for the tree to open as is. The folder id is parsed from the node's tag item. The
        /// folder is then fetched from the database when online, or by its moniker when offsite,
        /// and each visible, non-template subfolder is added through FillLocations2 in sorted
        /// order. If the folder cannot be fetched, nothing is added and the next expansion tries
        /// again.
        /// </summary>
        private void advTreeWorkSpaceLocations_BeforeExpand(object sender, DevComponents.AdvTree.AdvTreeNodeCancelEventArgs e)
        {
            // The start time is taken before any work, so the logged duration covers the whole
            // lookup; the end entries are only written when the event carries a node.
            DateTime startTime = DateTime.Now;
            Log.Add(4, "Expanding workspace node - Start Time:  " + startTime.ToString(), "FileEmail");

            Node selectedNode;
            selectedNode = e.Node;
            if (selectedNode != null)
            {
                // The Count == 0 test is what makes loading happen once per node; a null Nodes
                // collection skips loading entirely.
                if (selectedNode.Nodes != null && selectedNode.Nodes.Count == 0)
                {
                    Log.Add(4, "getTagData for selected node...", "FileEmail");
                    Log.Add(4, "Tag Item: " + selectedNode.Tag, "FileEmail");
                    // The cast assumes the node's Tag is a TagItems. A null TagData means the node
                    // cannot be resolved to a location, and the else branch below then warns the
                    // user and flags the location invalid.
                    TagData tagdata = getTagData((TagItems)selectedNode.Tag);
                    if (tagdata != null)
                    {
                        Log.Add(4, "get selected database", "FileEmail");
                        // A null database quietly ends the expansion with no children added.
                        IManDatabase selectedDatabase = (IManDatabase)tagdata.interfaceObject;
                        if (selectedDatabase != null)
                        {
                            Log.Add(4, "getFolderID...", "FileEmail");
                            // tagItem is expected to hold ".FID" or ".FIDX" followed by the folder
                            // id digits. Example: "x.FID123" gives index 1 and length 4, so
                            // Substring(5) is "123" and saveFolder becomes 123. "x.FIDX45" finds
                            // ".FID" at the same index, length 5 skips the X, and the result is
                            // 45. Text after the marker that is not an integer makes int.Parse
                            // throw, and this handler does not catch it.
                            string sUuid = tagdata.tagItem;
                            int index = sUuid.IndexOf(".FID");
                            int length = 4;
                            if (sUuid.Contains(".FIDX"))
                            {
                                length = 5;
                            }
                            // saveFolder is a form field, so merely expanding a node changes the
                            // id the form holds, even when no subfolders get loaded.
                            saveFolder = int.Parse(sUuid.Substring(index + length));
                            // Ids of zero or less skip the folder lookup, leaving the node without
                            // children and its expand glyph unchanged.
                            if (saveFolder > 0)
                            {
                                Log.Add(4, "FolderID is valid one. get folder object...", "FileEmail");
                                IManFolder selectedIManFolder = null;
                                // Online mode fetches the folder by numeric id. Offsite mode
                                // resolves it through the offsite DMS by the node's moniker
                                // instead.
                                if (!m_bOffsite)
                                {
                                    // A failed fetch is logged at level 0 and leaves the folder
                                    // null, so the node gets no children this time.
                                    try
                                    {
                                        selectedIManFolder = selectedDatabase.GetFolder(saveFolder);
                                    }
                                    catch(Exception ex)
                                    {
                                        Log.Add(0, "Exception : " + ex.Message, "FileEmail");
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        string moniker = tagdata.moniker;
                                        // Only the empty string is screened here; any exception
                                        // from the offsite lookup is logged and treated like a
                                        // missing folder.
                                        if (moniker != "")
                                        {
                                            selectedIManFolder = (IManFolder)dms.GetOffSiteDMS().GetObjectBySID(moniker);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Add(0, "Offline Exception : " + ex.Message, "FileEmail");
                                    }
                                }
                                if (selectedIManFolder != null)
                                {
                                    Log.Add(4, "Folder object is valid", "FileEmail");
                                    // A workspace lists its own subfolders; every other folder
                                    // type goes to the branch below.
                                    if (selectedIManFolder.ObjectType.ObjectType == imObjectType.imTypeDatabaseWorkspace)
                                    {
                                        Log.Add(4, "Object Type is workspace", "FileEmail");
                                        IManFolders iManFolders = null;
                                        iManFolders = selectedIManFolder.SubFolders;
                                        if (iManFolders != null)
                                        {
                                            if (iManFolders.Count > 0)
                                            {
                                                Log.Add(4, "Populating workspace folders...", "FileEmail");
                                                // CManObjectSort sorts the collection in place
                                                // before it is walked, so children are added in that
                                                // order; a single item needs no sort.
                                                CManObjectSort manObjectSort = new CManObjectSort();
                                                if (iManFolders.Count > 1)
                                                {
                                                    iManFolders.Sort(manObjectSort);
                                                }
                                                // The collection is one-based, so the loop runs from
                                                // 1 up to and including Count.
                                                for (int i = 1; i <= iManFolders.Count; i++)
                                                {
                                                    IManFolder thisIManFolder = iManFolders.ItemByIndex(i);
                                                    if (thisIManFolder != null)
                                                    {
                                                        // Hidden folders and template folders are never
                                                        // shown. Each other folder is appended under the
                                                        // expanded node, with its FolderID text and the
                                                        // folder object passed to FillLocations2.
                                                        if (thisIManFolder.Hidden == false)
                                                        {
                                                            if (thisIManFolder.ObjectType.ObjectType != imObjectType.imTypeDatabaseTemplateFolder)
                                                                FillLocations2(ref selectedNode, thisIManFolder.Name, "", "", thisIManFolder.FolderID.ToString(), thisIManFolder, thisIManFolder);
                                                        }
                                                    }
                                                }

                                            }
                                            else
                                            {                                                
                                                // With no subfolders the expand glyph is hidden, so
                                                // the node no longer looks expandable.
                                                selectedNode.ExpandVisibility = eNodeExpandVisibility.Hidden;                                                
                                            }
                                            Log.Add(4, "Done Populating workspace folders", "FileEmail");
                                        }
                                    }
                                    else
                                    {
                                        Log.Add(4, "Object Type is non-Workspace" , "FileEmail");
                                        IManFolders iManFolders = null;
                                        try
                                        {
                                            // For a top-level node (one with no parent) whose
                                            // folder belongs to a workspace, expansion lists the
                                            // workspace's subfolders rather than the folder's own.
                                            // A folder placed at the tree root therefore opens
                                            // onto its whole workspace, while deeper nodes list
                                            // their own subfolders.
                                            if (selectedNode.Parent == null && selectedIManFolder.Workspace != null)
                                            {
                                                iManFolders = selectedIManFolder.Workspace.SubFolders;
                                            }
                                            else
                                            {                                                
                                                iManFolders = selectedIManFolder.SubFolders;
                                            }
                                            
                                        }
                                        catch
                                        {
                                            iManFolders = selectedIManFolder.SubFolders;
                                        }
                                        Log.Add(4, "Got subfolders", "FileEmail");
                                        if (iManFolders != null)
                                        {
                                            if (iManFolders.Count > 0)
                                            {
                                                Log.Add(4, "Populating subfolders..", "FileEmail");
                                                CManObjectSort manObjectSort = new CManObjectSort();
                                                if (iManFolders.Count > 1)
                                                {
                                                    iManFolders.Sort(manObjectSort);
                                                }

                                                for (int i = 1; i <= iManFolders.Count; i++)
                                                {
                                                    IManFolder thisIManFolder = iManFolders.ItemByIndex(i);
                                                    if (thisIManFolder != null)
                                                    {
                                                        if (thisIManFolder.Hidden == false)
                                                        {
                                                            if (thisIManFolder.ObjectType.ObjectType != imObjectType.imTypeDatabaseTemplateFolder)
                                                                FillLocations2(ref selectedNode, thisIManFolder.Name, "", "", thisIManFolder.FolderID.ToString(), thisIManFolder, thisIManFolder);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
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
                        // The double-click handler reads and clears this flag, skipping its filing
                        // action once. Hiding the glyph stops further expansion attempts on this
                        // node.
                        invalidFilingLOcation = true;
                        selectedNode.ExpandVisibility = eNodeExpandVisibility.Hidden;                        
                        MessageBox.Show(Properties.Resources.InvalidFilingLocation, Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Timing is logged whenever a node was given, including when it already had
                // children and nothing was loaded.
                DateTime endTime = DateTime.Now;
                Log.Add(4, "Expanding workspace node - End Time:  " + endTime.ToString(), "FileEmail");
                TimeSpan timeRequired = endTime - startTime;
                Log.Add(4, "Total time required for expanding workspace node:  " + timeRequired.ToString(), "FileEmail");
            }
        }

        

        /// <summary>
        /// Handles the tree's NonSelectableItemReached event by moving the selection past the
        /// non-selectable node. Only KeyEventArgs are acted on; the as-cast yields null for other
        /// event data, and then nothing moves. Down skips one sibling forward, or, at the last
        /// sibling, jumps over a non-selectable next sibling of the parent; Up moves two visible
        /// nodes back. Any exception is swallowed, and the selection then stays where it was.
        /// </summary>
        private void advTreeWorkSpaceLocations_NonSelectableItemReached(object sender, EventArgs e)
        {

            try
            {
                KeyEventArgs keyEventArgs = e as KeyEventArgs;
                if (keyEventArgs != null)
                {
                    Node currentNode = advTreeWorkSpaceLocations.SelectedNode;
                    Keys keyData = keyEventArgs.KeyData;
                    if (keyData != Keys.Up)
                    {
                        if (keyData == Keys.Down)
                        {
                            if (currentNode != null)
                            {
                                // Example: with siblings A, H and B where A is selected, Down
                                // selects B, two steps ahead. If A has a next sibling but nothing
                                // after it, the selection stays on A.
                                if (advTreeWorkSpaceLocations.SelectedNode.NextNode != null)
                                {
                                    if (advTreeWorkSpaceLocations.SelectedNode.NextNode.NextNode != null)
                                    {
                                        advTreeWorkSpaceLocations.SelectedNode = currentNode.NextNode.NextNode;
                                    }
                                }
                                else if (advTreeWorkSpaceLocations.SelectedNode.Parent != null
                                    && advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode != null
                                    && !advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode.Selectable)
                                {
                                    // When the selected node is the last child, the parent's next
                                    // sibling is checked. Only if that sibling is not selectable
                                    // does the selection jump to the node after it, stepping over
                                    // it between groups.
                                    if (advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode.NextNode != null)
                                    {
                                        advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.SelectedNode.Parent.NextNode.NextNode;
                                    }
                                }
                            }
                        }
                    }
                    else if (currentNode != null && advTreeWorkSpaceLocations.SelectedNode.PrevVisibleNode.PrevVisibleNode != null)
                    {
                        // PrevVisibleNode follows the displayed order rather than siblings, so Up
                        // can land inside another node's expanded children.
                        advTreeWorkSpaceLocations.SelectedNode = currentNode.PrevVisibleNode.PrevVisibleNode;
                    }
                    else if (currentNode != null && advTreeWorkSpaceLocations.SelectedNode.PrevVisibleNode.PrevVisibleNode == null)
                    {
                    }
                }
            }
            catch
            {
            }
                
        }

  
        #endregion



        /// <summary>
        /// Remembers the node reached with Up or Down in m_oPrevNode, which the Browse and
        /// Send-and-File focus handlers later put back as the selection. KeyValue holds Windows key
        /// codes: 13 is Enter, which marks the search box selection as made by the user; 38 is Up
        /// and 40 is Down.
        /// </summary>
        private void advTreeWorkSpaceLocations_KeyUp(object sender, KeyEventArgs e)
        {
            Node selectedNode = null;
            switch (e.KeyValue)
            {
                case 13:
                    sendAndFileSearchBoxControl1.UserSelected = true;
                    break;                    

                    
                case 38:
                    selectedNode = advTreeWorkSpaceLocations.SelectedNode;
                    if (selectedNode != null)
                    {
                        // A null selection leaves the previously remembered node in place.
                        m_oPrevNode = selectedNode;
                    }

                    break;
                case 40:
                    selectedNode = advTreeWorkSpaceLocations.SelectedNode;
                    if (selectedNode != null)
                    {
                        m_oPrevNode = selectedNode;
                    }

                    break;

            }          
        }
        /// <summary>
        /// Marks the search box as user-selected on click. For any node below the root, it resolves
        /// the node's folder and pushes a short path to the search box's recent search; a root node
        /// pushes its Name instead. The path takes the form "workspace\...\folder" and falls back
        /// to the database name when the folder has no workspace: folder "Letters" in workspace
        /// "Alpha" gives "Alpha\...\Letters". Each branch below builds that same format, whatever
        /// the parent's type.
        /// </summary>
        private void advTreeWorkSpaceLocations_MouseClick(object sender, MouseEventArgs e)
        {
            Log.Add(4, "Enter advTreeWorkSpaceLocations_MouseClick()", "FileEmail");
            sendAndFileSearchBoxControl1.UserSelected = true;
            Log.Add(4, "get Selected nOde", "FileEmail");
            Node selectedNode = advTreeWorkSpaceLocations.SelectedNode;
            if (selectedNode != null)
            {
                if (selectedNode.Parent != null)
                {
                    Log.Add(4, "getTagData for Selected Node...", "FileEmail");
                    Log.Add(4, "TagData is " + selectedNode.Tag, "FileEmail");
                    TagData tagdata = getTagData((TagItems)selectedNode.Tag);
                    if (tagdata != null)
                    {
                        Log.Add(4, "Valid TagData", "FileEmail");
                        IManDatabase selectedDatabase = (IManDatabase)tagdata.interfaceObject;
                        if (selectedDatabase != null)
                        {
                            Log.Add(4, "Valid database interface", "FileEmail");
                            Log.Add(4, "get folderID...", "FileEmail");
                            string sUuid = tagdata.tagItem;
                            int index = sUuid.IndexOf(".FID");
                            int length = 4;
                            if (sUuid.Contains(".FIDX"))
                            {
                                length = 5;
                            }
                            // Uses the same ".FID"/".FIDX" parsing as on expand, so a click also
                            // overwrites the form's saveFolder.
                            saveFolder = int.Parse(sUuid.Substring(index + length));                            
                            if (saveFolder > 0)
                            {
                                Log.Add(4, "get folderObject...", "FileEmail");
                                IManFolder selectedIManFolder = null;
                                // Offsite lookup needs a non-empty moniker and a DMS object;
                                // without them the folder stays null and nothing is pushed. The
                                // online GetFolder call has no try block here, so its exceptions
                                // leave this handler.
                                if (m_bOffsite)
                                {
                                    if ((tagdata.moniker != null) && (tagdata.moniker != "") && (dms != null))
                                        selectedIManFolder = (IManFolder)dms.GetOffSiteDMS().GetObjectBySID(tagdata.moniker);
                                }
                                else
                                {
                                    selectedIManFolder = selectedDatabase.GetFolder(saveFolder);
                                }
                                Log.Add(4, "Prepare filing location fullpath", "FileEmail");
                                if (selectedIManFolder != null)
                                {

                                    IManWorkspace iManWorkspace = selectedIManFolder.Workspace;
                                    string fullpath = "";
                                    IManFolder parent = selectedIManFolder.Parent;
                                    if (parent != null)
                                    {
                                        if (parent.ObjectType.ObjectType == imObjectType.imTypeFolder)
                                        {

                                            fullpath = string.Format("{0}\\...\\{1}", (iManWorkspace != null) ? iManWorkspace.Name : selectedDatabase.Name, selectedIManFolder.Name);
                                        }
                                        else
                                        {
                                            fullpath = string.Format("{0}\\...\\{1}", (iManWorkspace != null) ? iManWorkspace.Name : selectedDatabase.Name, selectedIManFolder.Name);
                                        }
                                    }
                                    else
                                    {
                                        fullpath = string.Format("{0}\\...\\{1}", (iManWorkspace != null) ? iManWorkspace.Name : selectedDatabase.Name, selectedIManFolder.Name);
                                    }
                                    Log.Add(4, "DONE creating filing location fullpath", "FileEmail");
                                    sendAndFileSearchBoxControl1.SetRecentSearch(fullpath,true);
                                }
                            }
                        }
                    }                    
                }
                else
                {
                    // Root nodes are pushed by Name, not Text, and without any folder lookup.
                    sendAndFileSearchBoxControl1.SetRecentSearch(selectedNode.Name,true);
                }
            }
            Log.Add(4, "EXit advTreeWorkSpaceLocations_MouseClick()", "FileEmail");
        }

        /// <summary>
        /// The title-bar help button and a help request such as F1 both show the same help through
        /// ShowHelp.
        /// </summary>
        private void FileEmail_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void FileEmail_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// The action is stored before sending, so the split button repeats send-only on its next
        /// click.
        /// </summary>
        private void buttonSendOnly_Click(object sender, EventArgs e)
        {
            currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;
            DoSendOnly();
        }       

        /// <summary>
        /// Reads each option into its flag. A flag is true only when its button exists, is enabled
        /// and is checked, so a checked but disabled option counts as off; EnableFilingOptions
        /// disables them while no tree node is selected. btCustom sets approve and btDocket sets
        /// Docket.
        /// </summary>
        private void buttonNewSendAndFile_Click(object sender, EventArgs e)
        {
            Int32 iDefaultOptions = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);

            if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
            {
                move = true;
            }
            else
            {
                move = false;
            }

            if(btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
            {
                fileAsPrivate = true;
            }
            else
            {
                fileAsPrivate = false;
            }

            if(btPrint != null && btPrint.Enabled  && (Boolean)btPrint.Checked)
            {
                print = true;
            }
            else
            {
                print = false;
            }

            if (btCustom != null && btCustom.Enabled && (Boolean)btCustom.Checked)
            {
                approve = true;
            }
            else
            {
                approve = false;
            }

            if (btDocket != null && btDocket.Enabled && (Boolean)btDocket.Checked)
            {
                Docket = true;
            }
            else
            {
                Docket = false;
            }


            // The action is stored before DoSendAndFile, so the split button can repeat a plain
            // send-and-file with freshly read options.
            currentFilingAction = enumFilingOptions.SendAndFile;
            DoSendAndFile();
        }

        /// <summary>
        /// Ties the option buttons to the tree selection. With no selected node, every option
        /// button is disabled and the location label is cleared and hidden. Otherwise the buttons
        /// are enabled and the label reads the NewEmailFileTo text, a space, and the node's Text.
        /// Only Enabled is changed; checked states are never touched. A null tree falls into the
        /// second branch and shows the label with an empty node text.
        /// </summary>
        private void EnableFilingOptions()
        {
       
            if (advTreeWorkSpaceLocations != null && advTreeWorkSpaceLocations.SelectedNode == null)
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

                if(btDocket != null)
                {
                    btDocket.Enabled = false;
                }
                labelFilingLocation.Text = "";
                labelFilingLocation.Visible = false;
            }
            else
            {
                String sSelectedNodeText = "";
                if (advTreeWorkSpaceLocations != null && advTreeWorkSpaceLocations.SelectedNode != null)
                {
                    sSelectedNodeText = advTreeWorkSpaceLocations.SelectedNode.Text;
                }
                labelFilingLocation.Text = string.Format("{0} {1}", Properties.Resources.NewEmailFileTo, sSelectedNodeText);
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

                if(btDocket != null)
                {
                    btDocket.Enabled = true;                    
                }
            }
        }

        /// <summary>
        /// Sets the label's tooltip to the NewEmailFileTo text joined directly to the selected
        /// folder's path from GetFilingPath. When no folder can be resolved, the tooltip is set to
        /// an empty string, which removes it.
        /// </summary>
        private void labelFilingLocation_MouseHover(object sender, EventArgs e)
        {
            String strTooltip = "";
            IManFolder selectedIManFolder = getSelectedIManFolder(advTreeWorkSpaceLocations.SelectedNode);
            if (selectedIManFolder != null)
            {
                string fullpath = GetFilingPath(selectedIManFolder);
                strTooltip = string.Format("{0}{1}", Properties.Resources.NewEmailFileTo, fullpath);
            }
            toolTip1.SetToolTip(labelFilingLocation, strTooltip);
        }

        /// <summary>
        /// Builds the tree tooltip in one of two forms. With m_bShowFullPathOnMouseHover set, it is
        /// the filing path of the node under the mouse. Otherwise it lists, one per line, the
        /// database, the workspace and, for non-workspace objects, the folder name. When the node
        /// cannot be resolved to a folder, the names stored in its TagItems are used, or the node's
        /// text if it has no tag. Any exception is swallowed, and the tooltip is then left as it
        /// was.
        /// </summary>
        private void advTreeWorkSpaceLocations_NodeMouseHover(object sender, TreeNodeMouseEventArgs e)
        {
            try
            {
                String strTooltip = "";
                if (m_bShowFullPathOnMouseHover)
                {
                    // The full-path branch reads the tree's MouseOverNode, while the other branch
                    // uses the node carried by the event.
                    IManFolder selectedIManFolder = getSelectedIManFolder(advTreeWorkSpaceLocations.MouseOverNode);
                    if (selectedIManFolder != null)
                    {
                        strTooltip = GetFilingPath(selectedIManFolder);
                    }
                }
                else
                {
                    IManFolder selectedIManFolder = getSelectedIManFolder(e.Node);
                    if (selectedIManFolder != null)
                    {
                        // Workspace objects get only the database and workspace lines; other
                        // folders add a third folder line. Each line ends with CRLF, including the
                        // last.
                        if (selectedIManFolder.ObjectType.SupportsType(imObjectType.imTypeDatabaseWorkspace))
                        {
                            strTooltip = string.Format("{0}: {1}\r\n{2}: {3}\r\n", Properties.Resources.DatabaseTitle, selectedIManFolder.Database.Name,
                            Properties.Resources.WorkSpaceTitle, selectedIManFolder.Workspace != null ? selectedIManFolder.Workspace.Name : "");
                        }
                        else
                        {
                            strTooltip = string.Format("{0}: {1}\r\n{2}: {3}\r\n{4}: {5}\r\n", Properties.Resources.DatabaseTitle, selectedIManFolder.Database.Name,
                            Properties.Resources.WorkSpaceTitle,
                            selectedIManFolder.Workspace != null ? selectedIManFolder.Workspace.Name : "", Properties.Resources.FolderTitle, selectedIManFolder.Name);
                        }
                    }
                    else if (e.Node != null)
                    {

                        // A Tag of another type makes this cast throw, which the catch below
                        // swallows.
                        TagItems dataItems = (TagItems)e.Node.Tag;
                        if (dataItems != null)
                        {
                            strTooltip = strTooltip + Properties.Resources.DatabaseTitle + ": " + dataItems.database + "\r\n";
                            strTooltip = strTooltip + Properties.Resources.WorkSpaceTitle + ": " + dataItems.workspace + "\r\n";
                            strTooltip = strTooltip + Properties.Resources.FolderTitle + ": " + dataItems.foldername + "\r\n";
                        }
                        else
                        {
                            strTooltip = e.Node.Text;
                        }
                    }
                }
                toolTip1.SetToolTip(advTreeWorkSpaceLocations, strTooltip);
            }
            catch
            {
            }
        }

        private void advTreeWorkSpaceLocations_NodeMouseLeave(object sender, TreeNodeMouseEventArgs e)
        {
            // Setting an empty string removes the tree's tooltip as the mouse leaves a node.
            toolTip1.SetToolTip(advTreeWorkSpaceLocations, "");
        }

        /// <summary>
        /// Runs the default filing action unless BeforeExpand has flagged an invalid location since
        /// the last double-click. The flag is cleared every time, so it suppresses exactly one
        /// double-click.
        /// </summary>
        private void advTreeWorkSpaceLocations_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(!invalidFilingLOcation)
            {
                sendAndFileSearchBoxControl1.UserSelected = true;
                DoDefaultFilingAction();
            }
            invalidFilingLOcation = false;
        }
       
        /// <summary>
        /// On entering Browse, puts back the node last reached with the arrow keys, plus the
        /// delete, private, print and custom option states saved in the m_bPrev fields. Nothing is
        /// restored until an arrow key has remembered a node, and Docket is never restored.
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

                if(btFileAsPrivate != null)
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
        /// All three panel click events call SelectDefaultTreeViewItem, so single and double clicks
        /// behave alike.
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
        /// Sets queryCustom1Attributes from the key pressed in the client box. Up, Down and Tab
        /// clear it, and every other key except Enter sets it. Enter resolves the text at once
        /// through SelectCustom1Attribute and leaves the flag as it was.
        /// </summary>
        private void textBoxClient_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Tab)
            {
                queryCustom1Attributes = false;
                return;
            }
            if (e.KeyCode == Keys.Return)
            {             
                SelectCustom1Attribute();
                return;
            }
            queryCustom1Attributes = true;
        }

        /// <summary>
        /// Applies the same key rules to the matter box, driving queryCustom2Attributes and
        /// SelectCustom2Attribute.
        /// </summary>
        private void textBoxMatter_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Tab)
            {
                queryCustom2Attributes = false;
                return;
            }

            if (e.KeyCode == Keys.Return)
            {                
                SelectCustom2Attribute();
                return;
            }
            queryCustom2Attributes = true;
        }

        /// <summary>
        /// Resolves the client box text to a custom1 attribute of the first database in
        /// databasesList. Text in the form "name &lt;description&gt;" is cut to the name, the
        /// database is searched for attributes containing it, and each hit is rebuilt as "name
        /// &lt;description&gt;". Walking the hits in order, the first whose rebuilt text equals the
        /// box text (ignoring case) sets only the Tag. The first that merely contains the box text
        /// (case-sensitive) also replaces the text. Either ends the search, and without a match the
        /// Tag keeps its earlier value.
        /// </summary>
        private void SelectCustom1Attribute()
        {
            if (!string.IsNullOrEmpty(textBoxClient.Text))
            {
                try
                {
                    IManCustomAttribute selectedAttribute = null;
                    string sCustomAttributeName = textBoxClient.Text;
                    sCustomAttributeName = sCustomAttributeName.Trim();

                    if (sCustomAttributeName.Length > 0)
                    {
                        // Example: "1001 <Alpha>" has " <" at index 4 and a '>', so the search
                        // name is "1001". Text with " <" but no '>' is searched as typed.
                        string customAttributeNameWithDesc = sCustomAttributeName;
                        int openindex = sCustomAttributeName.IndexOf(" <");
                        int closeIndex = sCustomAttributeName.IndexOf('>');
                        if ((openindex >= 0) && (closeIndex >= 0))
                        {
                            customAttributeNameWithDesc = sCustomAttributeName.Substring(0, openindex);
                            customAttributeNameWithDesc = customAttributeNameWithDesc.Trim();
                            sCustomAttributeName = customAttributeNameWithDesc;
                        }
                        // CLIENT_ALIAS gets the cut name before searching, so it changes even when
                        // nothing matches.
                        CLIENT_ALIAS = sCustomAttributeName;
                        if (databasesList.Count > 0)
                        {
                            IManDatabase selectedDatabase = (IManDatabase)databasesList[0];
                            if (selectedDatabase != null)
                            {
                                IManCustomAttributes iManCustomAttributes = selectedDatabase.SearchCustomAttributes(sCustomAttributeName, custom1, imSearchAttributeType.imSearchContains, imSearchEnabledDisabled.imSearchBothEnabledAndDisabled, true);
                                if (iManCustomAttributes != null)
                                {
                                    for (int i = 1; i <= iManCustomAttributes.Count; i++)
                                    {
                                        selectedAttribute = iManCustomAttributes.ItemByIndex(i);
                                        if (selectedAttribute != null)
                                        {
                                            string theText = string.Format("{0} <{1}>", selectedAttribute.Name, selectedAttribute.Description);
                                            // Example: typing "100" searches "100". A hit named
                                            // "1001" with description "Alpha" rebuilds to "1001
                                            // <Alpha>", which is not equal but contains "100", so
                                            // the box becomes "1001 <Alpha>" with that attribute
                                            // in its Tag.
                                            if (String.Compare(theText, textBoxClient.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                // The attribute stored in the client Tag is what
                                                // SelectCustom2Attribute reads to limit the matter
                                                // search to that client's children.
                                                textBoxClient.Tag = selectedAttribute;
                                                break;
                                            }
                                            if (theText.IndexOf(textBoxClient.Text.Trim()) >= 0)
                                            {
                                                textBoxClient.Text = theText;
                                                textBoxClient.Tag = selectedAttribute;
                                                break;
                                            }                                            
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged with their stack trace; the user sees no message and
                    // the box keeps its text.
                    Log.Add(0, "Error: " + ex.Message + ex.StackTrace, "SendAndFile : SelectCustom1Attribute()");
                }
            }
        }

        /// <summary>
        /// Resolves the matter box to a custom2 attribute using the same parsing and matching as
        /// the client box. If the client box's Tag holds a resolved client attribute, only that
        /// client's children are searched. With no Tag, the first database is searched as a whole,
        /// and when the registry enables child lookup without a parent, the matched matter's parent
        /// is written back into the client box. A Tag that is not an attribute leaves the search
        /// result null, and nothing changes.
        /// </summary>
        private void SelectCustom2Attribute()
        {
            if (!string.IsNullOrEmpty(textBoxMatter.Text))
            {
                try
                {
                    string customAttributeName = textBoxMatter.Text;
                    customAttributeName = customAttributeName.Trim();

                    if (customAttributeName.Length > 0)
                    {
                        string customAttributeNameWithDesc = customAttributeName;
                        int openindex = customAttributeName.IndexOf(" <");
                        int closeIndex = customAttributeName.IndexOf('>');
                        if ((openindex >= 0) && (closeIndex >= 0))
                        {
                            customAttributeNameWithDesc = customAttributeName.Substring(0, openindex);
                            customAttributeNameWithDesc = customAttributeNameWithDesc.Trim();
                            customAttributeName = customAttributeNameWithDesc;
                        }
                        // MATTER_ALIAS is set before the search, whether or not anything matches.
                        MATTER_ALIAS = customAttributeName;

                        if (databasesList.Count > 0)
                        {
                            IManDatabase selectedDatabase = (IManDatabase)databasesList[0];
                            if (selectedDatabase != null)
                            {
                                object objTag = textBoxClient.Tag;
                                if (objTag != null)
                                {
                                    IManCustomAttributes iManCustomAttributes = null;

                                    IManCustomAttribute theattribute = objTag as IManCustomAttribute;

                                    if (theattribute != null)
                                    {
                                        // The search covers only the children of the stored
                                        // client, using the same contains rule and including both
                                        // enabled and disabled entries.
                                        iManCustomAttributes = theattribute.GetChildList(customAttributeName, imSearchAttributeType.imSearchContains, imSearchEnabledDisabled.imSearchBothEnabledAndDisabled, true);
                                    }
                                    if (iManCustomAttributes != null)
                                    {
                                        for (int i = 1; i <= iManCustomAttributes.Count; i++)
                                        {
                                            IManCustomAttribute selectedAttribute = iManCustomAttributes.ItemByIndex(i);
                                            if (selectedAttribute != null)
                                            {
                                                string theText = string.Format("{0} <{1}>", selectedAttribute.Name, selectedAttribute.Description);
                                                if (String.Compare(theText, textBoxMatter.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    textBoxMatter.Tag = selectedAttribute;
                                                    break;
                                                }
                                                if (theText.IndexOf(textBoxMatter.Text.Trim()) >= 0)
                                                {
                                                    textBoxMatter.Text = theText;
                                                    textBoxMatter.Tag = selectedAttribute;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    IManCustomAttributes iManCustomAttributes = selectedDatabase.SearchCustomAttributes(customAttributeName, custom2, imSearchAttributeType.imSearchContains, imSearchEnabledDisabled.imSearchBothEnabledAndDisabled, true);
                                    if (iManCustomAttributes != null)
                                    {
                                        // The index is declared outside the loop so that, after a
                                        // break, it still points at the matched matter for the
                                        // parent lookup below.
                                        int i = 1;
                                        for (i = 1; i <= iManCustomAttributes.Count; i++)
                                        {
                                            IManCustomAttribute selectedAttribute = iManCustomAttributes.ItemByIndex(i);
                                            if (selectedAttribute != null)
                                            {
                                                string theText = string.Format("{0} <{1}>", selectedAttribute.Name, selectedAttribute.Description);
                                                if (String.Compare(theText, textBoxMatter.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    textBoxMatter.Tag = selectedAttribute;
                                                    break;
                                                }
                                                if (theText.IndexOf(textBoxMatter.Text.Trim()) >= 0)
                                                {
                                                    textBoxMatter.Text = theText;
                                                    textBoxMatter.Tag = selectedAttribute;
                                                    break;
                                                }
                                            }
                                        }
                                        // The matter's parent is compared with the client box text
                                        // in the same way as a direct client match. An empty
                                        // client box always takes the parent's full text, since
                                        // IndexOf with an empty string returns 0.
                                        if (registry.getChildLookupWithNoParent())
                                        {
                                            IManCustomAttribute selectedAttribute = iManCustomAttributes.ItemByIndex(i);
                                            if ((selectedAttribute != null) && (selectedAttribute.Parent != null))
                                            {
                                                string theText = string.Format("{0} <{1}>", selectedAttribute.Parent.Name, selectedAttribute.Parent.Description);
                                                if (String.Compare(theText, textBoxClient.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    textBoxClient.Tag = selectedAttribute.Parent;
                                                }
                                                else if (theText.IndexOf(textBoxClient.Text.Trim()) >= 0)
                                                {
                                                    textBoxClient.Text = theText;
                                                    textBoxClient.Tag = selectedAttribute.Parent;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {                   
                    Log.Add(0,"Error: "+ex.Message+ex.StackTrace, "SendAndFile : SelectCustom2Attribute()");
                }
            }
        }

        /// <summary>
        /// Leaving either box resolves its text, so a typed value is matched even if Enter was
        /// never pressed.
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
        /// Restores the same state as entering Browse: the remembered node and the saved option
        /// states come back, with Docket excluded, and only once an arrow key has remembered a
        /// node.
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

        /// <summary>
        /// Repeats the last chosen action. Plain send-and-file reads approval from the custom option, and the
        /// approve variant always turns it on. Docket is not re-read here, so the value from the
        /// last button click is kept.
        /// </summary>
        private void splitButtonSendAndFile_Click(object sender, EventArgs e)
        {

            // The branch is chosen by currentFilingAction. Send-only needs no option flags, and
            // any other action value makes the click do nothing.
            if (currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
            {
                DoSendOnly();
            }
            else if (currentFilingAction == enumFilingOptions.SendAndFile)
            {
                // Options are read again with the same exists, enabled and checked rule as the
                // plain button, so changes made since the last click take effect.
                if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                {
                    move = true;
                }
                else
                {
                    move = false;
                }

                if(btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                {
                    fileAsPrivate = true;
                }
                else
                {
                    fileAsPrivate = false;
                }

                if (btPrint != null && btPrint.Enabled && (Boolean)btPrint.Checked)
                {
                    print = true;
                }
                else
                {
                    print = false;
                }
                if (btCustom != null && btCustom.Enabled && (Boolean)btCustom.Checked)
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
                if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                {
                    move = true;
                }
                else
                {
                    move = false;
                }

                if(btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                {
                    fileAsPrivate = true;
                }
                else
                {
                    fileAsPrivate = false;
                }

                if (btPrint != null && btPrint.Enabled && (Boolean)btPrint.Checked)
                {
                    print = true;
                }
                else
                {
                    print = false;
                }
                approve = true;
                currentFilingAction = enumFilingOptions.SendFileApprove;
                DoSendAndFile();
            }
        }
    }
}
