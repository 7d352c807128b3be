/*
 * Shows a borderless popup form under the filing toolbar's text box that lists folder search
 * results, filing suggestions and recent filing locations in a two-column tree, and hands the
 * user's choice back to the toolbar. The owning FilingToolbar passes its document-management
 * session, wrappers, registry handler and database list through Initialize, which must run before
 * the search and display methods because they read the fields, timer and log set there. Typed text
 * arrives through AddString; ShowResults then either lists suggestions and recent locations or
 * calls SearchWorkspace, and mouse, keyboard and context-menu handlers turn the selected node into
 * a folder through GetSelectedItem. Several private properties read and write the toolbar's own
 * fields, so the chosen folder, the user-selected flag and the no-search flag are shared with the
 * toolbar rather than kept here.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EMM;
using EMMPanel;
using weldaVo.Worksite.Common.EmailAssist;
using weldaVo.Worksite.Common.EmailAssist.Handles;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using WorkSiteEmailManagement.Properties;
using Exception = System.Exception;
using Debug = weldaVo.Worksite.Common.EmailAssist.Debug;

namespace DalvaVel
{
    /// <summary>
    /// Create the tree view control for showing the search results
    /// </summary>
    public partial class FilingTree : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owning toolbar, set in Initialize and cleared when the form is disposed. Nearly every
        /// handler dereferences it, and the private properties near the end of the class forward
        /// straight to its fields, so no display or selection method can run before Initialize.
        /// </summary>
        FilingToolbar m_oFilingToolbar;
        #region CONSTANTS
        /// <summary>
        /// Reused as a plain number 50 in several places: the result cap in AddToCollection, the
        /// minimum spare width in FilingTree_Load, the lower bound for the stored first-column
        /// width, and the bottom margin subtracted from the explorer client height when
        /// TREE_MAX_HEIGHT is computed.
        /// </summary>
        public const Int32 LISTVIEW_MAX_RESULTS = 50;
        /// <summary>
        /// Also used as a pixel value: Initialize sets the browse arrow picture's height to it.
        /// </summary>
        public const Int32 LISTVIEW_HEIGHT_MAX = 15;
        private const Int32 TIMER_FIRST = 200;
        private const Int32 TIMER_DELAY = 500;
        private const Int32 FORM_MINIMIZED_HEIGHT = 30;
        /// <summary>
        /// Starting limits for dragging the resize handle; Initialize replaces both from the
        /// explorer's client rectangle.
        /// </summary>
        private const Int32 TREE_MAX_HEIGHT_VALUE = 800;
        private const Int32 TREE_MAX_WIDTH_VALUE = 1000;
        private const Int32 OBJECT_GAP = 6;
        private const Int32 FORM_BORDER_GAP = 6; // additional gap of 6 is added
        /// <summary>
        /// Pixel gap between the right edge of the browse box and the right edge of the browse
        /// link, used whenever the link is repositioned.
        /// </summary>
        private const Int32 BROWSE_LOCATION = 32;
        /// <summary>
        /// Baseline DPI. AddTreeImages divides the measured DPI by it to pick an icon strip, e.g.
        /// 144 / 96 = 1.5.
        /// </summary>
        private const int DPI_NORMAL = 96;
        /// <summary>
        /// Created in Initialize. Its Tick handler is attached only when a search interval is
        /// configured, and HideHandles, ShowResults, BeforeExpand and the custom button handler all
        /// stop or disable it before doing their own work.
        /// </summary>
        private System.Windows.Forms.Timer m_oTimer;
        #endregion
        #region Private Variables
        /// <summary>
        /// Width and height caps checked in ResizeTree_MouseMove; they start at the constants and
        /// are recomputed from window rectangles in Initialize.
        /// </summary>
        private int TREE_MAX_HEIGHT = TREE_MAX_HEIGHT_VALUE;
        private int TREE_MAX_WIDTH = TREE_MAX_WIDTH_VALUE;
        /// <summary>
        /// Copied from the toolbar in Initialize. When true, InitializeTreeControl builds no
        /// context menu, and selecting a folder may tick the file-new-email checkbox.
        /// </summary>
        private bool m_bNewEmail = false;
        /// <summary>
        /// Folder currently chosen in the tree. SetObjects copies it to the toolbar, so every path
        /// that changes it and wants the toolbar to know must call SetObjects afterwards.
        /// </summary>
        private IManFolder m_oSelectedFolder = null;
        /// <summary>
        /// Hashtable of the suggestion placed in the toolbar text box by AddResultToFS; null when
        /// no suggestion is pending. Shared with the toolbar through SetObjects.
        /// </summary>
        private Hashtable m_oSelNode = null;
        private IntPtr m_hMainWindow = IntPtr.Zero;
        /// <summary>
        /// Task pane handle, found lazily by GetTaskPaneWindow the first time DisplaySearchResults
        /// needs it.
        /// </summary>
        private IntPtr m_hwndTaskPane = IntPtr.Zero;
        private IntPtr m_hwndExplorer = IntPtr.Zero;
        private IntPtr m_hWndEdit = IntPtr.Zero;
        /// <summary>
        /// Document-management session wrapper. Taken from the toolbar in Initialize or lazily by
        /// GetDMS; searches, moniker lookups and result filtering return early or log when it is
        /// still null.
        /// </summary>
        private DMS m_oDms = null;
        private Debug m_Log = null;
        /// <summary>
        /// Mail item of an open inspector, or null for the explorer. Its presence selects the
        /// e-mail window's stored tree size and the new-email context menu command set, and
        /// Disposed releases it with ReleaseComObject.
        /// </summary>
        private MailItem m_oMailItem = null;
        /// <summary>
        /// Latest text pushed by AddString. AddString and ShowResults both touch it only inside
        /// lock(m_strText), so ShowResults works on a snapshot.
        /// </summary>
        private string m_strText = "";
        /// <summary>
        /// Text of the last search. ShowResults skips the search when the text is unchanged;
        /// GetOffSiteMode and ShowResults clear it so the same text is searched again after a mode
        /// change or after suggestions were shown.
        /// </summary>
        private string m_strPrevText = "";
        private ImageList m_imageList = null;
        private const int CONTROL_WIDTH = 21;
        private const int CONTROL_HEIGHT = 22;
        private const int MIN_SIZE = 200;
        private const int TOOLBAR_SIZE = 600;
        private const int BOX_SIZE = 8;
        private const int RESIZE_HANDLES = 1;
        private int m_nBordersHeight = 2 * SystemInformation.Border3DSize.Height;
        private ElementStyle m_oElementStyle = null;
        private bool m_bTreeDrag = false;
        private Color BOX_COLOR = Color.White;
        /// <summary>
        /// Resize handle labels, one per RESIZE_HANDLES entry (here one). They are created in
        /// InitializeTreeControl, positioned by MoveHandles and ShowHandles, and each label's Tag
        /// holds its index for ResizeTree_MouseMove.
        /// </summary>
        private System.Windows.Forms.Label[] m_lblTreeResize = new System.Windows.Forms.Label[RESIZE_HANDLES];
        private Label m_lblResize = new Label();
        /// <summary>
        /// Both slash kinds act as path separators when typed text is split, so 'abc/def' and
        /// 'abc\def' search the same way.
        /// </summary>
        private char[] m_strDelimiters = new char[2] { '/', '\\' };
        /// <summary>
        /// Context menu attached to the tree; filled from the command manager by
        /// AddTreeContextMenu, and its items are disposed one by one in Disposed.
        /// </summary>
        private ContextMenuStrip m_oCMAdvTree = new ContextMenuStrip();
        private List<IManFolder> m_listSuggestions = null;
        private List<IManFolder> m_listRecentFolders = null;
        /// <summary>
        /// m_htSuggestions and m_htRecentFolders are the lists GetFilingSuggestionsEx and
        /// GetRecentLocationsEx return, so until they are rebuilt a caller receives the previous
        /// results.
        /// </summary>
        private List<Hashtable> m_htSuggestions = null;
        private List<Hashtable> m_htRecentFolders = null;
        /// <summary>
        /// Cursor for each resize handle, indexed the same way as m_lblTreeResize.
        /// </summary>
        private Cursor[] m_arrArrow = new Cursor[] { Cursors.SizeNWSE };
        /// <summary>
        /// Refreshed by GetOffSiteMode before most server calls; decides whether monikers are
        /// resolved through the offsite DMS and how suggestion entries are validated.
        /// </summary>
        private bool m_bOffSite = false;
        /// <summary>
        /// Database names to search, taken from the toolbar. An entry may carry a ' (alias)'
        /// suffix, which SearchWorkspace strips when only one session exists.
        /// </summary>
        private ArrayList m_strDBs = new ArrayList();
        /// <summary>
        /// Business object from the shared wrapper; supplies the recent-location history and is
        /// reset by ClearSuggestions.
        /// </summary>
        private zalneLio.efsBusinessObject m_oEFS;
        private MailItemWrapper m_oMailItemWrapper = null;
        private ExplorerWrapper m_oExplorerWrapper = null;
        private OffsiteLocalDMS m_oOffsiteLocalDMS = new OffsiteLocalDMS();
        private WindowsHook m_oWindowsHook = new WindowsHook();
        private Hashtable[] htTooltipResults = null;
        private System.Windows.Forms.ToolTip m_ToolTipNode;
        /// <summary>
        /// Style a node had before NodeHighlight restyled it. Only one is kept, so the restore in
        /// NodeHighlight is correct only when each highlight is followed by the matching
        /// unhighlight before another node is highlighted.
        /// </summary>
        private ElementStyle oldNodeStyle = null;
        /// <summary>
        /// Last node highlighted by hover or arrow keys; NodeHighlightEx reuses it.
        /// </summary>
        private DevComponents.AdvTree.Node m_oPrevNode = null;
        private IManDMS m_oOffSiteDMS = null;
        /// <summary>
        /// One-pixel labels drawn under the suggestion and recent group headers by UpdateLines.
        /// </summary>
        private Label m_oSuggestionLine = new System.Windows.Forms.Label();
        private Label m_oRecentLine = new System.Windows.Forms.Label();
        /// <summary>
        /// When true, AddResultToFS hides the suggestion marker; AddResultToFS resets it to false
        /// on each completed run.
        /// </summary>
        private bool bFileActionClicked = false;
        /// <summary>
        /// With m_bRecentSearchItem set, SearchSubFolders auto-selects an exact name match;
        /// bAlreadySelected makes that happen only once per search.
        /// </summary>
        private bool m_bRecentSearchItem = false;
        private bool bAlreadySelected = false;
        private RegistryHandler m_oRegistry = null;
        /// <summary>
        /// Group header nodes, null when the group is not shown. SearchWorkspace nulls both, and
        /// UpdateLines hides a separator line whenever its header is null.
        /// </summary>
        private DevComponents.AdvTree.Node m_oSuggestionNode = null;
        private DevComponents.AdvTree.Node m_oRecentNode = null;
        private bool m_bTreeFocus;
        private ICommandMgr m_oCmdMgr;
        /// <summary>
        /// Class ID from which Initialize creates the command manager that supplies the context
        /// menu commands.
        /// </summary>
        private System.Guid CLSID_CommandMgr = new System.Guid("62f8ccf0-3c71-11d2-8b38-00a0c970a730");
        /// <summary>
        /// Time of the last network error box; ShowConnectionError uses it to suppress a second box
        /// within 100 ms.
        /// </summary>
        private DateTime dtLastMesageShown = DateTime.Now;
        /// <summary>
        /// Folders last listed as search results; SearchResults copies them into an object array.
        /// </summary>
        private List<IManFolder> _searchResults;
        private object[] objResuts;
        /// <summary>
        /// Window title searched for when locating the task pane.
        /// </summary>
        private string s_strFilingTaskPane = RegistryHandler.TaskPaneTitle;
        private string s_strRecentLocations = WorkSiteEmailManagement.Properties.Resources.Recent;
        /// <summary>
        /// Also compared against the parent node's Name in TreeContextMenu_Opened to tell whether a
        /// node sits under the suggestions group.
        /// </summary>
        private string s_strFilingSuggestions = WorkSiteEmailManagement.Properties.Resources.Suggest;
        private string m_strSelectAll = WorkSiteEmailManagement.Properties.Resources.DatabaseToolTipAll;
        #endregion
        #region Public Variables
        /// <summary>
        /// Re-read from the registry on each ShowResults; chooses between the full-path tooltip and
        /// the Database/Workspace/Folder tooltip in NodeMouseHover.
        /// </summary>
        private bool m_bShowFullPathOnMouseHover = false;
        private Inspector m_oInspector = null;
        private bool m_bWordEditor = false;
        /// <summary>
        /// Major version parsed in Initialize and passed to ActivateOutlook whenever focus is
        /// handed back.
        /// </summary>
        private int m_nOutlookVersion;
        #endregion 
        /// <summary>
        /// Takes the business object from the shared wrapper, builds the designer controls, then
        /// caches the DPI. m_dRatio is still 0 at this point, so getScaleFactor measures it from a
        /// Graphics of this form.
        /// </summary>
        public FilingTree()
        {
            m_oEFS = Connect.GetZalneLioWrapper().zalneLio;
            InitializeComponent();
            m_dRatio = getScaleFactor();
            // Cleanup runs from the Disposed event rather than from the Dispose override in the
            // designer file.
            Disposed += new EventHandler(FilingTree_Disposed);
        }
      

        /// <summary>
        /// Holds the horizontal DPI (for example 96 or 144), not a ratio; 0 means not yet measured.
        /// </summary>
        private double m_dRatio = 0;


        /// <summary>
        /// Sets column captions and widths when the form first loads. Client and matter captions
        /// come from the DMS custom-field captions when a session is available, otherwise from
        /// resources, and are joined with a hyphen.
        /// </summary>
        void FilingTree_Load(object sender, EventArgs e)
        {
            if (m_oDms == null)
                GetDMS();

            columnHeader1.Text = WorkSiteEmailManagement.Properties.Resources.columnHeaderFilingLocations;
            string strClient = WorkSiteEmailManagement.Properties.Resources.Client;
            string strMatter = WorkSiteEmailManagement.Properties.Resources.Matter;
            if (m_oDms != null)
            {
                strClient = m_oDms.GetCustomCaptionByID(RegistryHandler.Custom1);
                strMatter = m_oDms.GetCustomCaptionByID(RegistryHandler.Custom2);
            }

            columnHeader2.Text = string.Format("{0}-{1}", strClient, strMatter);
            int nCW1 = columnHeader1.Width.Absolute;
            int nCW2 = columnHeader2.Width.Absolute;
            int nWidth = (advTree1).Width;
            // The columns are split 65/35 only when the tree is more than 50 pixels wider than
            // both columns together. Example: a 432-pixel tree with columns of 300 and 150 leaves
            // 432-450 = -18, so the designer widths stay; a 600-pixel tree leaves 150, giving 390
            // and 210.
            if (((nWidth - (nCW1 + nCW2)) > LISTVIEW_MAX_RESULTS)) // minimum width is 50
            {
                double ratio = 0.65 * nWidth;
                int width1 = Convert.ToInt32(ratio);

                nCW1 = width1;
                nCW2 = nWidth - width1;
            }
            // Passed by reference so widths saved in the registry can replace the computed ones;
            // whatever it leaves in nCW1 and nCW2 is applied.
            RegistryHandler.GetFilingToolbarColumnWidth(ref nCW1, ref nCW2);
            columnHeader1.Width.Absolute = nCW1;
            columnHeader2.Width.Absolute = nCW2;
        }

        #region Events
        /// <summary>
        /// Releases the COM mail item and inspector, disposes owned controls and styles, unhooks
        /// handlers and clears references. Any exception is swallowed so disposal of the form
        /// itself goes on.
        /// </summary>
        void FilingTree_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (m_oTimer != null)
                {
                    m_oTimer.Dispose();
                    m_oTimer = null;
                }

                if (m_oMailItem != null)
                {
                    Marshal.ReleaseComObject(m_oMailItem);
                }
                m_oMailItem = null;

                if (m_oInspector != null)
                {
                    Marshal.ReleaseComObject(m_oInspector);
                }
                m_oInspector = null;

                if (m_lblTreeResize != null)
                {
                    for (int i = 0; i < RESIZE_HANDLES; i++)
                    {
                        Label lbl = m_lblTreeResize[i];
                        if (lbl != null)
                            lbl.Dispose();
                    }
                }
                m_arrArrow = null;
                m_lblTreeResize = null;
                m_lblResize.Dispose();

                if (m_oElementStyle != null)
                {
                    m_oElementStyle.Dispose();
                    m_oElementStyle = null;
                }

                if (m_imageList != null)
                {
                    m_imageList.Dispose();
                    m_imageList = null;
                }

                m_oMailItemWrapper = null;
                m_oFilingToolbar = null;
                m_oExplorerWrapper = null;
                m_oEFS = null;

                // m_linkBrowse is nulled inside this block, so a second Disposed event skips the
                // tree and menu teardown instead of touching disposed controls.
                if (m_linkBrowse != null)
                {
                    m_linkBrowse.Click -= new EventHandler(BrowseLocation_LinkClicked);
                    m_linkBrowse = null;
                    

                    // Tree size and first-column width are copied before the tree is disposed, so
                    // AdvTreeWidth, AdvTreeHeight and AdvTreeColumnWidth stay readable afterwards.
                    _advTreeColumnWidth = advTree1.Columns[0].Width;
                    _advTreeHeight = advTree1.Height;
                    _advTreeWidth = advTree1.Width;

                    advTree1.NodeMouseLeave -= new TreeNodeMouseEventHandler(advTree1_NodeMouseLeave);
                    advTree1.NodeMouseHover -= new TreeNodeMouseEventHandler(advTree1_NodeMouseHover);
                    advTree1.ControlAdded -= new ControlEventHandler(advTree1_ControlAdded);
                    advTree1.ControlRemoved -= new ControlEventHandler(advTree1_ControlRemoved);
                    advTree1.SizeChanged -= new EventHandler(advTree1_SizeChanged);
                    m_picBrowse.Dispose();
                    columnHeader1.Dispose();
                    columnHeader2.Dispose();
                    elementStyle1.Dispose();
                    nodeConnector1.Dispose();
                    advTree1.Dispose();
                    advTree1 = null;

                    m_oSuggestionLine.Dispose();
                    m_oRecentLine.Dispose();
                    m_ToolTipNode.Dispose();

                    m_oCMAdvTree.Opened -= new EventHandler(TreeContextMenu_Opened);
                    // Menu items and separators are disposed individually; the Clear that follows
                    // only removes them from the collection.
                    for (int i = 0; i < m_oCMAdvTree.Items.Count; i++)
                    {
                        if (m_oCMAdvTree.Items[i] is ToolStripMenuItem)
                        {
                            ToolStripMenuItem tsmi = (ToolStripMenuItem)m_oCMAdvTree.Items[i];
                            tsmi.Dispose();
                        } 
                        else if (m_oCMAdvTree.Items[i] is ToolStripSeparator)
                        {
                            ToolStripSeparator ts = (ToolStripSeparator)m_oCMAdvTree.Items[i];
                            ts.Dispose();
                        }
                    }
                    m_oCMAdvTree.Items.Clear();
                    m_oCMAdvTree.Dispose();
                }

                this.Load -= new System.EventHandler(this.FilingTree_Load);
                
                oldNodeStyle = null;
                
                m_oPrevNode = null;
                m_oSuggestionNode = null;
                m_oRecentNode = null;
            }
            catch (Exception)
            {
            }
        }
        #endregion Events

        /// <summary>
        /// Loads the tree's icon strip from the install folder, choosing a strip by DPI ratio:
        /// below 1.25 the default ImageList size, 1.25 to 1.5 a 24x24 strip, above 1.5 a 32x32
        /// strip. Example: 120 DPI / 96 = 1.25 selects the large strip at 24 pixels. A failure is
        /// logged and the tree stays without images.
        /// </summary>
        public void AddTreeImages()
        {
            try
            {
                // Create the image list
                m_imageList = new ImageList();
                /// New Code added to enhance the image in High DPI Settings.
                Size img_Size = m_imageList.ImageSize;
                // Needs m_oRegistry, which Initialize sets before calling this method.
                string dllPath = m_oRegistry.WorksiteInstallPath;
                // Trailing backslashes are removed so the appended relative path does not produce
                // a doubled separator.
                dllPath = dllPath.TrimEnd(new char[] {'\\'});
                double nRatio = getScaleFactor() / DPI_NORMAL;
                
                if (nRatio < 1.25)
                    dllPath = dllPath + "\\iOutlook\\iman_ico.bmp";
                else if (nRatio >= 1.25 && nRatio <= 1.5)
                {
                    dllPath = dllPath + "\\iOutlook\\iman_ico_large.bmp";
                    img_Size.Width = 24;
                    img_Size.Height = 24;
                }
                else if (nRatio > 1.5)
                {
                    dllPath = dllPath + "\\iOutlook\\iman_ico_extra_large.bmp";
                    img_Size.Width = 32;
                    img_Size.Height = 32;
                }
                Bitmap bmp = new Bitmap(dllPath);
                m_imageList.ImageSize = img_Size;
                m_imageList.ColorDepth = ColorDepth.Depth32Bit;
                // AddStrip cuts the bitmap into images whose width equals ImageSize.Width, so the
                // size chosen above must match the strip's tile size. The image indices chosen by
                // GetImageIndexFromFolder and AddItemToTreeViewEx are positions in this strip.
                m_imageList.Images.AddStrip(bmp);

                advTree1.ImageList = m_imageList;
            }
            catch (Exception e)
            {
                m_Log.Add(1, "Exception - " + e.Message, "AddTreeImages");
            }
        }
        /// Initialize the member variables
        public void Initialize(Debug oLog, IntPtr hwndExplorer, FilingToolbar oFilingControlEx)
        {
            string version = RegistryHandler.OutlookVersion;
            m_nOutlookVersion = int.Parse(version.Substring(0, version.IndexOf('.')));
            m_Log = oLog;
            m_hwndExplorer = hwndExplorer;
            m_hWndEdit = m_hwndExplorer;
            m_oFilingToolbar = oFilingControlEx;
            m_oDms = (DMS)m_oFilingToolbar.DMS;
            m_oOffSiteDMS = m_oFilingToolbar.OffsiteDMS as IManDMS;
            // m_hWndEdit first takes the explorer handle and is then overwritten with the
            // toolbar's main window.
            m_hWndEdit = m_oFilingToolbar.MainWindow;
            m_oExplorerWrapper = m_oFilingToolbar.ExplorerWrapper;
            m_oMailItemWrapper = m_oFilingToolbar.MailItemWrapper;
            // The inspector and mail item are taken only when the toolbar has a mail item wrapper
            // and its item is a MailItem; otherwise the form works from the explorer selection.
            if (m_oMailItemWrapper != null)
            {
                if (m_oFilingToolbar.MailItem is MailItem)
                {
                    m_oInspector = m_oFilingToolbar.Inspector;
                    m_oMailItem = (MailItem)m_oFilingToolbar.MailItem;
                }
            }
            m_oRegistry = m_oFilingToolbar.Registry;
            m_bNewEmail = m_oFilingToolbar.m_bNewEmail;
            m_strDBs = m_oFilingToolbar.Databases;

            // The timer is always created because later code stops or disables it unconditionally;
            // only its Tick handler depends on the interval.
            m_oTimer = new System.Windows.Forms.Timer();
            if (RegistryHandler.SearchInterval != 0)
            {
                m_oTimer.Interval = RegistryHandler.SearchInterval;
                m_oTimer.Tick += new EventHandler(this.Timer_Tick);
            }

            // Create the Command Manager object
            object oCmdMgr = CreateObjectUsingCLSID(CLSID_CommandMgr);
            // The created object is cast to the command manager interface; with no object created
            // the cast yields null and no commands are loaded.
            m_oCmdMgr = (ICommandMgr)oCmdMgr;

            if (m_oCmdMgr != null)
            {
                string strPath = "HKLM\\Software\\Jaldenex\\WorkSite\\8.0\\EMM\\FilingToolbar\\";
                m_oCmdMgr.Load(strPath);
            }
            
            // Order matters: images need the registry, and InitializeTreeControl uses the timer,
            // the toolbar text box and the command manager set up above.
            AddTreeImages();
            advTree1.Left = this.Left;
            advTree1.Top = this.Top;
            InitializeTreeControl();

            // The browse box sits directly under the tree at the same width, with the link placed
            // BROWSE_LOCATION pixels in from its right end.
            m_idBrowseLocation.Top = advTree1.Bottom;
            m_idBrowseLocation.Width = advTree1.Width;
            m_idBrowseLocation.Left = advTree1.Left;
            m_linkBrowse.Left = advTree1.Right - BROWSE_LOCATION - m_linkBrowse.Width;
            m_linkBrowse.BringToFront();
            m_linkBrowse.Cursor = Cursors.Hand;
            // The arrow stays hidden until ShowHandles positions it next to the link.
            m_picBrowse.Visible = false;
            m_picBrowse.Cursor = Cursors.Hand;

            m_picBrowse.Click += new EventHandler(BrowseLocation_LinkClicked);
            m_picBrowse.Height = LISTVIEW_HEIGHT_MAX;
            m_ToolTipNode = new System.Windows.Forms.ToolTip();
            m_ToolTipNode.ShowAlways = true;

            // Offsite mode is refreshed before any window measuring or searching.
            GetOffSiteMode();
            RECT rect = new RECT();
            UnManagedMethods.GetClientRect(m_hwndExplorer, ref rect);
            // A negative left edge from the explorer is logged, and the limits are then taken from
            // the toolbar's own client rectangle, each replaced only when it stays positive.
            if (rect.Left < 0)
            {
                m_Log.Add(4,
                "INFO: Filing Toolbar Handle Left on Startup =  " + rect.Left +
                "  Top = " + rect.Top +
                "  Right = " + rect.Right +
                " Bottom = " + rect.Bottom, "DisplaySearchResults");

                UnManagedMethods.GetClientRect(this.m_oFilingToolbar.Handle, ref rect);

                if ((rect.Right - 20) > 0)
                    TREE_MAX_WIDTH = (rect.Right - 20);
                if ((rect.Bottom - LISTVIEW_MAX_RESULTS) > 0)
                    TREE_MAX_HEIGHT = (rect.Bottom - LISTVIEW_MAX_RESULTS);
            }
            else
            {
                // Limits are the client width minus 20 and the client height minus 50. Example: a
                // 1200x900 client area gives TREE_MAX_WIDTH 1180 and TREE_MAX_HEIGHT 850.
                TREE_MAX_WIDTH = (rect.Right - 20);
                TREE_MAX_HEIGHT = (rect.Bottom - LISTVIEW_MAX_RESULTS);
            }
        }

        /// Find the Filing Task Pane window and reposition the search results 
        /// window in the right place
        private void DisplaySearchResults()
        {
            // Places the form one pixel below the task pane, at the text box's left offset. A
            // visible form is only moved; a hidden form first locates the task pane when its
            // handle is unknown, then is shown and brought to the front.
            RECT rect = new RECT();
            System.Drawing.Point pt = new System.Drawing.Point();
            
            if (this.Visible)
            {
                UnManagedMethods.GetWindowRect(m_hwndTaskPane, ref rect);
                pt.X = rect.Left + m_oTextBoxX1.Left;                    
                pt.Y = rect.Bottom + 1;
                this.Location = pt;
                return;
            }
            
            // Lazily finds the pane on first use; GetTaskPaneWindow stores the handle in the field
            // used just below.
            if (m_hwndTaskPane == IntPtr.Zero)
                this.GetTaskPaneWindow();

            UnManagedMethods.GetWindowRect(m_hwndTaskPane, ref rect);
            pt.X = rect.Left + m_oTextBoxX1.Left;
            pt.Y = rect.Bottom + 1;
            this.Location = pt;

            Show(new WindowWrapper(this.Handle));

            this.BringToFront();
            this.Visible = true;
        }


        /// Get the Task Pane window
        private IntPtr GetTaskPaneWindow()
        {
            EnumWindows ew = new EnumWindows();
            IntPtr hPane = IntPtr.Zero;

            // Looks for a command bar window class with the task pane title among the explorer's
            // child windows.
            WindowInfo info = new WindowInfo(IntPtr.Zero, "MsoCommandBar", s_strFilingTaskPane);

            ew.FindWindow(m_hwndExplorer, ref info);

            // Only a found handle is stored; otherwise both fields keep their previous values.
            if (info.Handle != IntPtr.Zero)
            {
                m_hwndTaskPane = info.Handle;
                m_hMainWindow = info.Handle;
            }

            info = null;
            ew = null;

            return hPane;
        }

        /// <summary>
        /// Only turns the timer off, so each tick is followed by no further ticks until other code
        /// enables it again.
        /// </summary>
        private void Timer_Tick(Object sender, EventArgs eArgs)
        {
            try
            {
                m_oTimer.Enabled = false;
            }
            catch (Exception)
            {
            }
        }
        /// AddSortingSupport 
        /// Enable the sorting on ListView control
        public void AddSortingSupport()
        {
            // Sorting is enabled for search results and disabled for the grouped suggestion view,
            // where column sorting would mix group members.
            columnHeader2.SortingEnabled = true;
            columnHeader1.SortingEnabled = true;
            advTree1.Refresh();
        }
        /// RemoveSortingSupport 
        /// Disable the sorting on ListView control
        public void RemoveSortingSupport()
        {
            columnHeader2.SortingEnabled = false;
            columnHeader1.SortingEnabled = false;
            advTree1.Refresh();
        }

        /// Reset the member variables
        public void ResetLocation()
        {
            m_oSelectedFolder = null;
        }

        /// Get the suggestions and recent locations and display it.
        /// User can select the item and press the Enter key/Click to shoose that as 
        /// filing location.
        public void ShowResults(bool bShowSuggestions)
        {
            // Chooses between listing suggestions with recent locations and running a search.
            // Empty text, or bShowSuggestions true, shows the lists; empty text also clears the
            // selection and pushes that to the toolbar. Non-empty text that differs from the last
            // searched text starts SearchWorkspace, while identical text does nothing, so calling
            // twice with 'abc' searches once.
            try
            {
                RemoveSortingSupport();
                // A registry value of 1 turns full-path tooltips on; any other value turns them
                // off.
                m_bShowFullPathOnMouseHover = RegistryHandler.ShowFullPathOnMouseHover() == 1 ? true : false;
                // A hidden form is left alone; only a visible form is refreshed.
                if (this.Visible == false)
                    return;
                ShowHandles();

                String strText = "";
                // Snapshot taken under the same lock AddString uses, so the rest of the method
                // sees one consistent value.
                lock (m_strText)
                {
                    strText = m_strText;
                }

                // The '|' operator evaluates both sides, giving the same result as '||' here.
                if (strText.Length == 0 | bShowSuggestions == true)
                {
                    if (strText.Length == 0)
                    {
                        m_oSelectedFolder = null;
                        m_oSelNode = null;
                        SetObjects();
                    }
                    ShowSuggestionsAndRecentLocations(bShowSuggestions, true, true);
                    // Cleared so that typing the same text again after viewing suggestions still
                    // triggers a search.
                    m_strPrevText = "";
                    return;
                }
                else if (strText != m_strPrevText)
                {
                    m_oTimer.Enabled = false;
                    SearchWorkspace(strText);
                }
            }
            catch
            {
                m_Log.Add(0, "Exception ", "ShowResults");
            }
        }

        /// <summary>
        /// Builds a new object array from _searchResults on each read, one element per folder in
        /// list order; a list of 3 folders gives an array of length 3. When _searchResults is null,
        /// the array from the previous read is returned, or null if none was built.
        /// </summary>
        public object[] SearchResults
        {
            get
            {
                try
                {
                    if (_searchResults != null)
                    {
                        int i = _searchResults.Count;
                        objResuts = new object[i];
                        int j = 0;
                        foreach (IManFolder oFolder in _searchResults)
                        {
                            objResuts[j] = new object();
                            objResuts[j] = (object)oFolder;
                            j++;
                        }
                    }
                }
                catch
                {
                }

                return objResuts;
            }
        }

        /// <summary>
        /// Splits the typed text at the first slash: the first segment is searched across the
        /// selected databases, and the remainder is matched level by level against subfolders by
        /// SearchSubFolders. Returns without searching when there is no DMS or when either wrapper
        /// reports portable mode. The matching nodes are drawn, the found folders become
        /// _searchResults, and the first suitable node may be selected.
        /// </summary>
        public void SearchWorkspace(String strText)
        {
            if (m_oDms == null)
                return;

            // Refreshes the offsite flag first; a mode change also clears m_strPrevText, which is
            // set again just below.
            GetOffSiteMode();
            if (m_oMailItemWrapper != null && m_oMailItemWrapper.IsPortableMode())
                return;

            if (m_oExplorerWrapper != null && m_oExplorerWrapper.IsPortableMode())
                return;

            List<IManFolder> list = null;
            _searchResults = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                m_oRecentNode = null;
                m_oSuggestionNode = null;
                int nResultCount = 0;
                advTree1.Nodes.Sort();

                // Leading separators are dropped, so '/abc' and '\abc' search the same as 'abc'.
                strText = strText.TrimStart(m_strDelimiters);
                m_strPrevText = strText;

                String strTextSearch = strText;
                // Example: 'Smith/Corr/2020' splits into three parts; 'Smith' becomes the
                // top-level search, 'Corr/2020' the child search, and bMultiLevel is set. A single
                // segment such as 'Smith' keeps the whole text as the search.
                string[] strSplits = strText.Split(m_strDelimiters);
                string strChildFolderSearch = "";
                bool bMultiLevel = false;
                if (strSplits.Length > 1)
                {
                    strTextSearch = strSplits[0];
                    bMultiLevel = true;
                    strChildFolderSearch = strText.Substring(strTextSearch.Length + 1);
                }
                
                // When the second segment is exactly '...', as in text such as 'WS\...\Folder'
                // produced from suggestion paths, the child search is dropped, so SearchSubFolders
                // lists every subfolder of each match without filtering.
                if (strSplits.Length > 2)
                {
                    String strFilingSuggestions = strSplits[1];
                    if (strFilingSuggestions == "...")
                    {
                        strChildFolderSearch = "";
                    }
                }

                // Text made only of separators trims to empty and yields zero results without a
                // server call.
                if ((strTextSearch == "") || (strTextSearch == "\\") || (strTextSearch == "/"))
                {
                    nResultCount = 0;
                }
                else
                {
                    // With no databases configured, the session's preferred database is used, with
                    // ' (alias)' appended when more than one session exists, matching the format
                    // stored in m_strDBs.
                    if (m_strDBs.Count == 0)
                    {
                        IManSession oSession = m_oDms.Session;
                        if (oSession != null)
                        {
                            string strDB = oSession.PreferredDatabase.Name;
                            if (m_oDms.Sessions.Count > 1)
                            {
                                strDB = strDB + " (" + oSession.Alias + ")";
                            }
                            m_strDBs.Add(strDB);
                        }
                    }
                    ArrayList arrDBs = new ArrayList();
                    // With one session the alias suffix is cut off one character before '(' and
                    // trimmed. Example: 'Main (srv)' has '(' at index 5, so Substring(0, 4) gives
                    // 'Main'. With several sessions the names keep their suffix.
                    if (m_oDms.Sessions.Count == 1)
                    {
                        for (int i = 0; i < m_strDBs.Count; i++)
                        {
                            string strDB = (string)m_strDBs[i];
                            int nSlash = strDB.IndexOf('(');
                            if (nSlash != -1)
                                strDB = strDB.Substring(0, nSlash - 1);
                            arrDBs.Add(strDB.Trim());
                        }
                    }
                    if (m_oDms.Sessions.Count == 1)
                    {
                        m_oDms.SelectedDatabases = arrDBs;
                    }
                    else
                    {
                        m_oDms.SelectedDatabases = (ArrayList)m_strDBs;
                    }

                    // The language key defaults to '*' when there is no toolbar.
                    string defaultAppLanguages = "*";
                    if (m_oFilingToolbar != null)
                    {
                        defaultAppLanguages = m_oFilingToolbar.getSelectedLanguageKey();
                    }
                    // The toolbar's SearchWorkspace flag chooses a workspace search, which also
                    // receives the offsite flag, or a folder search.
                    if (m_oFilingToolbar.SearchWorkspace)
                        list = m_oDms.SearchWorkspaces(strTextSearch, defaultAppLanguages, m_bOffSite);
                    else
                        list = m_oDms.SearchFoldersEx(strTextSearch, defaultAppLanguages);
                }
                
                if (list != null)
                    nResultCount = list.Count;

                // With no hits, a null list makes ShowResults clear the tree and show the
                // no-results node followed by suggestions, while a non-null empty list shows only
                // the no-results node.
                if (nResultCount == 0)
                {
                    ShowResults(ref list, "Search Results", false);
                    m_Log.Add(4, "SearchWorkspaces returned 0 results for " + strText, "SearchWorkspace");
                    return;
                }


                // The tree is cleared in one update block and rebuilt in a second, so the whole
                // subfolder walk is drawn once at EndUpdate.
                if (bMultiLevel)
                {
                    advTree1.BeginUpdate();
                    advTree1.Nodes.Clear();
                    advTree1.EndUpdate();
                    advTree1.BeginUpdate();
                    // The folders found below the workspaces are the search's result (SearchResults).
                    _searchResults = new List<IManFolder>();
                    // Each top-level match is walked with the remaining path; SearchSubFolders
                    // adds the tree nodes itself and returns the folders matched at the last
                    // level.
                    foreach (IManFolder oFolder in list)
                    {
                        _searchResults.AddRange(SearchSubFolders(null, oFolder, strChildFolderSearch));
                    }
                    advTree1.ExpandLineColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(62);
                    advTree1.EndUpdate();
                    // No node at all means no subfolder matched the remaining path.
                    if (advTree1.Nodes.Count == 0)
                    {
                        ShowNoResults(null, true);
                        return;
                    }

                }
                else
                {
                    ShowResults(ref list, "Search Results", bMultiLevel);
                }
                
                DevComponents.AdvTree.Node oSelNode = null;
                // The first root node is taken, or for a multi-level search its first child, since
                // the root there is the matched workspace rather than a matched subfolder.
                if (advTree1.Nodes.Count > 0)
                {
                    AddSortingSupport();
                    /// SELECT THE FIRST ITEM IN THE TREE VIEW
                    oSelNode = advTree1.Nodes[0];
                    if (bMultiLevel)
                    {
                        if (oSelNode.Nodes.Count > 0)
                            oSelNode = oSelNode.Nodes[0];
                    }
                }

                if (oSelNode != null)
                {
                    // Auto-selection happens only when a search interval is configured. DataKey is
                    // preferred because AddItemToTreeView always stores the folder there; Tag is
                    // the fallback.
                    if (RegistryHandler.SearchInterval != 0)
                    {
                        advTree1.SelectNode(oSelNode, eTreeAction.Keyboard);
                        m_oSelectedFolder = (IManFolder)oSelNode.DataKey;
                        if (m_oSelectedFolder == null)
                            m_oSelectedFolder = (IManFolder)oSelNode.Tag;
                        m_bSelectedNode = true;
                    }
                }
            }
            catch (Exception e)
            {
                m_Log.Add(0, "Exception -  " + e.Message, "SearchWorkspace");
            }
        }

        /// <summary>
        /// Recursive match of a slash-separated path below oParent. The first segment is compared
        /// case-insensitively as a name prefix against oParent's sorted subfolders; a node for
        /// oParent is created on the first match, and the last segment's matches are added under
        /// it, while deeper segments recurse with the remainder. Example: 'co/20' under a workspace
        /// with Correspondence, Contracts and Docs matches the first two and searches each for
        /// '20'. Returns every folder matched at the last level.
        /// </summary>
        List<IManFolder> SearchSubFolders(DevComponents.AdvTree.Node oParentNode, IManFolder oParent, String strSearch)
        {
            List<IManFolder> list = new List<IManFolder>();
            try
            {
                IManFolders oFolders = oParent.SubFolders;
                CManObjectSort oComparer = new CManObjectSort();
                // Sorting is skipped for zero or one subfolder.
                if (oFolders.Count > 1)
                    oFolders.Sort(oComparer);
                // An empty search shows oParent with all its subfolders as children and returns
                // them all.
                if (strSearch == "")
                {
                    AddToCollection3(ref list, ref oFolders);
                    IManFolder oFolder = oParent;
                    AddWorkspaceToTree(oParentNode, ref oFolder, ref list);
                    return list;
                }
                else
                {
                    // With no subfolders, nothing is added for oParent and an empty list is
                    // returned.
                    if (oFolders.Count == 0)
                    {
                        return list;
                    }

                    string[] strSplits = strSearch.Split(m_strDelimiters);
                    string strChildFolderSearch = "";
                    string strSearchFolder = "";
                    string strCurrentFolderName = "";
                    if (strSplits.Length > 1)
                    {
                        strSearchFolder = strSplits[0];
                        strChildFolderSearch = strSearch.Substring(strSearchFolder.Length + 1);
                    }
                    else
                    {
                        strSearchFolder = strSplits[0];
                    }

                    DevComponents.AdvTree.Node treeParent = null;
                    bool bFound = false;
                    foreach (IManFolder oFol in oFolders)
                    {

                        strCurrentFolderName = oFol.Name;
                        // The ignoreCase overload with a null culture compares using the current
                        // culture, so 'corr' matches 'Correspondence'.
                        if (strCurrentFolderName.StartsWith(strSearchFolder, true, null))
                        {
                            bFound = true;
                            // The parent node is created lazily, once, so parents without any
                            // matching child never appear in the tree.
                            if (treeParent == null)
                            {
                                treeParent = AddItemToTreeView(oParentNode, ref oParent, false);
                            }

                            if (strSplits.Length == 1)
                            {
                                IManFolder oFolder = oFol;
                                DevComponents.AdvTree.Node tnChild = AddItemToTreeView(treeParent, ref oFolder, false);
                                if (tnChild != null)
                                {
                                    tnChild.EnsureVisible();
                                }

                                list.Add(oFol);
                                // With m_bRecentSearchItem set, the first child whose whole name
                                // equals the segment, ignoring case, is selected, and
                                // bAlreadySelected keeps later matches from taking over.
                                if ((m_bRecentSearchItem) && (bAlreadySelected == false))
                                {
                                    if (strCurrentFolderName.ToLower().CompareTo(strSearchFolder.ToLower()) == 0)
                                    {
                                        bAlreadySelected = true;
                                        advTree1.SelectNode(tnChild, eTreeAction.Keyboard);
                                        m_bSelectedNode = true;
                                    }
                                }
                            }
                            else
                            {
                                list.AddRange(SearchSubFolders(treeParent, oFol, strChildFolderSearch));
                            }


                        }

                    }
                    
                    // If no exact-name match was selected, the first child under this level's node
                    // is selected instead.
                    if ((m_bRecentSearchItem) && (bAlreadySelected == false) && treeParent.Nodes.Count>0)
                    {
                        advTree1.SelectNode(treeParent.Nodes[0], eTreeAction.Keyboard);
                        m_bSelectedNode = true;
                    }

                    // When nothing matched at this level, the first child of the caller's node is
                    // collapsed.
                    if (bFound == false)
                    {
                        if ((oParentNode != null) && (oParentNode.Nodes.Count > 0))
                            oParentNode.Nodes[0].Collapse(eTreeAction.Keyboard);
                    }

                    if (treeParent != null)
                        treeParent.EnsureVisible();
                }
            }
            catch
            {
                m_Log.Add(0, "Exception ", "SearchSubfolders");
            }
            return list;
        }

        /// <summary>
        /// Flattens several folder collections into one list. The count check runs before each add
        /// and nCount carries across collections, so once 51 folders have been added every later
        /// collection adds nothing.
        /// </summary>
        void AddToCollection(ref List<IManFolder> listFolder, ref List<IManFolders> listFolders)
        {
            try
            {
                int nCount = 0;
                foreach (IManFolders oFolders in listFolders)
                {
                    // bulild upto result a collection of X items
                    foreach (IManFolder oFolder in oFolders)
                    {
                        if (nCount > LISTVIEW_MAX_RESULTS)
                            break;
                        listFolder.Add(oFolder);
                        nCount++;
                    }
                }
            }
            catch
            {
                m_Log.Add(0, "Exception ", "AddtoCollection");
            }
        }

        /// <summary>
        /// Sorts listFolder in place and then appends each item to listDestn; an exception from the
        /// sort is logged and nothing is copied.
        /// </summary>
        void AddToCollection2(ref List<IManFolder> listDestn, ref List<IManFolder> listFolder)
        {
            try
            {
                // sort the results
                listFolder.Sort();
                foreach (IManFolder oFolder in listFolder)
                {
                    listDestn.Add(oFolder);
                }
            }
            catch
            {
                m_Log.Add(0, "Exception ", "AddToCollection2");
            }
        }

        /// <summary>
        /// Copies every folder of a COM collection into the list; an exception part way leaves the
        /// items copied so far.
        /// </summary>
        void AddToCollection3(ref List<IManFolder> listFolder, ref IManFolders oFolders)
        {
            try
            {
                foreach (IManFolder oFolder in oFolders)
                {
                    listFolder.Add(oFolder);
                }
            }
            catch
            {
                m_Log.Add(0, "Exception ", "AddToCollection3");
            }

        }

        /// <summary>
        /// Adds a node for oFolder under oParent, or at the root when oParent is null, then adds
        /// one child per folder in listResults with its icon and an expand button, expands the node
        /// and scrolls it into view. The children carry their folder in Tag only and get no
        /// client-matter cell.
        /// </summary>
        void AddWorkspaceToTree(DevComponents.AdvTree.Node oParent, ref IManFolder oFolder, ref List<IManFolder> listResults)
        {
            try
            {
                DevComponents.AdvTree.Node nodeParent = AddItemToTreeView(oParent, ref oFolder, false);
                if (listResults.Count > 0)
                {
                    // The expand button is forced visible only when there are children to show.
                    nodeParent.ExpandVisibility = eNodeExpandVisibility.Visible;
                }
                foreach (IManFolder oChild in listResults)
                {
                    DevComponents.AdvTree.Node child = new DevComponents.AdvTree.Node();
                    String str = oChild.Name;
                    child.Text = str;
                    child.Name = str;
                    child.Tag = oChild;
                    IManFolder folderChild = (IManFolder)oChild;
                    child.ImageIndex = GetImageIndexFromFolder(ref folderChild);
                    child.ExpandVisibility = eNodeExpandVisibility.Visible;
                    nodeParent.Nodes.Add(child);
                }
                nodeParent.Expand();
                nodeParent.EnsureVisible();
            }
            catch
            {
                m_Log.Add(0, "Exception ", "AddWorkspaceToTree");
            }
        }
        /// <summary>
        /// Adds a second cell 'client - matter' taken from a suggestion hashtable. The cell is
        /// skipped only when both values are empty, because they then join to exactly ' - '. A
        /// missing key gives a null value whose ToString throws, and the exception is logged.
        /// </summary>
        void AddClientMatterEx(ref DevComponents.AdvTree.Node oParent, ref Hashtable oCurrent)
        {
            try
            {
                if (oCurrent == null)
                    return;
                String strWS = oCurrent[Constants.WORKSPACE_NAME].ToString();
                String strClient = oCurrent[Constants.CLIENT].ToString();
                String strMatter = oCurrent[Constants.MATTER].ToString();
                strClient = strClient + " - " + strMatter;
                if (strClient != " - ")
                {
                    Cell cClient = new Cell();
                    cClient.Name = strClient;
                    cClient.Text = strClient;
                    oParent.Cells.Add(cClient);
                }
            }
            catch (Exception e)
            {
                m_Log.Add(0, "exception - " + e.Message, "FileSugg - AddClientMatterEx");
            }
        }

        /// <summary>
        /// Adds the client-matter cell for a workspace, only when the registry enables it. Each
        /// custom attribute may come back as a string or as an attribute object, whose Name is
        /// used. Example: client string 'C100' and matter object named 'M7' give 'C100 - M7'; an
        /// attribute of another type leaves its part empty. Non-workspace folders get no second
        /// cell.
        /// </summary>
        void AddClientMatter(ref DevComponents.AdvTree.Node oParent, ref IManFolder oFolder)
        {

            try
            {
                if (!m_oRegistry.ShowClientMatter())
                    return;
                String strClient = "";
                IManWorkspace oWS = null;
                if (IsWorkspace(ref oFolder))
                {
                    oWS = oFolder.Workspace;
                    if (oWS != null)
                    {
                        #region Get Client Custom1 Value
                        Object obj1 = oWS.GetAttributeByID(RegistryHandler.Custom1);
                        if (obj1 is System.String)
                        {
                            strClient = (string)obj1;
                        }
                        else if (obj1 is IManCustomAttribute)
                        {
                            IManCustomAttribute oAttr = (IManCustomAttribute)obj1;
                            if (oAttr != null)
                            {
                                strClient = oAttr.Name;
                            }
                        }
                        #endregion
                        #region Get Matter Custom2 Value

                        Object obj2 = oWS.GetAttributeByID(RegistryHandler.Custom2);
                        if (obj2 is System.String)
                        {
                            strClient = strClient + " - " + (string)obj2;
                        }
                        else if (obj2 is IManCustomAttribute)
                        {
                            IManCustomAttribute oAttr = (IManCustomAttribute)obj2;
                            if (oAttr != null)
                            {
                                strClient = strClient + " - " + oAttr.Name;
                            }
                        }

                        #endregion
                        Cell cClient = new Cell();
                        cClient.Name = strClient;
                        cClient.Text = strClient;
                        oParent.Cells.Add(cClient);
                    }
                }
            }
            catch (Exception e)
            {
                m_Log.Add(0, "exception - " + e.Message, "FileSugg - AddClientMatter");
            }
        }

        /// <summary>
        /// Rejects null folders, hidden folders and document search folders; any exception while
        /// reading their properties also counts as invalid.
        /// </summary>
        bool IsValidItem(IManFolder oFolder)
        {
            bool bValid = false;
            try
            {
                if (oFolder == null)
                    return bValid;
                if (oFolder.Hidden == true)
                    return bValid;

                imObjectType type = oFolder.ObjectType.ObjectType;
                if (type != imObjectType.imTypeDocumentSearchFolder)
                {
                    bValid = true;
                }
            }
            catch
            {
            }

            return bValid;
        }
        /// <summary>
        /// Adds each valid folder as a node under oParent, or at the root when oParent is null.
        /// Each child gets an empty second cell and a visible expand button, so
        /// advTree1_BeforeExpand loads its own children when it is first expanded.
        /// </summary>
        void AddSubFoldersTree(DevComponents.AdvTree.Node oParent, ref IManFolders oFolders)
        {

            try
            {
                if (oFolders.Count == 0)
                    return;
                foreach (IManFolder oFolder in oFolders)
                {
                    if (IsValidItem(oFolder) == false)
                        continue;

                    DevComponents.AdvTree.Node child = new DevComponents.AdvTree.Node();
                    String strName = oFolder.Name;
                    child.Text = strName;
                    child.Name = strName;
                    child.Tag = oFolder;
                    IManFolder folderChild = (IManFolder)oFolder;
                    child.ImageIndex = GetImageIndexFromFolder(ref folderChild);
                    child.Cells.Add(new Cell());
                    child.ExpandVisibility = eNodeExpandVisibility.Visible;
                    if (oParent != null)
                        oParent.Nodes.Add(child);
                    else
                        advTree1.Nodes.Add(child);
                }
            }
            catch (Exception e)
            {
                m_Log.Add(0, "Exception - " + e.Message, "AddSubFoldersTree");
            }
        }

        /// <summary>
        /// Rebuilds the tree as a flat list with one root node per folder and records the same
        /// folders in _searchResults. A null list shows the no-results node with suggestions below
        /// it; a list that produces no nodes shows only the no-results node.
        /// </summary>
        private void ShowResults(ref List<IManFolder> listFolder, String strGrp, bool bMultiLevel)
        {
            try
            {
                if (listFolder == null)
                {
                    advTree1.Nodes.Clear();
                    ShowNoResults(null, true);
                    return;
                }

                // NOW ADDED RESULTS
                int nCount = 1;
                int nListCount = 0;
                advTree1.Nodes.Clear();
                if (bMultiLevel == false)
                    advTree1.Nodes.Sort();
                _searchResults = new List<IManFolder>();

                foreach (IManFolder oFolder in listFolder)
                {
                    IManFolder folder = oFolder;
                    // bData is true for folder searches, which makes AddItemToTreeView prefix the
                    // workspace name and path markers to each node's text.
                    bool bData = !m_oFilingToolbar.SearchWorkspace;
                    AddItemToTreeView(null, ref folder, false, bData);

                    nCount++;
                    _searchResults.Add(oFolder);
                }
                nListCount = advTree1.Nodes.Count;
                if (nListCount == 0)
                    ShowNoResults(null, false);

                ShowHandles();
            }
            catch
            {
                m_Log.Add(0, "Exception ", "ShowResults");
            }

        }

        /// <summary>
        /// Makes the form, tree, browse box, link and arrow visible and lays them out: the browse
        /// box matches the tree width, the link sits one pixel below the box top, the arrow
        /// directly right of the link, and the resize handle 16 pixels above the box bottom.
        /// Backgrounds follow the toolbar's bar background colour.
        /// </summary>
        private void ShowHandles()
        {
            this.Visible = true;

            advTree1.Visible = true;
            m_idBrowseLocation.Width = advTree1.Width;
            m_linkBrowse.Top = m_idBrowseLocation.Top + 1;
            m_linkBrowse.BringToFront();
            m_idBrowseLocation.Visible = true;
            m_idBrowseLocation.BackColor = m_oFilingToolbar.idDB.ColorScheme.BarBackground;
            m_idBrowseLocation.BorderStyle = BorderStyle.Fixed3D;
            m_picBrowse.Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.LinkArrow, SystemInformation.SmallIconSize).ToBitmap();
            m_picBrowse.Location = new Point(m_linkBrowse.Right, m_idBrowseLocation.Top + 1);
            m_picBrowse.Visible = true;
            m_picBrowse.BringToFront();
            m_picBrowse.BackColor = m_idBrowseLocation.BackColor;
            m_linkBrowse.BackColor = m_idBrowseLocation.BackColor;
            m_linkBrowse.Visible = true;

            MoveHandles();
            for (int i = 0; i < RESIZE_HANDLES; i++)
            {
                // Handle position is set after MoveHandles so the handle also follows the box's
                // current bottom edge.
                m_lblTreeResize[i].Top = m_idBrowseLocation.Bottom - 16;
                m_lblTreeResize[i].BackColor = m_idBrowseLocation.BackColor;
                m_lblTreeResize[i].Visible = true;
                m_lblTreeResize[i].BringToFront();
            }

        }
        /// <summary>
        /// Returns the horizontal DPI, measured once from a Graphics of this form and cached in
        /// m_dRatio; later calls return the cached value. Callers divide it by DPI_NORMAL to get a
        /// scale ratio.
        /// </summary>
        public double getScaleFactor()
        {

            if (0 == m_dRatio)
            {
                Graphics g = this.CreateGraphics();
                if (g != null)
                {
                    m_dRatio = g.DpiX;
                    double screenDPIY = g.DpiY;
                    g.Dispose();
                }
            }
            return m_dRatio;
        }

        /// <summary>
        /// Clears the tree; if the toolbar text box has text, adds one non-selectable message node
        /// with strText, or the resource message when strText is null or empty, and an icon.
        /// Optionally appends suggestions and recent locations below it, then clears the selection
        /// here and on the toolbar.
        /// </summary>
        private void ShowNoResults(String strText, bool bShowSuggestions)
        {
            advTree1.BeginUpdate();
            advTree1.Nodes.Clear();
            advTree1.EndUpdate();
            // With an empty text box no message node is added, so the suggestion groups can appear
            // alone.
            if ((m_oFilingToolbar.m_oTextBoxX1.Text != ""))
            {
                DevComponents.AdvTree.Node tnNoResults = new DevComponents.AdvTree.Node();
                if ((strText == null) || (strText == ""))
                    tnNoResults.Text = WorkSiteEmailManagement.Properties.Resources.NoResultsFound;
                else
                    tnNoResults.Text = strText;
                tnNoResults.Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.NoResults, SystemInformation.SmallIconSize).ToBitmap();
                tnNoResults.Selectable = false;
                advTree1.Nodes.Add(tnNoResults);
            }

            if (bShowSuggestions)
            {
                // bRefresh is false here so the message node stays above the groups.
                ShowSuggestionsAndRecentLocations(true, true, false);
            }
            m_oSelectedFolder = null;
            m_oSelNode = null;
            SetObjects();
        }

        /// <summary>
        /// Returns database, workspace, folder and moniker for a selected suggestion or
        /// recent-location node, whose Tag is a CMyFolder. For folder nodes or no selection the
        /// table is empty rather than null.
        /// </summary>
        public Hashtable GetSelectedNode()
        {
            CMyFolder oFolderWrapper = null;
            Hashtable htSelectedItem = new Hashtable();
            try
            {
                DevComponents.AdvTree.Node oSelItem = advTree1.SelectedNode;
                if (oSelItem != null)
                {
                    if (oSelItem.Tag is CMyFolder)
                    {
                        oFolderWrapper = (CMyFolder)oSelItem.Tag;
                    }
                    if (oFolderWrapper != null)
                    {
                        htSelectedItem.Add(Constants.DATABSE, oFolderWrapper.Database);
                        htSelectedItem.Add(Constants.WORKSPACE_NAME, oFolderWrapper.Workspace);
                        htSelectedItem.Add(Constants.FOLDER_NAME, oFolderWrapper.Folder);
                        htSelectedItem.Add(Constants.MONIKER, oFolderWrapper.Moniker);
                    }
                }
            }
            catch
            {
            }
            return htSelectedItem;
        }

        /// <summary>
        /// Resolves the selected node into a folder and also stores it on the toolbar. DataKey is
        /// used when it holds a folder and folder search is active, otherwise Tag when it holds a
        /// folder; for suggestion nodes (CMyFolder) the stored moniker is then looked up in the
        /// offsite or online DMS, replacing the earlier value. Returns null and clears the
        /// toolbar's folder when nothing is selected.
        /// </summary>
        public IManFolder GetSelectedItem()
        {
            IManFolder oSelectedFolder = null;
            try
            {
                GetOffSiteMode();
                DevComponents.AdvTree.Node oSelItem = advTree1.SelectedNode;
                if (oSelItem == null)
                {
                    m_oFilingToolbar.m_oSelectedFolder = null;
                    return null;
                }
                CMyFolder oFolderWrapper = null;
                if (oSelItem.Tag is CMyFolder)
                {
                    oFolderWrapper = (CMyFolder)oSelItem.Tag;
                }
                bool bDataSearch = !m_oFilingToolbar.SearchWorkspace;
                if ((oSelItem.DataKey is IManFolder) && (bDataSearch == true))
                {
                    oSelectedFolder = (IManFolder)oSelItem.DataKey;
                }
                else if (oSelItem.Tag is IManFolder)
                {
                    oSelectedFolder = (IManFolder)oSelItem.Tag;
                }

                if (oFolderWrapper != null)
                {
                    if (m_bOffSite)
                    {
                        bool bError = false; ;
                        try
                        {
                            if (m_oOffSiteDMS != null)
                            {
                                // Offsite, the moniker is resolved through the offsite DMS; a
                                // result that is not a folder becomes null.
                                oSelectedFolder = m_oOffSiteDMS.GetObjectBySID(oFolderWrapper.m_htNode[Constants.MONIKER].ToString()) as IManFolder;
                            }
                        }
                        catch (Exception oServerEx)
                        {
                            bError = true;
                            m_Log.Add(0, "Exception - " + oServerEx.Message, "CallBulkLoaderExecute");
                        }
                        // If the offsite lookup threw, the server part of the moniker is swapped
                        // for the first offsite session's server and the lookup is retried once.
                        if (bError)
                        {
                            // OFFSITE SERVER OBJECT CHANGED
                            string strOldMoniker = oFolderWrapper.m_htNode[Constants.MONIKER].ToString();

                            int nindex_Session = strOldMoniker.IndexOf("!session:");
                            int nindex_database = strOldMoniker.IndexOf(":!database:");
                            if ((nindex_Session >= 0) && (nindex_database >= 0))
                            {
                                IManSessions sessions = m_oOffSiteDMS.Sessions;
                                if (sessions != null)
                                {
                                    // Index 1 is taken as the first session of the collection.
                                    IManSession session = sessions.ItemByIndex(1);
                                    if (session != null)
                                    {
                                        string strServer = session.ServerName;
                                        // The server name is the text between '!session:', whose 9
                                        // characters the +9 skips, and ':!database:'. Example:
                                        // 'x!session:OLD:!database:DB' gives 'OLD', and Replace
                                        // then changes every occurrence of 'OLD' to the session's
                                        // server name.
                                        string strIdentifiedServer = strOldMoniker.Substring(nindex_Session + 9, nindex_database - nindex_Session - 9);
                                        string newOffSiteMoniker = strOldMoniker.Replace(strIdentifiedServer, strServer);
                                        try
                                        {
                                            oSelectedFolder = (IManFolder)m_oOffSiteDMS.GetObjectBySID(newOffSiteMoniker);
                                        }
                                        catch (Exception innerEx)
                                        {
                                            m_Log.Add(0, "Exception : newOffSiteMoniker ***** -- " + innerEx.Message, "FileEmail");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        oSelectedFolder = m_oDms.GetObjectByID(oFolderWrapper.m_htNode[Constants.MONIKER].ToString());
                }
            }
            catch (Exception e)
            {
                m_Log.Add(0, "exception - " + e.Message + e.StackTrace, "GetSelectedItem");
            }

            // Written on every path that reaches here, so the toolbar always holds whatever was
            // resolved, possibly null.
            m_oFilingToolbar.m_oSelectedFolder = oSelectedFolder;
            return oSelectedFolder;
        }

        /// <summary>
        /// Writes a partial path of the selected folder into the toolbar text box, hides the popup,
        /// pushes the selection to the toolbar and runs the bulk loader with false. The toolbar's
        /// no-search flag is raised before the text box is written.
        /// </summary>
        private void CallDefaultCommand()
        {
            try
            {
                m_bNoSearch = true;
                m_oSelectedFolder = GetSelectedItem();
                m_oFilingToolbar.m_oTextBoxX1.Text = GetFullPath(ref m_oSelectedFolder, true);
                /// Hide the Tree View and Resize Handles
                HideHandles();
                SetObjects();
                m_oFilingToolbar.CallBulkLoaderExecuteEx(false);
            }
            catch (Exception e)
            {
                m_Log.Add(0, "CallDefaultCommand - exception - " + e.ToString(), "FilingTree");

            }
        }

        /// <summary>
        /// Builds up to two bold, non-selectable group nodes, suggestions then recent locations,
        /// each filled by AddItemToTreeViewEx up to its registry maximum. bRefresh clears the tree
        /// first; otherwise groups are appended below existing nodes such as the no-results
        /// message. Afterwards the first selectable node is selected unless the registry disables
        /// default suggestions, and an empty tree shows the no-results node.
        /// </summary>
        private void ShowSuggestionsAndRecentLocations(bool bShowSuggestions, bool bShowRecentLocation, bool bRefresh)
        {
            try
            {
                int maxSuggNode = RegistryHandler.GetSuggestedLocationsMax();
                int MaxRecentLocation = RegistryHandler.GetRecentLocationsMax();
                List<Hashtable> listFolder = null;
                // Without a refresh the groups are added after whatever the tree already holds.
                if (bRefresh)
                    advTree1.Nodes.Clear();

                advTree1.DragDropEnabled = false;
                advTree1.BeginUpdate();


                /// SHOW 2 CATEGORIES IN THE FILED EMAILS OR RECENT LOCATIONS
                if ((bShowSuggestions == true) && (maxSuggNode > 0))
                {
                    int nCount = 0;
                    listFolder = GetFilingSuggestionsEx();
                    if ((listFolder != null) && (listFolder.Count > 0))
                    {
                        m_oSuggestionNode = new DevComponents.AdvTree.Node();
                        m_oSuggestionNode.Text = s_strFilingSuggestions;
                        m_oSuggestionNode.Tag = null;
                        m_oSuggestionNode.Name = s_strFilingSuggestions;
                        m_oSuggestionNode.Style = new ElementStyle();
                        m_oSuggestionNode.Style.Font = new Font(advTree1.Font, FontStyle.Bold);
                        m_oSuggestionNode.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
                        m_oSuggestionNode.ExpandVisibility = eNodeExpandVisibility.Hidden;
                        m_oSuggestionNode.Selectable = false;
                        advTree1.Nodes.Add(m_oSuggestionNode);

                        #region To Display the Search results
                        // nCount rises for each non-null node and the loop stops when it reaches
                        // the maximum, so a maximum of 3 with 5 suggestions adds 3 children; a
                        // null entry does not count.
                        foreach (Hashtable htEFS in listFolder)
                        {
                            Hashtable oFolder = htEFS;
                            DevComponents.AdvTree.Node item = AddItemToTreeViewEx(m_oSuggestionNode, ref oFolder, true);
                            if (item != null)
                                nCount++;

                            if (nCount == maxSuggNode)
                                break;
                        }
                        #endregion
                        m_oSuggestionNode.Expand();
                        m_oSuggestionNode.EnsureVisible();
                    }
                    else
                    {
                        m_Log.Add(3, "ShowSuggestionsAndRecentLocations - 0 suggestions", "FilingTree");
                    }

                }
                
                // Same pattern as the suggestion group, using the recent-location maximum.
                if ((bShowRecentLocation == true) && (MaxRecentLocation > 0))
                {
                    int nCount = 0;
                    
                    listFolder = GetRecentLocationsEx();
                    if ((listFolder != null) && (listFolder.Count > 0))
                    {
                        m_oRecentNode = new DevComponents.AdvTree.Node();
                        m_oRecentNode.Text = s_strRecentLocations;
                        m_oRecentNode.Tag = null;
                        m_oRecentNode.Name = s_strRecentLocations;
                        m_oRecentNode.Style = new ElementStyle();
                        m_oRecentNode.Style.Font = new Font(advTree1.Font, FontStyle.Bold);
                        m_oRecentNode.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;                        
                        m_oRecentNode.Selectable = false;
                        m_oRecentNode.ExpandVisibility = eNodeExpandVisibility.Hidden;
                        m_oRecentNode.FullRowBackground = true;                      
                        advTree1.Nodes.Add(m_oRecentNode);
                        #region To Display the Search results
                        foreach (Hashtable htFIL in listFolder)
                        {
                            Hashtable oFolder = htFIL;
                            DevComponents.AdvTree.Node item = AddItemToTreeViewEx(m_oRecentNode, ref oFolder, true);
                            if (item != null)
                                nCount++;

                            if (nCount == MaxRecentLocation)
                                break;
                        }
                        #endregion
                        m_oRecentNode.Expand();
                        m_oRecentNode.EnsureVisible();
                    }
                    else
                    {
                        m_Log.Add(3, "ShowSuggestionsAndRecentLocations - 0 recent locations", "FilingTree");
                    }
                }
                
                // Both groups are drawn together at this EndUpdate.
                advTree1.EndUpdate();
                
                ShowHandles();
                #region Check whether Suggestion /Recent locations available

                if (advTree1.Nodes.Count > 0)
                {
                    int nNodeCount = advTree1.Nodes.Count;
                    int nIndex = 0;
                    /// highlight the top most Recent location not Suggestions
                    DevComponents.AdvTree.Node node = advTree1.Nodes[nIndex];

                    // Walks to the first selectable node: descends into the first child of a
                    // visible node that has children, otherwise moves to the next root node.
                    // Example: a suggestion header with children s1 and s2 stops at s1; without
                    // suggestions the walk starts at the recent header and stops at its first
                    // child. The loop also ends when the root nodes run out.
                    while (!((node.Selectable == true) || (nIndex >= nNodeCount)))
                    {
                        if ((node.Visible == true) && (node.Nodes.Count > 0))
                        {
                            node = node.Nodes[0];
                        }
                        else
                        {
                            nIndex++;
                            if (nIndex < nNodeCount)
                                node = advTree1.Nodes[nIndex];
                        }
                    }
                    // A selectable node was found before the roots ran out.
                    if (nIndex < nNodeCount)
                    {
                        // A registry value of 0 allows the default selection; any other value
                        // leaves nothing selected and clears the selection flags.
                        if ( weldaVo.Worksite.Common.EmailAssist.RegistryHandler.DisableDefaultSuggestion() == 0 )
                        {
                            advTree1.SelectNode(node, eTreeAction.Keyboard);
                            m_bSelectedNode = true;
                        }
                        else
                        {
                            UserSelected = false;
                            m_bSelectedNode = false;
                            m_oSelectedFolder = null;
                        }
                    }

                }
                else
                    ShowNoResults(null, false);
                #endregion

            }
            catch (Exception e)
            {
                m_Log.Add(0, "Exception: " + e.Message, "ShowSuggestionsAndRecentLocations");
            }
        }

        /// advTree1_LostFocus 
        /// Event handler for TreeView Control, called when the advtree loses focus
        /// Reset the flag to hide the Tree View control
        private void advTree1_LostFocus(object sender, EventArgs e)
        {
            m_bTreeFocus = false;
        }

        /// <summary>
        /// Commits the selected node as the filing location. It refuses, clearing the toolbar text
        /// and folder, when the network check is on, the add-in is not offsite and not connected;
        /// when a non-workspace folder lacks read-write or full access; or when a workspace has no
        /// resolvable default email folder. Otherwise the full path goes into the text box, the
        /// popup hides and the folder is published to the mail wrapper. Outlook is reactivated in
        /// finally on every path.
        /// </summary>
        private void advTree1_MouseDoubleClick(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                m_bNoSearch = true;
                m_oSelectedFolder = GetSelectedItem();
                // IsOperationAllowed resolves the selection again and rejects tabs and document
                // search folders; a file-site node selected in the explorer also blocks the
                // commit.
                if ((IsFileSiteNodeSelected() == false) && (IsOperationAllowed()))
                {
                    if (m_oRegistry != null)
                    {
                        if (m_oRegistry.getCheckNetWorkState())
                        {
                            GetOffSiteMode();
                            if (m_bOffSite == false)
                            {

                                if (WorkSiteEmailManagement.ModuleState.Instance.NetworkStatus !=
                                    enumNWConnectionStatus.imEMNWConnectionStatus_CONNECTED)
                                {
                                    ShowConnectionError();
                                    m_oFilingToolbar.m_oTextBoxX1.Text = "";
                                    m_oFilingToolbar.m_oSelectedFolder = null;
                                    if (m_oMailItemWrapper != null)
                                        m_oMailItemWrapper.SelectedFolder = null;
                                    this.UserSelected = false;
                                    m_bSelectedNode = false;
                                    m_oSelectedFolder = null;
                                    return;
                                }
                            }

                        }
                    }

                    if (m_oSelectedFolder != null)
                    {
                        AccessRight permission = m_oSelectedFolder.EffectiveAccess;
                        m_Log.Add(0, "### ACCESS RIGHTS: "+permission.ToString() +" - "+ m_oSelectedFolder.Name, "advTree1_MouseDOUBLEClick");

                        // Workspaces skip the access check here; their default email folder is
                        // chosen below instead.
                        if (!m_oSelectedFolder.ObjectType.SupportsType(imObjectType.imTypeWorkspace))
                        {
                            if (permission != AccessRight.imRightReadWrite
                                && permission != AccessRight.imRightAll)
                            {
                                m_Log.Add(0, "###INSIDE ACCESS RIGHTS"+ permission.ToString(),"advTree1_MouseDOUBLEClick");
                                string warningMessage = string.Format(Resources.FolderPermissionWarningMessage, m_oSelectedFolder.Name);
                                MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                m_oFilingToolbar.m_oTextBoxX1.Text = "";
                                m_oFilingToolbar.m_oSelectedFolder = null;
                                if (m_oMailItemWrapper != null)
                                    m_oMailItemWrapper.SelectedFolder = null;
                                this.UserSelected = false;
                                m_bSelectedNode = false;
                                m_oSelectedFolder = null;
                                return;
                            }
                        
                        }
                    }

                    if ((m_oSelectedFolder != null) && (IsWorkspace(ref m_oSelectedFolder)))
                    {
                        IManFolder defaultEmailFolder = null;
                        IManObject oWS = m_oSelectedFolder;
                        bool cancelClicked = true;
                        bool bMultipleDefaultFolders = false;
                        // A workspace choice is replaced by its default email folder when the
                        // command returns one. A warning is shown only when cancelClicked is still
                        // true and there are not multiple defaults; cancelClicked starts true, so
                        // a command that failed before reporting also counts as cancelled.
                        if (GetDefaultEmailFolderForWorkSpace(ref oWS, ref defaultEmailFolder, ref cancelClicked, ref bMultipleDefaultFolders))
                        {
                            m_oSelectedFolder = defaultEmailFolder;
                            m_oFilingToolbar.m_oSelectedFolder = m_oSelectedFolder;
                        }
                        else
                        {
                            if ((cancelClicked == true) && (bMultipleDefaultFolders == false))
                            {
                                IManWorkspace oClientWS = (IManWorkspace)m_oSelectedFolder.Workspace;
                                string filingErrorMsg = string.Format(Resources.DefaultEmailFolderNotFound, m_oRegistry.EmailSaveFolder, oClientWS.Name, oClientWS.Name);

                                MessageBox.Show(filingErrorMsg, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            m_oFilingToolbar.m_oTextBoxX1.Text = "";
                            m_oFilingToolbar.m_oSelectedFolder = null;
                            if (m_oMailItemWrapper != null)
                                m_oMailItemWrapper.SelectedFolder = null;
                            this.UserSelected = false;
                            m_bSelectedNode = false;
                            m_oSelectedFolder = null;
                            return;
                        }
                    }

                    /// This check is added for Folder structure type A,B, C folder selection
                    m_oFilingToolbar.m_oTextBoxX1.Text = GetFullPath(ref m_oSelectedFolder, false);
                    /// Hide the Tree View and Resize Handles
                    HideHandles();
                    // Reset the cursor to end of text
                    m_oFilingToolbar.m_oTextBoxX1.Focus();
                    // Caret moved to the end so further typing extends the chosen path.
                    m_oFilingToolbar.m_oTextBoxX1.SelectionStart = m_oFilingToolbar.m_oTextBoxX1.Text.Length;
                    // Check the File New Email Check Box if new email.
                    if ((m_oSelectedFolder != null))                    
                    {
                        // For a new email the file-new-email checkbox is ticked when enabled; when
                        // it is disabled the selection is dropped and the text cleared.
                        if (m_bNewEmail == true )
                        {
                            if ( m_bFileNewEMail.Enabled == true )
                            {
                                m_bFileNewEMail.Checked = true;
                            }
                            else
                            {
                                m_oFilingToolbar.m_oTextBoxX1.Text = "";
                                m_oSelectedFolder = null;
                            }
                        }                        
                    }

                    // The mail wrapper receives the final folder, or null when the new-email
                    // branch dropped it.
                    if (m_oMailItemWrapper != null)
                        m_oMailItemWrapper.SelectedFolder = m_oSelectedFolder;
                    this.UserSelected = true;
                    m_bSelectedNode = true;
                }
                else
                {
                    m_oFilingToolbar.m_oTextBoxX1.Text = "";
                    m_oFilingToolbar.m_oSelectedFolder = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                WorkSiteEmailManagement.Utilities.ActivateOutlook(this.m_oMailItem, Connect.Instance, m_nOutlookVersion, m_oFilingToolbar.TableView);
            }

        }

        /// <summary>
        /// Keyboard handling for the tree: Escape cancels and hands focus back to Outlook; Enter or
        /// Space commits like a double-click but without the network check; Up and Down move the
        /// hover highlight to the selected node; numpad plus, minus and multiply expand, collapse,
        /// or expand everything below the selected node.
        /// </summary>
        private void advTree1_KeyUp(Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            DevComponents.AdvTree.Node oNode = null;;
            switch (e.KeyValue)
            {
                /// If the user presses the escape key, hide the Resize Tree control
                case (int)System.Windows.Forms.Keys.Escape:
                    // Escape clears the selection here and on the toolbar before Outlook is
                    // reactivated.
                    HideHandles();
                    m_oSelectedFolder = null;
                    m_oSelNode = null;
                    SetObjects();
                    WorkSiteEmailManagement.Utilities.ActivateOutlook(this.m_oMailItem,
                                                          Connect.Instance,
                                                          m_nOutlookVersion,
                                                          m_oFilingToolbar.TableView);
                    break;
                /// If the user presses the Enter key/Space, then select the folder being pointed to by Down 
                /// arrow key presses OR Up arrow key presses and enter key accelerator values.
                case (int)System.Windows.Forms.Keys.Return:
                case (int)System.Windows.Forms.Keys.Space:
                    m_oSelectedFolder = GetSelectedItem();
                    // IsOperationAllowed returns false when nothing is selected, so
                    // m_oSelectedFolder is non-null past this check.
                    if (IsOperationAllowed() == false)
                    {
                        m_oFilingToolbar.m_oTextBoxX1.Text = "";
                        m_oFilingToolbar.m_oSelectedFolder = null;
                        break;
                    }
                    if (!m_oSelectedFolder.ObjectType.SupportsType(imObjectType.imTypeWorkspace))
                    {
                        AccessRight permission = m_oSelectedFolder.EffectiveAccess;
                        if (permission != AccessRight.imRightReadWrite
                            && permission != AccessRight.imRightAll)
                        {
                            string warningMessage = string.Format(Resources.FolderPermissionWarningMessage, m_oSelectedFolder.Name);
                            MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            m_oFilingToolbar.m_oTextBoxX1.Text = "";
                            m_oFilingToolbar.m_oSelectedFolder = null;
                            if (m_oMailItemWrapper != null)
                                m_oMailItemWrapper.SelectedFolder = null;
                            this.UserSelected = false;
                            m_bSelectedNode = false;
                            m_oSelectedFolder = null;
                            return;
                        }
                    }
                    if (m_oSelectedFolder != null)
                    {
                        // Check the File New Email Check Box if new email.
                        if ((this.m_bFileNewEMail.Enabled == true) && (m_bNewEmail == true))
                        {
                            this.m_bFileNewEMail.Checked = true;
                        }
                        // UserSelected is raised before the workspace is resolved and lowered
                        // again if resolution fails.
                        UserSelected = true;
                        m_bSelectedNode = true;
                        if ((m_oSelectedFolder != null) && (IsWorkspace(ref m_oSelectedFolder)))
                        {
                            IManFolder defaultEmailFolder = null;
                            IManObject oWS = m_oSelectedFolder;
                            bool cancelClicked = true;
                            bool bMultipleDefaultFolders = false;
                            if (GetDefaultEmailFolderForWorkSpace(ref oWS, ref defaultEmailFolder, ref cancelClicked, ref bMultipleDefaultFolders))
                            {
                                m_oSelectedFolder = defaultEmailFolder;
                                m_oFilingToolbar.m_oSelectedFolder = m_oSelectedFolder;
                            }
                            else
                            {
                                if ((cancelClicked == true) && (bMultipleDefaultFolders == false))
                                {
                                    IManWorkspace oClientWS = (IManWorkspace)m_oSelectedFolder.Workspace;
                                    string filingErrorMsg = string.Format(Resources.DefaultEmailFolderNotFound, m_oRegistry.EmailSaveFolder, oClientWS.Name, oClientWS.Name);

                                    MessageBox.Show(filingErrorMsg, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                }
                                m_oFilingToolbar.m_oTextBoxX1.Text = "";
                                m_oFilingToolbar.m_oSelectedFolder = null;
                                if (m_oMailItemWrapper != null)
                                    m_oMailItemWrapper.SelectedFolder = null;
                                this.UserSelected = false;
                                m_bSelectedNode = false;
                                m_oSelectedFolder = null;
                                return;
                            }
                        }
                    }

                    /// This check is added for Folder structure type A,B, C folder selection
                    m_oFilingToolbar.m_oTextBoxX1.Text = GetFullPath(ref m_oSelectedFolder, false);
                            
                    // The no-search flag is raised before the popup hides and focus returns to the
                    // text box.
                    m_bNoSearch = true;

                    /// THE RESIZE TREE AND THE RESIZE HANDLES DISAPPEAR
                    HideHandles();

                    m_oFilingToolbar.m_oTextBoxX1.Focus();
                    m_oFilingToolbar.m_oTextBoxX1.SelectionStart = m_oFilingToolbar.m_oTextBoxX1.Text.Length;

                    UserSelected = true;
                    m_bSelectedNode = true;
                    break;
                case (int)System.Windows.Forms.Keys.Up:
                case (int)System.Windows.Forms.Keys.Down:
                    // The previous highlight is cleared first so only one node appears
                    // highlighted.
                    if (m_oPrevNode != null)
                        NodeHighlight(m_oPrevNode, false);
                    oNode = advTree1.SelectedNode;
                    if (oNode != null)
                    {
                        NodeHighlight(oNode, true);
                        m_oPrevNode = oNode;
                    }
                    break;
                /// If the user presses the + key, expand the Node to see subnodes
                case (int)System.Windows.Forms.Keys.Add:    // Add  (Expand node)
                    oNode = advTree1.SelectedNode;
                    if ((oNode == null) || (oNode.Expanded == true))
                        break;
                    oNode.Expand();
                    break;
                /// If the user presses the - key, collapse the Node
                case (int)System.Windows.Forms.Keys.Subtract:	// Minus (Collapse node)
                    oNode = advTree1.SelectedNode;
                    if ((oNode == null) || (oNode.Expanded == false))
                        break;
                    oNode.Collapse();
                    break;
                /// If the user presses the * key, expand all the sub nodes So we can see all the nodes.
                case (int)System.Windows.Forms.Keys.Multiply:
                    oNode = advTree1.SelectedNode;
                    ExpandRecursively(oNode);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Expands a node and then each of its current children recursively, depth first. A null
        /// node, such as no selection, throws and the exception is swallowed.
        /// </summary>
        private void ExpandRecursively(DevComponents.AdvTree.Node selectedNode)
        {
            try
            {
                selectedNode.Expand();
                foreach (DevComponents.AdvTree.Node child in selectedNode.Nodes)
                {
                    if (child != null)
                        ExpandRecursively(child);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A single click previews the selection without closing the popup. After the same access
        /// check as the double-click, which here also exempts tab folders, it writes the full path
        /// into the text box and enables the filing controls: for new emails or inline responses
        /// FileTo is ticked with SingleClick raised, otherwise the File button is enabled. A
        /// network failure, file-site node or disallowed type clears the text and folder instead.
        /// SingleClick is lowered in finally.
        /// </summary>
        public void advTree1_MouseClick(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                bool bNetWorkFailure = false;
                m_oSelectedFolder = GetSelectedItem();
                // The network check only records a failure here; the outcome is applied in the
                // condition further down.
                if (m_oRegistry != null)
                {
                    if (m_oRegistry.getCheckNetWorkState())
                    {
                        GetOffSiteMode();
                        if (m_bOffSite == false)
                        {
                            if (WorkSiteEmailManagement.ModuleState.Instance.NetworkStatus !=
                                enumNWConnectionStatus.imEMNWConnectionStatus_CONNECTED)
                            {
                                bNetWorkFailure = true;
                            }
                        }
                    }
                }
                // Block folders for which the user doesn't have write access.
                if (m_oSelectedFolder != null)
                {
                    AccessRight permission = m_oSelectedFolder.EffectiveAccess;
                    m_Log.Add(0, "### ACCESS RIGHTS: " + permission.ToString() + " - " + m_oSelectedFolder.Name, "advTree1_MouseClick");

                    // Workspaces and tabs are exempt from the write-access check.
                    if (!m_oSelectedFolder.ObjectType.SupportsType(imObjectType.imTypeWorkspace)
                        && !m_oSelectedFolder.ObjectType.SupportsType(imObjectType.imTypeTab))
                    {
                        if (permission != AccessRight.imRightReadWrite
                            && permission != AccessRight.imRightAll)
                        {
                            m_Log.Add(0, "###INSIDE ACCESS RIGHTS" + permission.ToString(), "advTree1_MouseClick");
                            string warningMessage = string.Format(Resources.FolderPermissionWarningMessage, m_oSelectedFolder.Name);
                            MessageBox.Show(warningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            m_oFilingToolbar.m_oTextBoxX1.Text = "";
                            m_oFilingToolbar.m_oSelectedFolder = null;
                            if (m_oMailItemWrapper != null)
                                m_oMailItemWrapper.SelectedFolder = null;
                            this.UserSelected = false;
                            m_bSelectedNode = false;
                            m_oSelectedFolder = null;
                            return;
                        }

                    }
                }

                // All three conditions must hold for the click to fill in the location.
                if ((IsFileSiteNodeSelected() == false) && (IsOperationAllowed()) && (bNetWorkFailure == false))
                {
                    if ((m_bNewEmail == true) || ((m_oFilingToolbar != null) && (m_oFilingToolbar.IsInlineResponse == true)))
                    {
                        if (m_oFilingToolbar != null && m_oFilingToolbar.FileTo != null)
                        {
                            m_oFilingToolbar.FileTo.Enabled = true;
                            m_oFilingToolbar.SingleClick = true;
                            m_oFilingToolbar.FileTo.Checked = true;
                        }
                    }
                    else if (m_oFilingToolbar != null && m_oFilingToolbar.idFILE != null)
                    {
                        m_oFilingToolbar.idFILE.Enabled = true;
                    }
                    m_oFilingToolbar.m_oTextBoxX1.Text = GetFullPath(ref m_oSelectedFolder, false);
                    UserSelected = true;
                    m_bSelectedNode = true;
                    // The folder's object ID is stored on the mail item as the 'SelectedFolder'
                    // custom property, but only while FileTo is ticked.
                    if ((m_oMailItemWrapper != null) && m_oFilingToolbar.FileTo.Checked)
                    {
                        m_oMailItemWrapper.SelectedFolder = m_oSelectedFolder;
                        m_oMailItemWrapper.AddCustomProperty("SelectedFolder", m_oSelectedFolder.ObjectID);
                    }
                }

                else
                {
                    // The filing controls are enabled even when the selection is rejected; only
                    // the text and folder are cleared.
                    if (m_bNewEmail)
                    {
                        if (m_oFilingToolbar != null && m_oFilingToolbar.FileTo != null)
                            m_oFilingToolbar.FileTo.Enabled = true;
                    }
                    else if (m_oFilingToolbar != null && m_oFilingToolbar.idFILE != null)
                    {
                        m_oFilingToolbar.idFILE.Enabled = true;
                    }

                    m_oFilingToolbar.SingleClick = true;
                    m_oFilingToolbar.m_oTextBoxX1.Text = "";
                    m_oFilingToolbar.m_oSelectedFolder = null;
                }
                m_bNoSearch = true;
            }
            catch (Exception ex)
            {
                m_Log.Add(0, "exception - " + ex.Message + ex.StackTrace, "advTree1_MouseClick");
            }
            finally
            {
                m_oFilingToolbar.SingleClick = false;
            }

        }


        /// <summary>
        /// Creates a node from a suggestion or recent-location hashtable. With bShowWS the text is
        /// 'workspace\...\folder', or 'database\folder' when the workspace name is empty, or just
        /// the workspace when the folder name is empty; e.g. workspace 'Smith' and folder 'Email'
        /// give 'Smith\...\Email'. A non-empty FOLDER_PATH entry replaces any of these. The node
        /// carries a CMyFolder wrapper in both Tag and DataKey, so later lookups go through its
        /// moniker.
        /// </summary>
        private DevComponents.AdvTree.Node AddItemToTreeViewEx(DevComponents.AdvTree.Node oParent, ref Hashtable oResult, bool bShowWS)
        {
            DevComponents.AdvTree.Node oChild = new DevComponents.AdvTree.Node();
            try
            {
                string strText = "";
                // A null hashtable returns null, which the callers use to skip counting that
                // entry.
                if (oResult == null)
                    return null;
                string strWS = "";
                string strFolder = oResult[Constants.FOLDER_NAME].ToString();
                if (bShowWS)
                {
                    string strDB = "";
                    strWS = oResult[Constants.WORKSPACE_NAME].ToString();
                    if (strWS == "")
                    {
                        strDB = oResult[Constants.DATABSE].ToString();
                        strWS = strDB + "\\" + strFolder;
                    }
                    else if (strFolder != "")
                    {
                        strWS = strWS + "\\...\\" + strFolder;
                    }
                    strText = strWS;
                }
                else
                {
                    strText = strFolder;
                }

                #region SHORTEN TEXT TO FOLDER PATH IF AVAILABLE                
                // Kept in its own try so a failure reading the path leaves the text already built.
                try
                {
                    if (oResult.ContainsKey(Constants.FOLDER_PATH))
                    {
                        string strFolderPath = oResult[Constants.FOLDER_PATH].ToString();
                        if (!String.IsNullOrEmpty(strFolderPath))
                        {
                            strText = strFolderPath;
                        }
                    }
                }
                catch
                {

                }
                #endregion


                oChild.Text = strText;
                oChild.Name = strText;
                CMyFolder oFolderWrapper = new CMyFolder(oResult);
                oChild.Tag = oFolderWrapper;
                oChild.DataKey = oFolderWrapper;
                // strWS is non-empty only when bShowWS is set and a workspace or database name was
                // found, and that alone chooses index 3 over index 5.
                if (strWS != "")
                    oChild.ImageIndex = 3;
                else
                    oChild.ImageIndex = 5;
                oChild.ExpandVisibility = eNodeExpandVisibility.Visible;
                // The client-matter cell is added only when the registry enables it, and then from
                // the hashtable's own client and matter values.
                if (m_oRegistry.ShowClientMatter())
                {
                    AddClientMatterEx(ref oChild, ref oResult);
                }
                if (oParent == null)
                    advTree1.Nodes.Add(oChild);
                else
                    oParent.Nodes.Add(oChild);                
            }
            catch (Exception)
            {
            }            
            return oChild;
        }

        /// <summary>
        /// Creates a node for a folder. With bShowWS or bFolderSearch the text starts with the
        /// workspace name and a separator: '\' when the parent is the workspace itself, otherwise
        /// online a database prefix for root folders plus a '...' marker; offsite that separator
        /// stays empty. Example with bFolderSearch: 'Email' directly under workspace 'Smith' gives
        /// 'Smith\Email', and one level deeper gives 'Smith\...\Email'. Plain mode shows just the
        /// folder name.
        /// </summary>
        private DevComponents.AdvTree.Node AddItemToTreeView(DevComponents.AdvTree.Node oParent, ref IManFolder oFolder, bool bShowWS, bool bFolderSearch = false)
        {
            DevComponents.AdvTree.Node oChild = new DevComponents.AdvTree.Node();
            String strText = "";
            IManFolder oFolderTag = null;
            // A null folder returns an empty node that is not attached to the tree.
            if (oFolder == null)
                return oChild;
            if (bShowWS)
            {
                oFolderTag = oFolder.Workspace;
                IManFolder parent = (IManFolder)oFolder.Parent;
                string strEmpty = "";
                if ((parent != null) && (parent.ObjectType.ObjectType == imObjectType.imTypeWorkspace))
                    strEmpty = "\\";
                else if (m_bOffSite == false)
                {
                    if (parent == null)
                    {
                        strEmpty = oFolder.Database.Name + "\\";
                    }
                    strEmpty += "...\\";
                }
                if (oFolderTag != null)
                    strText = oFolderTag.Name + strEmpty + oFolder.Name;
                else
                    strText = strEmpty + oFolder.Name;
            }
            /// In case of Folder Type A, B srtructures
            else if (bFolderSearch)
            {
                oFolderTag = oFolder.Workspace;
                IManFolder parent = (IManFolder)oFolder.Parent;
                string strEmpty = "";
                if ((parent != null) && (parent.ObjectType.ObjectType == imObjectType.imTypeWorkspace))
                    strEmpty = "\\";
                else if (m_bOffSite == false)
                {
                    if (parent == null)
                    {
                        strEmpty = oFolder.Database.Name + "\\";
                    }
                    else
                    {
                        strEmpty = "\\...\\";
                    }
                }
                if (oFolderTag != null)
                    strText = oFolderTag.Name + strEmpty + oFolder.Name;
                else
                    strText = strEmpty + oFolder.Name;
            }
            else
            {
                strText = oFolder.Name;
            }
            oChild.Text = strText;
            oChild.Name = strText;
            // Only the bShowWS and bFolderSearch branches set oFolderTag, making Tag the workspace
            // while DataKey keeps the folder; in folder-search mode GetSelectedItem reads DataKey,
            // so the folder is what gets selected while the icon reflects the workspace.
            if (oFolderTag != null)
            {
                oChild.Tag = oFolderTag;
                IManFolder folder = (IManFolder)oFolderTag;
                oChild.ImageIndex = GetImageIndexFromFolder(ref folder);
                oChild.DataKey = oFolder;
            }
            else
            {
                oChild.Tag = oFolder;
                IManFolder oManFolder = (IManFolder)oFolder;
                oChild.ImageIndex = GetImageIndexFromFolder(ref oManFolder);
                oChild.DataKey = oFolder;
            }

            oChild.ExpandVisibility = eNodeExpandVisibility.Visible;
            // With a workspace prefix in the text, client and matter come from that workspace;
            // otherwise from the folder itself, which AddClientMatter ignores unless it is a
            // workspace.
            if ((bShowWS == true) || (bFolderSearch == true))
            {
                IManFolder oWS = oFolder.Workspace;
                if (oWS != null)
                    AddClientMatter(ref oChild, ref oWS);
            }
            else
            {
                AddClientMatter(ref oChild, ref oFolder);
            }

            if (oParent == null)
                advTree1.Nodes.Add(oChild);
            else
                oParent.Nodes.Add(oChild);

            return oChild;
        }

        /// <summary>
        /// Maps a folder's type and whether its security is inherited to a position in the icon
        /// strip. Types are checked in order: workspace, tab, document search folder, workspace
        /// search folder, then any other folder; null security counts as inherited. Example: a tab
        /// with its own security gets 30, an ordinary folder that inherits security gets 5.
        /// </summary>
        int GetImageIndexFromFolder(ref IManFolder oFolder)
        {
            int nIndex = 0;

            IManObjectType type = oFolder.ObjectType;
            if (type == null)
                return 0;
            if (type.SupportsType(imObjectType.imTypeWorkspace))
                nIndex = 3;
            else if (type.SupportsType(imObjectType.imTypeTab))
            {
                if ((oFolder.Security == null) || (oFolder.Security.Inherited == true))
                    nIndex = 20;
                else
                    nIndex = 30;
            }
            else if (type.SupportsType(imObjectType.imTypeDocumentSearchFolder))
            {
                if ((oFolder.Security == null) || (oFolder.Security.Inherited == true))
                    nIndex = 10;
                else
                    nIndex = 29;
            }
            else if (type.SupportsType(imObjectType.imTypeWorkspaceSearchFolder))
                nIndex = 19;
            else if ((oFolder.Security == null) || (oFolder.Security.Inherited == true))
                nIndex = 5;
            else
                nIndex = 27;

            return nIndex;
        }

        /// <summary>
        /// A null folder is not a workspace.
        /// </summary>
        bool IsWorkspace(ref IManFolder oFolder)
        {
            if (oFolder == null)
                return false;
            return oFolder.ObjectType.SupportsType(imObjectType.imTypeWorkspace);
        }

        /// This checks entire parent to create a filing path, if it is a store node, 
        /// it checks for workspace name in parent node,The reason for store node check is to force user to select the Location 
        /// from Browse location as the full path is to be selected after typing
        /// But if workspace is found then working directory will be passed to bulk loader it more convenient if file/folder type variation
        /// is open. as Bulk loader then will set the path until the client workspace(store node) and that will be set in selected workspace.
        private string GetFullPath(ref IManFolder oFolder, bool bPartial)
        {

            // Walks up the parents until it reaches a workspace. Full mode prepends each name:
            // 'Email' under 'Corr' under workspace 'Smith' gives 'Smith\Corr\Email\'. Partial mode
            // keeps only the starting folder and marks skipped levels, giving 'Smith\...\Email\'.
            // Without a workspace above, the result starts with '\', e.g. '\Corr\Email\'. A
            // trailing backslash is added whenever anything was built.
            IManFolder oParent = oFolder;
            string strText = "";
            string strText2 = "";
            bool bPartialOK = false;
            while (oParent != null)
            {
                if (IsWorkspace(ref oParent))
                    break;
                if (bPartial)
                {
                    if (strText == "")
                    {
                        strText = "\\" + oParent.Name;
                    }
                    else
                        bPartialOK = true;
                }
                else
                    strText = "\\" + oParent.Name + strText;

                oParent = oParent.Parent;
            }

            // For a workspace whose selected node shows different text, such as a prefixed search
            // result, the node text is returned as-is and the caller's folder reference is
            // replaced through ref with the node's DataKey.
            if (IsWorkspace(ref oFolder))
            {
                DevComponents.AdvTree.Node oChild = advTree1.SelectedNode;          
                if (oChild != null)
                {
                    string strNodeText = oChild.Text;
                    if (strNodeText != oFolder.Name)
                    {
                        oFolder = (IManFolder)oChild.DataKey;                        
                        return strNodeText;
                    }
                }
            }
            if (bPartialOK)
                strText = "\\..." + strText;

            if (oParent != null)
                strText2 = oParent.Name + strText + "\\";
            else if (strText != "")
                strText2 = strText + "\\";

            return strText2;
        }
        /// Gets the default email folder of the workspace the user chose in the filing tree
        /// by running the default email folder command on it.
        private bool GetDefaultEmailFolderForWorkSpace(ref IManObject imanObject, ref IManFolder defaultEmailFolder, ref bool cancelClicked, ref bool bMultipleDefaultFolders)
        {
            // Runs the default-email-folder command with the object as DestinationObject, then
            // reads results back from the context items: 'IManExt.Refresh' false means cancelled,
            // 'quadeZo.MultipleDefaultFolders' flags several candidates, and
            // 'NewDestinationObject' holds the chosen folder when not cancelled. Returns true only
            // when a destination came back. Both COM objects are released in finally.
            bool bFolderFound = false;
            Interop.quadeZo.GetDefaultEmailFolderCmd oCmd = null;
            ContextItems oContextItems = null;
            try
            {
                oCmd = new Interop.quadeZo.GetDefaultEmailFolderCmdClass();
                oContextItems = new ContextItemsClass();
                ((IContextItems)oContextItems).Add("DestinationObject", imanObject);
                ((Interop.quadeZo.ICommand)oCmd).Initialize((object)oContextItems as Interop.quadeZo.IContextItems);
                ((Interop.quadeZo.ICommand)oCmd).Update();
                ((Interop.quadeZo.ICommand)oCmd).Execute();

                try
                {
                    // If the key cannot be read, cancelClicked keeps the caller's value.
                    cancelClicked = !(bool)((IContextItems)oContextItems).Item("IManExt.Refresh");
                }
                catch
                {
                    m_Log.Add(0, "Exception: Failed to read IManExt.Refresh", "FilingTree.GetDefaultEmailFolderForWorkSpace");
                }

                try
                {
                    bMultipleDefaultFolders = (bool)((IContextItems)oContextItems).Item("quadeZo.MultipleDefaultFolders");
                }
                catch
                {
                }

                object oNewDestination = null;
                try
                {
                    // The destination is read only when the command was not cancelled.
                    if (!cancelClicked)
                        oNewDestination = ((IContextItems)oContextItems).Item("NewDestinationObject");
                }
                catch
                {
                    oNewDestination = null;
                    m_Log.Add(0, "Exception: Failed to read NewDestinationObject", "FilingTree.GetDefaultEmailFolderForWorkSpace");
                }

                if (oNewDestination != null)
                {
                    bFolderFound = true;
                    defaultEmailFolder = oNewDestination as IManFolder;
                }
            }
            catch (Exception)
            {
                bFolderFound = false;
            }
            finally
            {
                if (oContextItems != null)
                {
                    Marshal.ReleaseComObject(oContextItems);
                    oContextItems = null;
                }
                if (oCmd != null)
                {
                    Marshal.ReleaseComObject(oCmd);
                    oCmd = null;
                }
            }

            return bFolderFound;
        }

        /// <summary>
        /// Builds a display path that starts with '\' and the database name. With a Path
        /// collection, each ancestor is appended in order using 1-based ItemByIndex. Otherwise a
        /// folder gets its workspace, or database, name and one '\' per ancestor, where workspace
        /// ancestors add only the separator: 'Email' under 'Corr' under workspace 'Smith' in 'DB1'
        /// gives '\DB1\Smith\Corr\Email'. A workspace gets just its name. Used for hover tooltips.
        /// </summary>
        string GetFullPathEx(IManFolder folder)
        {
            string strPath = @"\";
            try
            {
                strPath += folder.Database.Name;
                IManFolders oParentFolders = folder.Path;
                if (oParentFolders != null)
                {
                    for (int nIndex = 0; nIndex < oParentFolders.Count; nIndex++)
                    {
                        strPath += @"\";
                        IManFolder obj = (IManFolder)oParentFolders.ItemByIndex(nIndex + 1);
                        IManWorkspace ws = (IManWorkspace)obj.Workspace;
                        strPath += obj.Name;
                    }
                }
                else if (folder.ObjectType.ObjectType == imObjectType.imTypeFolder)
                {
                    string ws1 = @"\";
                    ws1 += (folder.Workspace != null) ? folder.Workspace.Name : folder.Database.Name;
                    IManFolder oParent = folder.Parent;
                    while (oParent != null)
                    {
                        ws1 += @"\";
                        if (oParent.ObjectType.ObjectType != imObjectType.imTypeWorkspace)
                            ws1 += oParent.Name;
                        oParent = oParent.Parent;
                    }
                    strPath += ws1;
                    strPath += folder.Name;
                }
                else if (folder.ObjectType.ObjectType == imObjectType.imTypeWorkspace)
                {
                    strPath += @"\";
                    strPath += folder.Name;
                }
            }
            catch (Exception e)
            {
                m_Log.Add(0, "Exception - " + e.Message, "GetFullPathEx");
            }
            return strPath;
        }


        /// <summary>
        /// Event handler that is called when the textbox custom button is clicked
        /// This method gets the suggestion either from inetlligent filing or most recentyl used locations.
        /// </summary>
        public void TextBoxX1_ButtonCustomClickEx()
        {
            // Handles the text box's custom button: the event is ignored unless the toolbar text
            // box has focus. It takes the new email's item, or the single selected explorer item
            // when that is a mail item, fetches fresh suggestions for it, and shows the suggestion
            // and recent groups, or only recent locations when no suggestions exist.
            m_oFilingToolbar.m_picSuggestion.Visible = false;
            try
            {
                #region Check whether Client Button is clicked and not Find Toolbar button
                if (UnManagedMethods.GetFocus() != m_oFilingToolbar.m_oTextBoxX1.Handle)
                {
                    m_Log.Add(3, "Event is generated without focus", "TextBoxX1_ButtonCustomClickEx");
                    return;
                }
                #endregion

                // The timer is stopped so a pending search does not replace the lists shown here.
                m_oTimer.Enabled = false;

                MailItem oMailItem = null;
                GetOffSiteMode();
                if (m_bNewEmail && m_oMailItem != null)
                    oMailItem = m_oMailItem;
                else
                {
                    if (m_oExplorerWrapper != null)
                    {
                        /// AT LEAST ONE MESSAGE SHOULD BE SELECTED IN EXPLORER
                        if (m_oExplorerWrapper.Explorer.Selection.Count == 1)
                        {
                            object oItem = m_oExplorerWrapper.Explorer.Selection[1];
                            if ((oItem != null) && (oItem is MailItem))
                                oMailItem = (MailItem)oItem;
                        }
                    }
                }
                if (oMailItem != null)
                {
                    Hashtable[] htResults = GetSuggestions(oMailItem);
                    List<Hashtable> listHTResults = new List<Hashtable>();
                    int nIndex = -1;
                    GetResultsEx(ref htResults, ref listHTResults, ref nIndex);


                    if (listHTResults != null)
                        m_htSuggestions = listHTResults;

                }
                // With no new suggestions, a previously cached list is still shown if it has
                // entries.
                if ((m_htSuggestions == null) || (m_htSuggestions.Count == 0))
                    ShowSuggestionsAndRecentLocations(false, true, true);
                else
                    ShowSuggestionsAndRecentLocations(true, true, true);
            }
            catch (Exception e)
            {
                m_Log.Add(0, "Exception - " + e.Message, "TextBoxX1_ButtonCustomClickEx");
            }
        }
        public void SetSuggestions(List<Hashtable> htResults)
        {
            m_htSuggestions = htResults;
        }
        /// <summary>
        /// Wraps the mail item in a MailHandler and asks the shared wrapper for suggestions, with
        /// IsForce raised for the duration of the call. Returns null when the call throws.
        /// </summary>
        public Hashtable[] GetSuggestions(MailItem oMailItem)
        {
            Hashtable[] htResults = null;
            try
            {
                MailHandler oMail = new MailHandler(false, m_Log, oMailItem);

                zalneLioWrapper oSearch = Connect.GetZalneLioWrapper();
                oSearch.IsForce = true;
                htResults = oSearch.GetFilingSuggestion(ref oMail, m_oDms, ref m_oFilingToolbar);
                oSearch.IsForce = false;
            }
            catch (Exception e)
            {
                m_Log.Add(1, "Exception: " + e.Message + e.StackTrace, "FilingTree.GetSuggestions");
            }
            return htResults;
        }


        /// <summary>
        /// Reads the sender and subject through a Redemption SafeMailItem and adds them to
        /// htInputParams as 'Sender' and 'Subject'. The sender falls back to the sent-on-behalf-of
        /// name and then to the raw field held in SenderProp; the subject is always read from its
        /// raw field. Hashtable.Add throws if a key already exists, and the catch logs it.
        /// </summary>
        private void GetEMailProperties(ref Hashtable htInputParams, ref MailHandler oMail)
        {
            #region Data Extraction
            string strSenderName = "";
            string strSubject = "";
            try
            {
                int SenderProp = System.Convert.ToInt32(0x3FFA001E);
                int subjectProp = System.Convert.ToInt32(0x0037001E);
                SafeMailItem oMailItem = null;
                oMailItem = EMM.RedemptionLoader.new_SafeMailItem();
                oMailItem.Item = oMail.MailItem;

                #region  Check for Subject and populate LowerCaseEmailSubject and  UpperCaseEmailSubject properties
                object objEmailProp = null;
                strSenderName = oMailItem.SenderName;
                if (String.IsNullOrEmpty(strSenderName))
                {
                    strSenderName = oMailItem.SentOnBehalfOfName;
                    if (String.IsNullOrEmpty(strSenderName))
                    {
                        /// MAPI INTEFACE FOR ON BEHALF SENDER OF THE MESSAGE
                        objEmailProp = oMailItem.Fields[SenderProp];
                        if (objEmailProp != null)
                        {
                            strSenderName = objEmailProp.ToString();
                        }
                        else
                        {
                            strSenderName = "";
                        }
                    }
                }
                htInputParams.Add("Sender", strSenderName);
                objEmailProp = oMailItem.Fields[subjectProp];
                if (objEmailProp != null)
                    strSubject = objEmailProp.ToString();

                htInputParams.Add("Subject", strSubject);
                Marshal.ReleaseComObject(oMailItem);
                oMailItem = null;
                #endregion
            }
            catch (Exception ex)
            {
                m_Log.Add(1, "GetEMailProperties - Exception: " + ex.Message, "FilingTree");
            }
            #endregion
        }
        /// <summary>
        /// Starts a drag; MouseMove resizes only while this flag is set.
        /// </summary>
        private void ResizeTree_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.m_bTreeDrag = true;
            
        }

        /// <summary>
        /// While dragging, e.X and e.Y are pointer offsets relative to the handle, which moves with
        /// the drag, so adding them grows or shrinks the tree, browse box and form by the distance
        /// moved. Example: a 400-pixel tree dragged 20 pixels right with a 1180 cap becomes 420.
        /// </summary>
        private void ResizeTree_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_bTreeDrag == true)
            {
                Label lb = (System.Windows.Forms.Label)sender;

                // The label's Tag holds its index as set in InitializeTreeControl; handle 0, the
                // only one created, resizes both directions.
                int pos = System.Convert.ToInt32(lb.Tag.ToString()); // so that the position of the Drag resizes accordingly.                
                switch (pos)
                {
                    case 0: //resize the height and width bottom of the tree
                    case 1:
                        int nAdd = 0;
                        int nMaxWidth = TREE_MAX_WIDTH;
                        // For a new email in an inspector, the checkbox width counts against the
                        // width cap.
                        if ((m_oMailItem != null) && (m_bNewEmail))
                        {
                            nAdd = m_bFileNewEMail.Width;
                        }
                        // Width changes apply only when the new width stays at least MIN_SIZE
                        // (200) and, plus nAdd, below TREE_MAX_WIDTH.
                        if ( ( (advTree1.Width + e.X) >= MIN_SIZE ) && ( (advTree1.Width + e.X + nAdd) < nMaxWidth ) )
                        {
                            lb.Left += e.X;
                            advTree1.Width += e.X;
                            m_idBrowseLocation.Width += e.X;
                            DevComponents.AdvTree.ColumnWidth w = advTree1.Columns[0].Width;
                            // The first column grows with the tree only while it stays at least
                            // MIN_SIZE - 10 = 190 pixels.
                            if ((w.Absolute + e.X) >= (MIN_SIZE - 10))
                                w.Absolute += e.X;
                            this.Width += e.X;
                        }
                        // Height changes need at least MIN_SIZE and the tree plus twice the browse
                        // box height below TREE_MAX_HEIGHT.
                        if ( ( (advTree1.Height + e.Y) >= MIN_SIZE) && ( (advTree1.Height + e.Y + m_idBrowseLocation.Height + m_idBrowseLocation.Bounds.Height) < (TREE_MAX_HEIGHT) ) )
                        {
                            lb.Top += e.Y;
                            advTree1.Height += e.Y;
                            m_idBrowseLocation.Top = advTree1.Bottom;
                            this.Height += e.Y;
                        }
                        break;
                    case 2: //resize the height (bottom) of the tree.
                        if ((advTree1.Height + e.Y) >= MIN_SIZE)
                        {
                            lb.Top += e.Y;
                            advTree1.Height += e.Y;
                            m_idBrowseLocation.Top = advTree1.Bottom;
                            this.Height += e.Y;
                        }
                        break;
                    default:
                        m_Log.Add(0, "unknown object", "ResizeTree_MouseMove");
                        break;
                }

                /// MOVE THE OTHER RESIZE HANDLES AFTER MOVING THE ONES ACTUALLY DRAGGED
                m_linkBrowse.Left = m_idBrowseLocation.Right - m_linkBrowse.Width - BROWSE_LOCATION;
                m_linkBrowse.Top = m_idBrowseLocation.Top + 1;
                m_picBrowse.Left = m_linkBrowse.Right;
                m_picBrowse.Top = m_idBrowseLocation.Top + 1;
            }

        }

        /// <summary>
        /// Ends the drag; ShowHandles then lays out every control again for the new size.
        /// </summary>
        void ResizeTree_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.m_bTreeDrag = false;
            ShowHandles();
        }

        /// Display the tree view 
        public void ShowResultsTree()
        {
            advTree1.Visible = true;
        }

        /// The Resize Area and the Resize Tree disappear, the		
        /// current Selected Node Is Expanded And Selected.
        public void HideHandles()
        {
            // Stops the timer, resets the text box custom button to the drop icon with Tag 2, and
            // hides the whole form; the tree contents stay in place.
            try
            {
                m_oTimer.Stop();                
                m_oTextBoxX1.ButtonCustom.Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.drop, SystemInformation.SmallIconSize).ToBitmap();
                m_oTextBoxX1.ButtonCustom.Image.Tag = 2;
                this.Visible = false;
            }
            catch (Exception e)
            {
                m_Log.Add(0, "Exception - " + e.Message, "HideHandles");
            }
        }

        /// Move the resize handles to the right place
        private void MoveHandles()
        {
            // Puts each 16x16 handle at the bottom-right corner of the browse box; xList and yList
            // hold one entry per handle, matching RESIZE_HANDLES.
            try
            {

                int ow = m_idBrowseLocation.Left;
                int oh = m_idBrowseLocation.Top;
                int w = m_idBrowseLocation.Width;
                int h = m_idBrowseLocation.Height;
                int[] xList = { m_idBrowseLocation.Right - 16 };
                int[] yList = { m_idBrowseLocation.Bottom - 16 };
                for (int i = 0; i < RESIZE_HANDLES; i++)
                {
                    m_lblTreeResize[i].SetBounds(xList[i], yList[i], 16, 16);

                }

            }
            catch (Exception)
            {
            }
        }

        private void TimerStop()
        {
        }

        private void SelectFileToCheckBox()
        {
        }

        /// <summary>
        /// Splits the tree width 70/30, taking the scrollbar width plus 9, or just 5, off the
        /// second column. Example: a 500-pixel tree without a scrollbar gives 350 and 145.
        /// </summary>
        private void ResizeColumns(bool bScrollBar)
        {
            try
            {
                DevComponents.AdvTree.ColumnWidth w1 = advTree1.Columns[0].Width;
                DevComponents.AdvTree.ColumnWidth w2 = advTree1.Columns[1].Width;
                int nR = advTree1.Margin.Size.Width;
                int nW = advTree1.Size.Width;
                double ratio = nW * 0.70;
                int nCW1 = Convert.ToInt32(ratio);
                int nCW2 = 200;
                if (bScrollBar)
                    nCW2 = nW - nCW1 - advTree1.VScrollBar.Bounds.Width - 9;
                else
                    nCW2 = nW - nCW1 - 5;

                w1.Absolute = nCW1;
                w2.Absolute = nCW2;
            }
            catch
            {
                m_Log.Add(0, "Exception ", "ResizeColumns");
            }
        }

        /// <summary>
        /// Configures the tree's appearance and events, builds the context menu except for new
        /// emails, and restores width, height and column width from application settings. A
        /// ConfigurationErrorsException means the settings could not be loaded; the named file is
        /// deleted and fallbacks of 300 wide, 310 high or a 180-pixel column are used. It also
        /// creates the resize handle and adds it over the tree.
        /// </summary>
        private void InitializeTreeControl()
        {
            try
            {
                this.BackColor = Color.White;
                #region TREE VIEW CONTROL INITIALISE

                // Starts hidden; HideHandles uses the timer and the toolbar text box, which
                // Initialize prepares before calling this method.
                this.HideHandles();
                advTree1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
                advTree1.ExpandButtonType = eExpandButtonType.Rectangle;
                advTree1.ExpandWidth = 14;
                advTree1.BackColor = SystemColors.Window;
                this.m_oElementStyle = new ElementStyle();
                this.m_oElementStyle.Name = "ElelmentStyle";
                this.m_oElementStyle.TextColor = System.Drawing.SystemColors.ControlText;
                advTree1.NodeStyle = m_oElementStyle;
                advTree1.Styles.Add(m_oElementStyle);
                advTree1.ColumnsVisible = true;
                advTree1.GridColumnLines = false;

                // Handlers are attached in code; the designer already wires hover, leave, size and
                // header events.
                advTree1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.advTree1_KeyUp);
                advTree1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.advTree1_MouseDoubleClick);
                
                advTree1.LostFocus += new System.EventHandler(this.advTree1_LostFocus);
                advTree1.GotFocus += new System.EventHandler(this.advTree1_GotFocus);
                advTree1.NonSelectableItemReached += new System.EventHandler(this.advTree1_NonSelectableItemReached);
                advTree1.UpKeyOnFirstItemPressed += new System.EventHandler(this.advTree1_UpKeyOnFirstItemPressed);
                advTree1.LetterKeyPressed += new System.EventHandler(this.advTree1_LetterKeyPressed);

                advTree1.MultiSelect = true;
                advTree1.HotTracking = true;
                advTree1.FullRowSelect = true;
                advTree1.TabStop = true;

                advTree1.BeforeExpand += new AdvTreeNodeCancelEventHandler(advTree1_BeforeExpand);
                
                advTree1.AfterExpand += new AdvTreeNodeEventHandler(advTree1_AfterExpand);
                advTree1.AfterCollapse += new AdvTreeNodeEventHandler(advTree1_AfterCollapse);
                advTree1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.advTree1_MouseClick);
                // The context menu is filled only for non-new emails, but it is attached in both
                // cases and may therefore be empty.
                if (!m_bNewEmail)
                {
                    AddTreeContextMenu();
                }

                advTree1.ContextMenuStrip = m_oCMAdvTree;
                m_oCMAdvTree.Opened += new EventHandler(TreeContextMenu_Opened);
                int nWidth = 0;
                try
                {
                    // The inspector window and the explorer keep separate saved widths.
                    if (m_oMailItem != null)
                        nWidth = (int)WorkSiteEmailManagement.Properties.Settings.Default.EMail_FilingTreeWidth;
                    else
                        nWidth = (int)WorkSiteEmailManagement.Properties.Settings.Default.ResultWindowWidth;
                }
                catch (ConfigurationErrorsException e)
                {
                    // The file name comes from the exception or, failing that, from an inner
                    // ConfigurationErrorsException; File.Exists returns false for an empty string,
                    // so nothing is deleted when no name is found.
                    string strFile = "";
                    if (!String.IsNullOrEmpty(e.Filename))
                        strFile = e.Filename;
                    else
                    {
                        ConfigurationErrorsException innerEx = e.InnerException as ConfigurationErrorsException;
                        if ((innerEx != null) && (!String.IsNullOrEmpty(innerEx.Filename)))
                        {
                            strFile = innerEx.Filename;
                        }
                    }
                    if (File.Exists(strFile))
                    {
                        File.Delete(strFile);
                    }
                    nWidth = 300;
                }

                // A non-positive stored width is replaced by the span from the text box's left to
                // m_lblResize's right minus 3, and any result up to MIN_SIZE becomes 200, so a
                // stored 150 becomes 200.
                if (nWidth <= 0)
                    nWidth = m_lblResize.Right - this.m_oTextBoxX1.Left - 3;
                if (nWidth <= MIN_SIZE)
                    nWidth = MIN_SIZE;
                advTree1.Width = nWidth;
                this.Width = advTree1.Width;

                try
                {
                    if (m_oMailItem != null)
                        advTree1.Height = (int)WorkSiteEmailManagement.Properties.Settings.Default.EMail_FilingTreeHeight;
                    else
                        advTree1.Height = (int)WorkSiteEmailManagement.Properties.Settings.Default.Filing_TreeHeight;
                }
                catch (ConfigurationErrorsException e)
                {
                    string strFile = "";
                    if (!String.IsNullOrEmpty(e.Filename))
                        strFile = e.Filename;
                    else
                    {
                        ConfigurationErrorsException innerEx = e.InnerException as ConfigurationErrorsException;
                        if ((innerEx != null) && (!String.IsNullOrEmpty(innerEx.Filename)))
                        {
                            strFile = innerEx.Filename;
                        }
                    }
                   if (File.Exists(strFile))
                   {
                       File.Delete(strFile);
                   }
                    advTree1.Height = 310;
                }

                // A stored height of exactly 525 is replaced by half the explorer's client height,
                // e.g. 900 gives 450, when that height is positive.
                if (advTree1.Height == 525)
                {
                    RECT rect = new RECT();
                    UnManagedMethods.GetClientRect(m_hwndExplorer, ref rect);
                    m_Log.Add(0,
                        "Tree Height on Startup =  " + rect.Left +
                        "  Top = " + rect.Top +
                        "  Right = " + rect.Right +
                        " Bottom = " + rect.Bottom, "InitializeTreeControl");

                    if (rect.Bottom > 0)
                        advTree1.Height = (int)(rect.Bottom * 0.5);
                }

                // Height is held to at least 100, and the form is sized to the tree plus the
                // browse box below it.
                if (advTree1.Height < 100)
                    advTree1.Height = 100;
                this.Height = advTree1.Height + m_idBrowseLocation.Height;

                DevComponents.AdvTree.ColumnWidth w1 = advTree1.Columns[0].Width;
                int nCW1 = 0;
                try
                {
                    nCW1 = (int)WorkSiteEmailManagement.Properties.Settings.Default.Filing_TreeColumn;
                }
                catch (ConfigurationErrorsException e)
                {
                    string strFile = "";
                    if (!String.IsNullOrEmpty(e.Filename))
                        strFile = e.Filename;
                    else
                    {
                        ConfigurationErrorsException innerEx = e.InnerException as ConfigurationErrorsException;
                        if ((innerEx != null) && (!String.IsNullOrEmpty(innerEx.Filename)))
                        {
                            strFile = innerEx.Filename;
                        }
                    }
                    if (File.Exists(strFile))
                    {
                        File.Delete(strFile);
                    }
                    nCW1 = 180;
                }


                if (nCW1 < LISTVIEW_MAX_RESULTS)
                    nCW1 = LISTVIEW_MAX_RESULTS;
                DevComponents.AdvTree.ColumnWidth w2 = advTree1.Columns[1].Width;

                // Initialize the Resize handles
                for (int i = 0; i < RESIZE_HANDLES; i++)
                {
                    this.m_lblTreeResize[i] = new System.Windows.Forms.Label();
                    // The index string in Tag is what ResizeTree_MouseMove parses to choose the
                    // resize direction.
                    this.m_lblTreeResize[i].Tag = i.ToString();
                    this.m_lblTreeResize[i].TabIndex = i;
                    this.m_lblTreeResize[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                    this.m_lblTreeResize[i].BorderStyle = System.Windows.Forms.BorderStyle.None;
                    this.m_lblTreeResize[i].BackColor = BOX_COLOR;
                    this.m_lblTreeResize[i].Cursor = m_arrArrow[i];
                    this.m_lblTreeResize[i].Text = "";
                    this.m_lblTreeResize[i].Visible = false;
                    this.m_lblTreeResize[i].Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.Resize2, SystemInformation.SmallIconSize).ToBitmap();
                    this.m_lblTreeResize[i].BringToFront();
                    this.m_lblTreeResize[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.ResizeTree_MouseDown);
                    this.m_lblTreeResize[i].MouseMove += new System.Windows.Forms.MouseEventHandler(this.ResizeTree_MouseMove);
                    this.m_lblTreeResize[i].MouseUp += new System.Windows.Forms.MouseEventHandler(this.ResizeTree_MouseUp);
                }
                // Add the Resize handled to the control and make them 
                // the foreground
                for (int i = 0; i < RESIZE_HANDLES; i++)
                {
                    // Added to the tree's parent rather than to the tree, so the handle is
                    // positioned in form coordinates over the browse box.
                    advTree1.Parent.Controls.Add(this.m_lblTreeResize[i]);
                    this.m_lblTreeResize[i].BringToFront();
                }

                #endregion // TREE VIEW CONTROL INITIALISE
            }
            catch (Exception e)
            {
                string strMsg = "";
                strMsg = e.Message;
                m_Log.Add(0, "Exception : " + e.Message, "InitializeTreeControl");
            }
        }

        /// <summary>
        /// Matches the tree, browse box, first column and form width to the toolbar text box, then
        /// places the link BROWSE_LOCATION pixels in from the box's right end and the arrow right
        /// of the link, 8 pixels above the link's vertical middle.
        /// </summary>
        public void ResizeTreeView()
        {
            // Resize the Tree Control                

            advTree1.Width = m_oTextBoxX1.Width;
            m_idBrowseLocation.Width = m_oTextBoxX1.Width;
            DevComponents.AdvTree.ColumnWidth w = advTree1.Columns[0].Width;
            w.Absolute = m_oTextBoxX1.Width;
            this.Width = m_oTextBoxX1.Width;
            m_linkBrowse.Left = m_idBrowseLocation.Right - m_linkBrowse.Width - BROWSE_LOCATION;
            m_linkBrowse.Top = m_idBrowseLocation.Top + 1;
            m_picBrowse.Left = m_linkBrowse.Right;
            m_picBrowse.Top = m_linkBrowse.Top + m_linkBrowse.Height / 2 - 8;
        }
        #region TREE EVENTS
        /// <summary>
        /// Either header's size change saves both widths, which FilingTree_Load reads back on the
        /// next load.
        /// </summary>
        private void columnHeader1_HeaderSizeChanged(object sender, EventArgs e)
        {
            RegistryHandler.SetFilingToolbarColumnWidth(columnHeader1.Width.Absolute,
                columnHeader2.Width.Absolute);
        }

        private void columnHeader2_HeaderSizeChanged(object sender, EventArgs e)
        {
            RegistryHandler.SetFilingToolbarColumnWidth(columnHeader1.Width.Absolute,
                columnHeader2.Width.Absolute);
        }

        /// <summary>
        /// Records tree focus and starts the toolbar's timer.
        /// </summary>
        private void advTree1_GotFocus(object sender, EventArgs e)
        {
            m_bTreeFocus = true;
            m_oFilingToolbar.StartTimer();
        }
        /// <summary>
        /// Headers move when nodes collapse or expand, so the separator lines are repositioned
        /// after each change.
        /// </summary>
        private void advTree1_AfterCollapse(object sender, DevComponents.AdvTree.AdvTreeNodeEventArgs e)
        {
            UpdateLines();
        }

        public void advTree1_AfterExpand(object sender, DevComponents.AdvTree.AdvTreeNodeEventArgs e)
        {
            UpdateLines();
        }

        /// <summary>
        /// When a letter key reaches the tree, focus returns to the text box with the caret at the
        /// end and ProcessEventArgs appends the key's character, so typing carries on into the
        /// search text.
        /// </summary>
        public void advTree1_LetterKeyPressed(object sender, EventArgs e)
        {
            try
            {
                KeyEventArgs eventArgs = e as KeyEventArgs;
                if (eventArgs != null)
                {
                    m_oFilingToolbar.m_oTextBoxX1.Focus();
                    m_oFilingToolbar.m_oTextBoxX1.SelectionStart = m_oFilingToolbar.m_oTextBoxX1.Text.Length;
                    ProcessEventArgs(eventArgs);
                    m_oFilingToolbar.m_oTextBoxX1.SelectionStart = m_oFilingToolbar.m_oTextBoxX1.Text.Length;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns a key code into the character a US keyboard layout would type, reading Shift and
        /// Caps Lock state directly, and appends it to the toolbar text box. Letters follow Shift
        /// xor Caps Lock, digits and OEM keys give their shifted symbol with Shift down, and numpad
        /// digits ignore Shift. Keys not listed add nothing.
        /// </summary>
        private void ProcessEventArgs(KeyEventArgs eventArgs)
        {
            try
            {
                // Keys.ToString gives the upper-case letter name, e.g. 'A', which is lowered when
                // the letter is not capital.
                if ((eventArgs.KeyCode >= Keys.A) && (eventArgs.KeyCode <= Keys.Z))
                {
                    bool bCaps = IsCapital(eventArgs);
                    if (bCaps)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + eventArgs.KeyCode.ToString();
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + eventArgs.KeyCode.ToString().ToLower();
                }
                else if ((eventArgs.KeyCode >= Keys.D0) && (eventArgs.KeyCode <= Keys.D9))
                {
                    string strKeyText = getKeyStringFromCode(eventArgs.KeyCode);
                    m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + strKeyText;
                }
                else if ((eventArgs.KeyValue == 191) || (eventArgs.KeyCode == Keys.Divide))
                {
                    // The high bit 0x80 of GetKeyState is set while the key is down; key value 191
                    // or numpad Divide appends '?' with Shift down, otherwise '/'.
                    bool isForwardSlashPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isForwardSlashPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "?";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "/";
                }
                else if ((eventArgs.KeyCode == Keys.OemBackslash) || (eventArgs.KeyValue == 220))
                {
                    // OemBackslash or key value 220 appends '|' with Shift down, otherwise '\'.
                    bool isForwardSlashPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isForwardSlashPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "|";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + @"\";
                }
                else if (eventArgs.KeyValue == 189)
                {
                    // Key value 189 appends '_' with Shift down, otherwise '-'.
                    bool isAltPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isAltPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "_";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "-";
                }
                else if (eventArgs.KeyValue == 187)
                {
                    // Key value 187 appends '+' with Shift down, otherwise '='; the test is
                    // inverted here compared with the neighbouring branches.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (!isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "=";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "+";
                }
                else if (eventArgs.KeyCode == Keys.OemOpenBrackets)
                {
                    // Opening bracket key gives '{' with Shift down, otherwise '['.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "{";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "[";
                }
                else if (eventArgs.KeyCode == Keys.OemCloseBrackets)
                {
                    // Closing bracket key gives '}' with Shift down, otherwise ']'.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "}";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "]";
                }
                else if (eventArgs.KeyValue == 188)
                {
                    // Key value 188 gives '<' with Shift down, otherwise ','.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "<";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + ",";
                }
                else if (eventArgs.KeyValue == 190)
                {
                    // Key value 190 gives '>' with Shift down, otherwise '.'.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + ">";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + ".";
                }
                else if (eventArgs.KeyValue == 186)
                {
                    // Key value 186 gives ':' with Shift down, otherwise ';'.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + ":";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + ";";
                }
                else if (eventArgs.KeyCode == Keys.OemQuotes)
                {
                    // Quote key gives a double quote with Shift down, otherwise a single quote.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "\"";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "'";
                }
                else if (eventArgs.KeyCode == Keys.Oemtilde)
                {
                    // Tilde key gives '~' with Shift down, otherwise '`'.
                    bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                    if (isShiftPressed)
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "~";
                    else
                        m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + "`";
                }
                else if ((eventArgs.KeyCode >= Keys.NumPad0) && (eventArgs.KeyCode <= Keys.NumPad9))
                {
                    // Numpad digits map straight to '0' to '9'.
                    string strKeyText = getKeyStringFromNumpadCode(eventArgs.KeyCode);
                    m_oFilingToolbar.m_oTextBoxX1.Text = m_oFilingToolbar.m_oTextBoxX1.Text + strKeyText;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the digit, or with Shift down the symbol above it on a US layout, e.g. D2 gives
        /// '2' or '@'. Any other key returns an empty string.
        /// </summary>
        string getKeyStringFromCode(Keys keys)
        {
            string strKeyString = string.Empty;
            bool isShiftClicked = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
            try
            {
                switch (keys)
                {
                    case Keys.D0:
                        if (isShiftClicked)
                            strKeyString = ")";
                        else
                            strKeyString = "0";
                        break;
                    case Keys.D1:
                        if (isShiftClicked)
                            strKeyString = "!";
                        else
                            strKeyString = "1";
                        break;
                    case Keys.D2:
                        if (isShiftClicked)
                            strKeyString = "@";
                        else
                            strKeyString = "2";
                        break;
                    case Keys.D3:
                        if (isShiftClicked)
                            strKeyString = "#";
                        else
                            strKeyString = "3";
                        break;
                    case Keys.D4:
                        if (isShiftClicked)
                            strKeyString = "$";
                        else
                            strKeyString = "4";
                        break;

                    case Keys.D5:
                        if (isShiftClicked)
                            strKeyString = "%";
                        else
                            strKeyString = "5";
                        break;

                    case Keys.D6:
                        if (isShiftClicked)
                            strKeyString = "^";
                        else
                            strKeyString = "6";
                        break;


                    case Keys.D7:
                        if (isShiftClicked)
                            strKeyString = "&";
                        else
                            strKeyString = "7"; break;

                    case Keys.D8:
                        if (isShiftClicked)
                            strKeyString = "*";
                        else
                            strKeyString = "8";
                        break;

                    case Keys.D9:
                        if (isShiftClicked)
                            strKeyString = "(";
                        else
                            strKeyString = "9";
                        break;
                }
            }
            catch
            {
            }
            return strKeyString;
        }

        /// <summary>
        /// Returns '0' to '9' for NumPad0 to NumPad9 and an empty string for any other key.
        /// </summary>
        string getKeyStringFromNumpadCode(Keys keys)
        {
            string strKeyString = string.Empty;
            try
            {
                switch (keys)
                {
                    case Keys.NumPad0:
                        strKeyString = "0"; break;
                    case Keys.NumPad1:
                        strKeyString = "1"; break;
                    case Keys.NumPad2:
                        strKeyString = "2"; break;
                    case Keys.NumPad3:
                        strKeyString = "3"; break;
                    case Keys.NumPad4:
                        strKeyString = "4"; break;


                    case Keys.NumPad5:
                        strKeyString = "5"; break;
                    case Keys.NumPad6:
                        strKeyString = "6"; break;
                    case Keys.NumPad7:
                        strKeyString = "7"; break;
                    case Keys.NumPad8:
                        strKeyString = "8"; break;
                    case Keys.NumPad9:
                        strKeyString = "9"; break;
                }
            }
            catch
            {
            }
            return strKeyString;
        }
        /// <summary>
        /// Returns true when exactly one of Shift and Caps Lock is active: Caps Lock on with Shift
        /// down gives lowercase. Shift is tested with the 0x80 down bit, while Caps Lock counts as
        /// on whenever its whole GetKeyState value is nonzero.
        /// </summary>
        bool IsCapital(KeyEventArgs args)
        {
            bool bUpper = false;
            try
            {
                bool isShiftPressed = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.ShiftKey) & 0x80) == 0x80;
                bool isCapsOn = (UnManagedMethods.GetKeyState((int)System.Windows.Forms.Keys.CapsLock) == 0) ? false : true;
                if (isCapsOn)
                { if (!isShiftPressed) bUpper = true; else bUpper = false; }
                else
                { if (isShiftPressed) bUpper = true; else bUpper = false; }
            }
            catch
            {
            }
            return bUpper;
        }

        /// <summary>
        /// Up on the first node hands focus back to the text box with the caret at the end.
        /// </summary>
        public void advTree1_UpKeyOnFirstItemPressed(object sender, EventArgs e)
        {
            try
            {
                m_oFilingToolbar.m_oTextBoxX1.Focus();
                m_oFilingToolbar.m_oTextBoxX1.SelectionStart = m_oFilingToolbar.m_oTextBoxX1.Text.Length;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Steps over group header nodes during arrow navigation. Up jumps two visible nodes back,
        /// past the header to the item before it, or returns to the text box when there is none:
        /// from r1 under the recent header it reaches the last suggestion, from the first
        /// suggestion it reaches the text box. Down from the last suggestion reaches the
        /// non-selectable recent header and selects its first child; otherwise it moves to the
        /// first child of the parent's next sibling.
        /// </summary>
        public void advTree1_NonSelectableItemReached(object sender, EventArgs e)
        {
            try
            {
                KeyEventArgs eventArgs = e as KeyEventArgs;
                if (eventArgs != null)
                {
                    DevComponents.AdvTree.Node selectedNode = advTree1.SelectedNode;
                    switch (eventArgs.KeyData)
                    {
                        case Keys.Up:
                            // We need to Select Previous Visible Node which is selectable,                            
                            if ((selectedNode != null) && (selectedNode.PrevVisibleNode.PrevVisibleNode != null))
                            {
                                advTree1.SelectedNode = selectedNode.PrevVisibleNode.PrevVisibleNode;
                            }
                            else if ((selectedNode != null) && (selectedNode.PrevVisibleNode.PrevVisibleNode == null))
                            {
                                m_oFilingToolbar.m_oTextBoxX1.Focus();
                                m_oFilingToolbar.m_oTextBoxX1.SelectionStart = m_oFilingToolbar.m_oTextBoxX1.Text.Length;
                            }
                            break;
                        case Keys.Down:
                            DevComponents.AdvTree.Node nextVisibleNode = selectedNode.NextVisibleNode;
                            if ((nextVisibleNode != null) && (nextVisibleNode.Selectable == false) &&
                                (nextVisibleNode.Nodes.Count > 0))
                            {
                                advTree1.SelectedNode = nextVisibleNode.Nodes[0];
                            }
                            else if ((selectedNode != null) && (selectedNode.Parent != null) &&
                                (selectedNode.Parent.NextNode != null) && (selectedNode.Parent.NextNode.Nodes.Count > 0))
                            {
                                advTree1.SelectedNode = selectedNode.Parent.NextNode.Nodes[0];
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the network error over the active window, but suppresses it if the previous box
        /// was shown less than 100 ms ago.
        /// </summary>
        void ShowConnectionError()
        {
            if (dtLastMesageShown.AddMilliseconds(100) < DateTime.Now)
            {
                string strMsg = WorkSiteEmailManagement.Properties.Resources.NetworkErrorMsg;

                IntPtr phWindow = WindowHandling.GetActiveWindow();
                System.Windows.Forms.MessageBox.Show(new WindowWrapper(phWindow), strMsg, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                dtLastMesageShown = DateTime.Now;
            }

        }
        /// <summary>
        /// Loads a node's subfolders the first time it is expanded; a node that already has
        /// children expands as-is. For suggestion nodes (CMyFolder) the moniker is resolved through
        /// the offsite DMS, with the same server-name retry as GetSelectedItem, or online subject
        /// to the network check, and a resolved folder is replaced by its workspace. For other
        /// nodes the Tag is used as the folder directly. Failures hide the expand button.
        /// </summary>
        void advTree1_BeforeExpand(object sender, AdvTreeNodeCancelEventArgs e)
        {
            m_oTimer.Stop();
            bool bNetWorkFailure = false;
            GetOffSiteMode();
            /// added the new code here to check If sub folder has already been added
            DevComponents.AdvTree.Node node = e.Node;
            // Children already present, from a search or an earlier expansion, are not loaded
            // again.
            if (node.Nodes.Count > 0)
                return;
            try
            {
                bool bError = false;
                CMyFolder oFolderWrapper = null;
                IManFolder oFolder = null;
                try
                {
                    // For a non-CMyFolder Tag the cast throws, and the catch reads the Tag as a
                    // folder instead.
                    oFolderWrapper = (CMyFolder)e.Node.Tag;
                }
                catch (Exception)
                {
                    oFolder = (IManFolder)e.Node.Tag;
                }
                if (oFolderWrapper != null)
                {
                    string strMoniker = oFolderWrapper.m_htNode[Constants.MONIKER].ToString();
                    // An empty moniker or a missing DMS leaves nothing to load.
                    if ((strMoniker == "") || (m_oDms == null))
                        return;
                    if (m_bOffSite)
                    {
                        try
                        {
                            if (m_oOffSiteDMS != null)
                            {
                                oFolder = m_oOffSiteDMS.GetObjectBySID(strMoniker) as IManFolder;
                            }
                        }
                        catch (Exception oServerEx)
                        {
                            bError = true;
                            m_Log.Add(0, "Exception - " + oServerEx.Message, "CallBulkLoaderExecute");
                        }
                        if (bError)
                        {
                            // OFFSITE SERVER OBJECT CHANGED
                            int nindex_Session = strMoniker.IndexOf("!session:");
                            int nindex_database = strMoniker.IndexOf(":!database:");
                            if ((nindex_Session >= 0) && (nindex_database >= 0))
                            {
                                IManSessions sessions = m_oOffSiteDMS.Sessions;
                                if (sessions != null)
                                {
                                    IManSession session = sessions.ItemByIndex(1);
                                    if (session != null)
                                    {
                                        string strServer = session.ServerName;
                                        // Same moniker rewrite as in GetSelectedItem: the 9
                                        // characters of '!session:' are skipped and the text up to
                                        // ':!database:' is replaced with the current server name.
                                        string strIdentifiedServer = strMoniker.Substring(nindex_Session + 9, nindex_database - nindex_Session - 9);
                                        string newOffSiteMoniker = strMoniker.Replace(strIdentifiedServer, strServer);
                                        try
                                        {
                                            oFolder = (IManFolder)m_oOffSiteDMS.GetObjectBySID(newOffSiteMoniker);
                                        }
                                        catch (Exception innerEx)
                                        {
                                            m_Log.Add(0, "Exception - newOffSiteMoniker *** -- " + innerEx.Message, "CallBulkLoaderExecute");
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        if (m_oRegistry != null)
                        {
                            if (m_oRegistry.getCheckNetWorkState())
                            {
                                if (WorkSiteEmailManagement.ModuleState.Instance.NetworkStatus !=
                                    enumNWConnectionStatus.imEMNWConnectionStatus_CONNECTED)
                                {
                                    // A disconnected network hides the expand button and shows the
                                    // throttled error instead of loading.
                                    e.Node.ExpandVisibility = eNodeExpandVisibility.Hidden;
                                    ShowConnectionError();
                                    bNetWorkFailure = true;
                                }
                                else
                                {
                                    oFolder = m_oDms.GetObjectByID(strMoniker);
                                }
                            }
                            else
                            {
                                oFolder = m_oDms.GetObjectByID(strMoniker);
                            }
                        }
                        else
                        {
                            oFolder = m_oDms.GetObjectByID(strMoniker);
                        }
                    }

                    if (oFolder != null)
                    {
                        // A suggestion node expands into its workspace's top-level folders rather
                        // than the suggested folder's own children.
                        if (oFolder.Workspace != null)
                        {
                            oFolder = oFolder.Workspace;
                        }
                    }
                    else if (bNetWorkFailure == false)
                    {
                        // An unresolved online moniker hides the expand button and reports an
                        // invalid location; after a network failure only the network error is
                        // shown.
                        e.Node.ExpandVisibility = eNodeExpandVisibility.Hidden;
                        MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.InvalidFilingLocation, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }

                if (oFolder != null)
                {
                    IManFolders oSubFolders = oFolder.SubFolders;
                    CManObjectSort oComparer = new CManObjectSort();
                    if (oSubFolders.Count > 1)
                        oSubFolders.Sort(oComparer);
                    // Children are added inside one update block, and the expand button then
                    // follows whether any were added.
                    advTree1.BeginUpdate();
                    AddSubFoldersTree(node, ref oSubFolders);
                    node.ExpandVisibility = eNodeExpandVisibility.Auto;
                    advTree1.EndUpdate();
                }
            }
            catch (Exception)
            {
            }
        }

        private void advTree1_Click(object sender, EventArgs e)
        {

        }

        private void advTree1_SizeChanged(object sender, EventArgs e)
        {

        }

        private void advTree1_ControlAdded(object sender, ControlEventArgs e)
        {
        }

        private void advTree1_ControlRemoved(object sender, ControlEventArgs e)
        {
        }
        /// <summary>
        /// Hovering moves both the highlight and the tree selection to the node, then builds the
        /// tooltip: the full path via GetFullPathEx when enabled in the registry, otherwise
        /// Database, Workspace and Folder lines from the wrapper or folder, otherwise the node
        /// text, as for headers. A workspace gets no Folder line, and a failed full-path lookup
        /// leaves the tooltip empty.
        /// </summary>
        private void advTree1_NodeMouseHover(object sender, TreeNodeMouseEventArgs e)
        {
            try
            {
                if (m_oPrevNode != null)
                    NodeHighlight(m_oPrevNode, false);
                DevComponents.AdvTree.Node node = e.Node;
                NodeHighlight(node, true);
                advTree1.SelectedNode = node;
                m_oPrevNode = node;
                string strText = "";
                if (m_bShowFullPathOnMouseHover == true)
                {
                    if ((node.Tag != null) && (m_oDms != null))
                    {
                        IManFolder oFolder = null;
                        try
                        {
                            if (node.Tag is CMyFolder)
                            {
                                CMyFolder oFolderWrapper = (CMyFolder)node.Tag;
                                if ((m_bOffSite == true) && (m_oOffSiteDMS != null))
                                    oFolder = m_oOffSiteDMS.GetObjectBySID(oFolderWrapper.Moniker) as IManFolder;
                                else
                                    oFolder = m_oDms.GetObjectByID(oFolderWrapper.Moniker);
                            }
                            else if (node.Tag is IManFolder)
                            {
                                oFolder = (IManFolder)node.Tag;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        if (oFolder != null)
                            strText = GetFullPathEx(oFolder);
                    }
                }
                else if (node.Tag is CMyFolder)
                {
                    CMyFolder oFolderWrapper = (CMyFolder)node.Tag;
                    strText += "Database: " + oFolderWrapper.Database + "\r\n";
                    strText += "Workspace: " + oFolderWrapper.Workspace + "\r\n";
                    strText += "Folder: " + oFolderWrapper.Folder + "\r\n";
                }
                else if (node.Tag is IManFolder)
                {
                    IManFolder oFolder = (IManFolder)node.Tag;
                    if (oFolder.Database != null)
                        strText += "Database: " + oFolder.Database.Name + "\r\n";
                    if (oFolder.Workspace != null)
                        strText += "Workspace: " + oFolder.Workspace.Name + "\r\n";
                    if (IsWorkspace(ref oFolder) == false)
                        strText += "Folder: " + oFolder.Name + "\r\n";
                }
                else
                {
                    strText = node.Text;
                }
                m_ToolTipNode.SetToolTip(advTree1, strText);
            }
            catch (Exception ex)
            {
                m_Log.Add(0, "Exception - " + ex.Message, "advTree1_NodeMouseHover");
            }
        }

        /// <summary>
        /// Restores the style the node had before it was highlighted.
        /// </summary>
        private void advTree1_NodeMouseLeave(object sender, TreeNodeMouseEventArgs e)
        {
            try
            {
                DevComponents.AdvTree.Node node = e.Node;
                NodeHighlight(node, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only nodes with a Tag are restyled, so group headers and the no-results node never
        /// change. Highlighting saves the current style into oldNodeStyle, creates one when the
        /// node has none, and applies blue underlined text; unhighlighting assigns oldNodeStyle
        /// back to the node.
        /// </summary>
        private void NodeHighlight(DevComponents.AdvTree.Node oNode, bool bHighlight)
        {
            try
            {
                if ((oNode != null) && (oNode.Tag != null))
                {
                    if (bHighlight)
                    {
                        oldNodeStyle = oNode.Style;
                        if (oNode.Style == null)
                            oNode.Style = new ElementStyle();
                        oNode.Style.TextColor = Color.Blue;
                        oNode.Style.Font = new Font(advTree1.Font, FontStyle.Underline);
                    }
                    else
                    {
                        oNode.Style = oldNodeStyle;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called with each new text; ShowResults reads the value under the same lock.
        /// </summary>
        public void AddString(String strText)
        {
            lock (m_strText)
            {
                this.m_strText = strText;
            }
        }

        /// <summary>
        /// Returns a copy of b with colour c made transparent; the input bitmap keeps its own
        /// pixels.
        /// </summary>
        private Bitmap MakeTransparentBitmap(Bitmap b, Color c)
        {
            Bitmap bitMap = new Bitmap(b);
            bitMap.MakeTransparent(c);
            return bitMap;
        }
        #endregion //TREE EVENTS

        #region GetDMS and Get Offsite Mode
        /// <summary>
        /// Clears the selection, hides the popup and has the toolbar run the bulk loader with true,
        /// then hands focus back to Outlook.
        /// </summary>
        private void BrowseLocation_LinkClicked(object sender, System.EventArgs e)
        {
            this.m_bTreeFocus = true;
            this.m_oSelectedFolder = null;
            this.m_oSelNode = null;
            SetObjects();
            this.Visible = false;
            m_oFilingToolbar.CallBulkLoaderExecuteEx(true);
            WorkSiteEmailManagement.Utilities.ActivateOutlook(this.m_oMailItem,
                                                  Connect.Instance,
                                                  m_nOutlookVersion,
                                                  m_oFilingToolbar.TableView);
        }

        /// <summary>
        /// Does nothing once a DMS is set. Otherwise the explorer wrapper is preferred, after
        /// refreshing its connected servers, then the mail item wrapper; with neither, m_oDms stays
        /// null.
        /// </summary>
        private void GetDMS()
        {
            if (m_oDms == null)
            {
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

        /// <summary>
        /// Syncs m_bOffSite with the static offsite check. A change in either direction clears
        /// m_strPrevText, so the same text is searched again in the new mode.
        /// </summary>
        private void GetOffSiteMode()
        {
            bool bModeChanged = false;
            if (DMS.IsOffSiteMode())
            {
                if (m_bOffSite == false)
                {
                    m_strPrevText = "";
                    bModeChanged = true;
                }
                m_bOffSite = true;
            }
            else
            {
                if (m_bOffSite == true)
                {
                    m_strPrevText = "";
                    bModeChanged = true;
                }
                m_bOffSite = false;
            }

            // cached locations belong to the previous mode
            if (bModeChanged)
            {
                if (m_listRecentFolders != null)
                {
                    m_listRecentFolders.Clear();
                    m_listRecentFolders = null;
                }
                if (m_htRecentFolders != null)
                {
                    m_htRecentFolders.Clear();
                    m_htRecentFolders = null;
                }
                if (m_listSuggestions != null)
                {
                    m_listSuggestions.Clear();
                    m_listSuggestions = null;
                }
                if (m_htSuggestions != null)
                {
                    m_htSuggestions.Clear();
                    m_htSuggestions = null;
                }
            }
        }
        #endregion

        #region GetFilingSuggestions/ ClearSuggestions
        /// <summary>
        /// Resets history on both the form's business object and the shared wrapper, but only when
        /// m_oEFS is set; failures are ignored.
        /// </summary>
        public void ClearSuggestions()
        {
            try
            {
                if (m_oEFS != null)
                {
                    m_oEFS.ResetFullHistory();
                    Connect.GetZalneLioWrapper().ResetFullHistory();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The array is sized to the registry maximum, not to the number found, so trailing slots
        /// stay null: a maximum of 5 with 2 suggestions gives [s1, s2, null, null, null]. Null when
        /// there is no suggestion list.
        /// </summary>
        public Hashtable[] GetFilingSuggestions()
        {
            int nMaxSuggNode = RegistryHandler.GetSuggestedLocationsMax();
            Hashtable[] htResult = null;
            List<Hashtable> listFolder = GetFilingSuggestionsEx();

            if (listFolder != null)
            {
                htResult = new Hashtable[nMaxSuggNode];
                for (int nIndex = 0; nIndex < listFolder.Count; nIndex++)
                {
                    if (nIndex >= nMaxSuggNode)
                        break;
                    htResult[nIndex] = listFolder[nIndex];
                }
            }
            return htResult;

        }
        /// <summary>
        /// Picks a mail item: the inspector's item, else the explorer's active inline response,
        /// saved first when unsaved, else the single selected explorer item. Fresh results replace
        /// m_htSuggestions; when no mail item is found, the previous list is returned unchanged.
        /// </summary>
        public List<Hashtable> GetFilingSuggestionsEx()
        {
            try
            {
                Microsoft.Office.Interop.Outlook.MailItem oMailItem = null;
                if (m_oMailItem != null)
                    oMailItem = m_oMailItem;
                else
                {
                    if (m_oExplorerWrapper != null)
                    {
                        object oInlineResponseItem = m_oExplorerWrapper.ActiveInlineResponse();
                        if ((oInlineResponseItem != null) && (oInlineResponseItem is Microsoft.Office.Interop.Outlook.MailItem))
                        {
                            oMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oInlineResponseItem;
                            if (!oMailItem.Saved)
                                oMailItem.Save();
                        }
                        /// AT LEAST ONE MESSAGE SHOULD BE SELECTED IN EXPLORER
                        else if (m_oExplorerWrapper.Explorer.Selection.Count == 1)
                        {
                            object oItem = m_oExplorerWrapper.Explorer.Selection[1];
                            if ((oItem != null) && (oItem is MailItem))
                                oMailItem = (MailItem)oItem;
                        }
                    }
                }
                if (oMailItem != null)
                {
                    Hashtable[] htResults = GetSuggestions(oMailItem);
                    List<Hashtable> listHTResults = new List<Hashtable>();
                    int nIndex = -1;
                    GetResultsEx(ref htResults, ref listHTResults, ref nIndex);
                                        
                        
                    if (listHTResults != null)
                        m_htSuggestions = listHTResults;
                }
            }
            catch (Exception e)
            {
                m_Log.Add(3, "Exception: " + e.ToString(), "FillingTree::GetFilingSuggestionsEx");
            }
            return m_htSuggestions;
        }
        #endregion

        #region Line indicating Sugesstions and Recent Locations
        /// <summary>
        /// Draws a one-pixel light-blue label across the tree just under each group header, offset
        /// by the tree's top, and hides a line whose header does not exist. Example: tree top 1 and
        /// header bottom 20 put the line at y 21.
        /// </summary>
        void UpdateLines()
        {
            if (m_oSuggestionNode != null)
            {
                m_oSuggestionLine.SetBounds(advTree1.Left,
                    advTree1.Top + m_oSuggestionNode.Bounds.Bottom,
                    advTree1.Width - 2, 1);
                m_oSuggestionLine.BackColor = Color.LightBlue;
                m_oSuggestionLine.Visible = true;
                m_oSuggestionLine.BringToFront();
            }
            else
                m_oSuggestionLine.Visible = false;

            if (m_oRecentNode != null)
            {
                m_oRecentLine.SetBounds(advTree1.Left,
                    advTree1.Top + m_oRecentNode.Bounds.Bottom,
                    advTree1.Width - 2, 1);
                m_oRecentLine.BackColor = Color.LightBlue;
                m_oRecentLine.Visible = true;
                m_oRecentLine.BringToFront();
            }
            else
                m_oRecentLine.Visible = false;
        }
        #endregion

        /// <summary>
        /// Takes the results of a filing-suggestion run and, unless the user already chose a
        /// location, puts the first valid one into the toolbar text box and shows the suggestion
        /// marker. GetResultsEx picks the first valid entry. Its display text is FOLDER_PATH when
        /// present, otherwise 'workspace\...\folder' or 'database\folder'. The text box is written
        /// only when default suggestions are enabled in the registry.
        /// </summary>
        public void AddResultToFS(ref Hashtable[] htResults)
        {
            try
            {
                // signifies that suggestion has been called, used in filingtoolbar in m_oTextBoxX_TextChanged
                m_oFilingToolbar.m_bSuggestionCalled = true;
                // Raised before any early return, so the text box changes below do not start a
                // search.
                m_bNoSearch = true;
                this.m_listSuggestions = null;
                this.m_htSuggestions = null;
                if (htResults == null)
                {
                    this.m_oFilingToolbar.m_picSuggestion.Visible = false;
                    this.m_oFilingToolbar.m_oTextBoxX1.Text = "";
                    return;
                }

                // An existing user choice is kept; only the marker is hidden.
                if (UserSelected == true)
                {
                    this.m_oFilingToolbar.m_picSuggestion.Visible = false;
                    return;
                }

                List<Hashtable> listHTResults = new List<Hashtable>();
                List<IManFolder> listFolder = null;
                int nIndex = -1;
                GetResultsEx(ref htResults, ref listHTResults, ref nIndex);
                htTooltipResults = htResults;

                // nIndex -1 means no entry had a moniker, or offsite a workspace name.
                if ((nIndex == -1) || (listHTResults == null) || (listHTResults.Count == 0))
                {
                    this.m_oFilingToolbar.m_picSuggestion.Visible = false;
                    this.m_oFilingToolbar.m_oTextBoxX1.Text = "";
                    return;
                }

                // nIndex is a position in htResults, not in the filtered list, so the entry read
                // is the first valid one.
                Hashtable oFolder = htResults[nIndex];
                if (oFolder == null)
                {
                    this.m_oFilingToolbar.m_picSuggestion.Visible = false;
                    this.m_oFilingToolbar.m_oTextBoxX1.Text = "";
                    return;
                }
                String strDatabase = "";
                if (oFolder.Contains(Constants.WORKSPACE_NAME))
                    strDatabase = oFolder[Constants.WORKSPACE_NAME].ToString();
                string strFullPath = "";

                #region SHORTEN TEXT TO FOLDER PATH IF AVAILABLE
                try
                {
                    if (oFolder.Contains(Constants.FOLDER_PATH))
                    {
                        strFullPath = oFolder[Constants.FOLDER_PATH].ToString();
                    }
                }
                catch
                {
                }
                #endregion

                // Example: workspace 'Smith' and folder 'Email' without a path give
                // 'Smith\...\Email'; no workspace but database 'DB1' gives 'DB1\Email'.
                if (String.IsNullOrEmpty(strFullPath) && oFolder.Contains(Constants.FOLDER_NAME))
                {
                    string strDB = "";
                    string strFolder = "";
                    strFolder = oFolder[Constants.FOLDER_NAME].ToString();                   
                    if (strDatabase == "")
                    {
                        strDB = oFolder[Constants.DATABSE].ToString();                        
                        strDatabase = strDB + "\\" + strFolder;
                    }
                    else
                    {
                        strDatabase = strDatabase + "\\...\\" + strFolder;
                    }
                }
                else
                {
                    strDatabase = strFullPath;
                }
                /// BY DEFAULT DO NOT SELECT A SUGGESTION. BY THIS WAY USERS WILL BE FORCED TO 
                /// SELECT THE FILING LOCATION AND 
                /// AVOID ACCIDENT FILING TO DEFAULT FILING LOCATION
                if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.DisableDefaultSuggestion() == 0)
                {
                    m_oFilingToolbar.m_oTextBoxX1.Text = strDatabase;
                }
                // With default suggestions disabled, the marker stays hidden and no suggestion
                // hashtable is recorded, so nothing is preselected.
                if ((bFileActionClicked == true) || (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.DisableDefaultSuggestion() > 0))
                {
                    this.m_oFilingToolbar.m_picSuggestion.Visible = false;
                    this.m_oSelNode = null;
                }
                else
                {
                    // The marker sits left of the text box's two button images plus 12 pixels and
                    // its own width, or its image width when its width is 0, two pixels below the
                    // text box top. Example: right edge 500, buttons 16+16 give 44, a 16-pixel
                    // marker then gives left 440.
                    this.m_oFilingToolbar.m_picSuggestion.Visible = true;                    
                    int nWidth = m_oTextBoxX1.ButtonCustom.Image.Width + m_oTextBoxX1.ButtonCustom2.Image.Width;
                    int nLeft = m_oTextBoxX1.Right - nWidth - LISTVIEW_HEIGHT_MAX;
                    nWidth += 12;
                    nLeft = m_oTextBoxX1.Right - nWidth - (m_oFilingToolbar.m_picSuggestion.Width != 0 ? m_oFilingToolbar.m_picSuggestion.Width : m_oFilingToolbar.m_picSuggestion.Image.Width);
                    this.m_oFilingToolbar.m_picSuggestion.Location =
                        new System.Drawing.Point(nLeft, this.m_oFilingToolbar.m_oTextBoxX1.Top + 2);
                    m_oFilingToolbar.m_oclearbutton.Visible = false;
                    // The chosen suggestion hashtable is what SetObjects shares with the toolbar.
                    this.m_oSelNode = oFolder;
                }
                m_htSuggestions = listHTResults;
                this.m_listSuggestions = listFolder;
                // The folder is cleared; only the hashtable marks the suggested location until the
                // user chooses.
                this.m_oSelectedFolder = null;
                SetObjects();

                bFileActionClicked = false;

                // AutoSelectFileTo -1 leaves the checkbox alone; otherwise a visible checkbox is
                // ticked for any nonzero value and unticked for 0.
                if( -1 != m_oRegistry.AutoSelectFileTo && m_bFileNewEMail.Visible )
                   m_bFileNewEMail.Checked = Convert.ToBoolean( m_oRegistry.AutoSelectFileTo );

            }
            catch (Exception ex)
            {
                m_Log.Add(3, "AddResultToFS::Exception: " + ex.Message, "FillingTree");
            }

        }
        #region GetRecentlLocations
        /// <summary>
        /// The array has exactly one slot per recent location; null when the list is null.
        /// </summary>
        public Hashtable[] GetRecentLocations()
        {
            Hashtable[] htResult = null;
            List<Hashtable> listFolder = GetRecentLocationsEx();
            if (listFolder != null)
            {
                htResult = new Hashtable[listFolder.Count];
                for (int nIndex = 0; nIndex < listFolder.Count; nIndex++)                
                    htResult[nIndex] = listFolder[nIndex];                
            }
            return htResult;
        }

        /// a list of filing location array in the Filter mail dialog
        /// is shown so that editing can take place, 
        /// If no entry is present in recent location list, none is shown
        public List<Hashtable> GetRecentLocationsEx()
        {

            // Fetches up to the registry maximum of last-used locations and rebuilds
            // m_htRecentFolders when the folder cache is empty, when exactly the maximum came
            // back, or when the counts differ; otherwise the list built earlier is returned.
            // GetResultsEx keeps only valid entries.
            List<Hashtable> listFolder = new List<Hashtable>();
            try
            {

                int MaxRecentLocation = RegistryHandler.GetRecentLocationsMax();
                bool bUpdate = false;
                Hashtable[] htResults = m_oEFS.GetLastFrequentLocations(MaxRecentLocation);
                if ((m_listRecentFolders == null) || (m_listRecentFolders.Count == 0))
                    bUpdate = true;
                else if ((htResults != null) && (htResults.Length == MaxRecentLocation))
                    bUpdate = true;
                if ((bUpdate == false) && (m_listRecentFolders != null) && (htResults != null) &&
                    (m_listRecentFolders.Count != htResults.Length))
                {
                    bUpdate = true;
                }
                if (bUpdate)
                {
                    int nIndex = -1;
                    GetResultsEx(ref htResults, ref listFolder, ref nIndex);

                    m_htRecentFolders = listFolder;
                }
            }
            catch (Exception e)
            {
                m_Log.Add(3, "Exception: " + e.Message, "GetRecentLocations");
            }
            return m_htRecentFolders;
        }
        #endregion
        /// <summary>
        /// Appends the usable entries of htResults to listHTResults and sets nIndex to the array
        /// position of the first one, leaving it at -1 when none. Online an entry needs a non-empty
        /// moniker, offsite a non-empty workspace name. Example: [null, {moniker ''}, {moniker
        /// 'm'}] online adds one entry and sets nIndex 2. A null array, or a missing DMS, leaves
        /// both outputs unchanged.
        /// </summary>
        private void GetResultsEx(ref Hashtable[] htResults, ref List<Hashtable> listHTResults, ref int nIndex)
        {
            List<IManFolder> listFolder = new List<IManFolder>();
            String strWSName = "";
            String strMoniker = "";
            if (htResults == null)
                return;
            try
            {
                GetDMS();

                if (m_oDms == null)
                {
                    m_Log.Add(3, "DMS object is still NULL...", "GetResults");
                    return;
                }
                /// htResults is null incases such as filter, there will be no sugesstions
                /// but there may be still recnet locations

                // GET ALL FOLDER LOCATIONS
                /// FIRST IS A SUGGESTION
                for (int nHashCount = 0; nHashCount < htResults.Length; nHashCount++)
                {
                    Hashtable oFolder = htResults[nHashCount];
                    if (oFolder != null)
                    {
                        // An entry without a MONIKER key throws here, outside the inner try,
                        // ending the loop with the entries gathered so far.
                        strMoniker = oFolder[Constants.MONIKER].ToString();
                        try
                        {
                            if (m_bOffSite)
                            {
                                strWSName = oFolder[Constants.WORKSPACE_NAME].ToString();
                                if (strWSName != "")
                                {
                                    if (nIndex == -1)
                                        nIndex = nHashCount;
                                    listHTResults.Add(oFolder);
                                }
                            }
                            else
                            {
                                if (strMoniker != "")
                                {
                                    if (nIndex == -1)
                                        nIndex = nHashCount;
                                    listHTResults.Add(oFolder);
                                }
                                else
                                {
                                    m_Log.Add(3, "Moniker is empty from Suggestinos", "FilingTree");
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            m_Log.Add(0, "GetResults - Exception: " + e.ToString(), "FilingTree");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return;
        }

        /// BY PASS THE CALLS TO SEARCH EFS. THIS IS CALLED ON SELCT THE LOCATION 
        /// FROM DIALOG AND NOT A CHANGE IN MAIL FILTERING DIALOG
        private bool IsFileSiteNodeSelected()
        {
            // False when there is no explorer wrapper; otherwise the wrapper decides.
            bool bTurnOff = false;
            if (this.m_oExplorerWrapper != null)
            {
                bTurnOff = this.m_oExplorerWrapper.IsFileSiteNodeSelected() ;
            }
            return bTurnOff;
        }

        /// <summary>
        /// Resolves the selection again, which also updates the toolbar's folder. Tabs and document
        /// search folders are rejected and the selection cleared and pushed to the toolbar; no
        /// selection also gives false. An exception leaves the result true.
        /// </summary>
        private bool IsOperationAllowed()
        {
            bool bCall = true;
            try
            {
                m_oSelectedFolder = GetSelectedItem();
                if (m_oSelectedFolder != null)
                {
                    imObjectType objectType = m_oSelectedFolder.ObjectType.ObjectType;
                    if ((objectType == imObjectType.imTypeTab) ||
                        (objectType == imObjectType.imTypeDocumentSearchFolder))
                    {
                        bCall = false;
                        m_oSelectedFolder = null;
                        m_oSelNode = null;
                        SetObjects();
                    }
                }
                else
                {
                    bCall = false;
                }
            }
            catch (Exception e)
            {
                m_Log.Add(0, "Exception - " + e.Message, "IsOperationAllowed");
            }
            return bCall;
        }

        /// get the display name of the context menu item to be shown in context menu in espesific language
        /// if not found in resource in the cultural dll return the one present in the command xml file
        private string GetMenuText(string strMenuText, string strCmdName)
        {
            // The menu text is tried as a resource key; a localized string stored under it
            // replaces the text, otherwise the text is kept.
            try
            {
                string strResText = WorkSiteEmailManagement.Properties.Resources.ResourceManager.GetString(strMenuText);
                if (!string.IsNullOrEmpty(strResText))
                    strMenuText = strResText;
            }
            catch (Exception)
            {
            }
            return strMenuText;
        }
        /// Load the xml command manager object with following file settings.
        private void AddTreeContextMenu()
        {
            // Builds the tree's context menu from the command manager's 'TreeActions' command, or
            // 'NewEmailTreeActions' when a mail item exists. Each subcommand becomes a menu item
            // with its command in Tag, a null or '-' text becomes a separator, and command 5006 is
            // left out when Connect.IsEMDeskSite is set.
            try
            {
                Commands oCmds = m_oCmdMgr.Commands;
                string strRootCmd = "TreeActions";
                if (m_oMailItem != null)
                    strRootCmd = "NewEmailTreeActions";

                ICommand oCmd = oCmds.Item(strRootCmd);

                System.Collections.IEnumerator oEnum = oCmd.SubCommands.GetEnumerator();
                ICommand oSubCmd = null;
                String strMenuText = RegistryHandler.FilingActionsToolbarText();
                string strCmdName = "";

                /// Now Loop thru' the filing actions currenly for File, 
                /// File with Frofile selection and Filter action and More features
                while (oEnum.MoveNext())
                {
                    oSubCmd = (ICommand)oEnum.Current;
                    strMenuText = oSubCmd.MenuText;
                    strMenuText = GetMenuText(strMenuText, oSubCmd.Name);
                    if ((strMenuText == null) || (strMenuText == "-"))
                    {
                        ToolStripSeparator separator = new ToolStripSeparator();
                        m_oCMAdvTree.Items.Add(separator);
                    }
                    else if ( ! ( Connect.IsEMDeskSite && "5006" == oSubCmd.Name ) ) // "Open in WorkSite" is not shown for EM Desk
                    {
                        ToolStripMenuItem Menu = new ToolStripMenuItem();
                        Menu.Name = strMenuText;
                        Menu.Text = strMenuText;
                        Menu.Tag = oSubCmd;
                        Menu.Image = GetFileActionImage(oSubCmd);
                        // All items share one click handler, which finds its command through Tag.
                        Menu.Click += new EventHandler(TreeContextMenu_Click);
                        m_oCMAdvTree.Items.Add(Menu);
                    }
                }
            }
            catch
            {
                m_Log.Add(0, "Exception ", "AddTreeContextMenu");
            }
        }

        /// <summary>
        /// Pushes the current selection to the toolbar, then runs the clicked item's command
        /// through the toolbar with false.
        /// </summary>
        public void TreeContextMenu_Click(Object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem oMenuItem = (ToolStripMenuItem)sender;
                SetObjects();
                m_oFilingToolbar.CallBulkLoaderExecute((ICommand)oMenuItem.Tag, false);
            }
            catch (Exception ex)
            {
                m_Log.Add(0, "Exception - " + ex.Message, "TreeContextMenu_Click");
            }
        }
        /// While tool strip menu is opened, we have to ensure that, New/File/filter/
        /// profile commands are enabled/disabled as per the workspcae security
        /// 
        public void TreeContextMenu_Opened(object sender, System.EventArgs e)
        {
            
            // Sets each item's enabled state as the menu opens. With a file-site node selected in
            // the explorer, items are disabled unless the foreground window's title is
            // 'FilingTree', this form's Text; nNonSeparators equals the item's position plus one,
            // so the last item stays enabled either way. Command 5006 follows IsOperationAllowed,
            // and command 5010 is enabled except under the suggestions group, where it keeps the
            // general state.
            if ((m_oCMAdvTree != null) && (m_oCMAdvTree.Items != null))
            {
                int nCmdCount = m_oCMAdvTree.Items.Count;
                bool bTurnOff = IsFileSiteNodeSelected();
                int nNonSeparators = 1;
                foreach (ToolStripItem item in m_oCMAdvTree.Items)
                {
                    if(bTurnOff )
                    {
                        IntPtr hActive = NativeMethods.GetForegroundWindow();
                        if (hActive != IntPtr.Zero)
                        {
                            string strWin = NativeMethods.EnumDesktopWindows.GetWindowText(hActive);
                            if (String.Compare(strWin, "FilingTree", true) == 0)
                            {
                                bTurnOff = false;
                            }
                        }
                    }
                    if (!(bTurnOff) || (nNonSeparators == nCmdCount))
                        item.Enabled = true;
                    else
                        item.Enabled = false;
                    if (!(item.Tag is ICommand))
                    {
                        nNonSeparators++;
                        continue;
                    }
                    /// OPEN IN WORKSPACE ACTION SHOULD ALSO BE DISABLED IF THE WORKSPACE IS DISABLED
                    if ("5006" == ((ICommand)(item.Tag)).Name)
                    {
                        item.Enabled = IsOperationAllowed();
                    }
                    if ((advTree1 != null) && (advTree1.SelectedNode != null) && (advTree1.SelectedNode.Parent != null))
                    {
                        if (("5010" == ((ICommand)(item.Tag)).Name) && (s_strFilingSuggestions != advTree1.SelectedNode.Parent.Name))                         
                        {
                            item.Enabled = true;
                        }
                    }
                    else if ("5010" == ((ICommand)(item.Tag)).Name) 
                    {
                        item.Enabled = true;
                    }
                    nNonSeparators++;
                }
            }
        }
        /// <summary>
        /// Numeric command names pick embedded icons, with 5001 and 5007 sharing one and 5006 and
        /// 5008 sharing another. A non-numeric name uses the command's own bitmap, and an unlisted
        /// number gives null.
        /// </summary>
        public Bitmap GetFileActionImage(ICommand oCmd)
        {
            Bitmap img = null;
            try
            {
                int strCmdName = 0;
                try
                {
                    strCmdName = System.Convert.ToInt32(oCmd.Name);
                }
                catch (Exception)
                {
                    img = (Bitmap)oCmd.Bitmap;
                    return img;
                }

                if (strCmdName == 5001)
                    img = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.File, SystemInformation.SmallIconSize).ToBitmap();
                else if (strCmdName == 5002)
                    img = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.FilePrint, SystemInformation.SmallIconSize).ToBitmap();
                else if (strCmdName == 5006)
                    img = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.FileGoTo, SystemInformation.SmallIconSize).ToBitmap();
                else if (strCmdName == 5007)
                    img = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.File, SystemInformation.SmallIconSize).ToBitmap();
                else if (strCmdName == 5008)
                    img = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.FileGoTo, SystemInformation.SmallIconSize).ToBitmap();
                else if( strCmdName == 5010 )
                    img = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.Delete, SystemInformation.SmallIconSize).ToBitmap();


            }
            catch
            {
                m_Log.Add(4, "Exception ", "GetFileActionImage");
            }
            return img;
        }
        /// Get the Command Manager object
        public System.Object CreateObjectUsingCLSID(System.Guid oGuid)
        {
            // Creates a COM object through Type.GetTypeFromCLSID and Activator.CreateInstance;
            // when creation fails the class ID is logged and null returned.
            try
            {
                Type type = Type.GetTypeFromCLSID(oGuid);
                if (type != null)
                    return System.Activator.CreateInstance(type);
            }
            catch
            {
                m_Log.Add(0, "CoCreateInstance - " + oGuid, "CreateObjectUsingCLSID");
            }

            return null;
        }

        // This Method subclasses the control and checks
        // for the WM_INACTIVE message.
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Watches WM_ACTIVATE: a low word of WA_INACTIVE marks the toolbar inactive, any other
            // value active. The message always goes on to base.WndProc, even after an exception.
            try
            {
                const int WM_ACTIVATE = 0x0006;
                int nEvent = m.Msg;

                /// Check the WM_ACTIVATE event
                if (nEvent == WM_ACTIVATE)
                {
                    /// The LOWORD of WParam = 0 indicates WM_INACTIVE
                    if (WindowMessages.LoWord((int)m.WParam) == (int)WindowMessages.Activate.WA_INACTIVE)
                    {
                        if (m_bNewEmail)
                        {
                            if ((m_oSelectedFolder != null) || (m_oSelNode != null))
                                SelectFileToCheckBox();
                        }
                        m_oFilingToolbar.ACTIVE = false;
                        m_Log.Add(4, "Filing Tree - WM_INACTIVE", "FilingTree.cs");
                        TimerStop();
                    }
                    else
                    {
                        m_Log.Add(4, "Filing Tree - WM_ACTIVE", "FilingTree.cs");
                        m_oFilingToolbar.ACTIVE = true;
                    }
                }
            }
            catch (Exception e)
            {
                m_Log.Add(4, "Exception - " + e.Message, "WndProc");
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Setting an inspector also takes its current item as the mail item and records whether
        /// the Word editor is used. A current item that is not a MailItem makes the cast throw,
        /// which is logged after m_oInspector has already been set.
        /// </summary>
        public Inspector Inspector
        {
            get
            {
                return m_oInspector;
            }

            set
            {
                try
                {
                    m_oInspector = value;
                    if (m_oInspector != null)
                    {
                        m_oMailItem = (Microsoft.Office.Interop.Outlook.MailItem)m_oInspector.CurrentItem;
                        m_bWordEditor = m_oInspector.IsWordMail();
                    }
                }
                catch (Exception e)
                {
                    m_Log.Add(4, "Inspector Exception - " + e.Message, "FilingTree");
                }
            }
        }

        #region MEMBER VARIABLES OF FILING TOOLBAR CONTROLS
        /// gets the reference of Filing toolbar's text box control
        private DevComponents.DotNetBar.Controls.TextBoxX m_oTextBoxX1
        {
            // Reads through to the toolbar's text box on every use, so it needs m_oFilingToolbar
            // to be set.
            get
            {
                return m_oFilingToolbar.m_oTextBoxX1;
            }
        }
        /// gets and sets the Flag to indicate the focus in advanced tree
        public bool TreeFocus
        {
            get
            {
                return m_bTreeFocus;
            }
            set
            {
                m_bTreeFocus = value;
            }
        }
        /// gets and sets the Flag to indicate search timer to off
        private bool m_bNoSearch
        {
            // Not stored here: reads and writes go straight to the toolbar's field.
            get
            {
                return m_oFilingToolbar.m_bNoSearch;
            }
            set
            {
                m_oFilingToolbar.m_bNoSearch = value;
            }
        }
        /// gets and sets the "Filer New E-Mail Checkbox" checked flag
        private System.Windows.Forms.CheckBox m_bFileNewEMail
        {
            // Forwards to the toolbar's checkbox, so both sides see the same control.
            get
            {
                return m_oFilingToolbar.m_bFileNewEMail;
            }
            set
            {
                m_oFilingToolbar.m_bFileNewEMail = value;
            }
        }
        /// gets and sets the flag to indicate Node has been selected
        private bool m_bSelectedNode
        {
            // Forwards to the toolbar's field; selection code here and in the toolbar share one
            // flag.
            get
            {
                return m_oFilingToolbar.m_bSelectedNode;
            }
            set
            {
                m_oFilingToolbar.m_bSelectedNode = value;
            }
        }
        /// gets and sets teh flag to indicate that user has selected the
        /// node instead of Advanced tree handler node selection logic
        private bool UserSelected
        {
            // Forwards to the toolbar; AddResultToFS leaves a location the user chose untouched
            // while this is true.
            get
            {
                return m_oFilingToolbar.m_bUserSelected;
            }
            set
            {
                m_oFilingToolbar.m_bUserSelected = value;
            }
        }
        /// gets and sets the previously searched text in the browse location text box
        public String PrevText
        {
            // Lets the toolbar read or reset the last searched text, which controls whether
            // ShowResults searches again.
            get
            {
                return m_strPrevText;
            }
            set
            {
                m_strPrevText = value;
            }
        }
        /// updates the selected node and selected folder in the filing toolbar control
        private void SetObjects()
        {
            // Copies this form's folder and suggestion hashtable to the toolbar; called after each
            // change to them so both see the same selection.
            m_oFilingToolbar.m_oSelectedFolder = m_oSelectedFolder;
            m_oFilingToolbar.m_oSelNode = m_oSelNode;
        }
        #endregion //MEMBER VARIABLES OF FILING TOOLBAR CONTROLS.
        /// <summary>
        /// True once the Disposed handler has torn down and nulled the tree.
        /// </summary>
        public bool IsAdvTreeNull()
        {
            if (advTree1 != null)
                return false;
            return true;
        }

        /// <summary>
        /// Filled by the Disposed handler from the tree before it is disposed; zero until then.
        /// </summary>
        private int _advTreeWidth;
        public int AdvTreeWidth
        {
            get { return _advTreeWidth; }
        }
        private int _advTreeHeight;
        public int AdvTreeHeight
        {
            get { return _advTreeHeight; }
        }
        /// <summary>
        /// Captured alongside the size fields during disposal; null until then.
        /// </summary>
        private DevComponents.AdvTree.ColumnWidth _advTreeColumnWidth;
        public DevComponents.AdvTree.ColumnWidth AdvTreeColumnWidth
        {
            get { return _advTreeColumnWidth; }
        }
        public void SetTreeFocus()
        {
            advTree1.Focus();
        }

        /// <summary>
        /// Highlights the last highlighted node, or the first root node when none, then expands it
        /// and scrolls it into view. An empty tree is left unchanged.
        /// </summary>
        public void NodeHighlightEx()
        {
            int nCount = advTree1.Nodes.Count;
            if (nCount > 0)
            {
                DevComponents.AdvTree.Node m_oNewNode = null;
                if (m_oPrevNode != null)
                    m_oNewNode = m_oPrevNode;
                else
                    m_oNewNode = advTree1.Nodes[0];

                m_oNewNode.Expand();
                m_oNewNode.EnsureVisible();
                NodeHighlight(m_oNewNode, true);
                m_oPrevNode = m_oNewNode;
            }
        }
    }

}
