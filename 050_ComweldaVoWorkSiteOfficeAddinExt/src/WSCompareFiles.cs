using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System.IO;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Microsoft.CSharp;
using Task = System.Threading.Tasks.Task;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// WorkSite Compare files command class.
    /// </summary>
    [
    ComVisible(true),
    Guid("A3DDD7B4-22EF-43cb-B9A9-7281C0D7032B"),
    ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCompareFiles"),
    ClassInterface(ClassInterfaceType.None),
    System.Reflection.DefaultMember("Name")
    ]
    public class WSCompareFiles : Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler, Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface, Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandNotifications, Com.weldaVo.WorkSiteAddinInterfaces.ICompareWSOptions
    {
        private string m_caption;
        private bool m_enabled;
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;

        private WSOptions _wsOptions = null;
        private EnumApplicationMode _appMode = EnumApplicationMode.BROWSING_ONLINE;
        private WSFiles m_aFiles = null;
        private WSFile _wsFile = null;
        private MiscUtil _miscUtil = null;

        private FileUtil _fileUtil = null;
        private LogEvent _logEvent = null;
        
        private EnumAttemptFileOperation m_enumAttFileOps;

        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        private WSFile m_OriginalDocument;
        private WSFile m_RevisedDocument;

        /// <summary>
        /// Command's constructor
        /// </summary>
        public WSCompareFiles()
        {
            _wsFile = null;
            m_caption = LocalizableResources.Jaldenex_WorkSiteCompareDocuments;
            m_sImage = "compare.bmp";
            m_sMask = "compare_mask.bmp";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            _appMode = EnumApplicationMode.BROWSING_ONLINE;
            _miscUtil = new MiscUtil();

            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_enumAttFileOps = EnumAttemptFileOperation.READ_ONLY;

            // No ToString override appears in this class, so Name is the type's full name, which
            // matches the ProgId.
            m_sName = ToString();
            m_sLabel = LocalizableResources.LABEL_COMPARE;
            m_sScreentip = "";
            // Description and Supertip share the same resource text.
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_COMPAREWDDOC;
            m_OriginalDocument = null;
            m_RevisedDocument = null;
        }

        /// <summary>
        /// Original Document  of data type WSFile.
        /// </summary>
        public WSFile OriginalDocument { get => m_OriginalDocument; set => m_OriginalDocument = value; }

        /// <summary>
        /// Revised Document of data type WSFile.
        /// </summary>
        public WSFile RevisedDocument { get => m_RevisedDocument; set => m_RevisedDocument = value; }
        /// <summary>
        /// These Word comparison options are filled from the dialog in WordCompare and read back
        /// through ICompareWSOptions.
        /// </summary>
        public Microsoft.Office.Interop.Word.WdCompareDestination destination { get; set; }
        public Microsoft.Office.Interop.Word.WdGranularity GranularityLevel { get; set; }
        public bool CompareFormatting { get; set; }
        public bool CompareCaseChanges { get; set; }
        public bool CompareWhiteSpace { get; set; }
        public bool CompareTables { get; set; }
        public bool CompareHeaders { get; set; }
        public bool CompareFootnotes { get; set; }
        public bool CompareTextboxes { get; set; }
        public bool CompareFields { get; set; }
        public bool CompareComments { get; set; }
        public string RevisedAuthor { get; set; }
        public bool ignoreAllComparisonWarnings { get; set; }
        public bool CompareMoves { get; set; }
        public string OriginalAuthor { get; set; }
        public Microsoft.Office.Interop.Word.WdMergeFormatFrom FormatForm { get; set; }

        #region IWSBaseInterface Members

        /// <summary>
        /// Unique Name of the command.
        /// </summary>
        public string Name => m_sName;


        /// <summary>
        /// Caption of the command. This value is used as a caption of the menu item.
        /// </summary>
        public string Caption
        {
            get
            {
                // PowerPoint gets its own caption. Every other host uses the caption set in the
                // constructor.
                if (MiscUtil.IsValidApplication(m_applicationObject, "powerpoint"))
                {
                    return LocalizableResources.Jaldenex_WorkSiteComparePresentations;
                }

                return m_caption;
            }
        }

        /// <summary>
        /// Specifies whether to enable a command or disable a command on the menu.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Project and Visio are checked first, so the command is disabled there whatever
                // the connection mode.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    return false;
                }
                if (_appMode == EnumApplicationMode.OFFLINE)
                {
                    return false;
                }
                // The command is disabled while the host is embedded in another container. Execute
                // enforces the same rule.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }
                if (MiscUtil.IsValidApplication(m_applicationObject, "powerpoint"))
                {
                    var ppApp = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                    // m_enabled is overwritten on each read in PowerPoint: false only when an
                    // active presentation is in merge mode. In other hosts it keeps its
                    // constructor value of true.
                    m_enabled = (ppApp.ActivePresentation != null && ppApp.ActivePresentation.InMergeMode) ? false : true;
                }

                return m_enabled;
            }
        }

        /// <summary>
        /// Specifies the image that will be displayed next to the menu item associated with the command on the menus.
        /// </summary>
        public string Image
        {
            get { return m_sImage; }
        }

        /// <summary>
        /// Specifies the image mask that will be displayed next to the menu item associated with the command on the menus.
        /// </summary>
        public string Mask
        {
            get { return m_sMask; }
        }

        /// <summary>
        /// Specifies the name of the application from which this add-in is instantiated. 
        /// </summary>
        public string ApplicationName { set { m_sApplicationName = value; } }

        /// <summary>
        /// Specifies the handle of the application when it is a DLL.
        /// </summary>
        public object ApplicationObject { set { m_applicationObject = value; } }

        /// <summary>
        /// Specifies the handle of the window that will be used as a parent window for a dialog.
        /// </summary>
        public int ParentWindowHandle { set { m_hParentWnd = value; } }

        /// <summary>
        /// Specifies whether to display or hide a command on the menu.
        /// </summary>
        public bool Visible
        {
            get
            {
                // Ribbon controls stay visible offline and rely on Enabled to grey out. Classic
                // menu items are hidden instead.
                if (!MiscUtil.IsRibbonControl(m_applicationObject) && _appMode == EnumApplicationMode.OFFLINE)
                {
                    return false;
                }
                return m_bVisible;
            }
        }

        /// <summary>
        /// Specifies the options of the command.
        /// </summary>
        public WSOptions WSOptions { get => _wsOptions; set => MiscUtil.WSOptions = _wsOptions = value; }

        /// <summary>
        /// Specifies the mode in which the host application is.
        /// </summary>
        public EnumApplicationMode ApplicationMode { set => _appMode = value; }

        /// <summary>
        /// Specifies whether command(s) have been changed when user confugures filter/preferences.
        /// </summary>
        public bool StatusChanged { get { return m_bStatusChanged; } set { m_bStatusChanged = value; } }

        /// <summary>
        /// Specifies the cache object.
        /// </summary>
        public object WSCache { get { return m_oWSCache; } set => m_oWSCache = (WSCache)value; }

        /// <summary>
        /// Specifies the help file name for this command.
        /// </summary>
        public string HelpFile { get => m_helpFile; set => m_helpFile = value; }

        /// <summary>
        /// Specifies the help id for command.
        /// </summary>
        public string HelpID { get => m_helpID; set => m_helpID = value; }

        /// <summary>
        /// Specifies the Label of the command. This value is used as a Label in Ribbons.
        /// </summary>
        public string Label => m_sLabel;

        /// <summary>
        /// Specifies the Descripton of the command. This value can be used by host like Word UnProtect Document Dialog.
        /// </summary>
        public string Description => m_sDescription;

        /// <summary>
        /// Specifies the Screentip of the command. This value is used Over Ribbon Menu Item on Mouse Hover.
        /// </summary>
        public string Screentip => m_sScreentip;

        /// <summary>
        /// Specifies the Supertip of the command. This value is used in Footer part of Screentip of the Ribbon Menu Item.
        /// </summary>
        public string Supertip => m_sSupertip;

        /// <summary>
        /// Invokes the WSCompareFiles command.
        /// </summary>
        /// <param name="Cancel">Set to true when the command was cancelled.</param>
        /// <returns>Returns true on succesful execution, and false on error.</returns>
        public bool Execute(ref bool Cancel)
        {
            // Drop files left over from the previous run, so SelectedFiles never mixes results
            // from two invocations.
            if (m_aFiles != null)
                m_aFiles.Clear();

            if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
            {
                return false;
            }

            m_bStatusChanged = false;
            // The host gets a chance to reconnect before the mode is checked. The mode is then
            // recomputed, because the handler may change the connection state.
            if (this.OnSnapConnect != null)
            {
                OnSnapConnect(this, null);
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
            }

            // Comparing needs a repository connection, so both OFFLINE and BROWSING_ONLINE stop
            // here. The constructor starts in BROWSING_ONLINE, so Execute returns false until
            // ApplicationMode or the snap-connect step moves it to another mode.
            if (_appMode == EnumApplicationMode.OFFLINE || _appMode == EnumApplicationMode.BROWSING_ONLINE)
            {
                return false;
            }

            // PowerPoint is tested before Word. Any other host gets the error box below.
            if (MiscUtil.IsValidApplication(m_applicationObject, "powerpoint"))
            {
                return PptCompare(ref Cancel);
            }

            if (MiscUtil.IsValidApplication(m_applicationObject, "word"))
            {
                return WordCompare(ref Cancel);
            }

            WSMessageBox.Show(GetType().ToString(), LocalizableResources.IDS_COMPAREMERGE_APP_ERROR, "_miscUtil.IsValidApplication(m_applicationObject)");
            return false;
        }

        #endregion

        private bool WordCompare(ref bool Cancel)
        {
            // Theming stays enabled for the whole dialog lifetime, so the form is drawn with
            // visual styles.
            using (new EnableThemingInScope(true))
            {
                // The flags are reset on every Word run because a PowerPoint run leaves
                // NO_CLOSE_DOC set. Word compares never add NO_CLOSE_DOC.
                m_enumAttFileOps = EnumAttemptFileOperation.READ_ONLY;

                try
                {
                    WSCompareForm compareForm = new WSCompareForm(true);

                    compareForm.WSCache = m_oWSCache;
                    compareForm.ApplicationObject = m_applicationObject;
                    compareForm.ApplicationMode = _appMode;
                    compareForm.ParentWindowHandle = m_hParentWnd;
                    compareForm.Text = LocalizableResources.IDS_COMPARE_TITLE;
                    if (compareForm.ShowDialog() == DialogResult.OK)
                    {
                        m_RevisedDocument = compareForm.m_RevisedDocument;
                        m_OriginalDocument = compareForm.m_OriginalDocument;

                        // Both documents must have a non-empty FullName. If either is empty, the
                        // run counts as cancelled and no files are added.
                        if (m_RevisedDocument.FullName.Length == 0 || m_OriginalDocument.FullName.Length == 0)
                        {
                            Cancel = true;
                            return false;
                        }

                        if (null == m_aFiles)
                        {
                            m_aFiles = new WSFiles();
                        }
                        // Order matters here: the original is always added first and the revised
                        // second, so consumers of SelectedFiles can index by position.
                        m_aFiles.Add(m_OriginalDocument);
                        m_aFiles.Add(m_RevisedDocument);

                        // Only the options the form exposes are copied. CompareMoves,
                        // OriginalAuthor and FormatForm are never assigned here and keep whatever
                        // value they had before.
                        destination = compareForm.m_destination;
                        GranularityLevel = compareForm.m_Level;
                        CompareFormatting = compareForm.m_chkCompareFormatting;
                        CompareCaseChanges = compareForm.m_chkCompareCaseChanges;
                        CompareWhiteSpace = compareForm.m_chkCompareWhiteSpace;
                        CompareTables = compareForm.m_chkCompareTables;
                        CompareHeaders = compareForm.m_chkCompareHeaders;
                        CompareFootnotes = compareForm.m_chkCompareFootnotes;
                        CompareTextboxes = compareForm.m_chkCompareTextboxes;
                        CompareFields = compareForm.m_chkCompareFields;
                        CompareComments = compareForm.m_chkCompareComments;
                        RevisedAuthor = compareForm.m_RevisedAuthor;
                        ignoreAllComparisonWarnings = compareForm.m_chkignoreAllComparisonWarnings;
                    }
                    else
                    {
                        Cancel = true;
                        return false;
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(LocalizableResources.ERROR_COMPARE + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                    return false;
                }
            }
            return true;
        }
        private bool PptCompare(ref bool Cancel)
        {
            // The selected presentation is opened read-only. NO_CLOSE_DOC keeps the active
            // presentation open, because it is the other side of the comparison.
            m_enumAttFileOps = EnumAttemptFileOperation.READ_ONLY | EnumAttemptFileOperation.NO_CLOSE_DOC;

            try
            {
                var ppApp = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                // A presentation already in merge mode cannot start another compare. The same
                // check in Enabled greys the command out, and this repeats it in case the state
                // changed after the menu was drawn.
                if (ppApp.ActivePresentation == null || ppApp.ActivePresentation.InMergeMode)
                {
                    Cancel = true;
                    return false;
                }

                int nCmds = 0;
                bool bSingleSelection = true;
                // The array is sized for exactly one command. nCmds ends at 1, and that command's
                // index 0 is what SelectedCommands reports.
                string[] allCmds = new string[1];
                allCmds.Initialize();
                allCmds[nCmds++] = LocalizableResources.IDS_COMPAREMERGE_CMD;

                string dialogTitle = string.Empty;
                // Only the online, cached and offline-browsing modes show a picker. Any other mode
                // skips the dialog and goes straight to the SelectedCommands check.
                switch (_appMode)
                {
                    case EnumApplicationMode.ONLINE:
                    case EnumApplicationMode.ONLINE_CACHED:
                        _miscUtil.GetOnlineFiles2(m_oWSCache, m_applicationObject, m_hParentWnd, string.Empty, allCmds, bSingleSelection, true, dialogTitle, false, "");
                        break;
                    case EnumApplicationMode.BROWSING_OFFLINE:
                        _miscUtil.GetOfflineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, string.Empty, allCmds, bSingleSelection, true);
                        break;
                }
                // A null SelectedCommands means the picker was dismissed without choosing the
                // command.
                if (_miscUtil.SelectedCommands == null)
                {
                    Cancel = true;
                    return false;
                }

                if (null == m_aFiles)
                {
                    m_aFiles = new WSFiles();
                }

                // 0, not Sel docs.
                // If user opts for Sel docs only in Dialog.
                if ((int)System.Convert.ChangeType(_miscUtil.SelectedCommands, typeof(int)) == 0)
                {
                    if (_miscUtil.SelDocs != null)
                    {
                        object[] objSelDocs = _miscUtil.SelDocs as object[];
                        // Exactly one presentation must be picked. Zero, several, or a SelDocs
                        // value that is not an object array all count as a cancel.
                        if ((null == objSelDocs) || (objSelDocs.Length != 1))
                        {
                            Cancel = true;
                            return false;
                        }

                        NRTDocument nrtDocument;
                        // Offline selections are already NRTDocument instances. Online selections
                        // must first be resolved through GetIManDocumentFromObject.
                        if (_appMode == EnumApplicationMode.BROWSING_OFFLINE)
                        {
                            nrtDocument = (objSelDocs[0] as NRTDocument);
                        }
                        else
                        {
                            nrtDocument = _miscUtil.GetIManDocumentFromObject(objSelDocs[0]) as NRTDocument;
                        }

                        WSFile wsFile = null;
                        if (_appMode == EnumApplicationMode.BROWSING_OFFLINE)
                        {
                            // The file is always fetched READ_ONLY, whatever m_enumAttFileOps
                            // holds.
                            wsFile = _miscUtil.HandleOfflineFileOperation(nrtDocument, _wsFile, EnumAttemptFileOperation.READ_ONLY, ref Cancel);
                        }
                        else
                        {
                            wsFile = _miscUtil.HandleOnlineFileOperation(m_oWSCache, nrtDocument, _wsFile, EnumAttemptFileOperation.READ_ONLY, ref Cancel);
                        }
                        // The handler may return null or set Cancel itself. Either one aborts the
                        // run, and Cancel is forced to true.
                        if (wsFile == null || Cancel)
                        {
                            Cancel = true;
                            return false;
                        }
                        // The PowerPoint path adds just one file, the stored presentation. The
                        // open presentation is not part of SelectedFiles.
                        m_aFiles.Add(wsFile);
                    }
                }
            }
            catch (Exception Ex)
            {
                LogHelper.PublishException(ExceptionType.Error, Ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_COMPARE + Environment.NewLine, Ex.GetType().ToString() + Environment.NewLine + Ex.Message, ExceptionHelper.GetCompleteStackTrace(Ex));
                }
                // Any exception in the PowerPoint path reports as a cancelled, failed run after
                // the error is logged and shown.
                Cancel = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set of IWSFile Objects used by the command.
        /// </summary>
        public IWSFiles SelectedFiles
        {
            get { return m_aFiles; }
        }

        /// <summary>
        /// Attempt File Operations to be taken after Command Execution.
        /// </summary>
        public EnumAttemptFileOperation AttemptFileOperation { get => m_enumAttFileOps; set => m_enumAttFileOps = value; }

        /// <summary>
        /// Active File when File Toolbar calls the command.
        /// </summary>
        public IWSFile ActiveFile { set => _wsFile = value as WSFile; }

        #region IWSCommandNotifications Members

        public event EventHandler OnStatusChanged
        {
            // Subscriptions are ignored and OnStatusChanged is never raised. Callers must poll
            // StatusChanged instead.
            add { }
            remove { }
        }

        /// <summary>
        /// The host attaches a handler here when it wants to refresh its connection before Execute
        /// checks the mode.
        /// </summary>
        public event EventHandler OnSnapConnect;

        #endregion

    }
}
