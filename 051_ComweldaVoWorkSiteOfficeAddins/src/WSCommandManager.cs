/*
 * Keeps the shared state of an Office COM add-in and routes host events to configurable command
 * handlers. The constructor sets up only collections, timers and utilities. SetApplicatioObject
 * must run next: it builds the host helper, refuses unsupported hosts, creates the global cache,
 * and exposes an extensibility object through the COMAddIn. OnApplicatoinStartup and then
 * OnStartupComplete load toolbar images, log settings, notifications and server connections.
 * Handlers are looked up by event id in _wsEvents, created through _miscUtils, filled with the
 * shared application, cache, window and options, and run between FirePreCommandExecute and
 * FirePostCommandExecute. Two timers defer pending-document handling and UI refresh until Office
 * is not inside an event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Form = System.Windows.Forms.Form;
using System.Text;// for stringBuilder
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Principal; // use windowsIdentity

using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteLib;

using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using RenreDex;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Office.Interop.Excel;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    ///  This object provides COM Add-in functionality for Microsoft Office
    /// </summary>
    public partial class WSCommandManager
    {
        #region  variables
        // Variables that hold some host shared information 
        private object applicationObject; // .Net wrapper object
        /// <summary>
        /// Host-specific helper, created from the application object on the first
        /// SetApplicatioObject call. Most methods below assume it is already set.
        /// </summary>
        private ApplicationHelper _applicationHelper;
        /// <summary>
        /// Typed views of applicationObject. They are assigned by casting inside the command
        /// methods below and stay null for hosts of another type.
        /// </summary>
        private Word.Application wordApplication = null;
        private Excel._Application excelApplication = null;
        private PowerPoint._Application powerpointApplication = null;
        private Excel.AddIn _xla;
        private Word.AddIn _dot;

        // Flag to enable the "Save to" command for all documents after the first sync
        private bool m_bSaveSync = false;

        // Manages configuration
        private ConfigMgr g_configMgr;

        /// <summary>
        /// Result of the helper's IsAddinSupported check in SetApplicatioObject. It stays true
        /// until that check has run.
        /// </summary>
        private bool _bIsAddOnSupported = true;
        private object _thisLock = new object();
        private object _pendingLock = new object();



        // Registry key for integration options. Under HKCU/Software/jaldenex/worksite/<version>.
        //
        const string WELDAVO_OFFICE2000_CUSTOMOPTIONS = @"Software\Jaldenex\WorkSite\8.0\integration\Options";

        // Registry value.
        //
        const string KEY_INT_CONFIGFILE_NAME = "IntegrationConfigFile";

        // Keys over in customizable xml files.
        //
        const string KEY_INSTALL_OFFICE_PATH = "iO2007";

        // The following two file names appears with same value below in Packager component.
        const string CUSTOMIZABLE_CONFIG_ACTIVEMODE_FILE = "WSOfficeAddinsConfig-ActiveMode.xml";
        const string CUSTOMIZABLE_CONFIG_PASSIVEMODE_FILE = "WSOfficeAddinsConfig-PassiveMode.xml";
        const string CUSTOMIZABLE_2007_CONFIG_FILE = "WSOfficeAddinsConfig.xml";

        /// <summary>
        /// The constructor sets the same active-mode default again.
        /// </summary>
        EnumIntegrationMode g_IntegrationMode = EnumIntegrationMode.wsActiveMode;

        private string KEY_GLOBAL_CACHE = "8CDDAABB-2E71-4ccf-B947-960E4E054CA8";
        private string KEY_WORKSITE_EXTENSIBILITY = "13A9DBEB-2164-4527-9704-2C2DECE8B011";
        private WSCommandGroups _wsCombarGroups = null; //Tool bar		
        private WSCommandButtons m_wsCombarButtons;//Context menu
        private WSOptions _wsOptions = null;
        private WSEvents _wsEvents = null;
        private WSProductInfo _wsProfuctInfo = null;
        private RegMgr g_RegMgr;

        /// <summary>
        /// Built in OnApplicatoinStartup only when the host has no ribbon control, from the
        /// application object and toolBarImageList. On ribbon hosts it stays null.
        /// </summary>
        private CommandBarHelper _cmdBarHelper;

        /// <summary>
        /// The constructor creates these collections empty, so they are never null after
        /// construction.
        /// </summary>
        private Hashtable m_OffWSAddinsButtonsCache;
        private ArrayList m_OffCmdButtons;
        private ArrayList m_OffCmdPopups;
        private ArrayList m_OffCommandBars;

        // "FILE" menu number.
        // Don't know why this is not a constant in the com library.			
        const int FILE_MENU = 30002;

        // File menu id 3  - SAVE
        const int FILE_SAVE_ID = 3;
        // File menu id 4  - PRINT
        const int FILE_PRINT_ID = 4;

        CommandBarButton m_FileSaveBtn = null;
        CommandBarButton m_FilePrintBtn = null;

        // File menu id 18 - NEW
        const int FILE_NEW_ID = 18;
        CommandBarButton _FileNewBtn = null;

        /// <summary>
        /// Maps each embedded resource name ending in ".bmp" to its decoded Bitmap. It is filled
        /// once in OnApplicatoinStartup for non-ribbon hosts.
        /// </summary>
        private Hashtable toolBarImageList;

        /// <summary>
        /// Needs the host application, so it is created in SetApplicatioObject rather than in the
        /// constructor. It supplies the parent window handle, option values and handler instances.
        /// </summary>
        private MiscUtils _miscUtils;
        /// <summary>
        /// Created in the constructor. Its DebugMode and LogLevel come from the "common" options
        /// during OnApplicatoinStartup.
        /// </summary>
        private WorkSiteLib.LogEvent _logEvent;
        private WorkSiteLib.FileUtil _fileUtil;
        /// <summary>
        /// Null until InitializeGlobalCaching runs inside SetApplicatioObject. The same instance is
        /// then handed to every handler and to the extensibility object as WSCache.
        /// </summary>
        private WSCache g_GlobalCache = null;

        // This is the same variable used to open documents from IDMS
        private EnumApplicationMode _enumApplicationMode;

        // list of files opened read only.
        private System.Collections.ArrayList g_read_only_files;

        // to keep a hash table of file paths and the corresponding information that we care about
        // this would be more useful now with the release of newer versions of Microsoft Office where the current applicatoin cannot
        // be transparently addressed from a document object. This addresses issues raised in #123948
        // we cannot afford to put the whole worksite object info because that may prove to be very expensive. not to mention the 
        // entire system needs refactoring. Looks like we can be handling another item other than GetWSFile that is pretty expensive,
        // encapsulated within WSFile
        private Hashtable g_openFiles;

        private bool _boolDocumentChangingNames = false;

        Hashtable m_colWithholdDocuments = null;

        /// <summary>
        /// WorkSiteFileNew sets this to true when the OIAUtil Word template is found, before it
        /// runs FileNew. Nothing in this class resets it.
        /// </summary>
        public bool _bOIAHandled = false;

        /// <summary>
        /// While this table still holds entries after a start-timer tick, the tick restarts the
        /// timer. The timer therefore keeps polling until the pending documents are drained.
        /// </summary>
        private Hashtable m_objPendingDocsHash = null;
        private ArrayList m_objPendingDocs = null;

        /// <summary>
        /// Created in the constructor but given its 500 ms interval and Tick handler only in
        /// SetApplicatioObject.
        /// </summary>
        private Timer _startTimer = null;

        // A handler instance.
        private IWSFileCloseHandler _wsFileCloseHandler = null;

        // A handler that has similar sig as menu handler for 'OnCustomize' event.
        private IWSFileHandler _wsFileCaptionHandler = null;

        // An object of brameZaensibility used for use with OnCustomize events.
        //
        private brameZaensibility g_objWSExtensibility = null;

        // An object of plus brameZaensibility used for use with OnCustomizeExtensibility2 event.
        //
        private Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibility g_objWSExtensibilityPlus = null;

        // Flag that controls whether the file close handler is initialize only once.
        //
        private bool _bInitlizeFileCloseHandler = false;

        // Handler for file print event.
        private IWSFileHandler _filePrintHandler = null;

        // Flag that controls whether file print handler is initialize only once.
        private bool _bInitlizeFilePrintHandler = false;

        private WSMailMerge _wsMailMerge = null;

        private Microsoft.Office.Core.IRibbonUI _wsRibbon = null;

        private const int WSMPEXT_MAX_FILEPATH = 220;

        Hashtable m_FilesToCleanupOnClose = null;

        /// <summary>
        /// Created on demand by OnStartUpdateUI.
        /// </summary>
        private Timer _uiTimer = null;

        // Profile Info
        private IWSFileHandler2 _wsProfileInfoHandler = null;

        private WorksitePropertiesBarEvent _wsPrBar;

        // Refresh handler
        private IWSFileHandler _wsRefreshHandler = null;

        //Coauthor Share File
        private IWSFileHandler _wsCoauthorShareHandler = null;

        /// <summary>
        /// Tri-state cache: null means the registry has not been read yet.
        /// </summary>
        private bool? _bSetSaved = null;
        public Nullable<bool> IsSetSaved
        {
            // Reads the registry only once and serves the cached value afterwards. The default is
            // true, and it is passed as 1 to QueryDWORDValue, so a missing value gives true. A
            // stored 0 gives false, and any nonzero DWORD gives true.
            get
            {
                if (!_bSetSaved.HasValue)
                {
                    RenreDex.ReadRegCustomClass regRead = new ReadRegCustomClass();
                    _bSetSaved = true;
                    if (regRead != null)
                    {
                        _bSetSaved = Convert.ToBoolean(regRead.QueryDWORDValue(@"integration\Options\SetSaved", (uint)Convert.ToInt32(_bSetSaved)));
                    }
                }
                return _bSetSaved;
            }
        }

        /// <summary>
        /// Set to true as the last step before OnStartupComplete updates the protected-view files.
        /// </summary>
        private bool _bStartupCompleted = false;

        private const int CLOSE_ATTEMPT_THRESHOLD = 10;
        private int _cOfficeEventHandling = 0;

        /// <summary>
        /// CloseProtectedFiles takes each entry's value as the file path and removes the entry by
        /// that same path. Entries are therefore expected to be keyed by their own path.
        /// </summary>
        private Hashtable m_ProtectedFilesToClose = null;
        /// <summary>
        /// CloseProtectedFiles restarts this timer when a file could not be closed. The tick
        /// handler stops it and tries again.
        /// </summary>
        private Timer _requestClosePVTimer = null;

        /// <summary>
        /// -1 marks "not read yet". The getter reads the registry once and falls back to 0 when the
        /// value is missing.
        /// </summary>
        private int m_SaveAsAction = -1;
        protected int SaveAsAction
        {
            get
            {
                if (m_SaveAsAction == -1)
                {
                    RenreDex.ReadRegCustomClass regRead = new RenreDex.ReadRegCustomClass();
                    if (regRead != null)
                    {
                        m_SaveAsAction = (int)regRead.QueryDWORDValue(@"integration\Options\SaveAsAction", 0);
                    }
                }

                return m_SaveAsAction;
            }
        }

        private const string BACKSTAGEVIEW_OPENMENU_HANDLER = "WorkSite.BackstageViewOpenMenu";
        private WSBackstageViewActionParams _actionParams = null;

        private bool bEnableInvokeBuildInOp = false;

        private bool _bNoZeroByteCreation = false;

        public bool blangSet;

        /// <summary>
        /// Passed for optional COM parameters that should take their default values.
        /// </summary>
        private object missing = System.Type.Missing;
        #endregion

        #region "extern Declararions"
        /// <summary>
        /// Win32 call that turns a locale name such as "en-US" into a numeric LCID. It returns 0
        /// when the name is not recognised.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LocaleNameToLCID", CharSet = CharSet.Unicode)]
        internal static extern int LocaleNameToLCID(string lpName, uint dwFlags);
        #endregion
        
        #region Constructor and Desctructor -- Personal Add-ins
        /// <summary>
        /// Allocates only host-independent state. Everything that needs the Office application
        /// object (helper, utilities, cache, extensibility object) is left null for
        /// SetApplicatioObject to fill.
        /// </summary>
        public WSCommandManager()
        {
            g_GlobalCache = null;
            g_configMgr = new ConfigMgr();
			
			m_wsCombarButtons = new WSCommandButtons();

            m_OffCmdPopups = new ArrayList();
            m_OffCommandBars = new ArrayList();

            m_OffWSAddinsButtonsCache = new Hashtable();
            
            g_read_only_files = new ArrayList();
            g_openFiles = new Hashtable();

            m_OffCmdButtons = new ArrayList();

            _boolDocumentChangingNames = false;
            _bInitlizeFileCloseHandler = false;
            _bInitlizeFilePrintHandler = false;

            _wsCoauthorShareHandler = null;

            _applicationHelper = null;

            _wsMailMerge = null;

            _wsEvents = null;

            _wsCombarGroups = null;
            _wsFileCloseHandler = null;
            g_objWSExtensibility = null;

            g_IntegrationMode = EnumIntegrationMode.wsActiveMode;

            _wsRibbon = null;
            wordApplication = null;
            excelApplication = null;
            powerpointApplication = null;
            _filePrintHandler = null;
            m_colWithholdDocuments = null;
            m_objPendingDocsHash = null;
            m_objPendingDocs = null;

            // The timer is created here but stays unconfigured and stopped until
            // SetApplicatioObject wires it.
            _startTimer = new Timer();
            _logEvent = new WorkSiteLib.LogEvent();
            _fileUtil = new WorkSiteLib.FileUtil();
            // MiscUtils needs the application object, so creation waits until SetApplicatioObject.
            _miscUtils = null;

            _wsPrBar = new WorksitePropertiesBarEvent();

            _wsRefreshHandler = null;
            _cOfficeEventHandling = 0;

            m_ProtectedFilesToClose = null;

            LogHelper.Debug("WSCommandManager.Constructor end m_bSaveSync=" + m_bSaveSync.ToString());
        }

        #endregion

        #region save as dialogs handling
        /// <summary>
        /// Resolves the "WorkSite.CoauthorShare" handler on the first call and reuses it
        /// afterwards. If no event is configured, or the instance is not an IWSFileHandler, the
        /// method returns and tries again on the next call. A non-empty access request goes into
        /// the global cache under "CoAuthoringAccessRequest" just for the Execute call. Exceptions
        /// are logged and traced, never shown to the user.
        /// </summary>
        internal virtual void OnCoauthorShareWSObject(string strFullName, string accessRequest)
        {
            LogHelper.Debug("OnCoauthorShareWSObject 01");

            try
            {
                if (_wsCoauthorShareHandler == null)
                {
                    LogHelper.Debug("OnCoauthorShareWSObject _wsCoauthorShareHandler == null");
                    IWSEvent objWSEvent = _wsEvents.ItemByWorkSiteId("WorkSite.CoauthorShare");
                    if (objWSEvent == null)
                        return;

                    object objHandler = _miscUtils.CreateInstance(objWSEvent.AssemblyName, objWSEvent.OnAction, false);
                    // An instance of any other type is dropped, which leaves the handler null and
                    // ends the call below.
                    if (objHandler is IWSFileHandler)
                    {
                        _wsCoauthorShareHandler = objHandler as IWSFileHandler;
                    }

                    if (_wsCoauthorShareHandler == null)
                        return;
                }

                if (_wsCoauthorShareHandler != null)
                {
                    // Find the real ole object specified by the passed file name.
                    //
                    object objOleObj = _applicationHelper.GetOfficeObjectByFileName(strFullName);
                    // Maps the file name back to the open host document. Without a match the
                    // handler is not run.
                    if (objOleObj == null)
                    {
                        LogHelper.Debug("failed to get office object by passed file name");
                        return;
                    }

                    if (!String.IsNullOrEmpty(accessRequest))
                    {
                        g_GlobalCache.Add("CoAuthoringAccessRequest", accessRequest);
                    }

                    // Fill out passed arguments for the use with a worksite operation.
                    //
                    _wsCoauthorShareHandler.ApplicationObject = applicationObject; // Can be null.
                    _wsCoauthorShareHandler.WSCache = g_GlobalCache; // Can be null.
                    _wsCoauthorShareHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    _wsCoauthorShareHandler.ApplicationMode = _enumApplicationMode;
                    _wsCoauthorShareHandler.WSOptions = _wsOptions;
                    WSFile objWSFile = new WSFile();
                    objWSFile.FullName = strFullName;
                    objWSFile.Object = objOleObj;
                    _wsCoauthorShareHandler.ActiveFile = objWSFile;
                    _wsCoauthorShareHandler.StatusChanged = false;

                    // Execute may set this through ref. The value is passed on to
                    // FirePostCommandExecute.
                    bool bExecuteAgain = false;

                    FirePreCommandExecute(_wsCoauthorShareHandler);
                    LogHelper.Debug("OnCoauthorShareWSObject before _wsCoauthorShareHandler.Execute");
                    bool bCancelRequired = _wsCoauthorShareHandler.Execute(ref bExecuteAgain);

                    FirePostCommandExecute(bExecuteAgain, _wsCoauthorShareHandler);

                    if (!String.IsNullOrEmpty(accessRequest))
                    {
                        g_GlobalCache.RemoveByName("CoAuthoringAccessRequest");
                    }
                }
            }
            catch (System.Exception eX)
            {
                LogHelper.PublishException(ExceptionType.Error, eX);
                System.Diagnostics.Trace.WriteLine(eX.ToString());
            }
        }

        ///<summery>
        ///Set ApplicationObject variable.
        ///</summery>
        internal virtual bool SetApplicatioObject(Object application, ref Office.COMAddIn objComAddin)
        {   
            // The helper is created once and reused. Because of this, a later call with another
            // application object still uses the first helper.
            if (_applicationHelper == null)
            {
                _applicationHelper = AddinsFactory.NewApplicationHealper(application);
            }

            // A failed MUI check returns false before applicationObject, the cache or the timer
            // are set up.
            if (!_applicationHelper.checkIfMUIinstalledForNon_EN_US_CultureInExcel())
            {
                return false;
            }

            // Defect 251062 - WS 8.6 Office 2010 Event Dispatcher loading problem.
            //                 No Call to SetApplicationObject method when HKCU\Software\Policies
            //                 with the right reg value set in the System Admin's test environment.
            if (!(_bIsAddOnSupported = _applicationHelper.IsAddinSupported()))
                return false;

            // Stored only after both host checks pass, so a refused host leaves applicationObject
            // null.
            applicationObject = application;

            // Must run before the extensibility object is given WSCache below. Otherwise it would
            // receive a null cache.
            InitializeGlobalCaching();

            if (_miscUtils == null)
            {
                _miscUtils = new MiscUtils(application);
            }

            if (g_objWSExtensibility == null)
            {
                g_objWSExtensibility = new brameZaensibility();
            }

            // Fill in some values well in advance for use with service execution.
            //
            g_objWSExtensibility.ApplicationName = _applicationHelper.GetApplicationName();
            // The window handle and cache are set ahead of time, so handlers reached through
            // OnCustomize events find them already filled in.
            g_objWSExtensibility.ParentWindowHandle = _miscUtils.GetHWnd();
            g_objWSExtensibility.WSCache = g_GlobalCache;

            // Cache brameZaensibility interface and an extensibility object for use with follow-up OnCustomize events.
            //
            g_GlobalCache.AddProtectedObject(KEY_WORKSITE_EXTENSIBILITY, "brameZaensibility", g_objWSExtensibility, EnumCachingOption.WS_COCreatable);
            // Assigning COMAddIn.Object makes the extensibility object reachable by other COM
            // clients through the add-in's Object property.
            objComAddin.Object = g_objWSExtensibility;

            // The timer gets its 500 ms interval and Tick handler here but is not started.
            // Starting it is left to other code.
            _startTimer.Interval = 500;
            _startTimer.Tick += new EventHandler(_startTimer_Tick);
            return true;
        }

        // Uses avriable named _startTimer, which always refers to a valid Timer object.
        private void _startTimer_Tick(Object sender, EventArgs e)
        {
            // Forwards to a virtual method so derived classes can replace the tick behaviour.
            _startTimer_Tick_Overridable(sender, e);
        }

        /// <summary>
        /// A static field is shared by every instance in the process. It guards against re-entry
        /// when message pumping during the work fires Tick again.
        /// </summary>
        private static bool sbTimerLock = false;
        /// <summary>
        /// Skips the tick while a previous tick is still running or Office is inside an event,
        /// leaving the timer running so it fires again later. Otherwise it stops the timer and
        /// handles pending files with the switch manager suspended. The finally block always
        /// resumes the switch manager and clears the guard. If documents are still pending
        /// afterwards, the timer restarts: three pending with one handled leaves two, so another
        /// tick follows 500 ms later.
        /// </summary>
        protected virtual void _startTimer_Tick_Overridable(Object sender, EventArgs e)
        {
            // lock isn't used bcos it the exception is too expensive (30s), like UI hang
            if (sbTimerLock || IsInOfficeEventHandling())
                return;

            // worst case, might still get into here more thant one because UI will process other messgaes. 
            // this is why sbTimerLock can, i.e. should, be optimized if it can be refactored in Jaldenex.Worksite.Common.WSApplication
            sbTimerLock = true;

            // Stopped before the work so a slow pass cannot queue more ticks. It is restarted at
            // the end only when work remains.
            _startTimer.Stop();

            try
            {
                WSApplication.GetWSApplication().SuspendSwitchManager();
                OnHandlingPendingFiles(false);
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.Error, exception);            
            }
            finally
            {
                WSApplication.GetWSApplication().ResumeSwitchManager();
                sbTimerLock = false;
            }
            
            if (m_objPendingDocsHash != null && m_objPendingDocsHash.Count > 0)
            {
                _startTimer.Start();
            }
        }

        /// <summary>
        /// Creates the timer and attaches its handler only once, so repeated calls do not add
        /// duplicate handlers. Each call just resets the 500 ms interval and starts it again.
        /// </summary>
        internal virtual void OnStartUpdateUI()
        {
            if (_uiTimer == null)
            {
                _uiTimer = new Timer();
                _uiTimer.Tick += new EventHandler(_uiTimer_Tick);
            }
            _uiTimer.Interval = 500;
            _uiTimer.Start();
        }

        // Uses avriable named _uiTimer always refers to a valid Timer object.
        private void _uiTimer_Tick(Object sender, EventArgs e)
        {
            _uiTimer_Tick_Overridable(sender, e);
        }

        /// <summary>
        /// While Office is handling an event, the timer keeps running and retries every 500 ms.
        /// Otherwise it stops, which makes the button update a one-shot action per OnStartUpdateUI
        /// call.
        /// </summary>
        protected virtual void _uiTimer_Tick_Overridable(Object sender, EventArgs e)
        {
            if (IsInOfficeEventHandling())
                return;

            _uiTimer.Stop();
            UpdateCommandButtonsOnStatusChange();
        }

        private void _requestCloseFileTimer_Tick(Object sender, EventArgs e)
        {
            _requestCloseFileTimer_Overridable(sender, e);
        }
       
        protected virtual void _requestCloseFileTimer_Overridable(Object sender, EventArgs ea)
        {
            // Stopped first, so a further retry happens only if CloseProtectedFiles restarts it
            // after another failed close.
            _requestClosePVTimer.Stop();
            CloseProtectedFiles();
        }

        /// <summary>
        /// For each path the helper manages to close, builds a WSFile with the read-only state
        /// taken from disk and every sync flag off, then updates it through AttemptToUpdateWSFile.
        /// A successful update removes the entry. A failed close restarts the retry timer, and the
        /// loop moves on to the next entry. Any exception is logged and shown in a themed message
        /// box with the full stack trace.
        /// </summary>
        internal virtual void CloseProtectedFiles()
        {
            if (m_ProtectedFilesToClose != null && m_ProtectedFilesToClose.Count > 0)
            {
                try
                {
                    IDictionaryEnumerator tenum = (m_ProtectedFilesToClose.GetEnumerator());
                    while ((tenum != null) && (tenum.MoveNext()))
                    {
                        string strFileName = tenum.Value.ToString();

                        if (_applicationHelper.CloseProtectedFile(strFileName))
                        {
                            WSFile workSiteFile = new WSFile();
                            workSiteFile.FullName = strFileName;
                            workSiteFile.ReadOnly = _fileUtil.IsReadOnly(strFileName);
                            workSiteFile.UndoCheckout = false;
                            workSiteFile.NewVersionOrDocument = false;
                            workSiteFile.ForceAutoversionAfterClose = false;
                            workSiteFile.SyncFileModifyTime = false;

                            // update worksite
                            if (AttemptToUpdateWSFile(ref workSiteFile))
                            {
                                m_ProtectedFilesToClose.Remove(strFileName);
                                // remove from hastable. and reset IDictionaryEnumerator.
                                tenum = (m_ProtectedFilesToClose.GetEnumerator());
                            }
                        }
                        else
                        {
                            // Retries later through the timer, whose tick stops it and calls this
                            // method again.
                            _requestClosePVTimer.Start();
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception);
                    //Cleanup protected files failed, general error
                    string strCaption = Properties.LocalizableResources.ERROR_CLEANUPFILES;
                    //Show error and exception
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strCaption + Environment.NewLine, exception.GetType().ToString() + Environment.NewLine + exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Does nothing for a null name or a path that is not a WorkSite document. Unlike the
        /// coauthor handler, the "OnFileSave" handler is created afresh on every call. An exception
        /// in the handler is logged and shown to the user as a save error.
        /// </summary>
        internal virtual void OnFileSaveDocument(string fileName, object oFile)
        {
            if (fileName == null)
                return;

            //There are cases where the document is opened write controlled in its cached from from Start menu - include check to avoid a crash
            if (!_fileUtil.IsWorkSiteDocument(fileName))
            {
                LogHelper.Debug("WSCommandManager.OnFileSaveDocument is not worksite document " + fileName);
                return;
            }

            IWSEvent objWSEvent = _wsEvents.ItemByWorkSiteId("OnFileSave");
            LogHelper.Debug("WSCommandManager.OnFileSaveDocument m_bSaveSync=" + m_bSaveSync.ToString());
            try
            {
                if (objWSEvent == null)
                    return;

                object objHandler = _miscUtils.CreateInstance(objWSEvent.AssemblyName, objWSEvent.OnAction, false);

                IWSFileHandler fileHandler = null;
                if (objHandler is IWSFileHandler)
                    fileHandler = objHandler as IWSFileHandler;

                if (fileHandler == null)
                    return;

                fileHandler.ApplicationObject = applicationObject; 
                fileHandler.WSCache = g_GlobalCache;
                fileHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                fileHandler.ApplicationMode = _enumApplicationMode;
                fileHandler.WSOptions = _wsOptions;
                WSFile objWSFile = new WSFile();
                objWSFile.FullName = fileName;
                objWSFile.Object = oFile;
                fileHandler.ActiveFile = objWSFile;
                fileHandler.StatusChanged = false;
                bool bExecuteAgain = false;

                FirePreCommandExecute(fileHandler);

                // The returned cancel flag is not used. Only bExecuteAgain goes on to the
                // post-execute notification.
                bool bCancelRequired = fileHandler.Execute(ref bExecuteAgain);

                FirePostCommandExecute(bExecuteAgain, fileHandler);

                if (fileHandler.StatusChanged)
                {
                    // The flag is cleared on this fresh instance because the handler has already
                    // updated the document status itself.
                    fileHandler.StatusChanged = false;
                    // If status changed, handler will update it, so we don't have to.
                    return;
                }
            }
            catch (System.Exception eX)
            {
                LogHelper.PublishException(ExceptionType.Error, eX);
                //Save failed, general error.
                string strCaption = Properties.LocalizableResources.ERROR_FILESAVEDOCUMENT;

                //Show error and exception
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strCaption + Environment.NewLine, eX.GetType().ToString() + Environment.NewLine + eX.Message, ExceptionHelper.GetCompleteStackTrace(eX));
                }
            }
        }

        public virtual bool IsApplicationVisible()
        {
            // Relies on SetApplicatioObject having created the helper. Before that the call would
            // dereference null.
            return _applicationHelper.IsApplicationVisible();
        }

        public virtual string GetRefreshWindowName()
        {
            // The helper's name is appended to a fixed prefix. If the helper returned "Word", the
            // result would be "WeldaVoWndClassWord".
            return "WeldaVoWndClass" + _applicationHelper.GetRefreshWindowName();
        }

        /// <summary>
        /// Looks for the OIAUtil template first under the host's install path in "StartUp", then in
        /// its user startup path. If found, it runs the built-in new-document command: "FileNew" in
        /// Word, "FileNewDefault" in Excel. If not, it runs "FileSave". Other hosts are ignored,
        /// and every host error is swallowed.
        /// </summary>
        internal virtual void WorkSiteFileNew()
        {
            if (applicationObject != null && applicationObject is Word.Application)
            {
                wordApplication = applicationObject as Word.Application;
                try
                {
                    //check if OIAUtil loaded
                    String path = wordApplication.Path;
                    path += @"\StartUp\OIAUtil2007.dotm";
                    bool bLoadedOIA = false;
                    if (File.Exists(path))
                    {
                        bLoadedOIA = true;
                    }
                    else
                    {
                        path = wordApplication.StartupPath;
                        path += @"\OIAUtil2007.dotm";
                        if (File.Exists(path))
                        {
                            bLoadedOIA = true;
                        }
                    }
                    if (bLoadedOIA)
                    {
                        // Set before the built-in command runs, so the flag is already true while
                        // FileNew executes.
                        _bOIAHandled = true;
                        wordApplication.CommandBars.ExecuteMso("FileNew");
                    }
                    else
                    {
                        wordApplication.CommandBars.ExecuteMso("FileSave");
                    }
                }
                catch
                {
                }
            }
            else if (applicationObject != null && applicationObject is Excel.Application)
            {
                excelApplication = applicationObject as Excel.Application;
                try
                {
                    //check if OIAUtil loaded
                    String path = excelApplication.Path.ToString();
                    path += @"\StartUp\OIAUtil2007.xlam";
                    bool bLoadedOIA = false;
                    if (File.Exists(path))
                    {
                        bLoadedOIA = true;
                    }
                    else
                    {
                        path = excelApplication.StartupPath;
                        path += @"\OIAUtil2007.xlam";
                        if (File.Exists(path))
                        {
                            bLoadedOIA = true;
                        }
                    }
                    if (bLoadedOIA)
                    {
                        excelApplication.CommandBars.ExecuteMso("FileNewDefault");
                    }
                    else
                    {
                        excelApplication.CommandBars.ExecuteMso("FileSave");
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs the host's built-in upgrade command for Word, Excel or PowerPoint. If the command
        /// throws, for example when it is unavailable for the current file, a localized "not
        /// available" message is shown instead. Other hosts do nothing.
        /// </summary>
        internal virtual void WorkSiteFileConvertGroup()
        {
            if (applicationObject != null && applicationObject is Word.Application)
            {
                wordApplication = applicationObject as Word.Application;
                try
                {
                    wordApplication.CommandBars.ExecuteMso("UpgradeDocument");
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_CONVERTWORDNOTAVAILABLE,
                                                          Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            else if (applicationObject != null && applicationObject is Excel.Application)
            {
                excelApplication = applicationObject as Excel.Application;
                try
                {
                    excelApplication.CommandBars.ExecuteMso("UpgradeWorkbook");
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_CONVERTEXCELNOTAVAILABLE,
                                                          Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            else if (applicationObject != null && applicationObject is PowerPoint._Application)
            {
                powerpointApplication = applicationObject as PowerPoint.Application;
                try
                {
                    powerpointApplication.CommandBars.ExecuteMso("UpgradePresentation");
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_CONVERTPPTNOTAVAILABLE,
                                                          Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// For hosts without ribbon control, loads every embedded ".bmp" resource and builds the
        /// command bar helper. It then applies log settings, sets up menu items from configuration
        /// and calls the helper's own startup. A single catch swallows everything, so an early
        /// failure silently skips every later step.
        /// </summary>
        internal virtual void OnApplicatoinStartup()
        {
            if (applicationObject != null && applicationObject is Word.Application)
            {
                wordApplication = applicationObject as Word.Application;
            }

            try
            {
                if (!_applicationHelper.IsRibbonControl())
                {
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    String[] arResources = assembly.GetManifestResourceNames();

                    toolBarImageList = new Hashtable();
                    Stream s = null;
                    Bitmap b = null;
                    foreach (String resName in arResources)
                    {
                        const string img_extn = ".bmp";
                        if (resName.EndsWith(img_extn))
                        {
                            s = assembly.GetManifestResourceStream(resName);
                            if (s != null)
                            {
                                // A resource that does not decode to a Bitmap is skipped. The
                                // stream is closed either way before the next resource.
                                b = System.Drawing.Image.FromStream(s) as System.Drawing.Bitmap;
                                if (b != null)
                                {
                                    // Manifest resource names are unique within an assembly, so
                                    // Add does not meet a duplicate key here.
                                    toolBarImageList.Add(resName, b);
                                }

                                b = null;
                                s.Close();
                                s = null;
                            }
                        }
                    }

                    _cmdBarHelper = new CommandBarHelper(applicationObject, toolBarImageList);
                }

                // Initialize log event and whether or not to turn on Debug message.
                _logEvent.DebugMode = ((int)Convert.ChangeType(_miscUtils.GetOptionValue("common", "Debuglog", "0"), typeof(int)) == (int)1) ? true : false;

                // Set log level.
                _logEvent.LogLevel = (int)Convert.ChangeType(_miscUtils.GetOptionValue("common", "logLevel", "0"), typeof(int));


                // Runs after the log settings so that menu setup logs at the configured level.
                SetupCommandMenuItemsFromConfigSettings();
                // The helper's startup runs last, after menus and command bars are in place.
                _applicationHelper.OnApplicatoinStartup();
            }
            catch
            {
            }
        }


        // Do things in this function after application startup complete to 
        // have a faster response in startup stage.
        internal virtual void OnStartupComplete(bool bObjectOrInteractive)
        {
            // Get instance of handler that include the event published. 

            IWSEvent objWSEvent = _wsEvents.ItemByWorkSiteId("OnRegisterSwitchFramework");
			// Registers for status-change and snap-connect notifications only when the
			// "OnRegisterSwitchFramework" event is configured and the created module implements
			// IWSCommandNotifications.
			if (objWSEvent != null)
			{
                IWSBaseInterface objModule = _miscUtils.CreateInstance(objWSEvent.AssemblyName, objWSEvent.OnAction, true) as IWSBaseInterface;
                objModule.WSCache = g_GlobalCache;
                objModule.ApplicationName = _applicationHelper.GetApplicationName();

                IWSCommandNotifications wsNotification = objModule as IWSCommandNotifications;
                if (wsNotification != null)
                {
                    wsNotification.OnStatusChanged += new EventHandler(OnStatusChanged);
                    wsNotification.OnSnapConnect += new EventHandler(OnSnapConnect);
                }
			}

            // The true default is immediately replaced by the configured delayed-login setting.
            bool bIsDelayedLogin = true;
            bIsDelayedLogin = _miscUtils.IsDelayedLogin();

            // When false, both the connection or UI refresh step and the document add-in
            // installation are skipped.
            if (bObjectOrInteractive)
            {
                if (!bIsDelayedLogin)
                {
                    // Fix for Bug#125835-Snap Not Working in WORD 2007
                    SnapConnect(true);
                }
                else
                {
                    //for delayed login, the refresh button's state is queried from registry
                    //this only happens while using Office add-ins
                    OnStartUpdateUI();
                }
            }

            // Only in web-services mode is a session created to reconnect documents that were
            // already open at startup.
            if (_enumApplicationMode == EnumApplicationMode.wsWebServices)
            {
                IWSSession objWSSession = null;
                objWSEvent = null;
                objWSEvent = _wsEvents.ItemByWorkSiteId("OnConnectOpenedDocumentSessions");
                if (objWSEvent != null)
                {
                    objWSSession = _miscUtils.CreateInstance(objWSEvent.AssemblyName, objWSEvent.OnAction, true) as IWSSession;
                    objWSSession.ApplicationMode = _enumApplicationMode;

                    objWSSession.ApplicationName = g_configMgr.ApplicationName;
                    objWSSession.ParentWindowHandle = _miscUtils.GetHWnd();

                    // Cache opend document path names.
                    //
                    g_GlobalCache.Add("OpenedDocumentPathsOnStartupComplete", _applicationHelper.GetOpenedDocumentFullNames());

                    objWSSession.WSCache = g_GlobalCache;

                    // ConnectServer may set bInCA through ref. The value is not read afterwards.
                    bool bInCA = false;
                    bool bInteractive = true;
                    objWSSession.ConnectServer(bInteractive, ref bInCA);
                }
            }
            if (bObjectOrInteractive)
            {
                InstallOfficeDocumentAddin(applicationObject);
            }

            // Marked complete before protected-view files are handled, so that step already sees
            // startup as finished.
            _bStartupCompleted = true;

            UpdateProtectedViewedFiles();
        }
    }
}
