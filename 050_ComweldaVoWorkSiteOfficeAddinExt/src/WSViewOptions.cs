/*
 * Implements the COM command object for viewing WorkSite options through IWSBaseInterface. The
 * constructor fills the caption, label and tip texts from localizable resources, enables the
 * command and makes it visible. The host supplies application object, mode, name, window handle,
 * cache and options through set-only or read-write properties. Execute performs no action and
 * returns false. Setting WSOptions also replaces the static MiscUtil.WSOptions, which is state
 * shared with the other commands.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSViewOptions"), ClassInterface(ClassInterfaceType.None), ComVisible(true), Guid("7A9AE225-05DC-4dd4-B612-F818B2EA4879"), DefaultMember("Name")]
    public class WSViewOptions : IWSBaseInterface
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
        /// Image and Mask start as empty strings, and the mode starts as NONE until the host sets
        /// ApplicationMode.
        /// </summary>
        public WSViewOptions()
        {
            this.m_caption = LocalizableResources.Jaldenex_WorkSiteOptions;
            this.m_sImage = "";
            this.m_sMask = "";
            this.m_bVisible = true;
            this.m_hParentWnd = 0;
            this.m_enabled = true;
            this._appMode = EnumApplicationMode.NONE;
            this._miscUtil = new MiscUtil();
            this._fileUtil = new FileUtil();
            this._logEvent = new LogEvent();

            // The class has no ToString override and only interfaces besides object, so Name
            // becomes "Com.weldaVo.WorkSiteOfficeAddinExt.WSViewOptions".
            this.m_sName = this.ToString();

            this.m_sLabel = LocalizableResources.LABEL_OPTIONS;
            this.m_sScreentip = "";
            this.m_sDescription = this.m_sSupertip = LocalizableResources.SUPERTIP_VIEWWSOPTIONS;
        }

        /// <summary>
        /// Set-only; the stored name is not read back by any member of this class.
        /// </summary>
        public string ApplicationName
        {
            set
            {
                this.m_sApplicationName = value;
            }
        }

        public string Name
        {
            get
            {
                return this.m_sName;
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

        /// <summary>
        /// Held as a plain object, so any host application can be assigned.
        /// </summary>
        public object ApplicationObject
        {
            set
            {
                this.m_applicationObject = value;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                this.m_hParentWnd = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this.m_bVisible;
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

        public object WSCache
        {
            get
            {
                return this.m_oWSCache;
            }
            // The cast throws InvalidCastException for any non-null value that is not a WSCache;
            // null is accepted.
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
                // The static MiscUtil.WSOptions is written before the instance field, so options
                // set on this command become visible to every MiscUtil caller.
                WSViewOptions options = this;
                WSOptions options2 = value;
                MiscUtil.WSOptions = options2;
                options._wsOptions = options2;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                this._appMode = value;
            }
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

        /// <summary>
        /// Always returns false and leaves Cancel unchanged.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            return false;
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
