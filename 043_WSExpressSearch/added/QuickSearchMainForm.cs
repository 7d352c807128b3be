// The express search window, with the members its callers use:
// WSQuickSearchFactory (constructor, ShutDown), WSSearchThread (sizes, focus, Actions_DropDownOpening, StopSearchTimer,
// SendMessageToKeeper), ResultGrid (InsertNoResultsRow, ExpandMainForm, LaunchIUS, SendMessageToKeeper), and the
// keeper contract (IKeptForm) through which the tray program (041) drives it. A query box (056's QueryBox: keywords,
// recent searches), the query builder above the results (collapsed until asked for), the result grid below.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Windows;
using WSExpressSearch;

namespace WorkSiteExpressSearch
{
    public class QuickSearchMainForm : Form, IKeptForm
    {
        private const int resultGridMargin = 2;

        private Panel topPanel;
        private QueryBox queryBox;
        private PictureBox pinWheel;
        private ToolStrip toolStrip;
        private ToolStripDropDownButton actionsMenu;
        private ToolStripButton btnQueryBuilder;
        private ToolStripButton btnPreferences;
        private SplitContainer splitContainer;
        private QueryBuilderControl queryBuilder;
        private ResultGrid resultGrid;
        private ContextMenuStrip searchMenu;

        private readonly SearchFormKeeper keeper;
        private readonly Jaldenex.Worksite.Common.WSJaldenexUniversalSearch IUS = new Jaldenex.Worksite.Common.WSJaldenexUniversalSearch();
        private Thread searchThread;
        private bool resultFormExpanded;
        private bool updateFromQueryBuilder;

        public event EventHandler SwitchToOtherSearch;
        public event EventHandler RefreshSettings;

        /// <summary>
        /// Takes the client's objects from the contexts: the DMS (NRTDMS), the session (the first of
        /// SelectedNRTSessions, else SelectedIManSession), the text to start with (IManExtSearch.SearchString)
        /// and the object to search in (SelectedIManObject).
        /// </summary>
        public QuickSearchMainForm(ContextItems contexts)
        {
            InitializeComponent();

            Common.DMSObject = Unwrap(contexts.Item(ContextItemNames.NRTDMS)) as NRTDMS;
            object[] sessions = contexts.Item(ContextItemNames.SelectedNRTSessions) as object[];
            if (sessions != null && sessions.Length > 0)
            {
                Common.Session = Unwrap(sessions[0]) as NRTSession;
            }
            if (Common.Session == null)
            {
                Common.Session = Unwrap(contexts.Item(ContextItemNames.SelectedIManSession)) as NRTSession;
            }
            if (Common.DMSObject == null && Common.Session != null)
            {
                Common.DMSObject = ((IManSession)Common.Session).DMS as NRTDMS;
            }

            IManSession session = Common.Session as IManSession;
            queryBox.DMSObject = Common.DMSObject as IManDMS;
            if (session != null)
            {
                queryBox.Session = session;
                queryBox.InitializeDatabaseIfEmpty(session);
                // As the search pane does for a new session: the builder lays out its fields, its events muted meanwhile.
                queryBuilder.Session = session;
                queryBuilder.bEvents = false;
                queryBuilder.RefreshView();
                queryBuilder.bEvents = true;
            }

            string searchText = contexts.Item(ContextItemNames.strSearchString) as string;
            if (!string.IsNullOrEmpty(searchText))
            {
                queryBox.SearchText = searchText;
            }
            SearchScope(Unwrap(contexts.Item(ContextItemNames.SelectedIManObject)), session);

            keeper = new SearchFormKeeper(this);
        }

        /// <summary>The keeper the client holds to switch between this window and the search window.</summary>
        public SearchFormKeeper Keeper
        {
            get { return keeper; }
        }

        private static object Unwrap(object value)
        {
            if (value is DispatchWrapper)
                return ((DispatchWrapper)value).WrappedObject;
            if (value is UnknownWrapper)
                return ((UnknownWrapper)value).WrappedObject;
            return value;
        }

