// The constructor, InitializeComponent and Initialize of FilingToolbar (the filing pane), and the members the
// explorer and mail wrappers and EMMAutomation call on it. The pane's search box, the
// File button, the database, search and recent-search buttons and the filing-option panel are made here; the command
// buttons are added by AddCommandsToFilingToolbar from the command list.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Microsoft.Office.Core;
using weldaVo.Worksite.Common.EmailAssist;

namespace DalvaVel
{
    /// <summary>The pane's registered ActiveX class: Outlook's task-pane factory creates it by this ProgID.</summary>
    [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.ProgId("DalvaVel.FilingToolbar")]
    public partial class FilingToolbar
    {
        public FilingToolbar()
        {
            InitializeComponent();
            this.Disposed += new EventHandler(FilingToolbar_Disposed);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_oTextBoxX1 = new TextBoxX();
            this.buttonXLanguages = new ButtonX();
            this.buttonItemAnyLanguages = new ButtonItem();
            this.idFile = new ButtonX();
            this.m_bFileNewEMail = new CheckBox();
            this.m_idDB = new ButtonX();
            this.m_idDB2 = new ButtonX();
            this.m_idSearch = new ButtonX();
            this.m_idRecentSearch = new ButtonX();
            this.m_oclearbutton = new ButtonX();
            this.itemPanel1 = new ItemPanel();
            this.m_picSuggestion = new PictureBox();
            this.m_picFiledEmail = new PictureBox();
            this.m_oCMDatabase = new ContextMenuStrip(this.components);
            this.m_oCMRecentSearches = new ContextMenuStrip(this.components);
            this.m_oWhereFiled = new ContextMenuStrip(this.components);
            this.m_oCMSSecurity = new ContextMenuStrip(this.components);
            this.m_oCMAdvTree = new ContextMenuStrip(this.components);
            this._toolTip = new ToolTip(this.components);
            this.formsToolTip = new ToolTip(this.components);
            this.m_TooltipSug = new ToolTip(this.components);
            this.m_oTimer = new System.Windows.Forms.Timer(this.components);
            this.m_oTreeTimer = new System.Windows.Forms.Timer(this.components);
            this.m_oTaskPaneResizeTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();

            Size small = SystemInformation.SmallIconSize;
            this.m_oTextBoxX1.Location = new Point(2, 2);
            this.m_oTextBoxX1.Size = new Size(220, 20);
            this.m_oTextBoxX1.ButtonCustom.Visible = true;
            this.m_oTextBoxX1.ButtonCustom.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.drop, small).ToBitmap();
            this.m_oTextBoxX1.ButtonCustom2.Visible = false;
            this.m_oTextBoxX1.Name = "m_oTextBoxX1";
            this.m_oTextBoxX1.TextChanged += new EventHandler(TextBoxX1_TextChanged);
            this.m_oTextBoxX1.KeyUp += new KeyEventHandler(TextBoxX1_KeyUp);
            this.m_oTextBoxX1.KeyDown += new KeyEventHandler(m_oTextBoxX1_KeyDown);
            this.m_oTextBoxX1.GotFocus += new EventHandler(TextBoxX1_GotFocus);
            this.m_oTextBoxX1.LostFocus += new EventHandler(TextBoxX1_LostFocus);
            this.m_oTextBoxX1.DoubleClick += new EventHandler(TextBoxX1_DoubleClick);
            this.m_oTextBoxX1.MouseUp += new MouseEventHandler(TextBoxX1_MouseUp);
            this.m_oTextBoxX1.MouseHover += new EventHandler(TextBoxX1_MouseHover);
            this.m_oTextBoxX1.Resize += new EventHandler(textBoxX1_Resize);
            this.m_oTextBoxX1.Click += new EventHandler(textBoxX1_Click);

            this.m_oclearbutton.Size = small;
            this.m_oclearbutton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.clear_on, small).ToBitmap();
            this.m_oclearbutton.Visible = false;

