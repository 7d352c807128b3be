/*
 * Drives the add-in's lifecycle: loading configuration, global caching, protected view captions,
 * the delete-document event, shutdown and disconnection, building the legacy command bars, and
 * refreshing button state. InitializeConfigManager fills _wsOptions, _wsCombarGroups and
 * _wsEvents, which the other methods read later. The event methods look up a handler by id in
 * _wsEvents, create it through _miscUtils.CreateInstance, load it with the host object, cache,
 * parent window, mode and options, and then execute it. Command bar setup walks the configured
 * groups recursively; ribbon hosts skip it and only invalidate the ribbon. OnBeginShutdown stops
 * timers, flushes files and disconnects the server, and OnDisconnection then tears down objects,
 * the cache and the sink.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteAddinInterfacesEx;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using Extensibility;
using Jaldenex.Worksite.Common;
using WSO27InfoBars;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Update the caption with needed info for Protected view windows that are visible.
        /// </summary>
        private void UpdateProtectedViewedFiles()
        {
            // The early return below for container mode leaves the method before TraceExit is
            // reached.
            LogHelper.TraceEnter();

            // When Office is hosted inside another container, no protected view window is
            // captioned or connected.
            if (EnumApplicationMode.wsOperatingInsideContainer == GetConnectionMode())
            {
                return;
            }

            // The typed application fields are resolved from the generic applicationObject only
            // while all three are still null. The is-tests pick at most one host, and later calls
            // reuse the field that was set.
            if (null == wordApplication &&
                null == excelApplication &&
                null == powerpointApplication &&
                null != applicationObject)
            {
                if (applicationObject is Microsoft.Office.Interop.Word.Application)
                {
                    wordApplication = applicationObject as Microsoft.Office.Interop.Word.Application;
                }
                else if (applicationObject is Excel.Application)
                {
                    excelApplication = applicationObject as Excel.Application;
                }
                else if (applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                {
                    powerpointApplication = applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                }
            }

            // The three host branches are chained with else-if, so a single call processes only
            // one host's windows. The count test skips the loop when the collection is empty.
            if (null != wordApplication &&
                0 < wordApplication.ProtectedViewWindows.Count)
            {
                foreach (Microsoft.Office.Interop.Word.ProtectedViewWindow pvWindow
                         in wordApplication.ProtectedViewWindows)
                {
                    // Word and Excel only handle protected view windows that are visible. Hidden
                    // ones are skipped entirely.
                    if (pvWindow.Visible)
                    {
                        Microsoft.Office.Interop.Word.Document doc = pvWindow.Document;
                        // Only paths that the file utility accepts as managed documents get the
                        // connect and caption work. Other protected view windows keep the caption
                        // Office gives them.
                        if (_fileUtil.IsWorkSiteDocument(doc.FullName) == true)
                        {
                            // The switch manager stays suspended from here until
                            // ResumeSwitchManager below, covering the connect and the
                            // OnOpenDocument call. If OnOpenDocument or the caption assignment
                            // throws, resume is still reached through the finally below.
                            WSApplication.GetWSApplication().SuspendSwitchManager();
                            try
                            {
                            // Failures in the inner try are only logged as warnings, so
                            // OnOpenDocument still runs and a caption is still attempted even when
                            // no session could be connected.
                            try
                            {
                                // SnapConnect runs before the session lookup by document path.
                                // Each visible managed window repeats both calls.
                                SnapConnect();

                                ConnectAnyRegisteredSession(doc.FullName);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.PublishException(ExceptionType.wsWarning, ex);
                            }

                            // The string OnOpenDocument returns becomes the window caption. An
                            // empty or null result leaves the existing caption untouched.
                            string caption = OnOpenDocument(doc.FullName, doc, false);
                            if (string.IsNullOrEmpty(caption) == false)
                            {
                                // The Word caption is applied exactly as returned, with no
                                // protected view marker and no length cap, unlike the Excel and
                                // PowerPoint branches.
                                pvWindow.Caption = caption;
                            }
                            }
                            finally
                            {
                            WSApplication.GetWSApplication().ResumeSwitchManager();
                            }
                        }
                    }
                }
            }
            else if (null != excelApplication &&
                     0 < excelApplication.ProtectedViewWindows.Count)
            {
                // Mirrors the Word branch, but iterates Excel protected view windows and works
                // with their workbooks.
                foreach (Excel.ProtectedViewWindow pvWindow in excelApplication.ProtectedViewWindows)
                {
                    if (pvWindow.Visible)
                    {
                        Excel.Workbook wb = pvWindow.Workbook;
                        if (_fileUtil.IsWorkSiteDocument(wb.FullName) == true)
                        {
                            // The workbook path is written to the event log as a warning before
                            // any connection attempt, once per visible managed window.
                            _logEvent.LogWarningEvent("wb.FullName: " + wb.FullName);
                            WSApplication.GetWSApplication().SuspendSwitchManager();
                            try
                            {
                            try
                            {
                                SnapConnect();

                                ConnectAnyRegisteredSession(wb.FullName);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.PublishException(ExceptionType.wsWarning, ex);
                            }

                            string caption = OnOpenDocument(wb.FullName, wb, false);
                            if (string.IsNullOrEmpty(caption) == false)
                            {
                                // Appends the localized protected view marker in brackets. For
                                // example, a caption "Budget.xlsx" becomes "Budget.xlsx ["
                                // followed by the marker text and "]".
                                caption += " [" + Properties.LocalizableResources.IDS_PROTECTED_VIEW + "]";
                                // The cap is applied after the marker is appended, so for a
                                // 230-character result only the first 200 characters are kept and
                                // the marker or closing bracket can be cut off.
                                if (caption.Length > 200)
                                {
                                    caption = caption.Substring(0, 200);
                                }
                                pvWindow.Caption = caption;
                            }
                            }
                            finally
                            {
                            WSApplication.GetWSApplication().ResumeSwitchManager();
                            }
                        }
                    }
                }
            }
            else if (null != powerpointApplication &&
                     0 < powerpointApplication.ProtectedViewWindows.Count)
            {
                // This loop has no Visible test, so every PowerPoint protected view window whose
                // presentation is a managed document is processed.
                foreach (Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow pvWindow in powerpointApplication.ProtectedViewWindows)
                {
                    Presentation prst = pvWindow.Presentation;
                    if (_fileUtil.IsWorkSiteDocument(prst.FullName) == true)
                    {
                        WSApplication.GetWSApplication().SuspendSwitchManager();
                        try
                        {
                        try
                        {
                            SnapConnect();

                            ConnectAnyRegisteredSession(prst.FullName);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.PublishException(ExceptionType.wsWarning, ex);
                        }

                        object openedFileName = prst.FullName;

                        string caption = OnOpenDocument(prst.FullName, prst, false);
                        // An empty result from OnOpenDocument falls back to the presentation's
                        // Name, so PowerPoint still gets a marked caption whenever Name is
                        // non-empty.
                        if (string.IsNullOrEmpty(caption))
                        {
                            caption = prst.Name;
                        }

                        if (string.IsNullOrEmpty(caption) == false)
                        {
                            caption = caption + " [" + Properties.LocalizableResources.IDS_PROTECTED_VIEW + "]";
                            // The caption goes on the window's Application rather than on the
                            // protected view window. With several matching windows, the one
                            // processed last decides the caption.
                            pvWindow.Application.Caption = caption;
                        }
                        }
                        finally
                        {
                        // Resuming in finally keeps every SuspendSwitchManager call in this loop
                        // paired with exactly one resume, even when connecting or captioning
                        // throws.
                        WSApplication.GetWSApplication().ResumeSwitchManager();
                        }
                    }
                }
            }

            LogHelper.TraceExit();
        }

        /// <summary>
        /// Runs the delete handler configured under the "OnDeleteDoc" event id. It returns silently
        /// on a null file name, a missing event, an object that is not an IWSDeleteDocHandler, or a
        /// document count of zero. Everything from instantiation through Execute is covered by the
        /// catch, which reports the error to the user.
        /// </summary>
        internal virtual void OnDeleteDoc(string fileName,
                                          object oFile,
                                          bool bZeroByte)
        {
            if (fileName == null)
            {
                return;
            }
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnDeleteDoc");
            try
            {
                if (wsEvent == null)
                {
                    return;
                }

                // Instatiate the object that'll be doing the real Delete
                object objWsEvents = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                IWSDeleteDocHandler wsDelDocHandler = null;
                if (objWsEvents is IWSDeleteDocHandler)
                {
                    wsDelDocHandler = objWsEvents as IWSDeleteDocHandler;
                }
                // Any object that does not implement IWSDeleteDocHandler ends the method here
                // without any message.
                if (wsDelDocHandler == null)
                {
                    return;
                }
                if (wsDelDocHandler != null)
                {
                    //Check whether active document is not there for which opens a dialog
                    int docCount = _applicationHelper.GetDocumentCount(Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT);
                    // A count of zero means there is no document to act on, so the handler is
                    // never configured or executed.
                    if (docCount == 0)
                    {
                        return;
                    }
                    // These properties must be set before Execute. They give the handler the host
                    // application, the shared cache, the owner window for dialogs, the connection
                    // mode and the loaded options.
                    wsDelDocHandler.ApplicationObject = applicationObject;
                    wsDelDocHandler.WSCache = g_GlobalCache;
                    wsDelDocHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    wsDelDocHandler.ApplicationMode = _enumApplicationMode;
                    wsDelDocHandler.WSOptions = _wsOptions;

                    // The path and the host's own document object are wrapped together as the
                    // handler's ActiveFile.
                    WSFile wsfile = new WSFile();
                    wsfile.FullName = fileName;
                    wsfile.Object = oFile;
                    wsDelDocHandler.ActiveFile = wsfile;

                    // StatusChanged is cleared before execution, so a true value afterwards can
                    // only have been set by the handler during Execute.
                    wsDelDocHandler.StatusChanged = false;
                    wsDelDocHandler.ZeroByteCondition = bZeroByte;
                    // Adding support for before and after processed to the Office addins
                    bool bProcessed = false;
                    // Listeners are notified before and after Execute. The bProcessed flag that
                    // Execute sets by reference is passed on to the post-execute notification.
                    FirePreCommandExecute(wsDelDocHandler);
                    bool ret = ((IWSBaseInterface)wsDelDocHandler).Execute(ref bProcessed);
                    FirePostCommandExecute(bProcessed, wsDelDocHandler);

                    // A true flag is reset to false on the handler before returning. In either
                    // case the method ends after this test.
                    if (wsDelDocHandler.StatusChanged)
                    {
                        wsDelDocHandler.StatusChanged = false;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged as a warning and then shown in a dialog. The localized
                // message has "%1" replaced by the file name, and the details show the exception
                // type and message plus the complete stack trace.
                LogHelper.PublishException(ExceptionType.wsWarning, ex);
                string msg = Properties.LocalizableResources.ERROR_DELETEDOC.Replace("%1", fileName);
                // The theming scope is disposed once Show returns, so it covers only this dialog.
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        msg + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex)
                        );
                }
            }
        }

        /// <summary>
        /// Ordered shutdown: an optional wait for pending documents, stopping timers, closing
        /// protected files, helper shutdown, flushing pending and leftover files, updating
        /// sessions, and finally a server disconnect when outside a container.
        /// </summary>
        internal virtual void OnBeginShutdown()
        {
            LogHelper.Debug("OnBeginShutdown start");
            // The wait happens only when the start timer exists and pending documents are
            // recorded. It is a single sleep of CLOSE_ATTEMPT_THRESHOLD on the calling thread, and
            // the pending set is not checked again afterwards.
            if (_startTimer != null)
            {
                if (m_objPendingDocsHash != null && m_objPendingDocsHash.Count > 0)
                {
                    System.Threading.Thread.Sleep(CLOSE_ATTEMPT_THRESHOLD);
                }
            }
            if (_startTimer != null)
            {
                _startTimer.Stop();
            }
            if (_uiTimer != null)
            {
                _uiTimer.Stop();
            }
            // Protected files are closed while _requestClosePVTimer is still running. That timer
            // is stopped only after CloseProtectedFiles returns.
            CloseProtectedFiles();
            if (_requestClosePVTimer != null)
            {
                _requestClosePVTimer.Stop();
            }
            _applicationHelper.OnBeginShutdown();
            // Pending files are handled with true, then leftover files are cleaned up and sessions
            // are updated, all before the server is disconnected below.
            OnHandlingPendingFiles(true);
            CleanupLeftoutFiles();
            UpdateConnectedSessions();
            // A disconnect is attempted only in outside-container mode. Container mode and any
            // other mode end shutdown here.
            if (_enumApplicationMode == EnumApplicationMode.wsOperatingOutsideContainer)
            {
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnWSDisconnect");
                if (null != wsEvent)
                {
                    try
                    {
                        // Instatiate the object that'll be doing the real disconnect
                        object objWsEvents = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                        // An object that is not an IWSSession simply ends shutdown. Nothing else
                        // follows this block, so no later steps are skipped.
                        if (!(objWsEvents is IWSSession))
                        {
                            return;
                        }
                        IWSSession wsDisconnect = objWsEvents as IWSSession;
                        if (null != wsDisconnect)
                        {
                            wsDisconnect.WSCache = g_GlobalCache;
                            wsDisconnect.ParentWindowHandle = _miscUtils.GetHWnd();
                            wsDisconnect.ApplicationObject = applicationObject;

                            // DisconnectServer is called only while the session reports a
                            // connection. The status it returns by reference is not examined.
                            if (wsDisconnect.IsConnected)
                            {
                                bool bStatus = false;
                                wsDisconnect.DisconnectServer(ref bStatus);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A disconnect failure is logged and shown to the user, but shutdown still
                        // completes because the exception is not rethrown.
                        LogHelper.PublishException(ExceptionType.wsWarning, ex);
                        string msg = Properties.LocalizableResources.ERROR_BEGINSHUTDOWN;
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(
                                msg + Environment.NewLine,
                                ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                ExceptionHelper.GetCompleteStackTrace(ex)
                                );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tears the add-in down in order: cost recovery uninstall when enabled, created objects,
        /// the global cache, the document add-in, the application helper, and last the
        /// extensibility sink.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            if (_miscUtils.IsCostRecoveryEnabled())
            {
                _miscUtils.UnInstallCostRecoveryModule();
            }

            // Cleanup all created objects
            CleanupAllObjects();

            // Cleanup all global caching
            CleanupGlobalCaching();

            // Uninstall Worksite Document Addin from Microsoft Office
            UninstallOfficeDocumentAddin();

            if (_applicationHelper != null)
            {
                _applicationHelper.OnDisconnection();
            }
            // The sink is released last, after the application helper has already run its own
            // disconnection.
            if (null != g_objWSExtensibilityPlus)
            {
                // The as-cast is not null-checked, so if the object is not an
                // brameZaensibility1, UnSetSink throws a NullReferenceException.
                brameZaensibility1 extEx = g_objWSExtensibilityPlus as brameZaensibility1;
                extEx.UnSetSink();
            }
        }

        /// <summary>
        /// Loads configuration in two separately guarded phases, so a failure while setting up the
        /// app connector does not stop the config file from loading. The second phase fills
        /// _wsOptions, _wsCombarGroups, _wsEvents and _wsProfuctInfo from a file on disk or from an
        /// embedded resource, then publishes them to _miscUtils.
        /// </summary>
        internal virtual void InitializeConfigManager()
        {
            try
            {
                if (this._applicationHelper != null)
                {
                    this._applicationHelper.SetupAppConnector(this);
                }
                // The application name is stored on the config manager and only logged. A null
                // name is recorded but does not stop initialization.
                g_configMgr.ApplicationName = _applicationHelper.GetApplicationName();
                if (null == g_configMgr.ApplicationName)
                {
                    LogHelper.Debug("WSCommandManager.InitializeConfigManager ApplicationName is null");
                }
                else
                {
                    LogHelper.Debug("WSCommandManager.InitializeConfigManager ApplicationName " + g_configMgr.ApplicationName);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("WSCommandManager.InitializeConfigManager " + ex.Message);
            }

            try
            {
                //where product installed. Prepended by drive:\<long string>
                string strConfigFileName = null;
                if (this._miscUtils != null)
                {
                    // The integration mode is decided before any file lookup. It selects both the
                    // config file name and the embedded resource used later.
                    if (this._miscUtils.IsPassiveMode())
                    {
                        g_IntegrationMode = EnumIntegrationMode.wsPassiveMode;
                    }
                    else
                    {
                        g_IntegrationMode = EnumIntegrationMode.wsActiveMode;
                    }

                    // The path is normalized to end in "\config\"; for example "C:\App" becomes
                    // "C:\App\config\".
                    String strInstallDir = _miscUtils.GetInstallPath();

                    if (strInstallDir != null && strInstallDir.Length > 0)
                    {
                        if (strInstallDir.Length > 0)
                        {
                            if (strInstallDir.LastIndexOf('\\') != strInstallDir.Length - 1)
                            {
                                strInstallDir += "\\";
                            }
                        }

                        strInstallDir += "config\\";
                    }

                    // strConfigFileName is still null here, so the concatenation yields just the
                    // directory path. File.Exists returns false for a directory, which sends
                    // execution into the search below.
                    strConfigFileName = strInstallDir + strConfigFileName;
                }
                // Searches for a mode-specific config file under the install path combined with
                // KEY_INSTALL_OFFICE_PATH.
                if (strConfigFileName == null || !File.Exists(strConfigFileName))
                {
                    String strHklmInstallDir = null;

                    if (this._miscUtils != null)
                    {
                        strHklmInstallDir = _miscUtils.GetInstallPath();
                        // An empty install path returns from the whole method. The integration
                        // mode, options, events and DMS context are then never published to
                        // _miscUtils or the extensibility object.
                        if (strHklmInstallDir == null || strHklmInstallDir.Length == 0)
                        {
                            return;
                        }
                        if (strHklmInstallDir.LastIndexOf('\\') != (strHklmInstallDir.Length - 1))
                        {
                            strHklmInstallDir += "\\";
                        }

                        // The key path is joined to the install path and given a trailing
                        // backslash. Each candidate is then that folder followed by "config\" and
                        // a file name.
                        String strConfigFileKey = strHklmInstallDir + KEY_INSTALL_OFFICE_PATH;
                        if (strConfigFileKey.LastIndexOf('\\') != strConfigFileKey.Length - 1)
                        {
                            strConfigFileKey += "\\";
                        }

                        //secnario for PassiveMode
                        //we can decide which config file to load by it.
                        if (this._applicationHelper.IsRibbonControl())
                        {
                            // Ribbon hosts only accept the generic config file. If it is missing,
                            // the name is cleared so the embedded configuration is used.
                            if (File.Exists(strConfigFileKey.ToString() + @"config\WSOfficeAddinsConfig.xml"))
                                strConfigFileName = strConfigFileKey.ToString() + @"config\WSOfficeAddinsConfig.xml";
                            else
                                strConfigFileName = "";
                        }
                        else if (g_IntegrationMode == EnumIntegrationMode.wsPassiveMode &&
                                 File.Exists(strConfigFileKey.ToString() + @"config\WSOfficeAddinsConfig-PassiveMode.xml"))
                        {
                            strConfigFileName = strConfigFileKey + @"config\WSOfficeAddinsConfig-PassiveMode.xml";
                        }
                        else if (File.Exists(strConfigFileKey.ToString() + @"config\WSOfficeAddinsConfig-ActiveMode.xml"))
                        {
                            strConfigFileName = strConfigFileKey + @"config\WSOfficeAddinsConfig-ActiveMode.xml";
                        }
                        else if (File.Exists(strConfigFileKey.ToString() + @"config\WSOfficeAddinsConfig.xml"))
                        {
                            strConfigFileName = strConfigFileKey.ToString() + @"config\WSOfficeAddinsConfig.xml";
                        }
                        else
                        {
                            strConfigFileName = "";
                        }
                    }
                }

                // Only a non-empty name loads from disk. An empty or null name leaves the fields
                // unchanged, so the embedded fallback below decides.
                if (strConfigFileName != null && strConfigFileName.Length > 0)
                {
                    g_configMgr.ConfigFileName = strConfigFileName;
                    g_configMgr.RetrieveConfigInformation();

                    _wsOptions = (WSOptions)g_configMgr.GetWSOptions();
                    // Missing or empty options fall back to registry-based options. The RegMgr is
                    // created once and reused by both load paths.
                    if (null == _wsOptions || 0 == _wsOptions.Count)
                    {
                        if (g_RegMgr == null)
                        {
                            g_RegMgr = new RegMgr();
                        }
                        _wsOptions = g_RegMgr.RegWSOptions;
                    }
                    _wsCombarGroups = (WSCommandGroups)g_configMgr.GetWSCommandGroups();
                    _wsEvents = (WSEvents)g_configMgr.GetWSEvents();
                    _wsProfuctInfo = (WSProductInfo)g_configMgr.GetProductInfo();
                }

                // The embedded configuration is used only when both events and command groups are
                // empty. If a file supplied groups but no events, for example, the embedded
                // resource is not loaded.
                if (_wsEvents == null || _wsEvents.Count == 0)
                {
                    if (_wsCombarGroups == null || _wsCombarGroups.Count == 0)
                    {
                        // Read from Worksiteconfig.xml file
                        Stream strmReader;
                        // The resource choice mirrors the file choice: ribbon hosts get the
                        // generic configuration, and other hosts get the passive or active one by
                        // integration mode.
                        if (this._applicationHelper.IsRibbonControl())
                        {
                            strmReader = Assembly.GetExecutingAssembly().
                                GetManifestResourceStream("Com.weldaVo.WorkSiteOfficeAddins.Configs.WSOfficeAddinsConfig.xml");
                        }
                        else
                        {
                            if (g_IntegrationMode == EnumIntegrationMode.wsPassiveMode)
                            {
                                strmReader = Assembly.GetExecutingAssembly().
                                    GetManifestResourceStream("Com.weldaVo.WorkSiteOfficeAddins.Configs.WSOfficeAddinsConfig-PassiveMode.xml");
                            }
                            else
                            {
                                strmReader = Assembly.GetExecutingAssembly().
                                    GetManifestResourceStream("Com.weldaVo.WorkSiteOfficeAddins.Configs.WSOfficeAddinsConfig-ActiveMode.xml");
                            }
                        }

                        // A missing resource returns from the method, skipping the publishing
                        // steps below.
                        if (strmReader == null)
                        {
                            return;
                        }

                        XmlDocument xmlDocConfig = new XmlDocument();
                        xmlDocConfig.Load(strmReader);
                        strmReader.Close();

                        // The loaded document is handed over as XmlConfigFile instead of a file
                        // name, and the same retrieval and fallback sequence as the file path then
                        // follows.
                        g_configMgr.XmlConfigFile = xmlDocConfig;
                        g_configMgr.RetrieveConfigInformation();

                        _wsOptions = (WSOptions)g_configMgr.GetWSOptions();
                        if (null == _wsOptions || 0 == _wsOptions.Count)
                        {
                            if (g_RegMgr == null)
                            {
                                g_RegMgr = new RegMgr();
                            }
                            _wsOptions = g_RegMgr.RegWSOptions;
                        }
                        _wsCombarGroups = (WSCommandGroups)g_configMgr.GetWSCommandGroups();
                        _wsEvents = (WSEvents)g_configMgr.GetWSEvents();
                        _wsProfuctInfo = (WSProductInfo)g_configMgr.GetProductInfo();
                    }
                }
                // Publishing happens after either load path, so other code that reads options and
                // events through _miscUtils sees whatever was loaded. Null options or events are
                // not published.
                this._miscUtils.SetIntegrationMode(g_IntegrationMode);

                // Set WORKSITEOPTIONS object to WSMiscUtils so as to make it globally available
                if (this._wsOptions != null)
                {
                    this._miscUtils.SetWSOptions(_wsOptions);
                }
                // Set WSEVENTS object to WSMiscUtils so as to make it globally available
                if (this._wsEvents != null)
                {
                    this._miscUtils.SetWSEvents(_wsEvents);
                }
                // Setup DMS Context
                g_objWSExtensibility.DMS = WSApplication.GetWSApplication().DMS;
                ExtensibilitySetDMSContext();

                // Initialize variable based on WSOPTIONS value
                _bNoZeroByteCreation = GetNoZeroByteCreation();
            }
            catch (Exception ex)
            {
                // Errors in this phase are only logged with their message; no dialog is shown,
                // unlike the event handlers.
                LogHelper.Error("WSCommandManager.InitializeConfigManager 2 " + ex.Message);
            }
            LogHelper.Debug("WSCommandManager.InitializeConfigManager end");
        }

        /// <summary>
        /// Creating the cache is idempotent: an existing cache is kept, so repeated calls share one
        /// instance under KEY_GLOBAL_CACHE.
        /// </summary>
        internal virtual void InitializeGlobalCaching()
        {
            if (g_GlobalCache == null)
            {
                g_GlobalCache = new WSCache(KEY_GLOBAL_CACHE);
            }
        }

        /// <summary>
        /// Clears the cache's entries under KEY_GLOBAL_CACHE and drops the reference, so a later
        /// InitializeGlobalCaching builds a fresh cache. A null cache makes this a no-op.
        /// </summary>
        internal virtual void CleanupGlobalCaching()
        {
            if (g_GlobalCache == null)
            {
                return;
            }
            g_GlobalCache.Clear(KEY_GLOBAL_CACHE);
            g_GlobalCache = null;
        }

        /// <summary>
        /// Creates and caches the handler configured under "OnWSFileClose" in _wsFileCloseHandler.
        /// A missing event leaves the field untouched. An object of another type also leaves it as
        /// it was and is only logged when the field is null.
        /// </summary>
        protected virtual void InitFileCloseHandler()
        {
            try
            {
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("OnWSFileClose");
                if (wsEvent != null)
                {
                    // Instatiate the object that'll be doing the real OnWSFileClose
                    object objWsEvents = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                    if (objWsEvents is IWSFileCloseHandler)
                    {
                        _wsFileCloseHandler = objWsEvents as IWSFileCloseHandler;
                    }
                    if (_wsFileCloseHandler == null) LogHelper.Debug("_wsFileCloseHandler == null");
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.wsWarning, ex);
                string msg = Properties.LocalizableResources.ERROR_INITFILECLOSEHANDLER;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        msg + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex)
                        );
                }
            }
        }

        /// <summary>
        /// Walks the groups in order. A group with a CommandbarId and no IdMso becomes a standalone
        /// toolbar, and every other group becomes a popup under cmdBar. A null popup stops the
        /// remaining groups, as happens on ribbon hosts, but true is still returned; false means
        /// only that wsGroups was null.
        /// </summary>
        protected virtual bool SetupCommandbarGroups(CommandBarPopup cmdBar, WSCommandGroups wsGroups)
        {
            if (null == wsGroups)
            {
                return false;
            }

            for (int i = 0; i < wsGroups.Count; i++)
            {
                WSCommandGroup wsGroup = wsGroups.ItemByIndex(i) as WSCommandGroup;
                if ((wsGroup.CommandbarId != null) && (wsGroup.IdMso == null))
                {
                    SetupToolbarGroup(wsGroup);
                }
                else if (null == SetupCommandGroup(cmdBar, wsGroup))
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds or reuses a toolbar for the group and fills it with the group's buttons. Ribbon
        /// hosts and groups without a CommandbarId get null.
        /// </summary>
        protected virtual CommandBar SetupToolbarGroup(WSCommandGroup wsGroup)
        {
            if (wsGroup.CommandbarId == null)
            {
                return null;
            }

            if (_applicationHelper.IsRibbonControl())
            {
                return null;
            }

            CommandBar newBar = _cmdBarHelper.GetOrCreateToolbar(wsGroup.CommandbarId);
            if (null != newBar)
            {
                // keep track of all the custom menubar that I've created. I'll need to dispose it during shut down
                if (wsGroup.Id != null)
                {
                    // The group Id is recorded in m_OffCommandBars so the toolbar can be found
                    // again and removed at shutdown. Groups without an Id are created but not
                    // recorded.
                    m_OffCommandBars.Add(wsGroup.Id);
                }
                WSCommandButtons wsButtons = wsGroup.WSCommandButtons as WSCommandButtons;
                if (null != wsButtons)
                {
                    SetupToolbarButtonGroup(newBar, wsButtons);
                }
            }

            return newBar;
        }

        /// <summary>
        /// Builds or reuses a popup under cmdBar, records its Id in m_OffCmdPopups, then recurses
        /// into child groups with the popup as their parent before adding its own buttons. For
        /// example, a group holding one child group and two buttons yields a nested popup followed
        /// by the two buttons.
        /// </summary>
        protected virtual CommandBarControl SetupCommandGroup(CommandBarPopup cmdBar, WSCommandGroup wsGroup)
        {
            if (_applicationHelper.IsRibbonControl())
            {
                return null;
            }

            // The WSCommandGroup may or may not be added right away because the
            // button might not have the right caption. So we'll have to wait
            CommandBarPopup cmdBarPopup = _cmdBarHelper.GetorCreateCommandBar(cmdBar, wsGroup, false);
            if (null != cmdBarPopup)
            {
                // keep track of all the popup menu that I've created. I'll need to dispose during shut down
                if (wsGroup.Id != null)
                {
                    m_OffCmdPopups.Add(wsGroup.Id);
                }
                WSCommandGroups wsChildGroups = wsGroup.WSCommandGroups as WSCommandGroups;
                WSCommandButtons wsButtons = wsGroup.WSCommandButtons as WSCommandButtons;
                if (null != wsChildGroups)
                {
                    SetupCommandbarGroups(cmdBarPopup, wsChildGroups);
                }
                if (null != wsButtons)
                {
                    SetupCommandBarButtons(cmdBarPopup, wsButtons);
                }
            }
            return cmdBarPopup;
        }

        /// <summary>
        /// Refreshes button captions, enabled and visible state after a status change. Ribbon hosts
        /// only invalidate the ribbon. Command bar hosts raise the pre-change event, update the
        /// configured groups and then the loose buttons, and raise the post-change event; failures
        /// in either event are swallowed.
        /// </summary>
        protected virtual void UpdateCommandButtonsOnStatusChange()
        {
            if (_applicationHelper.IsRibbonControl())
            {
                if (_wsRibbon != null)
                {
                    _wsRibbon.Invalidate();
                }
                return;
            }

            CommandBarButton commandBarButton = null;
            object objWsCommand = null;

            try
            {
                // Firing the event before change
                GetWSExtensibility().FireApplicationMenuPreChange();
            }
            catch { }

            try
            {
                // Office is operating inside of another container. Don't bother
                // loading button info or establishing connection
                bool bOperatingInsideContainer = _applicationHelper.IsOperatingInsideOtherContainer();

                // Configured groups are updated first with no parent control. The loop below then
                // covers buttons placed in other command bars.
                UpdateCommandbarGroups(null, _wsCombarGroups);

                // Now look for the button that were put into some other 3rd party command bar,
                // then update it too.
                for (int i = 0; i < m_wsCombarButtons.Count; i++)
                {
                    IWSCommandButton wsCommandButton = m_wsCombarButtons.ItemByIndex(i);
                    if (null == wsCommandButton)
                    {
                        break;
                    }

                    commandBarButton = null;
                    // Only buttons with no IdMso, a non-null Id, and an Id recorded in
                    // m_OffCmdButtons are touched. Others are skipped.
                    if ((wsCommandButton.IdMso == null) && (wsCommandButton.Id != null) &&
                        (m_OffCmdButtons.Contains(wsCommandButton.Id)))
                    {
                        commandBarButton =
                            _cmdBarHelper.GetCommandBarControl(wsCommandButton) as CommandBarButton;
                        if (null == commandBarButton)
                        {
                            break;
                        }

                        // Update the caption of the commandbar button 
                        if (bOperatingInsideContainer)
                        {
                            commandBarButton.Visible = false;
                        }
                        else
                        {
                            Hashtable objHashTable = _miscUtils.GetCachedInstance();
                            if (objHashTable == null)
                            {
                                break;
                            }

                            // Buttons with no OnAction keep their current state.
                            if ((wsCommandButton.OnAction != null) && (wsCommandButton.OnAction.Length > 0))
                            {
                                // The first time an OnAction is missing from the cache, it is
                                // created from the button's assembly or, if that is null, its
                                // parent's. The table is then reread, and the new command's status
                                // and snap-connect events are subscribed. Later refreshes find it
                                // cached and subscribe nothing more, so each command gets its
                                // handlers once.
                                if (!(objHashTable.Contains(wsCommandButton.OnAction)))
                                {
                                    _miscUtils.CreateInstance(
                                        wsCommandButton.AssemblyName ??
                                        wsCommandButton.Parent.AssemblyName, 
                                        wsCommandButton.OnAction, false);
                                    objHashTable = _miscUtils.GetCachedInstance();
                                    if (objHashTable != null)
                                    {
                                        if (objHashTable[wsCommandButton.OnAction] != null)
                                        {
                                            IWSCommandNotifications oWsCommand = objHashTable[wsCommandButton.OnAction] as IWSCommandNotifications;
                                            if (oWsCommand != null)
                                            {
                                                oWsCommand.OnStatusChanged += new EventHandler(OnStatusChanged);
                                                oWsCommand.OnSnapConnect += new EventHandler(OnSnapConnect);
                                            }
                                        }
                                    }
                                }
                                objWsCommand = objHashTable[wsCommandButton.OnAction];
                                if (null != objWsCommand)
                                {
                                    // An object that is not an IWSBaseInterface only has its
                                    // button made visible.
                                    if (!(objWsCommand is IWSBaseInterface))
                                    {
                                        commandBarButton.Visible = true;
                                    }
                                    else
                                    {
                                        IWSBaseInterface wsCommand = objWsCommand as IWSBaseInterface;
                                        if (wsCommand != null)
                                        {
                                            // The command's context is pushed again on every
                                            // refresh, and StatusChanged is set to true each time.
                                            wsCommand.ApplicationObject = applicationObject;
                                            wsCommand.ApplicationName = _applicationHelper.GetApplicationName();
                                            wsCommand.WSCache = g_GlobalCache;
                                            wsCommand.ParentWindowHandle = _miscUtils.GetHWnd();
                                            wsCommand.StatusChanged = true;
                                            wsCommand.WSOptions = _wsOptions;
                                            wsCommand.ApplicationMode = _enumApplicationMode;
                                            // An exception inside this try is swallowed, so a
                                            // failing command leaves its button as it was and the
                                            // loop moves on to the next button.
                                            try
                                            {
                                                if (bOperatingInsideContainer)
                                                {
                                                    commandBarButton.Visible = false;
                                                }
                                                else
                                                {
                                                    if (wsCommand.Caption != null)
                                                    {
                                                        // The tooltip drops '&' accelerator markers while
                                                        // the caption keeps them: a caption "&Save" gives
                                                        // the tooltip "Save".
                                                        commandBarButton.TooltipText = wsCommand.Caption.Replace("&", "");
                                                        commandBarButton.Caption = wsCommand.Caption;
                                                    }
                                                    WSFile wsfile = null;
                                                    // The active file is fetched once per button and
                                                    // given to the first matching interface, tested in
                                                    // the order IWSFileHandler, IWSCheckinDocument,
                                                    // IWSFooter, IWSFilesHandler. That interface's
                                                    // Enabled and Visible values are applied.
                                                    _applicationHelper.GetActiveDocumentFullName(ref wsfile);
                                                    if (objWsCommand is IWSFileHandler)
                                                    {
                                                        IWSFileHandler wsHandler = objWsCommand as IWSFileHandler;
                                                        if (wsHandler != null)
                                                        {
                                                            wsHandler.ActiveFile = wsfile;
                                                            commandBarButton.Enabled = wsHandler.Enabled;
                                                            commandBarButton.Visible = wsHandler.Visible;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (objWsCommand is IWSCheckinDocument)
                                                        {
                                                            IWSCheckinDocument wsHandler = objWsCommand as IWSCheckinDocument;
                                                            if (wsHandler != null)
                                                            {
                                                                wsHandler.ActiveFile = wsfile;
                                                                commandBarButton.Enabled = wsHandler.Enabled;
                                                                commandBarButton.Visible = wsHandler.Visible;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (objWsCommand is IWSFooter)
                                                            {
                                                                IWSFooter wsHandler = objWsCommand as IWSFooter;

                                                                wsHandler.ActiveFile = wsfile;
                                                                commandBarButton.Enabled = wsHandler.Enabled;
                                                                commandBarButton.Visible = wsHandler.Visible;
                                                            }
                                                            else
                                                            {
                                                                if (objWsCommand is IWSFilesHandler)
                                                                {
                                                                    IWSFilesHandler wsHandler = objWsCommand as IWSFilesHandler;
                                                                    if (wsHandler != null)
                                                                    {
                                                                        wsHandler.ActiveFile = wsfile;
                                                                        commandBarButton.Enabled = wsHandler.Enabled;
                                                                        commandBarButton.Visible = wsHandler.Visible;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Commands matching none of the handler interfaces
                                                                    // take Enabled and Visible from the base interface.
                                                                    // A WSMailMerge command first receives this manager
                                                                    // and the Word application.
                                                                    WSMailMerge wsMailMerge = objWsCommand as WSMailMerge;
                                                                    if (wsMailMerge != null)
                                                                    {
                                                                        wsMailMerge.WSCommandManager = this;
                                                                        wsMailMerge.WordApplication = wordApplication;
                                                                    }
                                                                    commandBarButton.Enabled = wsCommand.Enabled;
                                                                    commandBarButton.Visible = wsCommand.Visible;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                            wsCommand = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-button try is logged as a warning event. The
                // post-change event below still fires.
                _logEvent.LogWarningEvent(ex.ToString());
            }

            try
            {
                // Firing the event after change
                GetWSExtensibility().FireApplicationMenuPostChange();
            }
            catch { }
        }
    }
}