        private void InitializeComponent()
        {
            this.topPanel = new Panel();
            this.queryBox = new QueryBox();
            this.pinWheel = new PictureBox();
            this.toolStrip = new ToolStrip();
            this.actionsMenu = new ToolStripDropDownButton();
            this.btnQueryBuilder = new ToolStripButton();
            this.btnPreferences = new ToolStripButton();
            this.splitContainer = new SplitContainer();
            this.queryBuilder = new QueryBuilderControl();
            this.resultGrid = new ResultGrid();
            this.searchMenu = new ContextMenuStrip();
            this.SuspendLayout();

            this.queryBox.Name = "queryBox";
            this.queryBox.Dock = DockStyle.Fill;
            this.queryBox.BorderStyle = BorderStyle.FixedSingle;
            this.queryBox.SearchOptionsMenuVisible = true;
            this.queryBox.SearchTimerTicked += new EventHandler(this.queryBox_SearchTimerTicked);
            this.queryBox.SearchTextBoxKeyDownEvent += new KeyEventHandler(this.queryBox_SearchTextBoxKeyDownEvent);
            this.queryBox.ExpandQueryBuilderEvent += new EventHandler(this.ExpandQueryBuilder);
            this.queryBox.ShowSearchOption += new EventHandler(this.queryBox_ShowSearchOption);

            this.pinWheel.Name = "pinWheel";
            this.pinWheel.Dock = DockStyle.Right;
            this.pinWheel.Width = 20;
            this.pinWheel.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pinWheel.Visible = false;

            this.actionsMenu.Text = Properties.LocalizableResources.IDS_MENU_ACTIONS;
            this.actionsMenu.DropDownOpening += new EventHandler(this.Actions_DropDownOpening);
            this.btnQueryBuilder.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnQueryBuilder.Image = Common.GetBitmapFromResource(Properties.LocalizableResources.IDI_M_QueryBuilderExpand);
            this.btnQueryBuilder.Click += new EventHandler(this.ExpandQueryBuilder);
            this.btnPreferences.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPreferences.Image = Common.GetBitmapFromResource(Properties.LocalizableResources.IDI_M_PREFERENCES);
            this.btnPreferences.ToolTipText = Properties.LocalizableResources.IDS_BUTTON_PREFERENCES;
            this.btnPreferences.Click += new EventHandler(this.btnPreferences_Click);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Dock = DockStyle.Right;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.AutoSize = true;
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.actionsMenu, this.btnQueryBuilder, this.btnPreferences });

            this.topPanel.Name = "topPanel";
            this.topPanel.Dock = DockStyle.Top;
            this.topPanel.Height = 28;
            this.topPanel.Controls.Add(this.queryBox);
            this.topPanel.Controls.Add(this.pinWheel);
            this.topPanel.Controls.Add(this.toolStrip);

            this.queryBuilder.Name = "queryBuilder";
            // The builder sets its own height to its fields (docked to fill, its resize and the docking undo each other).
            this.queryBuilder.Dock = DockStyle.Top;
            this.queryBuilder.PanelFlowDirection = FlowDirection.LeftToRight;
            this.queryBuilder.EnterKeyPressed += new EventHandler(this.queryBuilder_EnterKeyPressed);
            this.queryBuilder.QueryBuilderTextChanged += new EventHandler(this.queryBuilder_QueryBuilderTextChanged);
            this.queryBuilder.ExpandQueryBuilderEvent += new EventHandler(this.ExpandQueryBuilder);

