/*
 * Runs document and workspace searches for a WinForms search window and shows the results in a
 * grid with an optional reading pane. Search-pane events put the search inputs into the shared
 * context collection `_contexts`, and the search methods serialize any parameter objects to XML
 * strings. They then call doSearch. `backgroundWorker_DoWork` reads those context items back,
 * picks one data source, and fills a new results table off the UI thread.
 * `backgroundWorker_RunWorkerCompleted` merges that table into the bound dataset and updates the
 * status strip and footer. Layout and row limits are loaded from `WSOptions` on load and saved
 * back on closing, and shutdown waits until no search or command is running.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using System.Drawing;
using System.Threading;
using System.Xml;
using System.Security.Principal;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Jaldenex.Worksite.Drawing;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Windows.Properties;


namespace Jaldenex.Worksite.Windows
{
	/// <summary>
	/// Summary description for Search.
	/// </summary>
	/// 
	public partial class WSMinerForm : System.Windows.Forms.Form, IKeptForm
	{
		#region Members

        /// <summary>
        /// Highest row limit. Clicking the footer link raises both session limits to this value,
        /// and the footer stays hidden once a result reaches this many rows.
        /// </summary>
        public const int MAXIMUMROWS = 9999;

		/// <summary>
		/// Database names for the most recent document or workspace search, either from the search
		/// pane or rebuilt from its default databases.
		/// </summary>
		private Com.Jaldenex.WorkSite.weldaVo.IManStrings				currentIManDatabases;
		/// <summary>
		/// Context collection shared with the command manager, grid and helpers; the parameterless
		/// constructor leaves it null.
		/// </summary>
		private ContextItems											_contexts = null;
        /// <summary>
        /// Wraps the status strip so result counts and messages can be posted to it.
        /// </summary>
        private WSStatusStrip _wsStatusStrip = null;
        /// <summary>
        /// Created in `WSMinerForm_Load`; its begin and end events disable and re-enable the form
        /// around each command.
        /// </summary>
        private SDCommandManager _commandMgr = null;

        /// <summary>
        /// Holds the persisted user options: row limit, quick-view position and window placement.
        /// </summary>
        private WSOptions _wsOptions = null;
        /// <summary>
        /// Typed view over `_contexts` that gives access to the session, the DMS and search-related
        /// items.
        /// </summary>
        private WSContextItems _wsContexts = null;
        private SearchFormKeeper _keeper = null;

        /// <summary>
        /// The grid's footer row; its link lets the user re-run an overflowing search with the
        /// highest row limit.
        /// </summary>
        private WSCustomFooterRow _footerRow = null;

        /// <summary>
        /// When true, the completion handler re-runs the search instead of showing the finished
        /// results.
        /// </summary>
        private bool _bSearchQueued = false;

        /// <summary>
        /// Hidden helper form whose handle is created in `InitializeVariables` so it can be given a
        /// help navigator.
        /// </summary>
        private System.Windows.Forms.Form fr = new System.Windows.Forms.Form();
        /// <summary>
        /// Registry setting cached on load; the attribute-selection helpers act only while it is
        /// true.
        /// </summary>
        private bool bUseAttributeSelections = true;
        // MemberDeclaration - End
        #endregion

        #region WindowsFormDesigner Members

        #region Declarations
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.SplitContainer splitContainer;
		private Worksite.Windows.WorkSiteDataSet workSiteDataSet;
		private System.Windows.Forms.BindingSource wSMinerBindingSource;
		private Worksite.Windows.WSGridControl wsGridControl;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
		private Worksite.Windows.WSReadingPaneControl wsReadingPaneControl;
		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private System.Windows.Forms.PictureBox pictureBox;
		private Worksite.Windows.WSSearchPane wsSearchPane;
		private System.Windows.Forms.ToolStripSplitButton toolStripButtonIUS;
		private HelpProvider helpProvider1;
		#endregion

		#region Design Area

        /// <summary>
        /// Required designer method - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSMinerForm));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.wsGridControl = new Worksite.Windows.WSGridControl();
			this.wsReadingPaneControl = new Worksite.Windows.WSReadingPaneControl();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripButtonIUS = new System.Windows.Forms.ToolStripSplitButton();
			this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.wsSearchPane = new Worksite.Windows.WSSearchPane();
			this.workSiteDataSet = new Worksite.Windows.WorkSiteDataSet();
			this.wSMinerBindingSource = new System.Windows.Forms.BindingSource(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.statusStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.workSiteDataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wSMinerBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
			this.splitContainer.Panel1.Controls.Add(this.pictureBox);
			this.splitContainer.Panel1.Controls.Add(this.wsGridControl);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.splitContainer.Panel2.Controls.Add(this.wsReadingPaneControl);
			this.splitContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer_Paint);
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.Image = global::Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDG_LOGOWHEEL;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			// 
			// wsGridControl
			// 
			resources.ApplyResources(this.wsGridControl, "wsGridControl");
			this.wsGridControl.Name = "wsGridControl";
			this.wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocumentView;
			this.wsGridControl.Filtering += new Worksite.Windows.WSGridControl.FilteringEventHandler(this.wsGridControl_Filtering);
			this.wsGridControl.PreferencesChanged += new System.EventHandler(this.wsGridControl_PreferencesChanged);
			this.wsGridControl.QuickViewDockRight += new System.EventHandler(this.wsGridControl_QuickViewDockRight);
			this.wsGridControl.QuickViewDockBottom += new System.EventHandler(this.wsGridControl_QuickViewDockBottom);
			this.wsGridControl.QuickViewOff += new System.EventHandler(this.wsGridControl_QuickViewOff);
			this.wsGridControl.QueryBuilderExpandingEvent += new System.EventHandler(this.wsGridControl_QueryBuilderExpandingEvent);
			// 
			// wsReadingPaneControl
			// 
			this.wsReadingPaneControl.DeleteFileOnClose = false;
			resources.ApplyResources(this.wsReadingPaneControl, "wsReadingPaneControl");
			this.wsReadingPaneControl.FilePath = null;
			this.wsReadingPaneControl.Name = "wsReadingPaneControl";
			this.wsReadingPaneControl.QueryBuilderExpandingEvent += new System.EventHandler(this.wsReadingPaneControl_QueryBuilderExpandingEvent);
			// 
			// statusStrip
			// 
			resources.ApplyResources(this.statusStrip, "statusStrip");
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripButtonIUS,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4});
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.TabStop = true;
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
			// 
			// toolStripStatusLabel2
			// 
			this.toolStripStatusLabel2.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
			this.toolStripStatusLabel2.Spring = true;
			// 
			// toolStripButtonIUS
			//
			this.toolStripButtonIUS.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripButtonIUS.DropDownButtonWidth = 0;
			resources.ApplyResources(this.toolStripButtonIUS, "toolStripButtonIUS");
			this.toolStripButtonIUS.Name = "toolStripButtonIUS";
			this.toolStripButtonIUS.ButtonClick += new System.EventHandler(this.toolStripButtonIUS_ButtonClick);
			// 
			// toolStripStatusLabel3
			// 
			this.toolStripStatusLabel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
			resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
			this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
			// 
			// toolStripStatusLabel4
			// 
			resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
			this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			// 
			// wsSearchPane
			// 
			resources.ApplyResources(this.wsSearchPane, "wsSearchPane");
			this.wsSearchPane.BackColor = System.Drawing.SystemColors.Control;
			this.wsSearchPane.DMSObject = null;
			this.wsSearchPane.FullTextFound = false;
			this.wsSearchPane.LaunchedFromWES = false;
			this.wsSearchPane.Name = "wsSearchPane";
			this.wsSearchPane.SearchResultSelected = true;
			this.wsSearchPane.SearchText = "";
			this.wsSearchPane.Session = null;
			this.wsSearchPane.ViewType = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocumentView;
			this.wsSearchPane.SimpleActionEvent += new Worksite.Windows.WSSearchPane.ActionEventHandler(this.wsSearchPane_SimpleActionEvent);
			this.wsSearchPane.ActionWithMenuEvent += new Worksite.Windows.WSSearchPane.ActionWithMenuEventHandler(this.wsSearchPane_ActionWithMenuEvent);
			this.wsSearchPane.DocSearchEvent += new Worksite.Windows.WSSearchPane.DocSearchEventHandler(this.wsSearchPane_DocSearchEvent);
			this.wsSearchPane.WSSearchEvent += new Worksite.Windows.WSSearchPane.WSSearchEventHandler(this.wsSearchPane_WSSearchEvent);
			this.wsSearchPane.CheckedOutDocumentsRequestedEvent += new System.EventHandler(this.wsSearchPane_CheckedOutDocumentsRequestedEvent);
			this.wsSearchPane.DocumentWorklistRequestedEvent += new System.EventHandler(this.wsSearchPane_DocumentWorklistRequestedEvent);
			this.wsSearchPane.FolderContentsRequestedEvent += new System.EventHandler(this.wsSearchPane_FolderContentsRequestedEvent);
			this.wsSearchPane.ExpressSearchEvent += new Worksite.Windows.WSSearchPane.ActionWithStringParamEventHandler(this.wsSearchPane_ExpressSearchEvent);
			// 
			// workSiteDataSet
			// 
			this.workSiteDataSet.DataSetName = "WorkSiteDataSet";
			this.workSiteDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// wSMinerBindingSource
			// 
			this.wSMinerBindingSource.DataMember = "WSMiner";
			this.wSMinerBindingSource.DataSource = this.workSiteDataSet;
			// 
			// WSMinerForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.wsSearchPane);
			this.HelpButton = true;
			this.Name = "WSMinerForm";
			this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSMinerForm_FormClosing);
			this.Load += new System.EventHandler(this.WSMinerForm_Load);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.workSiteDataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wSMinerBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion

		#region Cleanup Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes every component in the designer container one by one before disposing the
			// container itself.
			if (disposing )
			{
                if (components != null)
				{
					foreach (System.ComponentModel.Component component in components.Components)
					{
						if (component != null)
						{
							component.Dispose();
						}
					}

					components.Dispose();
				}
			}

			base.Dispose (disposing);
		}
		#endregion 

		#endregion

		#region Constructors

        /// <summary>
        /// Designer constructor. `_contexts` stays null, so the command manager and context
        /// wrappers are built without a context collection.
        /// </summary>
        public WSMinerForm()
		{
            //
            // Required for Windows Form Designer support
            //

			this.InitializeComponent();
            // The custom renderer must be assigned after `InitializeComponent` has created the
            // status strip.
            this.statusStrip.Renderer = new Jaldenex.Worksite.Windows.WSStatusStripRender();

            _keeper = new Jaldenex.Worksite.Search.SearchFormKeeper(this);
		}

		/// <summary>
		/// Stores the caller's context collection before the designer code runs, so the `Load`
		/// handler and every search see it.
		/// </summary>
		public WSMinerForm(ContextItems contexts)
		{
			//
			// Required for Windows Form Designer support
			//

			_contexts = contexts;
			this.InitializeComponent();
			this.statusStrip.Renderer = new Jaldenex.Worksite.Windows.WSStatusStripRender();

            _keeper = new Jaldenex.Worksite.Search.SearchFormKeeper(this);
		}

		#endregion Constructors

		#region Events Controlling

		/// <summary>
		/// Layout is suspended while the command manager is wired and the controls are initialised,
		/// then resumed once with a full layout pass.
		/// </summary>
		private void WSMinerForm_Load(object sender, System.EventArgs e)
		{
			this.SuspendLayout();

			_commandMgr = new SDCommandManager(_contexts);
			_commandMgr.BeginCommandExecution +=new EventHandler(commandMgr_BeginCommandExecution);
			_commandMgr.EndCommandExecution +=new EventHandler(commandMgr_EndCommandExecution);
			_commandMgr.FindExecuteEvent += new EventHandler(_commandMgr_FindExecuteEvent);

			this.InitializeVariables();

			bUseAttributeSelections = this.UseAttributeSelections();

			this.statusStrip.ImageScalingSize = SystemInformation.SmallIconSize;

			this.ResumeLayout(true);
		}

        /// <summary>
        /// Opens the find dialog for the reading pane; nothing happens while that pane is
        /// collapsed, and any exception is swallowed.
        /// </summary>
        void _commandMgr_FindExecuteEvent(object sender, EventArgs e)
        {
            try
            {
                if (this.splitContainer.Panel2Collapsed)
                    return;

                QuickViewFindForm dlg = new QuickViewFindForm();
                WindowWrapper wnd = new WindowWrapper(this.Handle);
                // X is half of the reading pane's right edge minus half the dialog width. For
                // example, a pane at X 400 that is 600 wide with a 300-wide dialog gives (1000 /
                // 2) - 150 = 350. Y places the dialog just below the grid and search pane heights
                // combined.
                dlg.Location = new Point(((this.wsReadingPaneControl.Location.X + this.wsReadingPaneControl.Width) / 2) - (dlg.Width / 2), this.wsGridControl.Height + this.wsSearchPane.Height);
                if (dlg.ShowDialog(wnd) == DialogResult.OK)
                {
                    this.wsReadingPaneControl.SetFocus();
                    bool bAllWordsOnly = false;
                    // The "all words" origin switches the search to whole words only; other
                    // origins search freely.
                    if( (ORIGIN)dlg.Origin == ORIGIN.ALL_WORDS_QUICKVIEW)
                        bAllWordsOnly = true;
                    this.wsReadingPaneControl.FindText(dlg.SearchString, bAllWordsOnly, dlg.MatchCase, dlg.FindBackward);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the install language from the current user's registry key, and returns the install
        /// root from `ReadRegCustomClass` through `installPath`. If the registry value is absent or
        /// empty, the language is queried through the same class. The result can be null when
        /// neither source supplies a string.
        /// </summary>
        private static string GetLanguageValueAndInstallPath(ref string installPath)
        {
            string language = string.Empty;
            RegistryKey regKey = null;

            // `OpenSubKey` returns null when the key does not exist, which leaves `language` empty
            // and falls through to the second lookup.
            regKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\");

            if (regKey != null)
            {
                object keyValue = regKey.GetValue("InstallLanguage");
                if (keyValue != null)
                {
                    language = keyValue as string;
                }
            }

            // `installPath` is set here whether or not the first registry lookup found a language.
            RenreDex.ReadRegCustomClass readRegObj = new RenreDex.ReadRegCustomClass();
            if (readRegObj != null)
            {
                installPath = readRegObj.InstallRootPath;

                if (string.IsNullOrEmpty(language))
                {
                    language = readRegObj.QueryStringValue(@"Common\InstallRoot\InstallLanguage", null);
                }
            }
            return language;
        }

        /// <summary>
        /// Hands contexts and the session to the child controls, sets up check-in monitoring and
        /// options, restores the window layout, starts any search supplied through the context, and
        /// configures help. It also runs again from `SearchScope` after a session change. Every
        /// exception is swallowed, so a failure partway through leaves the remaining steps undone.
        /// </summary>
        private void InitializeVariables()
        {
            try
            {
                ///////////////////////////////////////////////////
                /// Pass in the context objects to the controls
                /// that need them.
                this.wsGridControl.Contexts = this._contexts;
                this.wsGridControl.CommandManager = this._commandMgr;
                this.wsGridControl.ReadingPane = this.wsReadingPaneControl;


                // Every later step reads the session through this wrapper, so it must be built
                // before the status strip, check-in and option setup.
                _wsContexts = new WSContextItems(_contexts);
                IManSession session = _wsContexts.GetIManSession();


                _wsStatusStrip = new WSStatusStrip(this.statusStrip);
                _wsStatusStrip.Initialize(session);

                // `CheckinDocument` is set up in this order: DMS, session, `Initialize`, then the
                // keeper form that owns it.
                CheckinDocument.SetDMSObject(_wsContexts.GetIManDMS() as NRTDMS);
                CheckinDocument.SetNRTSession(session as NRTSession);
                CheckinDocument.Initialize();
                CheckinDocument.SetKeeperForm(this);

                // Default databases are loaded only for a new instance, before the search pane
                // fills any still-empty database list from the session.
                LoadDefaultDatabaseIfRequired(session);

                this.wsSearchPane.InitializeDatabaseIfEmpty(session);

                _wsOptions = new WSOptions();
                _wsOptions.Session = session;
                wsGridControl.Options = _wsOptions;

                this.wsGridControl.DataSource = this.wSMinerBindingSource;

                this.wsSearchPane.Session = session;

                // Both session row limits start from the stored option; the footer link can raise
                // them later to `MAXIMUMROWS`.
                session.MaxRowsNonSearch = _wsOptions.MaxRows;
                session.MaxRowsForSearch = _wsOptions.MaxRows;

                // Maps the saved quick-view position to the split container. None collapses the
                // reading pane, Bottom stacks it, Right puts it beside the grid; any other value
                // keeps the designer layout.
                if (_wsOptions.QuickViewPosition == DockStyle.None)
                {
                    this.splitContainer.Panel2Collapsed = true;
                }
                else if (_wsOptions.QuickViewPosition == DockStyle.Bottom)
                {
                    this.splitContainer.Orientation = Orientation.Horizontal;
                }
                else if (_wsOptions.QuickViewPosition == DockStyle.Right)
                {
                    this.splitContainer.Orientation = Orientation.Vertical;
                }

                // The saved location is applied only in Normal state, because a maximised or
                // minimised window has no useful position to restore.
                this.WindowState = _wsOptions.FormState;
                this.Size = _wsOptions.FormSize;
                if (this.WindowState == FormWindowState.Normal)
                {
                    this.Location = _wsOptions.FormLocation;
                }

                // The footer's link handler raises the row limits and re-searches (see
                // `footerRow_LinkClicked`).
                _footerRow = this.wsGridControl.Footer;
                _footerRow.LinkClicked += new LinkLabelLinkClickedEventHandler(footerRow_LinkClicked);

                string strSearch = "";

                IManObject scopeObject = null;

                // The item is checked for null before the cast, because unboxing a missing item to
                // bool would throw.
                if ( _wsContexts.Item("IManExtSearch.WESClient") != null && (bool)_wsContexts.Item("IManExtSearch.WESClient"))
                {
                    this.wsSearchPane.LaunchedFromWES = true;
                }

                // An initial search string takes precedence; a scope object is used only when no
                // search string was supplied.
                if (_wsContexts.Item("IManExtSearch.SearchString") != null)
                {
                    strSearch = _wsContexts.Item("IManExtSearch.SearchString").ToString();
                    this.wsSearchPane.Search(strSearch);
                }
                else if (_wsContexts.Item("SDSearchCmd.ScopeObject") != null)
                {
                    // The scope search starts with an empty text, since `strSearch` is still "" on
                    // this branch.
                    scopeObject = this._contexts.Item("SDSearchCmd.ScopeObject") as IManObject;
                    this.wsSearchPane.SearchWithinScope(scopeObject, strSearch);
                }

                // The IUS status button stays visible only when the search pane reports IUS as
                // enabled.
                if (!this.wsSearchPane.IUSEnabled)
                {
                    this.toolStripButtonIUS.Visible = false;
                }

                this.wsSearchPane.SetFocusToSearchBox();

                // Help provider settings
                string installPath = string.Empty;
                // A null language falls back to the two-letter name of the current UI culture. Any
                // other value is lower-cased before being compared with "en".
                string language = GetLanguageValueAndInstallPath(ref installPath);
                if (language != null)   // Make sure no NULL dereferences we will get unhandled exceptions
                {
                    language = language.ToLower();
                }
                else
                {
                    language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                }

                helpProvider1.HelpNamespace = Path.Combine(installPath, "WorkSite_Express_Search_Help.chm");

                // For non-English languages, a positive LCID moves the help file into a subfolder
                // named after that number. For example, "fr" gives LCID 1036 and the path
                // installPath\1036\WorkSite_Express_Search_Help.chm. A zero result keeps the root
                // file.
                if (language.ToLower() != "en")
                {
                    int intId = LocaleNameToLCID(language, 0);
                    if (intId > 0)
                    {
                        helpProvider1.HelpNamespace = Path.Combine(installPath, intId.ToString());
                        helpProvider1.HelpNamespace = Path.Combine(helpProvider1.HelpNamespace, "WorkSite_Express_Search_Help.chm");
                    }
                }
                // The hidden form's handle must exist before `helpProvider1` can register a
                // navigator for it.
                fr.CreateControl();

                helpProvider1.SetHelpNavigator(fr, HelpNavigator.Topic);
                helpProvider1.SetHelpKeyword(this, "7586409.html");
            }
            catch
            {
            }
        }

		/// <summary>
		/// Loads the default databases only when the `NewInstance` context item is true. A missing
		/// item makes the cast throw, and the empty catch turns that into doing nothing.
		/// </summary>
		private void LoadDefaultDatabaseIfRequired(IManSession session)
		{
			try
			{
				if( (bool)_wsContexts.Item("NewInstance") )
				{
					this.wsSearchPane.LoadDefaultDatabases(session);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Windows API that turns a locale name such as "fr" into its numeric LCID, returning 0
		/// when the name is not recognised.
		/// </summary>
		[DllImport("kernel32.dll", CharSet=CharSet.Unicode)]
		internal static extern int LocaleNameToLCID(string lpName, uint dwFlags);

		/// <summary>
		/// Used after a command finishes so the grid takes focus only when this window is in the
		/// foreground.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern IntPtr GetForegroundWindow();
		// Event Controlling - End

		#endregion

		#region Command Handling

		private void commandMgr_EndCommandExecution(object sender, EventArgs e)
		{
			// Re-enables the form and allows shutdown again, then applies any check-in monitoring
			// and row refreshes the command asked for.
			this.Enabled = true;
            bCanbeShutDown = true;

            RefreshSelectedItems();
            if (GetForegroundWindow() == this.Handle)
                wsGridControl.Focus();
		}

		/// <summary>
		/// Disables the form and blocks `CanShutDown` while a command runs. It also passes the
		/// current context items to the grid so the command sees the current selection.
		/// </summary>
		private void commandMgr_BeginCommandExecution(object sender, EventArgs e)
		{
			this.Enabled = false;
            bCanbeShutDown = false;
            this.wsGridControl.SetContextItems(_wsContexts);
		}

		// Command Handling - End

		#endregion

		#region Background Worker Events

		IEnumerable<string> ToIEnumerable(IEnumerator enumerator)
		{
			// Lazily yields the string form of each remaining element; iteration starts from the
			// enumerator's current position and consumes it.
			while (enumerator.MoveNext())
			{
				yield return enumerator.Current.ToString();
			}
		}

		/// <summary>
		/// Runs off the UI thread. Reads the search request from the context collection passed as
		/// the argument and picks one source in a fixed order: scope folder, checked-out documents,
		/// worklist, profile plus workspace search, profile-only search, then the string search. It
		/// then fills a new `WSMinerDataTable` and returns it in `e.Result`. Cancellation is
		/// checked before work, after the request is read, after the search and after filling; the
		/// COM objects held at each point are released.
		/// </summary>
		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = sender as BackgroundWorker;
			
			// An already pending cancel stops the work before any context items are read.
			if( worker.CancellationPending )
			{
				e.Cancel = true;
				return;
			}

			// `_contextItems` is the argument passed to the worker, while `_contexts` is the
			// form's own collection; the deserializers read the DMS from the latter.
			ContextItems		_contextItems = e.Argument as ContextItems;
			WSContextItems		ctxItems = new WSContextItems(_contextItems);

			string				strSDSearch = "";
			bool				bCheckedOutDocuments = false;
			bool				bWorklist = false;
			bool				bScopedObject = false;
			Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters profileSearchParameters = null;
			Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters wsSearchParameters = null;
            Com.Jaldenex.WorkSite.weldaVo.IManFolder selectedFolder = null;
			Com.Jaldenex.WorkSite.weldaVo.IManStrings iManDBList = null;
			this.wsReadingPaneControl.SearchTerms = null;
			bool bDocOnlySearch = false;
            SDSearchHelper	SDSearchHelper = new SDSearchHelper(_contextItems);
			WorkSiteDataSet.WSMinerDataTable _newTable = new WorkSiteDataSet.WSMinerDataTable();
            WSDataAdapter dataAdapter = null;

            // The database list is read first so it can be released if the work is cancelled
            // before any search.
            iManDBList = ctxItems.Item("IManStrings") as Com.Jaldenex.WorkSite.weldaVo.IManStrings;

            if (ctxItems.Item("CheckedOutDocuments") != null)
			{
				bCheckedOutDocuments = true;
			}

			if (ctxItems.Item("Worklist") != null)
			{
				bWorklist = true;
			}

			if (ctxItems.Item("SDSearchCmd.ScopeObject") != null)
			{
				selectedFolder = ctxItems.Item("SDSearchCmd.ScopeObject") as Com.Jaldenex.WorkSite.weldaVo.IManFolder;	
				bScopedObject = true;
			}

			if (ctxItems.Item("IManExtSearch.SearchString") != null)
			{
				strSDSearch = ctxItems.Item("IManExtSearch.SearchString").ToString();
			}

            // Workspace search parameters arrive as an XML string and are rebuilt as COM objects
            // from the DMS on this thread.
            if (ctxItems.Item("SerializedFolderSearchParameters") != null)
            {
                string serializedFolderSearchParameters = _contextItems.Item("SerializedFolderSearchParameters").ToString();
                DeserializeSearchParameters(serializedFolderSearchParameters, out wsSearchParameters);
            }

			if (ctxItems.Item("SerializedSearchParameters") != null)
			{
				string serializedSearchParameters = _contextItems.Item("SerializedSearchParameters").ToString();
                DeserializeSearchParameters(serializedSearchParameters, out profileSearchParameters);
			}

			// Only the folder and the database list exist at this point, so they are the only
			// objects released on this cancel path.
			if (worker.CancellationPending)
			{
				if( selectedFolder != null )
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedFolder);
				}

				if (iManDBList != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(iManDBList);
				}

				e.Cancel = true;
				return;
			}

			// The registry is read again here, but the enable and set helpers also require the
			// cached `bUseAttributeSelections`, so both must be true for any effect.
			if ( this.UseAttributeSelections() )
			{
				// Turn on AttributeSelection mode
                EnableAttbributeSelections(true);

				// Set attribute set
                this.SetAttributeSelections();
			}

			Com.Jaldenex.WorkSite.weldaVo.IManContents contents = null;
			Com.Jaldenex.WorkSite.weldaVo.IManFolders folders = null;

			// Get current language defined by user
			string language = GetLanguageType();
		
			// A scope folder wins over every other request type. Its COM reference is released
			// right after the contents are fetched.
			if (bScopedObject)
			{
                contents = SDSearchHelper.GetFolderContents(selectedFolder);
				dataAdapter = new WSDataAdapter(contents);

				_newTable.Overflow = contents.Overflow;

				if (selectedFolder != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedFolder);
				}
			}
			else if (bCheckedOutDocuments)
			{
				contents = SDSearchHelper.GetCheckedOutDocuments();
				dataAdapter = new WSDataAdapter(contents);
				_newTable.Overflow = contents.Overflow;
			}
			else if (bWorklist)
			{
				contents = SDSearchHelper.GetWorklist();
				dataAdapter = new WSDataAdapter(contents);
				_newTable.Overflow = contents.Overflow;
			}
			else if ((profileSearchParameters != null) && (wsSearchParameters != null))
			{
				// An empty language, including the "*" wildcard mapped to empty by
				// `GetLanguageType`, adds no display-language criterion.
				if ( !string.IsNullOrEmpty(language) )
				{
					profileSearchParameters.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileDisplayLanguage,
												language);
				}

				// Runs a workspace search that combines the profile and folder parameters, and
				// marks the table for the workspace view.
				folders = SDSearchHelper.DoSearch(iManDBList, 
												 profileSearchParameters, 
												 wsSearchParameters);
				dataAdapter = new WSDataAdapter(folders);
                if( folders != null )
				    _newTable.Overflow = folders.Overflow;
                // Overflow is copied only when a folder collection came back, but the view is set
                // either way.
                _newTable.View = WorkSiteDataSet.WSView.WORKSPACE;

				// Done with the parms and searchparms
				System.Runtime.InteropServices.Marshal.ReleaseComObject(profileSearchParameters);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(wsSearchParameters);
			}
			else if (profileSearchParameters != null)
			{
                // Profile-only search: the table's view is NONE, so the grid keeps whatever view
                // the search pane set before starting.
                if (!string.IsNullOrEmpty(language))
				{
					profileSearchParameters.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileDisplayLanguage,
												language);
				}

				// `WSDataAdapter` is built even when contents is null; `Fill` is later called on
				// every non-null adapter.
				contents = SDSearchHelper.DoSearch(iManDBList, profileSearchParameters);
				dataAdapter = new WSDataAdapter(contents);

				if (contents != null)
				{
					_newTable.Overflow = contents.Overflow;
				}

				_newTable.View = WorkSiteDataSet.WSView.NONE;

                bool bfullTextFound = this.wsSearchPane.FullTextFound;
				// Search terms are read only for a full-text search with at least one hit, so the
				// reading pane can highlight them.
				if((contents != null) && (bfullTextFound) && (contents.Count > 0))
				{
					// A direct cast throws when contents does not implement
					// `IManSearchTermsContainer`, so the null check after it never sees a failed
					// conversion.
					IManSearchTermsContainer searchTermContainer = (IManSearchTermsContainer)contents;
					if (searchTermContainer != null)
					{
						Com.Jaldenex.WorkSite.weldaVo.ManStrings termsContainer = searchTermContainer.SearchTerms;
						try
						{
							Com.Jaldenex.WorkSite.weldaVo.IManStrings terms = termsContainer;
							int icount = terms.Count;

							this.wsReadingPaneControl.SearchTerms = termsContainer;

							// Need to set these search terms into some context item  so that the transferrable objects may reference it
							_contexts.Add(WSContextItems.g_bstrSearchTerms, new DispatchWrapper(termsContainer));
						}
						catch{}
					}
				}
				// Release the serialized search params
				System.Runtime.InteropServices.Marshal.ReleaseComObject(profileSearchParameters);
			}
			else if (strSDSearch != null)
			{
				// `strSDSearch` starts as an empty string, so this branch acts as the fallback
				// when none of the earlier request types is present. The out flag marks a
				// document-only query, which selects the DOCUMENT view.
				contents = SDSearchHelper.DoSearch(iManDBList, strSDSearch, out bDocOnlySearch);
				dataAdapter = new WSDataAdapter(contents);

				if (contents != null)
				{
					_newTable.Overflow = contents.Overflow;
				}

                // For example, a document-only query sets the view to DOCUMENT, while a mixed
                // query leaves NONE so the grid keeps its current view.
                _newTable.View = bDocOnlySearch ? WorkSiteDataSet.WSView.DOCUMENT : WorkSiteDataSet.WSView.NONE;

                bool bfullTextFound = this.wsSearchPane.FullTextFound;
				if((contents != null) && (bfullTextFound) && (contents.Count > 0))
				{
					IManSearchTermsContainer searchTermContainer = (IManSearchTermsContainer)contents;
					if (searchTermContainer != null)
					{
						try
						{
							Com.Jaldenex.WorkSite.weldaVo.ManStrings termsContainer = searchTermContainer.SearchTerms;
							Com.Jaldenex.WorkSite.weldaVo.IManStrings terms = termsContainer;
							int icount = terms.Count;

							this.wsReadingPaneControl.SearchTerms = termsContainer;

							// Need to set these search terms into some context item  so that the transferrable objects may reference it
							_contexts.Add(WSContextItems.g_bstrSearchTerms, new DispatchWrapper(termsContainer));
						}
						catch{}
					}
				}
				// In this branch the database list is released once the search has finished.
				if (iManDBList != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(iManDBList);
				}
			}

			// Turn off AttributeSelection mode
			if ( this.UseAttributeSelections() )
			{
                EnableAttbributeSelections(false);
			}

			// A cancel that arrives during the search releases the result collections and returns
			// without filling a table.
			if (worker.CancellationPending)
			{
				if (contents != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(contents);
				}
				if( folders != null )
					System.Runtime.InteropServices.Marshal.ReleaseComObject(folders);

				e.Cancel = true;
				return;
			}


			//Get selected profile list
			List<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID> ProfileIDList = ctxItems.Item("WeldaVo.ProfileList") as List<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID>;

			// `Fill` receives the worker so it can stop early, which is why cancellation is
			// checked again right after.
			if( dataAdapter != null )
				dataAdapter.Fill(_newTable, ProfileIDList, worker);

			// On this cancel path `contents` and `folders` are not released before returning.
			if (worker.CancellationPending)
			{
				e.Cancel = true;
				return;
			}

			// The table is set as the result before the COM collections are released; it holds the
			// values `Fill` copied from them.
			e.Result = _newTable;

			if (contents != null)
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(contents);
			}
			if( folders != null )
				System.Runtime.InteropServices.Marshal.ReleaseComObject(folders); 
		}

		/// <summary>
		/// Returns the last language the user selected, or the default key when none was selected.
		/// The wildcard "*" becomes an empty string so that no display-language criterion is added.
		/// </summary>
		private string GetLanguageType()
		{
            string language = WSLanguageKey.GetLastSelectedLangKey();
            if ( string.IsNullOrEmpty(language) )
                language = WSLanguageKey.GetDefaultLangKey();
            if (string.Equals(language, "*", StringComparison.OrdinalIgnoreCase))
            {
                language = "";
            }

			return language;
		}

		/// <summary>
		/// Runs on the UI thread after the worker stops. Errors are reported and end the search as
		/// failed. Row limits go back to the option value, undoing any raise from the footer link.
		/// A queued search is re-run in place of showing results, and otherwise the new table is
		/// merged into the bound table and the counters and footer are updated.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
		    if (e.Error != null)
		    {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, MinerLocalizableResources.IDS_SEARCHPANE_SEARCH_FAILED, e.Error.Message);
		        this.wsSearchPane.SearchComplete(false);
                return;
		    }

            // Resets both limits so a `MAXIMUMROWS` raise from the footer link lasts for one
            // search only.
            _wsContexts.GetIManSession().MaxRowsForSearch = _wsOptions.MaxRows;
            _wsContexts.GetIManSession().MaxRowsNonSearch = _wsOptions.MaxRows;

            // We want to honor any Search requests that come in while we were processing the 
            // previous search request.
            // Wait until all commands have been processed before executing the re-search.
            if (_bSearchQueued)
            {
                // Returns before checking for cancellation or merging, so the results of the
                // finished search are dropped.
                this.wsSearchPane.ReSearch();
                return;
            }

            // A cancelled search marks completion as failed and leaves the previous grid contents
            // in place.
            if (e.Error != null || e.Cancelled)
            {
                this.wsSearchPane.SearchComplete(false);
                return;
            }

			// Sets the grid view to match the table; NONE keeps the view chosen when the search
			// started.
			WorkSiteDataSet.WSMinerDataTable _newTable = e.Result as WorkSiteDataSet.WSMinerDataTable;
			switch (_newTable.View)
			{
				#region Document View
				case WorkSiteDataSet.WSView.DOCUMENT:
					wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocumentView;
					break;
				#endregion Document View
				#region Email View
				case WorkSiteDataSet.WSView.EMAIL:
					wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.EmailView;
					break;
				#endregion Email View
				#region Workspace View
				case WorkSiteDataSet.WSView.WORKSPACE:
					wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.WorkspaceView;
					break;
				#endregion Workspace View
				default:
					break;
			}

			// Results are merged into the table the binding source is attached to, so the grid
			// keeps its binding.
			WorkSiteDataSet.WSMinerDataTable workSiteTable = workSiteDataSet.WSMiner;

			// `BeginInit` and `EndInit` bracket the merge and the overflow and view copies, so the
			// table sees them as one batch.
			if (!e.Cancelled)
			{
				workSiteTable.BeginInit();
				workSiteTable.Merge(_newTable);
				workSiteTable.Overflow = _newTable.Overflow;
				workSiteTable.View = _newTable.View;
				workSiteTable.EndInit();

				this.wsSearchPane.SearchComplete(true);
			}

            // `StopProgressWheel` has an empty body.
            StopProgressWheel();

			// The status strip shows the merged table's row count along with the overflow flag.
			this._wsStatusStrip.SetResultsNumber(workSiteTable.Count, workSiteTable.Overflow);
            //If search results are overflowed then only display remark, else hide it.
            //Moreover, hide/show remark only if number of records are below 9999, Because 9999 is maximum limit we can show to user, though search may get more records.. 
            this._footerRow.Visible = (workSiteTable.Overflow && workSiteTable.Count < WSMinerForm.MAXIMUMROWS);

            // Keeps the search pane's view type in step with the view the grid now shows.
            this.wsSearchPane.ViewType = this.wsGridControl.View;
        }

		#endregion

		#region Events

		/// <summary>
		/// Draws the splitter with a light fill between two border shades.
		/// </summary>
		private void splitContainer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            WSGraphicsHelper.DrawSplitter(e.Graphics, this.splitContainer,
                Color.FromArgb(187, 193, 205),
                Color.FromArgb(244, 244, 244),
                Color.FromArgb(187, 193, 205)
                );
		}

		#region WSSearchPane Event Handlers

		/// <summary>
		/// Document search: clears the previous search context items, stores the serialized profile
		/// parameters and the target database list, then sets the grid view and starts the worker
		/// through `doSearch`.
		/// </summary>
		private void wsSearchPane_DocSearchEvent(WSSearchPane.DocSearchArgs args)
		{
            // Clearing the old items first matters because `backgroundWorker_DoWork` picks its
            // branch from whichever items are present.
            _wsContexts.RemoveSearchContextItems();

            if (args.ProfileSearchParams != null)
            {
                _contexts.Add("SerializedSearchParameters", SerializeSearchParameters(args.ProfileSearchParams));
            }

            // A selection with no entries falls back to the search pane's default databases.
            if (args.IManStrings.Count > 0)
            {
                this.currentIManDatabases = args.IManStrings;
            }
            else
            {
                // The default database list is 1-based, so the loop runs from 1 to the count
                // inclusive; with two defaults, indexes 1 and 2 are added.
                this.currentIManDatabases = new Com.Jaldenex.WorkSite.weldaVo.ManStringsClass();
                for (int i = 1; i <= this.wsSearchPane.GetDefaultDatabaseCount(); i++)
                {
                    string strDB = this.wsSearchPane.GetDatabasebyIndex(i);
                    currentIManDatabases.Add(strDB);
                }
            }

            // The database list is always added to the contexts, even when it was rebuilt from the
            // defaults.
            _contexts.Add("IManStrings", currentIManDatabases);

            if (args.EmailOnlySearch)
            {
                this.wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.EmailView;
            }
            else
            {
                this.wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocumentView;
            }

            doSearch();
		}

		/// <summary>
		/// Workspace search: stores both parameter sets as XML strings so the worker takes the
		/// combined profile-and-workspace branch, which needs both to be present.
		/// </summary>
		private void wsSearchPane_WSSearchEvent(WSSearchPane.WorkSpaceSearchArgs args)
		{
            _wsContexts.RemoveSearchContextItems();

            if (args.ProfileSearchParams != null)
            {
                _contexts.Add("SerializedSearchParameters", SerializeSearchParameters(args.ProfileSearchParams));
            }

            if (args.WorkSpaceSearchParams != null)
            {
                _contexts.Add("SerializedFolderSearchParameters", SerializeSearchParameters(args.WorkSpaceSearchParams));
            }

            // Unlike the document handler, this one also checks for a null database list before
            // reading its count.
            if (args.IManStrings != null && args.IManStrings.Count > 0)
            {
                this.currentIManDatabases = args.IManStrings;
            }
            else
            {
                this.currentIManDatabases = new Com.Jaldenex.WorkSite.weldaVo.ManStringsClass();
                for (int i = 1; i <= this.wsSearchPane.GetDefaultDatabaseCount(); i++)
                {
                    string strDB = this.wsSearchPane.GetDatabasebyIndex(i);
                    currentIManDatabases.Add(strDB);
                }
            }

            _contexts.Add("IManStrings", currentIManDatabases);

            this.wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.WorkspaceView;
            doSearch();
		}

		/// <summary>
		/// Fills a drop-down menu for the search pane just before it is shown; a missing menu is
		/// ignored.
		/// </summary>
		private void wsSearchPane_ActionWithMenuEvent(WSSearchPane.MenuArgs args)
		{
            ToolStripDropDown menu = args.Menu;
            if (menu == null)
                return;

			WSSearchPane.SearchPaneActions act = args.ActionID;

			switch (act)
			{
				#region Result Options
				// The Result Options menu is rebuilt from scratch each time. The command items
				// come first, with their enabled state refreshed by `Update`, followed by "search
				// within" for workspace results and then an export item.
				case WSSearchPane.SearchPaneActions.ResultOptions:
                    this.wsGridControl.SetContextItems(_wsContexts);
                    if (_commandMgr == null)
                        _commandMgr = new SDCommandManager(_contexts);
					// Clearing the menu first stops items from earlier openings from piling up.
					menu.Items.Clear();
                    _commandMgr.PopulateMenuStrip(ref menu, false);
                    _commandMgr.Update();
                    if (this.wsGridControl.View == Jaldenex.Worksite.Common.WSCaptions.ViewTypes.WorkspaceView)
                        this.wsGridControl.AppendSearchWithinMenuItem(ref menu);
                    ToolStripSeparator resultOptionsExportResultsSeparator = new ToolStripSeparator();
                    menu.Items.Add(resultOptionsExportResultsSeparator);
                    ToolStripItem exportResults = new ToolStripMenuItem(MinerLocalizableResources.IDS_EXPORT_RESULTS);

                    // Export is disabled while the grid has no rows.
                    if (this.wsGridControl.GetRowCount() == 0)
                        exportResults.Enabled = false;
                    
                    exportResults.Click += new System.EventHandler(this.itemExportResults_Click);
                    menu.Items.Add(exportResults);
					break;
				#endregion Result Options
				#region View
				case WSSearchPane.SearchPaneActions.View:
                    this.wsGridControl.PopulateViewDropDownItems(ref menu);
                    this.wsGridControl.PopulateSortDrowDownItems();
                    this.wsGridControl.PopulateUnGroupDrowDownItems();
					break;
				#endregion View
				default:
					break;
			}
		}

		/// <summary>
		/// Asks for a CSV file name and exports the grid to it. An empty name means the dialog was
		/// cancelled or failed, and export errors are swallowed.
		/// </summary>
		private void itemExportResults_Click(object sender, System.EventArgs e)
		{
			try
			{				
				string SaveFileName = SaveDialog();
				// An empty string is also what `SaveDialog` returns when the dialog throws.
				if(SaveFileName == string.Empty)
					return;

				this.wsGridControl.ExportToCSVFile(SaveFileName);  
			}
			catch
			{
			}
		}

		/// <summary>
		/// Shows a save dialog set up for CSV files and returns the chosen path, or an empty string
		/// on cancel or error.
		/// </summary>
		string SaveDialog()
		{
			string SaveFileName =  string.Empty;
			try
			{
				// Create a save dialog box and configure it. 
				SaveFileDialog dlg = new SaveFileDialog();  

				// Add extension 
				dlg.AddExtension = true; 

				// CheckPathExists to true 
				dlg.CheckPathExists = true; 

				// Default extension 
				dlg.DefaultExt = "csv"; 

				// Set filters for CSV
				dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*" ; 
				// An index of 0 is treated like 1 by the dialog, so the CSV filter is selected.
				dlg.FilterIndex = 0; 

				dlg.Title = "Save As"; 

				// displays Overwrite prompt
				dlg.CreatePrompt = true;
				// `CreatePrompt` asks before creating a new file, and `OverwritePrompt` asks
				// before replacing an existing one.
				dlg.OverwritePrompt = true;

				// Show save file dialog box 
				DialogResult result = dlg.ShowDialog(); 

				if( result == DialogResult.OK)
				{
					// Save document	
					SaveFileName = dlg.FileName;
				}
			}
			catch
			{
			}
			return SaveFileName;
		}

		/// <summary>
		/// Handles search-pane commands that need no menu: cancel, help, universal search,
		/// preferences and clearing results.
		/// </summary>
		private void wsSearchPane_SimpleActionEvent(WSSearchPane.ActionArgs args)
		{
			WSSearchPane.SearchPaneActions act = args.ActionID;

			switch (act)
			{
				#region Cancel Search
				// Cancellation is only requested here. The worker notices it at its next check,
				// and the completion handler then reports the search as not completed.
				case WSSearchPane.SearchPaneActions.CancelSearch:
					if (this.backgroundWorker.IsBusy)
					{
						this.backgroundWorker.CancelAsync();
					}
					break;
				#endregion Cancel Search
				#region Help
				// Help is shown with a new, unshown form as its parent, using the help file and
				// keyword set in `InitializeVariables`.
				case WSSearchPane.SearchPaneActions.Help:
                    try
                    {
                        Form help = new Form();
                        help.CreateControl();
                        help.ShowInTaskbar = false;
                        help.ShowIcon = false;
                        Help.ShowHelp(help, helpProvider1.HelpNamespace, HelpNavigator.Topic, helpProvider1.GetHelpKeyword(this));
                    }
                    catch
                    { }
					break;
				#endregion Help
				#region UniversalSearch
				// The string argument is passed to `Process.Start` through `ProcessStartInfo`; any
				// launch failure is ignored.
				case WSSearchPane.SearchPaneActions.UniversalSearch:
                    try
                    {
                        System.Diagnostics.ProcessStartInfo psi = new ProcessStartInfo(((WSSearchPane.StringArgs)args).StringArg);
                        Process.Start(psi);
                    }
                    catch
                    { }
					break;
				#endregion UniversalSearch
				#region Preferences
				// Saves the grid view before opening preferences. When the dialog returns OK, it
				// reapplies the row limit, refreshes settings and the search pane, then re-runs
				// the search.
				case WSSearchPane.SearchPaneActions.Preferences:
					{
						this.wsGridControl.SaveCurrentView();

						WSPreferencesForm pref = new WSPreferencesForm(_wsContexts.GetIManSession());
						pref.DefaultSelectedOption = OptionEnum.AdvancedOptions;
						if (pref.ShowDialog() == DialogResult.OK)
						{
							this._wsContexts.GetIManSession().MaxRowsForSearch = _wsOptions.MaxRows;
							this._wsContexts.GetIManSession().MaxRowsNonSearch = _wsOptions.MaxRows;
							this.wsGridControl.UpdateCurrentView();

							RefreshSettings(this, new EventArgs());
							this.wsSearchPane.UpdateSearchPane(pref.QBChanged);
							this.wsSearchPane.ReSearch();
						}
					}
					break;
				#endregion Preferences
				#region ClearSearchResults
				// Stops any running search that has not already been asked to cancel, then empties
				// the bound table and resets the counter and footer.
				case WSSearchPane.SearchPaneActions.ClearSearchResults:
                    {
                        if (backgroundWorker.IsBusy && !backgroundWorker.CancellationPending)
                        {
                            this.backgroundWorker.CancelAsync();
                        }

                        this.workSiteDataSet.WSMiner.Clear();
                        this._wsStatusStrip.SetResultsNumber(0, false);
                        this._footerRow.Visible = false;
                    }
                    break;
                #endregion ClearSearchResults
				#region Others
				default:
					break;
				#endregion Others
			}
		}

		/// <summary>
		/// Closes the drop-down and saves recent searches, then passes the text to the form keeper
		/// through `SwitchToOtherSearch` when a handler is attached.
		/// </summary>
		private void wsSearchPane_ExpressSearchEvent(WSSearchPane.StringArgs args)
		{
			wsSearchPane.HideList();
			wsSearchPane.SaveAllRecentSearches();

			if (SwitchToOtherSearch != null)
			{
                SearchKeeperArgs searchKeeperArgs = new SearchKeeperArgs(args.StringArg);
                SwitchToOtherSearch(this, searchKeeperArgs);
			}
		}

		/// <summary>
		/// Checked-out documents: the flag item sends the worker down the checked-out branch.
		/// </summary>
		private void wsSearchPane_CheckedOutDocumentsRequestedEvent(object sender, EventArgs e)
		{
            _wsContexts.RemoveSearchContextItems(); 
            _contexts.Add("CheckedOutDocuments", true);
			wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocumentView;
			doSearch();
		}

		/// <summary>
		/// Worklist: the flag item sends the worker down the worklist branch.
		/// </summary>
		private void wsSearchPane_DocumentWorklistRequestedEvent(object sender, EventArgs e)
		{
            _wsContexts.RemoveSearchContextItems(); 
			_contexts.Add("Worklist", true);

			wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocumentView;
			doSearch();
		}

		/// <summary>
		/// Folder contents: stores the folder as the scope object, which the worker checks before
		/// any other request type.
		/// </summary>
		private void wsSearchPane_FolderContentsRequestedEvent(object sender, EventArgs e)
		{
            _wsContexts.RemoveSearchContextItems(); 
			// Assumes the event arguments are `GetFolderContentsArgs`; any other type makes `args`
			// null and the next line throws.
			WSSearchPane.GetFolderContentsArgs args = e as WSSearchPane.GetFolderContentsArgs;
            Com.Jaldenex.WorkSite.weldaVo.IManFolder scopeFolder = args.IManFolder;
            _contexts.Add("SDSearchCmd.ScopeObject", scopeFolder);

			wsGridControl.View = Jaldenex.Worksite.Common.WSCaptions.ViewTypes.DocumentView;
			doSearch();
		}

		/// <summary>
		/// Docks the reading pane below the grid and shows it if it was collapsed.
		/// </summary>
		private void wsGridControl_QuickViewDockBottom(object sender, EventArgs e)
		{
			this.splitContainer.Orientation = Orientation.Horizontal;
			if (this.splitContainer.Panel2Collapsed)
			{
				this.splitContainer.Panel2Collapsed = false;
			}
		}

		/// <summary>
		/// Docks the reading pane to the right of the grid and shows it if it was collapsed.
		/// </summary>
		private void wsGridControl_QuickViewDockRight(object sender, EventArgs e)
		{
			this.splitContainer.Orientation = Orientation.Vertical;
			if (this.splitContainer.Panel2Collapsed)
			{
				this.splitContainer.Panel2Collapsed = false;
			}
		}

		/// <summary>
		/// Collapsing panel 2 also stops the find dialog from opening.
		/// </summary>
		private void wsGridControl_QuickViewOff(object sender, EventArgs e)
		{
			this.splitContainer.Panel2Collapsed = true;
		}

		/// <summary>
		/// With search-within, the value of the first filter is resolved as an object ID and used
		/// as the new search scope. Otherwise all the filters are appended to the current criteria.
		/// </summary>
		private void wsGridControl_Filtering(object sender, WSFilteringEventArgs e)
		{
			if (e.SearchWithin)
			{
				// The `break` means only the first filter is used, however many arrive.
				foreach(KeyValuePair<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID, object>  filter in e.Filters)
				{
					Com.Jaldenex.WorkSite.weldaVo.IManObject scopeObject 
						= _wsContexts.GetIManDMS().GetObjectBySID(filter.Value.ToString()) as Com.Jaldenex.WorkSite.weldaVo.IManObject; 
					wsSearchPane.SearchWithinScope(scopeObject, ""); 
					System.Runtime.InteropServices.Marshal.ReleaseComObject(scopeObject);
					break;
				}
			}
			else
			{
				wsSearchPane.AppendSearchCriteria(e.Filters); 
			}
		}

		/// <summary>
		/// Saves databases, recent searches, the grid view and the window layout into the options,
		/// stops any running search, and waits for it. It then disposes the dataset tables, clears
		/// attribute selections and forces a garbage collection.
		/// </summary>
		private void WSMinerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
            Com.Jaldenex.WorkSite.weldaVo.IManSession session = _wsContexts.GetIManSession();

            // Save default databases
            wsSearchPane.SaveDefaultDatabases(session);

            wsSearchPane.SaveAllRecentSearches(); 
			wsSearchPane.ClearScopeObject();
			wsSearchPane.HideList();

			wsGridControl.SaveCurrentView();

			// Reverse of the mapping in `InitializeVariables`: collapsed maps to None, vertical to
			// Right, horizontal to Bottom.
			if (this.splitContainer.Panel2Collapsed)
			{
				_wsOptions.QuickViewPosition = DockStyle.None;
			}
			else if (this.splitContainer.Orientation == Orientation.Vertical)
			{
				_wsOptions.QuickViewPosition = DockStyle.Right;
			}
			else if (this.splitContainer.Orientation == Orientation.Horizontal)
			{
				_wsOptions.QuickViewPosition = DockStyle.Bottom;
			}

			_wsOptions.FormState = this.WindowState;
			_wsOptions.FormSize = this.Size;
			// As on load, the location is stored only in Normal state, so a maximised window keeps
			// its last normal position.
			if (this.WindowState == FormWindowState.Normal)
			{
				_wsOptions.FormLocation = this.Location;
			}

			// The completion handler is detached first, so a search cancelled during closing never
			// merges results into the closing form.
			if (this.backgroundWorker.IsBusy)
			{
				this.backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
				if(!this.backgroundWorker.CancellationPending)
				{
                    this.backgroundWorker.CancelAsync();
				}

				// Post to status strip
				this._wsStatusStrip.Text = MinerLocalizableResources.IDS_WINDOW_CLOSING;
				Cursor = Cursors.WaitCursor;

				// Cancelling a search in profile serch takes long time
                // not letting user to close till profile serch completely stopped
                System.Threading.Thread.Sleep(10); 
			} 

            // `DoEvents` keeps the message queue running while polling every 100 ms. The worker's
            // completion is posted through that queue, so `IsBusy` would not clear without it.
            while (this.backgroundWorker.IsBusy)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }

			base.Dispose();

			// Free up higher tables and nodes
			if (this.workSiteDataSet != null)
			{
				// Disposes each table in the dataset once no worker can still write to it.
				foreach (DataTable item in workSiteDataSet.Tables)
				{
					if (item != null)
					{
						item.Dispose();
					}
				}
			}

			// Clear AttributeSelection
			ClearAttributeSelections();

			// Forces a full collection and blocks until pending finalizers have run, before
			// closing continues.
			System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

		}

		/// <summary>
		/// After the grid changes preferences, reapplies the row limit, refreshes the settings and
		/// search pane, and re-runs the search.
		/// </summary>
		private void wsGridControl_PreferencesChanged(object sender, EventArgs e)
		{
			this._wsContexts.GetIManSession().MaxRowsForSearch = _wsOptions.MaxRows;
			this._wsContexts.GetIManSession().MaxRowsNonSearch = _wsOptions.MaxRows;
			RefreshSettings(this, e);
			this.wsSearchPane.UpdateSearchPane(true);
			this.wsSearchPane.ReSearch();
		}

        /// <summary>
        /// A left click raises both row limits to `MAXIMUMROWS` and re-runs the search. The
        /// completion handler then puts the option value back.
        /// </summary>
        private void footerRow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _wsContexts.GetIManSession().MaxRowsForSearch = MAXIMUMROWS;
                _wsContexts.GetIManSession().MaxRowsNonSearch = MAXIMUMROWS;
                this.wsSearchPane.ReSearch();
            }
        }

		#endregion WSSearchPane Event Handlers
		#endregion Events

		#region Utils

		/// <summary>
		/// Both progress-wheel methods have empty bodies.
		/// </summary>
		private void StartProgressWheel()
		{
		}

		private void StopProgressWheel()
		{
		}

		/// <summary>
		/// Writes profile search parameters as XML: one parameter element per entry, holding the
		/// attribute ID as an integer and its value, plus a searchmail attribute on the root. For
		/// example, two parameters give two children in index order. A null argument yields a bare
		/// parameters element with no searchmail attribute.
		/// </summary>
		private string SerializeSearchParameters(Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters	docParameters)
		{
			XmlDocument xdoc = new XmlDocument();
			xdoc.LoadXml("<parameters/>");
			XmlNode node = xdoc.SelectSingleNode("//parameters");

			if (docParameters != null)
			{
				XmlAttribute attribute = null;
				XmlAttribute attributeValue = null;
                string searchEmail;

				// weldaVo collections are 1-based, so the loop runs from 1 to Count inclusive.
				for (int i = 1; i <= docParameters.Count; i++)
				{
					// Attribute IDs are stored as integers so `DeserializeSearchParameters` can
					// parse them back into the enum.
					Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameter param = docParameters.ItemByIndex(i);
					XmlNode newNode = xdoc.CreateNode(XmlNodeType.Element, "parameter", "");

					attribute = xdoc.CreateAttribute("attribute");
					attribute.Value = ((int)param.Attribute).ToString();
					newNode.Attributes.Append(attribute);

					attributeValue = xdoc.CreateAttribute("value");
					attributeValue.Value = param.Value;
					newNode.Attributes.Append(attributeValue);

					node.AppendChild(newNode);
				}

				// `searchmail` is written only for non-null parameters, and the profile
				// deserializer expects to find it.
				attribute = xdoc.CreateAttribute("searchmail");
				searchEmail = ((int)docParameters.SearchEmail).ToString();
				attribute.Value = searchEmail;
				node.Attributes.Append(attribute);
			}
			return xdoc.OuterXml;
		}

		/// <summary>
		/// Writes workspace search parameters in the same element layout, but with no searchmail
		/// attribute on the root.
		/// </summary>
		private string SerializeSearchParameters(Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters	wsParameters)
		{
			XmlDocument xdoc = new XmlDocument();
			xdoc.LoadXml("<parameters/>");
			XmlNode node = xdoc.SelectSingleNode("//parameters");

			if (wsParameters != null)
			{
				for (int i = 1; i <= wsParameters.Count; i++)
				{
					Com.Jaldenex.WorkSite.weldaVo.IManFolderSearchParameter param = wsParameters.ItemByIndex(i);
					XmlNode newNode = xdoc.CreateNode(XmlNodeType.Element, "parameter", "");

					XmlAttribute attribute = xdoc.CreateAttribute("attribute");
					attribute.Value = ((int)param.Attribute).ToString();
					newNode.Attributes.Append(attribute);

					XmlAttribute attributeValue = xdoc.CreateAttribute("value");
					attributeValue.Value = param.Value;
					newNode.Attributes.Append(attributeValue);

					node.AppendChild(newNode);
				}
			}
            return xdoc.OuterXml;
		}

		/// <summary>
		/// Rebuilds profile search parameters from the XML that `SerializeSearchParameters` writes,
		/// creating the collection from the current DMS. Full-text entries are added as
		/// anywhere-in-document full-text searches and all other attributes as plain criteria. The
		/// searchmail attribute must be present, or the parse fails.
		/// </summary>
		private void DeserializeSearchParameters( string xml, out Com.Jaldenex.WorkSite.weldaVo.IManProfileSearchParameters parameters)
		{
			// A new `WSContextItems` wrapper over `_contexts` supplies the DMS used to create the
			// parameter collection.
			Com.Jaldenex.WorkSite.weldaVo.IManDMS dms = new Jaldenex.Worksite.Windows.WSContextItems(this._contexts).GetIManDMS();
			parameters = dms.CreateProfileSearchParameters();

			XmlDocument xdoc = new XmlDocument();
			// With a null resolver, `LoadXml` fetches no external DTDs or entities.
			xdoc.XmlResolver = null;
			xdoc.LoadXml(xml);

			string xpath = "//parameters//parameter";
			XmlNodeList paramNodes = xdoc.SelectNodes(xpath);

			foreach(XmlNode paramNode in paramNodes)
			{
				Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attributeID = 
					(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)int.Parse(paramNode.Attributes["attribute"].Value);
				string val = paramNode.Attributes["value"].Value;
				// Full-text text needs `AddFullTextSearch` rather than `Add` so the search
				// location can be given.
				if (attributeID == Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileFullText)
				{
					parameters.AddFullTextSearch(val,
						Com.Jaldenex.WorkSite.weldaVo.imFullTextSearchLocation.imFullTextSearchLocationAnywhere);

				}
				else
				{
					parameters.Add(attributeID, val);
				}
			}

			// A missing searchmail attribute makes this line throw a null reference, and
			// non-numeric text makes `int.Parse` throw.
			Com.Jaldenex.WorkSite.weldaVo.imSearchEmail searchEmail = (Com.Jaldenex.WorkSite.weldaVo.imSearchEmail)int.Parse(xdoc.SelectSingleNode("//parameters").Attributes["searchmail"].Value);
			parameters.SearchEmail = searchEmail;

		}

		/// <summary>
		/// Rebuilds workspace search parameters from XML. When an attribute appears more than once,
		/// the first value wins, because later duplicates are skipped.
		/// </summary>
		private void DeserializeSearchParameters( string xml, out Com.Jaldenex.WorkSite.weldaVo.IManWorkspaceSearchParameters parameters)
		{
			Com.Jaldenex.WorkSite.weldaVo.IManDMS dms = new Jaldenex.Worksite.Windows.WSContextItems(this._contexts).GetIManDMS();
			parameters = dms.CreateWorkspaceSearchParameters();

			XmlDocument xdoc = new XmlDocument();
			xdoc.XmlResolver = null;
			xdoc.LoadXml(xml);

			string xpath = "//parameters//parameter";
			XmlNodeList paramNodes = xdoc.SelectNodes(xpath);

			foreach(XmlNode paramNode in paramNodes)
			{
				Com.Jaldenex.WorkSite.weldaVo.imFolderAttributeID attributeID = 
					(Com.Jaldenex.WorkSite.weldaVo.imFolderAttributeID)int.Parse(paramNode.Attributes["attribute"].Value);
				string val = paramNode.Attributes["value"].Value;
				if (!parameters.Contains(attributeID))
				{
					parameters.Add(attributeID, val);
				}
			}
		}

#region Check-In Post Processing

		/// <summary>
		/// Runs after a command finishes. Starts check-in monitoring, then, if the command set the
		/// refresh flag, updates the rows of the selected objects and deletes rows whose objects
		/// were removed, before refreshing the grid.
		/// </summary>
		private void RefreshSelectedItems()
		{
            CheckinProcess(_wsContexts);

            // The refresh flag is a boolean context item; when it is missing or false, only the
            // check-in monitoring and the grid refresh run.
            object refreshImObjects = _wsContexts.Item("IManExt.Refresh");
            if (refreshImObjects != null && (bool)refreshImObjects)
            {
                object selectedObjects = _wsContexts.Item("SelectedIManObjects");
                WorkSiteDataSet.WSMinerDataTable combinedResult = workSiteDataSet.WSMiner;
                WSDataAdapter.Update(ref combinedResult, selectedObjects, null);

                // Remove any Non-exisitent IManObjects
                string[] idRemoved = _wsContexts.Item(WSContextItems.g_bstrRemovedIManObjectIDs) as string[];
                // The removed IDs are taken out of the contexts before the rows are deleted, so a
                // later refresh does not process them again.
                if (idRemoved != null && idRemoved.Length > 0)
                {
                    _wsContexts.Remove(WSContextItems.g_bstrRemovedIManObjectIDs);
                    WSDataAdapter.Delete(ref combinedResult, idRemoved);
                }
            }

            wsGridControl.RefreshGrid();
		}

		/// <summary>
		/// Passes the processes and documents named by the command's context items to
		/// `CheckinDocument` for monitoring.
		/// </summary>
		private void CheckinProcess(WSContextItems cntItems)
		{
			try
			{
                // Monitor the processes holding open documents
                try
                {
                    // Each monitor call has its own try, so a failure in one still lets the other
                    // two run.
                    CheckinDocument.MonitorProcess((object[])cntItems.Item("iManExt.MonitorProcessesHoldingOpenDocs"));
                }
                catch { }

				// Monitor the documents that was opened for editing , write-protected or read-only
				try
				{
					CheckinDocument.MonitorOpenDocuments((object[])cntItems.Item("iManExt.MonitorOpenDocs"));
				}
				catch { }

				// Monitor the Readonly documents  in Background
				try
				{
					CheckinDocument.MonitorReadOnlyProcesses((object[])cntItems.Item("iManExt.MonitorProcessesHoldingReadOnlyOpenDocs"));
				}
				catch { }
				
			}
			catch { }
		}
#endregion Check-In Post Processing

		#region AttributeSelection Handling
		
		/// <summary>
		/// Replaces the session's default attribute selections with the profile attribute list from
		/// the contexts. When that list holds the document number, the combined number-and-version
		/// attribute is added as well.
		/// </summary>
		private void SetAttributeSelections()
		{
			if (bUseAttributeSelections)
			{
				Com.Jaldenex.WorkSite.weldaVo.IManAttributeSelections attributeSelections = 
                    (_wsContexts.GetIManSession() as Com.Jaldenex.WorkSite.weldaVo.INRTSession).DefaultAttributeSelections
                    as Com.Jaldenex.WorkSite.weldaVo.IManAttributeSelections;

				// Clearing first stops attributes from an earlier search from carrying over.
				attributeSelections.Clear();

				// Get list of profile Ids
				List<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID> profileIDs = _wsContexts.Item("WeldaVo.ProfileList") as List<Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID>;
				foreach (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID Id in profileIDs)
				{
					attributeSelections.Add(Id);
				}

                // `Find` returns the matching ID, or the enum's default value when none matches.
                // Comparing the result with `imProfileDocNumber` decides whether the combined
                // attribute is added.
                int index = (int)profileIDs.Find((id) => id == imProfileAttributeID.imProfileDocNumber);
                if(index == (int)imProfileAttributeID.imProfileDocNumber)
                    attributeSelections.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileDocNumAndVer);
			}
		}

		/// <summary>
		/// For every session of the DMS, clears the default attribute selections and turns
		/// optimised attribute selection off. Sessions that do not support the newer session
		/// interface are skipped for the second step.
		/// </summary>
		private void ClearAttributeSelections()
		{
			if (bUseAttributeSelections)
			{
				// The null check covers only clearing the selections; the cast below simply gives
				// null for a null session.
				foreach(object session in (_wsContexts.GetIManDMS() as Com.Jaldenex.WorkSite.weldaVo.INRTDMS).Sessions)
				{
					if (session != null)
					{
						(((Com.Jaldenex.WorkSite.weldaVo.INRTSession)session).DefaultAttributeSelections as Com.Jaldenex.WorkSite.weldaVo.INRTAttributeSelections).Clear();
					}

					Com.Jaldenex.WorkSite.weldaVo.IManSession5 sess = session as Com.Jaldenex.WorkSite.weldaVo.IManSession5;
					if (sess != null)
					{
						sess.UseOptimizedAttributeSelection = false;
					}
				}
			}
		}

		/// <summary>
		/// Turns optimised attribute selection on or off for every DMS session that supports it.
		/// The worker turns it on before a search and off afterwards.
		/// </summary>
		private void  EnableAttbributeSelections(bool bEnableOrDisable)
		{
			if (bUseAttributeSelections)
			{
				foreach(Com.Jaldenex.WorkSite.weldaVo.INRTSession session in (_wsContexts.GetIManDMS() as Com.Jaldenex.WorkSite.weldaVo.INRTDMS).Sessions)
				{
					Com.Jaldenex.WorkSite.weldaVo.IManSession5 iSess = session as Com.Jaldenex.WorkSite.weldaVo.IManSession5;
					if (iSess != null)
					{
						iSess.UseOptimizedAttributeSelection = bEnableOrDisable;
					}
				}
			}
		}

		/// <summary>
		/// Gets UseAttributeSelection value from registry
		/// </summary>
		/// <returns>true if UseAttributeSelection is 1 else false</returns>
		private bool UseAttributeSelections()
		{
			// Defaults to 1 (enabled) when the key or the value is missing, so the feature is off
			// only when the value exists and is not 1.
			int AttributeSelection = 1;

			RegistryKey regKey = Registry.LocalMachine.OpenSubKey( @"Software\Jaldenex\WorkSite\8.0\Common\Options",false);
			if (regKey != null)
			{
				// The value is unboxed as an int, so it must be stored as a DWORD.
				AttributeSelection = (int)regKey.GetValue( "UseAttributeSelections", AttributeSelection );
			}

			return (AttributeSelection == 1);
		}

		#endregion AttributeSelection Handling

        #region IKeptForm

        /// <summary>
        /// Tells the form keeper that this form is the search-type window.
        /// </summary>
        SearchFormKeeper.WorkSiteSearchType IKeptForm.WorkSiteSearchType
        {
            get { return SearchFormKeeper.WorkSiteSearchType.SEARCH; }
        }

        /// <summary>
        /// Raised by an express search so the keeper can open the other search window with the
        /// given text.
        /// </summary>
        public event EventHandler SwitchToOtherSearch;

        #endregion IKeptForm

        #region IUnManagedWSForm
        /// <summary>
        /// The keeper created in the constructor, which tracks this form for the hosting code.
        /// </summary>
        public SearchFormKeeper Keeper
        {
            get
            {
                return _keeper;
            }
        }

        /// <summary>
        /// Saves the default databases, asks any running search to cancel, and waits, polling every
        /// 500 ms, until `CanShutDown` allows it. It then closes the form. Exceptions are
        /// swallowed, and the result is true whatever happens.
        /// </summary>
        public bool ShutDown()
        {
            try
            {
                if (_wsContexts != null)
                {
                    IManSession session = _wsContexts.GetIManSession();

                    if (session != null && wsSearchPane != null)
                    {
                        // Save default databases
                        wsSearchPane.SaveDefaultDatabases(session);
                    }
                }

                // Only cancellation is requested here; the loop below waits for the worker to
                // actually stop.
                if (backgroundWorker != null && backgroundWorker.IsBusy)
                {
                    this.backgroundWorker.CancelAsync();
                }

                // `DoEvents` lets the worker's completion and any command's end event run. Without
                // it, `CanShutDown` would keep returning false.
                while (!CanShutDown())
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(500);
                }

                // Close should be called from UI thread, otherwise types in the DLL can't be
                // initialized unless explicitly invoked. The Close method fires the closing event.
                this.Close();
            }
            catch (System.Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// False while a command runs, set by the command manager's begin and end events.
        /// </summary>
        private bool bCanbeShutDown = true;
        /// <summary>
        /// True only when no search is running, no command is executing, and the query builder and
        /// query box both report that they can shut down.
        /// </summary>
        public bool CanShutDown()
        {
            if ((backgroundWorker != null && backgroundWorker.IsBusy) ||
                (!bCanbeShutDown) ||
                (!wsSearchPane.GetQBCanShutdown()) ||
                (!wsSearchPane.GetQueryBoxCanShutdown())
                )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Raised after preferences change so the hosting code can reload its settings.
        /// </summary>
        public event EventHandler RefreshSettings;
        #endregion IUnManagedWSForm


        /// <summary>
        /// Opens the IUS page through the search pane.
        /// </summary>
        private void toolStripButtonIUS_ButtonClick(object sender, EventArgs e)
        {
            this.wsSearchPane.OpenIUS();
        }

		#region void wsReadingPaneControl_QueryBuilderExpandingEvent(object sender, EventArgs e)
		/// <summary>
		/// Toggles the query builder from the reading pane, the same action the grid raises.
		/// </summary>
		private void wsReadingPaneControl_QueryBuilderExpandingEvent(object sender, EventArgs e)
		{
          	this.wsSearchPane.ToggleQueryBuilder();
		}
		#endregion

        /// <summary>
        /// Toggles the query builder when the grid asks to expand it.
        /// </summary>
        private void wsGridControl_QueryBuilderExpandingEvent(object sender, EventArgs e)
        {
          	this.wsSearchPane.ToggleQueryBuilder();
        }

        #endregion Utils.cs

        #region IWESInterface

        /// <summary>
        /// Brings the window to the foreground once its handle exists.
        /// </summary>
        public void BringAppToFront()
        {
            if (this.Handle != IntPtr.Zero)
            {
                WIN32.SetForegroundWindow(this.Handle);
            }
        }

        /// <summary>
        /// Refreshes one document from the server, updates its row in the bound table and redraws
        /// it in the grid, then releases the caller's COM reference. Errors are swallowed, and a
        /// failure partway through skips the release.
        /// </summary>
        public void RefreshDocuments(object objDocument)
        {
            try
            {
                // Refresh selected Object
                (objDocument as IManDocument).Refresh();

                // `WSDataAdapter.Update` takes an array of objects, so the single document is
                // wrapped in a one-element array.
                object[] docs = new object[1];
                docs[0] = objDocument;

                WorkSiteDataSet.WSMinerDataTable combinedResult = workSiteDataSet.WSMiner;

                WSDataAdapter.Update(ref combinedResult, docs, null);

                wsGridControl.RefreshUnboundedObject(docs[0] as IManObject);

                // Release the passed In COM object
                Marshal.ReleaseComObject(objDocument);

            }
            catch { }
        }

        /// <summary>
        /// Clears the search pane's default databases.
        /// </summary>
        public void ClearDefaultDatabases()
        {
            wsSearchPane.ClearDefaultDatabases();
        }

        /// <summary>
        /// Switches the context to a new session and starts a search scoped to the given object.
        /// The session entries are replaced first, then `InitializeVariables` runs again so the
        /// controls use the new session. A non-IManObject scope stops after the session switch.
        /// </summary>
        public void SearchScope(object imanObject, object imanSession)
        {
            try
            {
                // The old session entries are removed before the new ones are added, so each key
                // holds only the new session.
                RemoveSessions();
                AddNewSession(imanSession);

                this.wsSearchPane.Session = imanSession as IManSession;

                IManObject imanObjec = imanObject as IManObject;

                if (imanObjec == null)
                    return;

                InitializeVariables();

                this.wsSearchPane.SearchWithinScope(imanObjec, string.Empty);
            }
            catch { }
        }

        /// <summary>
        /// Stores the session under three keys: as a one-element NRTSession array, as an
        /// IManSession and as the raw object.
        /// </summary>
        private void AddNewSession(object imanSession)
        {
            try
            {
                NRTSession[] sessions = new NRTSession[] { imanSession as NRTSession };
                _contexts.Add("SelectedNRTSessions", sessions);

                IManSession imanSession1 = imanSession as IManSession;
                _contexts.Add("SelectedIManSession", imanSession1);

                _contexts.Add("NRTSession", imanSession);
            }
            catch{}
        }

        /// <summary>
        /// Each removal has its own try, so a failed removal does not stop the others.
        /// </summary>
        private void RemoveSessions()
        {
            try
            {
                _contexts.Remove("NRTSession");
            }
            catch { }
            try
            {
                _contexts.Remove("SelectedNRTSessions");
            }
            catch { }
            try
            {
                _contexts.Remove("SelectedIManSession");
            }
            catch { }
        }

        #endregion IWESInterace

        /// <summary>
        /// Delegate matching `ShutDown`'s signature, for calling it through a delegate such as a
        /// marshalled UI-thread call.
        /// </summary>
        public delegate bool ShutDownDelegate();
        // Class WSMinerForm - END
    }
}
