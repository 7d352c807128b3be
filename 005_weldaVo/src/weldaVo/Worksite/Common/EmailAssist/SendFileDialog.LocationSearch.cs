/*
 * Builds and fills the workspace-locations tree of the send-and-file dialog and runs the chosen
 * filing action. The search methods loop over every connected DMS session and limit each query to
 * the selected databases that exist on that session's server. Each session's row limit is changed
 * for the query and then restored. PopulateSubfolders, SearchSubFolders and the Add*Locations2
 * helpers turn folders or recent-location records into AdvTree nodes, using the registry's
 * database table and client-matter setting. Each helper writes the node it builds into the shared
 * workspaceLocationsNode field, so that field always holds the last node created. BeginUpdate and
 * EndUpdate let callers batch these inserts.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections.Generic;
using System.Collections;
using EMMRes;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using zalneLio;
using System.Diagnostics;
using IManEmailExtensibility;
using System.Runtime.InteropServices;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class SendFileDialog : LocalizableSendFileDialog
    {
        /// <summary>
        /// Turns currentFilingAction into the move, deleteAfterSending, fileAsPrivate, print and
        /// approve flags, then sends. Each named action sets a fixed mix of flags. Any other value
        /// works out each flag from the toolbar buttons and, when the registry allows it, from the
        /// default filing bitmask. Every path except send-only ends in DoSendAndFile, so those
        /// flags must be set before it runs.
        /// </summary>
        private void DoDefaultFilingAction()
        {

            // Send-only returns early, so none of the filing flags below are touched on this path.
            if (currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
            {
                DoSendOnly();
                return;
            }

            // This branch sets move rather than deleteAfterSending. The combined delete-and-print
            // case further down sets deleteAfterSending and leaves move as it was.
            if (currentFilingAction == enumFilingOptions.DeleteAfterSending)
            {
                fileAsPrivate = false;
                print = false;
                approve = false;
                move = true;
                DoSendAndFile();                
            } 
            else if (currentFilingAction == enumFilingOptions.FileAsPrivate)
            {
                deleteAfterSending = false;
                print = false;
                approve = false;
                fileAsPrivate = true;
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.SendFileAndPrint)
            {                
                deleteAfterSending = false;
                fileAsPrivate = false;
                approve = false;
                print = true;
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.SendFileApprove)
            {
                deleteAfterSending = false;
                fileAsPrivate = false;
                print = false;
                approve = true;
                DoSendAndFile();
            }
            else if (currentFilingAction == enumFilingOptions.SendFileDeleteAndPrint)
            {
                deleteAfterSending = true;
                fileAsPrivate = false;
                print = true;
                approve = false;
                DoSendAndFile();
            }
            else
            {
                // Fallback when no fixed action applies. With registry defaults enabled, each flag
                // is true if its button is present, enabled and checked, or if its default bit is
                // set. Without them, only the buttons count.
                if (registry.getEnableFilingOption())
                {
                    // Bit 1 maps to move, bit 2 to private, bit 4 to print and bit 8 to approve.
                    // For example, a default of 5 gives di=1, fp=0, sp=4 and sa=0. With no buttons
                    // checked, move and print become true and private and approve become false.
                    int defaultValue = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);
                    int di = defaultValue & 1;
                    int fp = defaultValue & 2;
                    int sp = defaultValue & 4;
                    int sa = defaultValue & 8;

                    // A checked, enabled button always sets the flag. The default bit is read only
                    // when the button is missing, disabled or unchecked.
                    if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                    {
                        move = true;
                    }
                    else if (di > 0)
                    {
                        move = true;
                    }
                    else
                    {
                        move = false;
                    }

                    if (btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                    {
                        fileAsPrivate = true;
                    }
                    else if (fp > 0)
                    {
                        fileAsPrivate = true;
                    }
                    else
                    {
                        fileAsPrivate = false;
                    }

                    if (btPrint != null && btPrint.Enabled && btPrint.Checked)
                    {
                        print = true;
                    }
                    else if (sp > 0)
                    {
                        print = true;
                    }
                    else
                    {
                        print = false;
                    }

                    if (currentFilingAction == enumFilingOptions.SendFileApprove)
                    {
                        approve = true;
                    }
                    else if (sa > 0)
                    {
                        approve = true;
                    }
                    else
                    {
                        approve = false;
                    }
                }
                else
                {
                    // Registry defaults are off here, so only the buttons decide. Approve follows
                    // btCustom.
                    if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                    {
                        move = true;
                    }
                    else
                    {
                        move = false;
                    }

                    if (btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                    {
                        fileAsPrivate = true;
                    }
                    else
                    {
                        fileAsPrivate = false;
                    }

                    if (btPrint != null && btPrint.Enabled && btPrint.Checked)
                    {
                        print = true;
                    } 
                    else
                    {
                        print = false;
                    }

                    if (btCustom != null && btCustom.Enabled && btCustom.Checked)
                    {
                        approve = true;
                    }
                    else
                    {
                        approve = false;
                    }
                }
                // Both fallback paths reach this shared send call once all four flags are set.
                DoSendAndFile();
            }
        }

        /// <summary>
        /// Builds a node for a folder and adds it under parentNode, or at the tree root when
        /// parentNode is null. Returns the shared workspaceLocationsNode field. The node's icon
        /// comes from imgObjIndex cast to IManFolder. Its tag holds only the folder object and its
        /// ObjectID.
        /// </summary>
        private Node AddClientMatterLocations2( ref Node parentNode, String location, string clientmatter, string tagItem, IManFolder folder, IManObject imgObjIndex, bool expand)
        {
            IManDatabase database = folder.Database;
            
            // Nothing is built for a folder without a database. In that case
            // workspaceLocationsNode is returned as it already stood.
            if (database != null)
            {
                    workspaceLocationsNode = new Node();
                    workspaceLocationsNode.Text = location;
                    workspaceLocationsNode.Name = location;

                    IManFolder imgFolder = (IManFolder)imgObjIndex;
                    workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imgFolder);

                    workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();

                    TagItems tagItems = new TagItems();
                    tagItems.objData = folder;
                    tagItems.objID = folder.ObjectID;
                    workspaceLocationsNode.Tag = tagItems;
                    workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

                    // The client-matter text goes into an extra column cell, and only when the
                    // registry turns that column on.
                    if (registry.ShowClientMatter())
                    {
                        Cell cell = new Cell();
                        cell.Name = clientmatter;
                        cell.Text = clientmatter;
                        workspaceLocationsNode.Cells.Add(cell);
                    }

                    if(parentNode == null)
                        advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);
                    else
                        parentNode.Nodes.Add(workspaceLocationsNode);
            }
            return workspaceLocationsNode;
        }

        /// <summary>
        /// Root-level version of the method above. Its tag also stores the database, workspace and
        /// folder names, plus the form's clientAlias and matterAlias fields, so the node can be
        /// resolved later without reopening the folder. The node is expanded when expand is true.
        /// </summary>
        private void AddClientMatterLocations2(String location, string clientmatter, string tagItem, IManFolder folder, IManObject imgObjIndex, bool expand)
        {
            IManDatabase database = folder.Database;

            if (database != null)
            {
                workspaceLocationsNode = new Node();
                workspaceLocationsNode.Text = location;
                workspaceLocationsNode.Name = location;

                IManFolder imgFolder = (IManFolder)imgObjIndex;
                workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imgFolder);

                workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();

                TagItems tagItems = new TagItems();
                tagItems.objData = folder;
                tagItems.objID = folder.ObjectID;
                // A missing database or workspace is stored as an empty name instead of throwing.
                tagItems.database = folder.Database != null ? folder.Database.Name : "";
                tagItems.workspace = folder.Workspace != null ? folder.Workspace.Name : "";
                tagItems.foldername = folder.Name;
                tagItems.client = clientAlias;
                tagItems.matter = matterAlias;

                workspaceLocationsNode.Tag = tagItems;
                workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

                // The node is added before its client-matter cell. The other helpers set the cell
                // after adding too, so order does not affect what is shown.
                advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);

                if (registry.ShowClientMatter())
                {
                    Cell cell = new Cell();
                    cell.Name = clientmatter;
                    cell.Text = clientmatter;
                    workspaceLocationsNode.Cells.Add(cell);
                }

                if (expand == true)
                    workspaceLocationsNode.Expand();
            }
        }

        /// <summary>
        /// Adds one recent-location node under recentLocationsNode, with a fixed icon and a
        /// prepared tag. If recentLocationsNode is null, the node is still built and kept in
        /// workspaceLocationsNode but is never attached to the tree.
        /// </summary>
        private void AddRecentLocations2(int index, String location, string clientmatter, TagItems tagItems, IconsBitmapIndex imgIndex)
        {
            workspaceLocationsNode = new Node();
            workspaceLocationsNode.Text = location;
            workspaceLocationsNode.Name = location;
            workspaceLocationsNode.ImageIndex = (int)imgIndex;
            workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
            workspaceLocationsNode.Tag = tagItems;
            workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

            if (recentLocationsNode != null)
            {
                recentLocationsNode.Nodes.Add(workspaceLocationsNode);
            }

            if (registry.ShowClientMatter())
            {
                Cell cell = new Cell();
                cell.Name = clientmatter;
                cell.Text = clientmatter;
                workspaceLocationsNode.Cells.Add(cell);
            }
        }
        /// <summary>
        /// Adds a browse-result node for a folder, but only when its database name, in upper case,
        /// is a key in registry.Databases. The node's Text is the folder's full path and its Name
        /// is folderLocation, so the shown label and the lookup key can differ.
        /// </summary>
        private void AddBrowseLocations2(ref Node parentNode, string folderLocation, string clientAlias, string matterAlias, string folderID, IManFolder folder, IManObject imgIndexObject)
        {
            string displayClientMatter = string.Empty;
            // The client-matter label is built only when both aliases are non-empty, for example
            // "1001 - 0042". Otherwise it stays empty and no cell is added further down.
            if (clientAlias != "" && matterAlias != "")
            {
                displayClientMatter = string.Format("{0} - {1}",clientAlias, matterAlias);
            }

            IManDatabase database = folder.Database;
            if (database != null)
            {
                if (registry.Databases.ContainsKey((object)database.Name.ToUpper()) == true)
                {
                    #region Bug#:5975 File as Private
                    String ext = ".FID";
                    if (fileAsPrivate)
                        ext = ".FIDX";

                    // Joins the registry value for the database, the ".FID" or ".FIDX" suffix
                    // (chosen by fileAsPrivate) and the folder ID. The result is not stored on the
                    // node.
                    string tagItem = registry.Databases[(object)database.Name.ToUpper()].ToString() + ext + folderID;
                    #endregion

                    string workspacePath = "";
                    // The path comes from GetOfflinePath when working offsite and from the DMS
                    // wrapper otherwise. Any exception is swallowed, leaving the node text empty
                    // instead of stopping the tree fill.
                    try
                    {
                        if (m_bOffsite == true)
                        {
                            workspacePath = GetOfflinePath(folder);
                        }
                        else
                        {
                            workspacePath = dms.GetFolderPath(folder);
                        }
                    }
                    catch
                    {
                    }

                    workspaceLocationsNode = new Node();
                    workspaceLocationsNode.Text = workspacePath;
                    workspaceLocationsNode.Name = folderLocation;
                    
                    IManFolder imgFolder = (IManFolder)imgIndexObject;
                    workspaceLocationsNode.ImageIndex = GetImageIndexFromFolder(ref imgFolder);

                    workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();

                    #region Bug#: 5795  - BOOKMARK
                    TagItems tagItems = new TagItems();
                    tagItems.objData = folder;
                    tagItems.objID = folder.ObjectID;
                    workspaceLocationsNode.Tag = tagItems;
                    #endregion

                    workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

                    if (parentNode == null)
                    {
                        advTreeWorkSpaceLocations.Nodes.Add(workspaceLocationsNode);
                    }
                    else
                    {
                        parentNode.Nodes.Add(workspaceLocationsNode);
                    }

                    if (registry.ShowClientMatter() && !string.IsNullOrEmpty(displayClientMatter))
                    {
                        Cell cell = new Cell();
                        cell.Name = displayClientMatter;
                        cell.Text = displayClientMatter;
                        workspaceLocationsNode.Cells.Add(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as AddRecentLocations2, but the node goes under suggestedLocationsNode. It
        /// stays detached when that node is null.
        /// </summary>
        private void AddSuggestedLocations2(int index, String location, string clientmatter, TagItems items, IconsBitmapIndex imgIndex)
        {
            workspaceLocationsNode = new Node();
            workspaceLocationsNode.Text = location;
            workspaceLocationsNode.Name = location;
            workspaceLocationsNode.ImageIndex = (int)imgIndex;
            workspaceLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
            workspaceLocationsNode.Tag = items;
            workspaceLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;

            if (suggestedLocationsNode != null)
            {
                suggestedLocationsNode.Nodes.Add(workspaceLocationsNode);
            }

            if (registry.ShowClientMatter())
            {
                Cell cell = new Cell();
                cell.Name = clientmatter;
                cell.Text = clientmatter;
                workspaceLocationsNode.Cells.Add(cell);
            }
        }

        /// <summary>
        /// Fills the recent-locations branch from the frequent-location records returned by the
        /// zalneLio business object. At most the registry's maximum number of nodes are added, and
        /// the branch is expanded when it has children.
        /// </summary>
        public void PopulateRecentLocations2()
        {
            try
            {
                int maxLocations = RegistryHandler.GetRecentLocationsMax();
                efsBusinessObject zalneLio = Connect.GetZalneLioWrapper().zalneLio;
                if (zalneLio != null)
                {
                    // Each record is a Hashtable keyed by the s_str* key fields. Null array
                    // entries are skipped.
                    Hashtable[] frequentLocations = zalneLio.GetLastFrequentLocations(maxLocations);
                    if (frequentLocations != null)
                    {
                        int j = 0;
                        for (int i = 0; i < frequentLocations.Length; i++)
                        {
                            Hashtable recentItem = frequentLocations[i];
                            if (recentItem != null)
                            {
                                // These lookups sit outside the inner try. A missing key gives a
                                // null and ToString throws, which lands in the outer catch, logs a
                                // warning and stops the rest of the list.
                                string wobject_id = recentItem[s_strMoniker].ToString();
                                string workspace = recentItem[s_strWorkspace].ToString();
                                string folder = recentItem[s_strFolder].ToString();
                                
                                string client = recentItem[s_strClient].ToString();
                                string matter = recentItem[s_strMatter].ToString();
                                string database = recentItem[s_strDatabase].ToString();
                              
                                try
                                {
                                    // Records with an empty moniker are skipped and do not count
                                    // toward the maximum.
                                    if(wobject_id == "")
                                        continue;

                                    IconsBitmapIndex imgIndexValue = IconsBitmapIndex.MY_IDB_WORKSPACE;
                                    
                                    string folderLocation = "";
                                    // Without a workspace the label is "database\folder". With one
                                    // it is "workspace\...\folder", for example "WS1\...\Mail". A
                                    // non-empty stored folder path then replaces either form.
                                    if (string.IsNullOrEmpty(workspace))
                                    {
                                        folderLocation = string.Format("{0}\\{1}", database, folder);
                                    }
                                    else
                                    {
                                        folderLocation = string.Format("{0}\\...\\{1}",workspace, folder);
                                        imgIndexValue = IconsBitmapIndex.MY_IDB_WORKSPACE;
                                    }

                                    // The folder-path key is optional. Any failure reading it
                                    // keeps the label built above.
                                    try
                                    {
                                        string folderPath = recentItem[s_strFolderPath].ToString();
                                        if (!string.IsNullOrEmpty(folderPath))
                                        {
                                            folderLocation = folderPath;
                                        }
                                    }
                                    catch { }

                                    

                                    string displayClientMatter = string.Format("{0} - {1}", client, matter);
                                    

                                    string tagItem = wobject_id;
                                    // objData stays null because only IDs and names are known
                                    // here. The object is found later from objID and the name
                                    // fields.
                                    TagItems items = new TagItems();
                                    items.objData = null;
                                    items.objID = wobject_id;
                                    items.database = database;
                                    items.workspace = workspace;
                                    items.foldername = folder;
                                    items.client = client;
                                    items.matter = matter;
                                    AddRecentLocations2(j + 1, folderLocation, displayClientMatter, items, imgIndexValue);
                                    // j counts only the nodes actually added, so skipped or failed
                                    // records do not use up slots. With a maximum of 3, the loop
                                    // stops right after the third node is added.
                                    j++;
                                    if (j == maxLocations)
                                        break;
                                }
                                catch (System.Exception exc)
                                {
                                    Log.Add(LogSeverity.ERROR, "Error: getting the folder/ws object --> " + exc.Message + exc.StackTrace, "SendAndFile::PopulateRecentLocations()");
                                }
                            }
                        }

                        // Expanded only when at least one recent node was added, so an empty
                        // branch stays closed.
                        if (recentLocationsNode != null && recentLocationsNode.Nodes != null && recentLocationsNode.Nodes.Count > 0)
                        {
                            recentLocationsNode.Expand();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Add(LogSeverity.WARNING, "Exception: " + e.Message, "PopulateRecentLocations");
            }
        }

        /// <summary>
        /// Search Workspaces with given name
        /// </summary>
        /// <returns></returns>
        public List<IManFolder> SearchWorkspaces(String workspaceName)
        {
            // Runs a profile full-text search for workspaces across every connected session and
            // gathers all matches into one list. Errors are logged, and whatever was found before
            // the error is returned, which may be an empty list.
            List<IManFolder> foundFolders = new List<IManFolder>();
            IManFolders folders = null;

            Log.Add(LogSeverity.INFO, "Search Workspaces...", "SendAndFile::SearchWorkspaces");
            try
            {
                if (dms != null)
                {
                    IManDMS idms = dms.GetDMS;
                    if (idms != null)
                    {
                        foreach (IManSession session in idms.Sessions)
                        {
                            // Reset on each pass, so a session whose search fails or is skipped
                            // does not add the previous session's results again.
                            folders = null;

                            if (session != null && session.Connected == true)
                            {
                                Log.Add(LogSeverity.INFO, "Valid dms object and session", "SendAndFile::SearchWorkspaces");
                                Log.Add(LogSeverity.INFO, "Checking client-matter fields...", "SendAndFile::SearchWorkspaces");
                                string client = "";
                                string matter = "";

                                #region Bug#: 5601 -  Add client/matter field in sub-flyout
                                // The alias text may end in a " <...>" part. Only the text before
                                // " <" is kept and trimmed, so "Client <c1>" gives "Client". Text
                                // without both brackets is just trimmed. The values are only
                                // logged.
                                string clientText = CLIENT_ALIAS;
                                int openBracketPos = clientText.IndexOf(" <");
                                int closeBracketPos = clientText.IndexOf('>');

                                if (openBracketPos >= 0 && closeBracketPos >= 0)
                                {
                                    client = clientText.Substring(0, openBracketPos);
                                    client = client.Trim();
                                }
                                else
                                {
                                    client = clientText.Trim();
                                }
                                #endregion

                                if (MATTER_ALIAS.Length > 0)
                                {
                                    #region Bug#: 5601 -  Add client/matter field in sub-flyout
                                        string matterText = MATTER_ALIAS;
                                        openBracketPos = matterText.IndexOf(" <");
                                        closeBracketPos = matterText.IndexOf('>');

                                        if (openBracketPos >= 0 && closeBracketPos >= 0)
                                        {
                                            matter = matterText.Substring(0, openBracketPos);
                                            matter = matter.Trim();
                                        }
                                        else
                                        {
                                            matter = matterText.Trim();
                                        }
                                    #endregion
                                }

                                Log.Add(LogSeverity.INFO, "get client-matter fields..." + client + matter, "SendAndFile::SearchWorkspaces");

                                IManProfileSearchParameters profSearch = idms.CreateProfileSearchParameters();
                                IManWorkspaceSearchParameters wsSearch = idms.CreateWorkspaceSearchParameters();

                                string fullSearch = string.Empty;
                                // FILE_TARGET wraps the name so workspaces with custom names are
                                // matched. When the name is empty, an empty full-text criterion is
                                // passed.
                                if (workspaceName != "")
                                {
                                    fullSearch = string.Format("FILE_TARGET: ({0})", workspaceName); // We need FILE_TARGET in order to search worksapce with custom names.
                                }
                                profSearch.AddFullTextSearch(fullSearch, imFullTextSearchLocation.imFullTextSearchLocationDocProfile);

                                #region BUG#: 5316
                                

                                // A language key of "*" adds no language filter. Any other key
                                // limits matches to that language.
                                if (string.Compare(m_selectedLangKey, "*", StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    profSearch.Add(imProfileAttributeID.imProfileAttributeLanguage, m_selectedLangKey);
                                    
                                }
                                Log.Add(LogSeverity.INFO, "Selected Language :  " + m_selectedLangKey, "SendAndFile::SearchWorkspaces");
                                #endregion
                            
                                Log.Add(LogSeverity.INFO, "FullTextSearch " + fullSearch, "SendAndFile::SearchWorkspaces");                                
                                Log.Add(LogSeverity.INFO, "Selected database list...", "SendAndFile::SearchWorkspaces");
                                ManStrings databases = new ManStringsClass();
                                // Only selected databases that exist on this session's server are
                                // searched, and each name is added once. A database selected on
                                // another server is left out here and picked up by its own
                                // session.
                                for (int i = 0; i < SELECTED_DATABASES.Count; i++)
                                {
                                    IManDatabase selectedDB = (IManDatabase)SELECTED_DATABASES[i];
                                    if (selectedDB != null)
                                    {
                                        IManSession ses = session;
                                        if (IsDatabaseExistsForCurrentServer(ref ses, selectedDB.Name, selectedDB.Session.ServerName))
                                        {
                                            if (databases.Contains(selectedDB.Name) == false)
                                            {
                                                databases.Add(selectedDB.Name);
                                            }
                                            Log.Add(LogSeverity.INFO, "Database name exists for current session...Adding " + selectedDB.Name + " into databases list...", "SendAndFile::SearchWorkspaces");
                                        }
                                        Log.Add(LogSeverity.INFO, selectedDB.Name, "SendAndFile::SearchWorkspaces");
                                    }
                                }


                                // The session's row limit is saved, replaced with the registry
                                // maximum (100 when there is no registry), and restored after the
                                // search. The inner catch makes sure the restore runs even when
                                // the search throws.
                                int cmp = session.MaxRowsForSearch;

                                if (registry == null)
                                {
                                    session.MaxRowsForSearch = 100;
                                }
                                else
                                {
                                    session.MaxRowsForSearch = registry.getMaximumSearchResults();
                                }

                                Log.Add(LogSeverity.INFO, "Calling SearchProfiledFolders...", "SendAndFile::SearchWorkspaces");
                                try
                                {
                                    // With no matching databases on this session, no search runs
                                    // and folders stays null.
                                    if (databases.Count > 0)
                                    {
                                        folders = session.WorkArea.SearchProfiledFolders(databases, profSearch, (IManFolderSearchParameters)wsSearch);
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    Log.Add(LogSeverity.ERROR, "###Error: " + e.Message, "SendAndFile::SearchWorkspaces");
                                }

                                session.MaxRowsForSearch = cmp;


                                if (folders != null && folders.Count > 0)
                                {
                                    foreach (IManFolder ws in folders)
                                    {
                                         foundFolders.Add(ws);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Add(LogSeverity.ERROR, "###Exception: " + e.Message + e.StackTrace, "SendAndFile::SearchWorkspaces");
            }
            return foundFolders;
        }


        /// <summary>
        /// Search folders with given name
        /// </summary>
        /// <returns></returns>
        public List<IManFolder> SearchFoldersEx(String strQuery)
        {
            // Searches folders by name across all connected sessions and keeps only results whose
            // type is a workspace folder or a folder shortcut. Session handling, the database
            // filter and the row-limit save and restore work as in SearchWorkspaces.
            List<IManFolder> foundFolders = new List<IManFolder>();
            IManFolders folders = null;
            IManFolderSearchParameters folderParams = null;

            Log.Add(LogSeverity.INFO, "Search folders...", "SendAndFile::SearchFoldersEx");
            try
            {
                if (dms != null)
                {
                    IManDMS idms = dms.GetDMS;
                    if (idms != null)
                    {
                        foreach (IManSession session in idms.Sessions)
                        {
                            folders = null;

                            if (session != null && session.Connected == true)
                            {
                                Log.Add(LogSeverity.INFO, "Valid dms object and session", "SendAndFile::SearchFoldersEx");

                                folderParams = session.DMS.CreateFolderSearchParameters();
                                
                                // '*' in the query becomes '%', then the query is wrapped in '*'.
                                // For example, "tax*plan" becomes "*tax%plan*", so the name can
                                // match anywhere.
                                string folderQuery = strQuery.Replace('*', '%');
                                
                                folderQuery = "*" + folderQuery + "*";

                                folderParams.Add(imFolderAttributeID.imFolderAttributeName, folderQuery);
                                
                                ManStrings databases = new ManStringsClass();
                                for (int i = 0; i < SELECTED_DATABASES.Count; i++)
                                {
                                    IManDatabase selectedDB = (IManDatabase)SELECTED_DATABASES[i];
                                    if (selectedDB != null)
                                    {
                                        IManSession ses = session;
                                        if (IsDatabaseExistsForCurrentServer(ref ses, selectedDB.Name, selectedDB.Session.ServerName))
                                        {
                                            if (databases.Contains(selectedDB.Name) == false)
                                            {
                                                databases.Add(selectedDB.Name);
                                            }
                                            Log.Add(LogSeverity.INFO, "Database name exists for current session...Adding " + selectedDB.Name + " into databases list...", "SendAndFile::SearchFoldersEx");
                                        }
                                        Log.Add(LogSeverity.INFO, selectedDB.Name, "SendAndFile::SearchFoldersEx");
                                    }
                                }


                                int cmp = session.MaxRowsForSearch;

                                if (registry == null)
                                {
                                    session.MaxRowsForSearch = 100;
                                }
                                else
                                {
                                    session.MaxRowsForSearch = registry.getMaximumSearchResults();
                                }

                                Log.Add(LogSeverity.INFO, "Calling SearchProfiledFolders...", "SendAndFile::SearchFoldersEx");
                                try
                                {
                                    if (databases.Count > 0)
                                    {
                                        folders = session.WorkArea.SearchFolders(databases, folderParams);
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    Log.Add(LogSeverity.ERROR, "###Error: " + e.Message, "SendAndFile::SearchFoldersEx");
                                }

                                // Restored whether or not SearchFolders threw, so the session's
                                // own row limit does not leak into later searches.
                                session.MaxRowsForSearch = cmp;


                                if (folders != null && folders.Count > 0)
                                {
                                    foreach (IManFolder ws in folders)
                                    {
                                        IManObjectType objType = ws.ObjectType;
                                        // Other folder types returned by the search are dropped.
                                        if (objType.SupportsType(imObjectType.imObjectType_WS_Folder) == true || objType.SupportsType(imObjectType.imObjectType_FolderShortcut) == true)
                                        {
                                            foundFolders.Add(ws);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Add(LogSeverity.ERROR, "###Exception: " + e.Message + e.StackTrace, "SendAndFile::SearchFoldersEx");
            }
            return foundFolders;
        }

        /// <summary>
        /// Returns true when this session has a database with the given name (case-insensitive)
        /// whose session server name also matches, ignoring case. Any exception is logged and the
        /// result is false.
        /// </summary>
        private bool IsDatabaseExistsForCurrentServer(ref IManSession session, string databaseName, string serverName)
        {
            bool bVal = false;
            try
            {
                // Must be one based index
                for (int i = 1; i <= session.Databases.Count; i++)
                {
                    // The DMS collection is one-based, so the loop runs from 1 to Count inclusive.
                    // A zero-based loop would skip the last database.
                    IManDatabase testDB = session.Databases.ItemByIndex(i);
                    if (testDB != null)
                    {
                        if (string.Compare(testDB.Name, databaseName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (serverName.ToUpper() == testDB.Session.ServerName.ToUpper())
                            {
                                bVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Add(LogSeverity.ERROR, "###Exception: " + e.Message + e.StackTrace, "SendAndFile::IsDatabaseExistsForCurrentServer");
            }
            return bVal;
        }

        /// <summary>
        /// Pair with EndUpdate around batches of node inserts so the tree redraws once. Each call
        /// is skipped when the tree is null.
        /// </summary>
        public void BeginUpdate()
        {
            if (advTreeWorkSpaceLocations != null)
            {
                advTreeWorkSpaceLocations.BeginUpdate();
            }
        }

        public void EndUpdate()
        {
            if (advTreeWorkSpaceLocations != null)
            {
                advTreeWorkSpaceLocations.EndUpdate();
            }
        }

        //Populate Browse locations - sub folder node
        public System.Collections.Generic.List<IManFolder> SearchSubFolders(ref Node parentTreeNode, IManFolder parentIManFolder, string searchText, bool multiLevel)
        {
            // Expands a folder's subtree along a path typed by the user. The first segment of
            // searchText, split on '\' or '/', is matched as a case-insensitive prefix of
            // subfolder names. The rest of the text is passed on recursively. Matching nodes are
            // added to the tree as it goes.
            System.Collections.Generic.List<IManFolder> foundFolders = new System.Collections.Generic.List<IManFolder>();
            try
            {
                IManFolders folders = parentIManFolder.SubFolders;
                CManObjectSort sortObj = new CManObjectSort();
                // The subfolders are sorted only when there are at least two, so sibling nodes are
                // added in sorted order.
                if (folders != null && folders.Count > 1)
                {
                    folders.Sort(sortObj);
                }
                if (searchText != "")
                {
                    string wordSplitted = "";
                    string splitchars = @"\/";
                    string[] splittedWord = searchText.Split(splitchars.ToCharArray());
                    string newStr = "";
                    // For "Cor/Let/Mail", wordSplitted is "Cor" and newStr is "Let/Mail". The
                    // remainder keeps its later separators for the next level.
                    if (splittedWord != null && splittedWord.Length > 1)
                    {
                        wordSplitted = splittedWord[0];
                        newStr = searchText.Substring(wordSplitted.Length + 1);
                    }
                    else
                    {
                        wordSplitted = splittedWord[0];
                    }
                    Node parentNode = null;
                    foreach (IManFolder folder in folders)
                    {
                        String folderName = folder.Name;
                        if (folderName.StartsWith(wordSplitted, true, null) == true)
                        {
                            // The parent's own node is created lazily on the first match, so a
                            // parent with no matching child adds nothing to the tree.
                            if (parentNode == null)
                            {
                                parentNode = PopulateSubfolders(ref parentTreeNode, ref parentIManFolder, multiLevel);
                            }
                            // On the last segment, each match gets its own node and is added to
                            // the returned list. On earlier segments, only the recursive call
                            // runs, and its returned list is not kept here.
                            if (splittedWord.Length == 1)
                            {
                                IManFolder tmpParentFolder = folder;
                                Node ndOut = PopulateSubfolders(ref parentNode, ref tmpParentFolder, multiLevel);
                                if (ndOut != null)
                                    ndOut.EnsureVisible();

                                foundFolders.Add(folder);
                            }
                            else
                            {
                                SearchSubFolders(ref parentNode, folder, newStr, multiLevel);
                            }
                        }
                    }
                }
                else
                {
                    if (searchText == "")
                    {
                        // Empty search text returns every subfolder and adds the parent's node,
                        // expanded and scrolled into view. A null SubFolders collection throws
                        // here and ends in the catch with the list found so far.
                        foreach (IManFolder folder in folders)
                        {
                            foundFolders.Add(folder);
                        }

                        IManFolder tmpParentFolder = parentIManFolder;
                        Node parentNode = PopulateSubfolders(ref parentTreeNode, ref tmpParentFolder, multiLevel);
                        if (parentNode != null)
                        {
                            parentNode.Expand();
                            parentNode.EnsureVisible();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Add(LogSeverity.ERROR, "###Exception: " + e.Message + e.StackTrace, "SendAndFile::SearchSubFolders");
            }
            return foundFolders;
        }

        /// <summary>
        /// Builds one tree node for a folder, but only when its database is listed in
        /// registry.Databases, and returns it. Otherwise it returns null. bSearchWorkspace picks
        /// both the label (the folder name, or the full display path when false) and which object
        /// supplies the node's icon.
        /// </summary>
        public Node PopulateSubfolders(ref Node parentNode, ref IManFolder folder, bool multiLevel, bool bSearchWorkspace = true)
        {
            Node newNode = null;

            string folderNode = "";
            IManDatabase db = folder.Database;
            IManWorkspace workspace = folder.Workspace; 

            // The textbox client and matter values are used only when the folder has no workspace.
            // Otherwise the workspace's custom1 and custom2 attributes replace them.
            string client = textBoxClient.Text;

            string matter = textBoxMatter.Text;

            if (workspace != null)
            {
                client = (string)workspace.GetAttributeValueByID(custom1);
                matter = (string)workspace.GetAttributeValueByID(custom2);
            }

            string clientmatter = string.Format("{0} - {1}",client, matter);
            IManDatabase database = folder.Database;
            if (database != null)
            {
                if (registry.Databases.ContainsKey((object)database.Name.ToUpper()) == true)
                {
                    #region Bug#:5795 File as Private
                    String ext = ".FID";
                    if (fileAsPrivate)
                        ext = ".FIDX";
                    #endregion
                    string tagItem = registry.Databases[(object)database.Name.ToUpper()].ToString() + ext + folder.FolderID;

                    #region bug#: 5795 - Default Filing locations doesn't function as expected.
                    IManObject displayNameObject = null;
                    // A shortcut takes its icon from the workspace online and from itself offsite.
                    // With bSearchWorkspace false, the workspace is used when there is one. Every
                    // other case uses the folder.
                    if (folder.ObjectType.ObjectType == imObjectType.imObjectType_FolderShortcut)
                    {
                        if (OffSite == false)
                        {
                            displayNameObject = workspace;
                        }
                        else
                        {
                            displayNameObject = folder;
                        }
                    }
                    else if (bSearchWorkspace == false)
                    {
                        if (workspace != null)
                            displayNameObject = workspace;
                        else
                            displayNameObject = folder;
                    }
                    else
                    {
                        displayNameObject = folder;
                    }
                    #endregion

                    if(bSearchWorkspace)
                    {
                        folderNode = folder.Name;
                    }
                    else
                    {
                        folderNode = GetDisplayPath(folder, database);
                    }

                    #region bug#: 5795 - Default Filing locations doesn't function as expected.
                    newNode = AddClientMatterLocations2(ref parentNode, folderNode, clientmatter, tagItem, folder, displayNameObject, multiLevel);
                    #endregion
                }
            }

            // Online, the COM reference held in db is released as soon as the node is built.
            // Offsite it is left alone.
            if (OffSite == false)
            {
                if (db != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(db);
                    db = null;
                }
            }
            return newNode;
        }

        /// <summary>
        /// Clears every node and then calls RemoveSortingSupport, so the tree starts empty before
        /// it is filled again.
        /// </summary>
        public void ClearAdvTreeWorkSpaceLocations()
        {
            advTreeWorkSpaceLocations.Nodes.Clear();
            RemoveSortingSupport();
        }

        /// <summary>
        /// Adds a single browse location at the tree root, since the parent passed in is null. It
        /// then selects the first root node and gives the tree focus. If the folder's database is
        /// not registered, no node is added; an existing first node is still selected.
        /// </summary>
        private void FillBrowseLocationsTreeView(string folderLocation, string clientAlias, string matterAlias, string folderID, IManFolder folder, IManObject imageIndexObject)
        {
            Node newNode = null;
            AddBrowseLocations2(ref newNode, folderLocation, clientAlias, matterAlias, folderID, folder, imageIndexObject);

            if (advTreeWorkSpaceLocations.Nodes.Count > 0)
            {
                advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.Nodes[0];
                advTreeWorkSpaceLocations.Select();
            }
        }
    }
}
