/*
 * Provides two COM-visible command objects for a host application: one mails a copy of the active
 * document, the other sends a link to it. The host hands each command its ApplicationObject,
 * ApplicationMode, ActiveFile, WSCache and the other setter values, polls Visible and Enabled to
 * decide how to show the button, and calls Execute on a click. Execute checks the active file,
 * raises OnSnapConnect if anyone subscribed and re-derives the mode, then dispatches on that mode
 * to an online, briefcase or mobile routine. Each sending routine resolves the file path to an
 * NRTDocument, gets a customized or default send command, puts the document in the
 * "SelectedNRTDocuments" context item and runs the command. Failures are published, logged and
 * shown, and finally blocks call EnableOfficeWindows(true) and end the wait cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;

using System.Reflection;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    #region SendWorkSiteCopy Class
    /// <summary>
    /// ClassInterfaceType.None exposes this class to COM only through the interfaces it implements,
    /// and the fixed Guid and ProgId are its registration identity, so changing either breaks
    /// existing registrations; DefaultMember makes Name the default member for late-bound callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("F0E7E331-0532-459d-BB4A-2047461DB5D6")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSendCopy")]
    [ClassInterface(ClassInterfaceType.None)]
    [System.Reflection.DefaultMember("Name")]
    public class WSSendCopy : IWSFileHandler, IWSCommandNotifications
    {
        #region Private Member Variables

        private string m_caption;
        private bool m_enabled;
        /// <summary>
        /// Session cache set by the host through WSCache; it is passed to RecordAuditTrialStatic
        /// before an online copy is sent.
        /// </summary>
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        /// <summary>
        /// Host application COM object; it stays null until the host sets ApplicationObject, and
        /// both Enabled and Visible pass it to MiscUtil checks.
        /// </summary>
        private object m_applicationObject;
        private Boolean m_bVisible;
        /// <summary>
        /// Reset to false at the start of Execute; the host reads it back through StatusChanged.
        /// </summary>
        private Boolean m_bStatusChanged;
        private String m_sImage;
        private String m_sMask;
        private WSOptions _wsOptions;
        /// <summary>
        /// Starts as Offline and is replaced by the ApplicationMode setter, and again in Execute by
        /// GetApplicationModeFromAppMode when OnSnapConnect has subscribers; SendMailAttachment
        /// branches on it.
        /// </summary>
        private EnumApplicationMode _appMode;
        private global::Jaldenex.Worksite.Common.WSApplication _wsApp;
        /// <summary>
        /// Active file supplied through ActiveFile; null disables the command, and its FullName is
        /// the path every lookup, audit and message uses.
        /// </summary>
        private IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        /// <summary>
        /// Defaults to SendMail; this is the operation value passed to RecordAuditTrialStatic in
        /// the online path.
        /// </summary>
        private EnumAttemptFileOperation m_enumAttFileOps;
        private Boolean m_bNoCmdUI;
        private String m_helpFile;
        private String m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        #endregion
        /// <summary>
        /// Sets the starting state: visible, enabled, and in Offline mode until the host says
        /// otherwise. Name comes from ToString, which this class does not override, so it is the
        /// full type name. Supertip and Description get the same resource string through the
        /// chained assignment.
        /// </summary>
        public WSSendCopy()
        {
            m_caption = Properties.LocalizableResources.Jaldenex_SendWorkSiteLink;
            m_sImage = "emailwsdoc.bmp";
            m_sMask = "emailwsdoc_mask.bmp";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;   //App is designed to be initially available to user.
            m_bNoCmdUI = false;
            m_sName = this.ToString();
            m_sLabel = Properties.LocalizableResources.LABEL_SENDCOPY;
            m_sScreentip = "";
            m_sSupertip = m_sDescription = Properties.LocalizableResources.SUPERTIP_SENDWSMAIL;
            _appMode = EnumApplicationMode.Offline;
            _wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            m_enumAttFileOps = EnumAttemptFileOperation.SendMail;
        }

        #region IWSDocumentNotifications and IWSCommandNotifications Public Properties

        /// <summary>
        /// Return the name of the COM object.
        /// </summary>
        public string Name
        {
            get
            {
                return m_sName;
            }
        }
        /// <summary>
        /// Return the caption to use on the controls
        /// </summary>
        public string Caption
        {
            get
            {
                return m_caption;
            }
        }
        /// <summary>
        /// Enable (true) or disable (false) the custom added menu
        /// </summary>
        public bool Enabled
        {
            // Checks run in order: if the host object is non-null and IsValidApplication matches
            // it against "Project" or "Visio", m_enabled is returned with no file checks at all.
            // Otherwise the button is off when there is no active file, in OutlookItemWindow mode,
            // when GetOpenedFileCount reports zero, when running inside another container, or when
            // IsWorkSiteDocument rejects the path. For example, an active file set while the host
            // has no open files gives false.
            get
            {
                // With a null host object the "Project"/"Visio" shortcut is skipped and the file
                // checks below decide the result.
                if (m_applicationObject != null)
                {
                    if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    {
                        return m_enabled;
                    }
                }
                if ((_wsFile == null) || (_appMode == EnumApplicationMode.OutlookItemWindow))
                    return false;

                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;
                  
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                // _wsFile is known to be non-null here because of the earlier null check, so
                // reading FullName cannot hit a null file.
                if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
                {
                    return false;
                }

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
        /// <summary>
        /// Set the name of the application we are connected against
        /// </summary>
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }
        /// <summary>
        /// Set the application object we are connected to.
        /// </summary>
        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }
        /// <summary>
        /// Set the parent window handle that owns us
        /// </summary>
        public int ParentWindowHandle
        {
            set
            {
                m_hParentWnd = value;
            }
        }
        /// <summary>
        /// Returns if this command is visible (true) or not (false)
        /// </summary>
        public bool Visible
        {
            // The button is hidden in OutlookItemWindow mode when IsRibbonControl reports false,
            // and whenever the code runs inside another container; otherwise it returns
            // m_bVisible, which no member of this class changes after the constructor sets it to
            // true.
            get
            {
                if (!MiscUtil.IsRibbonControl(m_applicationObject) && _appMode == EnumApplicationMode.OutlookItemWindow)
                    return false;

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }
                return m_bVisible;
            }
        }

        /// <summary>
        /// set the WSOptions type
        /// </summary>

        public WSOptions WSOptions
        {
            get
            {
                return _wsOptions;
            }
            set
            {
                // The chained assignment also stores the options in the static MiscUtil.WSOptions,
                // so MiscUtil helpers see whatever options were set most recently.
                _wsOptions = MiscUtil.WSOptions = value;
            }
        }
        /// <summary>
        /// Set the application mode we are operating under
        /// </summary>
        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
            }
        }

        /// <summary>
        /// Get/Set Status Changed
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

        /// <summary>
        /// Set Session Cache
        /// </summary>
        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }
            // The cast throws InvalidCastException for any object that is not a WSCache; null is
            // stored as is.
            set
            { m_oWSCache = (WSCache)value; }
        }

        /// <summary>
        /// Get and set the path+name of help file to be used. This object will store the 
        /// information passed to command bar or menu.
        /// </summary>
        public String HelpFile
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
        /// <summary>
        /// Get and set the ID to be used with the help file. This object will store the information
        /// passed to the command bar or menu
        /// </summary>
        public String HelpID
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

        /// <summary>
        /// Caption display in e.g. Fluent UI
        /// </summary>
        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }

        /// <summary>
        /// Description for this button when hoovering.Not used ATM
        /// </summary>
        public string Description
        {
            get
            {
                return m_sDescription;
            }
        }

        /// <summary>
        /// Summary text when Fluent display is used
        /// </summary>
        public string Screentip
        {
            get
            {
                return m_sScreentip;
            }
        }

        /// <summary>
        /// Detailed text for Fluent display when used
        /// </summary>
        public string Supertip
        {
            get
            {
                return m_sSupertip;
            }
        }
        #endregion

        #region IWSDocumentNotifications and IWSCommandNotifications Public Methods

        /// <summary>
        /// Implement main operation here
        /// </summary>
        /// <param name="Cancel"> out put to tell Word that WorkSite has cancelled this click.
        /// This is currently not used</param>
        public bool Execute(ref bool Cancel)
        {
            // The status flag is cleared before any check, so every path through Execute leaves it
            // false.
            m_bStatusChanged = false;

            // With no active file the user gets an exclamation box and the click reports false;
            // the try/finally below is not entered, so EnableOfficeWindows is not called on this
            // path.
            if (_wsFile == null)
            {
                MessageBox.Show(
                Properties.LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT,
                Properties.LocalizableResources._WORKSITE,
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);
                return false;
            }

            // A file that IsWorkSiteDocument rejects makes the click report true without anything
            // being sent or shown.
            if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
            {
                return true;
            }

            // Handlers run synchronously with this as sender and null event data, and only
            // afterwards is the mode re-derived from its current value, so SendMailAttachment sees
            // the re-derived mode.
            if (OnSnapConnect != null)
            {
                OnSnapConnect(this, null);
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
            }
            try
            {
                return SendMailAttachment();
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.ExternalFault, e, string.Empty);
                // The using block turns theming on only while the error box is shown and disposes
                // it right after.
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCSENDCOPY.Replace("%1", _wsFile.FullName) + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
                _logEvent.LogErrorEvent(e.ToString());
            }
            finally
            {
                // Runs whenever the try block was entered, whether SendMailAttachment returned or
                // threw, so host windows are enabled again after any send attempt.
                MiscUtil.EnableOfficeWindows(true);
            }
            return false;
        }

        private bool SendMailAttachment()
        {
            // Online goes to OnlineSendMailAttachment. OfflineBriefcase returns false with an
            // information box only when GetDocumentFromFilename finds nothing for the path and
            // CanWeShowThisMenuItem("Mail Local Attachment") is false; in every other briefcase
            // case, and for any other mode, this method returns true with no further action of its
            // own.
            switch (_appMode)
            {
                case EnumApplicationMode.Online:
                    return OnlineSendMailAttachment();
                case EnumApplicationMode.OfflineBriefcase:
                    if (MiscUtil.GetDocumentFromFilename(_wsFile.FullName) == null && !_miscUtil.CanWeShowThisMenuItem("Mail Local Attachment"))
                    {
                        MessageBox.Show(_wsFile.FullName + Properties.LocalizableResources.IDS_MSG,
                            Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    return true;
                default:
                    return true;
            }
        }

        private bool OnlineSendMailAttachment()
        {
            // The audit record is written first; if RecordAuditTrialStatic returns false nothing
            // else happens and the method returns false, without a wait cursor or message.
            if (MiscUtil.RecordAuditTrialStatic(m_oWSCache, m_applicationObject, m_sApplicationName, _wsFile.FullName, m_enumAttFileOps, ""))
            {
                Jaldenex.WorkSite.weldaVo.NRTDocument document = null;
                SendDocCopyCmd sendMailInteroperateCommand = null;
                string filePath = _wsFile.FullName;

                // Balanced by EndWaitCursor in the finally block; the cursor is also ended before
                // each message box and before the command runs so the user sees a normal cursor
                // during those dialogs.
                MiscUtil.BeginWaitCursor();
                try
                {
                    // An empty path returns false inside the try, so the finally still re-enables
                    // windows and ends the cursor.
                    if (string.IsNullOrEmpty(filePath))
                    {
                        return false;
                    }

                    // The copy path resolves the file through
                    // OnlineGetPrintingDocumentFromFilename, whereas the link path uses
                    // OnlineGetDocumentFromFilename.
                    document = MiscUtil.OnlineGetPrintingDocumentFromFilename(filePath);
                    
                    if (document == null)
                    {
                        MiscUtil.EndWaitCursor();
                        MessageBox.Show(filePath + Properties.LocalizableResources.IDS_MSG,
                            Properties.LocalizableResources.IDS_INTEGRATION_OFFICE, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        return false;
                    }

                    // A command from CustomizedCommand.GetSendCopyCommand takes priority; when it
                    // yields null the default SendDocCopyCmdClass is created instead.
                    CustomizedCommand customizedCommand = new CustomizedCommand();
                    sendMailInteroperateCommand = (SendDocCopyCmd)customizedCommand.GetSendCopyCommand();
                    if (sendMailInteroperateCommand == null)
                    {
                        sendMailInteroperateCommand = new SendDocCopyCmdClass();
                    }


                    // The raw COM collection is given to Initialize, and the WSContextItems
                    // wrapper built on it is used to add and remove entries by name.
                    Jaldenex.Worksite.iManExt.ContextItems contextItems = new ContextItemsClass();
                    var items = new global::Jaldenex.Worksite.Common.WSContextItems(contextItems);

                    ((ICommand)sendMailInteroperateCommand).Initialize(contextItems);
                    // The context item holds an array of documents, so the single resolved
                    // document is put into a one-element array.
                    Jaldenex.WorkSite.weldaVo.NRTDocument[] wrapperedSelected=new Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                    wrapperedSelected[0]=document;
                    items.Add("SelectedNRTDocuments", wrapperedSelected);
                    // The cursor is ended while the command runs and begun again only for the
                    // cleanup that follows.
                    MiscUtil.EndWaitCursor();
                    ((ICommand)sendMailInteroperateCommand).Execute();
                    MiscUtil.BeginWaitCursor();
                    // The selection entry is removed only after Execute returns; if Execute
                    // throws, the catch block runs instead and the entry stays.
                    items.Remove("SelectedNRTDocuments");
                    MiscUtil.EndWaitCursor();
                    return true;
                }
                catch (System.Exception e)
                {
                    LogHelper.PublishException(ExceptionType.ExternalFault, e, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCSENDCOPY.Replace("%1", _wsFile.FullName) + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                    }
                    _logEvent.LogErrorEvent(e.ToString());

                }
                finally
                {
                    // Runs on every exit from the try, including the early false returns and
                    // exceptions; the audit record written earlier is not undone.
                    MiscUtil.EnableOfficeWindows(true);
                    MiscUtil.EndWaitCursor();
                }
            }
            return false;
        }
        /// <summary>
        /// Set-only; assigning null makes Enabled return false and Execute show the no-document
        /// message.
        /// </summary>
        public IWSFile ActiveFile
        {
            set
            {
                _wsFile = value;
            }
        }

        /// <summary>
        /// Sets/gets the Attempted File Operation
        /// </summary>
        public EnumAttemptFileOperation AttemptFileOperation
        {
            // The host may replace the operation; in this class the value read here is what gets
            // audited by OnlineSendMailAttachment.
            get
            {
                return m_enumAttFileOps;
            }
            set
            {
                m_enumAttFileOps = value;
            }
        }
        /// <summary>
        /// Both properties from IWSCommandNotifications
        /// </summary>
        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Call when the command status need to be reevaluated. This is a private addition,
        /// Does not follow the normal approach - the system will ignore these events.
        /// The calling application will not detect these events as they are private. The Code
        /// will check .StatusChanged on the calling main method.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            // The accessor bodies are empty, so any handler passed to add or remove is dropped and
            // never invoked.
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Field-like event raised from Execute before the mode is recomputed; with no subscribers
        /// the mode is left as the host set it.
        /// </summary>
        public event EventHandler OnSnapConnect;

        #endregion

    }
    #endregion  //Command to Send Copy of Doc

    #region SendWorkSiteLink Class
    /// <summary>
    /// Same COM setup as the copy command, with its own Guid and ProgId, which must stay distinct
    /// from it and unchanged once registered.
    /// </summary>
    [ComVisible(true)]
    [Guid("29D394F7-EB76-42fa-89EE-8DBB068D17DD")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSendLink")]
    [ClassInterface(ClassInterfaceType.None)]
    [System.Reflection.DefaultMember("Name")]
    public class WSSendLink : IWSFileHandler, IWSCommandNotifications
    {
        #region Private Member Variables

        private string m_caption;
        private bool m_enabled;
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private Boolean m_bVisible;
        private Boolean m_bStatusChanged;
        private String m_sImage;
        private String m_sMask;
        private WSOptions _wsOptions;
        private EnumApplicationMode _appMode;
        private global::Jaldenex.Worksite.Common.WSApplication _wsApp;
        private IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private Boolean m_bNoCmdUI;
        private String m_helpFile;
        private String m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        #endregion
        /// <summary>
        /// Same defaults as the copy command except for the link images, label, supertip text and
        /// the SendLink operation value.
        /// </summary>
        public WSSendLink()
        {
            m_caption = Properties.LocalizableResources.Jaldenex_SendWorkSiteLink;
            m_sImage = "sendlink.bmp";
            m_sMask = "sendlink_mask.bmp";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;   //App is designed to be initially available to user.
            m_bNoCmdUI = false;
            m_sName = this.ToString();
            m_sLabel = Properties.LocalizableResources.LABEL_SENDLINK;
            m_sScreentip = "";
            m_sSupertip = m_sDescription= Properties.LocalizableResources.SUPERTIP_SENDWORKSITELINK;
            _appMode = EnumApplicationMode.Offline;
            _wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            m_enumAttFileOps = EnumAttemptFileOperation.SendLink;
        }

        #region IWSDocumentNotifications and IWSCommandNotifications Public Properties

        /// <summary>
        /// Return the name of the COM object.
        /// </summary>
        public string Name
        {
            get
            {
                return m_sName;
            }
        }
        /// <summary>
        /// Return the caption to use on the controls
        /// </summary>
        public string Caption
        {
            get
            {
                return m_caption;
            }
        }
        /// <summary>
        /// Enable (true) or disable (false) the custom added menu
        /// </summary>
        public bool Enabled
        {
            // Unlike the copy command, the "Project"/"Visio" shortcut is tried without a null
            // check on the host object, OfflineBriefcase mode also disables the button, and the
            // open-file and container checks are skipped when the host object is null. For
            // example, with a null host object, Online mode and a path IsWorkSiteDocument accepts,
            // the result is m_enabled.
            get
            {
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    return m_enabled;
                }
                
                if ((_wsFile == null) || (_appMode == EnumApplicationMode.OutlookItemWindow) || _appMode == EnumApplicationMode.OfflineBriefcase)
                    return false;

                if (m_applicationObject != null && _miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;

                if (m_applicationObject != null && MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                // _wsFile is non-null here because the earlier check returned false for null.
                if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
                {
                    return false;
                }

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
        /// <summary>
        /// Set the name of the application we are connected against
        /// </summary>
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }
        /// <summary>
        /// Set the application object we are connected to.
        /// </summary>
        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }
        /// <summary>
        /// Set the parent window handle that owns us
        /// </summary>
        public int ParentWindowHandle
        {
            set
            {
                m_hParentWnd = value;
            }
        }
        /// <summary>
        /// Returns if this command is visible (true) or not (false)
        /// </summary>
        public bool Visible
        {
            // Only the OutlookItemWindow rule applies here; unlike the copy command there is no
            // container check, so the link button stays visible inside another container.
            get
            {
                if (!MiscUtil.IsRibbonControl(m_applicationObject) && _appMode == EnumApplicationMode.OutlookItemWindow)
                    return false;

                return m_bVisible;
            }
        }

        /// <summary>
        /// set the WSOptions type
        /// </summary>

        public WSOptions WSOptions
        {
            get
            {
                return _wsOptions;
            }
            set
            {
                // Also stores the options in the static MiscUtil.WSOptions, shared with every
                // other command that sets it.
                _wsOptions = MiscUtil.WSOptions = value;
            }
        }
        /// <summary>
        /// Set the application mode we are operating under
        /// </summary>
        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
            }
        }

        /// <summary>
        /// Get/Set Status Changed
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

        /// <summary>
        /// Set Session Cache
        /// </summary>
        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }
            // The cast throws InvalidCastException for any object that is not a WSCache; null is
            // stored as is.
            set
            { m_oWSCache = (WSCache)value; }
        }

        /// <summary>
        /// Get and set the path+name of help file to be used. This object will store the 
        /// information passed to command bar or menu.
        /// </summary>
        public String HelpFile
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
        /// <summary>
        /// Get and set the ID to be used with the help file. This object will store the information
        /// passed to the command bar or menu
        /// </summary>
        public String HelpID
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
    
        /// <summary>
        /// Caption display in e.g. Fluent UI
        /// </summary>
        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }

        /// <summary>
        /// Description for this button when hoovering.Not used ATM
        /// </summary>
        public string Description
        {
            get
            {
                return m_sDescription;
            }
        }

        /// <summary>
        /// Summary text when Fluent display is used
        /// </summary>
        public string Screentip
        {
            get
            {
                return m_sScreentip;
            }
        }

        /// <summary>
        /// Detailed text for Fluent display when used
        /// </summary>
        public string Supertip
        {
            get
            {
                return m_sSupertip;
            }
        }
        #endregion

        #region IWSDocumentNotifications and IWSCommandNotifications Public Methods

        /// <summary>
        /// Implement main operation here
        /// </summary>
        /// <param name="Cancel"> out put to tell Word that WorkSite has cancelled this click.
        /// This is currently not used</param>
        public bool Execute(ref bool Cancel)
        {
            // Checks run before any state changes: a null file or an empty FullName shows an
            // exclamation box and returns false, and only then is the status flag cleared and
            // OnSnapConnect raised.
            if (_wsFile == null)
            {
                MessageBox.Show(
                Properties.LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT,
                Properties.LocalizableResources._WORKSITE,
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);
                return false;
            }
            if (string.IsNullOrEmpty(_wsFile.FullName))
            {
                MessageBox.Show("There is no active document to send.",
                "WorkSite Office Integration",
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);
                return false;
            }

            m_bStatusChanged = false;
            if (OnSnapConnect != null)
            {
                OnSnapConnect(this, null);
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);                
            }

            // This check runs after the mode is re-derived; a rejected file shows IDS_MSG_INFO15
            // with the file's Name, not its full path, in place of "%1" and returns false.
            if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
            {
                MessageBox.Show(Properties.LocalizableResources.IDS_MSG_INFO15.Replace("%1",_wsFile.Name), Properties.LocalizableResources._WORKSITE,
                MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }
            
            try
            {
                // When WSApplication reports SupportOffSite and IsMobileDocumentOnly is true for
                // the path, the user is warned with IDS_SENDLINK_DOCUMENTNOTUPLOADED and nothing
                // is sent.
                if (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SupportOffSite && MiscUtil.IsMobileDocumentOnly(_wsFile.FullName))
                {
                    MessageBox.Show(Properties.LocalizableResources.IDS_SENDLINK_DOCUMENTNOTUPLOADED, Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                
                // The return value of SendDocumentLink is ignored: Execute returns true whenever
                // it does not throw, even when the routine showed its own message and returned
                // false.
                SendDocumentLink();
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.ExternalFault, e, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCSENDLINK.Replace("%1", _wsFile.FullName) + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
                _logEvent.LogErrorEvent(e.ToString());
            }
            return false;
           
        }

        private Boolean SendDocumentLink()
        {
            // Online and Mobile both use the online routine and OfflineBriefcase uses the
            // portable-document routine; any other mode, including the constructor's Offline
            // default when the host never sets a mode and no OnSnapConnect handler changes it,
            // shows an information box and returns false.
            switch (_appMode)
            {
                case EnumApplicationMode.Online:
                    return OnlineSendDocumentLink();
                case EnumApplicationMode.OfflineBriefcase:
                    return OfflineSendDocumentLink();
                case EnumApplicationMode.Mobile:
                    return OnlineSendDocumentLink();
                default:
                    MessageBox.Show(_wsFile.FullName + Properties.LocalizableResources.IDS_MSG,
                        Properties.LocalizableResources.IDS_INTEGRATION_OFFICE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
            }

        }

        /// <summary>
        /// Delegates to the online routine, the same way SendDocumentLink handles Mobile mode.
        /// </summary>
        private bool MobileSendDocumentLink()
        {
            return OnlineSendDocumentLink();
        }

        /// <summary>
        /// Resolves the path with OnlineGetDocumentFromFilename, builds the context with the
        /// selected document and "IManExt3.SendThisVersion" set to true, and disables host windows
        /// while the command runs. Errors are reported with E_ING_SEND_LINK_FAILURE and this
        /// class's type name rather than the exception type.
        /// </summary>
        private bool OnlineSendDocumentLink()
        {
            Jaldenex.WorkSite.weldaVo.NRTDocument document = null;
            SendLinkCmd sendLinkInteroperateCommand = null;
            string filePath = _wsFile.FullName;
            MiscUtil.BeginWaitCursor();
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    return false;
                }
                // A null document means the path is not known to the server; the cursor is ended
                // before the message so the dialog shows a normal cursor.
                document = MiscUtil.OnlineGetDocumentFromFilename(filePath);

                if (document == null)
                {
                    MiscUtil.EndWaitCursor();
                    MessageBox.Show(Properties.LocalizableResources.IDS_MSG_INFO15.Replace("%1",_wsFile.FullName), Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // A command from GetSendLinkCommand takes priority; when it yields null the
                // default SendLinkCmdClass is used.
                CustomizedCommand customizedCommand = new CustomizedCommand();
                sendLinkInteroperateCommand = (SendLinkCmd)customizedCommand.GetSendLinkCommand();
                if (sendLinkInteroperateCommand == null)
                {
                    sendLinkInteroperateCommand = new SendLinkCmdClass();
                }
                Jaldenex.Worksite.iManExt.ContextItems contextItems = new ContextItemsClass();
                var items = new global::Jaldenex.Worksite.Common.WSContextItems(contextItems);
                
                ((ICommand)sendLinkInteroperateCommand).Initialize(contextItems);
                Jaldenex.WorkSite.weldaVo.NRTDocument[] wrappedSelected = new Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                wrappedSelected[0] =document;
                items.Add("SelectedNRTDocuments", wrappedSelected);
                // The flag is added alongside the selection before Execute.
                items.Add("IManExt3.SendThisVersion", true);
                MiscUtil.EndWaitCursor();
                // Host windows are disabled only for the duration of the command; the finally
                // block turns them back on whether Execute returns or throws.
                MiscUtil.EnableOfficeWindows(false);
                ((ICommand)sendLinkInteroperateCommand).Execute();
                MiscUtil.BeginWaitCursor();
                items.Remove("SelectedNRTDocuments");
                MiscUtil.EndWaitCursor();
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.ExternalFault, e, string.Empty);
                WSMessageBox.Show(Properties.LocalizableResources.E_ING_SEND_LINK_FAILURE + System.Environment.NewLine, this.GetType().ToString() + Environment.NewLine + e.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(e));

                _logEvent.LogErrorEvent(e.ToString());
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }
            return false;
        }

        /// <summary>
        /// Mirrors the online routine, but the document comes from GetPortableDocumentFromPath, so
        /// it serves briefcase files.
        /// </summary>
        private bool OfflineSendDocumentLink()
        {
            Jaldenex.WorkSite.weldaVo.NRTDocument document = null;
            SendLinkCmd sendLinkInteroperateCommand = null;
            string filePath = _wsFile.FullName;
            MiscUtil.BeginWaitCursor();
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    return false;
                }

                document = MiscUtil.GetPortableDocumentFromPath(filePath);
                
                // A null result shows IDS_MSG_INFO15 with the full path and returns false; the
                // finally still re-enables windows and ends the cursor.
                if(document == null)
                {
                    MiscUtil.EndWaitCursor();
                    MessageBox.Show(Properties.LocalizableResources.IDS_MSG_INFO15.Replace("%1",filePath), Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                        
                CustomizedCommand customizedCommand = new CustomizedCommand();
                sendLinkInteroperateCommand=(SendLinkCmd)customizedCommand.GetSendLinkCommand();
                if(sendLinkInteroperateCommand==null){
                    sendLinkInteroperateCommand=new SendLinkCmdClass();
                }
                Jaldenex.Worksite.iManExt.ContextItems contextItems = new ContextItemsClass();
                var items = new global::Jaldenex.Worksite.Common.WSContextItems(contextItems);

                ((ICommand)sendLinkInteroperateCommand).Initialize(contextItems);
                Jaldenex.WorkSite.weldaVo.NRTDocument[] wrappedSelected = new Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                wrappedSelected[0]=document;
                items.Add("SelectedNRTDocuments", wrappedSelected);
                items.Add("IManExt3.SendThisVersion", true);
                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(false);
                ((ICommand)sendLinkInteroperateCommand).Execute();
                // The wait cursor begun here for cleanup is ended by the finally block, since the
                // success path returns without ending it itself.
                MiscUtil.BeginWaitCursor();
                items.Remove("SelectedNRTDocuments");
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.ExternalFault, e, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    // Unlike the online routine, this error box names the exception type and is
                    // shown inside a theming scope.
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOCSENDLINK.Replace("%1", _wsFile.FullName) + Environment.NewLine, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
                _logEvent.LogErrorEvent(e.ToString());
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }
            return false;
        }

        /// <summary>
        /// Set-only; null disables the button and makes Execute show the no-document message.
        /// </summary>
        public IWSFile ActiveFile
        {
            set
            {
                _wsFile = value;
            }
        }

        /// <summary>
        /// Sets/gets the Attempted File Operation
        /// </summary>
        public EnumAttemptFileOperation AttemptFileOperation
        {
            // Defaults to SendLink; in this class no method reads it except this getter.
            get
            {
                return m_enumAttFileOps;
            }
            set
            {
                m_enumAttFileOps = value;
            }
        }
        /// <summary>
        /// Both properties from IWSCommandNotifications
        /// </summary>
        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Call when the command status need to be reevaluated. This is a private addition,
        /// Does not follow the normal approach - the system will ignore these events.
        /// The calling application will not detect these events as they are private. The Code
        /// will check .StatusChanged on the calling main method.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            // The accessor bodies are empty, so any handler passed to add or remove is dropped and
            // never invoked.
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Raised from Execute after the file checks and before the mode is recomputed; handlers
        /// receive this as sender and null event data.
        /// </summary>
        public event EventHandler OnSnapConnect;
        #endregion

    }
    #endregion  //Command to Send Link of Doc
}
