/*
 * Implements the add-in command object that switches integration mode, exposed to COM through
 * IWSBaseInterface. The constructor reads the current mode from the registry and picks a caption
 * that offers the opposite mode. It also fills the fixed label and tip texts from localizable
 * resources. The host pushes context in through set-only properties: application object, mode,
 * name, window handle, cache and options. Execute performs no action here and returns false.
 * Setting WSOptions also replaces the static MiscUtil.WSOptions, so that value is shared with
 * every other user of MiscUtil.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Win32;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSwitchIntegrationMode"), Guid("B8B8DD9A-8CD9-4235-B6AC-7F98F388717F"), DefaultMember("Name"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    internal class WSSwitchIntegrationMode : IWSBaseInterface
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
        private WSOptions _wsOptions;
        private EnumApplicationMode _appMode;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        /// <summary>
        /// Registry paths and value names are read under HKLM first, and under HKCU only as a
        /// fallback.
        /// </summary>
        private const string KEY_COMMON = @"SOFTWARE\Jaldenex\WorkSiteMP\5.0\Common";
        private const string KEY_INT_MODE_NAME = "IntegrationMode";
        private const string KEY_INSTALLROOT = @"SOFTWARE\Jaldenex\WorkSiteMP\5.0\InstallRoot";
        private const string KEY_VALUE_OFFICEPATH = "iOfficePath";

        public WSSwitchIntegrationMode()
        {
            // "Active" is kept when the machine-wide key does not exist, so a missing key means
            // the caption offers passive mode.
            string strRegValue = "Active";

            RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY_COMMON);
            if (key != null)
            {
                // When the key exists but has no IntegrationMode value, the default "ActiveMode"
                // is returned. A value that is not a string makes the cast throw.
                strRegValue = (string)key.GetValue(KEY_INT_MODE_NAME, "ActiveMode");
                key.Close();
            }

            // The current-user key is consulted only when the machine-wide read leaves the value
            // null.
            if (strRegValue == null)
            {
                key = Registry.CurrentUser.OpenSubKey(KEY_COMMON);
                if (key != null)
                {
                    strRegValue = (string)key.GetValue(KEY_INT_MODE_NAME, "ActiveMode");
                    key.Close();
                }
            }

            // The comparisons ignore case. A null value, "ActiveMode", "Active" or "A" means the
            // add-in is active now, so the caption offers the switch to passive. For example, "a"
            // matches "A".
            if ((strRegValue == null) || (string.Compare(strRegValue, "ActiveMode", true) == 0) || (string.Compare(strRegValue, "Active", true) == 0) || (string.Compare(strRegValue, "A", true) == 0))
            {
                m_caption = LocalizableResources.Jaldenex_SwitchtoPassiveMode;
            }
            else if (((strRegValue != null) && (string.Compare(strRegValue, "PassiveMode", true) == 0)) || (string.Compare(strRegValue, "Passive", true) == 0) || (string.Compare(strRegValue, "P", true) == 0))
            {
                // Any value matching neither list, such as "Hybrid", leaves m_caption null.
                m_caption = LocalizableResources.Jaldenex_SwitchtoActiveMode;
            }
            m_sImage = "";
            m_sMask = "";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            _appMode = EnumApplicationMode.NONE;
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            // The class has no ToString override and no base class besides object, so Name is the
            // full type name "Com.weldaVo.WorkSiteOfficeAddinExt.WSSwitchIntegrationMode".
            m_sName = this.ToString();

            m_sLabel = LocalizableResources.LABEL_SWITCH_ING_MODE;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_SWITCHINTMODE;
        }

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                this._appMode = value;
            }
        }

        public string ApplicationName
        {
            set
            {
                this.m_sApplicationName = value;
            }
        }

        public object ApplicationObject
        {
            set
            {
                this.m_applicationObject = value;
            }
        }

        public string Caption
        {
            get
            {
                return this.m_caption;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.m_enabled;
            }
        }

        /// <summary>
        /// Always reports false and changes no state, including Cancel and the registry.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            return false;
        }

        public string HelpFile
        {
            get
            {
                return this.m_helpFile;
            }
            set
            {
                this.m_helpFile = value;
            }
        }

        public string HelpID
        {
            get
            {
                return this.m_helpID;
            }
            set
            {
                this.m_helpID = value;
            }
        }

        public string Image
        {
            get
            {
                return this.m_sImage;
            }
        }

        public string Mask
        {
            get
            {
                return this.m_sMask;
            }
        }

        public string Name
        {
            get
            {
                return this.m_sName;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                this.m_hParentWnd = value;
            }
        }

        public bool StatusChanged
        {
            get
            {
                return this.m_bStatusChanged;
            }
            set
            {
                this.m_bStatusChanged = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this.m_bVisible;
            }
        }

        public object WSCache
        {
            get
            {
                return this.m_oWSCache;
            }
            set
            {
                this.m_oWSCache = (WSCache) value;
            }
        }

        public WSOptions WSOptions
        {
            get
            {
                return this._wsOptions;
            }
            set
            {
                // The static MiscUtil.WSOptions is assigned before the instance field, so later
                // MiscUtil calls from any command see these options.
                WSSwitchIntegrationMode mode = this;
                WSOptions options = value;
                MiscUtil.WSOptions = options;
                mode._wsOptions = options;
            }
        }

        public string Label
        {
            get
            {
                return this.m_sLabel;
            }
        }

        public string Description
        {
            get
            {
                return this.m_sDescription;
            }
        }

        public string Screentip
        {
            get
            {
                return this.m_sScreentip;
            }
        }

        public string Supertip
        {
            get
            {
                return this.m_sSupertip;
            }
        }
    }
}
