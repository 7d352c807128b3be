// The fields, constants and small members of FilingToolbar (the filing pane); the pane's code in FilingToolbar*.cs
// reads and sets them. Types follow the same fields of FilingTree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using weldaVo.Worksite.Common.EmailAssist;

namespace DalvaVel
{
    public partial class FilingToolbar
    {
        private const int TOOLBAR_SIZE = 600;
        private const int MIN_SIZE = 200;
        private const Int32 BROWSE_LOCATION = 32;
        public const Int32 LISTVIEW_HEIGHT_MAX = 15;
        public const Int32 LISTVIEW_MAX_RESULTS = 50;
        private const string SIBLING_WINDOW_CLASS = "rctrl_renwnd32";
        private const string m_strNamedPropId = "{00020329-0000-0000-C000-000000000046}";
        /// <summary>Menu buttons for at most this many attachments (the value is also Outlook 2010's major version, which the pane compares it with).</summary>
        private const int maxAttachmentsCount = 14;

        // the pane's names of the filing commands, set from the command list as the buttons are made
        private static string s_strCopyEmail = "Copy Email";
        private static string s_strMoveEmail = "Move Email";
        private static string s_strCopyFolder = "Copy Folder";
        private static string s_strMoveFolder = "Move Folder";
        private static string s_strProperties = "Properties";
        private static string s_strRefresh = "Refresh";
        private static string s_strSaveAttachments = "Save Attachments";
        private static string s_strSearchWorkspace = "Search Workspace";
        private static string s_strWhereFiled = "Where Filed";
        private static string s_strEMail = "EMail";

        /// <summary>The explorer and mail item wrapper of the pane that is active.</summary>
        internal static ExplorerWrapper ActiveExplorerWrapper;
        internal static MailItemWrapper ActiveMailItemWrapper;

        private System.ComponentModel.IContainer components = null;
        private Connect _cnt = null;
        private Debug m_Log = null;
        private Debug m_oLog;
        private DMS m_oDms = null;
        private IManDMS m_oOffSiteDMS = null;
        private OffsiteLocalDMS m_oOffsiteLocalDMS = new OffsiteLocalDMS();
        private RegistryHandler m_oRegistry = null;
        private ExplorerWrapper m_oExplorerWrapper = null;
        private MailItemWrapper m_oMailItemWrapper = null;
        private zalneLioWrapper m_oEfsWrapper = null;
        private MailItem m_oMailItem = null;
        private Inspector m_oInspector = null;
        private Redemption.SafeMailItem m_oSafeMail;
        private Redemption.SafeMailItem m_oSafeMailItem;
        private Redemption.MAPIUtils m_mapiUtils;
        private CommandBar m_oFilingBar;
        private CommandBarButton m_oFilingControl = null;
        private Com.Jaldenex.Worksite.iManExt.ICommandMgr m_oCmdMgr;
        // the context the pane's commands are given (InitializeContextItems fills it)
        private Com.Jaldenex.Worksite.iManExt.ContextItems m_oContext = new Com.Jaldenex.Worksite.iManExt.ContextItems();
        private FilingTree m_oFilingTree = null;
        private WindowsHook m_oWindowsHook = new WindowsHook();
        internal IManFolder m_oSelectedFolder = null;
        internal Hashtable m_oSelNode = null;
        private List<Hashtable> m_htSuggestions = null;
        private List<Hashtable> m_htRecentFolders = null;
        private List<IManFolder> m_listSuggestions = null;
        private List<IManFolder> m_listRecentFolders = null;
        private Hashtable[] htTooltipResults = null;
        private ToolbarContainer m_windowType;

        // controls
        internal TextBoxX m_oTextBoxX1;
        private ButtonX idFile;
        internal CheckBox m_bFileNewEMail;
        private ButtonX m_refresh;
        private ButtonX m_idDB;
        private ButtonX m_idDB2;
        private ButtonX m_idSearch;
        private ButtonX m_idRecentSearch;
        private ButtonX m_Actions;
        private ButtonX m_help;
        private ButtonX m_oSaveAttachments;
        private ButtonItem m_oWhereFiledBtn;
        private ButtonX m_oActiveButtonX;
        private ButtonX buttonXLanguages;
        private ButtonItem buttonItemAnyLanguages;
        private ButtonItem m_oActiveButton;
        private ButtonItem m_oApprove;
        private ButtonItem m_oDocket;
        private ButtonItem m_oFileAsPrivate;
        private ButtonItem m_oFileDelete;
        private ButtonItem m_oFilePrint;
        private ItemPanel itemPanel1;
        private Label m_lblResize = new Label();
        private PictureBox m_picFiledEmail;
        internal PictureBox m_picSuggestion;
        internal ButtonX m_oclearbutton;
        private ContextMenuStrip m_oCMDatabase;
        private ContextMenuStrip m_oCMRecentSearches;
        private ContextMenuStrip m_oWhereFiled;
        private ToolTip _toolTip;
        private ToolTip formsToolTip;
        private ToolTip toolTipDelete;
        private ToolTip toolTipFileTo;
        private ToolTip m_TooltipSug;
        private Control _control;
        private Control _currentToolTipControl;
        private System.Windows.Forms.Timer m_oTimer;
        private System.Windows.Forms.Timer m_oTreeTimer;
        private System.Windows.Forms.Timer m_oTaskPaneResizeTimer;
        private EMMPanel.SubclassedWindow _subclassFilingTaskPane;
        private ButtonX m_searchWorkspaces;
        private ButtonX m_Properties;
        private ButtonX m_InsertWSAttachment;
        private ButtonX m_EMDeskSiteHelp;
        private ButtonX m_CustomFileCommand;
        private ButtonX m_CustomFileCommand2;
        private ContextMenuStrip m_oCMSSecurity;
        private ContextMenuStrip m_oCMAdvTree;
        /// <summary>The buttons only a new mail (or an inline reply) shows.</summary>
        private ArrayList m_oButtonsNewEmail = new ArrayList();

