/*
 * Saves the active Office document to the document management system as a new document, a new
 * version or a replacement of the original, and adds a "Convert to PDF" history entry to the
 * source document. The host first sets state through the properties (application object, active
 * file, mode, cache, save-as types), then calls GetFilePathForCheckin. That method shows the
 * save-as option dialog and, for a new document, picks the destination and creates the profile,
 * storing the result in m_wsNewFile. Execute then checks the chosen file in according to
 * FileSaveDisposition. Almost all work is done by COM commands that are filled through
 * ContextItems name/value bags, run with Office windows disabled, and read back through the same
 * bag. State passes between the calls through fields such as m_wsNewFile, m_SaveAsTypesIndex,
 * m_virtualDocument and m_bRelate, and through the shared WSCache, where the export parameters
 * chosen in the dialog are kept under "ExportParams".
 */
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;
using obdaDex;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class SaveAsFixedFormatDoc : IWSCheckinDocument, IWSBaseInterface, IWSFixedFormat
    {
        #region Private Members
        private LogEvent _logEvent = new LogEvent();
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bStatusChanged;
        private FileUtil _fileUtil = new FileUtil();
        private IWSFile m_wsFile;
        /// <summary>
        /// Result of GetFilePathForCheckin for a new document or version; Execute prefers it over
        /// m_wsFile when its file exists on disk, and ImportDocument reads its FullName, so it must
        /// be set before that path runs.
        /// </summary>
        private IWSFile m_wsNewFile = null;
        private bool m_bEnabled;
        private EnumApplicationMode _appMode;
        private MiscUtil _miscUtil;
        private bool m_bEnableSaveAsType;
        /// <summary>
        /// Index into the host's save-as type lists; it is used directly as an index into the
        /// arrays returned by GetTypeExtMap, so it must be in range for them or the lookup throws.
        /// </summary>
        private int m_SaveAsTypesIndex;
        private string m_sFileType;
        private string[] m_saveAsTypes;
        private string[] m_saveAsTypeExtensions;
        /// <summary>
        /// When set, Execute goes on only for documents checked out to the current user whose
        /// version-control value is 1.
        /// </summary>
        private bool m_checkDocumentVersionControlInfo = false;
        private bool m_checkInNecessary = false;
        /// <summary>
        /// Written by the browse dialog handlers below: the document picked for a new version, or
        /// null after a cancel or a failed checkout.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.NRTDocument m_selectedDocumentForNewVersion = null;
        private bool m_bNoCmdUI;
        /// <summary>
        /// Chosen save disposition; it starts as FileSaveDisposition_Invalid, which makes
        /// GetSaveAsOption show the option dialog.
        /// </summary>
        private EnumCheckinDisposition _enumFileCheckinType;
        private EnumCheckinOption _enumCheckinOption;
        private WSOptions _wsOptions = null;
        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        /// <summary>
        /// A non-null array switches on the export-as-fixed-format part of the enhanced file-save
        /// dialog.
        /// </summary>
        private string[] m_ExportFixedFormats = null;
        private Object m_ActiveOfficeDocObject = null;
        /// <summary>
        /// Relate choice read back from the option dialog; RelateAndHistory only links the two
        /// documents when it is true.
        /// </summary>
        private bool m_bRelate = false;
        private int m_originalFormatSaveAsTypesIndex;
        private const string EXTENSION_PDF = "pdf";
        private bool m_bIsOperatingIn2007OrLater;
        /// <summary>
        /// Reset to true on each GetSaveAsOption call; false makes ShowSaveAsOption disable new
        /// version and preselect the save-to-server option.
        /// </summary>
        private bool m_bEnableNewVersion;
        /// <summary>
        /// Set by DocumentDip when it catches an exception; ImportDocument clears it before the
        /// call and reports its inverse.
        /// </summary>
        private bool m_bDocumentDipFailed = false;
        #endregion

        /// <summary>
        /// Server document created by the enhanced save without a local zero-byte file;
        /// CheckinAsReplaceOriginal commits it and clears this field on success.
        /// </summary>
        private object m_virtualDocument;

        /// <summary>
        /// Starts enabled, with an invalid disposition so the option dialog will be shown, new
        /// versions allowed, no fixed formats and no relate.
        /// </summary>
        public SaveAsFixedFormatDoc()
        {
            m_bStatusChanged = false;
            m_bEnabled = true;
            _miscUtil = new MiscUtil();
            _enumFileCheckinType = EnumCheckinDisposition.FileSaveDisposition_Invalid;
            // Name reports whatever ToString returns for this instance.
            m_sName = ToString();
            m_sScreentip = "";
            m_sLabel = WorkSiteOfficeAddinExt.Properties.LocalizableResources.WORKSITE_PDFSAVEAS;
            m_sDescription = m_sSupertip = WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_SAVEASFIXEDFORMATDOC;
            m_checkDocumentVersionControlInfo = false;
            m_bEnableNewVersion = true;
            m_ExportFixedFormats = null;
            m_bRelate = false;
        }

        #region IWSBaseInterface Members

        /// <summary>
        /// Kept for WSSession, FileClose and the history updates in RelateAndHistory.
        /// </summary>
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        public string Caption
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Project and Visio hosts skip every file check and use only m_bEnabled. Otherwise the
        /// command is off without an active file, when the host reports no opened file, when hosted
        /// inside another container, or when the file has no name.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    return m_bEnabled;
                if (m_wsFile == null)
                    return false;
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;
                // m_wsFile is known to be non-null here, so only a null FullName turns the command
                // off in this branch.
                if (m_applicationObject == null)
                {
                    if (m_wsFile == null || m_wsFile.FullName == null)
                        return false;
                }

                // Bug 1732393
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

                // A file missing on disk is still allowed when its Path is empty. For example
                // FullName "C:\a\b.docx" with Path "C:\a" and no file on disk gives false, while
                // the same with an empty Path falls through to m_bEnabled.
                if (m_wsFile.FullName == null || m_wsFile.Name.Length == 0 || (File.Exists(m_wsFile.FullName) == false && m_wsFile.Path.Length > 0))
                    return false;
                return m_bEnabled;
            }
        }

        public string Image
        {
            get
            {
                return null;
            }
        }

        public string Mask
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Host application object; Enabled, GetApplicationType and several checks test its type,
        /// and Word is singled out when passing parent windows.
        /// </summary>
        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }

        /// <summary>
        /// Window handle passed to the commands as "ParentWindow", except in the import and
        /// new-version flows when the host is Word.
        /// </summary>
        public int ParentWindowHandle
        {
            set
            {
                m_hParentWnd = value;
            }
        }

        /// <summary>
        /// Hidden only in OnlineMode; every other mode shows the command.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (_appMode == EnumApplicationMode.OnlineMode)
                    return false;
                else
                    return true;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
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
                // The setter also writes the static MiscUtil.WSOptions, so the last instance
                // assigned options sets them for every MiscUtil caller.
                _wsOptions = MiscUtil.WSOptions = value;
            }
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

        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }
            set
            {
                // The setter casts, so any object that is not a WSCache throws
                // InvalidCastException here.
                m_oWSCache = (WSCache)value;
            }
        }

        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }

        public string Description
        {
            get
            {
                return m_sDescription;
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
                return m_sSupertip;
            }
        }


        #endregion

        #region IWSCheckinDocument Members

        /// <summary>
        /// Written by GetFilePathForCheckin through this property; its value selects the branch
        /// Execute takes.
        /// </summary>
        public EnumCheckinDisposition FileSaveDisposition
        {
            get
            {
                return _enumFileCheckinType;
            }
            set
            {
                _enumFileCheckinType = value;
            }
        }

        public EnumCheckinOption FileCheckinOption
        {
            get
            {
                return _enumCheckinOption;
            }
            set
            {
                _enumCheckinOption = value;
            }
        }

        /// <summary>
        /// Active document; GetFilePathForCheckin and Execute return false while it is null.
        /// </summary>
        public IWSFile ActiveFile
        {
            set
            {
                m_wsFile = value;
            }
        }

        public IWSFile WSNewFile
        {
            get
            {
                return m_wsNewFile;
            }
            set
            {
                m_wsNewFile = value;
            }
        }

        /// <summary>
        /// Only forwarded to the file-close handler in FileClose.
        /// </summary>
        public bool EnableNativeSaveAsTypeSelection
        {
            set
            {
                m_bEnableSaveAsType = value;
            }
        }
        
        /// <summary>
        /// Also read back into new WSFile objects so plugins see the chosen type index.
        /// </summary>
        public int NativeSaveAsTypeIndex
        {
            get
            {
                return m_SaveAsTypesIndex;
            }
            set
            {
                m_SaveAsTypesIndex = value;
            }
        }
        
        /// <summary>
        /// Save-as type names shown by the enhanced file-save dialog and passed on to FileClose.
        /// </summary>
        public string[] NativeSaveAsTypes
        {
            set
            {
                m_saveAsTypes = value;
            }
        }

        public string NativeFileType
        {
            get
            {
                return m_sFileType;
            }
            set
            {
                m_sFileType = value;
            }
        }

        /// <summary>
        /// Extensions parallel to the save-as types; GetTypeExtMap, GetNewTypeList and
        /// UpdateTypeMapOptions all work from this array.
        /// </summary>
        public string[] NativeSaveAsTypeExtensions
        {
            set
            {
                m_saveAsTypeExtensions = value;
            }
        }

        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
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

        #endregion

        #region IWSOriginalSaveAsInterface
        public int OriginalNativeSaveAsTypeIndex
        {
            get
            {
                return m_originalFormatSaveAsTypesIndex;
            }
            set
            {
                m_originalFormatSaveAsTypesIndex = value;
            }
        }
        #endregion
        /// <summary>
        /// Execute updates the portable document type in ProjectMode only when this is true.
        /// </summary>
        public bool IsOperatingInOffice2007OrLater
        {
            get { return m_bIsOperatingIn2007OrLater; }
            set { m_bIsOperatingIn2007OrLater = value; }
        }

        #region IWSFixedFormat
        public bool CheckDocumentVersionControlInfo
        {
            set
            {
                m_checkDocumentVersionControlInfo = value;
            }
        }
        /// <summary>
        /// Returns the profile's version-control value for a local file, or 0 when no document is
        /// found or anything throws, so a failed lookup reads the same as automatic versioning.
        /// </summary>
        public int GetDocumentVersionControlInfo(string strFileName)
        {
            int documentVersionControlInfo = 0;
            try
            {
                Com.Jaldenex.WorkSite.weldaVo.IManDocument saveAsAdapterDocument
                    = MiscUtil.GetDocumentFromFilename(strFileName) as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                if (saveAsAdapterDocument != null)
                {
                    // Get whether Document is version controlled or not. From Document Profile.
                    documentVersionControlInfo 
                        = _miscUtil.GetDocumentVersionControlInfo(saveAsAdapterDocument);
                }
            }
            catch { }
            return documentVersionControlInfo;
        }
        /// <summary>
        /// Office document passed to the option and file-save dialogs for export and to the
        /// recent-files list after a check-in.
        /// </summary>
        public Object ActiveOfficeDocObject
        {
            set
            {
                m_ActiveOfficeDocObject = value;
            }
        }

        public string[] ExportFixedFormats
        {
            set
            {
                m_ExportFixedFormats = value;
            }
        }

        /// <summary>
        /// Exposes the uncommitted document left by the enhanced save; it reads null once
        /// CheckinAsReplaceOriginal has committed it.
        /// </summary>
        public object VirtualDocumentObject
        {
            get
            {
                return m_virtualDocument;
            }
            set
            {
                m_virtualDocument = value;
            }
        }
        #endregion

        /// <summary>
        /// Asks the user how to save and, for Save As, gathers the new document's location into
        /// m_wsNewFile. True comes only from a new-document location with a non-empty path; every
        /// other outcome, including a chosen new version, returns false with FileSaveDisposition
        /// left for Execute.
        /// </summary>
        public bool GetFilePathForCheckin(ref bool Cancel)
        {
            if (m_wsFile == null)
                return false;

            // From here on Cancel is only written by the called methods.
            Cancel = false;

            // Setting the property stores the choice for Execute; FileSaveDisposition_Invalid
            // means the dialog was cancelled or not shown.
            FileSaveDisposition = GetSaveAsOption(ref Cancel);
            if (Cancel == true)
                return false;

            if (FileSaveDisposition == EnumCheckinDisposition.FileSaveAs)
            {
                return GetNewDocumentSaveLocation(ref Cancel);
            }
            else if (_appMode == EnumApplicationMode.OfflineMode && FileSaveDisposition == EnumCheckinDisposition.FileSaveAsNewVesion)
            {
                // Offline new version of a file that is not on disk:
                // AllowSaveNewDocumentsAsNewVersions is queried and false returned.
                if (!File.Exists(m_wsFile.FullName))
                {
                    _miscUtil.AllowSaveNewDocumentsAsNewVersions();
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the mode cached under "WorkSite.ApplicationMode"; when absent, a WSSession
        /// configured from this object's host fields works it out.
        /// </summary>
        private EnumApplicationMode GetConnectMode()
        {
            object connectMode = m_oWSCache.ItemByName("WorkSite.ApplicationMode");
            if (connectMode == null)
            {
                WSSession wsSession = new WSSession();
                wsSession.ApplicationObject = m_applicationObject;
                wsSession.ApplicationName = m_sApplicationName;
                wsSession.WSCache = m_oWSCache;
                wsSession.ParentWindowHandle = m_hParentWnd;
                return wsSession.ApplicationMode;
            }
            else
            {
                return (EnumApplicationMode)connectMode;
            }
        }

        /// <summary>
        /// Decides the disposition, showing the option dialog at most once per call. A non-WorkSite
        /// or read-only file, with enhanced save on, new documents not allowed as new versions and
        /// not in ProjectMode, goes straight to FileSaveAs with new versions disabled. Otherwise
        /// the dialog is shown when no disposition is set yet, enhanced integration is not open, or
        /// in ProjectMode, and its choice is mapped.
        /// </summary>
        private EnumCheckinDisposition GetSaveAsOption(ref bool Cancel)
        {
            // Reset on each call so a restriction from an earlier call does not carry over;
            // ShowSaveAsOption reads it.
            m_bEnableNewVersion = true;

            // The starting value survives only when the dialog returns an option other than the
            // three handled below.
            EnumCheckinDisposition enumFileSave = FileSaveDisposition;
            Com.Jaldenex.Worksite.iManExt.SaveAsDisposition option = Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.Cancel;
            bool optionShown = false;
            if (_fileUtil.IsWorkSiteDocument(m_wsFile.FullName) == false || 
                    m_wsFile.ReadOnly == true)
            {
                // If New Version is to be disabled, Save As is the only thing that can be done for a read only file.

                // Save As New Document scenario
                if (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().EnhancedApplicationIntegrationSave && 
                        !_miscUtil.AllowSaveNewDocumentsAsNewVersions() && 
                        _appMode != EnumApplicationMode.ProjectMode)
                {
                    // In this branch any non-cancel dialog result still yields FileSaveAs; the
                    // dialog learns that new versions are off through m_bEnableNewVersion.
                    enumFileSave = EnumCheckinDisposition.FileSaveAs;
                    m_bEnableNewVersion = false;
                    option = ShowSaveAsOption(m_oWSCache, m_wsFile.FullName, m_wsFile.ReadOnly, ref Cancel);                    
                    optionShown = true;
                }
            }
            // optionShown keeps the dialog from appearing a second time in the same call.
            if (!optionShown && ((FileSaveDisposition == EnumCheckinDisposition.FileSaveDisposition_Invalid || 
                    _miscUtil.IsEnhancedApplicationIntegrationOpen() == false) ||
                    _appMode == EnumApplicationMode.ProjectMode))
            {
                option = ShowSaveAsOption(m_oWSCache, m_wsFile.FullName, m_wsFile.ReadOnly, ref Cancel);
                // On cancel the stored disposition is returned unchanged; GetFilePathForCheckin
                // stops on Cancel anyway.
                if (Cancel)
                    return FileSaveDisposition;
                if (option == Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.SaveToweldaVo)
                    enumFileSave = EnumCheckinDisposition.FileSaveAs;
                else if (option == Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.SaveAsNewVersion)
                    enumFileSave = EnumCheckinDisposition.FileSaveAsNewVesion;
            }

            // Covers a cancelled dialog in either branch and the case where no dialog ran at all,
            // because option starts as Cancel.
            if (option == Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.Cancel)
                enumFileSave = EnumCheckinDisposition.FileSaveDisposition_Invalid;
            
            return enumFileSave;
        }

        /// <summary>
        /// Configures and runs SaveAsFixedFormatDocCommand and returns the disposition it leaves in
        /// the bag. New version is switched off by writing false to g_bstrCheckInEnableNewVersion;
        /// this method only ever writes false there, so any one of the conditions below disables
        /// it. Any exception is swallowed and the result stays Cancel, with Cancel left as it was
        /// if the throw comes before it is assigned.
        /// </summary>
        private Com.Jaldenex.Worksite.iManExt.SaveAsDisposition ShowSaveAsOption(WSCache wsCache, string oFileName, bool readOnly, ref bool Cancel)
        {
            Com.Jaldenex.Worksite.iManExt.SaveAsDisposition saveAsDisposition = Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.Cancel;
            try
            {
                Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                Com.Jaldenex.Worksite.iManExt.ICommand command = null;
                command = new SaveAsFixedFormatDocCommand();

                Com.Jaldenex.WorkSite.weldaVo.NRTDocument selectedNRTDocument = null;
                // The server document is found by the ID in the file's profile: from the cache in
                // offline and offsite modes, from the portable profile in ProjectMode, and not at
                // all in other modes.
                if (_fileUtil.IsWorkSiteDocument(oFileName))
                {
                    string docID = _miscUtil.GetDocumentIDFromPRF(oFileName);
                    switch (_appMode)
                    {
                        case EnumApplicationMode.OfflineMode:
                        case EnumApplicationMode.OnlineOffsiteMode:
                        {
                            selectedNRTDocument = _miscUtil.GetObjectByID(wsCache, docID) as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                            break;
                        }
                        case EnumApplicationMode.ProjectMode:
                        {
                            selectedNRTDocument = MiscUtil.GetPortableDocumentFromPath(oFileName);
                            break;
                        }
                        default:
                        {
                            selectedNRTDocument = null;
                            break;
                        }
                    }
                }

                // Bug 1948196
                bool newVersionAllowed = false;
                // With no server document a new version counts as allowed here; otherwise the
                // server's version-control setting decides.
                if (selectedNRTDocument == null)
                    newVersionAllowed = true;
                else
                    newVersionAllowed = NewVersionPermittedByServerVersionEditing(wsCache, selectedNRTDocument.CheckoutPath);

                // nNewVersion is only ever assigned 0 in this method, so the nNewVersion > 1 test
                // below adds no case and only the preserve-old-version setting matters there.
                long nNewVersion = 0;
                if (selectedNRTDocument == null)
                {
                    // For a file with no server document, new version stays enabled only when new
                    // documents may be saved as new versions, the server allows it, and the mode
                    // is neither ProjectMode nor OnlineOffsiteMode.
                    if (!_miscUtil.AllowSaveNewDocumentsAsNewVersions() || 
                            !newVersionAllowed || 
                            (_appMode == EnumApplicationMode.ProjectMode) || 
                            _appMode == EnumApplicationMode.OnlineOffsiteMode)
                    {
                        SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrCheckInEnableNewVersion, false);
                    }
                    SetContextItem(contextItems, "IManExt.Import.DocDescription", m_wsFile.DefaultDescription);
                }
                else
                {
                    // The dialog receives the document as a one-element SelectedNRTDocuments
                    // array.
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] docs = new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                    docs[0] = selectedNRTDocument;
                    SetContextItem(contextItems, "SelectedNRTDocuments", docs);

                    if (_appMode == EnumApplicationMode.OfflineMode)
                        // Bug 1655109
                        nNewVersion = 0;

                    docs[0] = null;
                }
                // If the document is read only then do not allow the user to say yes to save the file as a new version.
                if (readOnly == true)
                {
                    // For read-only offline files the test reduces to: new documents not allowed
                    // as new versions, or a server document exists, or the server forbids new
                    // versions; any of these disables new version.
                    if (_appMode == EnumApplicationMode.OfflineMode && 
                        (!_miscUtil.AllowSaveNewDocumentsAsNewVersions() || 
                         (_miscUtil.AllowSaveNewDocumentsAsNewVersions() && selectedNRTDocument != null) || 
                         (_miscUtil.AllowSaveNewDocumentsAsNewVersions() && !newVersionAllowed)))
                    {
                        SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrCheckInEnableNewVersion, false);
                    }
                }
                else
                {
                    ///////////////////////////////////////////////////////////////////////////////////
                    // If doc is checked out by another user, do not allow new version for that doc. //
                    ///////////////////////////////////////////////////////////////////////////////////
                    if (selectedNRTDocument != null && (_appMode == EnumApplicationMode.OfflineMode))
                    {
                        // Bug 1655109
                        if (_miscUtil.GetPreserveOldVersionInfo() == 1 || nNewVersion > 1)
                        {
                            // With preserve-old-version on, new version is disabled unless the
                            // document is the latest version and checked out to the current user.
                            bool bCheckedOut = false;
                            if (selectedNRTDocument.IsLatestVersion == false || _miscUtil.IsCheckedOutByMe(wsCache, _miscUtil.GetDocumentIDFromPRF(oFileName), ref bCheckedOut) == false)
                            {
                                SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrCheckInEnableNewVersion, false);
                            }
                        }
                    }
                    /////////////////////////////////////
                    // If doc is readOnly version end. //
                    /////////////////////////////////////
                }
                // The Office document lets the dialog export the active document; the window title
                // comes from resources.
                SetContextItem(contextItems, "ActiveDocument", m_ActiveOfficeDocObject);
                SetContextItem(contextItems, "iManExt.SetWindowTitle", WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_SAVEASPDFOPTIONS);

                // Bug 1910731
                if (_appMode == EnumApplicationMode.ProjectMode || _appMode == EnumApplicationMode.OnlineOffsiteMode)
                {
                    SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrCheckInEnableNewVersion, false);
                }

                // Bug 1945528
                if ((m_bEnableNewVersion == false) ||
                    (String.IsNullOrEmpty(m_wsFile.Path)))
                {
                    // An empty Path or a disabled new version also preselects SaveToweldaVo, so
                    // the dialog starts on saving a new document.
                    SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrCheckInEnableNewVersion, false);
                    SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption, Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.SaveToweldaVo);
                }
                // Word, Excel and PowerPoint are passed as the export application; other hosts
                // pass nothing.
                iManExtInterfaces.ExportApplicationType uType = GetApplicationType();
                if (uType != iManExtInterfaces.ExportApplicationType.ApplicationType_Unknown)
                    SetContextItem(contextItems, "ApplicationName", uType);
                command.Initialize(contextItems);
                // Office windows are disabled while the modal command runs and re-enabled in
                // finally, so an exception cannot leave them disabled.
                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    // Visual theming is enabled only for the lifetime of this using block.
                    using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                    {
                        command.Execute();
                    }
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                // A missing value comes back as null, and unboxing null into the enum throws; the
                // outer catch then returns Cancel without setting Cancel.
                saveAsDisposition = (Com.Jaldenex.Worksite.iManExt.SaveAsDisposition)GetContextValue(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption);
                Cancel = (saveAsDisposition == Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.Cancel);

                // Only a confirmed choice replaces the cached export parameters; the old entry is
                // removed first so the newest parameters are the ones stored under "ExportParams".
                if (saveAsDisposition != Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.Cancel)
                {
                    // If exportAsFixedParams are supplied, store them in cache.
                    iManExtInterfaces.IExportAsFixedFormatParams exportFixedParams = (iManExtInterfaces.IExportAsFixedFormatParams)GetContextValue(contextItems, "ExportAsFixedParams");
                    try
                    {
                        if (m_oWSCache.ItemByName("ExportParams") != null)
                            m_oWSCache.RemoveByName("ExportParams");
                    }
                    catch { }
                    
                    m_oWSCache.Add("ExportParams", exportFixedParams);

                    try
                    {
                        // If the dialog left no relate flag the cast throws and m_bRelate keeps
                        // its previous value.
                        m_bRelate = (bool)GetContextValue(contextItems, "ExportAsFixedRelate");
                    }
                    catch { }
                }
            }
            catch { }
            return saveAsDisposition;
        }

        #region Context Item Methods

        /// <summary>
        /// Replaces a named value: removing first means the bag ends with the new value whether or
        /// not the name existed. Failures are logged, shown in a message box and written to the
        /// event log rather than thrown, so callers carry on with the item missing.
        /// </summary>
        private void SetContextItem(Com.Jaldenex.Worksite.iManExt.ContextItems contextItems, string name, object value)
        {
            try
            {
                try
                {
                    contextItems.Remove(name);
                }
                catch
                {
                    ; // Ignore; Item doesn't exist
                }
                contextItems.Add(name, value);
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                _logEvent.LogErrorEvent(ex.ToString());
            }
        }

        /// <summary>
        /// Any lookup failure, such as a name the command never set, yields null, so callers that
        /// cast the result to a value type throw on a missing item.
        /// </summary>
        private object GetContextValue(Com.Jaldenex.Worksite.iManExt.ContextItems contextItems, string name)
        {
            object contextValue = null;
            try
            {
                contextValue = contextItems[name];
            }
            catch
            {
                contextValue = null;
            }
            return contextValue;
        }
        #endregion

        /// <summary>
        /// Decides whether the server allows a new version for the document behind a local file.
        /// True when the document is not in the cache or is checked out to the current user;
        /// otherwise false for version-control values 1 and 2 and true for any other value. On an
        /// exception the error is reported and false is returned.
        /// </summary>
        private bool NewVersionPermittedByServerVersionEditing(WSCache wsCache, string fileNameOfDocumentToCheck_)
        {
            bool result = false;
            try
            {
                string docID = _miscUtil.GetDocumentIDFromPRF(fileNameOfDocumentToCheck_);
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument docToCheck = _miscUtil.GetObjectByID(wsCache, docID) as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;

                if (docToCheck == null)        // new document, allow new version save
                    result = true;
                else
                {
                    if (_miscUtil.CheckedOutToCurrentUser(docToCheck)) // Doc is already checked in, allow new version save
                        result = true;
                    else
                    {
                        int documentVersionControlInfo = _miscUtil.GetDocumentVersionControlInfo((Com.Jaldenex.WorkSite.weldaVo.IManDocument)docToCheck);

                        // Version Controlled UI then do not allow new version
                        if (documentVersionControlInfo == 2 || 
                            documentVersionControlInfo == 1)
                            // documentVersionControlInfo == 0:Automatic versioning.
                            // documentVersionControlInfo == 1:Controlled Versioning Prompt.
                            // documentVersionControlInfo == 2:Controlled Versioning no prompting.
                            result = false;
                        else
                            result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                _logEvent.LogErrorEvent(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Maps the current save-as type to an application type and asks SaveFileWithCommand for
        /// the new document, storing it straight into m_wsNewFile. An index outside the mapped
        /// array throws and is not caught here.
        /// </summary>
        private bool GetNewDocumentSaveLocation(ref bool Cancel)
        {
            // For example, with mapped types ["A", "B"] and m_SaveAsTypesIndex 1, "B" is passed on
            // as the matched type; a null map passes an empty string.
            string[] extensions = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false);
            string defaultExtension = "";
            if (extensions != null)
                defaultExtension = extensions[m_SaveAsTypesIndex];
            if (SaveFileWithCommand(out m_wsNewFile, defaultExtension, ref Cancel) == false)
                return false;
            return true;
        }

        /// <summary>
        /// Runs the new-version command on a copy of the active file's name and object; on success
        /// it records the chosen type and index and stores the copy in m_wsNewFile, leaving
        /// m_wsFile itself unchanged.
        /// </summary>
        private bool GetNewVersionSaveLocation(ref bool Cancel)
        {
            IWSFile wsFile = new WSFile();
            wsFile.FullName = m_wsFile.FullName;
            wsFile.Object = m_wsFile.Object;

            // Check and attach a Document Profile if required
            string[] extensions = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false);
            string matchedApplicationType = "";
            if (extensions != null)
                matchedApplicationType = extensions[m_SaveAsTypesIndex];
            if (SaveVersionWithCommand(ref wsFile, false, matchedApplicationType, ref Cancel) == false)
                return false;
            m_SaveAsTypesIndex = wsFile.SelectedFileTypeIndex;
            m_sFileType = wsFile.FileType;
            m_wsNewFile = wsFile;
            return true;
        }

        private bool GetICommandImportDocument()
        {
            return false;
        }

        /// <summary>
        /// Picks the new-document flow by mode: the enhanced file-save dialog when offline with
        /// enhanced save on and always in OnlineOffsiteMode, the import flow otherwise offline, and
        /// a portable profile in ProjectMode; other modes leave wsFile null. A null result is
        /// treated as a user cancel, and a file with an empty Path returns false without setting
        /// Cancel.
        /// </summary>
        private bool SaveFileWithCommand(out IWSFile wsFile, string matchedApplicationType, ref bool Cancel)
        {
            wsFile = null;

            if (_appMode == EnumApplicationMode.OfflineMode || _appMode == EnumApplicationMode.OnlineOffsiteMode)
            {
                if (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().EnhancedApplicationIntegrationSave || 
                        _appMode == EnumApplicationMode.OnlineOffsiteMode)
                    EnhancedSaveAsNewManageDocument(out wsFile);
                else
                    SaveAsNewManageDocument(out wsFile, matchedApplicationType);
            }
            else 
            {
                if (_appMode == EnumApplicationMode.ProjectMode)
                    CreateNewDocumentProfile(out wsFile, matchedApplicationType);
            }
            if (wsFile == null)    // user canceled
                Cancel = true;

            if (wsFile != null && !String.IsNullOrEmpty(wsFile.Path))
                return true;

            return false;
        }

        /// <summary>
        /// Creates a new portable-session profile in ProjectMode and returns a WSFile at the
        /// location that profile reports, carrying the current save-as type and index. The wait
        /// cursor is off while the modal command runs; the finally block restores Office windows
        /// and ends the cursor on every path, and exceptions are reported with wsFile left null.
        /// </summary>
        private void CreateNewDocumentProfile(out IWSFile wsFile, string matchedApplicationType)
        {
            wsFile = null;
            try
            {
                if (_appMode == EnumApplicationMode.ProjectMode)
                {
                    MiscUtil.BeginWaitCursor();

                    Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();                    

                    // Set this object to be called from integration so that the cache is set after the file is saved.
                    SetContextItem(contextItems, "IManExt.CalledFromIntegration", true);

                    string docTypeName = "";
                    // An explicit matched type wins; otherwise the host application's type is
                    // used, and an empty result sets no document type.
                    if (matchedApplicationType.Length > 0)
                        docTypeName = matchedApplicationType;
                    else
                        docTypeName = docTypeName = _miscUtil.GetApplicationType(m_applicationObject);

                    if (docTypeName.Length > 0)
                        SetContextItem(contextItems, "IManExt.DocumentType", docTypeName);

                    iPortable.NRTPortableSession activeSession = (iPortable.NRTPortableSession) (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().PortableSession);
                    
                    // The configured default database is matched by name ignoring case, and the
                    // session's own spelling of the name is passed on; an unknown name sets
                    // nothing.
                    string databaseName = _miscUtil.GetOptionValue("Portable", "Default Database", "");
                    string selectedDatabaseName = "";
                    if (databaseName.Length > 0)
                    {
                        foreach (iPortable.NRTDatabase nrtDatabase in activeSession.Databases)
                        {
                            if (String.Equals(nrtDatabase.Name, databaseName, StringComparison.OrdinalIgnoreCase))
                            {
                                selectedDatabaseName = nrtDatabase.Name;
                                break;
                            }
                        }
                        if (selectedDatabaseName.Length > 0)
                            SetContextItem(contextItems, "IManExt.Import.DbName", selectedDatabaseName);
                    }

                    iPortable.NRTPortableSession[] activeSessionArray = new iPortable.NRTPortableSession[1];
                    activeSessionArray[0] = activeSession;
                    SetContextItem(contextItems,"SelectedNRTSessions", activeSessionArray);

                    Com.Jaldenex.Worksite.iManExt.ICommand importCommand;

                    // Show Profile
                    CustomizedCommand customizedCommand = new CustomizedCommand();
                    // A customised profile command is used when one is supplied, else the standard
                    // new-profile command.
                    importCommand = (Com.Jaldenex.Worksite.iManExt.ICommand)customizedCommand.GetPortableNewDocumentProfileCommand();
                    if (importCommand == null)
                        importCommand = new Com.Jaldenex.Worksite.iManExt.NewProfileCmdClass();

                    importCommand.Initialize(contextItems);
                    MiscUtil.EndWaitCursor();
                    MiscUtil.EnableOfficeWindows(false);
                    importCommand.Execute();
                    MiscUtil.EnableOfficeWindows(true);
                    MiscUtil.BeginWaitCursor();
                    // Get output values from the command object
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument newDocument;

                    // A null new document means the user cancelled, and wsFile stays null.
                    newDocument = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)GetContextValue(contextItems, "IManExt.NewProfileCmd.NewDocument");
                    if (newDocument != null)
                    {
                        wsFile = new WSFile();

                        iPortable.ICustomDocument newCustomDocument = (iPortable.ICustomDocument) newDocument;
                        if (newCustomDocument != null)
                        {
                            wsFile.FullName = newCustomDocument.NewDocumentLocation;
                        }
                        else
                        {
                            wsFile.FullName = "";
                        }

                        // Portable Only get value.
                        wsFile.FileType = m_sFileType;
                        // Portable Only get value.
                        wsFile.SelectedFileTypeIndex = m_SaveAsTypesIndex;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                return;
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }
        }

        /// <summary>
        /// Imports the active document into a destination the user picks, carrying over the
        /// original's description, type and, for a database target, security. It then builds wsFile
        /// from the import location and copies the OLE link data from the old profile to the new
        /// one. Cancelling the destination dialog or an import that does not ask for refresh leaves
        /// wsFile null, as do exceptions, which are reported.
        /// </summary>
        private void SaveAsNewManageDocument(out IWSFile wsFile, string matchedApplicationType)
        {
            wsFile = null;
            try
            {
                CustomizedCommand customizedCommand = new CustomizedCommand();
                Com.Jaldenex.Worksite.iManExt.ICommand command
                    = (Com.Jaldenex.Worksite.iManExt.ICommand)customizedCommand.GetImportCommand();
                if (command == null)
                    command = new Com.Jaldenex.Worksite.iManExt2.NewImportCmdClass();

                Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                command.Initialize(contextItems);
                SetContextItem(contextItems, "Office.Document", m_wsFile.Object);

                //The m_wsFile  is initialized and has appropriate doc name for saving
                //during add-in go through One check in function.
                //So it should be straightforward to pass down the file.
                SetContextItem(contextItems, "IManExt.Import.DocDescription", m_wsFile.DefaultDescription);

                string matchingApplicationType = "";
                if (matchedApplicationType.Length > 0)
                    matchingApplicationType = matchedApplicationType;
                else
                    matchingApplicationType = _miscUtil.GetApplicationType(m_applicationObject);
                if (matchingApplicationType.Length > 0)
                    SetContextItem(contextItems, "IManExt.Import.DocType", matchingApplicationType);

                ((brameZaensibility)m_oWSCache.ItemByName("brameZaensibility")).FireOnCreateNewProfile(command);
                // The wait cursor is dropped while the destination dialog is up and restored
                // afterwards.
                MiscUtil.EndWaitCursor();

                object destinationObject = ShowDestinationObjectSelectionDialog();

                MiscUtil.BeginWaitCursor();
                if (destinationObject != null)
                {
                    SetContextItem(contextItems, "DestinationObject", destinationObject);
                    // Word gets no ParentWindow item; every other host gets the stored handle.
                    if (!(m_applicationObject is Microsoft.Office.Interop.Word.Application))
                        SetContextItem(contextItems, "ParentWindow", m_hParentWnd);
                    SetContextItem(contextItems, "IManExt.CalledFromIntegration", true);
                    SetContextItem(contextItems, "IManExt.OpenCmd.NoCmdUI", false);

                    string docID = _miscUtil.GetDocumentIDFromPRF(m_wsFile.FullName);
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument originalDoc = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)_miscUtil.GetObjectByID(m_oWSCache, docID);

                    if (originalDoc != null)
                    {
                        // Security is copied from the original only when the destination is a
                        // database rather than a folder.
                        if (!(destinationObject is Com.Jaldenex.WorkSite.weldaVo.NRTFolder)
                            && destinationObject is Com.Jaldenex.WorkSite.weldaVo.NRTDatabase)
                            SetContextItem(contextItems, "IManExt.Import.DuplicateOnlySecurityFromDoc", originalDoc);

                        // The server document's description replaces the local default set above;
                        // its type is taken only when no matched type was passed in.
                        SetContextItem(contextItems, "IManExt.Import.OriginalDocument", originalDoc);
                        // Set the Description with the description on the server.
                        SetContextItem(contextItems, "IManExt.Import.DocDescription", originalDoc.Description);
                        if (matchedApplicationType.Length == 0)
                            SetContextItem(contextItems, "IManExt.Import.DocType", originalDoc.Type.Name);
                    }

                    MiscUtil.EndWaitCursor();
                    MiscUtil.EnableOfficeWindows(false);
                    try
                    {
                        command.Execute();
                    }
                    finally
                    {
                        MiscUtil.EnableOfficeWindows(true);
                    }
                    MiscUtil.BeginWaitCursor();
                    // If the command left no refresh flag, unboxing null throws and the catch
                    // reports it.
                    bool doRefresh = (bool)GetContextValue(contextItems, "IManExt.Refresh");
                    
                    if (doRefresh)
                    {
                        // Without an imported document in the bag, wsFile stays null.
                        Com.Jaldenex.WorkSite.weldaVo.NRTDocument docImported = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)GetContextValue(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrImportedDocument);
                        if (docImported != null)
                        {
                            string hostDocPath = m_wsFile.FullName;
                            // Update the string name and create a 
                            // new Office Document Object.
                            wsFile = new WSFile();
                            // The new file's path is wherever the import put it.
                            wsFile.FullName = (string)GetContextValue(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrImportFileLocation);
                            Com.Jaldenex.Worksite.iManExt.IPortableUpdate portableUpdate = new Com.Jaldenex.Worksite.iManExt.PortableUpdateClass();
                            // A local copy of the imported document is created; in offsite mode it
                            // is then flagged as offsite.
                            portableUpdate.CreateLocalDocument(docImported, false);

                            if (_appMode == EnumApplicationMode.OnlineOffsiteMode)
                                MiscUtil.SetOffSiteFlag((Com.Jaldenex.WorkSite.weldaVo.IManDocument)docImported);
                            
                            // Setting FileType and FileTypeIndex for plugins
                            wsFile.FileType = m_sFileType;                                
                            wsFile.SelectedFileTypeIndex = m_SaveAsTypesIndex;

                            // Remove New Version flag if present
                            if(_miscUtil.GetPreserveOldVersionInfo() == 1 && _appMode == EnumApplicationMode.OfflineMode)                            
                            {
                                // With preserve-old-version on offline, the new-version flag is
                                // cleared in the new file's profile and, with different arguments,
                                // in the host document's profile.
                                _miscUtil.SetNewVersionFlagOff(wsFile.FullName, true, true);
                                _miscUtil.SetNewVersionFlagOff(hostDocPath, false, true);
                            }

                            // Get stored links in the ole data of the doc
                            string[] OleLinks = null;
                            // Links stored in the host document's profile are carried over to the
                            // new file's profile; nothing is written when none are found.
                            _miscUtil.ExtractLinksInfoFromPrfFile(hostDocPath, ref OleLinks);

                            if(OleLinks != null)
                                _miscUtil.WriteLinksInfoToPrfFile(wsFile.FullName, OleLinks);
                            
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                return;
            }
            finally
            {
                MiscUtil.EndWaitCursor();
            }
        }

        /// <summary>
        /// Points the check-in at the folder the original document came from. The session comes
        /// from the destination (folder, database or session) or, with none, from the original's
        /// database. Only on the same server is a folder chosen; when nothing matches the bag is
        /// left unchanged.
        /// </summary>
        private void SetDestinationObject(
            object destinationObject,
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument originalDocument,
            ref Com.Jaldenex.Worksite.iManExt.ContextItems contextItems)
        {
            if (originalDocument == null)
                return;
            Com.Jaldenex.WorkSite.weldaVo.IManSession iManSession = null;

            if (destinationObject != null)
            {
                if (destinationObject is Com.Jaldenex.WorkSite.weldaVo.IManFolder)
                    iManSession = ((Com.Jaldenex.WorkSite.weldaVo.IManFolder)destinationObject).Database.Session;
                else if (destinationObject is Com.Jaldenex.WorkSite.weldaVo.IManDatabase)
                    iManSession = ((Com.Jaldenex.WorkSite.weldaVo.IManDatabase)destinationObject).Session;
                else // Should be the session
                    iManSession = destinationObject as Com.Jaldenex.WorkSite.weldaVo.IManSession;
            }
            else
                iManSession = originalDocument.Database.Session as Com.Jaldenex.WorkSite.weldaVo.IManSession;

            if (iManSession != null)
            {
                Com.Jaldenex.WorkSite.weldaVo.IManDocument originalIManDocument = originalDocument as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                Com.Jaldenex.WorkSite.weldaVo.IManFolder IManDocumentLocationFolder = null;

                if (iManSession.ServerName == originalIManDocument.Database.Session.ServerName)
                {
                    if (originalIManDocument.Folders.Count == 1)
                    {
                        // A document filed in exactly one folder uses it; folder indexes start at
                        // 1 here.
                        IManDocumentLocationFolder = originalIManDocument.Folders.ItemByIndex(1);
                    }
                    else
                    {
                        // get the location where the previous version of the document is from the portable profile
                        string parentFolderID = String.Empty;
                        string strDocumentProfileLocation = String.Empty;
                        // With several folders, the parent folder ID is the last
                        // backslash-separated token of the location in the local profile, compared
                        // with each folder's ObjectID ignoring case.
                        strDocumentProfileLocation = _miscUtil.GetLocationFromProfile(originalIManDocument.CheckoutPath);
                        if (!String.IsNullOrEmpty(strDocumentProfileLocation))
                        {
                            parentFolderID = LastLocationToken(strDocumentProfileLocation);
                        }

                        if (!String.IsNullOrEmpty(parentFolderID))
                        {
                            foreach (Com.Jaldenex.WorkSite.weldaVo.IManFolder parentFolder in originalIManDocument.Folders)
                            {
                                if (parentFolder.ObjectID.Equals(parentFolderID, StringComparison.OrdinalIgnoreCase))
                                {
                                    IManDocumentLocationFolder = parentFolder;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (IManDocumentLocationFolder != null)
                    SetContextItem(contextItems, "DestinationObject", IManDocumentLocationFolder);
            }
        }

        /// <summary>
        /// Returns the text after the last backslash. Split always yields at least one element, so
        /// "db\f1\f2" gives "f2", "f2" gives "f2", and "db\" gives an empty string.
        /// </summary>
        private string LastLocationToken(string strLocation)
        {
            string strLocationBuff = string.Empty;
            string[] arrLocationBuff = null;

            // Only backslash separates tokens; forward slashes stay inside a token.
            arrLocationBuff = strLocation.Split(new char[] { '\\' });
            if (arrLocationBuff.GetUpperBound(0) - arrLocationBuff.GetLowerBound(0) + 1 > 0)
            {
                strLocationBuff = arrLocationBuff[arrLocationBuff.GetUpperBound(0)];
            }

            return strLocationBuff;
        }

        /// <summary>
        /// Returns the folder, database or session the user chose, or null. With the standard
        /// server-selection command it first counts connected sessions: none shows a warning and
        /// returns null, exactly one returns that session with no dialog, and more opens the
        /// dialog. A customised browse command always opens, and errors are reported and give null.
        /// </summary>
        private object ShowDestinationObjectSelectionDialog()
        {
            object destinationObject = null;

            try
            {
                Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                Com.Jaldenex.WorkSite.weldaVo.NRTDMS nrtDMS = (Com.Jaldenex.WorkSite.weldaVo.NRTDMS)global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;

                SetContextItem(contextItems, "NRTDMS", nrtDMS);
                // The browse dialog is asked to check create-folder permission on the databases it
                // offers.
                SetContextItem(contextItems, "IManExt.CheckDBIsOperationAllowed", Com.Jaldenex.WorkSite.weldaVo.DatabaseOperation.DatabaseOperation_CreateFolder);

                CustomizedCommand customizedCommand = new CustomizedCommand();
                Com.Jaldenex.Worksite.iManExt.ICommand browseCommand
                    = (Com.Jaldenex.Worksite.iManExt.ICommand)customizedCommand.GetBrowseFoldersCommand();
                if (browseCommand == null)
                    browseCommand = new Com.Jaldenex.Worksite.iManExt2.ServerSelectionCmdClass();

                if (browseCommand is Com.Jaldenex.Worksite.iManExt2.ServerSelectionCmdClass)
                {
                    int onlineSessionCount = 0;
                    // selectedSession ends as the last connected session, which is only used when
                    // exactly one is connected.
                    Com.Jaldenex.WorkSite.weldaVo.NRTSession selectedSession = null;
                    foreach (Com.Jaldenex.WorkSite.weldaVo.NRTSession session in ((Com.Jaldenex.WorkSite.weldaVo.NRTDMS3)nrtDMS).Sessions)
                    {
                        if (((Com.Jaldenex.WorkSite.weldaVo.NRTSession2)session).Connected)
                        {
                            onlineSessionCount++;
                            selectedSession = session;
                        }
                    }
                    if (onlineSessionCount == 0)
                    {
                        // No connected session: the user is warned and no destination is returned.
                        System.Windows.Forms.MessageBox.Show(WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NO_SESSIONS,
                            WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // No session, No destination selection.
                        return destinationObject;
                    }
                    else if (onlineSessionCount == 1)
                    {
                        destinationObject = selectedSession;
                        // Only one session, Can't select server.
                        return destinationObject;
                    }
                }

                browseCommand.Initialize(contextItems);

                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    browseCommand.Execute();
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                destinationObject = GetContextValue(contextItems, "DestinationObject");
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }

            return destinationObject;
        }

        /// <summary>
        /// Runs the new-version command for the document behind wsFile. An weldaVo-like profile
        /// with no server document is refused with a message. A file with no profile first gets one
        /// through CreateNewVersionFromNewDocument. On success wsFile points at the new version's
        /// local path.
        /// </summary>
        private bool SaveVersionWithCommand(ref IWSFile wsFile, bool forceAutoversionAfterClose, string matchedApplicationType, ref bool Cancel)
        {
            bool result = false;
            try
            {
                Com.Jaldenex.Worksite.iManExt.ContextItems ci = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                // The document ID in the file's profile finds the server document in the cache.
                string docID = _miscUtil.GetDocumentIDFromPRF(wsFile.FullName);
                // A direct cast, so a cached object that is not a document throws and ends in the
                // catch.
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument selectedNRTDocument = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)_miscUtil.GetObjectByID(m_oWSCache, docID);
                if (selectedNRTDocument == null && _miscUtil.IsDocumentweldaVoLike(wsFile.FullName, false))
                {
                    System.Windows.Forms.MessageBox.Show(
                        WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MSG_INFO11, 
                        WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Exclamation);
                    return result;
                }
                if (selectedNRTDocument == null)
                {
                    bool Cancelled = false;
                    // The cancel result of this call is not passed on; a null document below is
                    // treated as a cancel.
                    selectedNRTDocument = CreateNewVersionFromNewDocument(out Cancelled);
                }
                if (selectedNRTDocument == null)
                {
                    Cancel = true; // Set Cancel Flag
                    return result;
                }

                CustomizedCommand customizedCommand = new CustomizedCommand();
                Com.Jaldenex.Worksite.iManExt.ICommand command2
                    = (Com.Jaldenex.Worksite.iManExt.ICommand)customizedCommand.GetNewVersionCommand();
                if (command2 == null)
                    command2 = new Com.Jaldenex.Worksite.iManExt.NewVersionCmdClass();

                SetContextItem(ci,"Office.Document", wsFile.Object);
                command2.Initialize(ci);

                // The profile dialog is suppressed unless the setting asks to show it for check-in
                // as new version.
                bool NoCmdUI = !_miscUtil.ShowProfileforCheckinAsNewVersion();
                SetContextItem(ci, "IManExt.NewVersionCmd.NoCmdUI", NoCmdUI);
                // The force flag is only added when true, so its absence means false to the
                // command.
                if (forceAutoversionAfterClose == true)
                    SetContextItem(ci, "iManO2K.ForceAutoversionAfterClose", forceAutoversionAfterClose);

                ((brameZaensibility)m_oWSCache.ItemByName("brameZaensibility")).FireOnCreateNewVersion(command2);
                // The new-version command is scoped to the document's own session, passed as a
                // one-element array.
                Com.Jaldenex.WorkSite.weldaVo.INRTSession iSession = selectedNRTDocument.Database.Session;
                Com.Jaldenex.WorkSite.weldaVo.INRTSession[] iSessions = new Com.Jaldenex.WorkSite.weldaVo.INRTSession[1];
                iSessions[0] = iSession;

                SetContextItem(ci,"SelectedNRTSessions", iSessions);
                SetContextItem(ci,"IManExt.NewVersion.Document", selectedNRTDocument);
                object offsiteDMS = null;
                // The offsite DMS is passed only when the application has one.
                if((offsiteDMS =  global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS) != null)
                    SetContextItem(ci,"OffsiteDMS", offsiteDMS);
                if (!(m_applicationObject is Microsoft.Office.Interop.Word.Application))
                    SetContextItem(ci, "ParentWindow", m_hParentWnd);
                if (!string.IsNullOrEmpty(matchedApplicationType))
                    SetContextItem(ci, "IManExt.Import.DocType", matchedApplicationType);
                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    command2.Execute();
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                // A non-null new document in the bag marks success; the path is then switched to
                // the new version's local file.
                if ((Com.Jaldenex.WorkSite.weldaVo.NRTDocument)GetContextValue(ci, 
                            "IManExt.NewVersionCmd.Document") != null)
                {
                    string hostDocPath = wsFile.FullName;
                    // hostDocPath keeps the previous path for the flag update below.
                    wsFile.FullName = (string)GetContextValue(ci, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrNewVerFileLocation);

                    // Setting FileType and FileTypeIndex for plugins
                    wsFile.FileType = m_sFileType;                    
                    wsFile.SelectedFileTypeIndex = m_SaveAsTypesIndex;

                    result = true;

                    // Set the New verion flag if required
                    if (_miscUtil.GetPreserveOldVersionInfo() == 1)
                    {

                        // With preserve-old-version on, the new-version flag is cleared in the new
                        // version's profile and, with different arguments, in the host document's
                        // profile.
                        _miscUtil.SetNewVersionFlagOff(wsFile.FullName, true, true);
                        _miscUtil.SetNewVersionFlagOff(hostDocPath, false, true);
                    }
                }
                else
                    Cancel = true;
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }
            
            return result;
        }

        /// <summary>
        /// Handles the browse dialog's OK. A document not checked out to the current user is
        /// checked out silently; if that does not succeed the choice is cleared and CloseOnOK is
        /// set false so the dialog stays open. m_checkInNecessary records whether this method did
        /// the checkout.
        /// </summary>
        private void browseSearchDlg_OnOK(object pMyInterface)
        {
            try
            {
                Com.Jaldenex.Worksite.iManExt2.IManBrowseDlg3 myDlg = (Com.Jaldenex.Worksite.iManExt2.IManBrowseDlg3)pMyInterface;
                myDlg.CloseOnOK = true;
                Object[] myObjs = (Object[])myDlg.SelectedObjects;
                if (myObjs.Length > 0)
                {
                    // Only the first selected object is used.
                    m_selectedDocumentForNewVersion = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)myObjs[0];
                }
                else
                {
                    m_selectedDocumentForNewVersion = null;
                }

                if (!_miscUtil.CheckedOutToCurrentUser(m_selectedDocumentForNewVersion))
                {
                    CheckOutForNewVersion(m_selectedDocumentForNewVersion);
                    // Check if the document is actually checked out to current user
                    if (_miscUtil.CheckedOutToCurrentUser(m_selectedDocumentForNewVersion))
                    {
                        m_checkInNecessary = true;
                    }
                    else
                    {
                        m_checkInNecessary = false;
                        m_selectedDocumentForNewVersion = null;
                        myDlg.CloseOnOK = false;
                    }
                }
                else
                {
                    m_checkInNecessary = false;
                }
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }

        /// <summary>
        /// Checks out one document with no dialog and no version prompt; errors are only reported,
        /// so callers must re-check the checkout state, as browseSearchDlg_OnOK does.
        /// </summary>
        private void CheckOutForNewVersion(
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument documentToCheckOut)
        {
            try
            {
                Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = 
                    new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] documents = 
                    new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                documents[0] = documentToCheckOut;

                SetContextItem(contextItems, "SelectedNRTDocuments", documents); 
                SetContextItem(contextItems, "IManExt.CheckoutCmd.NoCmdUI", true);
                SetContextItem(contextItems, "IManExt.CheckoutCmd.NoVersionPrompts", true);

                Com.Jaldenex.Worksite.iManExt.CheckoutCmdClass checkoutCmdClass
                    = new Com.Jaldenex.Worksite.iManExt.CheckoutCmdClass();
                checkoutCmdClass.Initialize(contextItems);
                checkoutCmdClass.Execute();
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }

        /// <summary>
        /// Cancel clears the selection so no new version is saved, and lets the dialog close.
        /// </summary>
        private void browseSearchDlg_OnCancel(object pMyInterface)
        {
            try
            {
                m_selectedDocumentForNewVersion = null;    // Do not save the document as a new version
                ((Com.Jaldenex.Worksite.iManExt2.IManBrowseDlg3)pMyInterface).CloseOnOK = true;
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }

        /// <summary>
        /// Runs the enhanced file-save dialog, which offers the host's save-as types, the mapped
        /// application types and, when m_ExportFixedFormats is set, fixed-format export, then turns
        /// the imported document into wsFile. There is no catch here, so an exception from the
        /// command or from reading a required bag value reaches the caller. Failed save indexes
        /// reported by the command, plus the chosen index when its application type is empty, can
        /// trigger a type-map rebuild.
        /// </summary>
        private void EnhancedSaveAsNewManageDocument(out IWSFile wsFile)
        {
            wsFile = null;

            Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = 
                new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            // ParentWindow is passed here for every host, Word included.
            SetContextItem(contextItems, "ParentWindow", m_hParentWnd);

            Com.Jaldenex.WorkSite.weldaVo.NRTDMS nrtDms = (Com.Jaldenex.WorkSite.weldaVo.NRTDMS)global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;
            SetContextItem(contextItems,"NRTDMS", nrtDms);
            SetContextItem(contextItems,global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesArray, m_saveAsTypes);

            // availableApplicationTypes is parallel to the extension list and is read again below
            // by the chosen index.
            string[] availableApplicationTypes = _miscUtil.GetNewTypeList(m_saveAsTypeExtensions);
            SetContextItem(contextItems,"IManExt2.FileSaveCmd.ApplicationTypesArray", availableApplicationTypes);

            // The dialog starts on the current save-as type; the final index and type string are
            // read back after it runs.
            SetContextItem(contextItems,global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex, m_SaveAsTypesIndex);
            SetContextItem(contextItems,"Office.Document", m_wsFile.Object);

            CustomizedCommand customizedCommand = new CustomizedCommand();
            Com.Jaldenex.Worksite.iManExt.ICommand command
                = (Com.Jaldenex.Worksite.iManExt.ICommand)customizedCommand.GetEnhancedFileSaveCommand();
            if (command == null)
                command = new Com.Jaldenex.Worksite.iManExt2.IManFileSaveCmdClass();

            string matchedApplicationType = _miscUtil.GetApplicationType(m_applicationObject);
            if (!String.IsNullOrEmpty(matchedApplicationType))
            {
                SetContextItem(contextItems,"IManExt.Import.DocType", matchedApplicationType);
            }

            // A file with a profile passes its server document as the original; otherwise only the
            // default description is given.
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument docProfileFile = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName);
            if (docProfileFile != null)
            {
                SetContextItem(contextItems,"IManExt.Import.OriginalDocument", docProfileFile);
                _miscUtil.GetLocationFromProfile(m_wsFile.FullName);
            }
            else
            {
                SetContextItem(contextItems,"IManExt.Import.DocDescription", m_wsFile.DefaultDescription);
            }
            object offsiteDMS = null;
            if ((offsiteDMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS) != null)
                SetContextItem(contextItems,"OffsiteDMS", offsiteDMS);
            ((brameZaensibility)m_oWSCache.ItemByName("brameZaensibility")).FireOnIManFileSave(command);

            // Bug 1688322 Begin
            if (m_ExportFixedFormats != null)
            {
                // Fixed-format export is offered only when the host supplied formats, together
                // with the Office document to export.
                SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsEnableExportAsFixedFormat, true);
                SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsFixedFormatsArray, m_ExportFixedFormats);
                SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsOfficeDocObject, m_ActiveOfficeDocObject);
            }
            // Bug 1688322 END

            command.Initialize(contextItems);
            command.Execute();

            Com.Jaldenex.WorkSite.weldaVo.NRTDocument newiManDocument = null;

            try
            {
                // A missing imported document means the user cancelled; wsFile stays null.
                newiManDocument = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)contextItems[global::Jaldenex.Worksite.Common.WSContextItems.g_bstrImportedDocument];
            }
            catch
            {
                newiManDocument = null;
            }

            System.Collections.Generic.List<int> failedSaveIndexes = new System.Collections.Generic.List<int>();
            try
            {
                // Indexes the command reports as failed are collected; a missing or null array
                // adds none.
                int[] lstFailedSaveIndexes = (int [])contextItems["IManExt.SaveAsOptionCmd.FailedSaveIndexes"];
                if (lstFailedSaveIndexes != null)
                    failedSaveIndexes.AddRange(lstFailedSaveIndexes);
            }
            catch { }

            if (newiManDocument != null)
            {
                string hostDocPath = m_wsFile.FullName;

                // Update the string name and create a 
                // new Office Document Object.
                wsFile = new WSFile();
                // These reads index the bag directly, so a missing value throws rather than giving
                // null.
                wsFile.SelectedFileTypeIndex =
                    (int)contextItems[global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex];
                wsFile.FileType =
                    (string)contextItems[global::Jaldenex.Worksite.Common.WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesString];
                wsFile.FullName = 
                    ((Com.Jaldenex.WorkSite.weldaVo.INRTDocument)newiManDocument).CheckoutPath;

                // Check if the imported doc is a virtual document
                Com.Jaldenex.WorkSite.weldaVo.IManVirtualDocument newManVirtualDocument = newiManDocument as Com.Jaldenex.WorkSite.weldaVo.IManVirtualDocument;
                if (_miscUtil.GetNoZeroByteCreation(_wsOptions) && newManVirtualDocument != null)
                {
                    // create the portable file on the local machine
                    string portablePath = MiscUtil.GetPortableDirectory();                    
                    string localFilePath = string.Format(@"{0}\{1}\{2}_{3}.{4}", newiManDocument.Database.Name, newiManDocument.Database.Session.UserID, newiManDocument.Number, newiManDocument.Version, newiManDocument.Type.ApplicationExtension);
                    string fullFilePath = System.IO.Path.Combine(portablePath, localFilePath);

                    wsFile.FullName = fullFilePath;

                    //We don't have a document created yet, but we need to pass this along with wsCache to the checkin
                    //we will use this to override the checkin filename and hopefully use remote creation. 
                    ((Com.Jaldenex.WorkSite.weldaVo.INRTDocument)newiManDocument).CheckoutPath = fullFilePath;
                    Com.weldaVo.WorkSiteLib.LogHelper.Debug("SaveAsFixedFormatDoc EnhancedSaveAsNewManageDocument NoZeroByteCreation is true; CheckoutPath " + fullFilePath);

                    //The virtual doc, we want that for later. have to release it at the proper time. 
                    m_virtualDocument = newiManDocument; 

                    // start FSV3-1739
                    Com.Jaldenex.WorkSite.weldaVo.IManDocument profileDocument = newiManDocument as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                    // The profile is written for the virtual document; CheckinAsReplaceOriginal
                    // later commits it from m_virtualDocument.
                    _miscUtil.PortableUpdateProfile(profileDocument);
                    // end FSV3-1739                                                                
                }
                // Passing the attributes and DPM Object to the addin
                // Portable Only

                Com.Jaldenex.Worksite.iManExt.IPortableUpdate portableUpdate = 
                    new Com.Jaldenex.Worksite.iManExt.PortableUpdateClass();
                // The local copy is created whether or not a virtual document was set up above.
                portableUpdate.CreateLocalDocument(newiManDocument, false);
                if (_appMode == EnumApplicationMode.OnlineOffsiteMode)
                    MiscUtil.SetOffSiteFlag((Com.Jaldenex.WorkSite.weldaVo.IManDocument) newiManDocument);
                // Remove New Version flag if present
                if(_miscUtil.GetPreserveOldVersionInfo() == 1 && _appMode == EnumApplicationMode.OfflineMode)                
                {
                    _miscUtil.SetNewVersionFlagOff(wsFile.FullName, true, true);
                    _miscUtil.SetNewVersionFlagOff(hostDocPath, false, true);
                }
                // The open location chosen in the dialog is written into the new file's profile; a
                // missing value makes ToString throw.
                string docLocation = ((Object)contextItems["IManExt2.DocOpenLocation"]).ToString();
                _miscUtil.PutLocationInProfile(wsFile.FullName, docLocation);

                // Get stored links in the ole data of the doc
                string[] OleLinks = null;
                // Links come from the host profile and go to the new document's checkout path,
                // which for a virtual document is the path built above.
                _miscUtil.ExtractLinksInfoFromPrfFile(hostDocPath, ref OleLinks);

                if (OleLinks != null)
                    _miscUtil.WriteLinksInfoToPrfFile(
                        ((Com.Jaldenex.WorkSite.weldaVo.INRTDocument)newiManDocument).CheckoutPath, 
                        OleLinks);

                // For example, a chosen index of 2 with availableApplicationTypes ["A", "B", ""]
                // counts as a failed save, because no application type maps that save-as type.
                if (wsFile.SelectedFileTypeIndex <= availableApplicationTypes.GetUpperBound(0)
                        && String.IsNullOrEmpty(availableApplicationTypes[wsFile.SelectedFileTypeIndex]))
                {
                    failedSaveIndexes.Add(wsFile.SelectedFileTypeIndex);
                }
            }

            // The mode here comes from the global WSApplication, not _appMode; only its offline
            // and project modes update the type map.
            Com.Jaldenex.Worksite.iManExt.enumAppMode appMode = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ApplicationMode;
            if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.OfflineMode || appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.ProjectMode)
            {
                if (failedSaveIndexes != null && failedSaveIndexes.Count > 0)
                    UpdateTypeMapOptions(failedSaveIndexes);
            }
        }

        /// <summary>
        /// Asks for a type-map rebuild when a failed save cannot be explained by an extension known
        /// to map to several types. Both sides are lowercased: with ambiguous extensions ["DOC"], a
        /// failure on "doc" is ignored but one on "docx" sets the rebuild option. No ambiguous list
        /// always rebuilds, failed indexes beyond the extension array are skipped, and errors are
        /// reported, not thrown.
        /// </summary>
        private void UpdateTypeMapOptions(System.Collections.Generic.List<int> lstFailedSaveIndexes)
        {
            try
            {
                bool needTypeMapReset = false;
                string[] extWithAmbigousTypes = _miscUtil.GetExtWithAmbigousTypes();
                if (extWithAmbigousTypes != null)
                {
                    System.Collections.Generic.List<string> lstExtWithAmbigousTypes =
                        new System.Collections.Generic.List<string>();
                    foreach (string ext in extWithAmbigousTypes)
                    {
                        lstExtWithAmbigousTypes.Add(ext.ToLower());
                    }
                    foreach (int failedSaveIndex in lstFailedSaveIndexes)
                    {
                        if (failedSaveIndex <= m_saveAsTypeExtensions.GetUpperBound(0)
                                && !lstExtWithAmbigousTypes.Contains(m_saveAsTypeExtensions[failedSaveIndex].ToLower()))
                        {
                            needTypeMapReset = true;
                            break;
                        }
                    }
                }
                else
                    needTypeMapReset = true;

                if (needTypeMapReset)
                    _miscUtil.SetReBuildTypeMapOption(true);
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                _logEvent.LogErrorEvent(ex.ToString());
            }
        }

        /// <summary>
        /// Checks the temporary file in through ImportDocument and returns that result; the
        /// keep-file steps afterwards do not change the return value. With KeepFile the new file is
        /// the preferred location when it exists, the portable post-save runs, and that location is
        /// deleted when it is the same temporary file and not in use.
        /// </summary>
        private bool SaveAsNewDocument(
            string sTempFile,
            string[] OleLinks)
        {
            bool result = false;
				// Do the import
            if (ImportDocument(sTempFile) == true)
            {
                result = true;
                if (_fileUtil.IsWorkSiteDocument(sTempFile))
                    _fileUtil.IsReadOnly(sTempFile);
                // Check whether to keep the file in checkout folder or delete the file
                if (_enumCheckinOption == EnumCheckinOption.KeepFile)
                {
                    string strLocation;
                    if (m_wsNewFile != null && File.Exists(m_wsNewFile.FullName))
                        strLocation = m_wsNewFile.FullName;
                    else
                        strLocation = m_wsFile.FullName;

                    PostFileSave(strLocation);

                    if (String.Compare(strLocation, sTempFile, true) == 0 && _miscUtil.IsTempFile(strLocation) && !_fileUtil.IsFileInUse(strLocation))
                    {
                        File.Delete(strLocation);
                    }

                    if (DownloadFile(ref strLocation, sTempFile))
                    {
                        if (m_wsNewFile == null)
                            m_wsNewFile = new WSFile();
                        m_wsNewFile.FullName = strLocation;
						
                        // Update the cache with the current information
                        _miscUtil.WriteLinksInfoToPrfFile(m_wsNewFile.FullName, OleLinks);
						
                        _miscUtil.WriteLocalFileModTimeAndSizeToPRF(m_wsNewFile.FullName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only ProjectMode has a post-save step.
        /// </summary>
        private void PostFileSave(string strFileName)
        {
            if (_appMode == EnumApplicationMode.ProjectMode)
            {
                _miscUtil.PortablePostFileSave(strFileName);
            }
        }

        /// <summary>
        /// Returns false when DocumentDip reports an error, and true otherwise.
        /// </summary>
        private bool ImportDocument(string sTempPath)
        {
            Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition checkinOption;
            string strFileName;

            checkinOption = Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS;
			

            // m_wsNewFile must be set; a null value throws here and is not caught.
            strFileName = m_wsNewFile.FullName;
            // Do the Import. Specify Save As option.
            m_bDocumentDipFailed = false;
            // DocumentDip reports failure only through m_bDocumentDipFailed, which was just
            // cleared, and its returned path is not used here.
            DocumentDip(strFileName, sTempPath, checkinOption, "");


            // Delete the temporary file. 
            if (!String.Equals(m_wsFile.FullName, sTempPath, StringComparison.OrdinalIgnoreCase))
            {
                // The temporary copy is removed unless it is the active file itself; delete errors
                // are ignored.
                try
                {
                    File.Delete(sTempPath);
                }
                catch
                {
                }
            }
            return !m_bDocumentDipFailed;
        }

        /// <summary>
        /// Maps the add-in disposition to a check-in disposition: FileSave becomes a new version,
        /// FileSaveAs a new document, FileSaveAsNewVesion a release, and FileSaveNothing,
        /// FileSaveDisposition_Invalid and any other value stay DOCISAVE_AS.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition GetCheckinDisposition()
        {
            Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition checkinOption =
                Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS;
            switch (_enumFileCheckinType)
            {
                case EnumCheckinDisposition.FileSave:
                    checkinOption = Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_NEW_VERSION;
                    break;
                case EnumCheckinDisposition.FileSaveAs:
                    checkinOption = Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_NEW_DOCUMENT;
                    break;
                case EnumCheckinDisposition.FileSaveAsNewVesion:
                    checkinOption = Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCIRELEASE;
                    break;
                case EnumCheckinDisposition.FileSaveNothing:
                    checkinOption = Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS;
                    break;
            }
            return checkinOption;
        }

        /// <summary>
        /// Checks content in for the profile of fileName and returns a checkout path for the
        /// caller, or an empty string. ProjectMode returns empty at once. With a temporary file,
        /// DOCISAVE_AS checks it in keeping the local copy and returns empty, while
        /// DOCISAVE_NEW_VERSION and, offline only, DOCIRELEASE run a silent check-in command and
        /// return the old checkout path when it asks for refresh. Any exception, including a
        /// missing document, sets m_bDocumentDipFailed and returns empty.
        /// </summary>
        private string DocumentDip(string fileName,
            string temporaryFileName,
            Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition checkinOption,
            string matchedApplicationType)
        {
            string existingCheckOutPath = "";
            try
            {
                if (_appMode == EnumApplicationMode.ProjectMode)
                    return existingCheckOutPath;

                Com.Jaldenex.WorkSite.weldaVo.NRTDocument oDocument = MiscUtil.GetDocumentFromFilename(fileName);

                if (!String.IsNullOrEmpty(temporaryFileName))
                {
                    if (checkinOption == Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS)
                    {
                        object result = null;
                        oDocument.CheckInEx(
                            temporaryFileName,
                            Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS,
                            Com.Jaldenex.WorkSite.weldaVo.CheckinOptions.DOCIOPT_KEEP_LOCAL,
                            Com.Jaldenex.WorkSite.weldaVo.HistEvent.HEVT_AS_DOW,
                            MiscUtil.GetStaticApplicationName(m_applicationObject),
                            oDocument.CheckoutComment,
                            _miscUtil.GetMyComputerName(),
                            ref result);
                        MiscUtil.AddWorkSiteNRLtoRecentFiles(m_ActiveOfficeDocObject, (object)oDocument as Com.Jaldenex.WorkSite.weldaVo.IManDocument);
                    }
                    else if (checkinOption == Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_NEW_VERSION)
                    {
                        Com.Jaldenex.Worksite.iManExt.ICommand oCommand = null;
                        // OnlineOffsiteMode uses a customised or offsite check-in command; other
                        // modes use the standard one.
                        if (_appMode == EnumApplicationMode.OnlineOffsiteMode)
                        {
                            CustomizedCommand customizedCommand = new CustomizedCommand();
                            oCommand = customizedCommand.GetCheckinCommand(false) as Com.Jaldenex.Worksite.iManExt.ICommand;
                            if (oCommand == null)
                                oCommand = new Com.Jaldenex.Worksite.iManExt2.OffSiteCheckinCmdClass();
                        }
                        else
                        {
                            oCommand = new Com.Jaldenex.Worksite.iManExt.CheckinCmdClass();
                        }
                        Com.Jaldenex.Worksite.iManExt.ContextItems oParams = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                        string oldCheckOutPath = oDocument.CheckoutPath;
                        // The document is pointed at the temporary file so the command checks in
                        // its content; the old path is kept to report back on refresh.
                        oDocument.CheckoutPath = temporaryFileName;

                        Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] docs = new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                        docs.SetValue(oDocument, 0);
                        SetContextItem(oParams, "SelectedNRTDocuments", docs);
                        docs[0] = null;

                        SetContextItem(oParams, "IManExt.CheckinCmd.NoCmdUI", true);
                        SetContextItem(oParams, "IManExt.CheckinCmd.CheckInOption", Com.Jaldenex.WorkSite.weldaVo.CheckinOptions.DOCIOPT_KEEP_LOCAL);
                        SetContextItem(oParams, "IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_NEW_VERSION);

                        // Version editing is off for this check-in, the local file is not deleted,
                        // and the file is opened read-only afterwards.
                        SetContextItem(oParams, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrCheckinVersionEditing, false);

                        SetContextItem(oParams, "IManExt.Import.DeleteFile", false);

                        SetContextItem(oParams, "IManExt.OpenCmd.ReadOnly", true);
                        oCommand.Initialize(oParams);
                        MiscUtil.EnableOfficeWindows(false);
                        try
                        {
                            oCommand.Execute();
                        }
                        finally
                        {
                            MiscUtil.EnableOfficeWindows(true);
                        }

                        // A missing or non-bool refresh value counts as false.
                        bool? bRefresh = GetContextValue(oParams, "IManExt.Refresh") as bool?;
                        if (bRefresh.HasValue)
                        {
                            if (bRefresh.Value)
                            {
                                existingCheckOutPath = oldCheckOutPath;
                            }
                            else
                            {
                                existingCheckOutPath = "";
                            }
                        }
                        else
                        {
                            existingCheckOutPath = "";
                        }

                    }
                    else if (checkinOption == Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCIRELEASE
                        && _appMode == EnumApplicationMode.OfflineMode)
                    {
                        Com.Jaldenex.Worksite.iManExt.CheckinCmdClass checkinCmdClass =
                            new Com.Jaldenex.Worksite.iManExt.CheckinCmdClass();
                        Com.Jaldenex.Worksite.iManExt.ContextItems contextItems =
                            new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                        string oldCheckOutPath = oDocument.CheckoutPath;

                        Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] docs =
                            new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                        docs.SetValue(oDocument, 0);

                        SetContextItem(contextItems, 
                            "SelectedNRTDocuments", 
                            docs);
                        docs[0] = null;

                        SetContextItem(contextItems, "IManExt.Import.FileName", temporaryFileName);
                        SetContextItem(contextItems, "IManExt.CheckinCmd.NoCmdUI", true);
                        SetContextItem(contextItems, "IManExt.CheckinCmd.CheckInOption", this.FileCheckinOption);
                        SetContextItem(contextItems, "IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCIRELEASE);

                        // Bug 1682088
                        SetContextItem(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrCheckinVersionEditing, false);

                        // The local file is deleted only when the caller's option is DeleteFile.
                        if (this.FileCheckinOption == EnumCheckinOption.DeleteFile)
                            SetContextItem(contextItems, "IManExt.Import.DeleteFile", true);

                        SetContextItem(contextItems, "IManExt.OpenCmd.ReadOnly", true);

                        // Application Type is appended to the Command
                        // Context Variables. Only when supplied will the
                        // document be autoprofiled during secondary save as.
                        // Bug 1682886 - Blank documents do not seem to use the application type.
                        if (String.IsNullOrEmpty(matchedApplicationType))
                        {
                            // With no type passed in, the type mapped to the current save-as index
                            // is used; Execute's new-version path passes an empty string and so
                            // reaches this lookup.
                            string[] extToAppMatch = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false);
                            if (extToAppMatch != null)
                                matchedApplicationType = extToAppMatch[m_SaveAsTypesIndex];
                        }
                        SetContextItem(contextItems, "IManExt.Import.DocType", matchedApplicationType);

                        checkinCmdClass.Initialize(contextItems);
                        MiscUtil.EnableOfficeWindows(false);
                        try
                        {
                            checkinCmdClass.Execute();
                        }
                        finally
                        {
                            MiscUtil.EnableOfficeWindows(true);
                        }

                        bool? bRefresh = GetContextValue(contextItems, "IManExt.Refresh") as bool?;
                        if (bRefresh.HasValue)
                        {
                            if (bRefresh.Value)
                            {
                                existingCheckOutPath = oldCheckOutPath;
                            }
                            else
                            {
                                existingCheckOutPath = "";
                            }
                        }
                        else
                        {
                            existingCheckOutPath = "";
                        }
                    }
                }
                else
                {
                    object tempContextItem = null;
                    if (checkinOption == Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS)
                    {
                        oDocument.CheckInEx(fileName,
                            Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS,
                            Com.Jaldenex.WorkSite.weldaVo.CheckinOptions.DOCIOPT_DELETE_LOCAL,
                            Com.Jaldenex.WorkSite.weldaVo.HistEvent.HEVT_AS_DOW,
                            MiscUtil.GetStaticApplicationName(m_applicationObject),
                            oDocument.CheckoutComment,
                            _miscUtil.GetMyComputerName(), 
                            ref tempContextItem);
                        // Without a temporary file, fileName is returned only when the document is
                        // still checked out after the check-in.
                        if (oDocument.CheckedOut)
                        {
                            MiscUtil.AddWorkSiteNRLtoRecentFiles(m_ActiveOfficeDocObject, (object)oDocument as Com.Jaldenex.WorkSite.weldaVo.IManDocument);
                            existingCheckOutPath = fileName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged but not shown; callers learn of it only through
                // m_bDocumentDipFailed.
                string message = ex.Message;
                m_bDocumentDipFailed = true;
                _logEvent.LogErrorEvent(ex.ToString());
            }

            return existingCheckOutPath;
        }

        private bool DownloadFile(ref string strLocation, string sTempFile)
        {
            bool res = false;            

            return res;
        }

        // This function can be used for any Save As menu item of the document application.
        public bool Execute(ref bool Cancel)
        {
            // With no m_wsNewFile, FileSaveAs returns false because no location was chosen, while
            // FileSaveAsNewVesion and every other disposition continue.
            if(m_wsNewFile == null)
                if (_enumFileCheckinType == EnumCheckinDisposition.FileSaveAs || _enumFileCheckinType == EnumCheckinDisposition.FileSaveAsNewVesion)
                    if (_enumFileCheckinType != EnumCheckinDisposition.FileSaveAsNewVesion)
                        return false;
            if (m_wsFile == null)
                return false;
            // The new file is used when it exists on disk; otherwise the active file, which must
            // then exist or the method returns false.
            string strFileName = (m_wsNewFile != null && File.Exists(m_wsNewFile.FullName)) ? m_wsNewFile.FullName : m_wsFile.FullName;
            if (File.Exists(strFileName) == false)
            {
                _logEvent.LogInformationEvent(strFileName + " does not exist on the local machine.");
                return false;
            }
            
            // The save goes on only for a document checked out to the current user with
            // version-control value 1; anything else, including a file not found in the cache,
            // returns false.
            if (m_checkDocumentVersionControlInfo)
            {
                Com.Jaldenex.WorkSite.weldaVo.IManDocument saveAsAdapterDocument
                    = MiscUtil.GetDocumentFromFilename(strFileName) as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                if (saveAsAdapterDocument != null)
                {
                    // Check if opened document is by current user.
                    if (_miscUtil.CheckedOutToCurrentUser((Com.Jaldenex.WorkSite.weldaVo.NRTDocument)saveAsAdapterDocument) == false)
                        return false;

                    // Get whether Document is version controlled or not. From Document Profile.
                    if (_miscUtil.GetDocumentVersionControlInfo(saveAsAdapterDocument) != 1)
                        // documentVersionControlInfo == 0:Automatic versioning.
                        // documentVersionControlInfo == 1:Controlled Versioning Prompt.
                        // documentVersionControlInfo == 2:Controlled Versioning no prompting.
                        return false;
                }
                else
                {
                    // Document can not be found in cache.
                    return false;
                }
            }

            string[] OleLinks = null;

            bool isTempFile = _miscUtil.IsTempFile(strFileName);

            string sourceTempFileName = null;

            // Either of the statements must be true to create a temporary file
            //a) If the source file is NOT a temporary file
            //b) If the file is in use
            //c) In native Save As, user decides to keep the checkout file
            if(!isTempFile)
            { 
                // A copy is made for a file in use, or with no host application and KeepFile. The
                // copy swaps the extension for .tmp, so "C:\d\a.docx" becomes "C:\d\a.tmp"; a name
                // with no dot makes Substring throw, and nothing here catches it.
                if (_fileUtil.IsFileInUse(strFileName) || (m_applicationObject == null && _enumCheckinOption == EnumCheckinOption.KeepFile))
                {
                    // Copy the file to a temporary file and use that as the source file
                    sourceTempFileName = strFileName.Substring(0, strFileName.LastIndexOf("."));
                    sourceTempFileName += ".tmp";
                    File.Copy(strFileName, sourceTempFileName, true);

                    // FSC1 update; note this is only accurate to the second.
                    File.SetCreationTime(sourceTempFileName, File.GetCreationTime(strFileName));
                    File.SetLastWriteTime(sourceTempFileName, File.GetLastWriteTime(strFileName));
                }
                else
                    sourceTempFileName = strFileName;
            }
            else
                sourceTempFileName = strFileName;

            // Save As new document
            if (_enumFileCheckinType == EnumCheckinDisposition.FileSaveAs)
                return SaveAsNewDocument(sourceTempFileName, OleLinks);
            else if (_enumFileCheckinType == EnumCheckinDisposition.FileSaveAsNewVesion)
            {
                string strVersionFilePath = "";
                // An empty string is passed as the matched type, so DocumentDip looks the type up
                // from the save-as index; SaveAsNewVersion returns true only when DocumentDip
                // returns a path and the source was a separate temporary file.
                if (SaveAsNewVersion(sourceTempFileName, OleLinks, false, strVersionFilePath, ref Cancel))
                {
                    if (m_wsNewFile == null)
                        m_wsNewFile = new WSFile();
                }
                else
                    return false;

                // Note: the temp file has been deleted in SaveAsNewVersion execution.
            }
            else if (_enumFileCheckinType == EnumCheckinDisposition.FileSave || _enumFileCheckinType == EnumCheckinDisposition.FileSaveDisposition_Invalid)
            {
                // FileSave and the invalid disposition check in over the original in offline and
                // offsite modes and return that result; in ProjectMode with Office 2007 or later
                // only the profile's type is updated, and other cases fall through to the history
                // entry.
                if (_appMode == EnumApplicationMode.OfflineMode || _appMode == EnumApplicationMode.OnlineOffsiteMode)
                    return CheckinAsReplaceOriginal(ref m_wsFile, sourceTempFileName, ref Cancel);
                else if (_appMode == EnumApplicationMode.ProjectMode && IsOperatingInOffice2007OrLater == true)
                    PortableUpdateDocumentType(sourceTempFileName);
            }

            if (m_wsFile != null)
            {
                // A history entry naming the document, version and database is added when the
                // active file has a profile with a history list; the application field is fixed
                // text.
                Com.Jaldenex.WorkSite.weldaVo.IManDocument docInfo = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName) as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                Com.Jaldenex.WorkSite.weldaVo.IManHistoryList history = docInfo != null ? docInfo.HistoryList : null;
                if (history != null)
                {
                    string sHisComment = "Convert to PDF "
                                         + docInfo.Name + " "
                                         + docInfo.Version + " "
                                         + docInfo.Database.Name;

                    history.Add(Com.Jaldenex.WorkSite.weldaVo.imHistEvent.imHevtSelect,
                                       0,
                                       0,
                                       "MS Word",
                                       sHisComment,
                                       "",
                                       "",
                                       "",
                                       null,
                                       null,
                                       null);
                }
            }
            // Reached after a successful new version, a ProjectMode or online save, or
            // FileSaveNothing.
            return true;
        }
				
        /// <summary>
        /// A profile already present at m_wsNewFile counts as locked and forces DOCISAVE_AS, which
        /// with a temporary file makes DocumentDip return an empty path. Otherwise the disposition
        /// comes from GetCheckinDisposition; FileSaveAsNewVesion maps to DOCIRELEASE, which
        /// DocumentDip handles only offline. True needs a returned path and a temporary file
        /// distinct from the active file, which is then deleted with errors ignored.
        /// </summary>
        private bool SaveAsNewVersion(string									sTempFile,
			string[] 										OleLinks, 
			bool													forceAutoversionAfterClose,
			string												matchedApplicationType,
                        ref bool                                                                                                       Cancel
			)
        {

            Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition checkinOption = Com.Jaldenex.WorkSite.weldaVo.CheckinDisposition.DOCISAVE_AS;
            //Check whether the new version is a locked profile.
            //If it is Save As though.
            Com.Jaldenex.Worksite.IManExProfile.ExProfileClass profileObj = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();
            // locked is false when m_wsNewFile is null.
            bool locked = m_wsNewFile != null && profileObj.ProfileExists(m_wsNewFile.FullName);
            if(locked == false)
                checkinOption = GetCheckinDisposition();
            
            string fileName = m_wsFile.FullName;
            string tempFileName = sTempFile;

            // Do the DIP
            if (!String.IsNullOrEmpty(DocumentDip(fileName, tempFileName, checkinOption, matchedApplicationType))
                && String.Equals(m_wsFile.FullName, sTempFile, StringComparison.OrdinalIgnoreCase) == false)
            {
                // Delete the temporary file.
                try
                {
                    File.Delete(sTempFile);
                }
                catch
                { }
                return true;
            } 
            return false;			
        }

        /// <summary>
        /// Writes the type mapped from the current save-as index into the portable profile of an
        /// existing file; a file not on disk is left alone, and with no mapping an empty type is
        /// written.
        /// </summary>
        private void PortableUpdateDocumentType(string fileName)
        {
            if (File.Exists(fileName))
            {
                string[] extToAppMatch = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false);
                string matchedApplicationType = "";
                if (extToAppMatch != null)
                    matchedApplicationType = extToAppMatch[m_SaveAsTypesIndex];
                Com.Jaldenex.Worksite.IManExProfile.ExProfileClass docInfo = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();
                docInfo.LoadFromFile(fileName, false);
                object docType = (object)docInfo.Type;
                docInfo.Type = matchedApplicationType;
                docInfo.Save(false);
            }

        }

        /// <summary>
        /// Runs the shared file-close handler for a checkout path, carrying over this command's
        /// host, mode, cache, options and save-as state, with all file operations attempted and the
        /// local file deleted on check-in.
        /// </summary>
        private void FileClose(string strCheckoutPath,
                    bool UndoCheckout, bool newVersionOrDocument)
        {
            bool bCancel = false;
            WSFilehandler wsClose = new WSFilehandler();
            WSFile file = new WSFile();
            file.FullName = strCheckoutPath;
            // The read-only state is taken from the file on disk.
            file.ReadOnly = _fileUtil.IsReadOnly(strCheckoutPath);
            file.UndoCheckout = UndoCheckout;
            file.NewVersionOrDocument = newVersionOrDocument;
            wsClose.ActiveFile = file;
            wsClose.ApplicationMode = _appMode;
            wsClose.ApplicationName = m_sApplicationName;
            wsClose.ParentWindowHandle = m_hParentWnd;
            wsClose.ApplicationObject = m_applicationObject;
            wsClose.AttemptFileOperation = EnumAttemptFileOperation.FileOperationAll;
            wsClose.FileCheckinOption = EnumCheckinOption.DeleteFile;
            wsClose.NativeSaveAsTypes = m_saveAsTypes;
            wsClose.EnableNativeSaveAsTypeSelection = m_bEnableSaveAsType;
            wsClose.NativeSaveAsTypeIndex = m_SaveAsTypesIndex;
            wsClose.WSCache = m_oWSCache;
            wsClose.WSOptions = _wsOptions;
            wsClose.StatusChanged = m_bStatusChanged;
            wsClose.Execute(ref bCancel);
        }

        /// <summary>
        /// Returns the local path of the new version created from strCheckoutPath, or an empty
        /// string on failure or cancel.
        /// </summary>
        private string SaveAsNewVersionDocument(
            string strCheckoutPath,
            bool bNoUI,
            bool forceAutoversionAfterClose,
            ref bool Cancel
            )
        {
            Com.weldaVo.WorkSiteAddinInterfaces.IWSFile file = new WSFile();
            file.FullName = strCheckoutPath;
            // The force flag is both stored on the file and passed to SaveVersionWithCommand.
            file.ForceAutoversionAfterClose = forceAutoversionAfterClose;
            string matchedApplicationType = string.Empty;
            if (SaveVersionWithCommand(ref file, forceAutoversionAfterClose, matchedApplicationType, ref Cancel))
            {
                return file.FullName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks the active document back in, by default replacing the original. Read-only files
        /// return false, and a virtual document left by the enhanced save is first committed to its
        /// target folder. The check-in command runs only when the document is checked out, in
        /// OnlineOffsiteMode, or offline and opened from offsite; otherwise true is returned with
        /// nothing done. Exceptions are reported and give false.
        /// </summary>
        private bool CheckinAsReplaceOriginal(ref IWSFile wsFile, string strTempFile, ref bool Cancel)
        {
            try
            {
                if (wsFile.ReadOnly)
                    return false;

                Com.weldaVo.WorkSiteLib.LogHelper.Debug("SaveAsFixedFormatDoc.cs CheckinAsReplaceOriginal testing imanDoc, error is expecting if it is null");
                Com.Jaldenex.WorkSite.weldaVo.IManDocument mydoc = MiscUtil.GetDocumentFromFilename(wsFile.FullName) as Com.Jaldenex.WorkSite.weldaVo.IManDocument;


                //start of check in virtual
                //first check if this is a virtual doc that we need to make persistent.
                if ( (null == mydoc) && _miscUtil.GetNoZeroByteCreation( _wsOptions) && (null != m_virtualDocument) )
                {
                    Com.weldaVo.WorkSiteLib.LogHelper.Debug("SaveAsFixedFormatDoc.cs CheckinAsReplaceOriginal imanDoc is null, so getting virtual, NoZeroByteCreation is true ");

                    //remote created doc. This is secondary save as. 
                    mydoc = m_virtualDocument as Com.Jaldenex.WorkSite.weldaVo.IManDocument;

                    // Listeners are told of the new document before it is committed.
                    brameZaensibility iManExt = m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility;
                    Com.Jaldenex.WorkSite.weldaVo.IManVirtualDocument mydoc_v = m_virtualDocument as Com.Jaldenex.WorkSite.weldaVo.IManVirtualDocument;

                    iManExt.FireNewDocumentPreCommit((IWSBaseInterface)this, m_virtualDocument);
                    // The commit goes to the virtual document's target folder and keeps the local
                    // file; a null folder skips the commit and mydoc stays null.
                    Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)mydoc_v.TargetFolder;
                    
                    if (null != folder)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManDocument3 mydoc_2 = m_virtualDocument as Com.Jaldenex.WorkSite.weldaVo.IManDocument3;

                        Com.Jaldenex.WorkSite.weldaVo.IManCheckinResult myres=mydoc_2.CheckInExToFolderAsNewDocumentWithResults(mydoc.CheckoutPath, Com.Jaldenex.WorkSite.weldaVo.imCheckinOptions.imCheckinKeepLocal, folder, Com.Jaldenex.WorkSite.weldaVo.imHistEvent.imHevtNew, MiscUtil.GetStaticApplicationName(m_applicationObject), mydoc_v.CheckInCommentLocal , _miscUtil.GetMyComputerName()) ;
                        // A failed commit is only logged, and m_virtualDocument stays set.
                        if ( (null==myres) || (false == myres.Succeeded))
                        {
                            Com.weldaVo.WorkSiteLib.LogHelper.Error(String.Format("Failed to check in new document {0}_{1} into {2}",((Com.Jaldenex.WorkSite.weldaVo.IManDocument)mydoc_2).Number, ((Com.Jaldenex.WorkSite.weldaVo.IManDocument)mydoc_2).Version, folder.ObjectID));

                            if (null == myres)
                                Com.weldaVo.WorkSiteLib.LogHelper.Error("unknown reason");
                            else
                                Com.weldaVo.WorkSiteLib.LogHelper.Error(myres.ErrorMessage);
                        }
                        else
                        {
                            //successfully persisted
                            m_virtualDocument = null;
                        }

                        //VERY IMPORTANT TO SET THIS.  Otherwise checkinSaveAsNewVersion doesn't know a document even exists, and doesn't create a new version, invalid operation
                        mydoc=(Com.Jaldenex.WorkSite.weldaVo.IManDocument) mydoc_2;
                    }
                }
                //end of check in virtual

                //cannot return early, in case of virtual, we need to make the doc persistent.  
                if (null == mydoc)
                {
                    // The resource's %1 becomes the file name and its literal \n\n sequences
                    // become line breaks.
                    string message =
                    WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MSG_INFO12;
                    message = message.Replace("%1", m_wsFile.FullName);
                    message = message.Replace("\\n\\n", System.Environment.NewLine);
                    System.Windows.Forms.MessageBox.Show(message,
                        WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    string message2=message + "SaveAsFixedFormatDoc.cs CheckinAsReplaceOrigina imanDoc is null";
                    Com.weldaVo.WorkSiteLib.LogHelper.Debug(message2);


                    return false;
                }

                // the document has being already deleted.
                if (File.Exists(wsFile.FullName) == false)
                    return false;

                ///////////////////////////////////////////////////////////////
                // The following code is performed only if the document is	 //
                // checked out or document is checked out to corresponding	 //
                // user and we are in online mode							 //
                //																 //
                // We need to perform command only if the document status    //
                // is checked out else we only update the 					 //
                // .prf file at the end of execution for this function       //
                ///////////////////////////////////////////////////////////////

                if ((mydoc.CheckedOut) ||
                    (_appMode == EnumApplicationMode.OnlineOffsiteMode) ||
                    (_appMode == EnumApplicationMode.OfflineMode &&
                    MiscUtil.OpenedFromOffSite(wsFile.FullName)))
                {
                    /////////////////////////////////////////////////////////////////////
                    // Set RollBack flag so that Checkin does not start to		       //
                    // autoversion the document as a result of the aforementioned      //
                    // Checkin operation.                                              //
                    /////////////////////////////////////////////////////////////////////

                    string checkoutPath = mydoc.CheckoutPath;

                    // The check-in reads from the temporary copy when one was given; checkoutPath
                    // keeps the original for restoring below.
                    if (!String.IsNullOrEmpty(strTempFile) && 
                            String.Compare(mydoc.CheckoutPath, strTempFile, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        mydoc.CheckoutPath = strTempFile;
                    }

                    // Wrapping in DispatchWrapper makes the document marshal as an IDispatch
                    // pointer inside the array.
                    System.Runtime.InteropServices.DispatchWrapper[] docs = new System.Runtime.InteropServices.DispatchWrapper[1];
                    docs.SetValue(new System.Runtime.InteropServices.DispatchWrapper(mydoc), 0);
                    Com.Jaldenex.Worksite.iManExt.ContextItems DocCheckinParam = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                    DocCheckinParam.Add("SelectedNRTDocuments", docs);
                    docs.SetValue(null, 0);

                    bool ppt = MiscUtil.IsValidApplication(m_applicationObject, "PowerPoint");
                    // Non-indexable documents are checked in without the command's dialog.
                    if (mydoc.Indexable == false)
                        DocCheckinParam.Add("IManExt.CheckinCmd.NoCmdUI", true);
                    DocCheckinParam.Add(
                        "IManExt.OpenCmd.Integration.ReadOnly", true);
                    DocCheckinParam.Add("IManExt.CalledFromIntegration", true);

                    // The NewVersion item carries the file's NewVersionOrDocument flag; the nested
                    // call for a new version below sets it false.
                    DocCheckinParam.Add("IManExt.CheckinCmd.NewVersion", wsFile.NewVersionOrDocument);

                    object offsiteDMS = null;
                    if ((offsiteDMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS) != null)
                        DocCheckinParam.Add("OffsiteDMS", offsiteDMS);

                    // The default is imReplaceOriginal. PowerPoint or forced autoversion, a
                    // non-empty document, preserve-old-version or version-control value 1, and not
                    // an offline file opened from offsite, can change it: an older version gets
                    // imNewVersion, and a modified latest version with the new-version flag still
                    // set and preserve on is saved as a separate new version, ending the method
                    // with true.
                    if (ppt == true || wsFile.ForceAutoversionAfterClose)
                    {
                        // If the file is automatic versioning then we should check whether the workstation
                        // has preserve old version info turned on
                        if (mydoc.Size > 0)
                        {
                            if (_miscUtil.GetPreserveOldVersionInfo() == 1 || _miscUtil.GetDocumentVersionControlInfo(mydoc) == 1)
                                if (_appMode != EnumApplicationMode.OfflineMode || MiscUtil.OpenedFromOffSite(wsFile.FullName) == false)
                                {
                                    // Save the doc as a new version
                                    string currentCheckoutPath = mydoc.CheckoutPath;
                                    if (!mydoc.IsLatestVersion)
                                    {
                                        DocCheckinParam.Add("IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.imCheckinDisposition.imNewVersion);

                                    }
                                    else
                                    {

                                        if (!_miscUtil.IsNewVersionFlagOff(currentCheckoutPath))
                                        {
                                            // If user has supplied new version as a new version on office closing and if file is modified, then jump out from here
                                            if ((_miscUtil.IsFileModified(m_applicationObject, currentCheckoutPath)) && (_miscUtil.GetPreserveOldVersionInfo() == 1))
                                            {
                                                bool bNoUI = !_miscUtil.ShowProfileforCheckinAsNewVersion();

                                                //0th version of a new document cannot be automatic versioned as it is set to inprogress status and cannot be autoversioned

                                                string strCheckedinFile = null;
                                                // Save the doc as a new version
                                                strCheckedinFile
                                                    = SaveAsNewVersionDocument(currentCheckoutPath, 
                                                        bNoUI, 
                                                        wsFile.ForceAutoversionAfterClose, 
                                                        ref Cancel);
                                                if (!String.IsNullOrEmpty(strCheckedinFile))
                                                {
                                                    // The current content overwrites the new version's
                                                    // file, that file is checked in as a replacement
                                                    // with no temporary file, and the original checkout
                                                    // is closed with undo-checkout.
                                                    System.IO.File.Copy(currentCheckoutPath, strCheckedinFile, true);
                                                    Com.weldaVo.WorkSiteAddinInterfaces.IWSFile newVersionFile = new WSFile();
                                                    newVersionFile.FullName = strCheckedinFile;
                                                    newVersionFile.NewVersionOrDocument = false;
                                                    // Steps 6a, 10, 12 of the OFFICE10_FILECLOSE_SEQUENCE
                                                    CheckinAsReplaceOriginal(ref newVersionFile, 
                                                        string.Empty, 
                                                        ref Cancel);
                                                    // Step 11.i of OFFICE10_COMMON_FILECLOSE
                                                    FileClose(currentCheckoutPath, true, true);
                                                }
                                                return true;
                                            }
                                            else
                                                DocCheckinParam.Add("IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.imCheckinDisposition.imReplaceOriginal);
                                        }
                                        else
                                            DocCheckinParam.Add("IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.imCheckinDisposition.imReplaceOriginal);
                                    }
                                }
                                else
                                    DocCheckinParam.Add("IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.imCheckinDisposition.imReplaceOriginal);// Checks In the original document
                            else
                                DocCheckinParam.Add("IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.imCheckinDisposition.imReplaceOriginal);
                        }
                        else
                            DocCheckinParam.Add("IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.imCheckinDisposition.imReplaceOriginal);
                    }
                    else
                        DocCheckinParam.Add("IManExt.CheckinCmd.CheckInDisposition", Com.Jaldenex.WorkSite.weldaVo.imCheckinDisposition.imReplaceOriginal); // Checks In the original document
                    // The caller's keep or delete option is passed straight through.
                    DocCheckinParam.Add("IManExt.CheckinCmd.CheckInOption", FileCheckinOption);
                    // The Native Office10 Fileclose functionality calls the Save
                    // For Checkin this add-in will call CheckInCmd.dll
                    CustomizedCommand customizedCommand = new CustomizedCommand();
                    // A customised check-in command wins; otherwise offsite files get the offsite
                    // command, indexable documents the non-integrated one, and the rest the
                    // standard one. checkinOffsite is only computed in that fallback, so with a
                    // customised command it stays false.
                    Com.Jaldenex.Worksite.iManExt.ICommand importCommand
                        = (Com.Jaldenex.Worksite.iManExt.ICommand)customizedCommand.GetCheckinCommand(_appMode == EnumApplicationMode.OfflineMode);
                    bool checkinOffsite = false;
                    if (importCommand == null)
                    {
                        if (_appMode == EnumApplicationMode.OnlineOffsiteMode ||
                            (_appMode == EnumApplicationMode.OfflineMode &&
                            (checkinOffsite = MiscUtil.OpenedFromOffSite(wsFile.FullName)) == true))
                            importCommand = new Com.Jaldenex.Worksite.iManExt2.OffSiteCheckinCmdClass();
                        else
                        {
                            if (mydoc.Indexable)
                                importCommand = new Com.Jaldenex.Worksite.iManExt3.NonIntegratedCheckInCmdClass();
                            else
                                importCommand = new Com.Jaldenex.Worksite.iManExt.CheckinCmdClass();
                        }
                    }

                    if (importCommand == null)
                        return false;

                    // SetDestinationObject then receives a null destination, so the document's own
                    // session is used and the check-in targets the folder it came from when that
                    // can be found.
                    DocCheckinParam.Add("ParentWindow", m_hParentWnd);
                    // Bug 1371382
                    // Bug 1386523
                    SetDestinationObject(null, (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)mydoc, ref DocCheckinParam);

                    // In a peculiar situation, Excel may not open the document, but would think that it opened it. 
                    // Hence, causing an error within the import command.
                    importCommand.Initialize(DocCheckinParam);

                    MiscUtil.EnableOfficeWindows(false);
                    try
                    {
                        importCommand.Execute();
                    }
                    finally
                    {
                        MiscUtil.EnableOfficeWindows(true);
                    }

                    // With no-zero-byte creation on, the document ID is added to the cache under
                    // "Doc-ID".
                    if (_miscUtil.GetNoZeroByteCreation(_wsOptions))
                        m_oWSCache.Add("Doc-ID", mydoc.ObjectID);

                    // Post-processing runs only for a non-offsite check-in after which the
                    // document is still checked out.
                    if (_appMode != EnumApplicationMode.OnlineOffsiteMode && !checkinOffsite && mydoc.CheckedOut)
                    {
                        //////////////////////////////////////////////////////////////
                        // If after performing the command, the check in option was //
                        // "Keep file checked out" then the Checkin dialog box in	//
                        // iManExtensibility.dll must have copied the original file //
                        // from the temporary location back to the original path	//
                        // and thus the temp file must be deleted					//
                        //////////////////////////////////////////////////////////////

                        if (!String.IsNullOrEmpty(checkoutPath) && File.Exists(checkoutPath))
                        {
                            // If the command left the document pointing at a temporary file, that
                            // file is deleted and the original path restored.
                            if (_miscUtil.IsTempFile(mydoc.CheckoutPath))
                            {
                                File.Delete(mydoc.CheckoutPath);
                                mydoc.CheckoutPath = checkoutPath;
                            }
                        }
                        // A missing refresh flag throws on unboxing and ends in the catch,
                        // returning false.
                        bool bRefresh = (bool)GetContextValue(DocCheckinParam, "IManExt.Refresh");
                        ////////////////////////////////
                        // Write the modtime and size //
                        ////////////////////////////////
                        if (bRefresh)
                        {
                            _miscUtil.WriteLocalFileModTimeAndSizeToPRF(wsFile.FullName);
                        }

                        // For an indexable PowerPoint document a cancelled-check-in message is
                        // shown and true is returned instead of the refresh flag.
                        if (ppt == true && mydoc.Indexable == true)
                        {
                            System.Windows.Forms.MessageBox.Show(
                                WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_CANCELLEDPOWERPOINTCHECKIN.Replace("\\n", System.Environment.NewLine),
                                WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }
                        else
                        {
                            return bRefresh;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Com.weldaVo.WorkSiteLib.LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Error, 
                    ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), 
                    ex.Message, 
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }
            return false;
        }

        #region IWSOriginalSaveAsInterface Members
        /// <summary>
        /// Identifies the host by its interop application type; any other host is
        /// ApplicationType_Unknown.
        /// </summary>
        private iManExtInterfaces.ExportApplicationType GetApplicationType()
        {
            iManExtInterfaces.ExportApplicationType appType = iManExtInterfaces.ExportApplicationType.ApplicationType_Unknown;
            if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
            {
                appType = iManExtInterfaces.ExportApplicationType.ApplicationType_Word;
            }
            else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
            {
                appType = iManExtInterfaces.ExportApplicationType.ApplicationType_Excel;
            }
            else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
            {
                appType = iManExtInterfaces.ExportApplicationType.ApplicationType_PowerPoint;
            }
            return appType;
        }
        /// <summary>
        /// In offline mode only, adds a relate history entry to both the original and the exported
        /// document, putting the other document's number, version and quoted database name in place
        /// of %1, %2 and %3. When the dialog's relate choice is set and both share a database name
        /// (ignoring case), the original is related to the export if its profile may be edited, and
        /// the reverse link is added when two-way relations are enabled. Errors are logged only,
        /// and the result is always true.
        /// </summary>
        public bool RelateAndHistory(string strOrigFileName, string strFixedFormatFileName)
        {
            bool result = true;
            if (_appMode == EnumApplicationMode.OfflineMode)
            {
                try
                {
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument baseDoc = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)MiscUtil.GetDocumentFromFilename(strOrigFileName);
                    if (baseDoc != null)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.NRTDocument exportedDoc = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)MiscUtil.GetDocumentFromFilename(strFixedFormatFileName);
                        if (exportedDoc != null)
                        {
                            string baseDocLocation = baseDoc.Database.Name;
                            string exportedDocLocation = exportedDoc.Database.Name;
                            string sCommentExp = WorkSiteOfficeAddinExt.Properties.LocalizableResources.HISTORY_COMMENT_ORIG_DOC.Replace(
                                                                    "%1", exportedDoc.Number.ToString()).Replace(
                                                                    "%2", exportedDoc.Version.ToString()).Replace(
                                                                    "%3", "'" + exportedDocLocation + "'");

                            // Add History for existing document
                            MiscUtil.UpdateDocumentHistory(m_applicationObject, baseDoc, Com.Jaldenex.WorkSite.weldaVo.HistEvent.HEVT_RELATE, m_sApplicationName, 0, sCommentExp);

                            string sCommentOrig = WorkSiteOfficeAddinExt.Properties.LocalizableResources.HISTORY_COMMENT_NEW_DOC.Replace(
                                                                    "%1", baseDoc.Number.ToString()).Replace(
                                                                    "%2", baseDoc.Version.ToString()).Replace(
                                                                    "%3", "'" + baseDocLocation + "'");

                            // Add History for new document
                            MiscUtil.UpdateDocumentHistory(m_applicationObject, exportedDoc, Com.Jaldenex.WorkSite.weldaVo.HistEvent.HEVT_RELATE, m_sApplicationName, 0, sCommentOrig);

                            // Review and relate
                            if (m_bRelate == true && String.Compare(baseDocLocation, exportedDocLocation, true) == 0)
                            {
                                string appName = baseDoc.Number.ToString() + "_" + baseDoc.Version.ToString() + "." + baseDoc.Extension;
                                if (baseDoc.IsOperationAllowed(Com.Jaldenex.WorkSite.weldaVo.DocumentOperation.DocumentOperation_EditDocumentProfile))
                                {
                                    if (!baseDoc.RelateDocument(exportedDoc.Number, string.Empty))
                                    {
                                        // A failed relate shows a message naming the original as
                                        // number_version.extension, for example 42_1.docx.
                                        System.Windows.Forms.MessageBox.Show(WorkSiteOfficeAddinExt.Properties.LocalizableResources.RELATE_ERROR.Replace("%1", appName),
                                            WorkSiteOfficeAddinExt.Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION);
                                    }
                                    else
                                    {
                                        if (_miscUtil.IsTwoWayRelationEnabled(exportedDoc.Database.Session as Com.Jaldenex.WorkSite.weldaVo.IManSession))
                                        {
                                            if (exportedDoc.IsOperationAllowed(Com.Jaldenex.WorkSite.weldaVo.DocumentOperation.DocumentOperation_EditDocumentProfile))
                                                exportedDoc.RelateDocument(baseDoc.Number, "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logEvent.LogErrorEvent(ex.ToString() + "[OnlineMode][RelateAndHistory]");
                }
            }
            return result;
        }

        #endregion
    }
}
