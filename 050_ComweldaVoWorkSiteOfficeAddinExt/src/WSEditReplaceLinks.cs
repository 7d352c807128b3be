/*
 * Offers a Replace Links command to COM hosts. When run in Word, Excel or PowerPoint, it opens
 * ReplaceLinksForm for the host's active document if the matching MiscUtil check finds links
 * there. Enabled and Visible decide from the active file, the mode set through ApplicationMode and
 * the host application. Execute ignores the active file and works only from the host's active
 * document. Execute may recompute the mode after raising OnSnapConnect, and it reports outcomes
 * through message boxes rather than its return value.
 */
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Microsoft.Win32;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using WebLink = Com.Jaldenex.WorkSite.weldaVo.WebLink;
using DocLink = Com.Jaldenex.WorkSite.weldaVo.DocLink;
using Application = System.Windows.Forms.Application;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Registered for COM with a fixed GUID and ProgId; ClassInterfaceType.None generates no class
    /// interface, so COM callers reach it only through the interfaces it implements, and
    /// DefaultMember makes Name the default member.
    /// </summary>
    [Guid("7E4C6D8A-B1ED-4857-A059-ECCC1A5ABEC6"), ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSEditReplaceLinks")]
    [DefaultMember("Name")]

    [ClassInterface(ClassInterfaceType.None)]
    public class WSEditReplaceLinks : IWSFilesHandler
    {
        #region Constructor & Destructor
        /// <summary>
        /// Fixes the operation kind to EDIT_REPLACELINKS and takes the label and supertip from
        /// localized resources, with Description reusing the supertip text.
        /// </summary>
        public WSEditReplaceLinks()
        {
            m_sImage = "";
            m_sMask = "";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            _appMode = EnumApplicationMode.NONE;
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_enumAttFileOps = EnumAttemptFileOperation.EDIT_REPLACELINKS;
            m_sName = ToString();
            m_sLabel = LocalizableResources.LABEL_REPLACELINKS;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_WSREPLACELINKS;
        }
        #endregion

        #region IWSBaseInterface Members

        public string Name { get { return m_sName; } }

        public string Caption
        {
            get { return LocalizableResources.LABEL_REPLACELINKS; }
        }

        public bool Enabled
        {
            get
            {
                // The command is disabled when there is no active file or in modes NONE, PARALLEL,
                // BACKGROUND or BLM, before the host application is even looked at.
                if (_wsFile == null || _appMode == EnumApplicationMode.NONE || _appMode == EnumApplicationMode.PARALLEL ||
                    _appMode == EnumApplicationMode.BACKGROUND || _appMode == EnumApplicationMode.BLM)
                {
                    return false;
                }

                //In case of Project.MPP and Visio.exe the menu is always available.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    return m_enabled;
                }

                // Outside Project and Visio, a host reporting no opened files disables the
                // command.
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;


                // Running inside another container disables the command; Execute repeats this
                // check and returns false.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                return m_enabled;
            }
        }

        public string Image { get { return m_sImage; } }

        public string Mask { get { return m_sMask; } }


        public string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        public object ApplicationObject { set { m_applicationObject = value; } }

        public int ParentWindowHandle { set { m_hParentWnd = value; } }

        public bool Visible
        {
            get
            {
                EnumApplicationMode appMode = _appMode;
                // The command is hidden only when the mode is BLM and the host is not a ribbon
                // control; otherwise m_bVisible, set to true in the constructor, decides.
                if (!MiscUtil.IsRibbonControl(m_applicationObject) && appMode == EnumApplicationMode.BLM)
                {
                    return false;
                }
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
                // Also assigned to MiscUtil.WSOptions through the type rather than _miscUtil, so
                // the value reaches beyond this handler.
                MiscUtil.WSOptions = _wsOptions = value;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
            }
        }

        public bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }

        public object WSCache
        {
            get { return m_oWSCache; }
            // The cast throws InvalidCastException for any non-null value that is not a WSCache.
            set { m_oWSCache = (WSCache)value; }
        }

        public string HelpFile { get { return m_helpFile; } set { m_helpFile = value; } }

        public string HelpID { get { return m_helpID; } set { m_helpID = value; } }

        /// <summary>
        /// Label, Description and Supertip read resources on every call, so the fields set in the
        /// constructor are not what these return.
        /// </summary>
        public string Label { get { return LocalizableResources.LABEL_REPLACELINKS; } }

        public string Description { get { return LocalizableResources.SUPERTIP_WSREPLACELINKS; } }

        public string Screentip { get { return m_sScreentip; } }

        public string Supertip { get { return LocalizableResources.SUPERTIP_WSREPLACELINKS; } }

        /// <summary>
        /// Returns false only when running inside another container; every other path, caught
        /// exceptions and unsupported hosts included, returns true.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            // The list is cleared only when one already exists; SelectedFiles returns this same
            // field.
            if (m_aFiles != null)
            {
                m_aFiles.Clear();
            }
            if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
            {
                return false;
            }

            try
            {
                // The theming scope covers every dialog shown on the normal path and is disposed
                // when the block ends, including when an exception leaves it.
                using (new EnableThemingInScope(true))
                {
                    // Reset on every run that passes the container check.
                    m_bStatusChanged = false;

                    // The mode is recomputed only when a handler is attached, and only after it
                    // has run.
                    if (OnSnapConnect != null)
                    {
                        OnSnapConnect(this, null);
                        _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
                    }

                    // Each host branch has three outcomes: with no active document it shows
                    // IDS_NODOCUMENTDISPLAYLINKS; a document without matching links gets
                    // IDS_NOWELDAVOLINKS; otherwise a modal ReplaceLinksForm receives the host
                    // object and cache.
                    if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
                    {
                        Microsoft.Office.Interop.Word._Document document = ((Microsoft.Office.Interop.Word.Application)m_applicationObject).ActiveDocument;
                        if (document != null)
                        {
                            if (_miscUtil.weldaVoLinksInDocument(document))
                            {
                                ReplaceLinksForm frm = new ReplaceLinksForm();
                                frm.ApplicationObject = m_applicationObject;
                                frm.WSCache = m_oWSCache;
                                // ShowDialog blocks until the form closes, so Execute returns only
                                // after the user is done with it.
                                frm.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show(LocalizableResources.IDS_NOWELDAVOLINKS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            MessageBox.Show(LocalizableResources.IDS_NODOCUMENTDISPLAYLINKS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                    {
                        // Excel is checked through the active workbook rather than a document.
                        Microsoft.Office.Interop.Excel.Workbook book = ((Microsoft.Office.Interop.Excel.Application)m_applicationObject).ActiveWorkbook;
                        if (book != null)
                        {
                            if (_miscUtil.weldaVoLinksInWorkBook(book))
                            {
                                ReplaceLinksForm frm = new ReplaceLinksForm();
                                frm.ApplicationObject = m_applicationObject;
                                frm.WSCache = m_oWSCache;
                                frm.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show(LocalizableResources.IDS_NOWELDAVOLINKS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            MessageBox.Show(LocalizableResources.IDS_NODOCUMENTDISPLAYLINKS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                    {
                        // PowerPoint is checked through the active presentation; any other host
                        // falls through with no dialog and still returns true.
                        Microsoft.Office.Interop.PowerPoint.Presentation pptFile = ((Microsoft.Office.Interop.PowerPoint.Application)m_applicationObject).ActivePresentation;

                        if (pptFile != null)
                        {
                            if (_miscUtil.weldaVoLinksPresentation(pptFile))
                            {
                                ReplaceLinksForm frm = new ReplaceLinksForm();
                                frm.ApplicationObject = m_applicationObject;
                                frm.WSCache = m_oWSCache;
                                frm.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show(LocalizableResources.IDS_NOWELDAVOLINKS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            MessageBox.Show(LocalizableResources.IDS_NODOCUMENTDISPLAYLINKS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged as business logic with an empty extra message before
                // anything is shown to the user.
                LogHelper.PublishException(ExceptionType.BusinessLogic, ex, string.Empty);

                // A fresh theming scope is needed here because the first one was disposed when the
                // exception left its using block.
                using (new EnableThemingInScope(true))
                {
                    // The dialog shows the exception type and message together, with the complete
                    // stack trace as a third argument.
                    WSMessageBox.Show(LocalizableResources.ERROR_EDITLINKS + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return true;
        }
        #endregion

        #region IWSFilesHandler Members

        public IWSFiles SelectedFiles { get { return m_aFiles; } }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }

        public IWSFile ActiveFile
        {
            // The active file is only tested for null in Enabled; Execute never reads it.
            set { _wsFile = value; }
        }

        #endregion

        #region IWSCommandNotifications Members

        public event EventHandler OnStatusChanged
        {
            // Handlers added or removed are discarded, so OnStatusChanged never reaches any
            // subscriber.
            add { }
            remove { }
        }

        public event EventHandler OnSnapConnect;

        #endregion

        #region Private Methods
        #endregion

        #region Private Attributes
        /// <summary>
        /// With no access modifier the field is private; the constructor sets it to true and
        /// nothing shown changes it.
        /// </summary>
        bool m_enabled;
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions;
        private EnumApplicationMode _appMode;
        private WSFiles m_aFiles;
        private IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private LogEvent _logEvent;
        private FileUtil _fileUtil;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private string m_helpFile, m_helpID, m_sApplicationName;
        private string m_sName, m_sLabel, m_sDescription, m_sScreentip, m_sSupertip;
        #endregion
    }



}
