/*
 * Handles the host Office application's lifecycle for the add-in: it loads configuration, builds
 * command bars, refreshes button states, reacts to protected-view windows and deletes, and tears
 * everything down on shutdown and disconnection. InitializeConfigManager fills _wsOptions,
 * _wsCombarGroups and _wsEvents, which later methods depend on. OnDeleteDoc, InitFileCloseHandler
 * and OnBeginShutdown look up handlers by event id in _wsEvents and create them through
 * _miscUtils.CreateInstance. Before a handler runs, it receives shared state such as the global
 * cache, window handle, options and application mode. SetupCommandbarGroups and SetupCommandGroup
 * recurse through nested groups and record created toolbar and popup ids.
 * UpdateCommandButtonsOnStatusChange refreshes only the buttons whose ids are in m_OffCmdButtons.
 */
using System;
using System.Collections;
using System.IO;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager : Com.weldaVo.WorkSiteAddinInterfaces.IAddinCore, Com.weldaVo.WorkSiteAddinInterfaces.IAddinCore2, Com.weldaVo.WorkSiteAddinInterfacesEx.IAddinCoreEx, Com.weldaVo.WorkSiteAddinInterfaces.IAddinSysCommand, Microsoft.Office.Core.IRibbonExtensibility
    {
        #region Protected Helper Methods

        /// <summary>
        /// Helper method to perform checks on protected view files.
        /// </summary>
        private void UpdateProtectedViewedFiles()
        {
            LogHelper.TraceEnter();

            // In Outlook mode the method returns at once, so the typed application fields below
            // are resolved only for the other hosts.
            if (GetConnectionMode() == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.wsOperateOutlook) return;

            // The typed application fields are filled lazily from applicationObject, and only when
            // none of them is set yet; at most one of the three is assigned, chosen by the host
            // object's runtime type.
            if ((wordApplication == null) && (excelApplication == null) && (powerpointApplication == null) && (applicationObject != null))
            {
                if (applicationObject is Microsoft.Office.Interop.Word.Application)
                {
                    wordApplication = applicationObject as Microsoft.Office.Interop.Word.Application;
                }
                else if (applicationObject is Microsoft.Office.Interop.Excel.Application)
                {
                    excelApplication = applicationObject as Microsoft.Office.Interop.Excel.Application;
                }
                else if (applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                {
                    powerpointApplication = applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                }
            }

            // The branches form an else-if chain, so a call handles only the first host with a
            // non-empty ProtectedViewWindows collection; once Word is set, Excel and PowerPoint
            // windows are not looked at.
            if ((wordApplication != null) && (wordApplication.ProtectedViewWindows.Count > 0))
            {
                foreach (Microsoft.Office.Interop.Word.ProtectedViewWindow window in wordApplication.ProtectedViewWindows)
                {
                    // Hidden protected-view windows are skipped, and only files that
                    // _fileUtil.IsWorkSiteDocument accepts are processed; other protected-view
                    // documents keep their captions.
                    if (window.Visible)
                    {
                        Microsoft.Office.Interop.Word.Document doc = window.Document;
                        if (_fileUtil.IsWorkSiteDocument(doc.FullName))
                        {
                            // Need to suspend switch manager because it raises an exception from _docProps.Item(weldaVoPropertyDocnum)
                            // because it is null, when the mouse is around in the edit dms location (hyperlink action)
                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                            // Every SuspendSwitchManager in this method is paired with a resume in
                            // a finally block, so a failure such as a rejected caption still
                            // resumes the switch manager.
                            try
                            {
                                String caption = string.Empty;
                                // Connection failures are logged and swallowed, so OnOpenDocument
                                // still runs and can supply a caption even without a live session.
                                try
                                {
                                    SnapConnect();
                                    ConnectAnyRegisteredSession(doc.FullName);
                                }
                                catch (Exception E)
                                {
                                    string strTraceInfo = string.Empty;
                                    LogHelper.PublishException(ExceptionType.tagSysException, E, strTraceInfo);
                                }
                                // OnOpenDocument is called with false as its last argument for
                                // protected-view files; a null or empty result leaves the window
                                // caption unchanged, and Word captions get no protected-view
                                // suffix.
                                caption = OnOpenDocument(doc.FullName, doc, false);
                                if (!string.IsNullOrEmpty(caption))
                                {
                                    window.Caption = caption;
                                }
                            }
                            finally
                            {
                                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                            }
                        }
                    }
                }
            }
            else if ((excelApplication != null) && (excelApplication.ProtectedViewWindows.Count > 0))
            {
                foreach (Microsoft.Office.Interop.Excel.ProtectedViewWindow window in excelApplication.ProtectedViewWindows)
                {
                    if (window.Visible)
                    {
                        Microsoft.Office.Interop.Excel.Workbook book = window.Workbook;
                        if (_fileUtil.IsWorkSiteDocument(book.FullName))
                        {
                            // The workbook path is written to the event log as a warning each time
                            // a matching visible window is found.
                            _logEvent.LogWarningEvent("wb.FullName: " + book.FullName);
                            // Need to suspend switch manager because it raises an exception from _docProps.Item(weldaVoPropertyDocnum)
                            // because it is null, when the mouse is around in the edit dms location (hyperlink action)
                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                            try
                            {
                                String caption = string.Empty;
                                try
                                {
                                    SnapConnect();
                                    ConnectAnyRegisteredSession(book.FullName);
                                }
                                catch (Exception E)
                                {
                                    string strTraceInfo = string.Empty;
                                    LogHelper.PublishException(ExceptionType.tagSysException, E, strTraceInfo);
                                }

                                caption = OnOpenDocument(book.FullName, book, false);
                                if (!string.IsNullOrEmpty(caption))
                                {
                                    // The localized protected-view marker is appended before the
                                    // 200-character limit is applied, so a long caption can lose
                                    // it. For example, a 195-character caption plus the suffix is
                                    // cut back to its first 200 characters.
                                    caption += " [" + LocalizableResources.IDS_PROTECTED_VIEW + "]";
                                    // Since we are adding the file details/properties to the caption we are limitting it to 200 chars.
                                    // This will avoid an exception that says the property is too long, trying to save the file
                                    if (caption.Length > 200)
                                    {
                                        caption = caption.Substring(0, 200);
                                    }

                                    window.Caption = caption;
                                }
                            }
                            finally
                            {
                                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                            }
                        }
                    }
                }
            }
            else if ((powerpointApplication != null) && (powerpointApplication.ProtectedViewWindows.Count > 0))
            {
                foreach (Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow window in powerpointApplication.ProtectedViewWindows)
                {
                    // Protected view windows do not have the Visible property
                    Microsoft.Office.Interop.PowerPoint.Presentation presentation = window.Presentation;
                    if (_fileUtil.IsWorkSiteDocument(presentation.FullName))
                    {
                        // Need to suspend switch manager because it raises an exception from _docProps.Item(weldaVoPropertyDocnum)
                        // because it is null, when the mouse is around in the edit dms location (hyperlink action)
                        global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                        try
                        {
                            String caption = string.Empty;
                            try
                            {
                                SnapConnect();
                                ConnectAnyRegisteredSession(presentation.FullName);
                            }
                            catch (Exception E)
                            {
                                string strTraceInfo = string.Empty;
                                LogHelper.PublishException(ExceptionType.tagSysException, E, strTraceInfo);
                            }

                            object fullNameValue = presentation.FullName;
                            caption = OnOpenDocument(presentation.FullName, presentation, false);

                            // When OnOpenDocument yields nothing, the presentation's Name is used
                            // instead, so PowerPoint gets a marked caption unless Name is also
                            // empty.
                            if (string.IsNullOrEmpty(caption))
                            {
                                caption = presentation.Name;
                            }

                            if (!string.IsNullOrEmpty(caption))
                            {
                                caption += " [" + LocalizableResources.IDS_PROTECTED_VIEW + "]";
                                // The caption is set on the application window reached through
                                // window.Application, not on the protected-view window itself, and
                                // it is not length-limited as it is in the Excel branch.
                                window.Application.Caption = caption;
                            }
                        }
                        finally
                        {
                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                        }
                    }
                }
            }

            LogHelper.TraceExit();
        }

        #endregion  Protected Helper Methods
        #region Define for Derived Class
        /// <summary>
        /// Runs the handler configured for the OnDeleteDoc event against one file. It returns
        /// silently when fileName is null, when no such event is configured, when the created
        /// object is not an IWSDeleteDocHandler, or when the application reports no open documents.
        /// Otherwise the handler receives the host context, a WSFile wrapping fileName and oFile,
        /// and the zero-byte flag, and Execute runs between the pre- and post-command
        /// notifications.
        /// </summary>
        internal virtual void OnDeleteDoc(string fileName, object oFile, bool bZeroByte)
        {
            if (fileName == null) return;

            Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = null;
            // The lookup happens before the try block, so an exception from it reaches the caller
            // rather than the error dialog below.
            wsEvent = _wsEvents.ItemByWorkSiteId("OnDeleteDoc");
            try
            {
                if (wsEvent == null)
                {
                    return;
                }

                // CreateInstance is called with false as its third argument; the result is used
                // only when it implements the delete-document handler interface.
                object instance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                Com.weldaVo.WorkSiteAddinInterfaces.IWSDeleteDocHandler wsDeleteDocHandler = null;
                if (instance is Com.weldaVo.WorkSiteAddinInterfaces.IWSDeleteDocHandler)
                {
                    wsDeleteDocHandler = instance as Com.weldaVo.WorkSiteAddinInterfaces.IWSDeleteDocHandler;
                }
                if (wsDeleteDocHandler == null)
                {
                    return;
                }
                if (wsDeleteDocHandler != null)
                {
                    // The localized no-active-document text is handed to GetDocumentCount; a count
                    // of zero ends the call before the handler is configured or executed.
                    if (_applicationHelper.GetDocumentCount(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) == 0)
                    {
                        return;
                    }

                    wsDeleteDocHandler.ApplicationObject = applicationObject;
                    wsDeleteDocHandler.WSCache = g_GlobalCache;
                    wsDeleteDocHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    wsDeleteDocHandler.ApplicationMode = _enumApplicationMode;
                    wsDeleteDocHandler.WSOptions = _wsOptions;
                    Com.weldaVo.WorkSiteAddinInterfaces.WSFile wsfile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile();
                    wsfile.FullName = fileName;
                    wsfile.Object = oFile;
                    wsDeleteDocHandler.ActiveFile = wsfile;
                    wsDeleteDocHandler.StatusChanged = false;
                    wsDeleteDocHandler.ZeroByteCondition = bZeroByte;
                    // bFound starts false and is passed by reference so Execute can report whether
                    // it handled the command; that value, not Execute's return value, is what
                    // FirePostCommandExecute receives.
                    bool bFound = false;

                    FirePreCommandExecute(wsDeleteDocHandler);
                    bool bEnabled = wsDeleteDocHandler.Execute(ref bFound);
                    FirePostCommandExecute(bFound, wsDeleteDocHandler);

                    // A status change raised by the handler is consumed here by resetting the
                    // flag; this method does not refresh any command buttons because of it.
                    if (wsDeleteDocHandler.StatusChanged)
                    {
                        wsDeleteDocHandler.StatusChanged = false;
                    }
                }
            }
            catch (Exception E)
            {
                string strTraceInfo = string.Empty;
                LogHelper.PublishException(ExceptionType.tagSysException, E, strTraceInfo);

                // The localized error text carries a %1 placeholder that is replaced with the file
                // name. For a template ending in %1 and fileName a.doc, the message ends in a.doc.
                string iditem = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DELETEDOC.Replace("%1", fileName);
                // set darkmodetheming so that the msg box will show with dark theme
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(iditem + System.Environment.NewLine, E.GetType().ToString() + System.Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
            }
        }


        /// <summary>
        /// Shutdown runs in this order: an optional wait for pending documents, stopping timers,
        /// closing protected-view files, application-helper and pending-file handling,
        /// leftover-file cleanup and session disconnection. Last, in new-instance mode only, the
        /// server is disconnected through the OnWSDisconnect handler. The early returns in that
        /// final block skip only the server disconnect, because all earlier cleanup has already
        /// run.
        /// </summary>
        internal virtual void OnBeginShutdown()
        {
            LogHelper.Debug("OnBeginShutdown start");

            // Thread.Sleep blocks the calling thread for CLOSE_ATTEMPT_THRESHOLD, and only when
            // the start timer exists and the pending-documents table still holds entries.
            if ((_startTimer != null) && (m_objPendingDocsHash != null) && (m_objPendingDocsHash.Count > 0))
            {
                // If there are 'unhandled' documents in the pending list, could indicate a problem happening with those docs
                // We can attempt to close them before Excel shuts down.
                System.Threading.Thread.Sleep(CLOSE_ATTEMPT_THRESHOLD);
            }

            // Stop the timer before proceeding to do any clean-up. If not you run the risk
            // that fatal errors may occur at later stages and users might end up with
            // dead instances of Excel (Attention : the timer object uses message interception to determine
            // when this COM addin is loaded'
            if (_startTimer != null)
            {
                _startTimer.Stop();
            }


            //Uninstall the UI TImer
            if (_uiTimer != null)
            {
                _uiTimer.Stop();
            }

            // Protected-view files are closed while _requestClosePVTimer is still running; that
            // timer is stopped only afterwards.
            CloseProtectedFiles();

            if (_requestClosePVTimer != null)
            {
                _requestClosePVTimer.Stop();
            }

            // we need to clean up non-worksite document in the list as well
            _applicationHelper.OnBeginShutdown();
            OnHandlingPendingFiles(true);

            // Put code here that will need to be executed when Excel (the host app) shuts-down

            CleanupLeftoutFiles();

            // If worksite sessions are active, they need to be disconnected now.
            UpdateConnectedSessions();

            // If the command manager is operating in server mode, signout the current user
            // so that the consquent attempt to connect to that server will fail and
            // cause the user to be prompted for the user-id and password.
            if (_enumApplicationMode == Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.wsOperateNewInstance)
            {
                // Only new-instance mode reaches this block. If no OnWSDisconnect event is
                // configured, shutdown ends here without a server disconnect.
                Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent wsEvent = null;
                wsEvent = _wsEvents.ItemByWorkSiteId("OnWSDisconnect");
                if (wsEvent == null)
                {
                    return;
                }

                try
                {
                    // Can call the LogOut function for the current user
                    object instance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                    // An object that is not an IWSSession ends shutdown quietly, without any
                    // dialog.
                    if (!(instance is Com.weldaVo.WorkSiteAddinInterfaces.IWSSession))
                    {
                        return;
                    }

                    Com.weldaVo.WorkSiteAddinInterfaces.IWSSession pWSSession = instance as Com.weldaVo.WorkSiteAddinInterfaces.IWSSession;
                    if (pWSSession != null)
                    {
                        pWSSession.WSCache = g_GlobalCache;
                        pWSSession.ParentWindowHandle = _miscUtils.GetHWnd();
                        pWSSession.ApplicationObject = applicationObject;
                        // Check if it's connected (the UI for Terminate might be up).
                        if (pWSSession.IsConnected)
                        {
                            // DisconnectServer is called only for a session that reports
                            // IsConnected; bFound is passed by reference and is not examined
                            // afterwards.
                            bool bFound = false;
                            pWSSession.DisconnectServer(ref bFound);
                        }
                    }
                }
                catch (Exception E)
                {
                    string strTraceInfo = string.Empty;
                    LogHelper.PublishException(ExceptionType.tagSysException, E, strTraceInfo);

                    // Failures while disconnecting are logged and then shown in a themed dialog
                    // with the exception type, message and full stack trace.
                    string idsshut = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_BEGINSHUTDOWN;
                    using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                    {
                        Com.weldaVo.WorkSiteLib.WSMessageBox.Show(idsshut + System.Environment.NewLine, E.GetType().ToString() + System.Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                    }
                }
            }
        }

        /// <summary>
        /// Releases everything tied to the host connection. Cost recovery is uninstalled only when
        /// _miscUtils reports it enabled. Object and cache cleanup come before the Office document
        /// add-in is uninstalled. The application helper and the extensibility sink are released
        /// last, each only when present.
        /// </summary>
        internal virtual void OnDisconnection()
        {

            if (_miscUtils.IsCostRecoveryEnabled())
            {
                _miscUtils.UnInstallCostRecoveryModule();
            }

            CleanupAllObjects();
            // Afterwards g_GlobalCache is null, so a later InitializeGlobalCaching call creates a
            // fresh cache.
            CleanupGlobalCaching();
            // uninstall only if you had installed in OnStartupComplete
            UninstallOfficeDocumentAddin();

            if (_applicationHelper != null)
                _applicationHelper.OnDisconnection();
            if (g_objWSExtensibilityPlus != null)
            {
                ((Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibility1)g_objWSExtensibilityPlus).UnSetSink();
            }
        }

        #endregion

        #region Define for Outside Caller
        /// <summary>
        /// Loads configuration into _wsOptions, _wsCombarGroups, _wsEvents and _wsProfuctInfo, then
        /// hands the options, events and integration mode to _miscUtils. The two try blocks are
        /// independent. A failure while naming the application is logged and loading still
        /// proceeds. A failure in the second block is logged and leaves whichever fields were
        /// already set.
        /// </summary>
        internal virtual void InitializeConfigManager()
        {
            try
            {
                if (_applicationHelper != null)
                {
                    _applicationHelper.SetupAppConnector(this);
                }
                // The application name from the helper is stored on the config manager before any
                // configuration file is read.
                g_configMgr.ApplicationName = _applicationHelper.GetApplicationName();
                if (g_configMgr.ApplicationName == null)
                {
                    LogHelper.Debug("WSCommandManager.InitializeConfigManager ApplicationName is null");
                }
                else
                {
                    LogHelper.Debug("WSCommandManager.InitializeConfigManager ApplicationName " + g_configMgr.ApplicationName);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("WSCommandManager.InitializeConfigManager " + e.Message);
            }

            try
            {
                string strConfigXML = null;

                if (_miscUtils != null)
                {

                    // The integration mode is decided first because it chooses which configuration
                    // file, on disk or embedded, is picked later.
                    if (_miscUtils.IsPassiveMode())
                        g_IntegrationMode = EnumIntegrationMode.wsPassiveMode;
                    else
                        g_IntegrationMode = EnumIntegrationMode.wsActiveMode;

                    // A trailing backslash is added only when missing, then config\ is appended;
                    // for an install path X the result is X\config\.
                    String strConfigDir = _miscUtils.GetInstallPath();
                    if (strConfigDir != null && strConfigDir.Length > 0)
                    {
                        if (strConfigDir.Length > 0 && strConfigDir.LastIndexOf('\\') != strConfigDir.Length - 1)
                        {
                            strConfigDir += "\\";
                        }
                        strConfigDir += "config\\";
                    }
                    strConfigXML = strConfigDir + strConfigXML;
                }

                //Need to load all the menu toolbars   
                if (strConfigXML == null || !File.Exists(strConfigXML))
                {
                    String strInstallPath = null;
                    if (_miscUtils != null)
                    {
                        strInstallPath = _miscUtils.GetInstallPath();
                        if (strInstallPath == null || strInstallPath.Length == 0)
                        {
                            return;
                        }
                        else
                        {
                            if (strInstallPath.LastIndexOf('\\') != strInstallPath.Length - 1)
                            {
                                strInstallPath += "\\";
                            }
                            // The add-in folder is the install path plus KEY_INSTALL_OFFICE_PATH,
                            // each made to end in a backslash, so the file names below can be
                            // appended directly.
                            string strOfficeAddinsPath = strInstallPath + KEY_INSTALL_OFFICE_PATH;
                            if (strOfficeAddinsPath.LastIndexOf('\\') != strOfficeAddinsPath.Length - 1)
                            {
                                strOfficeAddinsPath += "\\";
                            }
                            //Check for newer version of config file first, or if the addin is using a Ribbon
                            if (_applicationHelper.IsRibbonControl())
                            {
                                if (File.Exists(strOfficeAddinsPath.ToString() + "config\\WSOfficeAddinsConfig.xml"))
                                    strConfigXML = strOfficeAddinsPath.ToString() + "config\\WSOfficeAddinsConfig.xml";
                            }
                            else if (g_IntegrationMode == EnumIntegrationMode.wsPassiveMode && File.Exists(strOfficeAddinsPath.ToString() + "config\\WSOfficeAddinsConfig-PassiveMode.xml"))
                                strConfigXML = strOfficeAddinsPath + "config\\WSOfficeAddinsConfig-PassiveMode.xml";
                            //Check for existing file in update 1
                            else if (File.Exists(strOfficeAddinsPath.ToString() + "config\\WSOfficeAddinsConfig-ActiveMode.xml"))
                                strConfigXML = strOfficeAddinsPath + "config\\WSOfficeAddinsConfig-ActiveMode.xml";
                            //Check for existing file in GA/TP
                            else if (File.Exists(strOfficeAddinsPath.ToString() + "config\\WSOfficeAddinsConfig.xml"))
                                strConfigXML = strOfficeAddinsPath.ToString() + "config\\WSOfficeAddinsConfig.xml";
                            //Default as embedded Config file.
                            else
                            {
                                strConfigXML = "";
                            }
                        }
                    }

                }

                // A non-empty path is loaded by file name. When it yields no options, they come
                // from the registry through RegMgr, which is created once and kept in g_RegMgr.
                if (strConfigXML != null && strConfigXML.Length > 0)
                {
                    g_configMgr.ConfigFileName = strConfigXML;
                    g_configMgr.RetrieveConfigInformation();
                    _wsOptions = (WSOptions)g_configMgr.GetWSOptions();
                    if (_wsOptions == null || _wsOptions.Count == 0)
                    {
                        if (g_RegMgr == null)
                            g_RegMgr = new RegMgr();
                        _wsOptions = g_RegMgr.RegWSOptions;
                    }
                    _wsCombarGroups = (WSCommandGroups)g_configMgr.GetWSCommandGroups();
                    _wsEvents = (WSEvents)g_configMgr.GetWSEvents();
                    _wsProfuctInfo = (WSProductInfo)g_configMgr.GetProductInfo();
                }

                //Only load the embedded config file if not loaded from the config folder
                if (_wsEvents == null || _wsEvents.Count == 0)
                {
                    if (_wsCombarGroups == null || _wsCombarGroups.Count == 0)
                    {
                        Stream streamXml;
                        // Ribbon hosts use the embedded WSOfficeAddinsConfig.xml, and other hosts
                        // use the passive- or active-mode resource according to g_IntegrationMode.
                        // A missing resource returns without updating _miscUtils.
                        if (_applicationHelper.IsRibbonControl())
                            streamXml = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Com.weldaVo.WorkSiteOfficeAddins.Configs.WSOfficeAddinsConfig.xml");
                        else
                            streamXml = g_IntegrationMode == EnumIntegrationMode.wsPassiveMode
                                ? System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Com.weldaVo.WorkSiteOfficeAddins.Configs.WSOfficeAddinsConfig-PassiveMode.xml")
                                : System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Com.weldaVo.WorkSiteOfficeAddins.Configs.WSOfficeAddinsConfig-ActiveMode.xml");

                        if (streamXml == null)
                            return;

                        // Loading from an XmlDocument mirrors the file-based path above, including
                        // the registry fallback when no options are found.
                        System.Xml.XmlDocument configXml = new System.Xml.XmlDocument();
                        configXml.Load(streamXml);
                        streamXml.Close();
                        g_configMgr.XmlConfigFile = configXml;
                        g_configMgr.RetrieveConfigInformation();
                        _wsOptions = (WSOptions)g_configMgr.GetWSOptions();
                        if (_wsOptions == null || _wsOptions.Count == 0)
                        {
                            if (g_RegMgr == null)
                                g_RegMgr = new RegMgr();
                            _wsOptions = g_RegMgr.RegWSOptions;
                        }
                        _wsCombarGroups = (WSCommandGroups)g_configMgr.GetWSCommandGroups();
                        _wsEvents = (WSEvents)g_configMgr.GetWSEvents();
                        _wsProfuctInfo = (WSProductInfo)g_configMgr.GetProductInfo();
                    }
                }

                // These calls run after either the file or the embedded configuration was loaded,
                // so _miscUtils receives the final options and events.
                _miscUtils.SetIntegrationMode(g_IntegrationMode);

                if (_wsOptions != null)
                    _miscUtils.SetWSOptions(_wsOptions);

                if (_wsEvents != null)
                    _miscUtils.SetWSEvents(_wsEvents);

                // The DMS object comes from the shared application instance, and the extensibility
                // context is set right after it.
                g_objWSExtensibility.DMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;
                ExtensibilitySetDMSContext();

                // The no-zero-byte-creation setting is read once here and cached in the field.
                _bNoZeroByteCreation = GetNoZeroByteCreation();

            }
            catch (Exception e)
            {
                LogHelper.Error("WSCommandManager.InitializeConfigManager 2 " + e.Message);
            }

            LogHelper.Debug("WSCommandManager.InitializeConfigManager end");
        }

        /// <summary>
        /// Creates the shared cache only when none exists, so repeated calls keep the same
        /// instance; handlers receive it through their WSCache property.
        /// </summary>
        internal virtual void InitializeGlobalCaching()
        {
            if (g_GlobalCache == null)
                g_GlobalCache = new Com.weldaVo.WorkSiteAddinInterfaces.WSCache(KEY_GLOBAL_CACHE);
        }

        /// <summary>
        /// Clears the entries under KEY_GLOBAL_CACHE and drops the reference; with a null cache the
        /// call does nothing, so a second call has no effect.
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

        #endregion

        /// <summary>
        /// Looks up the OnWSFileClose event and stores its handler in _wsFileCloseHandler. If the
        /// event is missing or the created object is not an IWSFileCloseHandler, the field keeps
        /// its previous value, and a null field is only logged. Failures are logged and shown in a
        /// themed error dialog.
        /// </summary>
        protected virtual void InitFileCloseHandler()
        {
            // WS_EVENT TAG="OnWSFileClose"
            try
            {
                Com.weldaVo.WorkSiteAddinInterfaces.IWSEvent onWSFileClose = _wsEvents.ItemByWorkSiteId("OnWSFileClose");
                if (onWSFileClose != null)
                {
                    object instance = _miscUtils.CreateInstance(onWSFileClose.AssemblyName, onWSFileClose.OnAction, false);
                    if (instance is Com.weldaVo.WorkSiteAddinInterfaces.IWSFileCloseHandler)
                    {
                        _wsFileCloseHandler = instance as Com.weldaVo.WorkSiteAddinInterfaces.IWSFileCloseHandler;
                    }

                    if (_wsFileCloseHandler == null)
                    {
                        LogHelper.Debug("_wsFileCloseHandler == null");
                    }
                }
            }
            catch (Exception E)
            {
                string strTraceInfo = string.Empty;
                LogHelper.PublishException(ExceptionType.tagSysException, E, strTraceInfo);

                string iditem = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_INITFILECLOSEHANDLER;
                // set darkmodetheming so that the msg box will show with dark theme
                using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(iditem + System.Environment.NewLine, E.GetType().ToString() + System.Environment.NewLine + E.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(E));
                }
            }
        }

        /// <summary>
        /// Walks the groups in index order. Toolbar groups go to SetupToolbarGroup and menu groups
        /// go to SetupCommandGroup, which calls back here for nested groups. The method returns
        /// false only for a null collection. A menu group that yields no control stops processing
        /// of the remaining groups, yet the result is still true.
        /// </summary>
        protected virtual bool SetupCommandbarGroups(Microsoft.Office.Core.CommandBarPopup cmdBar, Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroups wsGroups)
        {
            if (wsGroups == null)
            {
                return false;
            }

            for (int i = 0; i < wsGroups.Count; i++)
            {
                Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup wsGroup = (Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup)wsGroups.ItemByIndex(i);
                // A set IdMso sends a group down the menu path even when CommandbarId is also set.
                if ((wsGroup.CommandbarId != null) && (wsGroup.IdMso == null))
                {
                    // if the CommandbarId attribute is set, its toolbar button group
                    SetupToolbarGroup(wsGroup);
                }
                else
                {
                    // otherwise it is a menu button group
                    if (SetupCommandGroup(cmdBar, wsGroup) == null)
                    {
                        // In ribbon hosts SetupCommandGroup always returns null, so this loop ends
                        // at the first menu group.
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null when the group has no CommandbarId or the host uses the ribbon. Otherwise
        /// it gets or creates the named toolbar, records the group id in m_OffCommandBars and adds
        /// the group's buttons. A null toolbar is returned as it is, with nothing recorded.
        /// </summary>
        protected virtual Microsoft.Office.Core.CommandBar SetupToolbarGroup(Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup wsGroup)
        {
            if (wsGroup.CommandbarId == null)
            {
                return null;
            }

            // Don't even need to process that if we are inside the Ribbon UI environment
            if (_applicationHelper.IsRibbonControl())
                return null;

            Microsoft.Office.Core.CommandBar cmdBar = _cmdBarHelper.GetOrCreateToolbar(wsGroup.CommandbarId);

            if (cmdBar != null)
            {
                if (wsGroup.Id != null)
                    m_OffCommandBars.Add(wsGroup.Id);

                WSCommandButtons wsButtons = (WSCommandButtons)wsGroup.WSCommandButtons;
                if (wsButtons != null)
                {
                    SetupToolbarButtonGroup(cmdBar, wsButtons);
                }
            }
            return cmdBar;
        }

        /// <summary>
        /// Gets or creates the popup for the group under cmdBar and records its id in
        /// m_OffCmdPopups. Nested groups are set up through SetupCommandbarGroups before the
        /// group's own buttons; a null popup is returned without any of this.
        /// </summary>
        protected virtual Microsoft.Office.Core.CommandBarControl SetupCommandGroup(Microsoft.Office.Core.CommandBarPopup cmdBar, Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup wsGroup)
        {

            // Don't even need to process that if we are inside the Ribbon UI environment
            if (_applicationHelper.IsRibbonControl())
                return null;

            // retrieve the CommandBar for this group
            Microsoft.Office.Core.CommandBarPopup cmdBarGroup = _cmdBarHelper.GetorCreateCommandBar(cmdBar, wsGroup, false);

            if (cmdBarGroup != null)
            {

                if (wsGroup.Id != null)
                    m_OffCmdPopups.Add(wsGroup.Id);

                WSCommandGroups wsGroups = (WSCommandGroups)wsGroup.WSCommandGroups;
                WSCommandButtons wsButtons = (WSCommandButtons)wsGroup.WSCommandButtons;

                if (wsGroups != null)
                {
                    SetupCommandbarGroups(cmdBarGroup, wsGroups);
                }

                if (wsButtons != null)
                {
                    SetupCommandBarButtons(cmdBarGroup, wsButtons);
                }
            }
            return cmdBarGroup;
        }

        /// <summary>
        /// In ribbon hosts the ribbon is invalidated so Office re-queries control state, and
        /// nothing else runs. Otherwise each button whose id is in m_OffCmdButtons and that has no
        /// IdMso is refreshed from its handler object. Pre- and post-change extensibility events
        /// surround the work, and errors from those events are ignored so the refresh still
        /// happens.
        /// </summary>
        protected virtual void UpdateCommandButtonsOnStatusChange()
        {
            if (_applicationHelper.IsRibbonControl())
            {
                if (_wsRibbon != null)
                    _wsRibbon.Invalidate();

                return;
            }
            Microsoft.Office.Core.CommandBarButton cmdBtn = null;
            object dI = null;
            try
            {
                GetWSExtensibility().FireApplicationMenuPreChange();
            }
            catch { ; }
            try
            {
                bool bOpInContainer = _applicationHelper.IsOperatingInsideOtherContainer();

                // Groups are updated before the individual buttons, starting from a null parent.
                UpdateCommandbarGroups(null, _wsCombarGroups);

                // Each break in this loop stops it entirely, so a null button, a missing control
                // or a missing cache leaves every later button unrefreshed.
                for (int i = 0; i < m_wsCombarButtons.Count; i++)
                {
                    Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandButton wsCmdButton = m_wsCombarButtons.ItemByIndex(i) as Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandButton;
                    if (wsCmdButton == null)
                    {
                        break;
                    }

                    cmdBtn = null;

                    if ((wsCmdButton.IdMso == null) && (wsCmdButton.Id != null) && ((m_OffCmdButtons.Contains(wsCmdButton.Id))))
                    {
                        cmdBtn = (Microsoft.Office.Core.CommandBarButton)_cmdBarHelper.GetCommandBarControl(wsCmdButton);
                        if (cmdBtn == null)
                        {
                            break;
                        }

                        // Inside another container every managed button is hidden and its handler
                        // is not consulted.
                        if (bOpInContainer)
                        {
                            cmdBtn.Visible = false;
                        }
                        else
                        {
                            Hashtable cache = _miscUtils.GetCachedInstance();
                            if (cache == null)
                            {
                                break;
                            }

                            if ((wsCmdButton.OnAction != null) && (wsCmdButton.OnAction.Length > 0))
                            {
                                // A handler is created the first time its OnAction key is missing
                                // from the cache. The event subscriptions below happen only then,
                                // so each cached handler is subscribed once.
                                if (!cache.Contains(wsCmdButton.OnAction))
                                {
                                    _miscUtils.CreateInstance(wsCmdButton.AssemblyName != null ? wsCmdButton.AssemblyName : wsCmdButton.Parent.AssemblyName, wsCmdButton.OnAction, false);
                                    cache = _miscUtils.GetCachedInstance();
                                    if (cache != null && cache[wsCmdButton.OnAction] != null)
                                    {
                                        // WS_TRACE TAG="BEFORE ADD ONSTATUSCHANGED WITH OUR EVENT"
                                        Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandNotifications cmdNotif = cache[wsCmdButton.OnAction] as Com.weldaVo.WorkSiteAddinInterfaces.IWSCommandNotifications;
                                        if (cmdNotif != null)
                                        {
                                            cmdNotif.OnStatusChanged += new System.EventHandler(OnStatusChanged);
                                            // WS_TRACE TAG="AFTER ADD ONSTATUSCHANGED WITH OUR EVENT"

                                            // WS_TRACE TAG="BEFORE ADD ONSnapCONNECT WITH OUR EVENT"
                                            cmdNotif.OnSnapConnect += new System.EventHandler(OnSnapConnect);
                                            // WS_TRACE TAG="AFTER ADD ONSNAPCONNECT WITH OUR EVENT"
                                        }
                                    }
                                }

                                dI = cache[wsCmdButton.OnAction];
                                if (dI != null)
                                {
                                    // A cached object that is not an IWSBaseInterface only makes
                                    // the button visible, leaving its enabled state and caption as
                                    // they were.
                                    if (!(dI is Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface))
                                    {
                                        cmdBtn.Visible = true;
                                        continue;
                                    }

                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface wsBase = dI as Com.weldaVo.WorkSiteAddinInterfaces.IWSBaseInterface;
                                    if (wsBase != null)
                                    {
                                        // The handler receives the current context and has
                                        // StatusChanged set to true before its Caption, Enabled
                                        // and Visible values are read.
                                        wsBase.ApplicationObject = applicationObject;
                                        // Replace it with the actual name from the config file
                                        wsBase.ApplicationName = _applicationHelper.GetApplicationName();
                                        wsBase.WSCache = g_GlobalCache;
                                        wsBase.ParentWindowHandle = _miscUtils.GetHWnd();
                                        wsBase.StatusChanged = true;
                                        wsBase.WSOptions = _wsOptions;
                                        wsBase.ApplicationMode = _enumApplicationMode;

                                        try
                                        {
                                            if (bOpInContainer)
                                            {
                                                cmdBtn.Visible = false;
                                            }
                                            else
                                            {
                                                if (wsBase.Caption != null)
                                                {
                                                    // The tooltip drops ampersands, which mark the
                                                    // access key in an Office caption; a caption "&Save"
                                                    // gives the tooltip "Save" while the caption keeps
                                                    // "&Save".
                                                    cmdBtn.TooltipText = wsBase.Caption.Replace("&", "");
                                                    cmdBtn.Caption = wsBase.Caption;
                                                }
                                                Com.weldaVo.WorkSiteAddinInterfaces.WSFile wsfile = null;
                                                // The active document is fetched into wsfile by
                                                // reference and handed to whichever handler type
                                                // matches below.
                                                _applicationHelper.GetActiveDocumentFullName(ref wsfile);

                                                // The type tests run in order, so an object
                                                // implementing several interfaces is treated as the
                                                // first match. The final branch covers any other
                                                // base handler, and mail merge objects there also
                                                // receive this manager and the Word application.
                                                if (dI is Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler)
                                                {
                                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler wsFileHandler = dI as Com.weldaVo.WorkSiteAddinInterfaces.IWSFileHandler;
                                                    if (wsFileHandler != null)
                                                    {
                                                        wsFileHandler.ActiveFile = wsfile;
                                                        cmdBtn.Enabled = wsFileHandler.Enabled;
                                                        cmdBtn.Visible = wsFileHandler.Visible;
                                                    }
                                                }
                                                else if (dI is Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument)
                                                {
                                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument wsCheckin = dI as Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument;
                                                    if (wsCheckin != null)
                                                    {
                                                        wsCheckin.ActiveFile = wsfile;
                                                        cmdBtn.Enabled = wsCheckin.Enabled;
                                                        cmdBtn.Visible = wsCheckin.Visible;
                                                    }
                                                }
                                                else if (dI is Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter)
                                                {
                                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter wsFooter = dI as Com.weldaVo.WorkSiteAddinInterfaces.IWSFooter;
                                                    wsFooter.ActiveFile = wsfile;
                                                    cmdBtn.Enabled = wsFooter.Enabled;
                                                    cmdBtn.Visible = wsFooter.Visible;
                                                }
                                                else if (dI is Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler)
                                                {
                                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler wsFilesHandler = dI as Com.weldaVo.WorkSiteAddinInterfaces.IWSFilesHandler;
                                                    if (wsFilesHandler != null)
                                                    {
                                                        wsFilesHandler.ActiveFile = wsfile;
                                                        cmdBtn.Enabled = wsFilesHandler.Enabled;
                                                        cmdBtn.Visible = wsFilesHandler.Visible;
                                                    }
                                                }
                                                else
                                                {
                                                    WSMailMerge wsMailMerge = dI as WSMailMerge;
                                                    if (wsMailMerge != null)
                                                    {
                                                        wsMailMerge.WSCommandManager = this;
                                                        wsMailMerge.WordApplication = wordApplication;
                                                    }
                                                    cmdBtn.Enabled = wsBase.Enabled;
                                                    cmdBtn.Visible = wsBase.Visible;
                                                }
                                            }
                                        }
                                        catch { ; }

                                        wsBase = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors outside the per-button block are logged as warnings and end the refresh,
                // but the post-change event below still fires.
                _logEvent.LogWarningEvent(e.ToString());
            }

            try
            {
                GetWSExtensibility().FireApplicationMenuPostChange();
            }
            catch { ; }
        }

        /// <summary>
        /// Sets the visibility of the email toolbar looked up by name, and of tagged items under
        /// one Menu Bar popup, to match whether the host is operating inside another container.
        /// Ribbon hosts return at once. Every error is swallowed, leaving visibility as far as it
        /// had been set.
        /// </summary>
        internal virtual void UpdateOutlookMenubarOnStatusChange()
        {
            //Outlook 2010 currently has no way to customize the menubar, or planned
            //Outlook 2013 does support Ribbon menus
            if (_applicationHelper.IsRibbonControl())
                return;

            bool bOpInContainer = _applicationHelper.IsOperatingInsideOtherContainer();

            try
            {
                Microsoft.Office.Core.CommandBar emailToolbar = _cmdBarHelper.GetCommandBar("WorkSite Email Toolbar");
                if (emailToolbar != null)
                {

                    // The toolbar is shown only inside another container, the reverse of the
                    // command buttons that UpdateCommandButtonsOnStatusChange hides in that case.
                    emailToolbar.Visible = bOpInContainer;

                    //Get Menubar
                    Microsoft.Office.Core.CommandBar cmdBar = _cmdBarHelper.GetCommandBar("Menu Bar");
                    // Without the menu bar, the method ends after setting the toolbar's
                    // visibility.
                    if (cmdBar == null)
                        return;

                    Object oMissing = System.Type.Missing;
                    object oID = "30005";
                    Microsoft.Office.Core.CommandBarPopup cmdBarAttch = null;
                    string sTag = "WorkSiteAttachmentTag";

                    // The popup is looked up by control id through the Controls indexer first. If
                    // that throws, FindControl is tried on the bar, and a second failure leaves
                    // cmdBarAttch null so the item loop is skipped.
                    try
                    {
                        cmdBarAttch = (Microsoft.Office.Core.CommandBarPopup)cmdBar.Controls[oID];
                    }
                    catch
                    {
                        try
                        {
                            //Try another approach.
                            cmdBarAttch = (Microsoft.Office.Core.CommandBarPopup)cmdBar.Controls.Parent.FindControl(oMissing, oID, null, oMissing, oMissing);
                        }
                        catch { }

                    }

                    if ((cmdBarAttch != null))
                    {
                        try
                        {
                            //Now it seems the code does not need specific names, it just needs
                            //to return all sub items and compare
                            Microsoft.Office.Core.CommandBarButton cmdBtnTest = null;
                            // Office command bar control collections are indexed from 1, so the
                            // loop runs from 1 to Count inclusive; any control whose Tag contains
                            // sTag gets the same visibility as the toolbar.
                            for (int nID = 1; nID <= cmdBarAttch.Controls.Count; nID++)
                            {
                                cmdBtnTest = (Microsoft.Office.Core.CommandBarButton)cmdBarAttch.Controls[nID];
                                if (cmdBtnTest != null && cmdBtnTest.Tag != null && cmdBtnTest.Tag.IndexOf(sTag) >= 0)
                                {
                                    cmdBtnTest.Visible = bOpInContainer;
                                }
                            }
                        }
                        catch
                        { }
                    }

                }

            }
            catch { ; }
        }

    }
}