            this.buttonXLanguages.Size = new Size(small.Width + 14, 20);
            this.buttonXLanguages.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.search_language, small).ToBitmap();
            this.buttonXLanguages.SubItems.Add(this.buttonItemAnyLanguages);
            this.buttonItemAnyLanguages.Click += new EventHandler(buttonItemAnyLanguages_Click);
            this.buttonXLanguages.Leave += new EventHandler(buttonXLanguages_Leave);
            this.buttonXLanguages.LocationChanged += new EventHandler(buttonXLanguages_LocationChanged);
            this.buttonXLanguages.PopupOpen += new EventHandler(buttonXLanguages_PopupOpen);
            this.buttonXLanguages.KeyUp += new KeyEventHandler(buttonXLanguages_KeyUp);

            this.m_lblResize.Size = new Size(6, 20);
            this.m_lblResize.Cursor = Cursors.SizeWE;
            this.m_lblResize.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.Resize1, small).ToBitmap();
            this.m_lblResize.MouseDown += new MouseEventHandler(ResizeToolbar_MouseDown);
            this.m_lblResize.MouseMove += new MouseEventHandler(ResizeToolbar_MouseMove);
            this.m_lblResize.MouseUp += new MouseEventHandler(ResizeToolbar_MouseUp);
            this.m_lblResize.MouseHover += new EventHandler(m_lblResize_MouseHover);

            this.idFile.Size = new Size(60, 20);
            this.idFile.Click += new EventHandler(FileAction_Click);

            this.m_bFileNewEMail.Size = new Size(80, 20);
            this.m_bFileNewEMail.Visible = false;
            this.m_bFileNewEMail.CheckStateChanged += new EventHandler(FileNewEMail_CheckStateChanged);

            this.m_idDB.Size = new Size(small.Width + 14, 20);
            this.m_idDB.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.Database, small).ToBitmap();
            this.m_idDB.Click += new EventHandler(ShowDBOptions);
            this.m_idDB2.Visible = false;
            this.m_idDB2.Click += new EventHandler(Database_Click);
            this.m_idSearch.Size = new Size(small.Width + 14, 20);
            this.m_idSearch.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.SearchWorkspacesDropDown, small).ToBitmap();
            this.m_idRecentSearch.Size = new Size(small.Width + 14, 20);
            this.m_idRecentSearch.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.search_recent, small).ToBitmap();
            this.m_idRecentSearch.Click += new EventHandler(RecentSearch_Click);
            this.m_idRecentSearch.PopupOpen += new EventHandler(RecentSearch_PopupOpen);

            this.itemPanel1.Size = new Size(200, 22);
            this.m_picSuggestion.Size = small;
            this.m_picSuggestion.Visible = false;
            this.m_picSuggestion.MouseHover += new EventHandler(m_picSuggestion_MouseHover);
            this.m_picFiledEmail.Size = small;
            this.m_picFiledEmail.Visible = false;
            this.m_picFiledEmail.MouseHover += new EventHandler(FiledEmail_MouseHover);

            this.m_oTimer.Interval = 500;
            this.m_oTimer.Tick += new EventHandler(Timer_Tick);
            this.m_oTreeTimer.Interval = 500;
            this.m_oTreeTimer.Tick += new EventHandler(TreeTimer_Tick);
            this.m_oTaskPaneResizeTimer.Interval = 500;
            this.m_oTaskPaneResizeTimer.Tick += new EventHandler(TaskPaneResizeTimer_Tick);

            this.Controls.AddRange(new Control[] { this.m_oTextBoxX1, this.buttonXLanguages, this.m_lblResize, this.idFile, this.m_bFileNewEMail,
                this.itemPanel1, this.m_idDB, this.m_idSearch, this.m_idRecentSearch, this.m_picSuggestion, this.m_picFiledEmail, this.m_oclearbutton });
            this.Name = "FilingToolbar";
            this.Size = new Size(TOOLBAR_SIZE, 26);
            this.Resize += new EventHandler(FilingToolbar_Resize);
            this.MouseMove += new MouseEventHandler(FilingToolbar_MouseMove);
            this.MouseLeave += new EventHandler(FilingToolbar_MouseLeave);
            this.ResumeLayout(false);
        }

        /// <summary>The pane of an explorer window.</summary>
        public void Initialize(ExplorerWrapper explorerWrapper, Debug log, DMS dms, CommandBar filingBar, RegistryHandler registry, IntPtr hWnd, Connect cnt)
        {
            m_oExplorerWrapper = explorerWrapper;
            m_bNewEmail = false;
            m_bReadEmail = false;
            InitializeCommon(log, dms, filingBar, registry, hWnd, cnt);
        }

        /// <summary>The pane of a mail's inspector: a new mail when it is not sent yet, else a read mail.</summary>
        public void Initialize(MailItemWrapper mailItemWrapper, Debug log, DMS dms, CommandBar filingBar, RegistryHandler registry, IntPtr hWnd, Connect cnt)
        {
            m_oMailItemWrapper = mailItemWrapper;
            m_oMailItem = mailItemWrapper != null ? mailItemWrapper.MailItem : null;
            m_bNewEmail = m_oMailItem != null && !m_oMailItem.Sent;
            m_bReadEmail = m_oMailItem != null && m_oMailItem.Sent;
            if (m_bNewEmail)
                m_bFileNewEMail.Visible = true;
            InitializeCommon(log, dms, filingBar, registry, hWnd, cnt);
        }

        private void InitializeCommon(Debug log, DMS dms, CommandBar filingBar, RegistryHandler registry, IntPtr hWnd, Connect cnt)
        {
            m_Log = log;
            m_oLog = log;
            m_oDms = dms;
            m_oFilingBar = filingBar;
            m_oRegistry = registry;
            m_hwndExplorer = hWnd;
            _cnt = cnt;
            m_nOutlookVersion = cnt != null ? cnt.Version : 0;
            m_oEfsWrapper = Connect.GetZalneLioWrapper();
            GetOffSiteMode();
            // The command manager with the client's filing-toolbar command list, as FilingTree makes it: the File button,
            // the filing options and the toolbar's buttons and menus come from it (InitializeTreeControl).
            m_oCmdMgr = (Com.Jaldenex.Worksite.iManExt.ICommandMgr)CreateObjectUsingCLSID(new Guid("62f8ccf0-3c71-11d2-8b38-00a0c970a730"));
            m_oCmdMgr?.Load("HKLM\\Software\\Jaldenex\\WorkSite\\8.0\\EMM\\FilingToolbar\\");
            InitializeTreeControl();
            InitializeEx(hWnd, hWnd);
            InitializeSearchLanguages();
            m_oFilingTree = new FilingTree();
            m_oFilingTree.Initialize(m_Log, m_hwndExplorer, this);
            ResizeToolbar();
        }

        /// <summary>Shows (true) or hides the buttons only a new mail has, as an inline reply opens or closes.</summary>
        public void AdjustToolBarPositions(bool bShowAll)
        {
            m_bInlineResponse = bShowAll;
            foreach (object oCtrl in m_oButtonsNewEmail)
            {
                Control control = oCtrl as Control;
                if (control != null)
                    control.Visible = bShowAll;
                BaseItem item = oCtrl as BaseItem;
                if (item != null)
                    item.Visible = bShowAll;
            }
            m_bFileNewEMail.Visible = bShowAll || m_bNewEmail;
            ResizeToolbar();
        }

        /// <summary>Adds the new-mail filing options (for an inline reply in an explorer's pane).</summary>
        public void AddNewEMailCommands()
        {
            m_bInlineResponse = true;
            int nLeft = LoadFilingOptions(ToolbarContainer.NewEmailWindow);
            SetDefaultFilingOptions(true, m_oRegistry.getDefaultFilingOptions(ToolbarContainer.NewEmailWindow));
            UpdateButtonControls();
        }

        /// <summary>The databases the search uses (names as the sessions give them).</summary>
        public void SetDatabases(object[] databaseNames)
        {
            if (databaseNames == null || databaseNames.Length == 0)
                return;
            m_strDBs.Clear();
            foreach (object name in databaseNames)
            {
                string strDB = GetDBName(Convert.ToString(name));
                if (strDB.Length > 0)
                    m_strDBs.Add(strDB);
            }
            ShowDBToolTip();
            m_strPrevText = "";
        }

        public bool MOVE { get { return Get_Delete(); } }
        public bool FILE_AS_PRIVATE { get { return Get_Private(); } }
        public bool PRINT { get { return Get_Print(); } }
        public bool APPROVED_EMAIL { get { return m_oApprove != null && m_oApprove.Checked; } }
        public bool DOCKET { get { return m_oDocket != null && m_oDocket.Checked; } }

        /// <summary>The DMS folder picked in the pane.</summary>
        public IManFolder SelectedFolder { get { return m_oSelectedFolder; } }

        /// <summary>Outlook's table view the pane gives the focus back to.</summary>
        public string TableView { get { return m_sTableView; } }

        /// <summary>The search box looks for workspaces (else for folders).</summary>
        public bool SearchWorkspace { get { return m_bSearchWorkspace; } }
    }
}
