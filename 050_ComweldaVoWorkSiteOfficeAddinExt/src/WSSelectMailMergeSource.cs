/*
 * Adds a COM-visible Word command that lets the user pick one document, online or offline, as a
 * mail merge source. The host first sets the application object, window handle, cache, options and
 * mode through the setter properties. It then reads Visible and Enabled and calls Execute. Execute
 * raises OnSnapConnect, re-derives the mode, shows a selection dialog through MiscUtil and, when
 * exactly one document comes back, opens it. The opened file is stored for the host to read
 * through SelectedFile, and each Execute call clears the previous result first.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.WorkSite;
using iMapp = Com.Jaldenex.WorkSite.weldaVo;
using iDocUtils = Com.Jaldenex.WorkSite.weldaVo.DocumentUtils;

using Cult = System.Globalization.CultureInfo;

using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
//FIX 9.0 p03 NRT upgradation start
using ConfigKeys = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.ConfigKeys;
//FIX 9.0 p03 NRT upgradation end
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// With ClassInterfaceType.None, COM generates no class interface, so COM clients reach this
    /// object only through the interfaces it implements.
    /// </summary>
    [ComVisibleAttribute(true),
    ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSelectMailMergeSource"),
    Guid("582DD7AB-A887-4c1a-B56B-5D277713B451"),
    ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class WSSelectMailMergeSource : IWSSelectMailMergeSource, IWSBaseInterface, IWSCommandNotifications
    {
        #region Private Variables

        private String m_caption;
        private bool m_enabled;
        private WSCache m_oWSCache;
        /// <summary>
        /// Window handle passed to the selection dialog; it is zero until ParentWindowHandle is
        /// set.
        /// </summary>
        private int m_hParentWnd;
        /// <summary>
        /// Checked by Enabled, Visible and Execute, and passed to the dialog calls, so it must be
        /// set before any of them is used.
        /// </summary>
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions;
        /// <summary>
        /// Starts as Default; Execute refuses to run while the mode is still Default after it has
        /// been re-derived.
        /// </summary>
        private EnumApplicationMode _appMode;
        /// <summary>
        /// Holds the file opened by the last Execute that got exactly one document; it stays null
        /// after any other outcome.
        /// </summary>
        private WSFile m_wsFile;
        private MiscUtil _miscUtil = new MiscUtil();
        private FileUtil _fileUtil = new FileUtil();
        private LogEvent _logEvent = new LogEvent();
        /// <summary>
        /// Caption for the selection dialog; it stays null unless FormCaption is set.
        /// </summary>
        private string m_sFormCaption;
        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        #endregion

        #region Construction
        public WSSelectMailMergeSource()
        {
            m_caption = null;
            m_sImage = "merge_16.bmp";
            m_sMask = "merge_16_mask.bmp";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            _appMode = EnumApplicationMode.Default;
            // The class does not override ToString, so the default object implementation sets Name
            // to the full type name.
            m_sName = ToString();
            //FIX 9.0 p03 NRT upgradation start
            m_sLabel = m_sDescription = "";
            m_sScreentip = "";
            m_sSupertip = "";
            //FIX 9.0 p03 NRT upgradation end
        }
        #endregion

        #region Metadata

        public String Name
        {
            get { return m_sName; }
        }

        public String Caption
        {
            get { return m_caption; }
        }

        public bool Enabled
        {
            get 
            {
                // Hosting inside another container disables the command even though m_enabled is
                // true.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;
                return m_enabled; 
            }
        }

        public string Image
        {
            get { return m_sImage; }
        }

        public string Mask
        {
            get { return m_sMask; }
        }

        public string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        public object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        public bool Visible
        {
            get 
            {
                // The command is hidden in EnterpriseMobile mode and whenever MiscUtil does not
                // accept the application object as Word.
                if (_appMode == EnumApplicationMode.EnterpriseMobile)
                    return false;

                if (!MiscUtil.IsValidApplication(m_applicationObject, "Word"))
                    return false;

                return m_bVisible;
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
                // The value is also written to the static MiscUtil.WSOptions, so every user of
                // MiscUtil sees the value set most recently.
                MiscUtil.WSOptions = value;
                this._wsOptions = value;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        public bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }

        public object WSCache
        {
            get { return m_oWSCache; }
            // A value that is not a WSCache throws InvalidCastException here, while null is
            // accepted and stored.
            set { m_oWSCache = (WSCache)value; }
        }

        public string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value; }
        }

        public string HelpID
        {
            get { return m_helpID; }
            set { m_helpID = value; }
        }

        //FIX 9.0 p03 NRT upgradation start
        public string Label
        {
            get { return m_sLabel; }
        }

        public string Description
        {
            get { return m_sDescription; }
        }

        public string Screentip
        {
            get { return m_sScreentip; }
        }

        public string Supertip
        {
            get { return m_sSupertip; }
        }
        //FIX 9.0 p03 NRT upgradation end
        #endregion

        #region Execute
        public bool Execute(ref bool Cancel)
        {
            // Resetting Cancel and the stored file means any early return leaves SelectedFile null
            // and Cancel false unless a later step sets it.
            Cancel = false;

            if (m_wsFile != null)
            {
                m_wsFile = null;
            }

            if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                return false;

            if (_appMode == EnumApplicationMode.EnterpriseMobile)
                return false;

            try
            {
                m_bStatusChanged = false;
                // The event is raised with null arguments, and the mode is re-derived only when a
                // handler is attached; otherwise the mode set by the host is kept.
                if (OnSnapConnect != null)
                {
                    OnSnapConnect(this, null);
                    _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode); //NRT
                }

                // The mode is checked again because the re-derived value may now be
                // EnterpriseMobile or still Default.
                if ((_appMode == EnumApplicationMode.EnterpriseMobile) || (_appMode == EnumApplicationMode.Default))
                    return false;

                // A one-entry command list whose single label is the select-file command; the
                // dialog returns the chosen command as SelectedCommands.
                String[] cmdMenuArr = new String[1];
                cmdMenuArr.Initialize();
                cmdMenuArr[0] = LocalizableResources.IDS_SELECTFILE_CMD;

                // Only the two online modes and EnterpriseOffline show a dialog; online selection
                // goes through GetOnlineFiles and offline through GetOfflineFiles.
                switch (_appMode)
                {
                    case EnumApplicationMode.OpenExistingFile:
                    case EnumApplicationMode.SaveAsNewFile:
                        _miscUtil.GetOnlineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, m_sFormCaption, cmdMenuArr, true, false, null, false);
                        break;
                    case EnumApplicationMode.EnterpriseOffline:
                        _miscUtil.GetOfflineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, m_sFormCaption, cmdMenuArr, true, false);
                        break;
                }

                // A null SelectedCommands is treated as the user cancelling, so Cancel is set to
                // true.
                if (_miscUtil.SelectedCommands == null)
                {
                    Cancel = true;
                    return false;
                }

                EnumAttemptFileOperation foType = EnumAttemptFileOperation.OpenFile;

                // Only command value 1 continues. Any other value returns false with Cancel left
                // false, and a value that cannot convert to int throws and ends in the catch
                // block.
                if ((int)Convert.ChangeType(_miscUtil.SelectedCommands, typeof(int)) != 1)
                {
                    return false;
                }

                // If SelDocs is not an object array, the as-cast yields null and the call is
                // treated as cancelled.
                object[] selDocs = _miscUtil.SelDocs as object[];

                if (selDocs == null)
                {
                    Cancel = true;
                    return false;
                }

                // With zero or several documents selected, no file is opened, yet Execute still
                // returns true and SelectedFile stays null.
                if (selDocs.Length == 1)
                {
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument nrtDoc = null;

                    // Offline selections are already documents, whereas online entries are first
                    // resolved through GetIManDocumentFromObject.
                    if (_appMode == EnumApplicationMode.EnterpriseOffline)
                        nrtDoc = selDocs[0] as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                    else
                        nrtDoc = _miscUtil.GetIManDocumentFromObject(selDocs[0]) as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;

                    if (nrtDoc == null)
                    {
                        return false;
                    }

                    if (_appMode == EnumApplicationMode.OpenExistingFile || _appMode == EnumApplicationMode.SaveAsNewFile)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManDocument imanDoc = nrtDoc as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                        // foType is always OpenFile here, and Cancel is passed by reference so the
                        // handler can set it on the caller's variable.
                        m_wsFile = _miscUtil.HandleOnlineFileOperation(m_oWSCache, imanDoc, null, foType, ref Cancel);
                    }
                    else
                    {
                        m_wsFile = _miscUtil.HandleOfflineFileOperation(nrtDoc, null, foType, ref Cancel);
                    }
                }
                return true;
            }
            //FIX 9.0 p03 NRT upgradation start
            catch (Exception ex)
            {
                // Any exception is logged, shown to the user with its type, message and full stack
                // trace, and then reported as a false return.
                LogHelper.PublishException(ExceptionType.GeneralException, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_MAILMERGESOURCE + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }

                return false;
            }
            //FIX 9.0 p03 NRT upgradation end
        }
        #endregion

        #region Result

        /// <summary>
        /// Read by the host after Execute; it is null until a run succeeds with a single document.
        /// </summary>
        public IWSFile SelectedFile
        {
            get { return m_wsFile; }
        }

        public string FormCaption
        {
            set { m_sFormCaption = value; }
        }

        #endregion

        #region IWSCommandNotifications Interface implementation

        /// <summary>
        /// The empty accessors discard any subscription, so this event never reaches a handler.
        /// </summary>
        public event System.EventHandler OnStatusChanged
        {
            add { }
            remove { }
        }
        /// <summary>
        /// Raised by Execute before it re-derives the application mode.
        /// </summary>
        public event System.EventHandler OnSnapConnect;

        #endregion IWSCommandNotifications Interface implementation
    }
}
