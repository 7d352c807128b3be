using System;
using System.Collections;
using System.Collections.Generic;
using Extensibility;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using Jaldenex.Worksite.Office.Controls;
using stdole;
using iManEX = iManExt.WorkSite.Interop;
using iManExtManagedUtil;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using Com.weldaVo.WorkSiteLib;

using WSOExtendedError;
using WSOExtendedError_WS8_5SP3U1;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
  /// <summary>
  /// The object for implementing an Add-in.
  /// The add-in becomes available to the Customers via the COM Add-in UI.
  /// </summary>
  [GuidAttribute("37A96034-EB52-4509-96A2-8AEE5EA2C093"),
   ProgIdAttribute("WorkSiteOffice2007Addins.Connect")]
  public class Connect: Extensibility.IDTExtensibility2, 
                        IRibbonExtensibility, ICustomTaskPaneConsumer
  {
    private MiscUtils _miscUtils = null;
    private object applicationObject;
    private object addInInstance; 
    private int   m_nObjectOrInteractive;	// Interactive=1, Client Object=2
    private WSCommandManager _wsCmdMgr;

    /// <summary>
    /// constant for Word ribbon configuration file name
    /// </summary>
    private const String WORD_UICONFIG_FILE = "WSWordRibbon";

    /// <summary>
    /// constant for Word 2010 ribbon configuration file name
    /// </summary>
    private const String WORD_UICONFIG_FILE_10 = "WSWordRibbon10";

    /// <summary>
    /// constant for Excel ribbon configuration file name
    /// </summary>
    private const String EXCEL_UICONFIG_FILE = "WSExcelRibbon";

    /// <summary>
    /// constant for Excel 2010 ribbon configuration file name
    /// </summary>
    private const String EXCEL_UICONFIG_FILE_10 = "WSExcelRibbon10";

    /// <summary>
    /// constant for PowerPoint ribbon configuration file name
    /// </summary>
    private const String POWERPOINT_UICONFIG_FILE = "WSPowerPointRibbon";

    /// <summary>
    /// constant for PowerPoint 2010 ribbon configuration file name
    /// </summary>
    private const String POWERPOINT_UICONFIG_FILE_10 = "WSPowerPointRibbon10";

    /// <summary>
    /// constant for file name ending indicating active mode
    /// </summary>
    private const String ACTIVEMODE_FILE = "-ActiveMode.xml";

    /// <summary>
    /// constant for file name ending indicating passive mode
    /// </summary>
    private const String PASSIVEMODE_FILE = "-PassiveMode.xml";

    private NativeMethods.CustomWindow _ddeWnd = null;

    private NativeMethods.CustomWindow _refreshWnd = null;

    /// <summary>
    /// constant for Word config application name
    /// </summary>
    private const String WORD_CONFIG_APPLICATION_NAME = "Word";

    /// <summary>
    /// constant for Excel config application name
    /// </summary>
    private const String EXCEL_CONFIG_APPLICATION_NAME = "Excel";

    /// <summary>
    /// constant for PowerPoint config application name
    /// </summary>
    private const String POWERPOINT_CONFIG_APPLICATION_NAME = "PowerPoint";

    /// <summary>
    /// Outside In application server ribbon config translations filename
    /// </summary>
    private const String TRANSLATION_FILENAME = "Com.weldaVo.WorkSiteOfficeAddins.RibbonConfigTranslation.xml";

    private const String OFFICE2010_PRODUCTVERSION = "14.0";
    private const String LOCALAPPLICATION_FILEPATH_SUBDIRECTORY = "Jaldenex\\WorkSite\\IntegrationCustomUI";
    private const String COMMONAPPLICATION_FILEPATH_SUBDIRECTORY = "Lorrono\\Jaldenex\\WorkSite\\IntegrationCustomUI";
    private const String OUTRO2K_CONFIGFILENAMEFORMAT = "{0}Involved{1}Mode{2}UI.xml";
    private const String WSO27_CONFIGFILENAMEFORMAT = "WS{0}Ribbon{1}-{2}Mode.xml";
    private const String OUTRO2K_PASSIVEMODE = "Corporate";
    private const String OUTRO2K_ACTIVEMODE = "";
    private const String WSO27_PASSIVEMODE = "Passive";
    private const String WSO27_ACTIVEMODE = "Active";
    private const String OFFICE2007_OUTRO2KVERSION = "";
    private const String OFFICE2010_OUTRO2KVERSION = "14";
    private const String OFFICE2007_WS027VERSION = "";
    private const String OFFICE2010_WS027VERSION = "10";
    /// <summary>
    /// The task pane factory received from CTPFactoryAvailable.
    /// </summary>
    Microsoft.Office.Core.ICTPFactory preservedCTPFactoryInst;
    Microsoft.Office.Core.IRibbonControl ribbonControlProperties;
    /// <summary>
    /// Maps each document object to its properties task pane.
    /// </summary>
    Hashtable ctpBars = new Hashtable();
    private bool _bIsAddinSupported = true;
    private bool _bIntegrationEnabled = true;

    /// <summary>
    /// constructor
    /// </summary>
    public Connect()
    {
      LogHelper.TraceEnter();
      _bIntegrationEnabled = RegMgr.IsIntegrationEnabled();
      if (_bIntegrationEnabled)
      {
        m_nObjectOrInteractive = 0;
        _wsCmdMgr = AddinsFactory.NewWSCommandManager();
        addInInstance = null;
        applicationObject = null;
      }
      LogHelper.TraceExit();
    }  //  public Connect() {...}

    /// <summary>
    /// the Add-in object must implement the OnConnection method which 
    /// gets called when the Add-in is loload_
    /// </summary>
    /// <param name="application">the Add-in host_</param>
    /// <param name="connectMode">one of the enum ext_ConnectMode which suggests how
    /// the Add-in is load_ Examples: ext_cm_AfterStartup,ext_cm_External,ext_cm_Startup</param>
    /// <param name="addInInst">the Add-in instance. This is the same instance that
    /// gets returned when the object gets created</param>
    /// <param name="custom">used to get the install mode Object-mode or Interactive-mode</param>
    public void OnConnection(Object application, ext_ConnectMode connectMode, Object addInInst, ref Array custom)
    {
      LogHelper.TraceEnter(String.Format("connectMode: {0}", connectMode));
      try
      {
        // Nothing is set up when custom is null or integration is disabled in the registry. Every
        // later callback relies on the null checks for _wsCmdMgr or on these same flags.
        if ((null != custom) && (true == _bIntegrationEnabled))
        {
          applicationObject = application;
          addInInstance = addInInst;
          COMAddIn thisAddIn = addInInstance as COMAddIn;
          // The assignment stores the support result for OnStartupComplete. When the command
          // manager rejects the host, setup stops here, so no windows are created and no handlers
          // are attached.
          if (!(_bIsAddinSupported = _wsCmdMgr.SetApplicatioObject(application, ref thisAddIn)))
            return;
          _miscUtils = new MiscUtils(application);
          if (_wsCmdMgr.IsApplicationVisible())
          {
            _ddeWnd = new NativeMethods.CustomWindow("weldaVo_DDE_WndClass");
          }

          _wsCmdMgr.InitializeConfigManager();

          string wndName = _wsCmdMgr.GetRefreshWindowName();

          // This window's procedure is the command manager's CustomWndProc, so refresh messages
          // sent to the window name reach the command manager.
          _refreshWnd = new NativeMethods.CustomWindow(wndName, new NativeMethods.WndProc(_wsCmdMgr.CustomWndProc));

          // The ini option chooses which extensibility object COM clients get through
          // COMAddIn.Object.
          if (WS85SP3U1iManExtensibilityCompatible())
          {
            thisAddIn.Object = _wsCmdMgr.GetWSExtensibility();
          }
          else
          {
            thisAddIn.Object = _wsCmdMgr.GetWSExtensibilityPlus();
          }

          // Element 1 of custom carries the load mode: 1 means interactive, and that value is what
          // OnStartupComplete passes on as true.
          m_nObjectOrInteractive = (int)custom.GetValue(1);
          // Startup and external loads receive OnStartupComplete from the host later. For other
          // connect modes, such as loading after startup, the host does not call it, so it is run
          // here instead.
          if (connectMode != ext_ConnectMode.ext_cm_Startup &&
                             connectMode != ext_ConnectMode.ext_cm_External)
          {
            OnStartupComplete(ref custom);
          }

          //Get the reference to the worksite propertybar
          _wsCmdMgr.GetWSPropertiesBarEvent().DestroyWorksitePropertiesBarEvent += new WorkSiteAddinInterfaces.WorksitePropertiesBarEvent.WorksitePropertiesBarEventHandler(this.DestroyWorksitePropertiesBarEvent);
          _wsCmdMgr.GetWSPropertiesBarEvent().ActivateWorksitePropertiesBarEvent += new WorkSiteAddinInterfaces.WorksitePropertiesBarEvent.WorksitePropertiesBarEventHandler(this.ActivateWorksitePropertiesBarEvent);
        }
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      LogHelper.TraceExit();
    }  // public void OnConnection(Object application, ... ) {...}

    private void ComRelease(object o)
    {
      try
      {
        if (null != o)
          Marshal.ReleaseComObject(o);
      }
      catch { }
      finally
      {
        // This clears only the local parameter. The caller's field keeps its reference.
        o = null;
      }
    }


    /// <summary>
    /// implementation of the OnDisconnection method from the IDTExtensibility2 interface
    /// This method is called when the Add-in is unload_
    /// </summary>
    /// <param name="disconnectMode">The method that the custom add-in should use to
    /// disconnect. Value from enumeration ext_DisconnectMode</param>
    /// <param name="custom">A value passed by the application in which the add-in
    /// is implemented. The value corresponds to the ATL _SafeArray
    /// used by Visual C++</param>
    public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
    {
      LogHelper.TraceEnter(String.Format("disconnectMode: {0}", disconnectMode));
      try
      {
        if (_bIntegrationEnabled)
        {
          if (null != _ddeWnd)
            _ddeWnd.Dispose();

          if (null != _refreshWnd)
            _refreshWnd.Dispose();
          // On host shutdown, OnBeginShutdown has already come from the host. In other disconnect
          // modes it is called here, before the command manager is disconnected.
          if (ext_DisconnectMode.ext_dm_HostShutdown != disconnectMode)
          {
            OnBeginShutdown(ref custom);
          }

          _wsCmdMgr.OnDisconnection();
          // Nulling the command manager makes the null-guarded callbacks skip the Enter and Leave
          // calls after disconnect.
          _wsCmdMgr = null;

          ComRelease(applicationObject);
        }
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      LogHelper.TraceExit();
    }  // public void OnDisconnection(ext_DisconnectMode RemoveMode, ... ) {...}

    /// <summary>
    /// implementation of the OnAddInsUpdate method from the IDTExtensibility2 interface
    /// This method is called when the collection of COMAddins is updated
    /// </summary>
    /// <param name="custom">A value passed by the application in which the add-in
    /// is implemented. The value corresponds to the ATL _SafeArray
    /// used by Visual C++</param>
    public void OnAddInsUpdate(ref Array custom)
    {
    }

    /// <summary>
    /// implementation of the OnStartupComplete method from the IDTExtensibility2 interface
    /// This method is called when Microsoft Office Word has finished initializing after startup_
    /// </summary>
    /// <param name="custom">a value passed by the application in which the add-in
    /// is implemente_ The value corresponds to the ATL _SafeArray
    /// used by Visual C++</param>
    public void OnStartupComplete(ref Array custom)
    {
      LogHelper.TraceEnter();
      try
      {
        if ((true == _bIntegrationEnabled) && (true == _bIsAddinSupported))
        {
          _wsCmdMgr.OnApplicatoinStartup();
          _wsCmdMgr.OnStartupComplete((1 == m_nObjectOrInteractive));
        }
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      LogHelper.TraceExit();
    }  // public void OnStartupComplete(ref Array custom) {...}

    /// <summary>
    /// implementation of the OnBeginShutdown method from the IDTExtensibility2 interface
    /// This method is call after user file in configration and before disconnect events  
    /// </summary>
    /// <param name="custom">a value passed by the application in which the add-in
    /// is implemente_ The value corresponds to the ATL _SafeArray
    /// used by Visual C++</param>
    public void OnBeginShutdown(ref Array custom)
    {
      LogHelper.TraceEnter();
      try
      {
        if ((true == _bIntegrationEnabled) && (null != _wsCmdMgr))
          _wsCmdMgr.OnBeginShutdown();
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      LogHelper.TraceExit();
    }  // public void OnBeginShutdown(ref Array custom) {...}
    #region === IRibbonExtensibility methods

    #region IRibbonExtensibility Members
    /// <summary>
    /// get the Ribbon configuration file for Jaldenex WorkSite
    /// </summary>
    /// <param name="RibbonID">Ribbon ID of application, internal used and different for different Office products</param>
    /// <returns>Ribbon configuration file for Jaldenex WorkSite</returns>
    public string GetCustomUI(string RibbonID)
    {
      LogHelper.TraceEnter(string.Format("RibbonID: {0}", RibbonID));

      // Every host callback is bracketed by EnterOfficeEventHandling and LeaveOfficeEventHandling.
      // Leave is called outside the try block so it runs even when the handler throws, because the
      // catch swallows the exception. Keep the calls paired in any new callback.
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();

      string customUI = "";
      try
      {
        string filePath = null;
        bool bFoundOne = false;

        // Check Local Application IntegrationCustomUI
        if (false == bFoundOne)
        {
          string pathOutro2kConfigsLocalization = ConstructLocalApplicationOUTRO2KRibbonConfigLocalizedFullPath();
          if (true == File.Exists(pathOutro2kConfigsLocalization))
          {
            filePath = pathOutro2kConfigsLocalization;
            bFoundOne = true;
          }
        }
        if (false == bFoundOne)
        {
          string pathWS027ConfigsLocalization = ConstructLocalApplicationWSO27RibbonConfigLocalizedFullPath();
          if (true == File.Exists(pathWS027ConfigsLocalization))
          {
            filePath = pathWS027ConfigsLocalization;
            bFoundOne = true;
          }
        }

        // Check InstallPath IntegrationCustomUI
        if (false == bFoundOne)
        {
          string pathWS027ConfigsLocalization = ConstructProgramFilesWSO27RibbonConfigLocalizedFullPath();
          if (true == File.Exists(pathWS027ConfigsLocalization))
          {
            filePath = pathWS027ConfigsLocalization;
            bFoundOne = true;
          }
        }
        if (false == bFoundOne)
        {
          string pathWS027Configs = ConstructProgramFilesWSO27RibbonConfigFullPath();
          if (true == File.Exists(pathWS027Configs))
          {
            filePath = pathWS027Configs;
            bFoundOne = true;
          }
        }
        // This is the last file fallback. When an Outro2k-format file is found in the install
        // folder, it is translated into the WS 027 format, cached in the common application data
        // folder, and that copy is loaded.
        if (false == bFoundOne)
        {
          string pathOutro2kConfigs = ConstructProgramFilesOUTRO2KRibbonConfigFullPath();
          if (true == File.Exists(pathOutro2kConfigs))									// Got an Outro2k Config
          {
            string pathWS027Configs = ConstructCommonApplicationWSO27RibbonConfigFullPath();

            // The Outro2k file is translated only when no WS 027 file exists in the common folder
            // yet, or when the Outro2k file was written later than it. Otherwise the earlier
            // translation is reused, so a change to the Outro2k file is picked up on the next
            // ribbon load.
            if ((false == File.Exists(pathWS027Configs)) || 
                (0 < DateTime.Compare(File.GetLastWriteTime(pathOutro2kConfigs), File.GetLastWriteTime(pathWS027Configs))))
            {																						// WS 027 UI doesn't exist in Common App folder, or is older
              Stream stream = null;
              TextReader txtReader = null;
              try
              {
                String wsLocalApplicationDir = Path.GetDirectoryName(pathWS027Configs);
                // When the cache folder is created here, the built-in Users group is given
                // WriteData on it, so a later user can rewrite the translated file. The rule is
                // added only when this call creates the folder.
                if (!System.IO.Directory.Exists(wsLocalApplicationDir))
                {
                  System.IO.Directory.CreateDirectory(wsLocalApplicationDir);
                  DirectoryInfo d = new DirectoryInfo(wsLocalApplicationDir);
                  DirectorySecurity ac = d.GetAccessControl();
                  FileSystemAccessRule acr = new FileSystemAccessRule(new NTAccount("Users"), FileSystemRights.WriteData, AccessControlType.Allow);
                  ac.AddAccessRule(acr);
                  d.SetAccessControl(ac);
                }
                XmlDocument outro2kConfigsDoc = new XmlDocument();
                outro2kConfigsDoc.Load(pathOutro2kConfigs);

                // The translation rules are embedded in the assembly. If the resource name stops
                // matching, GetManifestResourceStream returns null, the StreamReader constructor
                // throws, and the catch below falls back to the embedded layout.
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(TRANSLATION_FILENAME);
                txtReader = new StreamReader(stream);
                string strTranslationDefinitions = txtReader.ReadToEnd();

                XmlDocument translationDefinitions = new XmlDocument();
                translationDefinitions.LoadXml(strTranslationDefinitions);
                XMLDiffRuleApplier ruleApplier = new XMLDiffRuleApplier(translationDefinitions);
                XmlDocument translatedConfigs = ruleApplier.Translate(outro2kConfigsDoc, Path.GetFileName(pathOutro2kConfigs));
                translatedConfigs.Save(pathWS027Configs);
                filePath = pathWS027Configs;
              }
              catch
              {
                filePath = null;
              }
              finally
              {
                if (null != stream)
                  stream.Close();
              }
            }																						// end - Create Outro2k Configs
            else
            {																						// Use existing Common App folder WS 027 UI
              filePath = pathWS027Configs;
            }																						// end - Use existing Common App folder WS 027 UI
            bFoundOne = true;
          }																						// end - Got an Outro2k Config
        }

        TextReader txtRdr = null;
        Stream strm = null;
        if (filePath != null)
        {
          txtRdr = new StreamReader(filePath);
        }
        else
        {
          // Resource lookup first tries a culture-specific name, then a neutral one. For an
          // English UI running Word 2010 in active mode, this tries
          // "...Configs.en.WSWordRibbon10-ActiveMode.xml" and then
          // "...Configs.WSWordRibbon10-ActiveMode.xml".
          string strFileName = ConstructWSO27RibbonConfigFileName();

          string strResourceContainerPath = "Com.weldaVo.WorkSiteOfficeAddins.Configs.";
          string strCurrentCulture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
          string strResourceLocalizedPath = strResourceContainerPath + strCurrentCulture + ".";

          strm = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResourceLocalizedPath + strFileName);
          if (null == strm)
            strm = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResourceContainerPath + strFileName);
          if (strm != null)
          {
            txtRdr = new StreamReader(strm);
          }
        }

        // If nothing was found at all, customUI stays an empty string, and that empty string is
        // what the host receives.
        if (null != txtRdr)
        {
          customUI = txtRdr.ReadToEnd();
          if (null != strm)
            strm.Close();
        }
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }

      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();

      LogHelper.TraceExit(string.Format("return: {0}", customUI));
      return customUI;
    }

    /// <summary>
    /// invoked when Ribbon is loaded
    /// </summary>
    /// <param name="ribbon">reference to Ribbon UI</param>
    public void OnRibbonLoaded(IRibbonUI ribbon)
    {
      LogHelper.TraceEnter();
      try
      {
        _wsCmdMgr.OnRibbonLoaded(ribbon);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      LogHelper.TraceExit();
    }

    /// <summary>
    /// Load image for control with image specified
    /// </summary>
    /// <param name="imageID">image ID</param>
    /// <returns></returns>
    public IPictureDisp getImages(string imageID)
    {
      LogHelper.TraceEnter();
      IPictureDisp ipd = null;
      try
      {
        System.Resources.ResourceManager rsManager = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ResourceManager;

        if (rsManager != null)
        {
          Object obj = rsManager.GetObject(imageID, CultureInfo.CurrentUICulture);

          if (obj != null)
          {
            Image btm = null;

            // Icons are converted to bitmaps. Any other resource is cast to Bitmap and throws if
            // it is not one, so getImages returns null.
            if (obj is Icon)
            {
              btm = ((Icon)obj).ToBitmap();
            }
            else
            {
              Bitmap bm = (Bitmap)obj;
              // MakeTransparent with no argument treats the bitmap's lower-left pixel color as the
              // transparent color.
              bm.MakeTransparent();
              btm = bm;
            }
            ipd = MyHost.Convert(btm);
          }
        }
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      LogHelper.TraceExit();
      return ipd;
    }
    #endregion
    /// <summary>
    /// Get string for Ribbon application name specified
    /// </summary>
    /// <returns></returns>
    private String GetRibbonConfigurationFileApplicationName()
    {
      LogHelper.TraceEnter();
      // The result is empty when the host is not Word, Excel or PowerPoint. The config file names
      // are then built without an application part.
      String strResult = String.Empty;
      if (this.applicationObject is Microsoft.Office.Interop.Excel.Application)
      {
        strResult = EXCEL_CONFIG_APPLICATION_NAME;
      }
      else if (this.applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
      {
        strResult = POWERPOINT_CONFIG_APPLICATION_NAME;
      }
      else if (this.applicationObject is Microsoft.Office.Interop.Word.Application)
      {
        strResult = WORD_CONFIG_APPLICATION_NAME;
      }
      LogHelper.TraceExit(String.Format("return: {0}", strResult));
      return strResult;
    }  // private String GetRibbonConfigurationFileApplicationName() {...}




    private string ConstructLocalApplicationOUTRO2KRibbonConfigLocalizedFullPath()
    {
      LogHelper.TraceEnter();
      string directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + LOCALAPPLICATION_FILEPATH_SUBDIRECTORY;
      string strFullPath = directoryPath + "\\" + ConstructOUTRO2KRibbonConfigFileName();
      LogHelper.TraceExit(String.Format("return: {0}", strFullPath));
      return strFullPath;
    }  // private string ConstructLocalApplicationOUTRO2KRibbonConfigLocalizedFullPath()

    private string ConstructLocalApplicationWSO27RibbonConfigLocalizedFullPath()
    {
      LogHelper.TraceEnter();
      string directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + LOCALAPPLICATION_FILEPATH_SUBDIRECTORY;
      string strFullPath = directoryPath + "\\" + ConstructWSO27RibbonConfigFileName();
      LogHelper.TraceExit(String.Format("return: {0}", strFullPath));
      return strFullPath;
    }  // private string ConstructLocalApplicationWSO27RibbonConfigLocalizedFullPath()

    private string ConstructCommonApplicationWSO27RibbonConfigFullPath()
    {
      LogHelper.TraceEnter();
      string directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + COMMONAPPLICATION_FILEPATH_SUBDIRECTORY;
      if (false == Directory.Exists(directoryPath))
      {
        Directory.CreateDirectory(directoryPath);
      }
      string strFullPath = directoryPath + "\\" + ConstructWSO27RibbonConfigFileName();
      LogHelper.TraceExit(String.Format("return: {0}", strFullPath));
      return strFullPath;
    }  // private string ConstructCommonApplicationWSO27RibbonConfigFullPath()

    private string ConstructProgramFilesWSO27RibbonConfigFullPath()
    {
      LogHelper.TraceEnter();
      string strFullPath = this.ConstructProgramFilesRibbonConfigPath() + ConstructWSO27RibbonConfigFileName();
      LogHelper.TraceExit(String.Format("return: {0}", strFullPath));
      return strFullPath;
    }  // private string ConstructProgramFilesWSO27RibbonConfigFullPath()

    private string ConstructOUTRO2KRibbonConfigFileName()
    {
      LogHelper.TraceEnter();
      string strConfigApp = this.GetRibbonConfigurationFileApplicationName();
      string strMode = _miscUtils.IsPassiveMode() ? OUTRO2K_PASSIVEMODE : OUTRO2K_ACTIVEMODE;
      // The Office version is decided by whether the host's ProductVersion starts with "14.0".
      // Anything else, including later versions, gets the 2007 naming.
      string strOfficeVersion = System.Windows.Forms.Application.ProductVersion.StartsWith(OFFICE2010_PRODUCTVERSION) ? OFFICE2010_OUTRO2KVERSION : OFFICE2007_OUTRO2KVERSION;
      // For example, Word in passive mode on 14.0 gives "WordInvolvedCorporateMode14UI.xml", and
      // in active mode on 2007 gives "WordInvolvedModeUI.xml".
      string strFileName = String.Format(OUTRO2K_CONFIGFILENAMEFORMAT, strConfigApp, strMode, strOfficeVersion);
      LogHelper.TraceExit(String.Format("return: {0}", strFileName));
      return strFileName;
    }  // private string ConstructOUTRO2KRibbonConfigFileName()

    private string ConstructWSO27RibbonConfigFileName()
    {
      LogHelper.TraceEnter();
      string strConfigApp = this.GetRibbonConfigurationFileApplicationName();
      string strMode = _miscUtils.IsPassiveMode() ? WSO27_PASSIVEMODE : WSO27_ACTIVEMODE;
      string strOfficeVersion = System.Windows.Forms.Application.ProductVersion.StartsWith(OFFICE2010_PRODUCTVERSION) ? OFFICE2010_WS027VERSION : OFFICE2007_WS027VERSION;
      // For example, Excel in passive mode on 14.0 gives "WSExcelRibbon10-PassiveMode.xml", and on
      // 2007 gives "WSExcelRibbon-PassiveMode.xml".
      string strFileName = String.Format(WSO27_CONFIGFILENAMEFORMAT, strConfigApp, strOfficeVersion, strMode);
      LogHelper.TraceExit(String.Format("return: {0}", strFileName));
      return strFileName;
    }  // private string ConstructWSO27RibbonConfigFileName()

    private string ConstructProgramFilesRibbonConfigPath()
    {
      LogHelper.TraceEnter();
      string strPath = String.Empty;
      strPath = _miscUtils.GetInstallPath();
      // When no install path is set, this returns an empty string. The program-files lookups then
      // become names relative to the current directory.
      if (null != strPath && 0 < strPath.Length)							// an install path value exists in the registry
      {
        // A trailing backslash is added only when one is missing. Both "C:\\X" and "C:\\X\\"
        // become "C:\\X\\IntegrationCustomUI\\".
        if (strPath.LastIndexOf('\\') != (strPath.Length - 1))			// Not already ends with backslash
          strPath = strPath + "\\";												// end - Add a trailing backslash
        strPath = strPath + "IntegrationCustomUI\\";
      }								
      string strReturn = strPath;
      LogHelper.TraceExit(String.Format("return: {0}", strReturn));
      return strReturn;
    }  // private string ConstructProgramFilesRibbonConfigPath()


    private string ConstructProgramFilesOUTRO2KRibbonConfigFullPath()
    {
      LogHelper.TraceEnter();
      string strFullPath = this.ConstructProgramFilesRibbonConfigPath() + this.ConstructOUTRO2KRibbonConfigFileName();
      LogHelper.TraceExit(String.Format("return: {0}", strFullPath));
      return strFullPath;
    }  // private string ConstructProgramFilesOUTRO2KRibbonConfigFullPath()



    private string ConstructProgramFilesWSO27RibbonConfigLocalizedFullPath()
    {
      LogHelper.TraceEnter();
      string strCultureLanguage = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
      string strFullPath = this.ConstructProgramFilesRibbonConfigPath() + strCultureLanguage + "\\" + this.ConstructWSO27RibbonConfigFileName();
      LogHelper.TraceExit(String.Format("return: {0}", strFullPath));
      return strFullPath;
    }  // private string ConstructProgramFilesWSO27RibbonConfigLocalizedFullPath()

    /// <summary>
    /// Invoked when some Office action is performed so that weldaVo addin can be
    /// apprised so that it can take proper action
    /// </summary>
    /// <param name="ribbonControl">reference to Office Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office actions hould be
    /// cancelled</param>
    public void OnMSOfficeAction(IRibbonControl ribbonControl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}, ref CancelDefault: {1}", ribbonControl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction(ribbonControl.Id, ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when weldaVo action occurs
    /// </summary>
    /// <param name="ribbonControl">reference to the Ribbon control where weldaVo action occurs</param>
    public void OnWorkSiteAction(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        if (ribbonControl.Id == "Jaldenex.WorkSiteUpgradeDocument")
        {
          _wsCmdMgr.WorkSiteFileConvertGroup();
        }
        else if (ribbonControl.Id == "WorkSiteFileNew")
        {
          // The OIA flag is set before WorkSiteFileNew runs.
          _wsCmdMgr._bOIAHandled = true;
          _wsCmdMgr.WorkSiteFileNew();
        }
        else
        {
          // The three EditWSProfile ids open the side pane only under Office 2007. In later
          // versions the command manager handles them.
          if (ribbonControl.Id == "Jaldenex.EditWSProfile" || ribbonControl.Id == "Jaldenex.EditWSProfile2" || ribbonControl.Id == "Jaldenex.EditWSProfile3")
          {
            if (MiscUtils.IsOffice2007(applicationObject))
            {
              ShowWorksiteProperties(ribbonControl);
            }
            else
            {
              _wsCmdMgr.OnWorkSiteAction(ribbonControl);
            } 
          }
          else
          {
            _wsCmdMgr.OnWorkSiteAction(ribbonControl);
          }
        }
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit();
    }
    #endregion

    /// <summary>
    /// Help text for Jaldenex WorkSite UI controls
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public string GetWSHelperText(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      string strText = string.Empty;
      try
      {
        strText = _wsCmdMgr.GetWSHelperText(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", strText));
      return strText;
    }

    /// <summary>
    /// Invoked when File Open action is performed on Word Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionWordFileOpen(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileOpen", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File Save action is performed on Word Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionWordFileSave(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSave", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File SaveAs action is performend on Word Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionWordFileSaveAs(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSaveAs", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when Send As Attachment action is performed on Word Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionWordFileSendAsAttachment(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSendAsAttachment", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File Open action is performed on Excel Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionExcelFileOpen(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileOpen", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File Open action is performed on Excel Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionExcelFileSave(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSave", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File SaveAs action is performed on Excel Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionExcelFileSaveAs(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSaveAs", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when Send As Attachment action is performed on Excel Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionExcelFileSendAsAttachment(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSendAsAttachment", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File Open action is performed on PowerPoint Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionPowerPointFileOpen(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileOpen", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File Save action is performed on PowerPoint Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionPowerPointFileSave(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSave", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when File SaveAs action is performed on PowerPoint Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionPowerPointFileSaveAs(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSaveAs", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Invoked when Send As Attachment action is performed on PowerPoint Ribbon
    /// </summary>
    /// <param name="Ctrl">reference to Ribbon control</param>
    /// <param name="CancelDefault">output parameter to indicate if Office action should
    /// be cancelled</param>
    public void OnActionPowerPointFileSendAsAttachment(IRibbonControl Ctrl, ref Boolean CancelDefault)
    {
      LogHelper.TraceEnter(String.Format("Ctrl: {0}, ref CancelDefault: {1}", Ctrl, CancelDefault));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnMSOfficeAction("FileSendAsAttachment", ref CancelDefault);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
    }

    /// <summary>
    /// Handler for weldaVo action which is invoked when toggle button is used to invoke
    /// corresponding command
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <param name="getPressed">indicator if button gets pressed (toggled)</param>
    public void OnWSToggleButtonAction(IRibbonControl ribbonControl, bool getPressed)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}, getPressed: {1}", ribbonControl, getPressed));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnWSToggleButtonAction(ribbonControl, getPressed);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit();
    }

    /// <summary>
    /// Handler for weldaVo action which is invoked when check box is used to invoke
    /// corresponding command
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <param name="getPressed">indicator if check box gets checked</param>
    public void OnWSCheckBoxAction(IRibbonControl ribbonControl, bool getPressed)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}, getPressed: {1}", ribbonControl, getPressed));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        // Check boxes reuse the toggle-button handler with the checked state as getPressed.
        _wsCmdMgr.OnWSToggleButtonAction(ribbonControl, getPressed);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit();
    }

    /// <summary>
    /// get text label for Jaldenex WorkSite UI controls
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public string GetWSControlLabel(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      string strText = string.Empty;
      try
      {
        strText = _wsCmdMgr.GetWSControlLabel(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", strText));
      return strText;
    }

    /// <summary>
    /// Load image for control with image specified
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public IPictureDisp GetWSControlImage(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      IPictureDisp ipd = null;
      try
      {
        ipd = _wsCmdMgr.GetWSControlImage(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", ipd));
      return ipd;
    }

    /// <summary>
    /// switch on/off availability for Jaldenex WorkSite UI controls
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public bool GetWSControlEnabled(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      bool enable = false;
      try
      {
        enable = _wsCmdMgr.GetWSControlEnabled(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", enable));
      return enable;
    }

    /// <summary>
    /// Returns visibility for Ribbon cotnrol specified
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public bool GetWSControlVisible(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      bool visible = false;
      try
      {
        visible = _wsCmdMgr.GetWSControlVisible(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", visible));
      return visible;
    }

    /// <summary>
    /// get supertip text for Jaldenex WorkSite UI controls
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public string GetWSControlSupertip(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      string strText = string.Empty;
      try
      {
        strText = _wsCmdMgr.GetWSControlSupertip(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", strText));
      return strText;
    }

    /// <summary>
    /// get screentip text for Jaldenex WorkSite UI controls
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public string GetWSControlDescription(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      string strText = string.Empty;
      try
      {
        strText = _wsCmdMgr.GetWSControlDescription(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", strText));
      return strText;
    }

    /// <summary>
    /// Pressed status for Jaldenex WorkSite UI controls
    /// </summary>
    /// <param name="ribbonControl">reference to Ribbon control</param>
    /// <returns></returns>
    public bool GetPressed(IRibbonControl ribbonControl)
    {
      LogHelper.TraceEnter(String.Format("ribbonControl: {0}", ribbonControl));
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      bool pressed = false;
      try
      {
        pressed = _wsCmdMgr.GetPressed(ribbonControl);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit(String.Format("return: {0}", pressed));
      return pressed;
    }
    /// <summary>
    /// The host hands over the task pane factory once. ShowWorksiteProperties throws if it has not
    /// arrived yet.
    /// </summary>
    public void CTPFactoryAvailable(Microsoft.Office.Core.ICTPFactory CTPFactoryInst)
    {
      LogHelper.TraceEnter();
      preservedCTPFactoryInst = CTPFactoryInst;
      LogHelper.TraceExit();
    }
    /// <summary>
    /// Keeps one task pane per document object, used as the key in ctpBars. The control is stored
    /// so a later edit click can replay the same command. A newly created pane is shown only after
    /// its properties are filled in, and it is destroyed if that fails.
    /// </summary>
    private bool ShowWorksiteProperties(Microsoft.Office.Core.IRibbonControl ribbonctrl)
    {
      LogHelper.TraceEnter();
      ribbonControlProperties = ribbonctrl;
      if (preservedCTPFactoryInst == null)
      {
        LogHelper.TraceExit("throw new InvalidOperationException('CTP factory missing')");
        throw new InvalidOperationException("CTP factory missing");
      }
      object app = System.Reflection.Missing.Value;
      string strpath = "";
      object doc = null;
      app = _wsCmdMgr.GetActiveWindow();
      _wsCmdMgr.GetActiveDocumentFullName(ref strpath, out doc);
      if (app == null)
      {
        LogHelper.TraceExit("throw new InvalidCastException('Application not supported')");
        throw new InvalidCastException("Application not supported");
      }
      Microsoft.Office.Core.CustomTaskPane propertiesBar;

      // The key is the document object returned by the command manager. Hashtable uses that
      // object's equality for lookup, so the same document must come back as an equal object for
      // its pane to be found.
      if (ctpBars.ContainsKey(doc))
      {
        propertiesBar = ctpBars[doc] as Microsoft.Office.Core.CustomTaskPane;
      }
      else
      {
        propertiesBar = preservedCTPFactoryInst.CreateCTP("iOffice.PropertiesBarControl", "Worksite Properties", app);
        // The pane starts hidden so it can be filled in before it is first shown.
        propertiesBar.Visible = false;
        propertiesBar.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;
        propertiesBar.DockPositionRestrict = Microsoft.Office.Core.MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;

        // expand the window size
        IPropertiesBarControl ctrl = propertiesBar.ContentControl as IPropertiesBarControl;
        // The pane height is the control height plus a tool-window caption, so the whole control
        // fits.
        propertiesBar.Height = ctrl.Height + SystemInformation.ToolWindowCaptionHeight;

        //Initialize this control
        IPropertiesBarControl loPropBar = propertiesBar.ContentControl as IPropertiesBarControl;
        loPropBar.EditPropertiesClicked += new EditPropertiesEventHandler(ctrl_EditPropertiesClicked);

        ctpBars[doc] = propertiesBar;
      }

      // Pressing the button while the pane is already visible leaves it unchanged. The pane does
      // not toggle off.
      if (propertiesBar.Visible == false)
      {
        bool ret = UploadWorksiteProperties(strpath, propertiesBar as Microsoft.Office.Core.CustomTaskPane);
        if (ret == true)
        {
          propertiesBar.Visible = true;
        }
        else
        {
          DestroyWorksitePropertiesBar(doc);
          LogHelper.TraceExit(String.Format("return: false", new object[0]));
          return false;
        }
      }
      LogHelper.TraceExit(String.Format("return: true", new object[0]));
      return true;
    }

    /// <summary>
    /// UploadWorksiteProperties always returns true, so the destroy branch in
    /// ShowWorksiteProperties is not reached through this path. A null profile list leaves the
    /// fields untouched.
    /// </summary>
    private bool UploadWorksiteProperties(string docPath, Microsoft.Office.Core.CustomTaskPane propertiesBar)
    {
      LogHelper.TraceEnter();
      //Ask WSO.dll to update the version info, send back the list for display
      ArrayList updatedProfileInfo = _wsCmdMgr.OnUpdateProfileInfoBar();

      if (updatedProfileInfo != null)
      {
        IPropertiesBarControl ctrl = propertiesBar.ContentControl as IPropertiesBarControl;
        IEnumerator iEnumerator = updatedProfileInfo.GetEnumerator();

        // Reading stops at the first item that is not a WSItem. Any items after it are skipped for
        // the text fields.
        while (iEnumerator.MoveNext())
        {
          WorkSiteAddinInterfaces.WSItem pDescriptor = iEnumerator.Current as WorkSiteAddinInterfaces.WSItem;
          if (pDescriptor == null)
          {
            break;
          }

          // Items are matched by the names "3", "24", "25" and "26" as they appear here. Other
          // names are left to the caption pass.
          if (pDescriptor.Name.Equals("3"))
          {
            ctrl.Description = pDescriptor.Object as String;
          }
          else if (pDescriptor.Name.Equals("24"))
          {
            ctrl.Comments = pDescriptor.Object as String;
          }
          else if (pDescriptor.Name.Equals("25"))
          {
            ctrl.Client = pDescriptor.Object as String;
          }
          else if (pDescriptor.Name.Equals("26"))
          {
            ctrl.Matter = pDescriptor.Object as String;
          }
        }

        SetPropertiesBarCtrlCaptions(ctrl, updatedProfileInfo);

      }
      LogHelper.TraceExit(String.Format("return: true", new object[0]));
      return true;
    }

    private void DestroyWorksitePropertiesBarEvent(WorkSiteAddinInterfaces.DocObjectArgs args)
    {
      LogHelper.TraceEnter();
      DestroyWorksitePropertiesBar(args.DocObject);
      LogHelper.TraceExit();
    }

    private void ActivateWorksitePropertiesBarEvent(WorkSiteAddinInterfaces.DocObjectArgs args)
    {
      LogHelper.TraceEnter();
      ActivateWorksitePropertiesBar(args.DocObject);
      LogHelper.TraceExit();
    }
    /// <summary>
    /// Removes the pane from the map before calling Delete. A document with no pane is ignored.
    /// </summary>
    internal void DestroyWorksitePropertiesBar(object doc)
    {
      LogHelper.TraceEnter();
      if (!ctpBars.ContainsKey(doc))
      {
        LogHelper.TraceExit();
        return;
      }
      Microsoft.Office.Core.CustomTaskPane propertiesBar = ctpBars[doc] as Microsoft.Office.Core.CustomTaskPane;
      ctpBars.Remove(doc); //remove from the hash.
      propertiesBar.Delete(); //Delete CFP.
      LogHelper.TraceExit();
    }
    /// <summary>
    /// At most one pane is visible at a time. The pane for the previous document is hidden and
    /// marked NeedReactivate. The active document's pane is shown again only if it was hidden this
    /// way, not if the user had closed it.
    /// </summary>
    private void ActivateWorksitePropertiesBar(object activeDoc)
    {
      LogHelper.TraceEnter();
      Microsoft.Office.Core.CustomTaskPane visibleBar = null;
      object visibleDoc = null;
      foreach (DictionaryEntry pair in ctpBars)
      {
        Microsoft.Office.Core.CustomTaskPane bar = pair.Value as Microsoft.Office.Core.CustomTaskPane;
        // The first visible pane found in Hashtable order counts as the visible one.
        if (bar.Visible == true)
        {
          visibleBar = bar;
          visibleDoc = pair.Key;
          break;
        }
      }
      // This is a reference comparison between document objects.
      if ((visibleBar != null) && (visibleDoc != activeDoc))
      {
        IPropertiesBarControl ctrl1 = visibleBar.ContentControl as IPropertiesBarControl;

        //Record the current task pane info, and restore it when we switch back to this mode
        ctrl1.NeedReactivate = true;
        visibleBar.Visible = false;
      }
      if (ctpBars.ContainsKey(activeDoc))
      {
        Microsoft.Office.Core.CustomTaskPane worksiteBar = ctpBars[activeDoc] as Microsoft.Office.Core.CustomTaskPane;
        if (worksiteBar.Visible == false)
        {
          //Reactivate BarControl only when needed.
          IPropertiesBarControl ctrl2 = worksiteBar.ContentControl as IPropertiesBarControl;
          if (ctrl2.NeedReactivate)
          {
            ctrl2.NeedReactivate = false;
            worksiteBar.Visible = true;
          }
        }
      }
      LogHelper.TraceExit();
    }
    /// <summary>
    /// The edit command is run first. The pane is then refilled from the profile, so it shows the
    /// values after the edit.
    /// </summary>
    void ctrl_EditPropertiesClicked(object sender)
    {
      LogHelper.TraceEnter();
      Microsoft.Office.Core.CustomTaskPane propertiesBar = null;
      string strFile = "";
      object oActiveDoc = null;

      //Edit Properties : Second step -- Update custom properties
      _wsCmdMgr.GetActiveDocumentFullName(ref strFile, out oActiveDoc);
      _wsCmdMgr.OnWorkSiteAction(ribbonControlProperties);

      if (ctpBars.Contains(oActiveDoc))
      {
        propertiesBar = ctpBars[oActiveDoc] as Microsoft.Office.Core.CustomTaskPane;
      }
      if (propertiesBar != null)
      {
        UploadWorksiteProperties(strFile, propertiesBar);
      }
      LogHelper.TraceExit();
    }

    private void SetPropertiesBarCtrlCaptions(IPropertiesBarControl ctrl, ArrayList items)
    {
      LogHelper.TraceEnter();
      // The foreach cast throws if the list holds a non-WSItem entry. Null entries, names that
      // are not integers, and empty captions, are skipped.
      foreach (WorkSiteAddinInterfaces.WSItem item in items)
      {
        int controlID = -1;
        if (null != item && int.TryParse(item.Name, out controlID))
        {
          if (item.Caption != null && item.Caption.Length > 0)
            ctrl.SetCaption(item.Caption, controlID);
        }
      }
      LogHelper.TraceExit();
    }

    /// <summary>
    /// Determines if iManExtensibility compatibility with WorkSite 8.5 SP3 patch 1 customer ini file
    /// has been set
    /// </summary>
    /// <returns></returns>
    private bool WS85SP3U1iManExtensibilityCompatible()
    {
      LogHelper.TraceEnter();
      bool compatible = false;
      string strValue = _wsCmdMgr.GetMiscUtils().GetOptionValue("INTEGRATION", "WS85SP3U1iManExtensibilityCompatible", "N");
      // Only "Y" or "y" turns compatibility on. A missing option defaults to "N".
      compatible = (strValue == "Y" || strValue == "y");
      LogHelper.TraceExit(String.Format("return: {0}", compatible));
      return compatible;
    }

    ///<summary>
    ///Inform weldaVo addin that BackStage Addin Tab model is hiding
    ///<param name="contextObject">the current context shown, not used 
    ///</summary>

    public void OnBackStageHide(Object contextObject)
    {
      LogHelper.TraceEnter();
      if (null != _wsCmdMgr)
        _wsCmdMgr.EnterOfficeEventHandling();
      try
      {
        _wsCmdMgr.OnBackStageHide(contextObject);
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.ET_LOG_T4, ex);
      }
      if (null != _wsCmdMgr)
        _wsCmdMgr.LeaveOfficeEventHandling();
      LogHelper.TraceExit();
    }
  }  // public class Connect: IDTExtensibility2, IRibbonExtensibility {...}
}  // namespace Com.weldaVo.WorkSiteOfficeAddins