            this.resultGrid.Name = "resultGrid";
            // The search sets the grid's height to its rows; the window follows the grid.
            this.resultGrid.Dock = DockStyle.Top;
            this.resultGrid.ExpandQueryBuilderEvent += new EventHandler(this.ExpandQueryBuilder);
            this.resultGrid.SearchDocumentEvent += new EventHandler(this.resultGrid_SearchDocumentEvent);
            this.resultGrid.SearchItemDeleted += new EventHandler(this.resultGrid_SearchItemDeleted);

            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Dock = DockStyle.Top;
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.Height = 160;
            this.splitContainer.SplitterDistance = 120;
            this.splitContainer.Panel1.AutoScroll = true;
            this.splitContainer.Panel1.Controls.Add(this.queryBuilder);
            this.splitContainer.Panel2.Controls.Add(this.resultGrid);
            this.splitContainer.Panel1Collapsed = true;
            this.splitContainer.Height = resultGridMargin;

            // The results come below the query line: docked first, the top panel stays on top.
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.topPanel);
            this.ClientSize = new Size(520, this.topPanel.Height + this.splitContainer.Height);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "QuickSearchMainForm";
            this.Text = Properties.LocalizableResources.IDS_WORKSITE_EXPRESS_SEARCH;
            this.FormClosing += new FormClosingEventHandler(this.QuickSearchMainForm_FormClosing);
            this.Shown += new EventHandler(this.QuickSearchMainForm_Shown);
            this.ResumeLayout(false);
            // Laid out before the handles exist: the query box sizes its text box to its own width when it loads.
            this.PerformLayout();
        }

        #region Members the search thread and the grid use

        public bool QueryBuilderExpanded
        {
            get { return !splitContainer.Panel1Collapsed; }
        }

        public int Panel1Height
        {
            get { return splitContainer.SplitterDistance; }
        }

        public int SplitterWidth
        {
            get { return splitContainer.SplitterWidth; }
        }

        public int ResultGridMargin
        {
            get { return resultGridMargin; }
        }

        public bool ResultFormExpanded
        {
            get { return resultFormExpanded; }
            set { resultFormExpanded = value; }
        }

        public void StopSearchTimer()
        {
            queryBox.StopSearchTimer();
        }

        public void SetRightFocus()
        {
            Activate();
        }

        public void SetFocusToTextBox()
        {
            queryBox.SetFocusToTextBox(false);
        }

        /// <summary>Fits the window to the grid's rows (and the query builder when it is open).</summary>
        public void ExpandMainForm()
        {
            int height = 0;
            for (int i = 0; i < resultGrid.Rows.Count; i++)
            {
                height += resultGrid.Rows[i].Height;
            }
            int expansionHeight = Height - splitContainer.Height;
            int gridHeight = height + 2;
            resultGrid.Height = gridHeight;
            if (QueryBuilderExpanded)
                splitContainer.Height = Panel1Height + gridHeight + SplitterWidth + ResultGridMargin + 5;
            else
                splitContainer.Height = gridHeight + ResultGridMargin;
            Size = new Size(Width, splitContainer.Height + expansionHeight);
            resultFormExpanded = true;
        }

        /// <summary>Shows the "no results" row when no result is left in the grid.</summary>
        public void InsertNoResultsRow()
        {
            for (int i = resultGrid.Rows.Count - 1; i >= 1; i--)
            {
                resultGrid.Rows.Remove(i);
            }
            SourceGrid2.VisualModels.Common commonView = new SourceGrid2.VisualModels.Common(false);
            commonView.ForeColor = Color.Blue;
            commonView.BackColor = Color.White;
            commonView.Font = Fonts.trebuchetFont;
            commonView.TextAlignment = ContentAlignment.MiddleCenter;
            commonView.Border = SourceGrid2.RectangleBorder.NoBorder;
            resultGrid.InsertRow(1);
            GridCell cell = new GridCell();
            resultGrid[1, 0] = cell;
            cell.Tag = "NoResults";
            cell.VisualModel = commonView;
            cell.Value = Properties.LocalizableResources.IDS_NO_RESULTS_FOUND;
            cell.ToolTipText = (string)cell.Value;
            ExpandMainForm();
        }

        /// <summary>Opens the universal search for the typed text.</summary>
        public void LaunchIUS()
        {
            ProcessStartInfo sInfo = new ProcessStartInfo(IUS.BuildVivisimoURL(queryBox.SearchText));
            sInfo.UseShellExecute = true;
            Process.Start(sInfo);
        }

        /// <summary>Asks the keeper to carry the typed text over to the full search window.</summary>
        public void SendMessageToKeeper()
        {
            SearchKeeperArgs args = new SearchKeeperArgs(queryBox.SearchText);
            args.SelectedWorkspace = Common.selectedworkspace;
            queryBox.SaveAllRecentSearches();
            if (SwitchToOtherSearch != null)
            {
                SwitchToOtherSearch(this, args);
            }
        }

        /// <summary>Builds the Actions menu from the commands the grid offers for the selected rows.</summary>
        public void Actions_DropDownOpening(object sender, EventArgs e)
        {
            actionsMenu.DropDownItems.Clear();
            resultGrid.RefreshContextItems();
            if (resultGrid.ContextMenuStrip == null)
            {
                return;
            }
            foreach (ToolStripItem item in resultGrid.ContextMenuStrip.Items)
            {
                if (item is ToolStripSeparator)
                {
                    actionsMenu.DropDownItems.Add(new ToolStripSeparator());
                    continue;
                }
                ToolStripItem source = item;
                ToolStripMenuItem action = new ToolStripMenuItem(item.Text, item.Image);
                action.Enabled = item.Enabled;
                action.Font = item.Font;
                action.Click += delegate { source.PerformClick(); };
                actionsMenu.DropDownItems.Add(action);
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Enter in the query box (or an explicit request) searches at once and reports empty criteria; a
        /// tick of the query box's timer searches quietly. One search runs at a time.
        /// </summary>
        private void queryBox_SearchTimerTicked(object sender, EventArgs e)
        {
            SearchEventArgs timerArgs = e as SearchEventArgs;
            if (queryBox.SearchText.Trim().Length == 0 || (searchThread != null && searchThread.IsAlive))
            {
                if (timerArgs != null)
                    timerArgs.Searched = false;
                return;
            }
            StartSearch(timerArgs == null);
        }

        private void StartSearch(bool showMessageBox)
        {
            WSSearchThread search = new WSSearchThread();
            search.MainForm = this;
            search.Container = splitContainer;
            search.SearchResultGrid = resultGrid;
            search.QueryBox = queryBox;
            search.PinWheel = pinWheel;
            search.SearchString = queryBox.SearchText;
            search.ShowMessageBox = showMessageBox;
            search.ExpansionHeight = Height - splitContainer.Height;
            pinWheel.Visible = true;
            searchThread = new Thread(new ThreadStart(search.Search));
            searchThread.IsBackground = true;
            searchThread.Start();
        }

        /// <summary>Up and Down in the query box move through the results.</summary>
        private void queryBox_SearchTextBoxKeyDownEvent(object sender, KeyEventArgs e)
        {
            if (resultGrid.Rows.Count > 1)
            {
                resultGrid.ScrollablePanel.Focus();
                resultGrid.ExecuteKeyDownEvent(e);
            }
        }

        /// <summary>The search menu of the query box: the recent searches, run again when picked.</summary>
        private void queryBox_ShowSearchOption(object sender, EventArgs e)
        {
            searchMenu.Items.Clear();
            ToolStripMenuItem recent = new ToolStripMenuItem(Properties.LocalizableResources.IDS_RECENT_SEARCH);
            foreach (string text in queryBox.GetRecentSearchStrings())
            {
                ToolStripMenuItem item = new ToolStripMenuItem(text);
                item.Click += new EventHandler(this.RecentSearch_Click);
                recent.DropDownItems.Add(item);
            }
            recent.Enabled = recent.DropDownItems.Count > 0;
            searchMenu.Items.Add(recent);
            if (IUS.Enabled)
            {
                searchMenu.Items.Add(Properties.LocalizableResources.IDS_UNIVERSAL_SEARCH, null, delegate { LaunchIUS(); });
            }
            searchMenu.Show(topPanel, new Point(0, topPanel.Height));
        }

        private void RecentSearch_Click(object sender, EventArgs e)
        {
            queryBox.SearchText = ((ToolStripMenuItem)sender).Text;
            queryBox.RequestSearch();
        }

        private void queryBuilder_EnterKeyPressed(object sender, EventArgs e)
        {
            queryBox_SearchTimerTicked(sender, e);
            queryBox.AddQueryToRecentSearch();
        }

        private void queryBuilder_QueryBuilderTextChanged(object sender, EventArgs e)
        {
            updateFromQueryBuilder = true;
            queryBox.SearchText = ((QueryBuilderArgs)e).QueryBuilderText.Trim();
            updateFromQueryBuilder = false;
        }

        private void ExpandQueryBuilder(object sender, EventArgs e)
        {
            int expansionHeight = Height - splitContainer.Height;
            int panel1 = Panel1Height + SplitterWidth;
            bool expand = splitContainer.Panel1Collapsed;
            if (expand && !updateFromQueryBuilder)
            {
                queryBuilder.SetTextForControls(queryBox.SearchText);
            }
            splitContainer.Panel1Collapsed = !expand;
            splitContainer.Height += expand ? panel1 : -panel1;
            btnQueryBuilder.Image = Common.GetBitmapFromResource(expand
                ? Properties.LocalizableResources.IDI_M_QueryBuilderCollapse
                : Properties.LocalizableResources.IDI_M_QueryBuilderExpand);
            Size = new Size(Width, splitContainer.Height + expansionHeight);
        }

        private void resultGrid_SearchDocumentEvent(object sender, EventArgs e)
        {
            SendMessageToKeeper();
        }

        private void resultGrid_SearchItemDeleted(object sender, EventArgs e)
        {
            ExpandMainForm();
        }

        private void btnPreferences_Click(object sender, EventArgs e)
        {
            using (PreferencesForm preferences = new PreferencesForm())
            {
                preferences.ShowDialog(this);
            }
            if (RefreshSettings != null)
            {
                RefreshSettings(this, EventArgs.Empty);
            }
        }

        /// <summary>Text carried over from the other search window is searched at once.</summary>
        private void QuickSearchMainForm_Shown(object sender, EventArgs e)
        {
            if (!Common._bNewInstance && queryBox.SearchText.Trim().Length > 0)
            {
                queryBox.RequestSearch();
            }
        }

        private void QuickSearchMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            queryBox.SaveAllRecentSearches();
        }

        #endregion

        #region IKeptForm

        public SearchFormKeeper.WorkSiteSearchType WorkSiteSearchType
        {
            get { return SearchFormKeeper.WorkSiteSearchType.Express; }
        }

        public bool ShutDown()
        {
            queryBox.StopSearchTimer();
            if (!IsDisposed)
            {
                Close();
            }
            return true;
        }

        public bool CanShutDown()
        {
            return Common.bCanShutDown && queryBox.CanShutDown;
        }

        public void RefreshDocuments(object objDocument)
        {
            resultGrid.RefreshContextItems();
        }

        public void BringAppToFront()
        {
            if (!Visible)
                Show();
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Activate();
            SetFocusToTextBox();
        }

        public void ClearDefaultDatabases()
        {
            queryBox.ClearDefaultDatabases();
        }

        /// <summary>Searches in the given folder or workspace: the query box shows it as its scope.</summary>
        public void SearchScope(object imanObject, object imanSession)
        {
            IManObject scope = Unwrap(imanObject) as IManObject;
            Common.ScopeObject = scope;
            if (scope != null)
            {
                queryBox.InsertObject(scope, true);
            }
        }

        #endregion
    }
}
