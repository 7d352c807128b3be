/*
 * Provides a COM-visible Office add-in command that sends a copy of the host's active file as a
 * mail attachment. The host pushes state in through setters such as ActiveFile, ApplicationObject,
 * ApplicationName and ApplicationMode, and reads Enabled to decide whether to offer the command.
 * Execute checks the active file, raises OnSnapConnect and re-derives the mode, then calls
 * SendMailAttachment, which branches on that mode. Only ONLINE mode sends anything.
 * OnlineSendMailAttachment puts the file's NRT document and its temp copy into context items, runs
 * a send-copy command over them, and then records an audit trail.
 */
using System;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteLib;
using AddinEnum = Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Com.Jaldenex.Worksite.iManExt;
using System.Collections.Generic;
//This file is written in UTF-8 Standard.
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// This is a client site plugin. It will be used by actual WorkSiteAddin project.
    /// It sends a copy of the active document as a mail attachment.
    /// </summary>
    [ComVisible(true)]
    [Guid("D78151FC-04E3-462b-8071-C00B7A37FDB6")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSendMail")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class WSSendMail : IWSFileHandler, IWSBaseInterface, IWSCommandNotifications
    {
        #region Implementation of  WorkSiteAddinInterface
        /// <summary>
        /// Starts in OFFLINE mode, with file operations set to view and no checkout, until the host
        /// assigns other values through the setters.
        /// </summary>
        public WSSendMail()
        {
            m_caption = null;
            m_sImage = "";
            m_sMask = "";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            m_bNoCmdUI = true;

            _appMode = AddinEnum.EnumApplicationMode.OFFLINE;
            _wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            m_enumAttFileOps = AddinEnum.EnumAttemptFileOperation.ATTEMPT_VIEW | AddinEnum.EnumAttemptFileOperation.DONOT_ATTEMPT_CHECKOUT;
            // ToString is not overridden, so the name is the full type name, and Name is the COM
            // default member.
            m_sName = ToString();
            m_sLabel = LocalizableResources.LABEL_SENDCOPY;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_SENDWSMAIL;
        }

        public String Name
        {
            get { return m_sName; }
        }

        public String Caption
        {
            get { return m_caption; }
        }

        /// <summary>
        /// Project and Visio hosts return m_enabled before any other test, so the command can show
        /// as enabled there even with no active file. Other hosts need a file, a non-LOCAL mode, at
        /// least one opened file and no outer container.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    return m_enabled;
                }
                if (_wsFile == null || _appMode == AddinEnum.EnumApplicationMode.LOCAL)
                    return false;

                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

                return m_enabled;
            }
        }
        public String Image
        {
            get { return m_sImage; }
        }

        public String Mask
        {
            get { return m_sMask; }
        }
        public String ApplicationName
        {
            set { m_sApplicationName = value; }
        }
        public Object ApplicationObject
        {
            set { m_applicationObject = value; }
        }
        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        public bool Visible
        {
            get { return m_bVisible; }
        }

        public AddinEnum.WSOptions WSOptions
        {
            get { return _wsOptions; }
            // MiscUtil.WSOptions is set through the type, not an instance, so the same options
            // reach every caller that reads it.
            set { MiscUtil.WSOptions = _wsOptions = value; }
        }

        public AddinEnum.EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }
        public bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }
        public Object WSCache
        {
            get { return m_oWSCache; }
            // The cast throws InvalidCastException for any non-null value that is not a WSCache.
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
        public String Label
        {
            get { return m_sLabel; }
        }
        public String Description
        {
            get { return m_sDescription; }
        }
        public String Screentip
        {
            get { return m_sScreentip; }
        }
        public String Supertip
        {
            get { return m_sSupertip; }
        }
        /// <summary>
        /// Initially the menu item is enabled.
        /// If the user clicks this menu item, this method is called.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            // StatusChanged is cleared on each run, and nothing later in Execute sets it again.
            m_bStatusChanged = false;

            if (_wsFile == null)
            {
                MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            // A file outside WorkSite always returns false. The information message appears only
            // when CanWeShowThisMenuItem refuses "Mail Local Attachment".
            if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
            {
                if (!_miscUtil.CanWeShowThisMenuItem("Mail Local Attachment"))
                {
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO16.Replace("%1", _wsFile.FullName), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                return false;
            }

            // _appMode is re-derived only when a handler is attached. With no subscribers, the
            // mode the host set earlier is used unchanged.
            if (OnSnapConnect != null)
            {
                OnSnapConnect(this, null);
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
            }

            try
            {
                return SendMailAttachment();
            }
            catch (Exception ex)
            {
                // The exception is logged, shown and written to the event log, and is not
                // rethrown, so control falls through to the final return false.
                LogHelper.PublishException(ExceptionType.TYPE_ERROR, ex);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCSENDMAIL.Replace("%1", _wsFile.FullName) + Environment.NewLine,
                    ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
                _logEvent.LogErrorEvent(ex.ToString());
            }
            finally
            {
                // Re-enables Office windows on every exit from the try block, including a
                // successful return.
                MiscUtil.EnableOfficeWindows(true);
            }

            return false;
        }

        private bool SendMailAttachment()
        {
            // Each case returns directly. Only ONLINE does any sending, and OFFLINE or an
            // unrecognised mode reports success without a send.
            switch (_appMode)
            {
                case AddinEnum.EnumApplicationMode.ONLINE:
                    return OnlineSendMailAttachment();

                case AddinEnum.EnumApplicationMode.NRTC:
                    var nrtDoc = MiscUtil.GetDocumentFromFilename(_wsFile.FullName);
                    // The inner if is the whole body of this if. A missing document shows the
                    // message and returns false only when the menu check refuses. In every other
                    // case NRTC returns true without sending.
                    if (nrtDoc == null)
                        if (!_miscUtil.CanWeShowThisMenuItem("Mail Local Attachment"))
                        {
                            MessageBox.Show(LocalizableResources.IDS_MSG_INFO15.Replace("%1", _wsFile.FullName), LocalizableResources._WORKSITE,
                               MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }

                    return true;

                case AddinEnum.EnumApplicationMode.OFFLINE:
                default:
                    return true;
            }
        }

        private bool OnlineSendMailAttachment()
        {
            NRTDocument doc = null;
            SendDocCopyCmd cmd = null;

            // The attachment is the temp copy of the file. FullName is used only to look up the
            // NRT document and for the audit record.
            string _tempFileName = _wsFile.TempFileFullName;

            MiscUtil.BeginWaitCursor();
            try
            {
                // An empty temp name returns before the audit call. The finally block still
                // restores the Office windows and the cursor.
                if (String.IsNullOrEmpty(_tempFileName))
                    return false;

                doc = MiscUtil.OnlineGetDocumentFromFilename(_wsFile.FullName);
                if (doc == null)
                {
                    // The wait cursor is ended before the dialog so it does not stay busy while
                    // the user reads. The finally block calls EndWaitCursor again on the way out.
                    MiscUtil.EndWaitCursor();
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO15.Replace("%1", _tempFileName), LocalizableResources._WORKSITE,
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                CustomizedCommand customizedCmd = new CustomizedCommand();
                // A cast failure here or in the fallback path lands in the catch below. When the
                // customized command is null, the stock SendDocCopyCmdClass is used.
                cmd = (SendDocCopyCmd)customizedCmd.GetSendCopyCommand();
                if (cmd == null)
                {
                    cmd = new SendDocCopyCmdClass();
                }
                ContextItems cmditem = new ContextItemsClass();
                // The wrapper is built over cmditem, the same collection object that is passed to
                // Initialize below.
                global::Jaldenex.Worksite.Common.WSContextItems contextItemsWrapper = new global::Jaldenex.Worksite.Common.WSContextItems(cmditem);

                // Input			
                (cmd as ICommand).Initialize(cmditem);
                // Single-element arrays pair the one NRT document with its one temp file path
                // under the two keys below.
                NRTDocument[] NRTDocs = new NRTDocument[] { doc };
                string[] attachmentpath = new string[] { _tempFileName };
                contextItemsWrapper.Add("SelectedNRTDocuments", NRTDocs);
                contextItemsWrapper.Add("AttachmentFileName", attachmentpath);
                // Send only this version of the document, and mark the call as coming from the
                // integration.
                contextItemsWrapper.Add("IManExt3.SendThisVersion", true);	// send this version only
                contextItemsWrapper.Add("IManExt.CalledFromIntegration", true);
                
                // The cursor is ended and Office windows are disabled while the command runs. They
                // are restored right after it, and again in finally in case Execute throws.
                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(false);

                (cmd as ICommand).Execute();
                MiscUtil.BeginWaitCursor();

                // All four keys are removed after execution. If Execute throws, control goes to
                // catch and the keys stay in the collection.
                contextItemsWrapper.Remove("SelectedNRTDocuments");
                contextItemsWrapper.Remove("AttachmentFileName");
                contextItemsWrapper.Remove("IManExt3.SendThisVersion");
                contextItemsWrapper.Remove("IManExt.CalledFromIntegration");
                MiscUtil.EndWaitCursor();
            }
            catch (Exception ex)
            {
                // The exception is handled here and not rethrown, so Execute's own catch never
                // sees it. The audit call after finally still runs.
                LogHelper.PublishException(ExceptionType.TYPE_ERROR, ex);
                WSMessageBox.Show(LocalizableResources.E_ING_SEND_LINK_FAILURE + Environment.NewLine,
                GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                _logEvent.LogErrorEvent(ex.ToString());
            }
            finally
            {
                // Runs on every path, including the early returns, so Office windows end enabled
                // and the wait cursor ends. Both may be called more than once.
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }

            // Reached after a completed send and after the catch block; its result, not false,
            // becomes the return value in both cases.
            return MiscUtil.RecordAuditTrialStatic(m_oWSCache, m_applicationObject, m_sApplicationName, _wsFile.FullName, m_enumAttFileOps, "");
        }

        /// <summary>
        /// Write-only. Until the host sets it, _wsFile is null, which makes Enabled false and
        /// Execute warn and return false.
        /// </summary>
        public IWSFile ActiveFile
        {
            set { _wsFile = value; }
        }

        public AddinEnum.EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }
        public bool NoCmdUI
        {
            set { m_bNoCmdUI = value; }
        }

        /// <summary>
        /// The accessors are empty, so handlers added here are discarded and this event never
        /// fires.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Raised by Execute with null event args before sending. Its presence controls whether the
        /// mode is re-derived.
        /// </summary>
        public event EventHandler OnSnapConnect;
        #endregion

        #region private data members.

        private String m_caption = null;
        // Make sure the command button is enabled. 
        private bool m_enabled;
        private WSCache m_oWSCache;

        // handle to the parent window
        private int m_hParentWnd;

        // application object
        private Object m_applicationObject;

        private bool m_bVisible;

        private bool m_bStatusChanged;

        private String m_sImage;

        private String m_sMask;

        private bool m_bNoCmdUI;

        // worksite options.
        private AddinEnum.WSOptions _wsOptions;
        private global::Jaldenex.Worksite.Common.WSApplication _wsApp;

        // online mode.
        private AddinEnum.EnumApplicationMode _appMode;

        /// <summary>
        /// The host's active file. Every method reads FullName from it, and the online path also
        /// reads TempFileFullName.
        /// </summary>
        private AddinEnum.IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        #endregion

        #region Extra COM interface used in snap-on.
        // which operation need to do for a file.
        private AddinEnum.EnumAttemptFileOperation m_enumAttFileOps;
        // help.
        private string m_helpFile;
        private string m_helpID;
        // cached result
        private string m_sApplicationName;
        /// <summary>
        /// Holds the full type name assigned in the constructor, which the Name property returns.
        /// </summary>
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        #endregion
    }
}
