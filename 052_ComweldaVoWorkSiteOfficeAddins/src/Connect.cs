/*
 * Connects Word, Excel, PowerPoint or Visio to the command manager held in _wsCmdMgr as an Office
 * COM add-in. Office drives it through the IDTExtensibility2 lifecycle, calls GetCustomUI for
 * ribbon XML, and then calls the public ribbon callbacks named in that XML. Almost every callback
 * wraps one delegation to _wsCmdMgr between EnterOfficeEventHandling and LeaveOfficeEventHandling,
 * and logs exceptions instead of rethrowing them. GetCustomUI finds the ribbon XML by probing a
 * fixed chain of file names built from host, mode, coauthoring and Office version, with embedded
 * resources last. A Hashtable keyed by document object holds one properties-bar task pane per
 * document, created through the factory Office hands to CTPFactoryAvailable.
 */
using Extensibility;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using stdole;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using System.Xml;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// The WorkSite Office add-in
    /// </summary>
    [Guid("1F7AD630-EB8F-406e-BC63-FEF68A59C46C")]
    [ProgId("WorkSiteOffice2007Addins.Connect")]
    public class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer
    {
        #region private members

        /// <summary>
        /// Obtained from the command manager in OnConnection. The ribbon file-name builders call
        /// IsPassiveMode and GetInstallPath on it. While it is still null they throw a
        /// NullReferenceException, and the catch in GetCustomUI then turns that into an empty
        /// ribbon string.
        /// </summary>
        MiscUtils _miscUtils = null;
        /// <summary>
        /// The host application object from OnConnection. Its runtime type selects the host name
        /// used in config file names, MiscUtils uses it to pick the Office version strings, and
        /// ComRelease releases it in OnDisconnection.
        /// </summary>
        private object applicationObject;
        /// <summary>
        /// The add-in instance Office passed to OnConnection. It is cast to COMAddIn so its Object
        /// property can publish the extensibility object.
        /// </summary>
        private object addInInstance;
        /// <summary>
        /// Copy of the element at index 1 of the custom array passed to OnConnection.
        /// OnStartupComplete tells the manager true only when this value equals 1.
        /// </summary>
        private int m_nObjectOrInteractive;
        /// <summary>
        /// Created in the constructor only when integration is enabled, and set back to null in
        /// OnDisconnection. For this reason the callbacks test it before EnterOfficeEventHandling
        /// and LeaveOfficeEventHandling.
        /// </summary>
        private WSCommandManager _wsCmdMgr = null;

        private const string ACTIVEMODE_FILE = "-ActiveMode.xml";
        private const string PASSIVEMODE_FILE = "-PassiveMode.xml";

        /// <summary>
        /// Native message windows. _ddeWnd is created only when the host was visible at connection
        /// time. _refreshWnd hands its messages to _wsCmdMgr.CustomWndProc. OnDisconnection
        /// disposes both.
        /// </summary>
        private NativeMethods.CustomWindow _ddeWnd = null;
        private NativeMethods.CustomWindow _refreshWnd = null;

        #region Default customUI xml path and file definitions
        /// <summary>
        /// Host names substituted as {0} into the two file-name formats below. A host that matches
        /// none of them yields an empty name.
        /// </summary>
        private const string WORD_CONFIG_APPLICATION_NAME = "Word";
        private const string EXCEL_CONFIG_APPLICATION_NAME = "Excel";
        private const string POWERPOINT_CONFIG_APPLICATION_NAME = "PowerPoint";
        private const string VISIO_CONFIG_APPLICATION_NAME = "Visio";
        /// <summary>
        /// Names of the embedded XML resources holding the diff rules that convert a legacy config
        /// into the current format. The 16 variant is chosen when MiscUtils.IsOffice2016OrLater
        /// returns true.
        /// </summary>
        private const string TRANSLATION_FILENAME = "Com.weldaVo.WorkSiteOfficeAddins.RibbonConfigTranslation.xml";
        private const string TRANSLATION_FILENAME_16 = "Com.weldaVo.WorkSiteOfficeAddins.RibbonConfigTranslation16.xml";

        /// <summary>
        /// Relative folders appended to the per-user local application data folder and to the
        /// machine-wide common application data folder.
        /// </summary>
        private const string LOCALAPPLICATION_FILEPATH_SUBDIRECTORY = @"Jaldenex\WorkSite\IntegrationCustomUI";
        private const string COMMONAPPLICATION_FILEPATH_SUBDIRECTORY = @"Lorrono\Jaldenex\WorkSite\IntegrationCustomUI";

        /// <summary>
        /// Legacy format: {0} host, {1} mode word, {2} Office version. Word in passive mode with
        /// version "16" gives WordInvolvedCorporateMode16UI.xml. Active mode inserts an empty
        /// string and gives WordInvolvedMode16UI.xml.
        /// </summary>
        private const string OUTRO2K_CONFIGFILENAMEFORMAT = "{0}Involved{1}Mode{2}UI.xml";
        /// <summary>
        /// Current format: {0} host, {1} Office version, {2} mode word. Excel in passive mode with
        /// version "15" gives WSExcelRibbon15-PassiveMode.xml.
        /// </summary>
        private const string WSO27_CONFIGFILENAMEFORMAT = "WS{0}Ribbon{1}-{2}Mode.xml";
        private const string OUTRO2K_PASSIVEMODE = "Corporate";
        private const string OUTRO2K_ACTIVEMODE = "";
        private const string WSO27_PASSIVEMODE = "Passive";
        private const string WSO27_ACTIVEMODE = "Active";
        /// <summary>
        /// Legacy replaces Active in the current-format name when coauthoring is not installed.
        /// CoAuthoring is prefixed to the mode word only in the default name built by
        /// ConstructDefaultRibbonConfigFileName.
        /// </summary>
        private const string WSO27_LEGACYMODE = "Legacy";
        private const string WSO27_COAUTHORING = "CoAuthoring";
        private const string OFFICE_OUTRO2KVERSION = "15"; // was "10", then "14" for Office 2010, changed to "15" for Office 2013
        /// <summary>
        /// Each pair is chosen by MiscUtils.IsOffice2016OrLater: the "16" strings when it returns
        /// true, the other strings otherwise.
        /// </summary>
        private const string OFFICE_OUTRO2KVERSION_16 = "16";
        private const string OFFICE_WS027VERSION = "15"; // was "14" for Office 2010, changed to "15" for Office 2013
        private const string OFFICE_WS027VERSION_16 = "16";
        #endregion
        /// <summary>
        /// Factory Office delivers through CTPFactoryAvailable. ShowWorksiteProperties throws while
        /// it is still null.
        /// </summary>
        private ICTPFactory preservedCTPFactoryInst;
        /// <summary>
        /// The ribbon control that last opened the properties bar. ctrl_EditPropertiesClicked
        /// replays its action through the command manager.
        /// </summary>
        private IRibbonControl ribbonControlProperties;
        /// <summary>
        /// Holds the result of SetApplicatioObject in OnConnection. When it is false, OnConnection
        /// stops early and OnStartupComplete skips the manager's startup calls.
        /// </summary>
        private bool _bIsAddinSupported = true;
        /// <summary>
        /// Values are CustomTaskPane objects keyed by the document object. Hashtable rejects a null
        /// key with ArgumentNullException, so the document object must not be null.
        /// </summary>
        private Hashtable ctpBars = new Hashtable();
        /// <summary>
        /// Read once in the constructor. When it is false, the manager is never created and every
        /// lifecycle method skips its work.
        /// </summary>
        private bool _bIntegrationEnabled = true;

        // refer http://msdn.microsoft.com/en-us/library/aa159923.aspx on the parameters and how to trap error when Addin fails to load
        #endregion

        #region  Constructor
        public Connect()
        {
            // The integration switch is checked before anything else, so a disabled integration
            // never creates the command manager.
            LogHelper.TraceEnter();
            _bIntegrationEnabled = RegMgr.IsIntegrationEnabled();
            if (_bIntegrationEnabled)
            {
                // Placeholder only; OnConnection overwrites it with the value from the custom
                // array.
                m_nObjectOrInteractive = 0;
                _wsCmdMgr = AddinsFactory.NewWSCommandManager();
                addInInstance = null;
                applicationObject = null;
            }
            LogHelper.TraceExit();
        }
        #endregion

        #region Connection management events (Dis/Connected on/off)

        /// <summary>
        /// On Connection to MS Office for the Addin.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="connectMode"></param>
        /// <param name="addInInst"></param>
        /// <param name="custom"></param>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            LogHelper.TraceEnter(string.Format("connectMode: {0}", connectMode));
            try
            {
                // Setup runs only when Office supplied the custom array and integration is
                // enabled. Otherwise the add-in loads but stays inert, and its callbacks find
                // _wsCmdMgr null.
                if (custom != null
                    && _bIntegrationEnabled
                    )
                {
                    applicationObject = application;
                    addInInstance = addInInst;
                    // `as` yields null when the instance is not a COMAddIn. The manager receives
                    // the reference by ref.
                    COMAddIn com = addInInstance as COMAddIn;
                    // The assignment inside the condition records the support state for later
                    // callbacks. When the manager rejects the host, the method returns before
                    // _miscUtils, the windows, the published object and the event handlers are set
                    // up.
                    if (!(_bIsAddinSupported = _wsCmdMgr.SetApplicatioObject(application, ref com)))
                    {
                        return;
                    }
                    _miscUtils = _wsCmdMgr.GetMiscUtils();

                    // A host that is not visible, such as one started only for automation, gets no
                    // DDE window.
                    if (_wsCmdMgr.IsApplicationVisible())
                    {
                        _ddeWnd = new NativeMethods.CustomWindow("weldaVo_DDE_WndClass");
                    }

                    _wsCmdMgr.InitializeConfigManager();

                    // The refresh window takes its name from the manager, and every message it
                    // receives is passed to _wsCmdMgr.CustomWndProc.
                    string wndName = _wsCmdMgr.GetRefreshWindowName();
                    _refreshWnd = new NativeMethods.CustomWindow(wndName,
                                    new NativeMethods.WndProc(_wsCmdMgr.CustomWndProc));

                    // Setting COMAddIn.Object publishes an object that other automation code can
                    // reach through the host's COMAddIns collection. The INTEGRATION option read
                    // by WS85SP3U1iManExtensibilityCompatible chooses between GetWSExtensibility
                    // and GetWSExtensibilityPlus.
                    if (WS85SP3U1iManExtensibilityCompatible())
                    {
                        com.Object = _wsCmdMgr.GetWSExtensibility();
                    }
                    else
                    {
                        com.Object = _wsCmdMgr.GetWSExtensibilityPlus();
                    }

                    // Array.GetValue(1) reads the element at index 1. If the array has no such
                    // index it throws IndexOutOfRangeException, which the catch below logs as
                    // fatal, and the event handlers are then not attached.
                    m_nObjectOrInteractive = (int)custom.GetValue(1);
                    // Office calls OnStartupComplete itself only for add-ins loaded while the host
                    // starts. When the add-in is loaded later, the call is made here so the
                    // manager's startup work still runs.
                    if (connectMode != ext_ConnectMode.ext_cm_Startup &&
                        connectMode != ext_ConnectMode.ext_cm_External)
                    {
                        OnStartupComplete(ref custom);
                    }

                    // Subscribed last, after the manager is fully set up. The manager raises these
                    // events per document to delete or switch the panes in ctpBars.
                    _wsCmdMgr.GetWSPropertiesBarEvent().DestroyWorksitePropertiesBarEvent += DestroyWorksitePropertiesBarEvent;
                    _wsCmdMgr.GetWSPropertiesBarEvent().ActivateWorksitePropertiesBarEvent += ActivateWorksitePropertiesBarEvent;
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
            LogHelper.TraceExit();
        }
        /// <summary>
        /// Releases a COM wrapper and swallows any exception the release throws, so disconnection
        /// continues even when the object cannot be released.
        /// </summary>
        private void ComRelease(object o)
        {
            try
            {
                Marshal.ReleaseComObject(o);
            }
            catch
            {
            }
            finally
            {
                o = null;
            }
        }
        /// <summary>
        /// Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.
        /// </summary>
        /// <param name="disconnectMode"></param>
        /// <param name="custom"></param>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            LogHelper.TraceEnter(string.Format("disconnectMode: {0}", disconnectMode));
            try
            {
                if (_bIntegrationEnabled)
                {
                    // destroy objects associated with DDE
                    if (_ddeWnd != null)
                    {
                        _ddeWnd.Dispose();
                    }
                    if (_refreshWnd != null)
                    {
                        _refreshWnd.Dispose();
                    }

                    // Office calls OnBeginShutdown only when the host itself shuts down. For any
                    // other disconnect it is invoked here, so the manager still gets its shutdown
                    // step before its disconnect step.
                    if (disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
                    {
                        OnBeginShutdown(ref custom);
                    }

                    // Order matters: the manager's shutdown and disconnect run before the
                    // reference is dropped. After this point, a callback that reaches _wsCmdMgr
                    // inside its try throws, logs and returns its default value.
                    _wsCmdMgr.OnDisconnection();
                    _wsCmdMgr = null;
                    // The host object is released only after the manager has been disconnected.
                    ComRelease(applicationObject);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Not needed for Add-in to work
        /// </summary>
        /// <param name="custom"></param>
        public void OnAddInsUpdate(ref Array custom)
        {
        }

        /// <summary>
        /// On start up completion of the 'host' office application, after the initial load of the addins.
        /// </summary>
        /// <param name="custom"></param>
        public void OnStartupComplete(ref Array custom)
        {
            LogHelper.TraceEnter();
            try
            {
                // Both flags must be true. A host rejected in OnConnection skips the manager's
                // startup calls even though Office still raises this event.
                if (_bIntegrationEnabled && _bIsAddinSupported)
                {
                    _wsCmdMgr.OnApplicatoinStartup();

                    // The bool tells the manager whether the custom array value stored in
                    // OnConnection was 1.
                    _wsCmdMgr.OnStartupComplete(
                        m_nObjectOrInteractive == 1
                        );
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Notification that the 'host' office application is being unloaded, before the initial unloading of the host's addins.
        /// </summary>
        /// <param name="custom"></param>
        public void OnBeginShutdown(ref Array custom)
        {
            LogHelper.TraceEnter();
            try
            {
                // clean up associated stuff
                if (_bIntegrationEnabled && null != _wsCmdMgr)
                {
                    _wsCmdMgr.OnBeginShutdown();
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
            LogHelper.TraceExit();
        }

        #endregion
        #region IRibbonExtensibility Members

        /// <summary>
        /// Get the custom UI xml for MS Office to load in the 'host'
        /// </summary>
        /// <param name="RibbonID"></param>
        /// <returns></returns>
        public string GetCustomUI(string RibbonID)
        {
            // Office calls this to get ribbon XML for a RibbonID. The id itself does not affect
            // which file is chosen. Candidate files are probed in a fixed priority order, and the
            // first one that exists is read.
            LogHelper.TraceEnter(string.Format("RibbonID: {0}", RibbonID));

            // Every Office callback in this class brackets its work this way. Leave is called
            // after the try/catch, so it still runs when the body throws.
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Starts empty. If every source is missing or throws, Office receives the empty
            // string.
            string customUI = "";
            try
            {
                string ribbonConfigFileFullPath = null;

                // Each block below runs only while no earlier block found a file, so the order is
                // the priority. The order is: per-user default name; install folder by language;
                // install folder neutral; per-user legacy name; install folder current name by
                // language, then neutral; legacy name converted.
                bool bOpenedConfig = false;
                #region Get the customUI xml to parse

                // Get language specific default customUI
                // Note: default installed path for language specific config files were implemented in 8.3 SP3
                if (!bOpenedConfig)
                {
                    // First choice: the default-named file under the per-user local application
                    // data folder, which takes precedence over anything installed.
                    string localFilepath = ConstructDefaultApplicationRibbonConfigLocalizedFullPath();
                    if (File.Exists(localFilepath))
                    {
                        ribbonConfigFileFullPath = localFilepath;
                        bOpenedConfig = true;
                    }
                }

                // localized file path in program files
                if (!bOpenedConfig)
                {
                    // The language folder is the two-letter ISO code of the current culture, such
                    // as de, placed between the install config folder and the default file name.
                    string programFileSpecificPath = ConstructProgramFilesRibbonConfigPath() +
                        @"\" + CultureInfo.CurrentCulture.TwoLetterISOLanguageName + @"\" + ConstructDefaultRibbonConfigFileName();
                    if (File.Exists(programFileSpecificPath))
                    {
                        ribbonConfigFileFullPath = programFileSpecificPath;
                        bOpenedConfig = true;
                    }
                }
                // fallback to default
                if (!bOpenedConfig)
                {
                    // Same default file name without the language folder.
                    string programFileSpecificPath = ConstructProgramFilesRibbonConfigPath() +
                        @"\" + ConstructDefaultRibbonConfigFileName();
                    if (File.Exists(programFileSpecificPath))
                    {
                        ribbonConfigFileFullPath = programFileSpecificPath;
                        bOpenedConfig = true;
                    }
                }

                //localapplication/IntegrationUI/officeactiveLanguage_WSO27Mode.xml
                if (!bOpenedConfig)
                {
                    // Legacy-format name in the per-user folder. It is read as it is, without
                    // conversion.
                    string o2k_programFileSpecific = ConstructLocalApplicationOUTRO2KRibbonConfigLocalizedFullPath();
                    if (File.Exists(o2k_programFileSpecific))
                    {
                        ribbonConfigFileFullPath = o2k_programFileSpecific;
                        bOpenedConfig = true;
                    }
                }
                // After 8.3 SP1/8.2 SP4
                // programfiles/ language/IntegrationUI/WSO27<office>WSO27Mode.xml
                if (!bOpenedConfig)
                {
                    // Current-format name in the language folder under the install path. Unlike
                    // the default name, it uses Legacy instead of Active when coauthoring is not
                    // installed.
                    string wso27_programFileSpecific = ConstructProgramFilesWSO27RibbonConfigLocalizedFullPath();
                    if (File.Exists(wso27_programFileSpecific))
                    {
                        ribbonConfigFileFullPath = wso27_programFileSpecific;
                        bOpenedConfig = true;
                    }
                }
                // programfiles/IntegrationUI/WSO27<office>WSO27Mode.xml
                if (!bOpenedConfig)
                {
                    // Same current-format name directly in the install config folder.
                    string wso27_programFileSpecific = ConstructProgramFilesWSO27RibbonConfigFullPath();
                    if (File.Exists(wso27_programFileSpecific))
                    {
                        ribbonConfigFileFullPath = wso27_programFileSpecific;
                        bOpenedConfig = true;
                    }
                }

                // Before WSO 27 Beta
                // programfiles/IntegrationUI/<office>Involved<Active||Corporate>ModeUI.xml (Backup of config files of previous version installation)
                if (!bOpenedConfig)
                {
                    // A legacy file under the install path is converted into the current format.
                    // The result is cached under common application data and read from there.
                    string o2k_programFileSpecific = ConstructProgramFilesOUTRO2KRibbonConfigFullPath();
                    if (File.Exists(o2k_programFileSpecific))
                    {
                        string commonAppPath = ConstructCommonApplicationWSO27RibbonConfigFullPath();
                        // Conversion runs when no cached copy exists, or when DateTime.Compare
                        // returns a positive value because the legacy file was written later than
                        // the cached copy. Otherwise the cached copy is reused in the else branch.
                        if (!File.Exists(commonAppPath)
                            || DateTime.Compare(File.GetLastWriteTime(o2k_programFileSpecific), File.GetLastWriteTime(commonAppPath)) > 0
                            )
                        {
                            Stream stream = null;
                            TextReader transReader = null;
                            try
                            {
                                // Apply the customization to the config file
                                String programFileSpecificDir = Path.GetDirectoryName(commonAppPath);
                                // A newly created folder gets an allow rule giving the local Users
                                // group WriteData. AddAccessRule merges the rule into the folder's
                                // existing ACL.
                                if (!Directory.Exists(programFileSpecificDir))
                                {
                                    Directory.CreateDirectory(programFileSpecificDir);
                                    DirectoryInfo dInfo = new DirectoryInfo(programFileSpecificDir);
                                    DirectorySecurity dSecurity = dInfo.GetAccessControl();
                                    FileSystemAccessRule fsAccess = new FileSystemAccessRule(new NTAccount("Users"), FileSystemRights.WriteData, AccessControlType.Allow);
                                    dSecurity.AddAccessRule(fsAccess);
                                    dInfo.SetAccessControl(dSecurity);
                                }
                                XmlDocument existingConfig = new XmlDocument();

                                existingConfig.Load(o2k_programFileSpecific);

                                // The diff rules are loaded from an embedded resource chosen by
                                // Office version. GetManifestResourceStream returns null for a
                                // missing name, and the StreamReader constructor then throws into
                                // the catch below.
                                string transFileName = MiscUtils.IsOffice2016OrLater(applicationObject) ? TRANSLATION_FILENAME_16 : TRANSLATION_FILENAME;
                                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(transFileName);
                                transReader = new StreamReader(stream);
                                string transDiffRulesString = transReader.ReadToEnd();
                                XmlDocument transDiffRules = new XmlDocument();
                                transDiffRules.LoadXml(transDiffRulesString);
                                XMLDiffRuleApplier translator = new XMLDiffRuleApplier(transDiffRules);
                                // The translator receives the legacy XML and its file name. The
                                // translated document overwrites the cached copy, and that cached
                                // path becomes the source that is read.
                                XmlDocument translatedConfig = translator.Translate(existingConfig, Path.GetFileName(o2k_programFileSpecific));
                                translatedConfig.Save(commonAppPath);
                                ribbonConfigFileFullPath = commonAppPath;
                            }
                            catch
                            {
                                // Any failure, such as I/O, access, XML parsing or a missing
                                // resource, clears the path so the embedded defaults below are
                                // used instead.
                                ribbonConfigFileFullPath = null;
                            }
                            finally
                            {
                                if (stream != null)
                                {
                                    stream.Close();
                                }
                            }
                        }
                        else
                        {
                            ribbonConfigFileFullPath = commonAppPath;
                        }
                        // The flag is set whether or not conversion succeeded. The fallback below
                        // depends only on the path being null.
                        bOpenedConfig = true;
                    }
                }


                TextReader textReader = null;
                Stream xmlSource = null;

                // A found or converted file is read from disk. A null path falls through to the
                // compiled-in XML.
                if (ribbonConfigFileFullPath != null)
                {
                    textReader = new StreamReader(ribbonConfigFileFullPath);
                }
                else
                {
                    // Default Compiled - Assemblyfolder/Configs/RUC.xml
                    string defaultRibbonConfig = ConstructDefaultRibbonConfigFileName();
                    string resourcePath = "Com.weldaVo.WorkSiteOfficeAddins.Configs.";
                    string langCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                    string langAssemblyPath = resourcePath + langCode + ".";
                    xmlSource = Assembly.GetExecutingAssembly().GetManifestResourceStream(langAssemblyPath + defaultRibbonConfig);
                    if (xmlSource == null)
                    {
                        xmlSource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcePath + defaultRibbonConfig);
                    }
                    if (xmlSource != null)
                    {
                        textReader = new StreamReader(xmlSource);
                    }
                }
                #endregion

                // If neither resource exists, textReader stays null and the empty string is
                // returned.
                if (textReader != null)
                {
                    customUI = textReader.ReadToEnd();
                    textReader.Close();
                    // Only the resource path opens a separate stream. A reader on a file path owns
                    // its file and closes it itself.
                    if (xmlSource != null)
                    {
                        xmlSource.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("return: {0}", customUI));
            return customUI;
        }


        /// <summary>
        /// Office passes the ribbon object through the customUI onLoad callback, and it is handed
        /// to the manager. With a null manager the call throws inside the try and is logged.
        /// </summary>
        public void OnRibbonLoaded(IRibbonUI ribbon)
        {
            LogHelper.TraceEnter();
            try
            {
                _wsCmdMgr.OnRibbonLoaded(ribbon);
            }
            catch(Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }
            LogHelper.TraceExit();
        }

        #region Images for UI

        /// <summary>
        /// Gets the image that is displayed in the command bar button face
        /// </summary>
        /// <param name="imageID"></param>
        /// <returns></returns>
        public IPictureDisp getImages(string imageID)
        {
            // Looks up imageID in the LocalizableResources set for the current UI culture and
            // converts the result to the IPictureDisp type Office expects for ribbon images. An
            // unknown ID, or a resource that is neither Icon nor Bitmap, yields null; the second
            // case goes through the logged cast failure.
            LogHelper.TraceEnter();
            IPictureDisp pictureDisp = null;
            try
            {
                // Btns on the top Ribbon
                System.Resources.ResourceManager resourceMgr = Properties.LocalizableResources.ResourceManager;
                if (resourceMgr != null)
                {
                    object imageObject = resourceMgr.GetObject(imageID, CultureInfo.CurrentUICulture);
                    if (imageObject != null)
                    {
                        System.Drawing.Image image = null;
                        if (imageObject is Icon)
                        {
                            // Icons are converted to a bitmap first, so both branches give
                            // MyHost.Convert a System.Drawing.Image.
                            image = ((Icon)imageObject).ToBitmap();
                        }
                        else
                        {
                            Bitmap bitmap = (Bitmap)imageObject;
                            // The bitmap from the resource manager is made transparent in place
                            // before conversion.
                            bitmap.MakeTransparent();
                            image = bitmap;
                        }

                        return MyHost.Convert(image);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Fatal, e);
            }
            LogHelper.TraceExit();
            return pictureDisp;
        }
        #endregion

        #region ConstructCustomUIFilePath

        /// <summary>
        /// The configuration for Excel, Visio, PowerPoint and Word are currently supported.
        /// </summary>
        /// <returns>Application specific that is used as parameter for determining custom UI xml.</returns>
        private string GetRibbonConfigurationFileApplicationName()
        {
            LogHelper.TraceEnter();
            // The host is matched by COM interop type. An unrecognized host returns an empty
            // string, so the builders produce names such as WSRibbon16-ActiveMode.xml with no host
            // part.
            string applicationName = string.Empty;
            if (applicationObject is Microsoft.Office.Interop.Excel.Application)
            {
                applicationName = EXCEL_CONFIG_APPLICATION_NAME;
            }
            else if (applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
            {
                applicationName = POWERPOINT_CONFIG_APPLICATION_NAME;
            }
            else if (applicationObject is Microsoft.Office.Interop.Word.Application)
            {
                applicationName = WORD_CONFIG_APPLICATION_NAME;
            }
            else if (applicationObject is Microsoft.Office.Interop.Visio.Application)
            {
                applicationName = VISIO_CONFIG_APPLICATION_NAME;
            }
            LogHelper.TraceExit(string.Format("return: {0}", applicationName));
            return applicationName;
        }

        /// <summary>
        /// Construct the filename and path to the default ribbon configuration file currently
        /// chosen by the user(local application setting).
        /// </summary>
        /// <returns></returns>
        private string ConstructDefaultApplicationRibbonConfigLocalizedFullPath()
        {
            LogHelper.TraceEnter();
            // Example: per-user local application data, plus the relative folder, plus
            // WSWordRibbon16-CoAuthoringActiveMode.xml when Word has coauthoring installed in
            // active mode.
            string localApplicationSettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                            + "\\" + LOCALAPPLICATION_FILEPATH_SUBDIRECTORY;
            string activeWS027ConfigPath = localApplicationSettingsPath +
                                            @"\" + ConstructDefaultRibbonConfigFileName();
            LogHelper.TraceExit(string.Format("return: {0}", activeWS027ConfigPath));
            return activeWS027ConfigPath;
        }

        /// <summary>
        /// Constructs the path to the local application 
        /// </summary>
        /// <returns></returns>
        private string ConstructLocalApplicationOUTRO2KRibbonConfigLocalizedFullPath()
        {
            LogHelper.TraceEnter();
            // Same per-user folder, but with the legacy-format file name.
            string localApplicationSettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                            + "\\" + LOCALAPPLICATION_FILEPATH_SUBDIRECTORY;
            string o2k_programFileSpecific = localApplicationSettingsPath +
                                            @"\" + ConstructOUTRO2KRibbonConfigFileName();
            LogHelper.TraceExit(string.Format("return: {0}", o2k_programFileSpecific));
            return o2k_programFileSpecific;
        }

        /// <summary>
        /// Retrieves the full common application filepath for the WSO27 specific ribbon configuration file.
        /// </summary>
        /// <returns></returns>
        private string ConstructCommonApplicationWSO27RibbonConfigFullPath()
        {
            LogHelper.TraceEnter();
            // Creates the common folder when it is missing, so calling this getter has a side
            // effect even when it only probes. GetCustomUI relies on this folder existing before
            // it saves a converted config there.
            string commonApplicationSettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                            + "\\" + COMMONAPPLICATION_FILEPATH_SUBDIRECTORY;
            if (!Directory.Exists(commonApplicationSettingsPath))
            {
                Directory.CreateDirectory(commonApplicationSettingsPath);
            }
            string appConfigPath = commonApplicationSettingsPath +
                                        @"\" + ConstructWSO27RibbonConfigFileName();
            LogHelper.TraceExit(string.Format("return: {0}", appConfigPath));
            return appConfigPath;
        }

        /// <summary>
        /// Retrieves the full program files filepath for the WSO27 specific filepath
        /// of the specific ribbon configuration file.
        /// </summary>
        /// <returns></returns>
        private string ConstructProgramFilesWSO27RibbonConfigFullPath()
        {
            LogHelper.TraceEnter();
            // ConstructProgramFilesRibbonConfigPath already ends with a separator when the install
            // path is known, so the name is appended directly.
            string programFileSpecific = ConstructProgramFilesRibbonConfigPath() + ConstructWSO27RibbonConfigFileName();
            LogHelper.TraceExit(string.Format("return: {0}", programFileSpecific));
            return programFileSpecific;
        }

        /// <summary>
        /// Retrieves the Outro2K file name for the ribbon configuration file to use
        /// in WSO27.
        /// </summary>
        /// <returns></returns>
        private string ConstructOUTRO2KRibbonConfigFileName()
        {
            LogHelper.TraceEnter();
            //"{0}Involved{1}Mode{2}UI.xml"
            string productAppName = GetRibbonConfigurationFileApplicationName();
            string outLookMode = (_miscUtils.IsPassiveMode()) ? OUTRO2K_PASSIVEMODE : OUTRO2K_ACTIVEMODE;
            string officeVersion = MiscUtils.IsOffice2016OrLater(applicationObject) ? OFFICE_OUTRO2KVERSION_16 : OFFICE_OUTRO2KVERSION;
            string output =
                String.Format(OUTRO2K_CONFIGFILENAMEFORMAT, productAppName, outLookMode, officeVersion);
            LogHelper.TraceExit(string.Format("return: {0}", output));
            return output;
        }

        /// <summary>
        /// Constructs the WSO27 active/passive ribbon configuration filename.
        /// </summary>
        /// <returns></returns>
        private string ConstructWSO27RibbonConfigFileName()
        {
            LogHelper.TraceEnter();
            //"WS{0}Ribbon{1}-{2}Mode.xml" -> Application {0}, which Outlook Mode currently set
            string productAppName = GetRibbonConfigurationFileApplicationName();
            // Mode word: Passive when passive mode is set; otherwise Active if coauthoring is
            // installed, else Legacy. For Word, not passive, no coauthoring and version "16", the
            // result is WSWordRibbon16-LegacyMode.xml.
            string outLookMode = (_miscUtils.IsPassiveMode()) ? WSO27_PASSIVEMODE :
                                    MiscUtils.IsCoauthoringInstalled() ?
                                        WSO27_ACTIVEMODE : WSO27_LEGACYMODE;
            string officeVersion = MiscUtils.IsOffice2016OrLater(applicationObject) ? OFFICE_WS027VERSION_16 : OFFICE_WS027VERSION;
            string ws027configname = String.Format(
                WSO27_CONFIGFILENAMEFORMAT,
                productAppName, officeVersion,
                outLookMode);
            LogHelper.TraceExit(string.Format("return: {0}", ws027configname));
            return ws027configname;
        }

        /// <summary>
        /// Default chosen WSO27 RibbonConfigFileName (for first time add-in load)
        /// </summary>
        /// <returns></returns>
        private string ConstructDefaultRibbonConfigFileName()
        {
            LogHelper.TraceEnter();
            //"WS{0}Ribbon{1}-{2}Mode.xml" -> Application {0}, which Outlook Mode currently set
            string productAppName = GetRibbonConfigurationFileApplicationName();
            // The default name never uses Legacy. It concatenates an optional CoAuthoring prefix
            // with Passive or Active. For Word, passive, coauthoring installed and "16", the
            // result is WSWordRibbon16-CoAuthoringPassiveMode.xml. For Word, active and no
            // coauthoring, it is WSWordRibbon16-ActiveMode.xml.
            string outLookMode = MiscUtils.IsCoauthoringInstalled() ? WSO27_COAUTHORING : string.Empty;
            outLookMode += (_miscUtils.IsPassiveMode()) ? WSO27_PASSIVEMODE :
                                WSO27_ACTIVEMODE;
            string officeVersion = MiscUtils.IsOffice2016OrLater(applicationObject) ? OFFICE_WS027VERSION_16 : OFFICE_WS027VERSION;
            string ws027configname = String.Format(
                WSO27_CONFIGFILENAMEFORMAT,
                productAppName, officeVersion,
                outLookMode);
            LogHelper.TraceExit("return: " + ws027configname);
            return ws027configname;
        }

        /// <summary>
        /// Constructs the program files path and portion of the filepath for the
        /// 8.3 ribbon configuration files.
        /// </summary>
        /// <returns></returns>
        private string ConstructProgramFilesRibbonConfigPath()
        {
            LogHelper.TraceEnter();
            string path = string.Empty;
            // The install path comes from MiscUtils. An empty path is returned unchanged, so
            // callers then probe names relative to the current directory.
            path = _miscUtils.GetInstallPath();
            if (path != null && path.Length > 0)
            {
                // Adds a trailing backslash only when one is missing. "C:\App" and "C:\App\" both
                // become C:\App\IntegrationCustomUI\.
                if (path.LastIndexOf('\\') != (path.Length - 1))
                {
                    path += @"\";
                }
                path += @"IntegrationCustomUI\";
            }
            string programFileSpecific = path;
            LogHelper.TraceExit(string.Format("return: {0}", path));
            return programFileSpecific;
        }

        /// <summary>
        /// Constructs the full file path in program files 8.3 WSO27 ribbon configuration files.
        /// </summary>
        /// <returns></returns>
        private string ConstructProgramFilesOUTRO2KRibbonConfigFullPath()
        {
            LogHelper.TraceEnter();
            // Install config folder plus the legacy file name, for example
            // ...IntegrationCustomUI\WordInvolvedCorporateMode15UI.xml in passive mode.
            string commonAppPath = ConstructProgramFilesRibbonConfigPath() + ConstructOUTRO2KRibbonConfigFileName();
            LogHelper.TraceExit(string.Format("return: {0}", commonAppPath));
            return commonAppPath;
        }

        /// <summary>
        /// Constructs the Program Files language specific filepath.
        /// </summary>
        /// <returns></returns>
        private string ConstructProgramFilesWSO27RibbonConfigLocalizedFullPath()
        {
            LogHelper.TraceEnter();
            // The two-letter culture code is inserted as a folder, giving for example
            // ...IntegrationCustomUI\de\WSWordRibbon15-LegacyMode.xml.
            string productLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            string programFileSpecific = ConstructProgramFilesRibbonConfigPath()
                + productLanguage + @"\" + ConstructWSO27RibbonConfigFileName();
            LogHelper.TraceExit(string.Format("return: {0}", programFileSpecific));
            return programFileSpecific;
        }
        #endregion

        #endregion

        #region MS Office Action

        /// <summary>
        /// Handler for repurposed built-in ribbon commands. The control Id is passed along with
        /// CancelDefault by reference, so whatever the manager sets decides whether Office still
        /// runs its own command.
        /// </summary>
        public void OnMSOfficeAction(IRibbonControl ribbonControl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("ribbonControl: {0}, ref CancelDefault: {1}", ribbonControl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                // A null control throws on .Id inside the try, and the exception is logged.
                _wsCmdMgr.OnMSOfficeAction(ribbonControl.Id, ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }
        #endregion

        #region WorkSite Action

        /// <summary>
        /// Dispatches on control Id. Two Ids have dedicated manager methods. The three profile-edit
        /// Ids open the properties pane only when MiscUtils.IsOffice2007 is true. Every other Id,
        /// including profile edits on other versions, goes to the manager's generic
        /// OnWorkSiteAction.
        /// </summary>
        public void OnWorkSiteAction(IRibbonControl ribbonControl)
        {
            LogHelper.TraceEnter(string.Format("ribbonControl: {0}", ribbonControl));
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            try
            {
                // Perform non official office functionality first/there should probably be a separate handler for non-office functionality buttons..
                if (ribbonControl.Id == "Jaldenex.WorkSiteUpgradeDocument")
                {
                    _wsCmdMgr.WorkSiteFileConvertGroup();
                }
                else if (ribbonControl.Id == "WorkSiteFileNew")
                {
                    _wsCmdMgr.WorkSiteFileNew();
                }
                else if ((ribbonControl.Id == "Jaldenex.EditWSProfile"
                        || ribbonControl.Id == "Jaldenex.EditWSProfile2"
                        || ribbonControl.Id == "Jaldenex.EditWSProfile3")
                        && MiscUtils.IsOffice2007(applicationObject))
                {
                    // The bool result is not used. Exceptions from a missing factory or an
                    // unsupported window are caught below and logged.
                    ShowWorksiteProperties(ribbonControl);
                }
                else
                {
                    _wsCmdMgr.OnWorkSiteAction(ribbonControl);
                }
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit();
        }

        /// <summary>
        /// Returns false when coauthoring is not installed or when anything throws. When
        /// coauthoring is installed, the WorkSite.CoauthorGroup Id is always visible and every
        /// other control defers to the manager's visibility rule.
        /// </summary>
        public bool GetCoauthorControlVisible(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            bool visible = false;
            try
            {
                if (MiscUtils.IsCoauthoringInstalled())
                {
                    if (ribbonControl.Id == "WorkSite.CoauthorGroup")
                    {
                        visible = true;
                    }
                    else
                    {
                        visible = _wsCmdMgr.GetWSControlVisible(ribbonControl);
                    }
                }
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return visible;
        }

        /// <summary>
        /// Returns the manager's helper text for the control, or an empty string when the manager
        /// throws or is null.
        /// </summary>
        public string GetWSHelperText(IRibbonControl ribbonControl)
        {
            LogHelper.TraceEnter(string.Format("ribbonControl: {0}", ribbonControl));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string helperText = string.Empty;
            try
            {
                helperText = _wsCmdMgr.GetWSHelperText(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("return: {0}", helperText));
            return helperText;
        }
        #endregion

        #region MS Office File Actions

        /// <summary>
        /// Each host-specific file handler ignores which control fired and sends a fixed command
        /// name. Word, Excel and PowerPoint share the same four names, so the manager cannot tell
        /// the hosts apart from the name alone. Setting CancelDefault to true stops Office's
        /// built-in command.
        /// </summary>
        public void OnActionWordFileOpen(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileOpen", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Word save goes through the same path with the fixed name FileSave.
        /// </summary>
        public void OnActionWordFileSave(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSave", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Word Save As maps to the fixed name FileSaveAs.
        /// </summary>
        public void OnActionWordFileSaveAs(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSaveAs", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Word send as attachment maps to FileSendAsAttachment.
        /// </summary>
        public void OnActionWordFileSendAsAttachment(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSendAsAttachment", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Excel open uses the same FileOpen name as Word.
        /// </summary>
        public void OnActionExcelFileOpen(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileOpen", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Excel save maps to FileSave.
        /// </summary>
        public void OnActionExcelFileSave(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSave", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Excel Save As maps to FileSaveAs.
        /// </summary>
        public void OnActionExcelFileSaveAs(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSaveAs", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Excel send as attachment maps to FileSendAsAttachment.
        /// </summary>
        public void OnActionExcelFileSendAsAttachment(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSendAsAttachment", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// PowerPoint open uses the shared FileOpen name.
        /// </summary>
        public void OnActionPowerPointFileOpen(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileOpen", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// PowerPoint save maps to FileSave.
        /// </summary>
        public void OnActionPowerPointFileSave(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSave", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// PowerPoint Save As maps to FileSaveAs.
        /// </summary>
        public void OnActionPowerPointFileSaveAs(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSaveAs", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// PowerPoint send as attachment maps to FileSendAsAttachment.
        /// </summary>
        public void OnActionPowerPointFileSendAsAttachment(IRibbonControl Ctrl, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(string.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnMSOfficeAction("FileSendAsAttachment", ref CancelDefault);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }
        #endregion

        #region WS Toggle Button Action

        /// <summary>
        /// Office passes the toggle button's new pressed state as getPressed, and the manager
        /// receives it unchanged.
        /// </summary>
        public void OnWSToggleButtonAction(IRibbonControl ribbonControl, bool getPressed)
        {
            LogHelper.TraceEnter(string.Format("ribbonControl: {0}, getPressed: {1}", ribbonControl, getPressed));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnWSToggleButtonAction(ribbonControl, getPressed);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit();
        }
        #endregion

        #region WSCheckBox Action

        /// <summary>
        /// Check boxes use the manager's toggle-button handler, because both controls report a
        /// single pressed bool.
        /// </summary>
        public void OnWSCheckBoxAction(IRibbonControl ribbonControl, bool getPressed)
        {
            LogHelper.TraceEnter(string.Format("ribbonControl: {0}, getPressed: {1}", ribbonControl, getPressed));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnWSToggleButtonAction(ribbonControl, getPressed);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit();
        }
        #endregion

        #region WS Controls - Label/Image/Visible/Enabled

        /// <summary>
        /// The getter callbacks below return empty, false or null defaults when the manager throws
        /// or is null. A failure therefore shows an empty label, a disabled or hidden control, or
        /// no image.
        /// </summary>
        public string GetWSControlLabel(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string label = string.Empty;
            try
            {
                label = _wsCmdMgr.GetWSControlLabel(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return label;
        }

        public IPictureDisp GetWSControlImage(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            IPictureDisp image = null;
            try
            {
                image = _wsCmdMgr.GetWSControlImage(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return image;
        }

        /// <summary>
        /// The default is false, so a control is disabled when the manager fails.
        /// </summary>
        public bool GetWSControlEnabled(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            bool enabled = false;
            try
            {
                enabled = _wsCmdMgr.GetWSControlEnabled(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return enabled;

        }

        /// <summary>
        /// The default is false, so a control is hidden when the manager fails.
        /// </summary>
        public bool GetWSControlVisible(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            bool visible = false;
            try
            {
                visible = _wsCmdMgr.GetWSControlVisible(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return visible;
        }

        public string GetWSControlSupertip(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string supertip = string.Empty;
            try
            {
                supertip = _wsCmdMgr.GetWSControlSupertip(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return supertip;
        }

        public string GetWSControlDescription(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string description = string.Empty;
            try
            {
                description = _wsCmdMgr.GetWSControlDescription(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return description;
        }

        /// <summary>
        /// Toggle and check-box state comes from the manager. It reads false on failure.
        /// </summary>
        public bool GetPressed(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            bool pressed = false;
            try
            {
                pressed = _wsCmdMgr.GetPressed(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return pressed;
        }
        #endregion

        #region WorkSiteOpen-Specific Functions

        /// <summary>
        /// The WorkSiteOpen callbacks follow the same pattern but call the manager's separate
        /// WorkSiteOpen methods.
        /// </summary>
        public bool GetWorkSiteOpenControlEnabled(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            bool enabled = false;
            try
            {
                enabled = _wsCmdMgr.GetWorkSiteOpenControlEnabled(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return enabled;
        }

        public bool GetWorkSiteOpenControlVisible(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            bool visible = false;
            try
            {
                visible = _wsCmdMgr.GetWorkSiteOpenControlVisible(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return visible;
        }

        public bool GetWorkSiteOpenControlPressed(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            bool pressed = false;
            try
            {
                pressed = _wsCmdMgr.GetWorkSiteOpenControlPressed(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return pressed;
        }

        public string GetWorkSiteOpenControlSupertip(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string supertip = string.Empty;
            try
            {
                supertip = _wsCmdMgr.GetWorkSiteOpenControlSupertip(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return supertip;
        }
        public string GetWorkSiteOpenControlScreentip(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string screentip = string.Empty;
            try
            {
                screentip = _wsCmdMgr.GetWorkSiteOpenControlScreentip(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return screentip;
        }
        public string GetWorkSiteOpenControlLabel(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string label = string.Empty;
            try
            {
                label = _wsCmdMgr.GetWorkSiteOpenControlLabel(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return label;
        }

        public IPictureDisp GetWorkSiteOpenControlImage(IRibbonControl ribbonControl)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            IPictureDisp image = null;
            try
            {
                image = _wsCmdMgr.GetWorkSiteOpenControlImage(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            return image;
        }

        public void OnWorkSiteOpenControlAction(IRibbonControl ribbonControl)
        {
            LogHelper.TraceEnter(string.Format("ribbonControl: {0}", ribbonControl));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnWorkSiteOpenControlAction(ribbonControl);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit();
        }
        /// <summary>
        /// Office passes the new pressed state, and it is forwarded with the control.
        /// </summary>
        public void OnWorkSiteOpenControlPressed(IRibbonControl ribbonControl, bool pressed)
        {
            LogHelper.TraceEnter(string.Format("ribbonControl: {0}", ribbonControl));

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();
            try
            {
                _wsCmdMgr.OnWorkSiteOpenControlPressed(ribbonControl, pressed);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit();
        }

        #endregion

        #region WorkSite Roundtrip Functions

        /// <summary>
        /// Office raises this when the backstage view closes. The context object is passed
        /// unchanged to the manager.
        /// </summary>
        public void OnBackStageHide(object contextObject)
        {
            LogHelper.TraceEnter();

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            try
            {
                _wsCmdMgr.OnBackStageHide(contextObject);
            }
            catch (Exception err)
            {
                LogHelper.PublishException(ExceptionType.Fatal, err);
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

            LogHelper.TraceExit();
        }
        #endregion

        #region WorkSite CustomTaskPane Factory
        /// <summary>
        /// Office calls this once the add-in is connected, handing over the task-pane factory. It
        /// is only stored, and the first pane is created later in ShowWorksiteProperties.
        /// </summary>
        public void CTPFactoryAvailable(ICTPFactory CTPFactoryInst)
        {
            LogHelper.TraceEnter();
            preservedCTPFactoryInst = CTPFactoryInst;

            LogHelper.TraceExit();
        }
        #endregion

        #region Create CustomTaskPane

        /// <summary>
        /// Shows the active document's properties bar, creating and registering the pane on first
        /// use. Returns true when the pane is shown or was already visible. Returns false, after
        /// deleting the pane, when filling it fails.
        /// </summary>
        bool ShowWorksiteProperties(IRibbonControl ribbonctrl)
        {
            LogHelper.TraceEnter();

            // Stored so that the Edit Properties button on the pane can replay the same ribbon
            // command later.
            ribbonControlProperties = ribbonctrl;

            // Without the factory no pane can be created. The exception propagates to
            // OnWorkSiteAction, which logs it.
            if (null == preservedCTPFactoryInst)
            {
                LogHelper.TraceExit("throw new InvalidOperationException('CTP factory missing')");
                throw new InvalidOperationException("CTP factory missing");
            }

            object docPathInfo = null;
            object appObject = System.Type.Missing;
            string docPath = "";
            // The active window becomes the pane's parent in CreateCTP. The document object filled
            // in by GetActiveDocumentFullName becomes the ctpBars key.
            appObject = _wsCmdMgr.GetActiveWindow();
            _wsCmdMgr.GetActiveDocumentFullName(ref docPath, out docPathInfo);

            // A null window means the manager found no supported window, and the exception is
            // logged by OnWorkSiteAction.
            if (null == appObject)
            {
                LogHelper.TraceExit("throw new InvalidCastException('Application not supported')");
                throw new InvalidCastException("Application not supported");
            }
            CustomTaskPane propertiesBar;

            /*
                ctpBars tracks the properties bars by the document object they belong to.
                This is how this function knows whether the document already has a properties bar,
                and how DestroyWorksitePropertiesBar and ActivateWorksitePropertiesBar address the same panes.
            */
            if (ctpBars.ContainsKey(docPathInfo))
            {
                propertiesBar = ctpBars[docPathInfo] as CustomTaskPane;
            }
            else
            {
                // CreateCTP creates the ActiveX control registered as
                // iOffice.PropertiesBarControl, gives the pane its title, and attaches it to the
                // active window.
                propertiesBar = preservedCTPFactoryInst.CreateCTP(
                                "iOffice.PropertiesBarControl",
                                "Worksite Properties",
                                appObject);
                // The pane is created hidden and becomes visible only after content is loaded
                // below.
                propertiesBar.Visible = false;

                // Docked at the top, and the user cannot move it to another dock position.
                propertiesBar.DockPosition = MsoCTPDockPosition.msoCTPDockPositionTop;
                propertiesBar.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;

                // the pane content height must be set before the pane is made visible the first time.
                // the pane will otherwise default to its minimum width and height
                global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl taskCtrl =
                    propertiesBar.ContentControl as global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl;
                // Example: a content control 60 pixels high with an 18-pixel tool-window caption
                // gives a pane height of 78.
                propertiesBar.Height = taskCtrl.Height + SystemInformation.ToolWindowCaptionHeight;

                global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl ctrl = propertiesBar.ContentControl as global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl;
                // The handler is attached only when the pane is created, so each pane has exactly
                // one subscription however often it is shown.
                ctrl.EditPropertiesClicked += ctrl_EditPropertiesClicked;

                ctpBars[docPathInfo] = propertiesBar;
            }
            //Display the pane and update content
            if (!propertiesBar.Visible)
            {
                if (UploadWorksiteProperties(docPath, propertiesBar))
                {
                    propertiesBar.Visible = true;
                }
                else
                {
                    // A failed fill removes the pane from ctpBars and deletes it, so the next
                    // request creates a fresh pane.
                    DestroyWorksitePropertiesBar(docPathInfo);
                    LogHelper.TraceExit(string.Format("return: false"));
                    return false;
                }
            }

            LogHelper.TraceExit(string.Format("return: true"));
            return true;
        }

        /// <summary>
        /// Fills the properties bar with the current profile values and field captions.
        /// </summary>
        /// <param name="docPath"></param>
        /// <param name="propertiesBar"></param>
        /// <returns></returns>
        bool UploadWorksiteProperties(string docPath,
                                    CustomTaskPane propertiesBar)
        {
            LogHelper.TraceEnter();
            // get updated profile
            System.Collections.ArrayList list = _wsCmdMgr.OnUpdateProfileInfoBar();
            if (list != null)
            {
                global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl ctrl =
                    propertiesBar.ContentControl as global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl;

                // Each element is cast to WSItem. Any other type throws InvalidCastException out
                // of this method.
                foreach (WSItem item in list)
                {
                    // A null entry ends the loop, so the entries after it set no field values.
                    // SetPropertiesBarCtrlCaptions still visits them.
                    if (null == item)
                        break;

                    // Item names are field keys: "3" fills Description, "24" Comments, "25" Client
                    // and "26" Matter. A value that is not a string becomes null through `as`.
                    if (item.Name.Equals("3"))
                    {
                        ctrl.Description = item.Object as string;
                    }
                    if (item.Name.Equals("24"))
                    {
                        ctrl.Comments = item.Object as string;
                    }
                    if (item.Name.Equals("25"))
                    {
                        ctrl.Client = item.Object as string;
                    }
                    if (item.Name.Equals("26"))
                    {
                        ctrl.Matter = item.Object as string;
                    }
                }
                SetPropertiesBarCtrlCaptions(ctrl, list);
            }

            LogHelper.TraceExit(string.Format("return: true"));
            return true;
        }
       
        /// <summary>
        /// Handler for the manager's destroy event. It unwraps the document object and uses the
        /// same removal logic as a failed fill.
        /// </summary>
        void DestroyWorksitePropertiesBarEvent(DocObjectArgs args)
        {
            LogHelper.TraceEnter();
            DestroyWorksitePropertiesBar(args.DocObject);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Handler for the manager's activate event, passing the document that became active.
        /// </summary>
        void ActivateWorksitePropertiesBarEvent(DocObjectArgs args)
        {
            LogHelper.TraceEnter();
            ActivateWorksitePropertiesBar(args.DocObject);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Does nothing for an untracked document. The entry is removed before Delete, so ctpBars
        /// never holds a pane that has already been deleted.
        /// </summary>
        internal void DestroyWorksitePropertiesBar(object doc)
        {
            LogHelper.TraceEnter();
            if (!ctpBars.ContainsKey(doc))
            {
                LogHelper.TraceExit();
                return;
            }
            CustomTaskPane propertiesBar = ctpBars[doc] as CustomTaskPane;
            ctpBars.Remove(doc);
            propertiesBar.Delete();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Hides the visible pane of another document and marks it NeedReactivate, then shows
        /// activeDoc's pane only if it carries that mark. Trace: pane A is visible and B becomes
        /// active, so A is hidden and marked; A becomes active again, so the mark is cleared and A
        /// is shown. A pane that was closed without the mark stays hidden.
        /// </summary>
        void ActivateWorksitePropertiesBar(object activeDoc)
        {
            LogHelper.TraceEnter();

            // kill first visible.  Hide others first.
            CustomTaskPane visiblePropertiesBar = null;
            object visibleDoc = null;
            // Hashtable enumeration order is unspecified. The loop stops at the first visible pane
            // it meets.
            foreach (DictionaryEntry entry in ctpBars)
            {
                CustomTaskPane propertiesBar = entry.Value as CustomTaskPane;
                if (propertiesBar.Visible)
                {
                    visiblePropertiesBar = propertiesBar;
                    visibleDoc = entry.Key;
                    break;
                }
            }
            // Both operands are typed object, so != compares references. The active document's own
            // visible pane is left alone.
            if (null != visiblePropertiesBar
                && visibleDoc != activeDoc)
            {
                global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl visibleBarCtrl =
                    visiblePropertiesBar.ContentControl as global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl;
                visibleBarCtrl.NeedReactivate = true;
                visiblePropertiesBar.Visible = false;
            }

            // show new
            if (ctpBars.ContainsKey(activeDoc))
            {
                CustomTaskPane propertiesBar = ctpBars[activeDoc] as CustomTaskPane;

                if (!propertiesBar.Visible)
                {
                    global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl propertiesCtrl =
                        propertiesBar.ContentControl as global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl;

                    if (propertiesCtrl.NeedReactivate)
                    {
                        propertiesCtrl.NeedReactivate = false;
                        propertiesBar.Visible = true;
                    }
                }
            }
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Replays the command that opened the pane through ribbonControlProperties. If the active
        /// document has no pane, only the command runs.
        /// </summary>
        void ctrl_EditPropertiesClicked(object sender)
        {
            LogHelper.TraceEnter();
            // refresh the properties bar of the active document after editing its profile
            CustomTaskPane propertiesBar = null;
            string docPath = "";
            object docPathInfo = null;
            // The active document is captured before the command runs, and that document's pane is
            // then refreshed.
            _wsCmdMgr.GetActiveDocumentFullName(ref docPath, out docPathInfo);
            _wsCmdMgr.OnWorkSiteAction(ribbonControlProperties);

            if (ctpBars.Contains(docPathInfo))
            {
                propertiesBar = ctpBars[docPathInfo] as CustomTaskPane;
            }

            if (null != propertiesBar)
            {
                UploadWorksiteProperties(docPath, propertiesBar);
            }
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Sets captions by numeric item name. An item named "25" with caption Client gives
        /// SetCaption("Client", 25). Null items, names that do not parse as int, and null or empty
        /// captions are skipped.
        /// </summary>
        void SetPropertiesBarCtrlCaptions(global::Jaldenex.Worksite.Office.Controls.IPropertiesBarControl ctrl,
            System.Collections.ArrayList items)
        {
            LogHelper.TraceEnter();
            foreach (WSItem item in items)
            {
                int index = -1;
                if (null != item && int.TryParse(item.Name, out index)
                     && item.Caption != null && item.Caption.Length > 0)
                {
                    ctrl.SetCaption(item.Caption, index);
                }
            }
            LogHelper.TraceExit();
        }
        #endregion

        /// <summary>
        /// Reads the INTEGRATION option WS85SP3U1iManExtensibilityCompatible with default "N". Only
        /// "Y" or "y" returns true, and OnConnection then publishes GetWSExtensibility; any other
        /// value selects GetWSExtensibilityPlus.
        /// </summary>
        private bool WS85SP3U1iManExtensibilityCompatible()
        {
            LogHelper.TraceEnter();
            
            bool b85SP3U1iManExtensibilityCompatible = false;
            string ob85SP3U1iManExtensibilityCompatible = _wsCmdMgr.GetMiscUtils().GetOptionValue("INTEGRATION", "WS85SP3U1iManExtensibilityCompatible", "N");
            b85SP3U1iManExtensibilityCompatible = ob85SP3U1iManExtensibilityCompatible == "Y" || ob85SP3U1iManExtensibilityCompatible == "y";
            
            LogHelper.TraceExit(string.Format("return: {0}", b85SP3U1iManExtensibilityCompatible));
            return b85SP3U1iManExtensibilityCompatible;
        }
    }
}
