/*
 * Command object, exposed to COM, that acts on the host's active file. Execute looks up the
 * printing document for that file's full name and takes the server name of the document's session
 * as its caption. The host must set ActiveFile before calling Execute. StatusChanged is raised
 * only when a non-empty server name is found, so the host knows to read Caption again. Errors are
 * logged and shown to the user, and Execute then returns false.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;
using System.ComponentModel;
using Resources = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources;
using Jaldenex.Worksite.Common;
using System.Drawing;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Registered with COM under a fixed Guid and ProgId. With ClassInterfaceType.None, COM callers
    /// reach it only through IWSFileHandler and IWSBaseInterface.
    /// </summary>
    [Guid("6F16A50F-9A89-4511-B7FE-594ECA941024")] //9.2 - regenerated for static registry, to avoid conflict with any old registry entries
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSetCostRecoveryCaption")]
    [ComVisible(true)]
    [DefaultMember("Name")]
    public class WSSetCostRecoveryCaption : IWSFileHandler, IWSBaseInterface
    {
        /// <summary>
        /// Empty until Execute finds a document; after that it holds the server name, which Caption
        /// returns.
        /// </summary>
        string m_caption;
        bool m_enabled;
        WSCache m_oWSCache;
        int m_hParentWnd;
        object m_applicationObject;
        bool m_bVisible;
        bool m_bStatusChanged;
        string m_sImage;
        string m_sMask;
        WSOptions _wsOptions = null;
        EnumApplicationMode _appMode;
        MiscUtil _miscUtil;
        FileUtil _fileUtil;
        LogEvent _logEvent;
        string m_helpFile;
        string m_helpID;

        string m_sApplicationName;
        string m_sName;
        string m_sLabel;
        string m_sDescription;
        string m_sScreentip;
        string m_sSupertip;

        /// <summary>
        /// The file supplied by the host through ActiveFile; Execute reads its FullName both for
        /// the lookup and for the error text.
        /// </summary>
        IWSFile m_wsFile;
        EnumAttemptFileOperation m_enumAttFileOps;
        bool m_bNoCmdUI = false;

        public WSSetCostRecoveryCaption()
        {
            m_caption = "";
            m_sImage = null;
            m_sMask = null;
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;

            _appMode = default(EnumApplicationMode);
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_sName = this.ToString();
            m_sLabel = Resources.LABEL_ABOUT;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = Resources.SUPERTIP_ABOUT;
        }

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
            }
        }

        public string ApplicationName { set { m_sApplicationName = value; } }

        public object ApplicationObject { set { m_applicationObject = value; } }

        public string Caption
        {
            get
            {
                return m_caption;
            }
        }

        public string Description { get { return m_sDescription; } }

        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
        }

        public bool Execute(ref bool Cancel)
        {
            try
            {
                // A file with no full name ends the command with false, without any lookup.
                if (m_wsFile.FullName == null)
                    return false;

                NRTDocument	doc = MiscUtil.OnlineGetPrintingDocumentFromFilename(m_wsFile.FullName);

                // Finding no matching document still counts as success: true is returned and the
                // caption keeps its previous value.
                if (doc != null)
                {
                    m_caption = doc.Database.Session.ServerName;

                    // Raised only for a non-empty server name. It is never reset here, so it stays
                    // true until the host clears it through the setter.
                    if (!String.IsNullOrEmpty(m_caption))
                        StatusChanged = true;
                }

                return true;
            }
            catch (Exception e)
            {
                // The exception is published to the log first. It is then shown with the
                // ERROR_COSTRECOVERY text, whose %1 is replaced by the file's full name, followed
                // by the exception type, message and full stack trace.
                LogHelper.PublishException(ExceptionType.UI, e, string.Empty);
                using (new EnableThemingInScope(true))
                    WSMessageBox.Show(Resources.ERROR_COSTRECOVERY.Replace("%1", m_wsFile.FullName) + Environment.NewLine,
                                e.GetType().ToString() + Environment.NewLine + e.Message,
                                e.GetCompleteStackTrace());
            }

            return false;
        }

        #region Manifest Helpfile

        public string HelpFile
        {
            get // Returns the fullpath name to the manifest helpfile
            {
                return m_helpFile;
            }
            set // Sets the m_helpFile member to the manifest helpfile
            {
                m_helpFile = value;
            }
        }

        public string HelpID
        {
            get // Returns the help topic ID for this class
            {
                return m_helpID;
            }
            set // Sets the m_helpID member
            {
                m_helpID = value;
            }
        }

        #endregion Manifest Helpfile

        public string Image { get { return m_sImage; } }
        public string Label { get { return m_sLabel; } }

        public string Mask
        {
            get
            {
                return m_sMask;
            }
        }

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

        public string Screentip { get { return m_sScreentip; } }

        /// <summary>
        /// A plain flag with no side effects; Execute sets it, and the host reads and clears it.
        /// </summary>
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

        public string Supertip { get { return m_sScreentip; } }

        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
        }

        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }
            set
            {
                m_oWSCache = (WSCache)value;
            }
        }


        public WSOptions WSOptions
        {
            get
            {
                return _wsOptions;
            }
            set
            {
                _wsOptions = value;
            }
        }



        public IWSFile ActiveFile
        {
            set
            {
                m_wsFile = value;
            }
        }



        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
            }
        }


        /// <summary>
        /// Stored and returned for the host; Execute does not read it.
        /// </summary>
        public EnumAttemptFileOperation AttemptFileOperation
        {
            get
            {
                return m_enumAttFileOps;
            }
            set
            {
                m_enumAttFileOps = value;
            }
        }
    }
}
