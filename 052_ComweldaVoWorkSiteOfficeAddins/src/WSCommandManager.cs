/*
 * Connects an Office add-in to a Word, Excel or PowerPoint application object and sends Office
 * events to handler objects created by name. SetApplicatioObject has to run first. It builds the
 * application helper, the global cache, the utility object and the extensibility object that the
 * later methods use, and it hooks up the start timer. For each event, a handler is built through
 * _miscUtils.CreateInstance from the assembly and action of an IWSEvent found in _wsEvents. It
 * gets the application object, cache, parent window handle, mode and options, and then Execute
 * runs between FirePreCommandExecute and FirePostCommandExecute. Windows Forms timers put off
 * pending-file handling, button updates and protected-file closing until Office is not busy
 * handling its own events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using RenreDex;

using WSOApplication = Microsoft.Office.Interop.Word.Application;
using ExcelApplication = Microsoft.Office.Interop.Excel.Application;
using PowerPointApplication = Microsoft.Office.Interop.PowerPoint.Application;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteAddinInterfacesEx;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager 
    {
        #region GLOBAL VARIABLES
        /// <summary>
        /// The host application object given to SetApplicatioObject. It is stored only after the
        /// MUI and add-in support checks pass. Later methods test its runtime type against the
        /// Word, Excel and PowerPoint interop types to pick the branch for each host.
        /// </summary>
        private object applicationObject;
        /// <summary>
        /// Built once from the host application by AddinsFactory and reused afterwards. It answers
        /// host-specific questions such as visibility, the application name and which document
        /// object belongs to a path.
        /// </summary>
        private ApplicationHelper _applicationHelper;

        /// <summary>
        /// Typed views of applicationObject. They stay null until a method that branches on the
        /// host type casts and stores them.
        /// </summary>
        private WSOApplication wordApplication;
        private Microsoft.Office.Interop.Excel._Application excelApplication;
        private Microsoft.Office.Interop.PowerPoint._Application powerpointApplication;

        private Microsoft.Office.Interop.Excel.AddIn _xla;
        private Microsoft.Office.Interop.Word.AddIn _dot;
        private bool m_bSaveSync;	

        private ConfigMgr g_configMgr;
        private const string WELDAVO_OFFICE2000_CUSTOMOPTIONS = "Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options";
        private const string KEY_INT_CONFIGFILE_NAME = "IntegrationConfigFile";
        private const string KEY_INSTALL_OFFICE_PATH = "iO2007";
        private const string CUSTOMIZABLE_CONFIG_ACTIVEMODE_FILE = "WSOfficeAddinsConfig-ActiveMode.xml";
        private const string CUSTOMIZABLE_CONFIG_PASSIVEMODE_FILE = "WSOfficeAddinsConfig-PassiveMode.xml";
        private const string CUSTOMIZABLE_2007_CONFIG_FILE = "WSOfficeAddinsConfig.xml";

        private EnumIntegrationMode g_IntegrationMode;

        private WSCommandGroups _wsCombarGroups;
        private WSCommandButtons m_wsCombarButtons;
        private WSOptions _wsOptions;
        private WSEvents _wsEvents;
        private WSProductInfo _wsProfuctInfo;

        private RegMgr g_RegMgr;
        private CommandBarHelper _cmdBarHelper;

        /// <summary>
        /// Caches of command bar buttons, popups and bars. The constructor creates them empty.
        /// </summary>
        private Hashtable m_OffWSAddinsButtonsCache;
        private ArrayList m_OffCmdButtons;
        private ArrayList m_OffCmdPopups;
        private ArrayList m_OffCommandBars;

        #region save sync
        /// <summary>
        /// Control IDs of built-in command bar items, as their names describe.
        /// </summary>
        private const int FILE_MENU = 30002;
        private const int FILE_SAVE_ID = 3;
        private const int FILE_PRINT_ID = 4;

        private Microsoft.Office.Core.CommandBarButton m_FileSaveBtn;
        private Microsoft.Office.Core.CommandBarButton m_FilePrintBtn;
        #endregion

        #region new
        private const int FILE_NEW_ID = 18;
        private Microsoft.Office.Core.CommandBarButton _FileNewBtn;
        #endregion


        private Hashtable toolBarImageList;
        private MiscUtils _miscUtils;
        private LogEvent _logEvent;
        private FileUtil _fileUtil;

        private WSCache g_GlobalCache;
        private EnumApplicationMode _enumApplicationMode;

        private ArrayList g_read_only_files;	// read-only files
        private Hashtable g_openFiles;		// hashtable of files, indexed by current path (changes on a saveAs)

        private bool _boolDocumentChangingNames;
        private Hashtable m_colWithholdDocuments;

        /// <summary>
        /// Set to true by WorkSiteFileNew in Word just before it runs the built-in FileNew command,
        /// which happens only when the startup template file was found.
        /// </summary>
        public bool _bOIAHandled = false;

        private Hashtable m_objPendingDocsHash;
        private ArrayList m_objPendingDocs;
        private System.Windows.Forms.Timer _startTimer;

        private IWSFileCloseHandler _wsFileCloseHandler;
        private IWSFileHandler _wsFileCaptionHandler;
        private Com.weldaVo.WorkSiteAddinInterfaces.brameZaensibility g_objWSExtensibility = null;
        private Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibility g_objWSExtensibilityPlus = null;

        private bool _bInitlizeFileCloseHandler;

        private IWSFileHandler _filePrintHandler;
        private bool _bInitlizeFilePrintHandler;
        private WSMailMerge _wsMailMerge;
        private Microsoft.Office.Core.IRibbonUI _wsRibbon;

        const int WSMPEXT_MAX_FILEPATH = 220;

        private Hashtable m_FilesToCleanupOnClose;

        private System.Windows.Forms.Timer _uiTimer;

        private IWSFileHandler2 _wsProfileInfoHandler;
        private WorksitePropertiesBarEvent _wsPrBar;
        private IWSFileHandler _wsRefreshHandler;
        private IWSFileHandler _wsCoauthorShareHandler;
        /// <summary>
        /// Cached value of the SetSaved registry option. Null means the registry has not been read
        /// yet.
        /// </summary>
        private bool? _bSetSaved = null;

        /// <summary>
        /// Set to true only as the last step of OnStartupComplete. If an earlier step there throws,
        /// it stays false.
        /// </summary>
        private bool _bStartupCompleted;
        private const int CLOSE_ATTEMPT_THRESHOLD = 10;
        /// <summary>
        /// Starts at zero. The timer handlers check IsInOfficeEventHandling and put off their work
        /// while Office is still handling an event.
        /// </summary>
        private int _cOfficeEventHandling;
        private Hashtable m_ProtectedFilesToClose;
        private System.Windows.Forms.Timer _requestClosePVTimer;
        private const string BACKSTAGEVIEW_OPENMENU_HANDLER = "WorkSite.BackstageViewOpenMenu";
        private WSBackstageViewActionParams _actionParams;
        private bool bEnableInvokeBuildInOp;
        private bool _bNoZeroByteCreation;
        public bool blangSet;
        /// <summary>
        /// Static, so one flag is shared by every instance in the process. It stops a second
        /// start-timer tick from handling pending files while an earlier tick is still running.
        /// </summary>
        private static bool sbTimerLock;

        /// <summary>
        /// Win32 import that turns a locale name into a locale identifier. A name it does not
        /// recognise gives zero.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "LocaleNameToLCID", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern int LocaleNameToLCID(string lpName, uint dwFlags);

        /// <summary>
        /// Reads the SaveAsAction DWORD once, with 0 as the default, and keeps it in
        /// m_SaveAsAction, where -1 means "not read yet". The uint is cast to int unchecked, so a
        /// stored 0xFFFFFFFF becomes -1 and the registry is read again on every access.
        /// </summary>
        protected int SaveAsAction
        {
            get
            {
                if (m_SaveAsAction == -1)
                {
                     RenreDex.IRegReadWrapper read = new ReadRegCustomClass();

                     if (read != null)
                         m_SaveAsAction = (int)read.QueryDWORDValue("integration\\Options\\SaveAsAction", 0);
                }

                return m_SaveAsAction;
            }
        }

        /// <summary>
        /// Reads the SetSaved option once and caches it. The default passed to the registry read is
        /// Convert.ToInt32(true), which is 1. A stored 0 gives false and any non-zero value gives
        /// true. Later changes in the registry are not seen while this instance lives.
        /// </summary>
        public bool? IsSetSaved
        {
            get
            {
                if (!_bSetSaved.HasValue)
                {
                    RenreDex.IRegReadWrapper read = new ReadRegCustomClass();

                    // Defaults to true before the read, so true is the result if nothing is
                    // stored.
                    _bSetSaved = true;
                    if (read != null)
                        _bSetSaved = Convert.ToBoolean(read.QueryDWORDValue("integration\\Options\\SetSaved", (uint)Convert.ToInt32(_bSetSaved)));
                }

                return _bSetSaved;
            }
        }

        #region WorkSite Global Objects
        /// <summary>
        /// Cache keys for shared objects. KEY_WORKSITE_EXTENSIBILITY is the key under which
        /// SetApplicatioObject registers the extensibility object.
        /// </summary>
        private string KEY_GLOBAL_CACHE = "8CDDAABB-2E71-4ccf-B947-960E4E054CA8";
        private string KEY_WORKSITE_EXTENSIBILITY = "13A9DBEB-2164-4527-9704-2C2DECE8B011";
        #endregion
        #endregion

        /// <summary>
        /// Type.Missing, passed for optional parameters when calling COM interop methods.
        /// </summary>
        object missing = System.Type.Missing;

        /// <summary>
        /// Stays true until SetApplicatioObject asks the application helper whether the add-in is
        /// supported.
        /// </summary>
        private bool _bIsAddOnSupported = true;
        
        private object _thisLock = new Object();
        private object _pendingLock = new Object();

        /// <summary>
        /// -1 is the "not yet read" marker tested by SaveAsAction.
        /// </summary>
        private int m_SaveAsAction = -1;

        /// <summary>
        /// Creates only the collections, timer and utilities that do not depend on the host. Every
        /// host-dependent object stays null until SetApplicatioObject runs. Integration mode starts
        /// as active mode, and m_bSaveSync keeps its default of false, which is the value logged at
        /// the end.
        /// </summary>
        public WSCommandManager()
        {
            g_GlobalCache = null;
            g_configMgr = new ConfigMgr();
            m_wsCombarButtons = new WSCommandButtons();
            m_OffCmdPopups = new System.Collections.ArrayList();
            m_OffCommandBars = new System.Collections.ArrayList();
            m_OffWSAddinsButtonsCache = new System.Collections.Hashtable();
            g_read_only_files = new System.Collections.ArrayList();
            g_openFiles = new System.Collections.Hashtable();
            m_OffCmdButtons = new System.Collections.ArrayList();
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
            this.wordApplication = null;
            this.excelApplication = null;
            this.powerpointApplication = null;
            _filePrintHandler = null;
            m_colWithholdDocuments = null;
            m_objPendingDocsHash = null;
            m_objPendingDocs = null;
            _startTimer = new System.Windows.Forms.Timer();
            _logEvent = new LogEvent();
            _fileUtil = new FileUtil();
            _miscUtils = null;
            _wsPrBar = new WorksitePropertiesBarEvent();
            _wsRefreshHandler = null;

            _cOfficeEventHandling = 0;
            m_ProtectedFilesToClose = null;

            LogHelper.Debug("WSCommandManager.Constructor end m_bSaveSync=" + m_bSaveSync.ToString());
        }

        /// <summary>
        /// Creates the co-author share handler from its configured event entry on the first call
        /// and keeps it in _wsCoauthorShareHandler, so later calls reuse the same handler. If the
        /// entry is missing, or the created object is not an IWSFileHandler, the method returns
        /// quietly and tries again on the next call.
        /// </summary>
        internal virtual void OnCoauthorShareWSObject(string strFullName, string accessRequest)
        {
            LogHelper.Debug("OnCoauthorShareWSObject 01");
            try
            {
                if (_wsCoauthorShareHandler == null)
                {
                    LogHelper.Debug("OnCoauthorShareWSObject _wsCoauthorShareHandler == null");

                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WorkSite.CoauthorShare");
                    if (wsEvent == null)
                        return;

                    object handlerObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                    if (handlerObject is IWSFileHandler)
                        _wsCoauthorShareHandler = handlerObject as IWSFileHandler;

                    if (_wsCoauthorShareHandler == null)
                    {
                        return;
                    }
                }

                if (_wsCoauthorShareHandler != null)
                {
                    object objOfficeObject;

                    // Looks up the open Office document for the path. With no match nothing is
                    // executed and the method only logs.
                    objOfficeObject = _applicationHelper.GetOfficeObjectByFileName(strFullName);

                    if (objOfficeObject == null)
                    {
                        LogHelper.Debug("failed to get office object by passed file name");
                        return;
                    }

                    // The access request is put in the shared cache so the handler can read it
                    // during Execute. It is removed again only after Execute and the post-execute
                    // notification return normally.
                    if (string.IsNullOrEmpty(accessRequest) == false)
                    {
                        g_GlobalCache.Add("CoAuthoringAccessRequest", accessRequest);
                    }

                    // Each call refreshes the cached handler's context and active file, because
                    // the handler instance outlives any single document.
                    _wsCoauthorShareHandler.ApplicationObject = applicationObject;
                    _wsCoauthorShareHandler.WSCache = g_GlobalCache;
                    _wsCoauthorShareHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    _wsCoauthorShareHandler.ApplicationMode = _enumApplicationMode;
                    _wsCoauthorShareHandler.WSOptions = _wsOptions;

                    WSFile wsFile = new WSFile();
                    wsFile.FullName = strFullName;
                    wsFile.Object = objOfficeObject;
                    _wsCoauthorShareHandler.ActiveFile = wsFile;
                    _wsCoauthorShareHandler.StatusChanged = false;

                    bool exceptionFired = false;

                    FirePreCommandExecute(_wsCoauthorShareHandler);

                    LogHelper.Debug("OnCoauthorShareWSObject before _wsCoauthorShareHandler.Execute");
                    // The handler sets exceptionFired by reference, and that value is then passed
                    // on to the post-execute notification.
                    bool bOK = _wsCoauthorShareHandler.Execute(ref exceptionFired);
                    FirePostCommandExecute(exceptionFired, _wsCoauthorShareHandler);

                    if (string.IsNullOrEmpty(accessRequest) == false)
                    {
                        g_GlobalCache.RemoveByName("CoAuthoringAccessRequest");
                    }
                }
            }
            catch (Exception e)
            {
                // Errors here are only logged and traced. Unlike the save path, no message box is
                // shown.
                LogHelper.PublishException(ExceptionType.OfficeAddins, e, string.Empty);
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Returns false and leaves applicationObject unset when the Excel MUI check fails or the
        /// helper reports the add-in as unsupported. On success it sets up the cache, utilities and
        /// extensibility object and prepares the start timer. Each successful call adds another
        /// Tick subscription, while Start is not called here.
        /// </summary>
        internal virtual bool SetApplicatioObject(object application, ref Microsoft.Office.Core.COMAddIn objComAddin)
        {
            if (_applicationHelper == null)
            {
                // The helper is created only on the first call, so a later call keeps the helper
                // made for the first application.
                _applicationHelper = AddinsFactory.NewApplicationHealper(application); 
            }

            if (!_applicationHelper.checkIfMUIinstalledForNon_EN_US_CultureInExcel())
            {
                return false;
            }

            _bIsAddOnSupported = _applicationHelper.IsAddinSupported();

            if (_bIsAddOnSupported == false)
            {
                return false;
            }

            this.applicationObject = application;

            // g_GlobalCache is null from the constructor and is used just below, so this call must
            // come before the extensibility setup.
            InitializeGlobalCaching();

            if (_miscUtils == null)
                _miscUtils = new MiscUtils(application);

            // added object for the worksite extensibility interfaces/Classes
            // need to initialize and cache a WSExtensibility object to be consumed by any other assesmblies that 
            // have references into the interfaces library.

            if (g_objWSExtensibility == null)
            {
                g_objWSExtensibility = new Com.weldaVo.WorkSiteAddinInterfaces.brameZaensibility();
            }

            g_objWSExtensibility.ApplicationName = _applicationHelper.GetApplicationName();
            g_objWSExtensibility.ParentWindowHandle = _miscUtils.GetHWnd();
            g_objWSExtensibility.WSCache = g_GlobalCache;

            // Registers the extensibility object as a protected cache entry needed at startup, so
            // code that shares the cache can get it by key.
            g_GlobalCache.AddProtectedObject(KEY_WORKSITE_EXTENSIBILITY, "brameZaensibility", g_objWSExtensibility, EnumCachingOption.wsRequiredAtStart);

            // objComAddin is passed by reference. Setting its Object property makes the
            // extensibility object reachable to other code through the host's COM add-ins
            // collection.
            objComAddin.Object = g_objWSExtensibility;

            _startTimer.Interval = 500;
            _startTimer.Tick += new System.EventHandler(_startTimer_Tick);

            return true;
        }

        private void _startTimer_Tick(object sender, System.EventArgs e)
        {
            _startTimer_Tick_Overridable(sender, e);
        }

        /// <summary>
        /// Returns at once, leaving the timer running, when another tick holds the static lock or
        /// Office is handling an event, so the work is retried 500 ms later. Otherwise it stops the
        /// timer, handles pending files with the switch manager suspended, and restarts the timer
        /// if pending documents remain. For example, with two pending documents, if one is cleared
        /// the count is 1 and the timer starts again.
        /// </summary>
        protected virtual void _startTimer_Tick_Overridable(object sender, System.EventArgs e)
        {
            if (sbTimerLock || IsInOfficeEventHandling())
                return;

            // The lock is taken before stopping the timer and handling files, so a tick that
            // re-enters while messages are pumped returns early.
            sbTimerLock = true;

            _startTimer.Stop();

            try
            {
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                OnHandlingPendingFiles(false);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.OfficeAddins, ex, string.Empty);
            }
            finally
            {
                // Resuming in finally means the switch manager is resumed even when handling
                // pending files throws.
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                sbTimerLock = false;
            }

            if (this.m_objPendingDocsHash != null && m_objPendingDocsHash.Count > 0)
                _startTimer.Start();
        }
        /// <summary>
        /// The UI timer is created and subscribed only once, so repeated calls do not add duplicate
        /// handlers. Each call resets the interval to 500 ms and starts the timer again.
        /// </summary>
        internal virtual void OnStartUpdateUI()
        {
            if (_uiTimer == null)
            {
                this._uiTimer = new System.Windows.Forms.Timer();
                this._uiTimer.Tick += new System.EventHandler(_uiTimer_Tick);
            }

            this._uiTimer.Interval = 500;
            this._uiTimer.Start();
        }

        private void _uiTimer_Tick(object sender, System.EventArgs e)
        {
            _uiTimer_Tick_Overridable (sender, e);
        }

        /// <summary>
        /// While Office is busy the timer keeps running and this check repeats every 500 ms. Once
        /// Office is free the timer stops and the buttons are updated exactly once.
        /// </summary>
        protected virtual void _uiTimer_Tick_Overridable(object sender, System.EventArgs e)
        {
            if (IsInOfficeEventHandling())
                return;

            this._uiTimer.Stop();
            UpdateCommandButtonsOnStatusChange();
        }

        private void _requestCloseFileTimer_Tick(object sender, System.EventArgs e)
        {
            _requestCloseFileTimer_Overridable(sender, e);
        }

        /// <summary>
        /// The timer is stopped first. CloseProtectedFiles restarts it whenever a file cannot yet
        /// be closed.
        /// </summary>
        protected virtual void _requestCloseFileTimer_Overridable(object sender, System.EventArgs ea)
        {
            _requestClosePVTimer.Stop();
            this.CloseProtectedFiles();
        }
        /// <summary>
        /// Treats each value in m_ProtectedFilesToClose as a file path. For each file the helper
        /// manages to close, it builds a WSFile that asks for no undo checkout, new version,
        /// autoversion or time sync, takes read-only from the file on disk, and tries to update it.
        /// If any error occurs, it is logged and shown to the user in a message box with the full
        /// stack trace.
        /// </summary>
        internal virtual void CloseProtectedFiles()
        {
            if (m_ProtectedFilesToClose != null && m_ProtectedFilesToClose.Count > 0)
            {
                try
                {
                    IDictionaryEnumerator fileEnumerator = m_ProtectedFilesToClose.GetEnumerator();
                    while (fileEnumerator != null && fileEnumerator.MoveNext())
                    {
                        string strFile = fileEnumerator.Value.ToString();
                        if (_applicationHelper.CloseProtectedFile(strFile))
                        {
                            WSFile wsFile = new WSFile();
                            wsFile.FullName = strFile;
                            wsFile.ReadOnly = _fileUtil.IsReadOnly(strFile);
                            wsFile.UndoCheckout = false;
                            wsFile.NewVersionOrDocument = false;
                            wsFile.ForceAutoversionAfterClose = false;
                            wsFile.SyncFileModifyTime = false;

                            // Only a successful update removes the entry. A file that closed but
                            // failed to update stays in the table.
                            if (AttemptToUpdateWSFile(ref wsFile))
                            {
                                // Removal is by key, so it takes effect only where the entry's key
                                // equals its path value.
                                m_ProtectedFilesToClose.Remove(strFile);
                                // A Hashtable enumerator throws InvalidOperationException once the
                                // table changes, so a fresh enumerator starts over from the
                                // beginning after each removal.
                                fileEnumerator = m_ProtectedFilesToClose.GetEnumerator();
                            }
                        }
                        else
                        {
                            // Retries later if Office would not close the file yet. The loop still
                            // goes on to the remaining entries.
                            _requestClosePVTimer.Start();
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.PublishException(ExceptionType.OfficeAddins, e, string.Empty);
                    string strTitle = LocalizableResources.ERROR_CLEANUPFILES;
                    using(new EnableThemingInScope(true))
                    { 
                        WSMessageBox.Show(strTitle + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                    }
                }
            }
        }
        /// <summary>
        /// Runs the configured save handler for a saved document. A null name, or a file that fails
        /// the file utility's document check, ends the method before any handler is created. Unlike
        /// the co-author handler, a new handler instance is created for every save.
        /// </summary>
        internal virtual void OnFileSaveDocument(string fileName, object oFile)
        {
            if (fileName == null)
                return;

            if (_fileUtil.IsWorkSiteDocument(fileName) == false)
            {
                LogHelper.Debug("WSCommandManager.OnFileSaveDocument is not worksite document " + fileName);
                return;
            }
            // Looked up outside the try, so an exception from the event lookup goes to the caller
            // rather than to the message box below.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnFileSave");
            LogHelper.Debug("WSCommandManager.OnFileSaveDocument m_bSaveSync=" + m_bSaveSync.ToString());

            try
            {
                if (wsEvent == null)
                    return;

                object handlerObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                IWSFileHandler handler = null;

                if (handlerObject is IWSFileHandler)
                    handler = handlerObject as IWSFileHandler;

                if (handler == null)
                    return;

                handler.ApplicationObject = applicationObject;
                handler.WSCache = g_GlobalCache;
                handler.ParentWindowHandle = _miscUtils.GetHWnd();
                handler.ApplicationMode = _enumApplicationMode;
                handler.WSOptions = _wsOptions;

                WSFile wsFile = new WSFile();
                wsFile.FullName = fileName;
                wsFile.Object = oFile;
                handler.ActiveFile = wsFile;
                handler.StatusChanged = false;

                bool exceptionFired = false;

                FirePreCommandExecute(handler);

                bool bOK = handler.Execute(ref exceptionFired);

                FirePostCommandExecute(exceptionFired, handler);

                // Clears the handler's status flag after a status change. Return here and at the
                // end of the try lead to the same result.
                if (handler.StatusChanged)
                {
                    handler.StatusChanged = false;
                    return;
                }
            }
            catch (Exception e)
            {
                // Save errors are logged and also shown to the user, including the exception type,
                // message and full stack trace.
                LogHelper.PublishException(ExceptionType.OfficeAddins, e, string.Empty);
                string strTitle = LocalizableResources.ERROR_FILESAVEDOCUMENT;
                using (new EnableThemingInScope(true))
                { 
                    WSMessageBox.Show(strTitle + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
        }
        public virtual bool IsApplicationVisible()
        {
            return _applicationHelper.IsApplicationVisible();
        }

        /// <summary>
        /// Adds a fixed class-name prefix in front of the host-specific suffix returned by the
        /// helper.
        /// </summary>
        public virtual string GetRefreshWindowName()
        {
            return "WeldaVoWndClass" + _applicationHelper.GetRefreshWindowName();
        }

        /// <summary>
        /// Word and Excel only. It checks whether the startup utility file exists, first in the
        /// StartUp folder under the application path and then in the configured startup path. If
        /// found, it runs the built-in new-document command. If not, it runs FileSave instead.
        /// Every exception is swallowed, and other hosts do nothing.
        /// </summary>
        internal virtual void WorkSiteFileNew()
        {
            if ((applicationObject != null) && (applicationObject is WSOApplication))
            {

                this.wordApplication = (WSOApplication)(this.applicationObject);
                try
                {
                    string strPath = wordApplication.Path;

                    // For example, an application Path of X becomes X\StartUp\OIAUtil2007.dotm.
                    // The fallback below joins StartupPath directly with the file name, with no
                    // StartUp subfolder.
                    strPath += @"\StartUp\OIAUtil2007.dotm";

                    bool bStartupFile;

                    bStartupFile = false;

                    if (File.Exists(strPath) == true)
                    {
                        bStartupFile = true;
                    }
                    else
                    {
                        strPath = wordApplication.StartupPath;

                        strPath += @"\OIAUtil2007.dotm";

                        if (File.Exists(strPath) == true)
                        {
                            bStartupFile = true;
                        }
                    }

                    if (bStartupFile)
                    {
                        // Marked before ExecuteMso, so the flag is already set while the built-in
                        // command runs.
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
            else if ((applicationObject != null) && (applicationObject is ExcelApplication))
            {
                this.excelApplication = (ExcelApplication)(this.applicationObject);

                try
                {
                    string strPath;

                    strPath = excelApplication.Path;

                    strPath = strPath + @"\StartUp\OIAUtil2007.xlam";

                    bool bStartupFile;

                    bStartupFile = false;

                    if (File.Exists(strPath) == true)
                    {
                        bStartupFile = true;
                    }
                    else
                    {
                        strPath = excelApplication.StartupPath;

                        strPath = strPath + @"\OIAUtil2007.xlam";

                        if (File.Exists(strPath) == true)
                        {
                            bStartupFile = true;
                        }
                    }

                    // Excel uses FileNewDefault as its new-workbook command, with the same
                    // FileSave fallback as Word.
                    if (bStartupFile == true)
                        excelApplication.CommandBars.ExecuteMso("FileNewDefault");
                    else
                        excelApplication.CommandBars.ExecuteMso("FileSave");
                }
                catch { }
            }
        }


        /// <summary>
        /// Runs the host's built-in upgrade command for the active file. When the command fails,
        /// for example because it is not available for the current file, the user gets a
        /// host-specific information message instead of an error.
        /// </summary>
        internal virtual void WorkSiteFileConvertGroup()
        {
            if ((applicationObject != null) && (applicationObject is WSOApplication))
            {
                this.wordApplication = (WSOApplication)(this.applicationObject);
                try
                {
                    wordApplication.CommandBars.ExecuteMso("UpgradeDocument");
                }
                catch
                {
                    MessageBox.Show(LocalizableResources.IDS_CONVERTWORDNOTAVAILABLE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else if ((applicationObject != null) && (applicationObject is ExcelApplication))
            {
                this.excelApplication = (ExcelApplication)(this.applicationObject);

                try
                {
                    excelApplication.CommandBars.ExecuteMso("UpgradeWorkbook");
                }
                catch
                {
                    MessageBox.Show(LocalizableResources.IDS_CONVERTEXCELNOTAVAILABLE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else if ((applicationObject != null) && (applicationObject is Microsoft.Office.Interop.PowerPoint._Application))
            {
                // The branch tests the PowerPoint _Application interface but converts with "as" to
                // the Application type.
                this.powerpointApplication = this.applicationObject as PowerPointApplication;
                try
                {
                    powerpointApplication.CommandBars.ExecuteMso("UpgradePresentation");
                }
                catch
                {
                    MessageBox.Show(LocalizableResources.IDS_CONVERTPPTNOTAVAILABLE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Hosts without ribbon controls get every embedded .bmp resource loaded into
        /// toolBarImageList, keyed by its full resource name, and a CommandBarHelper built from
        /// that list. Ribbon hosts leave _cmdBarHelper null. After that it reads the logging
        /// options, builds menus from the configuration and calls the helper's own startup step.
        /// Any exception ends all of these steps without notice.
        /// </summary>
        internal virtual void OnApplicatoinStartup()
        {
            if ((applicationObject != null) && (applicationObject is WSOApplication))
            {
                this.wordApplication = (WSOApplication)(this.applicationObject);
            }

            try
            {
                Assembly _assembly;
                System.IO.Stream _imageStream = null;

                if (!_applicationHelper.IsRibbonControl())
                {
                    _assembly = System.Reflection.Assembly.GetExecutingAssembly();

                    // get list of Embedded Resources
                    string[] _resourceNames = _assembly.GetManifestResourceNames();

                    toolBarImageList = new Hashtable();

                    // load images contained in the list of Embedded Resources
                    foreach (string _resourceName in _resourceNames)
                    {
                        if (_resourceName.EndsWith(".bmp"))
                        {
                            _imageStream = _assembly.GetManifestResourceStream(_resourceName);
                            if (_imageStream != null) 
                            {
                                // The "as" cast yields null for images that are not bitmaps, and
                                // such resources are skipped.
                                System.Drawing.Bitmap _bitmap = ((System.Drawing.Image)System.Drawing.Image.FromStream(_imageStream)) as System.Drawing.Bitmap;
                                if (_bitmap != null) 
                                {
                                    toolBarImageList.Add(_resourceName, _bitmap);
                                }

                                _bitmap = null;
                                _imageStream.Close();
                                _imageStream = null;
                            }
                        } 
                    }

                    _cmdBarHelper = new CommandBarHelper(applicationObject, toolBarImageList);
                }

                // Debuglog enables debug mode only when it converts to the integer 1. A value that
                // is not a number throws FormatException, which the outer catch swallows, so the
                // menu setup below is skipped.
                _logEvent.DebugMode = ((int)(System.Convert.ChangeType(_miscUtils.GetOptionValue("common", "Debuglog", "0"), typeof(Int32)))) == 1 ? true : false;
                _logEvent.LogLevel = (int)(System.Convert.ChangeType(_miscUtils.GetOptionValue("common", "logLevel", "0"), typeof(Int32)));

                // Add WorkSite Menu and sub-menus, based on config file.
                SetupCommandMenuItemsFromConfigSettings();

                this._applicationHelper.OnApplicatoinStartup();
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// If a switch-framework event is configured, creates its handler, gives it the cache and
        /// application name, and subscribes to status and connect notifications when it supports
        /// them. Interactive or object starts connect at once unless delayed login is on. With
        /// delayed login they only start the UI timer. There is no catch here, so an exception
        /// skips the remaining steps, including setting the completion flag.
        /// </summary>
        internal virtual void OnStartupComplete(bool bObjectOrInteractive)
        {
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnRegisterSwitchFramework");

            if (wsEvent != null)
            {
                IWSBaseInterface handler = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true) as IWSBaseInterface;

                handler.WSCache = g_GlobalCache;
                handler.ApplicationName = _applicationHelper.GetApplicationName();

                IWSCommandNotifications devEvent = handler as IWSCommandNotifications;

                if (devEvent != null)
                {
                    devEvent.OnStatusChanged += new System.EventHandler(this.OnStatusChanged);
                    devEvent.OnSnapConnect += new System.EventHandler(this.OnSnapConnect);
                }
            }

            // The initial true is always overwritten by the utility's delayed-login setting.
            bool useDelayedLogin = true;

            useDelayedLogin = _miscUtils.IsDelayedLogin();

            if (bObjectOrInteractive)
            {
                if (useDelayedLogin == false)
                {
                    this.SnapConnect(true);
                }
                else
                {
                    OnStartUpdateUI();
                }
            }

            // Only in OCX client mode does the session event connect sessions for documents that
            // were already open when startup finished.
            if (_enumApplicationMode == EnumApplicationMode.wsOCX90ClientMode)
            {
                IWSSession session = null;
                wsEvent = null;

                wsEvent = _wsEvents.ItemByWorkSiteId("OnConnectOpenedDocumentSessions");

                if (wsEvent != null)
                {
                    session = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true) as IWSSession;
                    session.ApplicationMode = _enumApplicationMode;
                    session.ApplicationName = g_configMgr.ApplicationName;
                    session.ParentWindowHandle = _miscUtils.GetHWnd();

                    // The open document paths are put in the cache before ConnectServer, so the
                    // session can read them from there during the connect.
                    g_GlobalCache.Add("OpenedDocumentPathsOnStartupComplete", _applicationHelper.GetOpenedDocumentFullNames());

                    session.WSCache = g_GlobalCache;

                    bool bExceptionFired = false;
                    bool isStartup = true;
                    session.ConnectServer(isStartup, ref bExceptionFired);
                }
            }
            if (bObjectOrInteractive)
            {
                this.InstallOfficeDocumentAddin(applicationObject);
            }

            // Set before the protected-view update, so that step and later code see startup as
            // complete.
            _bStartupCompleted = true;

            UpdateProtectedViewedFiles();
        }
    }
}
