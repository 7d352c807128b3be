/*
 * Provides a search box control that looks up workspaces or folders through the host dialog and
 * shows the results in that dialog's tree. Initialize must run before any search: DoSearch does
 * nothing without the dialog, and DoIndexSearch writes to the logger and reads the registry
 * handler without checking them. Typing restarts a debounce timer through the KeyDown/KeyUp pair,
 * and a timer tick or the Return key calls DoSearch. DoSearch clears the tree and runs
 * DoIndexSearch, which splits the text on slashes into a first-level search plus a subfolder path.
 * The m_bSearchWorkspace flag is read from the registry at startup and changed through the options
 * menu. It chooses workspace or folder search, the watermark, and the registry list where text is
 * stored when focus leaves the box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using DevComponents.AdvTree;

using weldaVo.Worksite.Common.EmailAssist;
using BeltaTiaEmailManagement = WorkSiteEmailManagement;

namespace Jaldenex.WorkSite.EMOutlook
{
    public partial class SendAndFileSearchBoxControl : UserControl
    {
        /// <summary>
        /// Runs InitializeComponent first because the later steps set properties on the controls it
        /// creates. These resource assignments run after InitializeMoreComponents, so the
        /// clear-button tooltip and images set here are the ones that remain.
        /// </summary>
        public SendAndFileSearchBoxControl()
        {
            InitializeComponent();
            InitializeMoreComponents();
            InitializeTimer();
            buttonItemNone.Text = BeltaTiaEmailManagement.Properties.Resources.RecentSearchEmpty;
            buttonXClearSearch.Tooltip = BeltaTiaEmailManagement.Properties.Resources.ClearSearch;
            this.buttonXLocations.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.Database, SystemInformation.SmallIconSize).ToBitmap();
            this.buttonItemAllDatabases.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.Database, SystemInformation.SmallIconSize).ToBitmap();
            this.buttonXRecentLocations.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.search_recent, SystemInformation.SmallIconSize).ToBitmap();
            buttonXClearSearch.HoverImage = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.clear_over, SystemInformation.SmallIconSize).ToBitmap();
            buttonXClearSearch.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.clear_on, SystemInformation.SmallIconSize).ToBitmap();
        }

        #region Member Variables
        /// <summary>
        /// Set by DoIndexSearch on each parse: true when the search text splits into more than one
        /// token.
        /// </summary>
        private bool multiLEVEL = false;
        /// <summary>
        /// Starts at 400 and is replaced in InitializeTimer by the registry search interval, which
        /// is used as the timer interval in milliseconds.
        /// </summary>
        private int TIMER_DELAY = 400;
        /// <summary>
        /// Stays null when the registry interval is 0, which is why every use checks for null.
        /// </summary>
        private System.Windows.Forms.Timer searchTimer;
        /// <summary>
        /// Host dialog from Initialize; it runs the actual searches and owns the result tree.
        /// </summary>
        private SendFileDialog sendAndFileForm = null;
        /// <summary>
        /// Filled from DMSobject.GetDMS in Initialize only when a DMS object is supplied.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManDMS dmsInterface = null;
        private DMS DMSobject = null;

        /// <summary>
        /// Assigned in Initialize; DoIndexSearch writes to it without a null check.
        /// </summary>
        private Debug Log = null; // 8.5.200.8 email logging
        /// <summary>
        /// Set by SetRecentSearch; while true, it blocks the search in SetRecentSearch and the next
        /// KeyUp, and both of those reset it.
        /// </summary>
        bool highLightItem = false;
        /// <summary>
        /// Instance from Initialize, used here only for the maximum search result count; the other
        /// registry calls are static.
        /// </summary>
        RegistryHandler garravelRegistry = null;
        
        /// <summary>
        /// Used for triple-click detection in text box
        /// </summary>
        private int clickCount = 0;
        /// <summary>
        /// True means workspace mode and false means folder mode; InitializeMoreComponents replaces
        /// the default with the stored registry option.
        /// </summary>
        private bool m_bSearchWorkspace = true;
        /// <summary>
        /// Filled on the first ShowSearchOptions call; item 0 is the workspace option and item 1 is
        /// the folder option, which SearchWorkspace_Click relies on.
        /// </summary>
        private ContextMenuStrip m_oSearchOptions = new ContextMenuStrip();
        /// <summary>
        /// While true, Leave does not record the text in recent searches; each KeyUp clears it.
        /// </summary>
        private bool m_bUserSelected = false;
        #endregion

        #region Properties

        /// <summary>
        /// True if the search text spans more than one level
        /// </summary>
        public bool MultiLevel
        {
            get
            {
                return multiLEVEL;
            }
            set
            {
                this.multiLEVEL = value;
            }
        }

        /// <summary>
        /// True if searching workspace
        /// </summary>
        public bool SEARCHWORKSPACE
        {
            // Read-only here; the mode changes through EnableWorkspaceSearch, EnableFolderSearch
            // or the options menu.
            get
            {
                return m_bSearchWorkspace;
            }
        }

        /// <summary>
        /// Expose reference to search text box
        /// </summary>
        public TextBox SearchTextBox
        {
            get
            {
                // Returns the live TextBoxX instance, so a caller's change to it affects this
                // control directly.
                return textBoxLocation;
            }
        }

        /// <summary>
        /// Expose reference to database combomenu
        /// </summary>
        public ButtonX DATABASE_LOCATIONS
        {
            get
            {
                return buttonXLocations;
            }
        }

        /// <summary>
        /// Expose reference to all databases subitem of database combomenu
        /// </summary>
        public ButtonItem ALLDATABASES_LOCATION
        {
            get
            {
                return buttonItemAllDatabases;
            }
        }

        /// <summary>
        /// Expose reference to RecentSearches combomenu
        /// </summary>
        public ButtonX RECENT_SEARCHES
        {
            get
            {
                return buttonXRecentLocations;
            }
        }


        /// <summary>
        /// True if a user has selected from the search text box
        /// </summary>
        public bool UserSelected
        {
            get
            {
                return m_bUserSelected;
            }
            set
            {
                m_bUserSelected = value;
            }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Do some initialization
        /// </summary>
        private void InitializeMoreComponents()
        {

            // The constructor later replaces this literal with the resource string.
            buttonXClearSearch.Tooltip = "Clear Search";
            // MakeTransparent removes the bitmap's default transparent colour before the image
            // goes on the button.
            Bitmap MyImage = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.clear_on, SystemInformation.SmallIconSize).ToBitmap();
            MyImage.MakeTransparent();
            buttonXClearSearch.Image = MyImage;
            Bitmap MyImage2 = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.clear_over, SystemInformation.SmallIconSize).ToBitmap();
            MyImage2.MakeTransparent();
            buttonXClearSearch.HoverImage = MyImage2;


            

            // Wired here rather than in the designer; the handler records the text and then clears
            // the search.
            this.buttonXClearSearch.MouseClick += new MouseEventHandler(buttonXClearSearch_MouseClick);
            

            // KeyDown stops the timer and KeyUp restarts it, so a search runs only after typing
            // pauses.
            this.textBoxLocation.KeyUp += new KeyEventHandler(textBoxLocation_KeyUp);
            this.textBoxLocation.KeyDown += new KeyEventHandler(textBoxLocation_KeyDown);

            //StartupWorkspaces filter
            m_bSearchWorkspace = RegistryHandler.ReadSearchOption("SendAndFile") == 1;
            // A stored option of 1 selects workspace mode; any other value, including 0, selects
            // folder mode. The watermark and dropdown icon follow the chosen mode.
            if (m_bSearchWorkspace)
            {
                this.textBoxLocation.WatermarkText = BeltaTiaEmailManagement.Properties.Resources.defaultMessageForSearchTextBox;
                m_idSearchDD.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.SearchWorkspacesDropDown, SystemInformation.SmallIconSize).ToBitmap();
                m_idSearchDD.Tooltip = BeltaTiaEmailManagement.Properties.Resources.SearchWorkspaceOption;

            }
            else
            {
                this.textBoxLocation.WatermarkText = BeltaTiaEmailManagement.Properties.Resources.defaultMessageForFolderSearch;
                m_idSearchDD.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.SearchFolderDropDown, SystemInformation.SmallIconSize).ToBitmap();
                m_idSearchDD.Tooltip = BeltaTiaEmailManagement.Properties.Resources.SearchFolderOption;

            }
        }
        /// <summary>
        /// initialize timer
        /// </summary>
        private void InitializeTimer()
        {
            // TIMER_DELAY is 400 at this point, so the guard always passes during construction.
            if (TIMER_DELAY != int.MaxValue)
            {
                TIMER_DELAY = RegistryHandler.SearchInterval;
                // With an interval of 0 no timer is created, so typing never starts a search.
                // Return, clearing the box and picking a recent item still search.
                if (RegistryHandler.SearchInterval != 0)
                {
                    this.searchTimer = new System.Windows.Forms.Timer();
                    this.searchTimer.Tick += new EventHandler(searchTimer_Tick);
                    this.searchTimer.Interval = TIMER_DELAY;
                }
            }

        }

        /// <summary>
        /// perform the Index search
        /// </summary>
        private void DoIndexSearch()
        {
            // Strips leading slashes and splits the text on either slash. The first token is
            // searched as a workspace or folder. Any remaining path is searched under each hit, or
            // each hit's subfolders are filled in directly. Entry and exit times are logged around
            // the whole run, even when it throws.
            String MethodName = "SendAndFile::DoIndexSearch";

            // Start timer to determine time required for
            // to search for workspace which is identified.
            DateTime startTime = DateTime.Now;
            Log.Add(0, "***Enter DoIndexSearch*** " +
                             "Start Time: " + startTime.ToString(), MethodName);

            try
            {
                // Empty text restores the tree's default locations. Whitespace-only text passes
                // this check, trims to empty, and is searched as a single empty token.
                if (this.textBoxLocation.Text != "")
                {
                    Log.Add(0, "Get search text... ", MethodName);
                    string searchText = this.textBoxLocation.Text.Trim();

                    //PE case 1180 - removing all starting / and \ if any
                    searchText = searchText.TrimStart(new char[] { '\\' });
                    // Backslashes are trimmed before forward slashes, so "\/Client" becomes
                    // "Client", but "/\Client" becomes "\Client".
                    searchText = searchText.TrimStart(new char[] { '/' });

                    // Reset before each parse so the previous search's level does not carry over.
                    multiLEVEL = false;
                    string delimiter = "\\/";
                    // Split treats each slash as its own separator, so "A//B" yields "A", an empty
                    // token and "B".
                    string[] tokens = searchText.Split(delimiter.ToCharArray());
                    if (tokens != null && tokens.Length > 0)
                    {
                        string remainingSearch = "";

                        if (tokens.Length > 1)
                        {
                            // Example: for "Client A/Matter 1/Docs", tokens[0] has length 8, so
                            // Substring(9) gives "Matter 1/Docs" as the remaining path.
                            remainingSearch = searchText.Substring(tokens[0].Length + 1);
                            multiLEVEL = true;
                        }

                        bool searchResult = false;
                        //Search for workspaces
                        string WorkspaceName = tokens[0];
                        List<Com.Jaldenex.WorkSite.weldaVo.IManFolder> folders = null;
                        // Offsite mode takes precedence over the workspace/folder flag and always
                        // passes false as the second argument.
                        if (sendAndFileForm.OffSite)
                            folders = sendAndFileForm.SearchWorkspacesOffSite(WorkspaceName, false);
                        else
                        {
                            if (m_bSearchWorkspace)
                                folders = sendAndFileForm.SearchWorkspaces(WorkspaceName);
                            else
                                folders = sendAndFileForm.SearchFoldersEx(WorkspaceName);

                        }


                        // searchResult becomes true only when the first-level search returns at
                        // least one folder.
                        if (folders != null && folders.Count > 0)
                        {
                            Log.Add(0, "Results found", MethodName);
                            searchResult = true;
                        }

                        if (multiLEVEL == true)
                        {
                            // Counts the first-level folders whose subfolder search for the
                            // remaining path returns anything. If none do, the search counts as
                            // having no result.
                            int removeNode = 0;
                            //now apply other tokens
                            foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder folder in folders)
                            {
                                DevComponents.AdvTree.Node parentNode = null;
                                // A fresh null node is passed for each folder.
                                List<Com.Jaldenex.WorkSite.weldaVo.IManFolder> data = sendAndFileForm.SearchSubFolders(ref parentNode, folder, remainingSearch, multiLEVEL);
                                if (data != null && data.Count > 0)
                                {
                                    removeNode++;
                                }
                            }

                            if (removeNode == 0)
                            {
                                searchResult = false;
                            }
                        }
                        else
                        {
                            #region Search for subfolder
                            // add sorting for the workspace folder...
                            Int32 currentResults = 0;
                            // The loop below calls PopulateSubfolders once per found folder, then
                            // calls AddSortingSupport once after all have been added.
                            Int32 maxResults = garravelRegistry.getMaximumSearchResults();
                            if (folders != null && folders.Count > 0)
                            {
                                foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder folder in folders)
                                {
                                    DevComponents.AdvTree.Node parentNode = null;
                                    // A local copy is needed because a foreach iteration variable
                                    // cannot be passed by ref.
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolder tempFolder = folder;

                                    sendAndFileForm.PopulateSubfolders(ref parentNode, ref tempFolder, multiLEVEL, m_bSearchWorkspace);
                                    currentResults++;
                                }
                                sendAndFileForm.AddSortingSupport();
                            }
                            #endregion
                        }

                        // The no-results message is shown only for single-level searches; a
                        // multi-level search with no match leaves the tree as the subfolder
                        // searches left it.
                        if (!searchResult && !multiLEVEL)
                        {
                            Log.Add(0, "No results found", MethodName);
                            string noResults = BeltaTiaEmailManagement.Properties.Resources.NoResultsFound;
                            sendAndFileForm.PopulateNoResultsFound(noResults);
                        }
                    }
                }
                else
                {
                    // Empty text shows the default workspace locations instead of running a
                    // search.
                    sendAndFileForm.InitializeAdvTreeWorkspaceLocations();
                }
            }
            catch (Exception exp)
            {
                // Any failure is only logged with its message; the timing log below still runs,
                // and DoSearch continues with focus and node selection.
                Log.Add(0, "###Error: " + exp.Message, MethodName);
            }

            // Stop Timer and output required time to conduct search.
            DateTime endTime = DateTime.Now;
            Log.Add(0, "***Exit DoIndexSearch*** " +
                             "End Time: " + endTime.ToString(), MethodName);
            // Elapsed wall-clock time between entry and exit, logged as a TimeSpan.
            TimeSpan elaspedTime = endTime - startTime;

            Log.Add(0, "***Exit DoIndexSearch*** " +
                             "Time required for searching item: " + elaspedTime.ToString(), MethodName);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Enable / Disable Text controls if we are in off line mode
        /// </summary>
        /// <param name="offsiteMode">true if we are in offsite mode, otherwise false</param>
        public void ActivateControls(bool offsiteMode)
        {
            // Offsite mode disables the text box and the location, recent and clear buttons. The
            // search-mode dropdown is left enabled.
            if (offsiteMode)
            {
                this.textBoxLocation.Enabled = false;
                this.buttonXRecentLocations.Enabled = false;
                this.buttonXLocations.Enabled = false;
                this.buttonItemAllDatabases.Enabled = false;
                this.buttonXClearSearch.Enabled = false;
            }
            else
            {
                this.textBoxLocation.Enabled = true;
                this.buttonXRecentLocations.Enabled = true;
                this.buttonXLocations.Enabled = true;
                this.buttonItemAllDatabases.Enabled = true;
                this.buttonXClearSearch.Enabled = true;
            }
        }

        /// <summary>
        /// Enable Workspace Search
        /// </summary>
        public void EnableWorkspaceSearch()
        {
            // Changes only the flag; unlike SearchWorkspace_Click, it does not update the
            // watermark, icon, menu checks or registry.
            m_bSearchWorkspace = true;
        }

        /// <summary>
        /// Enable Folder Search
        /// </summary>
        public void EnableFolderSearch()
        {
            // Changes only the flag, like EnableWorkspaceSearch.
            m_bSearchWorkspace = false;
        }

        /// <summary>
        /// Set the search text from Recent Locations Items
        /// </summary>
        /// <param name="recentSearch">search text</param>
        public void SetRecentSearch(string recentSearch, bool highlight)
        {
            // Setting Text raises TextChanged, which shows or hides the clear button for the new
            // text.
            this.highLightItem = highlight;
            this.textBoxLocation.Text = recentSearch;
            // Select the text in the box
            this.textBoxLocation.Select(this.textBoxLocation.Text.Length, this.textBoxLocation.Text.Length);

            // With highlight false the recent item is searched at once; with highlight true it is
            // only shown in the box.
            if (this.highLightItem == false)
                DoSearch();
            // Reset so that a later KeyUp is not suppressed.
            this.highLightItem = false;
        }

        /// <summary>
        /// Determine if text field is the one with the focus 
        /// </summary>
        /// <returns>true if search text field is focused, otherwise false</returns>
        public bool IsFocused()
        {
            return this.textBoxLocation.Focused;
        }

        /// <summary>
        /// Determine if recent searches is the one with the focus 
        /// </summary>
        /// <returns>true if recent searches is focused, otherwise false</returns>
        public bool IsRecentSearchesFocused()
        {
            return RECENT_SEARCHES.Focused;
        }

        /// <summary>
        /// Clears out the search text box and sets the focus
        /// </summary>
        public void FocusSearchTextBox()
        {
            // Clearing the text hides the clear button through TextChanged, but does not run a
            // search.
            textBoxLocation.Text = "";
            textBoxLocation.Focus();
        }

        /// <summary>
        /// Highlight the contents of the search text box
        /// </summary>
        public void SelectSearchTextBox()
        {
            textBoxLocation.SelectAll();
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Must be called before searching. The references are stored only; the DMS and debug
        /// objects are passed by ref but never reassigned here.
        /// </summary>
        public void Initialize(SendFileDialog sendAndFilefrm, ref DMS dmsObject, ref Debug dbg, ref RegistryHandler reg)
        {
            this.sendAndFileForm = sendAndFilefrm;
            this.DMSobject = dmsObject;
            this.Log = dbg;
            this.garravelRegistry = reg;
            if (this.DMSobject != null)
            {
                this.dmsInterface = this.DMSobject.GetDMS;
            }

        }


        #endregion

        #region Private Properties and Methods

        /// <summary>
        /// Call to the registration interface to initiate the search and then update the explorer bar
        /// </summary>
        public void DoSearch()
        {
            // Stops any pending tick so that the same text is not searched a second time by the
            // timer.
            if (this.searchTimer != null)
            {
                this.searchTimer.Stop();
            }

            // Without a host dialog there is nowhere to show results, so the call does nothing.
            if (this.sendAndFileForm == null)
            {
                return;
            }

            // The tree is emptied first so that DoIndexSearch adds its results to a clean tree.
            this.sendAndFileForm.ClearAdvTreeWorkSpaceLocations();

            this.DoIndexSearch();

            // Focus returns to the box so the user can keep typing after the search.
            this.textBoxLocation.Focus();

            this.sendAndFileForm.SelectVisibleNode();
        }

        /// <summary>
        /// Captures the key event
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {

            // keyData includes modifier flags, so Shift+Tab or Ctrl+Down do not match and go to
            // the base handler. Plain Tab or Down is consumed and moves focus into the dialog: to
            // its client text box when TOGGLE is true, otherwise to the default tree item.
            if (Keys.Tab == keyData || Keys.Down == keyData)
            {
                if (this.sendAndFileForm != null)
                {
                    if (sendAndFileForm.TOGGLE == true)
                    {
                        sendAndFileForm.FocusTextBoxClient();
                    }
                    else
                    {
                        this.sendAndFileForm.SelectDefaultTreeViewItem();
                    }
                }
                return true;
            }
            else if ((Keys.Return == keyData) && (this.textBoxLocation.Text != BeltaTiaEmailManagement.Properties.Resources.defaultMessageForSearchTextBox))
            {
                // Return searches at once unless the text equals the default message. The key is
                // still passed on to the base handler afterwards.
                this.DoSearch();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Select all of the text on a triple click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxLocation_Click(object sender, EventArgs e)
        {
            // Counts clicks since the last Enter or the last select-all, with no time limit. For
            // example, three separate clicks spread over a minute still select all the text.
            clickCount++;
            if (3 <= clickCount)
            {
                this.textBoxLocation.SelectAll();
                clickCount = 0;
            }
        }

        /// <summary>
        /// Event handler when the timer ticks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchTimer_Tick(object sender, EventArgs e)
        {
            // The timer is not stopped here; DoSearch stops it first, so each pause in typing
            // gives at most one search.
            if (this.textBoxLocation.Text != BeltaTiaEmailManagement.Properties.Resources.defaultMessageForSearchTextBox)
            {
                DoSearch();
            }
        }

        /// <summary>
        /// Invoked when key is pressed
        /// </summary>
        /// <param name="sender">object that invoked the event</param>
        /// <param name="e">event parameters</param>
        private void textBoxLocation_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Alt or Ctrl combinations and the Alt key alone do not start a search, so shortcut
            // keys leave the results unchanged.
            if (e != null)
            {
                if (e.Alt || e.Control == true)
                {
                    return;
                }
            }
            if (e != null)
            {
                if (e.KeyCode == Keys.Menu)
                {
                    return;
                }
            }
            if (this.highLightItem == false)
            {
                // Each KeyDown stops the timer, so with a 400 ms interval the search runs 400 ms
                // after the last key is released. Any key, including arrow keys, restarts that
                // wait.
                if (this.textBoxLocation.Text.Length > 0)
                {
                    if (this.searchTimer != null)
                    {
                        this.searchTimer.Start();
                    }
                }
                else if (this.textBoxLocation.Text.Length == 0)
                {
                    // Emptying the box searches immediately, and DoIndexSearch then restores the
                    // default locations.
                    DoSearch();
                }
            }


            // Reset highlight item state
            this.highLightItem = false;
            
            //Reset UserSelected state
            m_bUserSelected = false;
            
            //reset the recent search item
            if (this.sendAndFileForm != null)
            {
                // Clears the dialog's recent-item flag after any key, since the text is now typed
                // rather than picked.
                sendAndFileForm.RecentSearchItem = false;
            }
        }
        /// <summary>
        /// Stop the timer event anytime a key is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxLocation_KeyDown(object sender, KeyEventArgs e)
        {
            //stop timer on key down
            if (this.searchTimer != null)
            {
                this.searchTimer.Stop();
            }
        }

        /// <summary>
        /// Enter event of location text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxLocation_Enter(object sender, EventArgs e)
        {
            // Entering the box restarts the triple-click count.
            clickCount = 0;
            if (this.textBoxLocation.Text == BeltaTiaEmailManagement.Properties.Resources.defaultMessageForSearchTextBox)
            {
                this.textBoxLocation.Text = "";
            }
            // Text equal to the default message is cleared before focusing, so the user starts
            // from an empty box.
            textBoxLocation.Focus();

            if (this.textBoxLocation.Text.Length > 0)
            {
                // Shows the clear button again when focus returns to a box that already has text;
                // Leave hides it.
                this.buttonXClearSearch.Visible = true;
            }
        }

        /// <summary>
        /// Mouse text changed event textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxLocation_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxLocation.Text.Length > 0)            
            {
                // Puts the clear button just left of the recent button, using the clear button's
                // current width. With the designer values this is 396 − 32 = 364, and the button
                // is then given the recent button's size.
                buttonXClearSearch.Location = new Point(buttonXRecentLocations.Location.X - buttonXClearSearch.Width, buttonXRecentLocations.Location.Y);
                buttonXClearSearch.Width = buttonXRecentLocations.Width;
                buttonXClearSearch.Height = buttonXRecentLocations.Height;
                this.buttonXClearSearch.Visible = true;
            }
            else
            {
                this.buttonXClearSearch.Visible = false;
            }
        }

        /// <summary>
        /// Mouse leave event of location text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxLocation_Leave(object sender, EventArgs e)
        {

            // When focus moved to the clear button by a mouse press, the method returns early. The
            // text is not recorded and the button stays visible for its own click handler.
            if (buttonXClearSearch != null && buttonXClearSearch.Focused && this.buttonXClearSearch.FocusOnLeftMouseButtonDown)
            {
                return;
            }

            // An empty box gets the watermark for the current mode.
            if (this.textBoxLocation.Text == "")
            {
                if (m_bSearchWorkspace)
                {
                    this.textBoxLocation.WatermarkText = BeltaTiaEmailManagement.Properties.Resources.defaultMessageForSearchTextBox;
                }
                else
                {
                    this.textBoxLocation.WatermarkText = BeltaTiaEmailManagement.Properties.Resources.defaultMessageForFolderSearch;
                }
            }
            // Any text other than the default message, including empty text, is recorded unless
            // the user picked the entry. It goes under the workspace or folder key for the current
            // mode, and the dialog's recent list is then rebuilt.
            if (this.textBoxLocation.Text != BeltaTiaEmailManagement.Properties.Resources.defaultMessageForSearchTextBox)
            {
                if (m_bUserSelected == false)
                {
                    String regKey = "RecentWorkspaceSearches";
                    if (!m_bSearchWorkspace)
                        regKey = "RecentFolderSearches";

                    RegistryHandler.WriteToMultiString(regKey, this.textBoxLocation.Text);
                    if (this.sendAndFileForm != null)
                    {
                        this.sendAndFileForm.PopulateRecentSearches();
                    }
                }
            }

            // The clear button is hidden whenever focus leaves the box; Enter shows it again if
            // text remains.
            if (this.buttonXClearSearch != null && this.buttonXClearSearch.Visible)
            {
                this.buttonXClearSearch.Visible = false;
            }
        }

        /// <summary>
        /// Records the current text in recent searches before clearing it. It then calls DoSearch,
        /// which restores the default locations because the box is now empty. The dialog reference
        /// is used without a null check, so Initialize must have run.
        /// </summary>
        private void buttonXClearSearch_MouseClick(object sender, MouseEventArgs e)
        {
            String regKey = "RecentWorkspaceSearches";
            if (!m_bSearchWorkspace)
                regKey = "RecentFolderSearches";
            RegistryHandler.WriteToMultiString(regKey, this.textBoxLocation.Text);
            this.sendAndFileForm.PopulateRecentSearches();

            this.textBoxLocation.Text = "";
            if (textBoxLocation.Text.Length == 0)
            {
                DoSearch();
            }

            this.sendAndFileForm.SelectVisibleNode();
        }

        private void ShowSearchOptions(object sender, EventArgs e)
        {
            // The menu is built on first use only. Tag 1 marks the workspace option and tag 2 the
            // folder option; both share one handler, which keeps their checks in sync afterwards.
            if (this.m_oSearchOptions.Items.Count == 0)
            {
                ToolStripMenuItem oSW = new ToolStripMenuItem();
                oSW.Tag = 1;
                oSW.Text = BeltaTiaEmailManagement.Properties.Resources.SearchWorkspaceOption;
                oSW.Checked = m_bSearchWorkspace;
                oSW.Click += new EventHandler(SearchWorkspace_Click);
                this.m_oSearchOptions.Items.Add(oSW);

                ToolStripMenuItem oSF = new ToolStripMenuItem();
                oSF.Tag = 2;
                oSF.Text = BeltaTiaEmailManagement.Properties.Resources.SearchFolderOption;
                oSF.Checked = (m_bSearchWorkspace ? false : true);
                oSF.Click += new EventHandler(SearchWorkspace_Click);
                this.m_oSearchOptions.Items.Add(oSF);
            }
            // The menu opens just below the dropdown button, in this control's coordinates.
            Point pt = new Point(m_idSearchDD.Left, m_idSearchDD.Bottom);
            m_oSearchOptions.Show(this, pt);
        }
        private void SearchWorkspace_Click(object sender, EventArgs e)
        {
            // Checked is read before any change and is not toggled automatically. Each click
            // therefore acts as a toggle: clicking the workspace item while it is checked switches
            // to folder mode, and clicking it unchecked switches to workspace mode. The folder
            // item does the opposite.
            bool bChecked = false;
            ToolStripMenuItem oMI = (ToolStripMenuItem)sender;
            bChecked = oMI.Checked;

            //Save the current state
            bool bOldState = m_bSearchWorkspace;
            if ((int)oMI.Tag == 1)
            {
                if (bChecked)
                    m_bSearchWorkspace = false;
                else
                    m_bSearchWorkspace = true;
            }
            else if ((int)oMI.Tag == 2)
            {
                bChecked = oMI.Checked;
                if (bChecked)
                    m_bSearchWorkspace = true;
                else
                    m_bSearchWorkspace = false;
            }
            // Sets both checks, the icon and the tooltip for the new mode. It stores 1 or 0, the
            // same values InitializeMoreComponents reads at startup.
            if (m_bSearchWorkspace)
            {
                ((ToolStripMenuItem)m_oSearchOptions.Items[0]).Checked = true;
                ((ToolStripMenuItem)m_oSearchOptions.Items[1]).Checked = false;
                m_idSearchDD.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.SearchWorkspacesDropDown, SystemInformation.SmallIconSize).ToBitmap();
                m_idSearchDD.Tooltip = BeltaTiaEmailManagement.Properties.Resources.SearchWorkspaceOption;
                RegistryHandler.WriteSearchOption("SendAndFile", 1);//user chose workspace as new option

            }
            else
            {
                ((ToolStripMenuItem)m_oSearchOptions.Items[0]).Checked = false;
                ((ToolStripMenuItem)m_oSearchOptions.Items[1]).Checked = true;
                m_idSearchDD.Image = new System.Drawing.Icon(BeltaTiaEmailManagement.Properties.Resources.SearchFolderDropDown, SystemInformation.SmallIconSize).ToBitmap();
                m_idSearchDD.Tooltip = BeltaTiaEmailManagement.Properties.Resources.SearchFolderOption;
                RegistryHandler.WriteSearchOption("SendAndFile", 0);//user chose folder as new option

            }

            //Some state has changed clear works base locations if any state seems to be diefferent.
            if (bOldState != m_bSearchWorkspace)
            {
                this.textBoxLocation.Text = "";
                if (m_bSearchWorkspace)
                {
                    this.textBoxLocation.WatermarkText = BeltaTiaEmailManagement.Properties.Resources.defaultMessageForSearchTextBox;
                }
                else
                {
                    this.textBoxLocation.WatermarkText = BeltaTiaEmailManagement.Properties.Resources.defaultMessageForFolderSearch;
                }

            }
            // The recent list is rebuilt even when the mode did not change.
            if (sendAndFileForm != null)
            {
                sendAndFileForm.PopulateRecentSearches();
            }

        }
        private void SendAndFileSearchBoxControl_SizeChanged(object sender, EventArgs e)
        {
            // Repeats the TextChanged placement, so the clear button follows the recent button
            // when the control is resized.
            if (this.textBoxLocation.Text.Length > 0)
            {
                buttonXClearSearch.Location = new Point(buttonXRecentLocations.Location.X - buttonXClearSearch.Width, buttonXRecentLocations.Location.Y);
                buttonXClearSearch.Width = buttonXRecentLocations.Width;
                buttonXClearSearch.Height = buttonXRecentLocations.Height;
                this.buttonXClearSearch.Visible = true;
            }
            else
            {
                this.buttonXClearSearch.Visible = false;
            }

        }
        #endregion
    }
}
