/*
 * Provides the WorkSite About command: the host sets cache, options, mode, application name and
 * object, and an optional parent window, then calls Execute. Execute copies these onto a single
 * AboutBox created in the constructor and works out a file location from registry values read
 * through ReadRegCustomClass. It then initializes the box and shows it modally, owned by the
 * parent window when one is set. The command is always enabled and visible; failures are logged,
 * shown in a message box and returned as false.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;

using Com.weldaVo.WorkSiteAddinInterfaces;    // IWSBaseInterface
using Com.weldaVo.WorkSiteLib;                // FilenameUtil, FileUtil
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    [ComVisible(true)]
    [Guid("E24D67A0-C987-4920-822A-1F82A154247F")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSAbout")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class WSAbout : IWSBaseInterface
    {
        // WSBaseInterface

        private string m_caption;
        /// <summary>
        /// Set to true in the constructor and never changed, so Enabled always returns true.
        /// </summary>
        private bool m_enabled;

        private WSCache m_oWSCache = null;

        private int m_hParentWnd = 0;
        private object m_applicationObject = null;

        private bool m_bVisible;
        private bool m_bStatusChanged = false;

        private string m_sImage;
        private string m_sMask;

        /// <summary>
        /// Adapts the raw parent window handle to IWin32Window so that ShowDialog can use it as the
        /// owner.
        /// </summary>
        internal class WindowWrapper : System.Windows.Forms.IWin32Window
        {
            public IntPtr Handle { get; private set; }
            public WindowWrapper(IntPtr hwnd)
            {
                Handle = hwnd;
            }
        }

        WSOptions _wsOptions;
        EnumApplicationMode _appMode;
        MiscUtil _miscUtil;
        FileUtil _fileUtil;
        LogEvent _logEvent;        
        /// <summary>
        /// Created once in the constructor, so every Execute call reuses and re-initializes the
        /// same dialog instance.
        /// </summary>
        AboutBox aboutBox;

        public WSAbout()
        {
            m_caption = LocalizableResources.CTL_WORKSITE_ABOUT_CAPTION;
            // Image and mask are null, so the command carries no bitmap.
            m_sImage = null;
            m_sMask = null;
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            _appMode = EnumApplicationMode.UndefinedMode;
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_sName = ToString();
            
            m_sLabel = LocalizableResources.LABEL_ABOUT;

            m_sScreentip = "";
            // Description and supertip share the same localized text, and the screen tip is empty.
            m_sDescription = m_sSupertip =LocalizableResources.SUPERTIP_ABOUT;

            aboutBox = new AboutBox();
           
           
        }

        /// <summary>
        /// Properties
        /// </summary>
        /// 
        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
            }
        }

        /// <summary>
        /// Application name
        /// </summary>
        private string m_sApplicationName;
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }

       /// <summary>
       /// Application object
       /// </summary>
        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }

        public string Caption
        {
            get
            {
                return m_caption;
            }
        }
        public string Description
        {
            get { return m_sDescription; }
        }

        public bool Enabled
        {
            get { return m_enabled; }
        }

       

        /// <summary>
        /// Returns true once the dialog has been closed. Any exception is logged, shown with the
        /// about-dialog error text and turned into false. Cancel is not read.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {

            try
            {
                using (new EnableThemingInScope(true))
                {
                    aboutBox.WSCache = m_oWSCache;
                    aboutBox.WSOptions = _wsOptions;

                    // Application object and name are passed on only when set, so a null value
                    // never overwrites what the reused dialog already holds.
                    if (m_applicationObject != null)
                    {
                        aboutBox.ApplicationObject = m_applicationObject;
                    }

                    if (m_sApplicationName != null)
                    {
                        aboutBox.ApplicationName = m_sApplicationName;
                    }

                    aboutBox.ApplicationMode = _appMode;

                    RenreDex.ReadRegCustomClass ReadCus = new RenreDex.ReadRegCustomClass();
                    string strAcrobatPath = null;
                    bool bIsAcrobatInstall = false;

                    if (null != ReadCus)
                    {
                        // With an application name, the location starts from the AcrobatPath
                        // registry value; when that is non-empty, it is replaced by the reader's
                        // InstallRootPath. A trailing separator and the current culture's LCID are
                        // then appended, so a root P becomes P\1033 for en-US.
                        if (null != m_sApplicationName && m_sApplicationName.Length > 0)
                        {
                            // check for acrobat installation...
                            strAcrobatPath = ReadCus.QueryStringValue("Common\\InstallRoot\\AcrobatPath", "");
                            if (null != strAcrobatPath && strAcrobatPath.Length > 0)
                            {
                                strAcrobatPath = ReadCus.InstallRootPath;
                            }

                            if ((strAcrobatPath.LastIndexOf(Path.DirectorySeparatorChar)) != (strAcrobatPath.Length - 1))
                            {
                                strAcrobatPath = strAcrobatPath + Path.DirectorySeparatorChar;
                            }
                            int localeid = System.Globalization.CultureInfo.CurrentCulture.LCID;
                            strAcrobatPath += localeid.ToString();

                            bIsAcrobatInstall = true;
                        }
                        else
                        {
                            // Without an application name, the iOfficePath value is used as the
                            // base folder instead.
                            strAcrobatPath = ReadCus.QueryStringValue("Common\\InstallRoot\\iOfficePath", "");
                        }
                    }

                    if (null != strAcrobatPath)
                    {
                        // Adds the trailing separator again, so the LCID folder becomes P\1033\
                        // before the file checks below.
                        if ((strAcrobatPath.LastIndexOf(Path.DirectorySeparatorChar)) != (strAcrobatPath.Length - 1))
                        {
                            strAcrobatPath = strAcrobatPath + Path.DirectorySeparatorChar;
                        }

                        // In the Acrobat case, the resource DLL name is appended only if that file
                        // exists; otherwise the folder path itself is passed on.
                        if (bIsAcrobatInstall)
                        {
                            if (File.Exists(strAcrobatPath + "iManAcrobatRes.dll"))
                            {
                                strAcrobatPath += "iManAcrobatRes.dll";
                            }
                        }
                        else
                        {
                            // For the Office path, the iO2003 subfolder wins over iO2007, and the
                            // add-in DLL name is appended whether or not either folder exists. For
                            // example, base Q\ with only iO2007 present gives
                            // Q\iO2007\WorkSiteOfficeAddinExt.dll.
                            if (Directory.Exists(strAcrobatPath + "iO2003"))
                            {
                                strAcrobatPath = strAcrobatPath + "iO2003" + Path.DirectorySeparatorChar;
                            }
                            else if (Directory.Exists(strAcrobatPath + "iO2007"))
                            {
                                strAcrobatPath = strAcrobatPath + "iO2007" + Path.DirectorySeparatorChar;
                            }
                            
                            strAcrobatPath += "WorkSiteOfficeAddinExt.dll";
                        }

                        // Assigned only when a path was resolved; otherwise FileLocation is not
                        // set on this call.
                        aboutBox.FileLocation = strAcrobatPath;
                    }

                    // Initialize runs after every property for this call has been assigned, so it
                    // sees the current values.
                    aboutBox.Initialize();

                    // A zero handle shows the dialog without an explicit owner; any other value is
                    // wrapped and used as the owner window.
                    if (m_hParentWnd == 0)
                    {
                        aboutBox.ShowDialog();
                    }
                    else
                    {
                        aboutBox.ShowDialog(new WindowWrapper(new IntPtr(m_hParentWnd)));
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Unmanaged, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                            LocalizableResources.ERROR_ABOUTDIALOG + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                            ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
       
            return false;
        }

        private string m_helpFile = null;
        public string HelpFile
        {
            get
            {
                return m_helpFile;
            }
            set
            {
                m_helpFile = value;
            }
        }

        private string m_helpID = null;
        public string HelpID
        {
            get
            {
                return m_helpID;
            }
            set
            {
                m_helpID = value;
            }
        }

        public string Image
        {
            get
            {
                return m_sImage;
            }
        }

        private string m_sLabel;
        private string m_sDescription;
        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }

        public string Mask
        {
            get
            {
                return m_sMask;
            }
        }

        string m_sName;
        public string Name
        {
            get
            {
                return m_sName;
            }
           
        }

        public int ParentWindowHandle
        {
            set
            {
                m_hParentWnd = value;
            }
        }

        string m_sScreentip;
        public string Screentip
        {
            get { return m_sScreentip; }
        }

        

        public bool StatusChanged
        {
            get
            {
                return m_bStatusChanged;
            }
            set
            {
                m_bStatusChanged = value;
            }
        }

        string m_sSupertip;
        public string Supertip
        {
            get { return m_sSupertip; }
        }

        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
        }

        public object WSCache
        {
            get { return m_oWSCache; }
            set
            {
                // The cast throws for values that are not a WSCache; null is accepted and passed
                // on to the dialog in Execute.
                m_oWSCache = (WSCache)value;
            }
        }
        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            set { _wsOptions = value; }
        }
       
    }
}
