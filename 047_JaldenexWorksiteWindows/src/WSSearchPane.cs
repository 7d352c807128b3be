/*
 * Hosts a search bar pane with a query box, an expandable query builder and toolbar buttons, and
 * turns the user's query into events that subscribers run as searches. Query box timer ticks, the
 * Enter key in the builder, AppendSearchCriteria and SearchWithinScope all reach InitiateSearch.
 * InitiateSearch asks the query box for profile parameters and then raises DocSearchEvent,
 * WSSearchEvent, the checked-out, worklist or folder-contents events, or a ClearSearchResults
 * action. A subscriber that runs a search is expected to call SearchComplete when it ends; that
 * clears the in-progress state and applies any query-builder update deferred while the search ran.
 * The query box text and the builder text are kept in step through two flags,
 * m_bUpdateFromQueryBuilder and bUpdateQueryBoxRequired. A context menu, rebuilt each time it
 * opens, offers recent searches, database scope and search language, and one option is stored in
 * the current user's registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Drawing;
using Jaldenex.Worksite.Search;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Builds on the designer layout of LocalizableWSSearchPane. It swaps that layout's placeholder
    /// controls for a live QueryBox and QueryBuilderControl, then wires their events to the
    /// handlers below.
    /// </summary>
    public class WSSearchPane : LocalizableWSSearchPane
    {
        //*******************************************************************************

        public enum SearchPaneActions
        {
            /// <summary>
            /// Identifiers carried in ActionArgs. Search tags document and workspace searches;
            /// ResultOptions and View tag drop-down menu requests; UniversalSearch and
            /// ExpressSearch travel as StringArgs; Preferences and Help come from toolbar buttons;
            /// ClearSearchResults is raised when the query text or the built parameters are empty.
            /// </summary>
            ResultOptions,
            View,
            Preferences,
            Help,
            Search,
            UniversalSearch,
            QueryBuilder,
            ExpressSearch,
            CancelSearch,
            ClearSearchResults
        };

        /// <summary>
        /// Base argument for every pane action; the subclasses below add a menu, a string or search
        /// parameters to the same action identifier.
        /// </summary>
        public class ActionArgs : EventArgs
        {
            /// <summary>
            /// Set by the constructor and changeable through ActionID, so one instance can be
            /// re-tagged by a handler.
            /// </summary>
            protected SearchPaneActions m_Action;

            public ActionArgs(SearchPaneActions actionID)
            {
                m_Action = actionID;
            }

            public SearchPaneActions ActionID
            {
                set
                {
                    m_Action = value;
                }
                get
                {
                    return m_Action;
                }
            }
        }

        /// <summary>
        /// The constructor takes the drop-down by ref but stores its reference in m_menu, so a
        /// handler works on the same ToolStripDropDown instance the pane caches in
        /// m_ResultOptionsDropDown or m_ViewDropDown and can fill it with items.
        /// </summary>
        public class MenuArgs : ActionArgs
        {
            protected ToolStripDropDown m_menu;
            public MenuArgs(SearchPaneActions actionID, ref ToolStripDropDown menu)
                : base(actionID)
            {
                m_menu = menu;
            }

            public ToolStripDropDown Menu
            {
                set
                {
                    m_menu = value;
                }
                get
                {
                    return m_menu;
                }
            }
        }

        /// <summary>
        /// Carries the current query text for ExpressSearchEvent, or the URL built by OpenIUS for a
        /// UniversalSearch action.
        /// </summary>
        public class StringArgs : ActionArgs
        {
            protected string m_str;
            public StringArgs(SearchPaneActions actionID, string str)
                : base(actionID)
            {
                m_str = str;
            }

            public string StringArg
            {
                set
                {
                    m_str = value;
                }
                get
                {
                    return m_str;
                }
            }
        }

        /// <summary>
        /// Common payload for searches. InitiateSearch fills IManStringsIncluded from its
        /// bEmptyCriteriaSearch flag and IManStrings from what GetSearchProfileParameters returned.
        /// </summary>
        public class ProfileSearchArgs : ActionArgs
        {
            protected IManProfileSearchParameters m_profileSearchParams;
            protected bool m_bIManStringsIncluded;
            protected IManStrings m_IManStrings;

            public ProfileSearchArgs(SearchPaneActions actionID,
                          IManProfileSearchParameters profileSearchParams,
                          bool bIManStringsIncluded, IManStrings IManStrings)
                : base(actionID)
            {
                m_profileSearchParams = profileSearchParams;
                m_bIManStringsIncluded = bIManStringsIncluded;
                m_IManStrings = IManStrings; 
            }

            public IManProfileSearchParameters ProfileSearchParams
            {
                set
                {
                    m_profileSearchParams = value;
                }
                get
                {
                    return m_profileSearchParams;
                }
            }
            public bool IManStringsIncluded
            {
                set
                {
                    m_bIManStringsIncluded = value;
                }
                get
                {
                    return m_bIManStringsIncluded;
                }
            }
            public IManStrings IManStrings
            {
                get
                {
                    return m_IManStrings;
                }
                set
                {
                    m_IManStrings = value;
                }
            }
        }

        /// <summary>
        /// Document search payload; EmailOnlySearch is the flag the query box reported while
        /// building parameters.
        /// </summary>
        public class DocSearchArgs : ProfileSearchArgs
        {
            protected bool m_bEmailOnlySearch;

            public DocSearchArgs(SearchPaneActions actionID,
                                  IManProfileSearchParameters profileSearchParams,
                                  bool bIManStringsIncluded, IManStrings IManStrings, bool bEmailOnlySearch)
                : base(actionID, profileSearchParams, bIManStringsIncluded, IManStrings)
            {
                m_bEmailOnlySearch = bEmailOnlySearch;
            }

            public bool EmailOnlySearch
            {
                set
                {
                    m_bEmailOnlySearch = value;
                }
                get
                {
                    return m_bEmailOnlySearch;
                }
            }
        }

        /// <summary>
        /// Workspace search payload. InitiateSearch raises it when the query box flagged a
        /// workspace search and returned non-empty workspace parameters.
        /// </summary>
        public class WorkSpaceSearchArgs : ProfileSearchArgs
        {
            protected IManWorkspaceSearchParameters m_wsSearchParams;

            public WorkSpaceSearchArgs(SearchPaneActions actionID,
                                  IManProfileSearchParameters profileSearchParams,
                                  bool bIManStringsIncluded, IManStrings IManStrings, IManWorkspaceSearchParameters wsSearchParams)
                : base(actionID, profileSearchParams, bIManStringsIncluded, IManStrings)
            {
                m_wsSearchParams = wsSearchParams;
            }

            public IManWorkspaceSearchParameters WorkSpaceSearchParams
            {
                set
                {
                    m_wsSearchParams = value;
                }
                get
                {
                    return m_wsSearchParams;
                }
            }
        }

        /// <summary>
        /// Sent through the EventHandler-typed FolderContentsRequestedEvent, so a handler must cast
        /// the EventArgs to reach the resolved search folder.
        /// </summary>
        public class GetFolderContentsArgs : EventArgs
        {
            protected IManFolder m_iManFolder;

            public GetFolderContentsArgs(IManFolder iManFolder)
            {
                m_iManFolder = iManFolder;
            }

            public IManFolder IManFolder
            {
                set
                {
                    m_iManFolder = value;
                }
                get
                {
                    return m_iManFolder;
                }
            }
        }

        /// <summary>
        /// These handlers receive only the argument object and no sender, unlike the EventHandler
        /// events further down, which pass this pane as sender.
        /// </summary>
        public delegate void ActionEventHandler(ActionArgs args);
        public delegate void ActionWithMenuEventHandler(MenuArgs args);
        public delegate void ActionWithStringParamEventHandler(StringArgs args);
        public delegate void DocSearchEventHandler(DocSearchArgs args);
        public delegate void WSSearchEventHandler(WorkSpaceSearchArgs args);
        /// <summary>
        /// Raised for Preferences, Help and ClearSearchResults, and for UniversalSearch with a
        /// StringArgs whose StringArg holds a URL, so handlers may need to downcast.
        /// </summary>
        public event ActionEventHandler SimpleActionEvent;
        /// <summary>
        /// Raised on each opening of the View or Result Options drop-down so the subscriber can
        /// populate the cached menu.
        /// </summary>
        public event ActionWithMenuEventHandler ActionWithMenuEvent;
        /// <summary>
        /// Raised by InitiateSearch with a DocSearchArgs once the profile parameters are non-empty
        /// and no workspace search applies.
        /// </summary>
        public event DocSearchEventHandler DocSearchEvent;
        public event WSSearchEventHandler WSSearchEvent;
        /// <summary>
        /// These three are raised by InitiateSearch with this pane as sender; the first two get a
        /// plain EventArgs, the folder one a GetFolderContentsArgs.
        /// </summary>
        public event EventHandler CheckedOutDocumentsRequestedEvent;
        public event EventHandler DocumentWorklistRequestedEvent;
        public event EventHandler FolderContentsRequestedEvent;
        /// <summary>
        /// Raised by the express search menu item with the current query text.
        /// </summary>
        public event ActionWithStringParamEventHandler ExpressSearchEvent;

        //*******************************************************************************

        bool m_searchInProgress;
        /// <summary>
        /// m_searchInProgress, above, is set by OnSearchStarted and cleared by SearchComplete;
        /// while it is set, query-builder refreshes are deferred. This flag is set when non-empty
        /// text arrives during a search and is reset when a search starts or completes.
        /// </summary>
        bool m_enableSearchWhenComplete;

        //*******************************************************************************

        bool m_bQueryBuilderVisible;
        /// <summary>
        /// m_bQueryBuilderVisible, above, follows panelQB through ToggleQueryBuilder and gates
        /// builder-to-box updates. This flag marks query box changes that came from the builder, so
        /// queryBox1_SearchTextChanged does not push them back to it.
        /// </summary>
        bool m_bUpdateFromQueryBuilder;
        /// <summary>
        /// Created in InitializeIUS before the context menu is built, because the menu reads its
        /// Enabled flag.
        /// </summary>
        WSJaldenexUniversalSearch m_IUSearch;
        //*******************************************************************************
        
        private bool bSearchTimerEnabled = true;
        /// <summary>
        /// bSearchTimerEnabled, above, follows AutoStartEnabled as read from these options in the
        /// constructor and UpdateSearchPane, and decides whether a query box timer tick may search.
        /// </summary>
        private WSOptions m_wsOptions;
        
        /// <summary>
        /// Database name to last checked state, written by it_Click and itAll_Click.
        /// </summary>
        private Hashtable hashSelected = new Hashtable();
        /// <summary>
        /// Set whenever the query box text changes; cleared when a timer-driven search starts or
        /// the Preferences button is used, so a tick after either searches only on newer edits.
        /// </summary>
        private bool bChanged = false;
        
        /// <summary>
        /// Part of the test for checking the "All databases" item when the menu is rebuilt;
        /// itAll_Click clears it when unchecking finds no saved database list.
        /// </summary>
        private bool _allDatabaseChecked = true;
        /// <summary>
        /// Records that a builder refresh was skipped because a search was running; SearchComplete
        /// performs it and clears the flag.
        /// </summary>
        bool bUpdateQueryBoxRequired = false;
        /// <summary>
        /// Reset at the start of every InitiateSearch and copied from the query box only when a
        /// search is actually requested.
        /// </summary>
        Boolean _bFullTextFound = false;

        /// <summary>
        /// Exposes the full-text flag of the last search request.
        /// </summary>
        public bool FullTextFound
        {
            get
            {
                return _bFullTextFound;
            }
            set
            {
                _bFullTextFound = value;
            }
        }

        /// <summary>
        /// Submenus of searchMenuStrip, created once in InitializeSearchOptionContextMenu; their
        /// contents are rebuilt in queryBox1_ShowSearchOption.
        /// </summary>
        ToolStripMenuItem mnuRecentSearch;
        ToolStripMenuItem mnuDatabases;
        ToolStripMenuItem mnuSearchLangauge;
        ToolStripMenuItem SearchMenu;

        /// <summary>
        /// Both are null until ReplaceDummyControls runs, which is why the constructor calls it
        /// first.
        /// </summary>
        QueryBox queryBox1;
        QueryBuilderControl queryBuilderControl1;

        /// <summary>
        /// Kept in step with queryBox1.DMSObject by the DMSObject setter.
        /// </summary>
        IManDMS m_imanDms = null;
        /// <summary>
        /// Null until the host assigns Session; InitiateSearch refuses to search without it.
        /// </summary>
        IManSession m_imanSession;
        WSCaptions.ViewTypes m_viewType;   // default is proffesional query builder
        /// <summary>
        /// Decides through LaunchedFromWES whether the express search item is on the menu.
        /// </summary>
        bool m_bLaunchedFromWES;
        /// <summary>
        /// Mirrors the enabled state of the Result Options button.
        /// </summary>
        bool m_searchResultSelected = true;

        /// <summary>
        /// Cached on first opening after the placeholder item is removed, then reused for every
        /// later MenuArgs.
        /// </summary>
        ToolStripDropDown m_ResultOptionsDropDown = null;
        ToolStripDropDown m_ViewDropDown = null;

        /// <summary>
        /// Last parameters obtained from the query box; both are reset to null at the start of each
        /// InitiateSearch.
        /// </summary>
        IManProfileSearchParameters m_pSearchParams;
        IManWorkspaceSearchParameters m_wSearchParams;

        /// <summary>
        /// The order of calls matters: the live controls must exist before the menu, renderers and
        /// sizing touch them, and InitializeIUS must run before the menu reads m_IUSearch.Enabled.
        /// The query builder panel starts hidden.
        /// </summary>
        public WSSearchPane()
        {
            ReplaceDummyControls();
            InitializeIUS();
            InitializeSearchOptionContextMenu();
            CustomizeToolStripRenders();
            AdjustQueryboxSize();
            panelQB.Visible = false;

            // With auto start the query box timer is restarted with the configured interval;
            // otherwise it is stopped, and the flag decides whether later ticks may search.
            m_wsOptions = new WSOptions();
            if (m_wsOptions.AutoStartEnabled)
            {
                queryBox1.RestartSearchTimer();
                queryBox1.SetTimerInterval(m_wsOptions.AutostartSeconds);
                bSearchTimerEnabled = true;
            }
            else
            {
                queryBox1.StopSearchTimer();
                bSearchTimerEnabled = false;
            }
            queryBox1.SetTimerSupported(bSearchTimerEnabled);

            // Handlers are attached only after ReplaceDummyControls, so they bind to the live
            // QueryBox and QueryBuilderControl rather than to the placeholders.
            this.toolStripDropDownButtonView.DropDownOpening += new System.EventHandler(this.toolStripDropDownButtonView_DropDownOpening);
            this.toolStripDropDownButtonResultOptions.DropDownOpening += new System.EventHandler(this.toolStripDropDownButtonResultOptions_DropDownOpening);
            this.toolStripButtonPreference.Click += new System.EventHandler(this.toolStripButtonPreference_Click);
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            this.toolStripQBExpandCollapse.Click += new System.EventHandler(this.toolStripQBExpandCollapse_Click);
            this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
            this.queryBox1.SearchTextChanged += new EventHandler(this.queryBox1_SearchTextChanged);
            this.queryBox1.SearchTimerTicked += new EventHandler(this.queryBox1_SearchTimerTicked);
            this.queryBox1.ShowSearchOption += new EventHandler(this.queryBox1_ShowSearchOption);
            this.queryBox1.ExpandQueryBuilderEvent += new EventHandler(this.queryBox1_ExpandQueryBuilderEvent);
            this.queryBox1.LocationChanged += new EventHandler(this.queryBox1_LocationChanged);

            this.queryBuilderControl1.EnterKeyPressed += new EventHandler(this.queryBuilderControl1_EnterKeyPressed);
            this.queryBuilderControl1.ExpandQueryBuilderEvent += new EventHandler(this.queryBuilderControl1_ExpandQueryBuilderEvent);
            this.queryBuilderControl1.QueryBuilderTextChanged += new EventHandler(this.queryBuilderControl1_QueryBuilderTextChanged);
            this.queryBuilderControl1.SizeChangedEvent += new EventHandler(this.queryBuilderControl1_SizeChangedEvent);
            this.Load += new System.EventHandler(this.WSSearchPane_Load);
            this.Paint += new PaintEventHandler(this.WSSearchPane_Paint);
        }

        /// <summary>
        /// Each placeholder is replaced at its own child index, so the flow layout and panel keep
        /// their order. Resources are read from the base designer type, where the placeholder
        /// resource names live.
        /// </summary>
        private void ReplaceDummyControls()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LocalizableWSSearchPane));

            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

            // Index of the placeholder in the flow panel; SetChildIndex below puts the new query
            // box back at that same slot.
            int index = this.flowLayoutPanel1.Controls.IndexOf(this.queryBox1_dummy);
            this.flowLayoutPanel1.Controls.Remove(this.queryBox1_dummy);
            this.queryBox1 = new QueryBox();
            this.flowLayoutPanel1.Controls.Add(this.queryBox1);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.queryBox1, index);
            // Resources are applied before the explicit assignments, so for any property set in
            // both places, the value assigned in code is the one that remains.
            resources.ApplyResources(this.queryBox1, "queryBox1");
            this.queryBox1.BackColor = System.Drawing.SystemColors.Window;
            this.queryBox1.BorderStyle = BorderStyle.FixedSingle;
            this.queryBox1.DMSObject = null;
            this.queryBox1.ForeColor = System.Drawing.Color.White;
            this.queryBox1.FullTextFound = false;
            this.queryBox1.IgnoreTextChange = false;
            this.queryBox1.Name = "queryBox1";
            this.queryBox1.PopupOffset = new System.Drawing.Point(12, 0);
            this.queryBox1.PopupSelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.queryBox1.PopupSelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.queryBox1.PopupWidth = 372;
            this.queryBox1.SearchInProgress = false;
            this.queryBox1.SearchOptionsMenuVisible = true;
            this.queryBox1.SearchText = "";
            this.queryBox1.Session = null;


            // The query builder is swapped the same way inside panelQB and starts in the
            // Professional view.
            index = this.panelQB.Controls.IndexOf(this.queryBuilderControl1_dummy);
            this.panelQB.Controls.Remove(this.queryBuilderControl1_dummy);
            this.queryBuilderControl1 = new QueryBuilderControl();
            this.panelQB.Controls.Add(this.queryBuilderControl1);
            this.panelQB.Controls.SetChildIndex(this.queryBuilderControl1, index);
            resources.ApplyResources(this.queryBuilderControl1, "queryBuilderControl1");
            this.queryBuilderControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.queryBuilderControl1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.queryBuilderControl1.Name = "queryBuilderControl1";
            this.queryBuilderControl1.PanelFlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            this.queryBuilderControl1.PopupOffset = new System.Drawing.Point(12, 0);
            this.queryBuilderControl1.PopupSelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.queryBuilderControl1.PopupSelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.queryBuilderControl1.PopupWidth = 300;
            this.queryBuilderControl1.Session = null;
            this.queryBuilderControl1.ViewType = WSCaptions.ViewTypes.Professional;

            // Layout was suspended at the start so the swaps and property changes lay out once
            // here.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            
            this.ResumeLayout();
        }

        void InitializeIUS()
        {
            m_IUSearch = new WSJaldenexUniversalSearch();
        }

        /// <summary>
        /// Builds the search options menu in this order: recent searches, database scope, search
        /// language, a separator, the universal search item and a separator when that search is
        /// enabled, the description-search toggle, and a final separator.
        /// </summary>
        void InitializeSearchOptionContextMenu () 
        {
            // Each submenu gets its own empty ContextMenuStrip, which queryBox1_ShowSearchOption
            // fills each time the menu is shown.
            string sMenuString = Properties.MinerLocalizableResources.IDS_RECENT_SEARCH;
            mnuRecentSearch = new ToolStripMenuItem(sMenuString);
            mnuRecentSearch.DropDown = new ContextMenuStrip();
            searchMenuStrip.Items.Add(mnuRecentSearch);
                        
            // Add Datases item:
            mnuDatabases = new ToolStripMenuItem(Properties.MinerLocalizableResources.IDS_DEFAULT_SCOPE);
            mnuDatabases.DropDown = new ContextMenuStrip();
            this.searchMenuStrip.Items.Add(mnuDatabases);

            // Add search language
            mnuSearchLangauge = new ToolStripMenuItem(Properties.MinerLocalizableResources.IDS_SEARCH_LANGUAGE);
            mnuSearchLangauge.DropDown = new ContextMenuStrip();
            this.searchMenuStrip.Items.Add(mnuSearchLangauge);

            ToolStripSeparator toolStripSeparator1 = new ToolStripSeparator();
            this.searchMenuStrip.Items.Add(toolStripSeparator1);


            // The universal search item comes from the designer; when the feature is disabled it
            // is removed, otherwise it gets its icon and is added after the separator above.
            toolStripMenuItemIUS.Click += new EventHandler(IUS_onClick);
            if (!m_IUSearch.Enabled)
            {
                this.searchMenuStrip.Items.Remove(toolStripMenuItemIUS);
            }
            else if (m_IUSearch.Enabled)
            {
                Bitmap IUBitmap = Common.GetBitmapFromResource(Properties.MinerLocalizableResources.universal_search_16);
                toolStripMenuItemIUS.Image = IUBitmap;
                this.searchMenuStrip.Items.Add(this.toolStripMenuItemIUS);
            }

            if (m_IUSearch.Enabled)
            {
                toolStripSeparator1 = new ToolStripSeparator();
                this.searchMenuStrip.Items.Add(toolStripSeparator1);
            }
            
            // The toggle's placeholder caption is replaced by GetSearchCaption every time the
            // options menu is shown; its check state comes from the registry.
            string sSearchToggleMenu = "Dummy";
            SearchMenu = new ToolStripMenuItem(sSearchToggleMenu);
            Boolean bDescription = IsSearchMenuChecked();
            SearchMenu.Checked = bDescription;
            SearchMenu.Click += new EventHandler(SearchMenu_Click);
            this.searchMenuStrip.Items.Add(SearchMenu);

            toolStripSeparator1 = new ToolStripSeparator();
            this.searchMenuStrip.Items.Add(toolStripSeparator1);

            // The express search item gets its icon and handler here, but it is put on the menu or
            // taken off it by the LaunchedFromWES setter.
            Bitmap ExpressSearchBitmap = Common.GetBitmapFromResource(Properties.MinerLocalizableResources.express_search_16);
            toolStripMenuItemWES.Image = ExpressSearchBitmap;
            toolStripMenuItemWES.Click += new EventHandler(ExpressSearch_onClick);
        }

        /// <summary>
        /// Handles a recent-search item. Its Tag is the scope moniker set in
        /// queryBox1_ShowSearchOption, empty for an unscoped search. Exceptions are swallowed so a
        /// bad entry does not break the menu.
        /// </summary>
        void menu_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
                if (clickedItem != null)
                {
                    string strText = clickedItem.Text;
                    string strScopeMoniker = (string)clickedItem.Tag;
                    if (strScopeMoniker.Length > 0)
                    {
                        // ExtractScope sets the Query Box text, updates the Query builder control and sets focus to the Query box
                        ExtractScope(strText, strScopeMoniker);
                    }
                    else
                    {

                        // With no scope, the stored text becomes the query as-is.
                        this.queryBox1.SearchText = strText;
                    }

                    // The builder is refreshed asynchronously through BeginInvoke with the final
                    // query box text; during a search the refresh is deferred to SearchComplete.
                    if (queryBuilderControl1 != null && !m_searchInProgress)
                    {
                        QueryBuilderControl.SetTextEvent setText =
                            new QueryBuilderControl.SetTextEvent(queryBuilderControl1.SetTextForControls);
                        object[] args = new object[1];
                        args[0] = this.queryBox1.SearchText;
                        this.BeginInvoke(setText, args);
                    }
                    else
                    {
                        bUpdateQueryBoxRequired = true;
                    }

                    // The argument is true only for scoped entries.
                    queryBox1.SetFocusToTextBox(strScopeMoniker.Length > 0);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Keeps at most one language item checked when the language submenu is visible, and stores
        /// the chosen key, which may be "*" for the any-language item, through WSLanguageKey.
        /// </summary>
        void languageMenu_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
                if (clickedItem != null)
                {
                    // Other items are unchecked only when the clicked one was not already checked;
                    // clicking a checked item just stores its key again.
                    if (!clickedItem.Checked)
                    {
                        if (mnuSearchLangauge != null && mnuSearchLangauge.Visible)
                        {
                            foreach (ToolStripItem item in mnuSearchLangauge.DropDownItems)
                            {
                                ToolStripMenuItem it = item as ToolStripMenuItem;
                                if (it != null && it != clickedItem)
                                {
                                    it.Checked = false;
                                }
                            }
                        }
                    }
                    clickedItem.Checked = true;
                    WSLanguageKey.SetLastSelectedLangKey((string)clickedItem.Tag);
                }

            }

            catch
            {
            }

        }

        /// <summary>
        /// Rebuilds a recent search that carried a scope. It copies the query, drops the scope
        /// keyword and its value, then appends the keyword and a colon and attaches the scope
        /// object through the query box. The keyword test belongs to the query box.
        /// </summary>
        void ExtractScope(string strQuery, string strScopeMoniker)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            bool bOmitText = false;
            string strScopeString = string.Empty;
            string strScopeValue = string.Empty;
            string strScopeWithoutValue = string.Empty;

            // Walks the characters, copying each into strBuilder unless a scope keyword ending at
            // a colon is found.
            for (int position = 0; position < strQuery.Length; position++)
            {
                if (strQuery[position] == ':')
                {
                    strBuilder.Append(strQuery[position]);

                    int indexOfStart = -1;
                    // The colon is already in the builder here, so the keyword text removed below
                    // includes it.
                    if (this.queryBox1.IsScopeKeywordSpecified(strQuery, position, ref strScopeString, ref indexOfStart))
                    {
                        strScopeWithoutValue = strScopeString;
                        bOmitText = true;
                        if (indexOfStart >= 0)
                        {
                            // For example, in "a kw:X>", if the query box reports the keyword
                            // starting at 2 with the colon at 4, Remove(2, 3) leaves "a " in the
                            // builder.
                            strBuilder.Remove(indexOfStart, (position + 1 - indexOfStart));
                        }
                        else
                        {
                            strBuilder.Remove(0, (position + 1));
                        }

                        // Keyword is specified, try to extract the parameter
                        while (strQuery[position] == ' ')
                        {
                            // The position is still on the colon, so this loop does not advance
                            // and the value collected next starts with ':'.
                            position++;
                        }
                        while (strQuery[position] != '>')
                        {
                            // Collects up to the closing '>'; the '>' is neither kept in the value
                            // nor copied into the text, because the for loop steps past it.
                            strScopeValue += strQuery[position];
                            position++;
                        } // end of while loop
                    }
                }
                else
                {
                    strBuilder.Append(strQuery[position]);
                }
            } // end of for loop

            // get rid of the leading colon at position 0
            if (strScopeValue.Length > 0 )
            {
                // For the example above, the collected ":X" becomes "X".
                strScopeValue = strScopeValue.Substring(1, strScopeValue.Length - 1);
            }

            // We need to remove the ":" if it is in the first location because we no longer have a scope defined
            // for that text.  The colon breaks the format so we should scrub it
            queryBox1.SearchText = strBuilder.ToString();

            // A space separates the remaining text from the re-added keyword; with no remaining
            // text the keyword starts the query.
            if (bOmitText)
            {
				if (queryBox1.SearchText.Length > 0)
				{
					queryBox1.SearchText += " ";
				}
                queryBox1.SearchText += strScopeWithoutValue;
                queryBox1.SearchText += ":"; // Custom format for showing the colon - and it needs to be reformatted to correct MFC moniker
                // The moniker, the DMS and the extracted value let the query box attach the scope
                // object after the colon.
                this.queryBox1.AppendScopeObject(strScopeMoniker, this.DMSObject, strScopeValue);
            }

        }

        /// <summary>
        /// The options arrow in the query box is shown when universal search is enabled or the pane
        /// was launched for express search.
        /// </summary>
        void EnableQueryBoxSearchOptionsMenu()
        {
            this.queryBox1.SearchOptionsMenuVisible = m_IUSearch.Enabled || this.m_bLaunchedFromWES;
        }

        /// <summary>
        /// Keeps the builder in step with typed text and reacts to an empty query. A change caused
        /// by the builder only clears m_bUpdateFromQueryBuilder, which stops the two controls from
        /// updating each other endlessly.
        /// </summary>
        void queryBox1_SearchTextChanged(object sender, System.EventArgs inArgs)
        {
            String str = ((SearchEventArgs)(inArgs)).Text;
            if (!m_bUpdateFromQueryBuilder)
            {
                // Update query builder control that will also set the query box text
                if (queryBuilderControl1 != null && !m_searchInProgress)
                {
                    QueryBuilderControl.SetTextEvent setText =
                        new QueryBuilderControl.SetTextEvent(queryBuilderControl1.SetTextForControls);
                    object[] args = new object[1];
                    args[0] = this.queryBox1.SearchText;
                    this.BeginInvoke(setText, args);
                }
                else
                {
                    bUpdateQueryBoxRequired = true;
                }
            }
            else
            {
                m_bUpdateFromQueryBuilder = false;
            }

            // Marks an edit for the next timer tick; a tick carrying SearchEventArgs searches only
            // when this is set.
            bChanged = true;

            // Clearing the text asks subscribers to clear the results at once, without waiting for
            // a search.
            if (this.queryBox1.SearchText == string.Empty)
            {
                if (SimpleActionEvent != null)
                {
                    SimpleActionEvent(new ActionArgs(SearchPaneActions.ClearSearchResults));
                }

                return;
            }

            // The text is non-empty at this point, so during a search the flag is set to true.
            if (m_searchInProgress)
            { 
                m_enableSearchWhenComplete = (this.SearchText == string.Empty) ? false : true;
                return;
            }
        }

        /// <summary>
        /// Runs a search from a query box timer tick or, through
        /// queryBuilderControl1_EnterKeyPressed, from the Enter key. Argument of type
        /// SearchEventArgs means a timer tick; Searched is set false whenever no search is started.
        /// </summary>
        void queryBox1_SearchTimerTicked(Object sender, System.EventArgs inArgs)
        {
            bool bTimer = true;
            // A SearchEventArgs tick is refused outright when auto start is off, and it suppresses
            // the empty-criteria message; any other argument leaves bTimer true, so that message
            // may be shown.
            SearchEventArgs eventArg = inArgs as SearchEventArgs;
            if (eventArg != null)
            {//precheck
                if (!bSearchTimerEnabled)
                {
                    eventArg.Searched = false;//do not searchtimer
                    return;
                }
                else
                    bTimer = false;
            }

            // A tick searches only after an edit; a non-SearchEventArgs call searches regardless.
            // Either way, blank or whitespace-only text is skipped.
            if ((bChanged) || (eventArg == null))
            {
                String strPre = queryBox1.SearchText;
                if (strPre.Trim().Length > 0)
                {
                    this.bChanged = false;

                    InitiateSearch(null, true, bTimer);
                    this.Focus();
                    return;
                }
            }

            if (eventArg != null)
            {

                // Tells the query box that this tick did not start a search.
                eventArg.Searched = false;
            }


        }

        /// <summary>
        /// Rebuilds the three submenus from current state each time the options menu is requested,
        /// then shows the menu under the query box.
        /// </summary>
        void queryBox1_ShowSearchOption(object sender, System.EventArgs e)
        {
            mnuRecentSearch.DropDownItems.Clear();
            // Scoped recent searches are stored as "moniker@text"; an entry counts as scoped only
            // when it splits into more than one part and the first part contains "!nrtdms".
            System.Collections.ArrayList arraySearches = queryBox1.GetRecentSearchStrings();

            for (int i = 0; i < arraySearches.Count; i++)
            {
                string strScopedDisplaySearch = (string)arraySearches[i];
                string[] strDisplaySearchArray = strScopedDisplaySearch.Split(new char[] { '@' });
                bool bScopedSearch = false;

                if (strDisplaySearchArray.Length > 1 && strDisplaySearchArray[0].Length > 0 && strDisplaySearchArray[0].Contains("!nrtdms"))
                {
                    bScopedSearch = true;
                }

                string scopeMoniker = string.Empty;
                if (bScopedSearch)
                {
                    // A scoped entry shows only its text; the moniker goes into Tag for
                    // menu_Click.
                    strScopedDisplaySearch = strDisplaySearchArray[1];
                    scopeMoniker = strDisplaySearchArray[0];
                }

                ToolStripMenuItem mnu = new ToolStripMenuItem(strScopedDisplaySearch);

                mnu.Tag = scopeMoniker;
                mnu.Click += new EventHandler(menu_Click);
                mnuRecentSearch.DropDownItems.Add(mnu);
            }

            // An empty history shows one placeholder item with no click handler.
            if (arraySearches.Count == 0)
            {
                ToolStripMenuItem mnu = new ToolStripMenuItem(Properties.MinerLocalizableResources.IDS_EMPTY);
                mnuRecentSearch.DropDownItems.Add(mnu);
            }



            // mnuAll is created in every case but added to the menu only when the session has
            // databases; its check state is still set below.
            mnuDatabases.DropDownItems.Clear();
            Boolean bFound = false;
           
            ToolStripMenuItem mnuAll = new ToolStripMenuItem();
            // The "All databases" item is only added when the session has databases. The loop
            // below is skipped when no session is set.
            if (m_imanSession != null && m_imanSession.Databases.Count > 0)
            {
                mnuAll.CheckOnClick = true;
                mnuAll.Click += new EventHandler(itAll_Click);
                mnuAll.Text = Properties.MinerLocalizableResources.IDS_ALL_DATABASES;
                mnuDatabases.DropDownItems.Add(mnuAll);
            }

            int checkedCount = 0;
            if (m_imanSession != null)
            foreach (IManDatabase db in m_imanSession.Databases)
            {
                ToolStripMenuItem mnuSub = new ToolStripMenuItem();
                mnuSub.CheckOnClick = true;
                mnuSub.Click += new EventHandler(it_Click);
                // Each database in the session gets an item, checked when it is in the query box
                // default list and counted in checkedCount.
                if (queryBox1.GetDefaultDatabases().Contains(db.Name))
                {
                    bFound = true;
                    mnuSub.Checked = true;
                    checkedCount++;
                }
                // The caption reads "name<server>", while Tag keeps the bare name used for
                // matching and for it_Click.
                mnuSub.Text = string.Format("{0}<{1}>", db.Name, m_imanSession.ServerName);
                mnuSub.Tag = db.Name;

                mnuDatabases.DropDownItems.Add(mnuSub);
            }

            if (!bFound && m_imanSession != null)
            {
                
                // With no default matched, the preferred database is checked instead; mnuAll has
                // no Tag and is skipped. The defaults are then cleared and rebuilt by the query
                // box from the session.
                foreach (ToolStripMenuItem it in mnuDatabases.DropDownItems)
                {
                    if (it.Tag != null && it.Tag.ToString() == m_imanSession.PreferredDatabase.Name)
                    {
                        it.Checked = true;
                        break;
                    }
                }
                ClearDefaultDatabases();
                this.queryBox1.InitializeDatabaseIfEmpty(m_imanSession);
            }
            
        
            

            if (m_imanSession != null && checkedCount == m_imanSession.Databases.Count && _allDatabaseChecked)
            {
                // "All" is checked only when every database item counted as checked and
                // _allDatabaseChecked is still set; a fallback to the preferred database leaves
                // checkedCount at zero.
                mnuAll.Checked = true;
            }
            else
            {
                mnuAll.Checked = false;
            }

            //add the search language menu to the search language tool strip. 
            mnuSearchLangauge.DropDownItems.Clear();
            // The last selected key is used, or the default key if none was stored; the match
            // against item tags ignores case.
            string m_langKey = WSLanguageKey.GetLastSelectedLangKey();
            if (m_langKey.Length == 0)
            {
                m_langKey = WSLanguageKey.GetDefaultLangKey();
            }
            IList<WSLanguageKey> lst = WSLanguageKey.GetAllIDOLLangKeys();
            ToolStripMenuItem matched = null;
            for (int i = 0; i < lst.Count; i++)
            {

                ToolStripMenuItem it = new ToolStripMenuItem(lst[i].Caption);
                it.Tag = lst[i].Key;
                it.Click += new EventHandler(languageMenu_Click);
                mnuSearchLangauge.DropDownItems.Add(it);
                if (string.Equals(m_langKey, (string)it.Tag, StringComparison.OrdinalIgnoreCase))//notice : it is case insensitive
                {
                    matched = it;
                }
            }

            if (lst.Count != 0)
            {
                ToolStripSeparator toolStripSeparator1 = new ToolStripSeparator();
                mnuSearchLangauge.DropDownItems.Add(toolStripSeparator1);
            }
            // The any-language item uses "*" as its key and is checked when no listed language
            // matches the stored key.
            ToolStripMenuItem mntAny = new ToolStripMenuItem(Properties.MinerLocalizableResources.IDS_ANY_SEARCHLANGUAGE);
            mntAny.Tag = "*";
            mntAny.Click += new EventHandler(languageMenu_Click);
            this.mnuSearchLangauge.DropDownItems.Add(mntAny);
            if (matched != null)
            {
                matched.Checked = true;
            }
            else
            {
                mntAny.Checked = true;
            }
            
            // The toggle is refreshed from the registry, and its caption is rebuilt so it names
            // the session's description field.
            if (SearchMenu != null)
            {
                Boolean bDescription = IsSearchMenuChecked();
                SearchMenu.Checked = bDescription;
                SearchMenu.Text	= GetSearchCaption();
            }	

            // Right-aligns the menu with the query box: with the panel at x 10, a box 300 wide and
            // a menu 200 wide, the menu opens at x 110, at the panel's bottom edge.
            searchMenuStrip.Show (this, flowLayoutPanel1.Left + queryBox1.Width - searchMenuStrip.ClientSize.Width, flowLayoutPanel1.Bottom);
        }

        /// <summary>
        /// Handles "All databases". CheckOnClick has already flipped Checked before Click is
        /// raised, so Checked is the new state. Exceptions, including a null session, are
        /// swallowed.
        /// </summary>
        void itAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
                if (clickedItem != null)
                {
                    // Checking saves the current defaults in Common.imanRecentDatabases and adds
                    // every session database to the defaults and to hashSelected.
                    if (clickedItem.Checked)
                    {
                        _allDatabaseChecked = true;
                        foreach (string dbName in this.queryBox1.GetDefaultDatabases())
                        {
                            Common.imanRecentDatabases.Add(dbName);
                        }
                        foreach (IManDatabase db in m_imanSession.Databases)
                        {
                            string dbName1 = db.Name;
                            if (hashSelected.ContainsKey(dbName1))
                            {
                                hashSelected[dbName1] = clickedItem.Checked;
                            }
                            else
                            {
                                hashSelected.Add(dbName1, clickedItem.Checked);
                            }
                            if (!queryBox1.DefaultDatabaseContains(dbName1))
                            {
                                this.queryBox1.AddNametoDefaultDatabase(dbName1);
                            }
                        }
                    }
                    else
                    {
                        // Unchecking restores the saved defaults and empties the saved list; with
                        // nothing saved it only clears the "all" flag, and the defaults stay as
                        // they are.
                        if (Common.imanRecentDatabases != null && Common.imanRecentDatabases.Count > 0)
                        {
                            this.queryBox1.ClearDefaultDatabases();
                            foreach (string dbName in Common.imanRecentDatabases)
                            {
                                this.queryBox1.AddNametoDefaultDatabase(dbName);
                            }
                            Common.imanRecentDatabases.Clear();
                        }
                        else
                        {
                            Common.imanRecentDatabases.Clear();
                            _allDatabaseChecked = false;
                        }
                    }

                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Builds the toggle caption by putting the Professional caption for the description
        /// attribute in place of "%1" in the resource text. Any failure, such as no session, gives
        /// an empty caption.
        /// </summary>
        String GetSearchCaption()
        {
            String caption = string.Empty;

            try
            {
                WSCaptions captions = new WSCaptions();
                captions.Database = m_imanSession.PreferredDatabase;
                captions.ViewType = WSCaptions.ViewTypes.Professional;

                String strDesc = string.Empty;
                String strDocName = string.Empty;
                WSCaptions.CaptionDataTypes datatype = WSCaptions.CaptionDataTypes.Text;
                captions.GetCaptionFromProfileAttributeID(imProfileAttributeID.imPADescription, out strDesc, out datatype);
                captions.ViewType = WSCaptions.ViewTypes.Casual;
                captions.GetCaptionFromProfileAttributeID(imProfileAttributeID.imPADescription, out strDocName, out datatype);

                caption = Properties.MinerLocalizableResources.CAPTION_SEARCH_BYDEFAULT.Replace("%1", strDesc);
            }
            catch
            {
            }



            return caption;
        }

        /// <summary>
        /// Reads the description-search option from the current user's registry. A missing key
        /// gives false; a missing or non-integer value makes the cast throw, which is caught, and
        /// gives false.
        /// </summary>
        Boolean IsSearchMenuChecked()
        {
            Boolean searchAgainstDescription = false;

            RegistryKey RegKey = null;
            try
            {
                RegKey = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExtSearch");
                if (RegKey != null)
                {
                    if ((int)RegKey.GetValue("searchagainstdescription") == 1)
                    {
                        searchAgainstDescription = true;
                    }

                    RegKey.Close();
                }
            }
            catch
            {
                if (RegKey != null)
                {
                    RegKey.Close();
                }
            }

            return searchAgainstDescription;

        }

        /// <summary>
        /// Flips the stored option between 1 and 0, creating the key when it does not exist. A
        /// missing value reads as -1, so the first click stores 1. Errors are swallowed.
        /// </summary>
        void SearchMenu_Click(object sender, System.EventArgs e)
        {


            RegistryKey RegKey = null;
            try
            {
                RegKey = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExtSearch", true);
                if (RegKey == null)
                {
                    RegKey = Registry.CurrentUser.CreateSubKey("Software\\Jaldenex\\WorkSite\\8.0\\iManExtSearch");
                }
                if (RegKey != null)
                {
                    if ((int)RegKey.GetValue("searchagainstdescription",-1) == 1)
                    {
                        RegKey.SetValue("searchagainstdescription", 0);
                    }
                    else
                    {
                        RegKey.SetValue("searchagainstdescription", 1);
                    }

                    RegKey.Close();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Adds the clicked database to the query box defaults or removes it, following the Checked
        /// state that CheckOnClick already applied, and records that state in hashSelected.
        /// </summary>
        void it_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
                if (clickedItem != null)
                {
                    String databaseName = clickedItem.Tag.ToString();
                    if (hashSelected.ContainsKey(databaseName))
                    {
                        hashSelected[databaseName] = clickedItem.Checked;
                    }
                    else
                    {
                        hashSelected.Add(databaseName, clickedItem.Checked);
                    }
                    if (clickedItem.Checked)
                    {
                        if (!queryBox1.DefaultDatabaseContains(databaseName))
                        {
                            this.queryBox1.AddNametoDefaultDatabase(databaseName);
                        }
                        
                    }
                    else
                    {
                        if (queryBox1.DefaultDatabaseContains(databaseName))
                        {
                            this.queryBox1.RemoveDatabasefromDefault(databaseName);
                        }
                    }
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Passes straight through to the query box; queryBox1_ShowSearchOption also calls this
        /// when no default database matched.
        /// </summary>
        public void ClearDefaultDatabases()
        {
            this.queryBox1.ClearDefaultDatabases();
        }

        public void InitializeDatabaseIfEmpty(IManSession session)
        {
            this.queryBox1.InitializeDatabaseIfEmpty(session);
        }

        /// <summary>
        /// The main strip gets a renderer with a rounded bottom-left corner; the search bar strip
        /// gets the variant built with true.
        /// </summary>
        private void CustomizeToolStripRenders()
        {
            WSToolStripRender toolStripRender = new WSToolStripRender();
            toolStripRender.RoundedBottomLeftCorner = true;
            this.toolStripAll.Renderer = toolStripRender;

            WSToolStripRender toolStripSearchBarRender = new WSToolStripRender(true);
            this.toolStripSearchBar.Renderer = toolStripSearchBarRender;
        }

        /// <summary>
        /// Resizes the query box, then repaints, because the gradient in WSSearchPane_Paint depends
        /// on the panel size.
        /// </summary>
        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {
            AdjustQueryboxSize();
            this.Invalidate();
        }

        private void queryBox1_LocationChanged(object sender, EventArgs e)
        {
            this.AdjustQueryboxSize();
        }

        /// <summary>
        /// Stretches the query box to fill the row beside the search toolbar when their right edges
        /// do not line up: a 500-pixel panel, a 60-pixel toolbar and margins 6 wide on each gives a
        /// box 428 wide, with its height unchanged.
        /// </summary>
        private void AdjustQueryboxSize()
        {
            if (this.toolStripSearchBar.DisplayRectangle.Right + this.toolStripSearchBar.Margin.Right != this.flowLayoutPanel1.DisplayRectangle.Right)
            {
                this.queryBox1.Size = new Size(
                                            this.flowLayoutPanel1.Width - this.toolStripSearchBar.Width - this.toolStripSearchBar.Margin.Size.Width - this.queryBox1.Margin.Size.Width,
                                            this.queryBox1.Size.Height);
            }
        }

        /// <summary>
        /// Paints panelDefault's client area through WSGraphicsHelper.DrawGradientBox with six
        /// colour stops at the listed positions and one further colour argument.
        /// </summary>
        private void WSSearchPane_Paint(object sender, PaintEventArgs e)
        {
            WSGraphicsHelper.DrawGradientBox(e.Graphics, this.panelDefault.ClientRectangle,
                new Color[] { Color.FromArgb(213, 217, 224), Color.FromArgb(255, 255, 255), Color.FromArgb(255, 255, 255), Color.FromArgb(239, 243, 251), Color.FromArgb(239, 243, 251), Color.FromArgb(213, 217, 224) },
                new float[] { 0f, 0.1f, 0.5f, 0.6f, 0.9f, 1f }, Color.FromArgb(142, 150, 167));
        }

        //*******************************************************************************

        public IManDMS DMSObject 
        { 
            // Setting the DMS also hands it to the query box, which needs it for scope objects and
            // date ranges.
            set 
            {
                m_imanDms = value;
                this.queryBox1.DMSObject = value;
            } 
            get 
            {
                return m_imanDms;
            } 
        }

        //*******************************************************************************

        public IManSession Session
        {
            // A non-null session is pushed to the DMS, the query box and the builder. Events are
            // turned off while the builder refreshes for a new session and back on after.
            // Assigning null only clears the field.
            set
            {
                m_imanSession = value;
                if (m_imanSession != null)
                {
                    if (DMSObject != m_imanSession.DMS)
                    {
                        DMSObject = m_imanSession.DMS;
                    }
                    queryBox1.Session = m_imanSession;

                    if (queryBuilderControl1.Session != m_imanSession)
                    {
                        queryBuilderControl1.Session = m_imanSession;
                        queryBuilderControl1.bEvents = false;
                        queryBuilderControl1.RefreshView();
                        queryBuilderControl1.bEvents = true;
                    }
                }

            }
            get
            {
                return m_imanSession;
            }
        }

        //*******************************************************************************

        public WSCaptions.ViewTypes ViewType 
        { 
            // Passed to the builder only when its current view differs.
            set 
            {
                m_viewType = value;
                if (queryBuilderControl1.ViewType != m_viewType)
                {
                    queryBuilderControl1.ViewType = m_viewType;
                }
            } 
            get 
            { 
                return m_viewType; 
            } 
        }

        //*******************************************************************************

        public bool SearchResultSelected
        {
            
            // The Result Options button is enabled exactly when a result is selected.
            set 
            {
                m_searchResultSelected = value;
                if (m_searchResultSelected)
                {
                    this.toolStripDropDownButtonResultOptions.Enabled = true;
                }
                else
                {
                    this.toolStripDropDownButtonResultOptions.Enabled = false;
                }
            } 
            get 
            {
                return m_searchResultSelected;
            } 
        }

        //*******************************************************************************

        public bool LaunchedFromWES
        {
            // True puts the express search item on the options menu; false takes it off. The
            // item's visibility follows the value too.
            set
            {
                m_bLaunchedFromWES = value;
                this.toolStripMenuItemWES.Visible = value;
                if (m_bLaunchedFromWES == false)
                {
                    this.searchMenuStrip.Items.Remove(this.toolStripMenuItemWES);
                }
                else if (m_bLaunchedFromWES == true)
                {
                    this.searchMenuStrip.Items.Add(this.toolStripMenuItemWES);
                }
            }
            get
            {
                return m_bLaunchedFromWES;
            }
        }

        //*******************************************************************************

        public void UpdateSearchPane(bool bRefreshView = true)
        {
            // Refreshes the builder with events off, then reapplies the auto-start timer settings
            // exactly as the constructor does.
            queryBuilderControl1.bEvents = false;
            if (bRefreshView)
            {
               queryBuilderControl1.RefreshView();
            }
            queryBuilderControl1.bEvents = true;

            if (m_wsOptions.AutoStartEnabled)
            {
                queryBox1.RestartSearchTimer();
                queryBox1.SetTimerInterval(m_wsOptions.AutostartSeconds);
                bSearchTimerEnabled = true;
            }
            else
            {
                queryBox1.StopSearchTimer();
                bSearchTimerEnabled = false;
            }
            queryBox1.SetTimerSupported(bSearchTimerEnabled);
        }

        //*******************************************************************************

        public void Search(string SearchString)
        {
            // Loads the text into the query box and asks it to search only when the text is
            // non-empty; failures are reported in an error box.
            try
            {
                queryBox1.InitializeSearchText(SearchString);
                if (SearchString != string.Empty)
                {
                    queryBox1.RequestSearch();
                }
            }
            catch (Exception e)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_SEARCH_FAILED, e.Message);
            }
        }

        /// <summary>
        /// Repeats the search on the current query box text; failures are reported in an error box.
        /// </summary>
        public void ReSearch()
        {
            try
            {
                queryBox1.RequestSearch();
            }
            catch (Exception e)
            {
                ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_SEARCH_FAILED, e.Message);
            }
        }

        /// <summary>
        /// Loads a folder or database scope into the query box without raising any search event,
        /// because InitiateSearch is called with bDoSearch false. Focus returns to the search box
        /// even after an error.
        /// </summary>
        public void SearchWithinScope(IManObject iManObj, string SearchString)
        {
            try
            {
                Dictionary<imProfileAttributeID, string> searchDict = new Dictionary<imProfileAttributeID, string>();

                if (SearchString != null)
                {
                    queryBox1.SearchText = SearchString;
                }
                else
                {
                    queryBox1.SearchText = "";
                }

                // for folder search, can be non-virtual doc folder or Doc search folder
                // if is Doc folder and search - get children of that folder
                if (iManObj is IManFolderShortcut)
                {
                    // Shortcuts are resolved first, so the search-folder test below sees the
                    // target.
                    iManObj = (iManObj as IManFolderShortcut).Resolve();
                }
                if (iManObj is IManDocumentSearchFolder)
                {
                    IManDocumentSearchFolder sf = iManObj as IManDocumentSearchFolder;

                    // A document search folder that names a parent folder is turned into that
                    // folder, looked up by its numeric ID in its single listed database, or in its
                    // own database when several or none are listed.
                    if (sf.ProfileSearchParameters.Contains(imProfileAttributeID.imPAFolderParent))
                    {
                        IManDatabase database;
                        if (sf.DatabaseNames != null && sf.DatabaseNames.Count == 1)
                        {
                            // The database-name collection is read from index 1 here.
                            database = sf.Database.Session.Databases.ItemByName(sf.DatabaseNames.ItemByIndex(1));
                        }
                        else
                        {
                            database = sf.Database;
                        }
                        iManObj = database.GetFolder(
                            int.Parse(sf.ProfileSearchParameters.ItemByAttribute(imProfileAttributeID.imPAFolderParent).Value));
                    }
                    else
                    {
                        // Without a parent folder, the scope becomes the single listed database,
                        // or the session's preferred database otherwise.
                        if (sf.DatabaseNames != null && sf.DatabaseNames.Count == 1)
                        {
                            iManObj = sf.Database.Session.Databases.ItemByName(sf.DatabaseNames.ItemByIndex(1));
                        }
                        else
                        {
                            iManObj = sf.Database.Session.PreferredDatabase;
                        }
                    }
                }

                if (iManObj != null)
                {
                    // The scope travels as the folder-parent attribute, whatever kind of object
                    // iManObj ended up as.
                    searchDict.Add(imProfileAttributeID.imPAFolderParent, iManObj.ObjectID.ToString());
                }
                this.InitiateSearch(searchDict, false, false);
            }
            catch (Exception e)
            {
                ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_SEARCH_WITHIN_FAILED, e.Message);
            }

            SetFocusToSearchBox();
        }

        /// <summary>
        /// Adds attribute criteria to the query and searches at once. Text-like values containing a
        /// space are wrapped in parentheses, so "New York" becomes "(New York)"; dates go through
        /// ConvertDateRange; attributes of any other data type are ignored.
        /// </summary>
        public void AppendSearchCriteria(Dictionary<imProfileAttributeID, object> extraSearchCriteria)
        {
            try
            {
                Dictionary<imProfileAttributeID, string> searchDict = new Dictionary<imProfileAttributeID, string>();
                WSCaptions.CaptionDataTypes dataType = WSCaptions.CaptionDataTypes.Unspecified;

                foreach (imProfileAttributeID attributeID in extraSearchCriteria.Keys)
                {
                    dataType = WSCaptions.GetAttributeDataType(attributeID);

                    switch (dataType)
                    {
                        case WSCaptions.CaptionDataTypes.Text:
                        case WSCaptions.CaptionDataTypes.List:
                        case WSCaptions.CaptionDataTypes.Discussion:
                        case WSCaptions.CaptionDataTypes.Options:
                        case WSCaptions.CaptionDataTypes.Customer:
                            {
                                String strValue = extraSearchCriteria[attributeID].ToString();
                                if (strValue.Contains(" "))
                                {
                                    searchDict[attributeID] = string.Format("({0})", strValue);
                                }
                                else
                                {
                                    searchDict[attributeID] = strValue;
                                }
                                break;
                            }
                        case WSCaptions.CaptionDataTypes.Date:
                            {
                                String strEncodedDateRange = extraSearchCriteria[attributeID].ToString();
                                String strConvertedDate = ConvertDateRange(strEncodedDateRange);
                                searchDict[attributeID] = strConvertedDate;
                                break;
                            }
                    }
                }

                // bDoSearch true starts the search; false for bShowMessageBox keeps the
                // empty-criteria message from appearing.
                this.InitiateSearch(searchDict, true, false);
            }
            catch (Exception e)
            {
                ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_APPEND_SEARCH_CRITERIA_FAILED, e.Message);
            }

            SetFocusToSearchBox();
        }
    
        //*******************************************************************************

        private void InitiateSearch
            (
               Dictionary<imProfileAttributeID, string> dict,
               bool   bDoSearch,
               bool bShowMessageBox
            )
        {
            // Central search path: the query box builds parameters from its text plus dict, then
            // exactly one outcome follows. A search folder, checked-out documents, the worklist,
            // an empty-criteria stop, result clearing, or a workspace or document search.
            // OnSearchStarted runs only when a subscriber exists for the event raised.
            try
            {
                _bFullTextFound = false;
                m_pSearchParams = null;
                m_wSearchParams = null;

                // Without a session no parameters can be built, so an error is shown and nothing
                // is raised.
                if (m_imanSession == null)
                {
                    ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_SESSION_NOT_SET);
                    return;
                }

                bool bWorkSpaceSearch = false;
                bool bEmailOnlySearch = false;
                bool bCheckedOutDocumentsSearch = false;
                bool bDocumentWorklistSearch = false;
                bool bEmptyCriteriaSearch = false; 

                IManStrings iManStrings = null;
                IManFolder iManFolder = null;

                IManDatabase preferredDatabase = m_imanSession.PreferredDatabase;
                // The query box sets the flags, strings and folder by ref, and with bDoSearch
                // false it only takes in dict.
                queryBox1.GetSearchProfileParameters(preferredDatabase, dict, ref bWorkSpaceSearch, ref bEmailOnlySearch, ref bCheckedOutDocumentsSearch, ref bDocumentWorklistSearch, ref bEmptyCriteriaSearch, ref iManStrings, ref iManFolder, bDoSearch);
              
                if (!bDoSearch)
                    return;

                _bFullTextFound = queryBox1.FullTextFound;

                // Issue opening an MS Office search folder
                if (iManFolder != null)
                {
                    // Shortcut and map folders are resolved before the type test, so a shortcut to
                    // a document search folder opens its contents.
                    IManObjectType imanType = iManFolder.ObjectType;
                    int intType = (int)imanType.ObjectType;
                    if (intType == (int)imObjectType.imObjectFolderShortcut || intType == (int)imObjectType.imObjectMapFolder)
                    {
                        iManFolder = (iManFolder as IManFolderShortcut).Resolve();
                        imanType = iManFolder.ObjectType;
                    }

                    // A document search folder is listed through FolderContentsRequestedEvent, and
                    // the method returns even if nobody subscribes.
                    if (imanType.ObjectType == imObjectType.imObjectDocSearchFolder)
                    {
                        if (FolderContentsRequestedEvent != null)
                        {
                            OnSearchStarted();
                            GetFolderContentsArgs folderContentsArgs = new GetFolderContentsArgs(iManFolder); 
                            this.FolderContentsRequestedEvent(this, folderContentsArgs);
                        }
                        return;
                    }
                }

                // Checked-out documents and the worklist have their own events and carry no
                // parameters.
                if (bCheckedOutDocumentsSearch)
                {
                    if (CheckedOutDocumentsRequestedEvent != null)
                    {
                        OnSearchStarted();
                        EventArgs args = new EventArgs();
                        this.CheckedOutDocumentsRequestedEvent(this, args);
                    }
                }
                else if (bDocumentWorklistSearch)
                {
                    if (DocumentWorklistRequestedEvent != null)
                    {
                        OnSearchStarted();
                        EventArgs args = new EventArgs();
                        this.DocumentWorklistRequestedEvent(this, args);
                    }
                }
                else
                {
                    // An empty-criteria search with zero parameters stops here; the message
                    // appears only when bShowMessageBox is true, which happens for non-timer calls
                    // from queryBox1_SearchTimerTicked.
                    m_pSearchParams = queryBox1.ProfileSearchParameter;
                    if ((bEmptyCriteriaSearch) && (m_pSearchParams.Count == 0))
                    {
                        if (bShowMessageBox)
                        {
                            ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SPECIFY_SEARCH_CRITERIA, string.Empty);
                        }
                        return;
                    }
                    if (bWorkSpaceSearch)
                    {
                         m_wSearchParams = queryBox1.WorkspaceSearchParameter;
                    }
                    

                    if (m_pSearchParams == null || m_pSearchParams.Empty)
                    {
                        // While user type we want to clear if text is empty
                        if (SimpleActionEvent != null)
                        {
                            SimpleActionEvent(new ActionArgs(SearchPaneActions.ClearSearchResults));
                        }
                    }
                    else if (m_wSearchParams != null && ! m_wSearchParams.Empty && bWorkSpaceSearch !=false)
                    {

                        // A workspace search is raised only for a query box flagged as workspace
                        // and non-empty workspace parameters; every other non-empty case goes to
                        // DocSearchEvent.
                        if (WSSearchEvent != null)
                        {
                            OnSearchStarted();
                            WorkSpaceSearchArgs searchArgs =
                                new WorkSpaceSearchArgs(SearchPaneActions.Search, m_pSearchParams, bEmptyCriteriaSearch, iManStrings, m_wSearchParams);
                            this.WSSearchEvent(searchArgs);
                        }
                        
                    }
                    else
                    { 
                        if (DocSearchEvent != null)
                        {
                            OnSearchStarted();
                            DocSearchArgs searchArgs =
                                new DocSearchArgs(SearchPaneActions.Search, m_pSearchParams, bEmptyCriteriaSearch, iManStrings, bEmailOnlySearch);
                            this.DocSearchEvent(searchArgs);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After reporting the error, a search already marked as running is completed as
                // cancelled so the busy state does not stay on.
                ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_SEARCH_FAILED, e.Message);
                OnInitiateSearchFailed();
            }
        }

        private void OnInitiateSearchFailed()
        {
            if (!m_searchInProgress)
                return;

            SearchComplete(true);
        }
        //*****************************************************************
        // Functions to handle call back when the search has started/stopped
        private void OnSearchStarted()
        {
            // Marks a search as running and shows pictureBox1; a second call during the same
            // search does nothing.
            if (m_searchInProgress)
                return;

            pictureBox1.Visible = true;
            m_searchInProgress = true;
            m_enableSearchWhenComplete = false;
        }

        public void SearchComplete()
        {
            SearchComplete(false);
        }

        /// <summary>
        /// Ends the running search state and runs any builder refresh deferred while it was
        /// running. A call with no search running does nothing, so duplicate calls are harmless.
        /// </summary>
        public void SearchComplete(bool searchCancelled)
        {
            if (!m_searchInProgress)
                return;

            m_searchInProgress = false;

            // The deferred refresh uses the final query box text and goes through BeginInvoke, as
            // in the other update paths.
            if (!m_bUpdateFromQueryBuilder && queryBuilderControl1 != null && !m_searchInProgress && bUpdateQueryBoxRequired)
            {
                QueryBuilderControl.SetTextEvent setText =
                    new QueryBuilderControl.SetTextEvent(queryBuilderControl1.SetTextForControls);
                object[] args = new object[1];
                args[0] = this.queryBox1.SearchText;
                this.BeginInvoke(setText, args);
                bUpdateQueryBoxRequired = false;

            }
            pictureBox1.Visible = false;
            m_enableSearchWhenComplete = false;
        }
        //*****************************************************************
        // Properties

        public string SearchText
        {
            get
            {
                return this.queryBox1.SearchText;
            }
            set
            {
                this.queryBox1.SearchText = value;
            }
        }
        //*****************************************************************
        // Context Menu Event Handlers
        private void toolStripDropDownButtonResultOptions_DropDownOpening(object sender, EventArgs e)
        {
            // On the first opening, a lone placeholder item tagged "dummy" is removed and the
            // drop-down is cached. Every opening then hands the same drop-down to the subscriber
            // to fill.
            if (ActionWithMenuEvent != null)
            {
                if (m_ResultOptionsDropDown == null)
                {
                    ToolStripDropDownButton dropDownButton = (ToolStripDropDownButton)sender;
                    if (dropDownButton.DropDown.Items.Count == 1 && dropDownButton.DropDown.Items[0].Tag.ToString() == "dummy")
                    {
                        dropDownButton.DropDown.Items.Clear();
                    }
                    m_ResultOptionsDropDown = dropDownButton.DropDown;
                }

                MenuArgs args = new MenuArgs(SearchPaneActions.ResultOptions, ref m_ResultOptionsDropDown);
                ActionWithMenuEvent(args);
            }
        }

        /// <summary>
        /// Same caching and placeholder removal as the Result Options drop-down, tagged with the
        /// View action.
        /// </summary>
        private void toolStripDropDownButtonView_DropDownOpening(object sender, EventArgs e)
        {
            if (ActionWithMenuEvent != null)
            {
                if (m_ViewDropDown == null)
                {
                    ToolStripDropDownButton dropDownButton = (ToolStripDropDownButton)sender;
                    if (dropDownButton.DropDown.Items.Count == 1 && dropDownButton.DropDown.Items[0].Tag.ToString() == "dummy")
                    {
                        dropDownButton.DropDown.Items.Clear();
                    }
                    m_ViewDropDown = dropDownButton.DropDown;

                }
                MenuArgs args = new MenuArgs(SearchPaneActions.View, ref m_ViewDropDown);
                ActionWithMenuEvent(args);
            }
        }

        /// <summary>
        /// bChanged is cleared only when a subscriber received the action, so a pending edit does
        /// not start a timer search after preferences are shown.
        /// </summary>
        private void toolStripButtonPreference_Click(object sender, EventArgs e)
        {
            if (SimpleActionEvent != null)
            {
                ActionArgs args = new ActionArgs(SearchPaneActions.Preferences);
                SimpleActionEvent(args);
                bChanged = false;
            }
        }

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            if (SimpleActionEvent != null)
            {
                ActionArgs args = new ActionArgs(SearchPaneActions.Help);
                SimpleActionEvent(args);
            }
        }

        /// <summary>
        /// Opens universal search with the current query text.
        /// </summary>
        private void IUS_onClick(object sender, System.EventArgs e)
        {
            OpenIUS();
        }



        /// <summary>
        /// The query box, the builder and the toolbar button all toggle the builder through
        /// ToggleQueryBuilder and report any failure the same way.
        /// </summary>
        private void queryBox1_ExpandQueryBuilderEvent(object sender, System.EventArgs e)
        {
            try
            {
                this.ToggleQueryBuilder();
            }
            catch (System.Exception ex)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_ERROR_IN_QUERY_BUILDER, ex.Message);
            }
        }

        private void queryBuilderControl1_ExpandQueryBuilderEvent(object sender, System.EventArgs e)
        {
            try
            {
                this.ToggleQueryBuilder();
            }
            catch (System.Exception ex)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_ERROR_IN_QUERY_BUILDER, ex.Message);
            }
        }


        private void toolStripQBExpandCollapse_Click(object sender, EventArgs e)
        {
            try
            {
                this.ToggleQueryBuilder();
            }
            catch (System.Exception ex)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_ERROR_IN_QUERY_BUILDER, ex.Message);
            }
        }


        /// <summary>
        /// Shows or hides the builder panel and resizes the pane to fit: with panelDefault 40 high
        /// and panelQB 120, expanding makes the pane 160 high and collapsing makes it 40. The icon
        /// and the focus follow the new state.
        /// </summary>
        public void ToggleQueryBuilder()
        {
            if (!this.panelQB.Visible)
            {
                m_bQueryBuilderVisible = true;
                panelQB.Visible = true;
                this.Size = new Size(this.Size.Width, panelDefault.Height + panelQB.Height);

                Bitmap bitmapQBCollapse = Common.GetBitmapFromResource(Properties.MinerLocalizableResources.collapse_qb);
                toolStripQBExpandCollapse.Image = bitmapQBCollapse;

                queryBuilderControl1.Focus();
            }
            else
            {
                m_bQueryBuilderVisible = false;
                panelQB.Visible = false;
                this.Size = new Size(this.Size.Width, panelDefault.Height);

                Bitmap bitmapQBExpand = Common.GetBitmapFromResource(Properties.MinerLocalizableResources.expand_qb);
                toolStripQBExpandCollapse.Image = bitmapQBExpand;

                queryBox1.Focus();
            }
        }

        /// <summary>
        /// Copies the builder's trimmed text into the query box, and the scope object too if there
        /// is one, only while the builder is visible. Each change is flagged as builder-driven so
        /// queryBox1_SearchTextChanged does not send it back.
        /// </summary>
        private void queryBuilderControl1_QueryBuilderTextChanged(object sender, System.EventArgs e)
        {
            try
            {

                if (m_bQueryBuilderVisible)
                {
                    m_bUpdateFromQueryBuilder = true;

                    QueryBuilderArgs args = (QueryBuilderArgs)e;
                    String strTemp = args.QueryBuilderText.Trim();
                    this.queryBox1.SearchText = strTemp;

                    if (args.ScopeObject != null)
                    {
						// The flag is set again before the second change, because
						// queryBox1_SearchTextChanged clears it each time it finds it set.
						m_bUpdateFromQueryBuilder = true ;
						this.queryBox1.SearchText += " ";
						this.queryBox1.InsertObject(args.ScopeObject, true);
                  
                    }
                    // Cleared at the end, so a later typed change is not mistaken for a builder
                    // change.
                    m_bUpdateFromQueryBuilder = false; 

                }
            }
            catch (System.Exception ex)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_ERROR_IN_QUERY_BUILDER, ex.Message);
            }
        }

        /// <summary>
        /// While the builder is visible, its reported height sets panelQB and the pane height
        /// becomes panelDefault plus that height.
        /// </summary>
        private void queryBuilderControl1_SizeChangedEvent(object sender, EventArgs e)
        {
            try
            {
                QueryBuilderSizeArgs args = (QueryBuilderSizeArgs)e;
                if (args != null && m_bQueryBuilderVisible)
                {
                    panelQB.Size = new Size(this.Size.Width, args.Height);
                    int totalHeight = panelDefault.Height + panelQB.Height;
                    this.Size = new Size(this.Size.Width, totalHeight);
                }
            }
            catch (System.Exception ex)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_ERROR_IN_QUERY_BUILDER, ex.Message);
            }
        }

        /// <summary>
        /// Hands the current query text to the express search subscriber; nothing happens when
        /// there is none.
        /// </summary>
        private void ExpressSearch_onClick(object sender, System.EventArgs e)
        {
            if (ExpressSearchEvent != null)
            {
                StringArgs args = new StringArgs(SearchPaneActions.ExpressSearch, this.queryBox1.SearchText);
                this.ExpressSearchEvent(args);
            }
        }

        //*****************************************************************
        // Helpers

        string ConvertDateRange(string strEncodedDateRange)
        {
            // convert abs #<startdate>:<enddate># or relative #r<startday>:<endday># to
            // displayable format (MM/dd/yyyy - MM/dd/yyyy).
            // will display nothing if a date cannot be evaluated
            string strConvertedDate = string.Empty;
            // Null or empty input gives an empty string without parentheses. A failure, such as no
            // DMS, shows an error and returns what was built so far, which is empty.
            if (strEncodedDateRange == null || strEncodedDateRange == string.Empty)
            {
                return strConvertedDate;
            }
            try
            {
                IManDateRange dateRange = DMSObject.CreateDateRange();
                if (dateRange != null)
                {
                    dateRange.Value = strEncodedDateRange;
                    bool bStart = false;
                    bool bEnd = false;
                    DateTime startDateTime = DateTime.MinValue;
                    DateTime endDateTime = DateTime.MaxValue;
                    if (dateRange.DateRangeType == imDateRangeType.imDateRangeRelative)
                    {
                        long lStart = 0;
                        long lEnd = 0;
                        imGranularity dayGranularity = imGranularity.imGranularityDay;
                        // Relative ranges are only shown when counted in days; any other
                        // granularity gives an empty result.
                        if (dateRange.RelativeGranularity != dayGranularity)
                        {
                            return strConvertedDate;
                        }
                        bStart = dateRange.RelativeStartDate.IsSet;
                        bEnd = dateRange.RelativeEndDate.IsSet;

                        if (bStart)
                        {
                            lStart = dateRange.RelativeStartDate.Value;
                        }
                        if (bEnd)
                        {
                            lEnd = dateRange.RelativeEndDate.Value;
                        }
                        // A relative offset of 0 means today. For example, #r0:7# is shown as
                        // "(today - today+7)".
                        if (bStart)
                        {
                            startDateTime = DateTime.Today.AddDays(lStart);
                        }
                        if (bEnd)
                        {
                            endDateTime = DateTime.Today.AddDays(lEnd);
                        }
                    }
                    else
                    {
                        bStart = dateRange.AbsoluteStartDate.IsSet;
                        bEnd = dateRange.AbsoluteEndDate.IsSet;

                        if (bStart)
                        {
                            startDateTime = dateRange.AbsoluteStartDate.Value;
                        }
                        if (bEnd)
                        {
                            endDateTime = dateRange.AbsoluteEndDate.Value;
                        }
                    }

                    // check if at least one end is specified
                    if (bStart && bEnd)
                    {
                        // compare date to see how it should be displayed
                        if (startDateTime < endDateTime)
                        {
                            // Both ends set: e.g. 2 and 5 January give "2 Jan - 5 Jan" in short
                            // date form, equal dates give one date, and reversed ends are shown in
                            // ascending order.
                            strConvertedDate = startDateTime.ToShortDateString() + " - " + endDateTime.ToShortDateString();
                        }
                        else if (startDateTime == endDateTime)
                        {
                            strConvertedDate = startDateTime.ToShortDateString();
                        }
                        else
                        {
                            strConvertedDate = endDateTime.ToShortDateString() + " - " + startDateTime.ToShortDateString();
                        }
                    }
                    else if (bStart)
                    {
                        // One open end is shown with "> " for a start only or "< " for an end
                        // only; with neither end set the result becomes "()".
                        strConvertedDate = "> " + startDateTime.ToShortDateString();
                    }
                    else if (bEnd)
                    {
                        strConvertedDate = "< " + endDateTime.ToShortDateString();
                    }
                    // build string with parentheses if date range is values
                    strConvertedDate = "(" + strConvertedDate + ")";
                }
            }
            catch (System.Exception ex)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_ERROR_IN_CONVERT_DATERANGE, ex.Message);
            }
            return strConvertedDate;
        }


        /// <summary>
        /// Enter in the builder runs the tick handler with the builder's arguments; unless they are
        /// SearchEventArgs, it searches the current text without checking bChanged. The query is
        /// then added to the recent searches.
        /// </summary>
        private void queryBuilderControl1_EnterKeyPressed(object sender, System.EventArgs e)
        {
            try
            {
                this.queryBox1_SearchTimerTicked(sender, e);
                this.queryBox1.AddQueryToRecentSearch();
            }
            catch (System.Exception ex)
            {
				ErrorHandling.DisplayError(this.Handle, Properties.MinerLocalizableResources.IDS_SEARCHPANE_ERROR_IN_QUERY_BUILDER, ex.Message);
            }
        }

        //*****************************************************************
        // Universal Search Methods

        public bool IUSEnabled
        {
            get
            {
                return m_IUSearch.Enabled;
            }
        }

        /// <summary>
        /// Builds the universal search URL from the query text and sends it as a StringArgs through
        /// SimpleActionEvent; nothing happens without a subscriber.
        /// </summary>
        public void OpenIUS()
        {   
            if (this.SimpleActionEvent != null)
            {
                //Navigating to configured IUS
                string url = m_IUSearch.BuildVivisimoURL(this.queryBox1.SearchText);
                StringArgs args = new StringArgs(SearchPaneActions.UniversalSearch, url);
                SimpleActionEvent(args);
            }
        }
        public void SetFocusToSearchBox()
        {
            queryBox1.SetTextBoxFocus();
        }
        /// <summary>
        /// These report whether the builder and the query box say they can shut down.
        /// </summary>
        public bool GetQBCanShutdown()
        {
            return queryBuilderControl1.CanShutDown;
        }

        public bool GetQueryBoxCanShutdown()
        {
            return this.queryBox1.CanShutDown;
        }

        internal void SaveAllRecentSearches()
        {
            queryBox1.SaveAllRecentSearches();
        }

        internal string GetDatabasebyIndex(int i)
        {
            return this.queryBox1.GetDefaultDatabasebyindex(i);
        }

        internal int GetDefaultDatabaseCount()
        {
            return this.queryBox1.GetDefaultDatabasesCount();
        }

        internal void ClearScopeObject()
        {
            queryBox1.ClearScopeObject();
        }

        internal void HideList()
        {
            queryBox1.HideAutoCompleteList();
        }
        /// <summary>
        /// The session is passed as NRTSession; the query box receives null if it is another type.
        /// </summary>
        internal void LoadDefaultDatabases(IManSession session)
        {

            this.queryBox1.LoadDefaultDatabases(session as NRTSession);
        }

        internal void SaveDefaultDatabases(IManSession session)
        {
            this.queryBox1.SaveDefaultDatabases(session as NRTSession);
        }

        /// <summary>
        /// Sets icon sizes and toolbar images, and gives the search toolbar a top margin that
        /// centres it on the query box. For example, with the box's top margin 3, the box 24 high
        /// and the toolbar 20 high, the toolbar's top margin becomes 5.
        /// </summary>
        private void WSSearchPane_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();

            this.toolStripAll.ImageScalingSize = SystemInformation.SmallIconSize;
            this.toolStripSearchBar.ImageScalingSize = SystemInformation.SmallIconSize;
            this.searchMenuStrip.ImageScalingSize = SystemInformation.SmallIconSize;

            this.toolStripButtonPreference.Image = Common.GetBitmapFromResource(Properties.MinerLocalizableResources.toolStripButtonPreference);
            this.toolStripButtonHelp.Image = Common.GetBitmapFromResource(Properties.MinerLocalizableResources.btnHelp);
            this.toolStripQBExpandCollapse.Image = Common.GetBitmapFromResource(Properties.MinerLocalizableResources.expand_qb);

            //set toolstrip margin 
            this.toolStripSearchBar.Margin = new Padding(this.toolStripSearchBar.Margin.Left,
                this.queryBox1.Margin.Top + (this.queryBox1.Height - this.toolStripSearchBar.Height) / 2,
                this.toolStripSearchBar.Margin.Right,
                this.toolStripSearchBar.Margin.Bottom);

            // set default image
            switch (GetCurrentDPIScale())
            {
                // The banner image is chosen by DPI scale; at 96 the designer image stays.
                case 120:
                    this.label2.Image = Common.GetLargeBitmapFromResource(Properties.MinerLocalizableResources.Work_Miner_120);
                    break;
                case 144:
                    this.label2.Image = Common.GetLargeBitmapFromResource(Properties.MinerLocalizableResources.Work_Miner_144);
                    break;
                case 168:
                    this.label2.Image = Common.GetLargeBitmapFromResource(Properties.MinerLocalizableResources.Work_Miner_168);
                    break;
                case 192:
                    this.label2.Image = Common.GetLargeBitmapFromResource(Properties.MinerLocalizableResources.Work_Miner_192);
                    break;
                default:
                    break;
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Estimates the DPI scale from the system icon height against 32 pixels and snaps it to
        /// the nearest step: a height of 40 gives 125, which returns 120, and 48 gives 150, which
        /// returns 144.
        /// </summary>
        private int GetCurrentDPIScale()
        {
            int iDPI = SystemInformation.IconSize.Height * 100 / 32;
            if ( iDPI < 112 )
            {
                return 96;
            }
            if ( iDPI < 137 )
            {
                return 120;
            }
            if ( iDPI < 162 )
            {
                return 144;
            }
            if ( iDPI < 187 )
            {
                return 168;
            }
            return 192;
        }
    }
}
