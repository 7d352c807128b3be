/*
 * A COM-visible command that opens EditLinksForm for the active Word document, Excel workbook or
 * PowerPoint presentation when MiscUtil finds links of its kind in it. The host sets
 * ApplicationObject, ApplicationMode, ActiveFile and the cache, reads Enabled and Visible, then
 * calls Execute. Execute logs the call, clears the selected-file list and stops when the
 * application runs inside another container. It then raises OnSnapConnect inside a theming scope,
 * recomputes the mode and branches on the application type. Any exception is logged and shown in
 * WSMessageBox, and Execute still returns true.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Word;

    using System;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Guid and ProgId register this class for COM clients; ClassInterfaceType.None exposes only
    /// the implemented interfaces, and DefaultMember makes Name the default member.
    /// </summary>
    [Guid("EFA8888C-F158-4163-BB9E-87DE90841024"), DefaultMember("Name"), ComVisible(true), ClassInterface(ClassInterfaceType.None), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSEditLinks")]
    public class WSEditLinks : IWSFilesHandler, IWSBaseInterface, IWSCommandNotifications
    {
        /// <summary>
        /// Set to true by the constructor and never changed in this class; Enabled returns it only
        /// after its other checks pass.
        /// </summary>
        private bool m_enabled;
        private WorkSiteAddinInterfaces.WSCache m_oWSCache = null;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions;
        /// <summary>
        /// Starts as Legacy, which Enabled rejects, so the command stays disabled until the mode is
        /// assigned or recomputed.
        /// </summary>
        private WorkSiteAddinInterfaces.EnumApplicationMode _appMode;
        private WSFiles m_aFiles;
        /// <summary>
        /// Assigned through ActiveFile; a null value disables the command.
        /// </summary>
        private WorkSiteAddinInterfaces.IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private WorkSiteLib.FileUtil _fileUtil;
        private WorkSiteLib.LogEvent _logEvent;
        private EnumAttemptFileOperation m_enumAttFileOps;

        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        public WSEditLinks()
        {
            this.m_sImage = "";
            this.m_sMask = "";
            this.m_bVisible = true;
            this.m_hParentWnd = 0;
            this.m_enabled = true;
            this._appMode = WorkSiteAddinInterfaces.EnumApplicationMode.Legacy;
            this._miscUtil = new MiscUtil();
            this._fileUtil = new WorkSiteLib.FileUtil();
            this._logEvent = new WorkSiteLib.LogEvent();
            // Bit mask: starts from All and clears Move and Copy, so every other flag in All,
            // including OpenInPlace, stays set.
            this.m_enumAttFileOps = EnumAttemptFileOperation.All & ~EnumAttemptFileOperation.Move & ~EnumAttemptFileOperation.Copy;

            // The class does not override ToString, so this is the full type name, matching the
            // ProgId.
            this.m_sName = this.ToString();
            // These fields are stored, while Label, Description and Supertip read the resources
            // directly.
            this.m_sLabel = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_EDITLINKS;
            this.m_sScreentip = "";
            this.m_sDescription = this.m_sSupertip = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_WSEDITLINKS;
        }

        /// <summary>
        /// The accessors are empty, so handlers are discarded and this event never fires.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public string Name
        {
            get
            {
                return this.m_sName;
            }
        }

        /// <summary>
        /// Raised by Execute with null args before the mode is recomputed.
        /// </summary>
        public event EventHandler OnSnapConnect;

        public string Caption
        {
            get
            {
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_EDITLINKS;
            }
        }

        /// <summary>
        /// Checks run in order: a missing active file, then a Readonly, HTML, DocOps or Legacy
        /// mode, then Project or Visio, then zero open files, then a nested container.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (this._wsFile == null)
                {
                    return false;
                }

                if (this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.Readonly ||
                    this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.HTML ||
                    this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.DocOps ||
                    this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.Legacy)
                {
                    return false;
                }

                // For Project and Visio the answer is m_enabled, skipping the open-file and
                // container checks.
                if (MiscUtil.IsValidApplication(this.m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(this.m_applicationObject, "Visio"))
                {
                    return this.m_enabled;
                }

                // No open files means no document whose links could be edited.
                if (this._miscUtil.GetOpenedFileCount(this.m_applicationObject) == 0)
                {
                    return false; 
                }
                if (MiscUtil.IsOperatingInsideOtherContainer(this.m_applicationObject))
                {
                    return false;
                }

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
                // Hidden only when the control is not a ribbon control and the mode is HTML;
                // otherwise m_bVisible, which is true from the constructor.
                if (!MiscUtil.IsRibbonControl(this.m_applicationObject) && this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.HTML)
                {
                    return false;
                }
                return this.m_bVisible;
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
                // Also sets the static MiscUtil.WSOptions, shared with all code that reads
                // MiscUtil; the last assignment wins.
                MiscUtil.WSOptions = value;
                this._wsOptions = value;
            }
        }

        public WorkSiteAddinInterfaces.EnumApplicationMode ApplicationMode
        {
            set
            {
                this._appMode = value;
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
            set
            {
                // Throws InvalidCastException for a value of another type; null passes through.
                this.m_oWSCache = (WorkSiteAddinInterfaces.WSCache)value;
            }
        }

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
        public string Label
        {
            get
            {
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_EDITLINKS;
            }
        }
        public string Description
        {
            get
            {
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_WSEDITLINKS;
            }
        }
        public string Screentip
        {
            get
            {
                return m_sScreentip;
            }
        }
        public string Supertip
        {
            get
            {
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_WSEDITLINKS;
            }
        }

        /// <summary>
        /// Returns false only for a nested container; every other path, including the exception
        /// path, returns true. Unlike the import command, Cancel is never assigned.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            // Logged before any check, so every invocation leaves a log entry, even ones that end
            // early.
            LogHelper.Info("EditLinks");
            if (this.m_aFiles != null)
            {
                this.m_aFiles.Clear();
            }
            if (MiscUtil.IsOperatingInsideOtherContainer(this.m_applicationObject))
            {
                return false;
            }

            try
            {
                // The using block disposes the scope when the branches finish or an exception
                // leaves them, so it covers the form and every message box shown here.
                using (new EnableThemingInScope(true))
                {
                    this.m_bStatusChanged = false;
                    // Handlers run only when at least one is subscribed, and the mode is
                    // recomputed only in that case.
                    if (this.OnSnapConnect != null)
                    {
                        this.OnSnapConnect(this, null);
                        _appMode = _miscUtil.GetApplicationModeFromAppMode(this._appMode);
                    }

                    if (this.m_applicationObject is Microsoft.Office.Interop.Word.Application)
                    {
                        // Reading ActiveDocument is a COM call; any failure it raises is caught
                        // below and reported.
                        Microsoft.Office.Interop.Word._Document activeDocument = ((Microsoft.Office.Interop.Word.Application)this.m_applicationObject).ActiveDocument;
                        if (activeDocument != null)
                        {
                            // The editor opens only when links were found; otherwise the user gets
                            // the no-links message instead of an empty form.
                            if (_miscUtil.weldaVoLinksInDocument(activeDocument) == true)
                            {
                                // The form gets the application object, cache and parent window
                                // handle before ShowDialog, which blocks this call until the user
                                // closes it.
                                EditLinksForm frmEditLink = new EditLinksForm();
                                frmEditLink.ApplicationObject = this.m_applicationObject;
                                frmEditLink.WSCache = this.m_oWSCache;
                                frmEditLink.ParentWindowHandle = this.m_hParentWnd;
                                frmEditLink.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOWELDAVOLINKS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else
                        {
                            // No active document, so there is nothing whose links could be listed.
                            MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NODOCUMENTDISPLAYLINKS,
                                            Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Exclamation);
                        }
                    }
                    else if (this.m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                    {
                        Microsoft.Office.Interop.Excel.Workbook activeWorkbook = ((Microsoft.Office.Interop.Excel.Application)this.m_applicationObject).ActiveWorkbook;
                        if (activeWorkbook != null)
                        {
                            // Same flow as the Word branch, applied to the active workbook.
                            if (_miscUtil.weldaVoLinksInWorkBook(activeWorkbook) == true)
                            {
                                EditLinksForm frmEditLink = new EditLinksForm();
                                frmEditLink.ApplicationObject = this.m_applicationObject;
                                frmEditLink.WSCache = this.m_oWSCache;
                                frmEditLink.ParentWindowHandle = this.m_hParentWnd;
                                frmEditLink.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOWELDAVOLINKS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else
                        {
                            MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NODOCUMENTDISPLAYLINKS,
                                            Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Exclamation);
                        }
                    }
                    else if (this.m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                    {
                        Microsoft.Office.Interop.PowerPoint.Presentation activePresentation = ((Microsoft.Office.Interop.PowerPoint.Application)this.m_applicationObject).ActivePresentation;
                        if (activePresentation != null)
                        {
                            // Same flow as the Word branch, applied to the active presentation.
                            if (_miscUtil.weldaVoLinksPresentation(activePresentation) == true)
                            {
                                EditLinksForm frmEditLink = new EditLinksForm();
                                frmEditLink.ApplicationObject = this.m_applicationObject;
                                frmEditLink.WSCache = this.m_oWSCache;
                                frmEditLink.ParentWindowHandle = this.m_hParentWnd;
                                frmEditLink.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOWELDAVOLINKS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else
                        {
                            MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NODOCUMENTDISPLAYLINKS,
                                            Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is published to the log first, so it is recorded even if showing
                // the message fails.
                LogHelper.PublishException(ExceptionType.Base, ex, string.Empty);
                // A new theming scope is needed because the one from the try block has already
                // been disposed by the time control reaches here.
                using (new EnableThemingInScope(true))
                {
                    // The message shows the error resource, then the exception type and message,
                    // then the full stack trace from ExceptionHelper.
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_EDITLINKS + System.Environment.NewLine,
                                      ex.GetType().ToString() + System.Environment.NewLine + ex.Message,
                                      ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            // Also reached after an exception was reported, so the caller cannot tell success from
            // failure by this value.
            return true;
        }

        public IWSFiles SelectedFiles
        {
            get
            {
                // Returns whatever m_aFiles holds, which may be null.
                return m_aFiles;
            }
        }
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

        public WorkSiteAddinInterfaces.IWSFile ActiveFile
        {
            set
            {
                this._wsFile = value;
            }
        }
    }
}