        // lists
        private ArrayList m_AppModeEnabledCtrls = new ArrayList();
        private ArrayList m_DMSSessEnabledCtrls = new ArrayList();
        private ArrayList m_oButtons = new ArrayList();
        private ArrayList m_oFilingOptions = new ArrayList();
        private ArrayList m_oAttachments = new ArrayList();
        private ArrayList m_oTaskPaneWinsArrayList = new ArrayList();
        private ArrayList m_strDBs = new ArrayList();

        // window handles
        private IntPtr m_hMainWindow = IntPtr.Zero;
        private IntPtr m_hWndEdit = IntPtr.Zero;
        private IntPtr m_hwndExplorer = IntPtr.Zero;
        private IntPtr m_hwndTaskPane = IntPtr.Zero;

        // text
        private string m_selectedLangKey = @"*";
        private string m_sTableView = "";
        private string m_strButtonWidth = "";
        private string m_strDefaultFilingAction = "";
        private string m_strFile = "";
        private string m_strPrevText = "";
        private string m_strSelectAll = WorkSiteEmailManagement.Properties.Resources.DatabaseToolTipAll;
        private string m_strTempDir = System.IO.Path.GetTempPath();
        private string m_strText = "";
        private string msgPath = string.Empty;
        private string _ignoreEmailAddress = "";

        // sizes
        private int m_nEditboxWidth;
        private int m_nFileToLocation = -1;
        private int m_nFileWidth;
        private int m_nMinTBSize = MIN_SIZE;
        private int m_nOutlookVersion;
        private int m_nToolbarSize = TOOLBAR_SIZE;

        // times the buttons last got the focus
        private DateTime dtEMDeskSiteHelpGotFocus;
        private DateTime dtHelpButtonGotFocus;
        private DateTime dtInsertWSAttachmentGotFocus;
        private DateTime dtPropertiesGotFocus;

        // state
        private bool _show;
        private bool _singleClick;
        private bool clickedFileAction;
        private bool previousState;
        private bool searchDocumentTwice;
        private bool toolbarOptionsClicked;
        private bool m_bDoNothing;
        private bool m_bDrag;
        private bool m_bFileSiteSelected;
        private bool m_bGDIIssue;
        private bool m_bInlineResponse;
        private bool m_bReadEmail;
        private bool m_bInsideFocus;
        private bool m_bInsideRelease;
        private bool m_bIsFileSite;
        internal bool m_bNewEmail = false;
        internal bool m_bNoSearch;
        private bool m_bOffSite = false;
        private bool m_bRecentSearchOpen;
        private bool m_bSearchWorkspace = true;
        internal bool m_bSelectedNode;
        private bool m_bSetVisible;
        internal bool m_bSuggestionCalled;
        private bool m_bTextBoxSelect;
        private bool m_bTextboxFocus;
        private bool m_bTreeActive;
        private bool m_bTreeDisplayed;
        internal bool m_bUserSelected;
        private bool m_bUserTyped;
        private bool m_destinationObjectFromAutomation;

        /// <summary>The pane belongs to an inline reply in the reading pane.</summary>
        public bool IsInlineResponse
        {
            get { return m_bInlineResponse; }
        }

        /// <summary>Moniker of the DMS folder the selected email was filed in (empty when none).</summary>
        private string SelectedEmailInWorkSiteFolder { get; set; }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern ushort GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll")]
        private static extern ushort GlobalDeleteAtom(ushort nAtom);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint dwData, IntPtr dwExtraInfo);

        private void GetDMS()
        {
            if (m_oDms == null)
            {
                // As FilingTree: the explorer wrapper first, after refreshing its connected servers;
                // the mail item wrapper only without an explorer.
                if (m_oExplorerWrapper != null)
                {
                    m_oExplorerWrapper.GetConnectedServers();
                    m_oDms = m_oExplorerWrapper.DMS;
                }
                else if (m_oMailItemWrapper != null)
                {
                    m_oDms = (DMS)this.m_oMailItemWrapper.DMS;
                }
            }
        }
    }
}
