/*
 * A search-result grid in which each row's column-0 cell Tag holds either an object ID or a marker
 * string ("ShowAll", "IUS", "NoResults" or empty). Mouse and keyboard handlers collect the tags of
 * the selected rows and check whether any of them resolves to a workspace. They then rebuild a
 * context menu from a command manager loaded from one of two registry paths, first filling a
 * ContextItems bag that every command is initialized with. Clicking a menu item or pressing Enter
 * runs a command, and may then open documents, start check-in monitoring, and refresh or remove
 * rows. State is shared through the static Common class (session, DMS object, selectedworkspace,
 * bCanShutDown) and through the _ContextItems field, which ties the last menu build to later
 * clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SourceGrid2;
using SourceGrid2.VisualModels;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.Cells.Real;

using System.Drawing;
using WorkSiteExpressSearch;
using WorkSiteExpressSearch.Properties;
using Microsoft.Win32;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Jaldenex.Worksite.Search;

namespace WSExpressSearch
{
    /// <summary>
    /// Row order matters here: handlers look rows up by index, and column 0 of every result row
    /// must carry a string Tag, because each tag is cast with (string) and then its Length is read.
    /// </summary>
    public class ResultGrid : Grid
    {
        /// <summary>
        /// Releases the native icon handle taken from a command's SmallIcon once
        /// InsertSingleLevelMenuItem has copied it into a managed bitmap.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int DestroyIcon(IntPtr handle);

        /// <summary>
        /// Rebuilt by each SetAllContextItems call. menuItem_Click later reads "IManExt.Refresh"
        /// from it and passes it to OpenDocumentIfNecessary and RefreshSelectedItems, so it must
        /// match the menu the user clicked in.
        /// </summary>
        ContextItems _ContextItems;
        /// <summary>
        /// Raised from OnGridKeyDown when the user presses Ctrl+Alt+W without Shift.
        /// </summary>
        public event EventHandler ExpandQueryBuilderEvent;

        
        public SDCommandManager _commandMgr;

        /// <summary>
        /// A plain Enter runs ExecuteEnterKey; Enter combined with Shift, Ctrl or Alt does nothing
        /// here. Ctrl+Alt+W without Shift raises ExpandQueryBuilderEvent. All exceptions are
        /// swallowed.
        /// </summary>
        public override void OnGridKeyDown(KeyEventArgs e)
        {
            try
            {
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.Return:
                        bool shift = ((e.Modifiers & Keys.Shift) == Keys.Shift);
                        bool alt = ((e.Modifiers & Keys.Alt) == Keys.Alt);
                        bool control = ((e.Modifiers & Keys.Control) == Keys.Control);

                        if (!control && !alt && !shift)
                            ExecuteEnterKey();
                        break;

                }
                if (e.KeyCode == Keys.W && e.Control && !e.Shift && e.Alt)
                {
                    if (ExpandQueryBuilderEvent != null)
                        ExpandQueryBuilderEvent(this, e);
                }
            }
            catch { }
            // Called outside the try, so the base grid's key handling still runs even if
            // ExecuteEnterKey or an event subscriber threw.
            base.OnGridKeyDown(e);
        }

        /// <summary>
        /// Unlike OnGridKeyDown, Enter is handled here whatever the modifiers. Any other key goes
        /// to the grid's own key processing, and then the context menu is rebuilt for the new
        /// selection.
        /// </summary>
        public void ExecuteKeyDownEvent(KeyEventArgs e)
        {
            try
            {
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.Return:
                        ExecuteEnterKey();
                        break;

                    default:
                        this.ProcessSpecialGridKey(e);
                        // GetDefaultCommand reads the first item of the current strip, so the menu
                        // is rebuilt after the selection moves; otherwise a later Enter would run
                        // the command built for the previous rows.
                        RefreshContextItems();
                        break;
                }
            }
            catch { }

        }
        /// <summary>
        /// A single right click, or a left click with Shift held, builds a context menu for the
        /// selected rows.
        /// </summary>
        public override void OnGridMouseDown(MouseEventArgs e)
        {
            try
            {
                // The base handler runs first, so Selection.SelectedRows already reflects this
                // click when it is read below.
                base.OnGridMouseDown(e);
                if (e.Button == MouseButtons.Right)
                {
                    int iClicks = e.Clicks;
                    if (ContextMenuStrip != null)
                    {
                        ContextMenuStrip.Dispose();
                    }

                    if (iClicks == 1)
                    {
                        RowInfo[] rowinformation = Selection.SelectedRows;
                        System.Collections.ArrayList tags = new System.Collections.ArrayList();

                        // For the zero-based array returned here this equals its length. With
                        // three selected rows the upper bound is 2 and the lower bound is 0,
                        // giving 3; an empty selection gives -1 - 0 + 1 = 0.
                        int sz = (rowinformation.GetUpperBound(0) - rowinformation.GetLowerBound(0) + 1);
                        bool bWorkspaceSearch = false;
                        bool bShowUncheckin = false;


                        for (int i = 0; i < sz; i++)
                        {
                            int row = rowinformation[i].Index;
                            string tag = (string)this[row, 0].Tag;

                            // Rows with an empty tag carry no object and are skipped.
                            if (tag.Length == 0)
                                continue;
                            // The "ShowAll" marker stops the scan. Any tags already collected are
                            // cleared below, so the menu is built with an empty list.
                            if (tag == "ShowAll")
                            {
                                bShowUncheckin = true;
                                break;

                            }
                            IManWorkspace selectedworkspace = null;
                            try
                            {
                                // The lookup is only a probe. Failures are swallowed and count as
                                // non-workspace, and one workspace anywhere in the selection
                                // switches the whole menu to workspace mode.
                                selectedworkspace = Common.DMSObject.GetObjectByID(tag) as IManWorkspace;
                            }
                            catch { }
                            if (selectedworkspace != null)
                                bWorkspaceSearch = true;
                            tags.Add(tag);
                        }

                        // Example: with rows [doc, ShowAll] selected, tags is [doc] and the flag
                        // is set, so the list is cleared and ShowContextMenus gets an empty list.
                        // With ShowAll selected alone, tags is empty and no menu is built.
                        if (tags.Count == 0)
                            return;
                        if (bShowUncheckin == true)
                            tags.Clear();
                        ShowContextMenus(tags, bWorkspaceSearch);
                    }
                }

                else if(e.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // When user clicks the left button with shift key, do the same as right click.
                    // So copied the same code
                    RowInfo[] rowinformation = Selection.SelectedRows;
                    System.Collections.ArrayList tags = new System.Collections.ArrayList();

                    int sz = (rowinformation.GetUpperBound(0) - rowinformation.GetLowerBound(0) + 1);
                    bool bWorkspaceSearch = false;
                    bool bShowUncheckin = false;


                    for (int i = 0; i < sz; i++)
                    {
                        int row = rowinformation[i].Index;
                        string tag = (string)this[row, 0].Tag;

                        if (tag.Length == 0)
                            continue;
                        if (tag == "ShowAll")
                        {
                            bShowUncheckin = true;
                            break;

                        }
                        IManWorkspace selectedworkspace = null;
                        try
                        {
                            selectedworkspace = Common.DMSObject.GetObjectByID(tag) as IManWorkspace;
                        }
                        catch { }
                        if (selectedworkspace != null)
                            bWorkspaceSearch = true;
                        tags.Add(tag);
                    }

                    if (tags.Count == 0)
                        return;
                    if (bShowUncheckin == true)
                        tags.Clear();
                    // Same menu construction as the right-click branch above.
                    ShowContextMenus(tags, bWorkspaceSearch);

                }
            }
            catch
            {
                // Any failure while collecting tags or building the menu is only logged; no menu
                // change is guaranteed.
                WSLogger.LogMsg("ERROR: Right click event failed");
            }

        }

        /// <summary>
        /// Replaces the grid's ContextMenuStrip with a fresh one and fills it. The image scaling
        /// size matches the small-icon size that command icons come from, so they are drawn without
        /// rescaling.
        /// </summary>
        void ShowContextMenus(System.Collections.ArrayList list, bool bWorkspaceSearch)
        {
            try
            {
                if (ContextMenuStrip != null)
                {
                    ContextMenuStrip.Dispose();
                }
                ContextMenuStrip = new ContextMenuStrip();
                ContextMenuStrip.ImageScalingSize = SystemInformation.SmallIconSize;
                SetAllContextItems(list, bWorkspaceSearch);
            }
            catch (Exception e)
            {
                WSLogger.LogMsg("ERROR:Error in ShowContext Menus: " + e.Message);
            }
        }

        /// <summary>
        /// Returns the ICommand stored in the Tag of the strip's first item. It returns null when
        /// there is no strip, when the strip is empty, or when the first item is not a menu item
        /// (for example a separator). ExecuteEnterKey, OpenDocuments and ExecuteWorkspaceDefaultCmd
        /// rely on this, so the menu must already have been built for the current selection.
        /// </summary>
        public ICommand GetDefaultCommand()
        {
            ICommand dCmd = null;
            try
            {
                if (ContextMenuStrip != null && ContextMenuStrip.Items.Count > 0)
                {
                    ToolStripMenuItem menuItem = ContextMenuStrip.Items[0] as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        dCmd = menuItem.Tag as ICommand;
                    }
                }
            }
            catch { }
            return dCmd;
        }

        /// <summary>
        /// Builds the context bag in stages: search terms, then the selected objects (document mode
        /// or workspace mode), then session and DMS entries. It then loads the command set,
        /// initializes each command against the bag, and turns the commands into menu items in load
        /// order.
        /// </summary>
        public void SetAllContextItems(ArrayList list, bool bWorkspaceSearch)
        {
            try
            {
                // Cleared so a workspace from an earlier selection cannot leak into this menu.
                // Only the workspace branch sets it again, to the first object that resolves.
                Common.selectedworkspace = null;
                _ContextItems = new ContextItemsClass();
                if (_ContextItems == null)
                    return;

                // Add SearchTerms
                if ((Common._imanDocuments != null) && (Common.FullTextFound == true))
                {
                    IManSearchTermsContainer imSearchTerms = Common._imanDocuments as IManSearchTermsContainer;
                    if (imSearchTerms != null)
                    {
                        ManStrings terms = imSearchTerms.SearchTerms;
                        _ContextItems.Add("SearchTerms", terms);
                    }
                }

                // Add context items
                bool bNRTDocumentsForContextItems = true;
                IManSession session = Common.Session as IManSession;
                DispatchWrapper[] selectedObjects = null;
                List<DispatchWrapper> objectDocuments = new List<DispatchWrapper>();

                /// If it is not workspace search
                if (bWorkspaceSearch == false)
                {
                    int nCount = 0;
                    for (int i = 0; i < list.Count; i++)
                    {
                        string tag = (string)list[i];
                        object strDocument = session.DMS.GetObjectBySID(tag);
                        if (strDocument != null)
                        {
                            objectDocuments.Add(new DispatchWrapper(strDocument));
                            nCount += 1;
                        }
                    }
                    if (objectDocuments.Count > 0)
                    {
                        selectedObjects = new DispatchWrapper[objectDocuments.Count];
                        objectDocuments.CopyTo(selectedObjects);
                    }

                    // Both keys receive the same array, which is null when no tag resolved.
                    if (list.Count > 0)
                    {
                        _ContextItems.Add(ContextItemNames.strSelectedNRTDocuments, selectedObjects);
                        _ContextItems.Add(ContextItemNames.SelectedIManObjects, selectedObjects);
                    }
                }
                else
                {
                    int nCount = 0;
                    // Workspace mode: the first object that resolves is remembered in
                    // Common.selectedworkspace; the file-open path in menuItem_Click later casts
                    // it to IManWorkspace.
                    for (int i = 0; i < list.Count; i++)
                    {
                        string tag = (string)list[i];
                        object strDocument = session.DMS.GetObjectBySID(tag);
                        if (strDocument != null)
                        {
                            if (nCount == 0)
                                Common.selectedworkspace = strDocument;
                            objectDocuments.Add(new DispatchWrapper(strDocument));
                            nCount += 1;
                        }
                    }
                    if (objectDocuments.Count > 0)
                    {
                        selectedObjects = new DispatchWrapper[objectDocuments.Count];
                        objectDocuments.CopyTo(selectedObjects);
                    }

                    _ContextItems.Add(ContextItemNames.SelectedIManObjects, selectedObjects);

                    // With exactly one object, a folder swaps the plural SelectedIManObjects entry
                    // for folder and single-object entries. Otherwise only a folder entry is
                    // added, which the `as` cast makes null when the workspace is not an
                    // IManFolder. With zero or several objects the session entries below are
                    // skipped.
                    if (objectDocuments.Count == 1)
                    {
                        if (objectDocuments[0].WrappedObject is IManFolder)
                        {
                            _ContextItems.Remove(ContextItemNames.SelectedIManObjects);
                            IManFolder imanFolder = Common.selectedworkspace as IManFolder;
                            _ContextItems.Add(ContextItemNames.SelectedFolderObject, imanFolder);
                            _ContextItems.Add(ContextItemNames.SelectedIManObject, new UnknownWrapper(objectDocuments[0].WrappedObject));
                        }
                        else
                        {
                            IManFolder imanFolder = Common.selectedworkspace as IManFolder;
                            _ContextItems.Add(ContextItemNames.SelectedFolderObject, imanFolder);
                        }
                    }
                    else
                        bNRTDocumentsForContextItems = false;

                    // Added in every workspace-mode build, whatever the number of selected
                    // objects.
                    _ContextItems.Add(ContextItemNames.MultiplSelection, true);

                }
               
                // Met in document mode whenever the list is non-empty. In workspace mode it is met
                // only when exactly one object resolved.
                if (list.Count > 0 & bNRTDocumentsForContextItems == true)
                {
                    _ContextItems.Add(ContextItemNames.NRTDMS, Common.DMSObject);
                    _ContextItems.Add(ContextItemNames.strIMANDMS, Common.DMSObject as IManDMS);
                    _ContextItems.Add(ContextItemNames.SelectedIManSession, session);
                    _ContextItems.Add(ContextItemNames.strNRTSession, Common.Session);

                    // Stores the grid's window handle narrowed to Int32 under the "ParentWindow"
                    // key.
                    _ContextItems.Add("ParentWindow", Handle.ToInt32());

                    

                    // The array always holds the single current session. The loop wraps each
                    // element in DispatchWrapper, so the entry is passed as an array of dispatch
                    // wrappers rather than a bare object.
                    object[] NRTsessions = { Common.Session };
                    if (NRTsessions != null && NRTsessions.Length > 0)
                    {
                        int i = 0;
                        DispatchWrapper[] NRTdispatchSessions = new DispatchWrapper[NRTsessions.Length];
                        foreach (object NRTsession in NRTsessions)
                        {
                            NRTdispatchSessions[i] = new DispatchWrapper(NRTsession);
                            i++;
                        }
                        _ContextItems.Add(ContextItemNames.SelectedNRTSessions, NRTdispatchSessions);
                    }
                }

                // Document selections load the right-click command set and workspace selections
                // load the workspace command set; both paths come from Common.
                CommandMgr mgr = new CommandMgrClass();
                if (mgr == null)
                    return;

                /// If it is not worspsace search
                if (bWorkspaceSearch == false)
                    mgr.Load(Common.RightClickMenuPath);
                else
                    mgr.Load(Common.workspaceRegistryPath);
                // For each command, type and menu text are read first, then Initialize and Update
                // run against the bag, so the Status read in InsertSingleLevelMenuItem reflects
                // the current selection.
                IEnumerator cmds = mgr.Commands.GetEnumerator();
                int menuId = 0;

                while (cmds.MoveNext())
                {
                    ICommand spICommand = (ICommand)cmds.Current;
                    CommandType type = spICommand.Type;
                    String menuText = spICommand.MenuText;
                    spICommand.Initialize(_ContextItems);
                    spICommand.Update();

                    // Set after Update so the refresh cannot re-enable it. The file-open command
                    // is disabled whenever more than one workspace-mode tag is selected.
                    if ((bWorkspaceSearch == true) && (list.Count> 1))
                    {
                        if (spICommand.Name == "IManExt2.IManFileOpenCmd")
                            spICommand.Status = (int)CommandStatus.DISABLED;
                    }

                    switch (type)
                    {
                        case CommandType.SINGLE_LEVEL:
                            string singleCommandText = menuText;
                            // Single-level text is resolved when "IDS_MENUTEXT" appears anywhere
                            // in it, but multi-level text only when it starts with it. For
                            // example, "Send IDS_MENUTEXT_X" is resolved only as a single-level
                            // item.
                            if (singleCommandText.Contains("IDS_MENUTEXT"))
                                singleCommandText = Common.GetCustomizedMenuText(singleCommandText);
                            InsertSingleLevelMenuItem(null, spICommand, ref menuId, singleCommandText);
                            break;
                        case CommandType.SEPARATOR:

                            ToolStripSeparator separator = new ToolStripSeparator();
                            ContextMenuStrip.Items.Add(separator);
                            break;

                        case CommandType.MULTI_LEVEL:
                            string multipleCommandText = menuText;
                            if (multipleCommandText.IndexOf("IDS_MENUTEXT") == 0)
                                multipleCommandText = Common.GetCustomizedMenuText(multipleCommandText);
                            ToolStripMenuItem item = new ToolStripMenuItem(multipleCommandText);
                            InsertMultiLevelMenuItem(item, spICommand, ref menuId);
                            ContextMenuStrip.Items.Add(item);
                            break;
                    }
                }
                // Appended after all commands so the strip already has an item at index 0 and the
                // insert at index 1 is valid.
                if (bWorkspaceSearch == true)
                    AppendSearchDocumentsMenu(ContextMenuStrip, list);
            }
            catch (Exception e)
            {
                WSLogger.LogMsg("ERROR:Error in SetAllContextItems: " + e.Message);
            }

        }

        /// <summary>
        /// Inserting at index 1 twice puts the separator before the new item, giving [first
        /// command, separator, IDS_SEARCH_DOCUMENTS item, rest...]. The first command stays at
        /// index 0 for GetDefaultCommand. The item is enabled only when exactly one tag is
        /// selected.
        /// </summary>
        void AppendSearchDocumentsMenu(ContextMenuStrip strip, System.Collections.ArrayList list)
        {
            try
            {
                ToolStripMenuItem subItem = new ToolStripMenuItem(LocalizableResources.IDS_SEARCH_DOCUMENTS);

                if ((list.Count == 0) || (list.Count > 1))
                {
                    subItem.Enabled = false;

                }

                subItem.Click += new System.EventHandler(this.menuMiner_Click);
                strip.Items.Insert(1, subItem);
                ToolStripSeparator separator = new ToolStripSeparator();
                strip.Items.Insert(1, separator);

                
            }
            catch { }
        }

        public event EventHandler SearchDocumentEvent;
        /// <summary>
        /// Forwards a click on the IDS_SEARCH_DOCUMENTS item to SearchDocumentEvent subscribers.
        /// </summary>
        void menuMiner_Click(object sender, EventArgs e)
        {
            if (SearchDocumentEvent != null)
            {
                SearchDocumentEvent(this, e);

            }
        }

        // This method is called when you click on the menu with the 
        // corresponding command
        void menuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate that the sender is a menu
                if (sender is ToolStripMenuItem)
                {	// Get the command associated with this menu
                    // The Tag was set to the command by InsertSingleLevelMenuItem.
                    ICommand spICommand = (ICommand)((ToolStripMenuItem)sender).Tag;
                    Cursor cursor = Cursor;
                    Cursor = Cursors.WaitCursor;
                    bool flag = false;
                    if (spICommand != null)
                    {
                        // Held false while the command runs. It is set back to true at the end of
                        // this method or in its catch.
                        Common.bCanShutDown = false;
                        try
                        {
                            // For the file-open command, RecentDatabasesNotification decides
                            // first. When it returns true, flag blocks both Execute and
                            // OpenDocumentIfNecessary. When it returns false, the workspace is
                            // recorded as recent and its location is written to the registry.
                            if (spICommand.Name == "IManExt2.IManFileOpenCmd")
                            {
                                IManWorkspace selectedwrk = (IManWorkspace)Common.selectedworkspace;
                                flag = SDCommandManager.RecentDatabasesNotification(selectedwrk);
                                if (flag == false)
                                {
                                    AddToRecentWorkspaces(selectedwrk);
                                    RegistryKey subKey = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExt\\BrowseDlg\\Last Location", true);
                                    if (subKey == null)
                                    {
                                        subKey = Registry.CurrentUser.CreateSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExt\\BrowseDlg\\Last Location");
                                    }
                                    if (subKey != null)
                                    {
                                        IManSession session = (IManSession)Common.Session;
                                        // The stored path is a backslash, the recent-workspaces
                                        // folder ID, a backslash, then the workspace ID. For IDs
                                        // R1 and W9 this gives "\R1\W9".
                                        string path = @"\";
                                        path += session.WorkArea.RecentWorkspaces.ObjectID;
                                        path += "\\";
                                        path += selectedwrk.ObjectID;
                                        subKey.SetValue("Path", path);
                                        subKey.Close();
                                    }
                                }
                            }

                            if (flag == false)
                            {
                                spICommand.Execute();
                                // Starts process and document monitoring from lists the command
                                // may have placed in its own context during Execute.
                                CheckinProcess(spICommand);
                            }
                        }
                        catch { }

                    }
                    // After a successful file-open, documents in the menu's SelectedIManObjects
                    // entry are opened through a separate open command.
                    if ((spICommand.Name == "IManExt2.IManFileOpenCmd") && (flag == false))
                    {
                        OpenDocumentIfNecessary(_ContextItems);
                    }
                    Cursor = cursor;
                    // Refresh happens only when the command set "IManExt.Refresh" in the shared
                    // bag. If that read or the cast fails, the outer catch resets bCanShutDown but
                    // skips RefreshContextItems; the cursor has already been restored.
                    if ((bool)_ContextItems.Item("IManExt.Refresh"))
                        RefreshSelectedItems(_ContextItems);
                    RefreshContextItems();
                    Common.bCanShutDown = true;
                }

            }
            catch
            {
                Common.bCanShutDown = true;
            }
        }

        /// <summary>
        /// Removes selected rows whose IDs the last command reported in
        /// "IManExt.RemovedIManObjectIDs" and refreshes every other selected row. It then shows a
        /// no-results row or expands the main form, depending on what remains.
        /// </summary>
        void RefreshSelectedItems(ContextItems _ContextItems)
        {
            try
            {
                SourceGrid2.Selection selection = Selection;
                int selectionCount = selection.Count;
                
                string[] folderdocIDs = null;
                try
                {
                    folderdocIDs = _ContextItems.Item("IManExt.RemovedIManObjectIDs") as string[];
                }
                catch { }
                List<string> listTobeRemoved = new List<string>();
                if (folderdocIDs != null && folderdocIDs.GetLength(0) > 0)
                {
                    foreach (string folderdocID in folderdocIDs)
                    {
                        listTobeRemoved.Add(folderdocID);
                    }

                }

                foreach (RowInfo rowinfo in selection.SelectedRows)
                {
                    int row = rowinfo.Index;
                    // The column-0 tag must equal the object ID string the command reports, or the
                    // row is refreshed instead of removed.
                    string strMoniker = (string)this[rowinfo.Index, 0].Tag;
                    if (listTobeRemoved.Contains(strMoniker) == false)
                        RefreshRow(row, strMoniker);
                    
                }

                if (listTobeRemoved.Count > 0)
                {
                    // Row indices shift after each Remove, so the rows are collected first and
                    // removed from the highest index down.
                    List<int> rowsToRemove = new List<int>();
                    foreach (RowInfo rowinfo in selection.SelectedRows)
                    {
                        int row = rowinfo.Index;
                        string strMoniker = (string)this[rowinfo.Index, 0].Tag;
                        if (listTobeRemoved.Contains(strMoniker) == true)
                        {
                            rowsToRemove.Add(row);
                        }
                    }
                    rowsToRemove.Sort();
                    rowsToRemove.Reverse();
                    foreach (int removeRow in rowsToRemove)
                    {
                        Rows.Remove(removeRow);
                    }
                    // If only link cells remain below row 0, the form inserts its no-results row;
                    // otherwise it expands. The form is found three parent levels up, and nothing
                    // happens when that ancestor is not a QuickSearchMainForm.
                    bool bRowPresent = IsRowPresent();
                    {
                        QuickSearchMainForm form = Parent.Parent.Parent as QuickSearchMainForm;
                        if (bRowPresent == false)
                        {
                            if (form != null)
                                form.InsertNoResultsRow();
                            return;
                        }
                        if (form != null)
                            form.ExpandMainForm();
                    }


                }
            }
            catch { }
        }

        /// <summary>
        /// Scans from row 1, leaving row 0 unexamined. Returns true at the first row whose column-0
        /// cell is not a Link cell, and false for a grid of only link rows or when the scan throws.
        /// </summary>
        bool IsRowPresent()
        {
            bool bPresent = false;
            try
            {
                for (int i = 1; i < Rows.Count; i++)
                {
                    if (!(this[i, 0] is SourceGrid2.Cells.Real.Link))
                    {
                        bPresent = true;
                        break;
                    }
                }
            }
            catch { }
            return bPresent;
        }

        /// <summary>
        /// Copies the objects in the SelectedIManObjects entry into a new bag under the
        /// selected-documents key and runs a fresh open command against it. Nothing happens when
        /// that entry is null or empty.
        /// </summary>
        void OpenDocumentIfNecessary(ContextItems _ContextItems)
        {
            try
            {
                object[] docs = (object[])_ContextItems.Item(ContextItemNames.SelectedIManObjects);
                if (docs != null && docs.GetLength(0) > 0)
                {
                    DispatchWrapper[] nrtDocs = null;

                    ICommand cmd = new OpenCmdClass() as ICommand;

                    ContextItems _contextItems = new ContextItemsClass();

                    System.Collections.Generic.List<DispatchWrapper> docList = new System.Collections.Generic.List<DispatchWrapper>();

                    for (int i = 0; i < docs.GetLength(0); i++)
                    {
                        object doc = docs[i];
                        docList.Add(new DispatchWrapper(doc));
                    }

                    if (docList.Count > 0)
                    {
                        nrtDocs = new DispatchWrapper[docList.Count];
                        docList.CopyTo(nrtDocs);
                    }

                    _contextItems.Add(ContextItemNames.strSelectedNRTDocuments, nrtDocs);

                    cmd.Initialize(_contextItems);
                    cmd.Update();

                    // Execute runs only when Status is 0. CheckinProcess below runs either way,
                    // unlike in OpenDocuments, where it runs only after Execute.
                    if (cmd.Status == 0)
                    {
                        cmd.Execute();
                    }

                    CheckinProcess(cmd);
                }
            }
            catch { }
        }

        /// <summary>
        /// Same tag scan as the mouse handler, except that "IUS" and "NoResults" also act as
        /// markers that empty the list. Keyboard moves rebuild the menu through this method.
        /// </summary>
        public void RefreshContextItems()
        {
            try
            {
                RowInfo[] rowinformation = Selection.SelectedRows;
                System.Collections.ArrayList tags = new System.Collections.ArrayList();

                int sz = (rowinformation.GetUpperBound(0) - rowinformation.GetLowerBound(0) + 1);
                bool bWorkspaceSearch = false;
                bool bShowUncheckin = false;


                for (int i = 0; i < sz; i++)
                {
                    int row = rowinformation[i].Index;
                    string tag = (string)this[row, 0].Tag;
                    if (tag.Length == 0)
                        continue;
                    if ((tag == "ShowAll") || (tag == "IUS") || (tag == "NoResults"))
                    {
                        bShowUncheckin = true;
                        break;

                    }
                    IManWorkspace selectedworkspace = null;
                    try
                    {
                        selectedworkspace = Common.DMSObject.GetObjectByID(tag) as IManWorkspace;
                    }
                    catch { }
                    if (selectedworkspace != null)
                        bWorkspaceSearch = true;
                    tags.Add(tag);
                }

                if (tags.Count == 0)
                    return;
                if (bShowUncheckin == true)
                    tags.Clear();
                ShowContextMenus(tags, bWorkspaceSearch);
            }
            catch { }
        }

        public event EventHandler SearchItemDeleted;

        /// <summary>
        /// Re-reads one row's object. A document or folder whose Refresh throws is treated as
        /// deleted: its row is removed and SearchItemDeleted is raised. A folder always returns
        /// before the icon and text code, which is for documents only.
        /// </summary>
        void RefreshRow(int row, string strMoniker)
        {
            try
            {
                SourceGrid2.Cells.Real.Cell cell = (SourceGrid2.Cells.Real.Cell)this[row, 0];
                IManDocument imanDoc = Common.DMSObject.GetObjectByID(strMoniker) as IManDocument;

                if (imanDoc != null)
                {
                    bool bDocumentNotFound = false;
                    try
                    {
                        imanDoc.Refresh();
                    }
                    catch
                    {
                        bDocumentNotFound = true;

                    }
                    if (bDocumentNotFound == true)
                    {
                        cell.Grid.Rows.Remove(row);
                        if (SearchItemDeleted != null)
                        {
                            EventArgs evt = new EventArgs();
                            SearchItemDeleted(this, evt);
                        }

                        return;
                    }
                }
                else
                {
                    IManFolder imanFolder = Common.DMSObject.GetObjectByID(strMoniker) as IManFolder;
                    if (imanFolder != null)
                    {
                        bool bFolderNotFound = false;
                        try
                        {
                            imanFolder.Refresh();
                        }
                        catch
                        {
                            bFolderNotFound = true;

                        }
                        if (bFolderNotFound == true)
                        {
                            cell.Grid.Rows.Remove(row);
                            if (SearchItemDeleted != null)
                            {
                                EventArgs evt = new EventArgs();
                                SearchItemDeleted(this, evt);
                            }
                        }
                        return;
                    }
                }
                // The icon cache key is the application extension, with "CheckedOut" appended for
                // checked-out documents; for example "pdf" becomes "pdfCheckedOut". This keeps
                // plain and overlaid icons under separate entries.
                string docType = imanDoc.Type.ApplicationExtension;

                SourceGrid2.VisualModels.Common image = new SourceGrid2.VisualModels.Common(false);
                image.ForeColor = Color.Black;
                image.Font = Fonts.trebuchetFont;

                bool bCheckedOut = (bool)imanDoc.GetAttributeByID(imProfileAttributeID.imProfileCheckedOut);

                Image img = null;
                string customKey = docType;
                if (bCheckedOut)
                {
                    customKey += "CheckedOut";
                }
                if (Icons.IsIconPresentinCache(customKey))
                {
                    img = (Image)Icons.GetValueForKey(customKey);
                }
                else
                {
                    // On a cache miss, the shell icon is taken for a dummy file name such as
                    // "abc.pdf". For checked-out documents an overlay is drawn at 0,0 before the
                    // bitmap is cached.
                    img = Shell32.GetFileIcon("abc." + docType, true, false).
                        ToBitmap();
                    if (bCheckedOut)
                    {
                        Graphics g = Graphics.FromImage(img);
                        Icons.checkedoutImageList.Draw(g, 0, 0, 0);
                    }
                    Icons.AddToHashTable(customKey, img);
                }
                image.Image = img;
                image.TextAlignment = ContentAlignment.MiddleLeft;
                image.Border = SourceGrid2.RectangleBorder.NoBorder;
                cell.VisualModel = image;
                cell.Tag = strMoniker;

                string strDesc = imanDoc.Description;
                string miniProfile = imanDoc.Description;
                // An empty description becomes the localized untitled text before metadata values
                // are inserted. The tooltip comes from the document's mini-profile value.
                if (miniProfile.Length == 0)
                {
                    miniProfile = LocalizableResources.IDS_UNTITLED;
                }
                miniProfile = Common.InsertDocMetadataValues(imanDoc, miniProfile);
                strDesc = Common.GetDocMiniProfileValue(imanDoc);
                cell.Value = miniProfile;
                cell.ToolTipText = strDesc;
            }
            catch { }
        }

        /// <summary>
        /// Turns one command into a menu item and adds it to the top-level strip when dropDown is
        /// null, or under dropDown otherwise. The file-open command is drawn in bold.
        /// </summary>
        void InsertSingleLevelMenuItem(ToolStripMenuItem dropDown, ICommand spICommand, ref int menuId, string menuText)
        {
            try
            {

                CommandStatus commandStatus = (CommandStatus)spICommand.Status;
                ToolStripMenuItem item = new ToolStripMenuItem();

                if (spICommand.Name == "IManExt2.IManFileOpenCmd")
                    item.Font = new Font(item.Font, FontStyle.Bold);
                // Get the tab delimited menu text and the tooltip text
                String[] text = menuText.Split(new char[] { '\t' });
                item.Text = text[0];
                item.Tag = spICommand;

                item.Click += new System.EventHandler(this.menuItem_Click);

                item.ShortcutKeys = AccelToKeys(spICommand.Accelerator);

                if (text.Length > 1)
                    item.ShortcutKeyDisplayString = text[1];
                else
                    item.ShowShortcutKeys = false;

                ICommand3 spIcon3 = spICommand as ICommand3;
                if (spIcon3 != null)
                {
                    // The command returns a native icon handle as a number. It is copied into a
                    // managed bitmap and then released through DestroyIcon.
                    IntPtr intPtr = new IntPtr((Int32)spIcon3.SmallIcon);
                    Icon icon = Icon.FromHandle(intPtr);
                    if (icon != null)
                    {
                        item.Image = icon.ToBitmap();
                        DestroyIcon(intPtr);
                    }
                }
                // NO_PERMISSION, DISABLED and HIDDEN all give a visible but disabled item. CHECKED
                // and UNCHECKED set only the check mark. UNINSTALLED, NOT_ON_DOC and unlisted
                // values leave the default enabled state.
                switch (commandStatus)
                {
                    case CommandStatus.ENABLED:
                        item.Enabled = true;
                        break;
                    case CommandStatus.NO_PERMISSION:
                        item.Enabled = false;
                        break;
                    case CommandStatus.DISABLED:
                        item.Enabled = false;
                        break;
                    case CommandStatus.HIDDEN:
                        item.Enabled = false;
                        break;
                    case CommandStatus.UNCHECKED:
                        item.Checked = false;
                        break;
                    case CommandStatus.CHECKED:
                        item.Checked = true;
                        break;
                    case CommandStatus.UNINSTALLED:
                        break;
                    case CommandStatus.NOT_ON_DOC:
                        break;
                }
                if (dropDown == null)
                {
                    ContextMenuStrip.Items.Add(item);
                }
                else
                {
                    dropDown.DropDownItems.Add(item);
                }
            }
            catch { }
        }
        /// <summary>
        /// Maps bits 262144, 524288 and 1048576 to Shift, Control and Alt, and takes the key code
        /// from the low 7 bits, where 102 is replaced by 79. The flag values do not overlap the key
        /// code, so adding acts as OR. Example: 524288 + 65 gives Keys.Control plus key 65, and
        /// 262144 + 102 gives Keys.Shift plus 79.
        /// </summary>
        private Keys AccelToKeys(int accelToConvert_)
        {
            int iAccel = 0;
            try
            {
                if ((accelToConvert_ & 262144) == 262144)
                    iAccel += (int)Keys.Shift;
                if ((accelToConvert_ & 524288) == 524288)
                    iAccel += (int)Keys.Control;
                if ((accelToConvert_ & 1048576) == 1048576)
                    iAccel += (int)Keys.Alt;
                if ((accelToConvert_ & 127) == 102)
                    iAccel += 79;
                else
                    iAccel += (accelToConvert_ & 127);
            }
            catch (Exception)
            {
            }
            return (Keys)iAccel;
        }
        /// <summary>
        /// Walks a multi-level command's subcommands recursively. Single-level children are
        /// initialized against the same _ContextItems before their items are built. Nested
        /// multi-level children get their own submenu, and separators are added in place.
        /// </summary>
        void InsertMultiLevelMenuItem(ToolStripMenuItem menuItem, ICommand spICommand, ref int menuId)
        {
            try
            {
                IEnumerator cmds = spICommand.SubCommands.GetEnumerator();
                while (cmds.MoveNext())
                {
                    ICommand command = (ICommand)cmds.Current;
                    CommandType type = command.Type;

                    switch (type)
                    {
                        case CommandType.SINGLE_LEVEL:
                            command.Initialize(_ContextItems);
                            command.Update();
                            InsertSingleLevelMenuItem(menuItem, command, ref menuId, ResourcizeMenuText(command.MenuText));
                            break;

                        case CommandType.MULTI_LEVEL:
                            String cmdText = command.MenuText;
                            ToolStripMenuItem item = new ToolStripMenuItem(ResourcizeMenuText(cmdText));
                            menuItem.DropDownItems.Add(item);
                            InsertMultiLevelMenuItem(item, command, ref menuId);
                            break;

                        case CommandType.SEPARATOR:

                            ToolStripSeparator separator = new ToolStripSeparator();
                            menuItem.DropDownItems.Add(separator);
                            break;

                        default:
                            break;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Runs the Enter action for the selection. Empty and "NoResults" rows are skipped.
        /// "ShowAll" and "IUS" each stop the scan and call their form action. Several workspaces do
        /// nothing, and one workspace runs its default command. Otherwise the documents are opened
        /// and their rows refreshed.
        /// </summary>
        void ExecuteEnterKey()
        {
            try
            {
                RowInfo[] rowinformation = Selection.SelectedRows;
                System.Collections.ArrayList tags = new System.Collections.ArrayList();

                int sz = (rowinformation.GetUpperBound(0) - rowinformation.GetLowerBound(0) + 1);
                System.Collections.ArrayList tagsList = new System.Collections.ArrayList();

                bool bShowUncheckin = false;
                bool bShowIUS = false;
                bool bWorkspaceSearch = false;
                for (int i = 0; i < sz; i++)
                {
                    int row = rowinformation[i].Index;
                    string tag = (string)this[row, 0].Tag;
                    if (tag.Length == 0 || tag == "NoResults")
                        continue;
                    if (tag == "ShowAll")
                    {
                        bShowUncheckin = true;
                        break;

                    }
                    else
                        if (tag == "IUS")
                        {
                            bShowIUS = true;
                            break;

                        }
                    IManWorkspace selectedworkspace = null;
                    try
                    {
                        selectedworkspace = Common.DMSObject.GetObjectByID(tag) as IManWorkspace;
                    }
                    catch { }
                    if (selectedworkspace != null)
                        bWorkspaceSearch = true;
                    tags.Add(tag);
                    // tagsList holds row indices in step with tags, so tags[i] belongs to row
                    // tagsList[i] when the rows are refreshed below.
                    tagsList.Add(row);
                }

                if (bShowUncheckin == true)
                {
                    ExecuteSlicerDicerCmd();
                    // The ShowAll path returns before RefreshContextItems, whereas the IUS path
                    // continues and rebuilds the menu.
                    return;

                }
                else
                   if (bShowIUS == true)
                    {
                        ExecuteIUSCmd();
                    }
                    else if ((bWorkspaceSearch == true) && (tags.Count>1))
                    {
                        return;
                    }
                    else if (bWorkspaceSearch == true)
                    {
                        EventArgs args = new EventArgs();
                    IManWorkspace selectedworkspace = null;
                    try
                    {
                        selectedworkspace = Common.DMSObject.GetObjectByID(tags[0].ToString()) as IManWorkspace;
                    }
                    catch { }
                    if (selectedworkspace != null)
                    {
                        Common.selectedworkspace = selectedworkspace;
                        ExecuteWorkspaceDefaultCmd(selectedworkspace);
                    }
                }
                else
                {
                    OpenDocuments(tags);
                    for (int i = 0; i < tagsList.Count; i++)
                    {
                        int nCurrenttest = (int)tagsList[i];
                        // Each opened row is refreshed so its checked-out icon and text reflect
                        // the state after opening.
                        RefreshRow(nCurrenttest, (string)tags[i]);
                    
                    }

                }

                RefreshContextItems();
            }
            catch
            {
                WSLogger.LogMsg("ERROR: Enter key failed");
            }
        }

        /// <summary>
        /// Runs the current default menu command against a fresh bag built around one workspace. It
        /// skips everything when RecentDatabasesNotification returns true, and otherwise records
        /// the workspace as recent and writes the browse location before executing.
        /// </summary>
        void ExecuteWorkspaceDefaultCmd(IManWorkspace selectedwrk)
        {
            try
            {
                Common.bCanShutDown = false;
                if (SDCommandManager.RecentDatabasesNotification(selectedwrk) == false)
                {
                    // Taken from the strip built for the current selection, so the menu must
                    // already be built for this workspace.
                    ICommand dCmd = GetDefaultCommand();
                    IContextItems contextItems = new ContextItemsClass();
                    DispatchWrapper[] selectedObjects = null;
                    List<DispatchWrapper> objectDocuments = new List<DispatchWrapper>();
                    objectDocuments.Add(new DispatchWrapper(selectedwrk));
                    if (objectDocuments.Count > 0)
                    {
                        selectedObjects = new DispatchWrapper[objectDocuments.Count];
                        objectDocuments.CopyTo(selectedObjects);
                    }

                    if (objectDocuments.Count == 1)
                    {
                        if (objectDocuments[0].WrappedObject is IManFolder)
                        {
                            contextItems.Add(ContextItemNames.SelectedFolderObject, objectDocuments[0]);
                            contextItems.Add(ContextItemNames.SelectedIManObject, new UnknownWrapper(objectDocuments[0].WrappedObject));
                        }
                        else
                        {
                            contextItems.Add(ContextItemNames.SelectedFolderObject, objectDocuments[0]);
                        }

                        contextItems.Add(ContextItemNames.SelectedIManObjects, selectedObjects);
                    }

                    contextItems.Add(ContextItemNames.MultiplSelection, true);
                    IManSession session = Common.Session as IManSession;
                    contextItems.Add(ContextItemNames.NRTDMS, Common.DMSObject);
                    contextItems.Add(ContextItemNames.SelectedIManSession, Common.Session);
                    contextItems.Add(ContextItemNames.SelectedIManSession, new UnknownWrapper(session));
                    contextItems.Add(ContextItemNames.strNRTSession, Common.Session);

                    // Passed as a one-element session array, matching the SelectedNRTSessions
                    // entry built in SetAllContextItems.
                    INRTSession[] sessions = new NRTSession[] { Common.Session };
                    contextItems.Add(ContextItemNames.SelectedNRTSessions, sessions);

                    contextItems.Add("ParentWindow", Handle.ToInt32());

                    AddToRecentWorkspaces(selectedwrk);


                    RegistryKey subKey = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExt\\BrowseDlg\\Last Location", true);

                    // if Last Location key does not exist, create
                    if (subKey == null)
                    {
                        subKey = Registry.CurrentUser.CreateSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExt\\BrowseDlg\\Last Location");
                    }

                    // Set the correct path for the last location key
                    if (subKey != null)
                    {
                        IManSession session2 = (IManSession)Common.Session;
                        string path = @"\";
                        path += session2.WorkArea.RecentWorkspaces.ObjectID;
                        path += "\\";
                        path += selectedwrk.ObjectID;

                        subKey.SetValue("Path", path);
                        subKey.Close();
                    }

                    // For the file-open command, the same bag is then used to open its
                    // SelectedIManObjects entry.
                    dCmd.Initialize(contextItems as ContextItems);
                    dCmd.Update();
                    dCmd.Execute();

                    if (dCmd.Name == "IManExt2.IManFileOpenCmd")
                    {
                        OpenDocumentIfNecessary(contextItems as ContextItems);
                    }
                }
                Common.bCanShutDown = true;

            }
            catch
            {
                Common.bCanShutDown = true;
            }
        }

        /// <summary>
        /// Marks the workspace as recent and calls Update on it. Null input is ignored and errors
        /// are swallowed.
        /// </summary>
        void AddToRecentWorkspaces(IManWorkspace wkspace)
        {
            try
            {
                if (wkspace != null)
                {
                    wkspace.AddToRecentWorkspaces();
                    wkspace.Update();
                }
            }
            catch { }
        }
        /// <summary>
        /// Asks the main form, found three parent levels up, to launch IUS; does nothing if that
        /// ancestor is not a QuickSearchMainForm.
        /// </summary>
        void ExecuteIUSCmd()
        {
            try
            {
                QuickSearchMainForm mainForm = this.Parent.Parent.Parent as QuickSearchMainForm;
                if (mainForm != null)
                {
                    mainForm.LaunchIUS();

                }
            }
            catch { }

        }
        /// <summary>
        /// Opens the listed documents with the current default menu command. The array is sized to
        /// the tag count, so tags that resolve to null leave trailing null slots.
        /// </summary>
        void OpenDocuments(System.Collections.ArrayList list)
        {
            try
            {
                Common.bCanShutDown = false;
                ContextItems ii = new ContextItemsClass();
                NRTDocument[] pDocs = new NRTDocument[list.Count];
                int nCount = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    string strMoniker = (string)list[i];
                    NRTDocument doc = (NRTDocument)Common.DMSObject.GetObjectByID(strMoniker);
                    if (doc != null)
                    {
                        pDocs[nCount] = doc;
                        nCount += 1;
                    }
                }
                ii.Add(ContextItemNames.strIMANDMS, Common.DMSObject as IManDMS);
                ii.Add(ContextItemNames.strSelectedNRTDocuments, pDocs);
                ICommand cmd = GetDefaultCommand();
                cmd.Initialize(ii);
                cmd.Update();
                Cursor oldCursor = Cursor;
                Cursor = Cursors.WaitCursor;
                // Execute and check-in monitoring run only when Status is 0 after Update.
                if (cmd.Status == 0)
                {
                    cmd.Execute();
                    CheckinProcess(cmd);
                }
                Common.bCanShutDown = true;



                Cursor = oldCursor;

            }
            catch
            {
                Common.bCanShutDown = true;
            }
        }

        /// <summary>
        /// Delegates the ShowAll action to the main form three parent levels up.
        /// </summary>
        void ExecuteSlicerDicerCmd()
        {
            try
            {
                QuickSearchMainForm mainForm = this.Parent.Parent.Parent as QuickSearchMainForm;
                if (mainForm != null)
                {
                    mainForm.SendMessageToKeeper();

                }
            }
            catch { }

        }
        /// <summary>
        /// The empty override stops the base grid from sorting, so rows keep the order in which
        /// they were inserted.
        /// </summary>
        protected override void OnSortingRangeRows(SortRangeRowsEventArgs e)
        {
        }

        /// <summary>
        /// Resolves the text only when it starts with "IDS_MENUTEXT"; on any failure the input is
        /// returned unchanged.
        /// </summary>
        string ResourcizeMenuText(string menuTextToResourcize)
        {
            string fullyResourcizedMenuText = menuTextToResourcize;
            try
            {
                if(menuTextToResourcize.IndexOf("IDS_MENUTEXT") == 0)
                    fullyResourcizedMenuText = Common.GetCustomizedMenuText(menuTextToResourcize);
            }
            catch
            {
                fullyResourcizedMenuText = menuTextToResourcize;
            }
            return fullyResourcizedMenuText;
        }

        /// <summary>
        /// Reads three monitoring lists from the command's own context. Each read has its own try,
        /// so a missing or failing list does not stop the other two.
        /// </summary>
        void CheckinProcess(ICommand cmd)
        {
            try
            {
                ContextItems _ContextItems = cmd.Context as ContextItems;
                try
                {
                    CheckinDocument.MonitorProcess((object[])_ContextItems.Item("iManExt.MonitorProcessesHoldingOpenDocs"));
                }
                catch { }

                try
                {
                    CheckinDocument.MonitorOpenDocuments((object[])_ContextItems.Item("iManExt.MonitorOpenDocs"));
                }
                catch { }
                try
                {
                    CheckinDocument.MonitorReadOnlyProcesses((object[])_ContextItems.Item("iManExt.MonitorProcessesHoldingReadOnlyOpenDocs"));
                }
                catch { }
            }
            catch { }
        }

        public void InsertRow(int nRowNumber)
        {
            this.Rows.Insert(nRowNumber);
            // Row height is the small-icon height plus 4 pixels; with 16-pixel icons a row is 20
            // pixels high.
            this.Rows[nRowNumber].Height = SystemInformation.SmallIconSize.Height + 4;
        }

        /// <summary>
        /// Supplies a custom accessible object for the grid.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ResultGridAccessibleObject(this);
        }

        protected override void OnCellGotFocus(PositionCancelEventArgs e)
        {
            // The accessible value is set to the focused cell's display text before base handling.
            // Focus then moves to the grid and its scrollable panel.
            this.AccessibilityObject.Value = e.Cell.GetDisplayText(e.Position);
            base.OnCellGotFocus(e);
            this.Focus();
            this.ScrollablePanel.Focus();
        }
    }

}
