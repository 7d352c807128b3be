/*
 * Checks an Office host's open file into the document-management server, or saves it there as a
 * new document or new version, on behalf of a COM caller that first pushes its state in through
 * the setters (ActiveFile, ApplicationObject, WSCache, the save-as type arrays, ApplicationMode).
 * In the main path, GetFilePathForCheckin picks a disposition, asking the user through
 * GetSaveAsOption and ShowSaveAsOption when none is set yet. It then fills m_wsNewFile through one
 * of the save-location routines. Execute checks the content in, using a ".tmp" copy when the local
 * file is locked. A second path stages the result in m_virtualDocument and commits it later:
 * GetFilePathForNewDocument or GetFilePathForNewVersion first, then CheckinNewDocument or
 * CheckinNewVersion. All paths share m_oWSCache, m_SaveAsTypesIndex and m_checkInNecessary, and
 * many steps open modal commands while Office windows are disabled.
 */
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.Jaldenex.WorkSite;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.Worksite.iManExt3;
using Com.Jaldenex.Worksite.IManExProfile;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Jaldenex.Worksite.Common;
using System.Collections.Generic;
using System.Reflection;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    [GuidAttribute("9370216B-2276-4339-81D1-CDEDA73542FE")]
    [ComVisible(true)]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.CheckinWSDocument")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [DefaultMember("Name")]
    public partial class CheckinWSDocument : IWSCheckinDocument2, IWSCheckinDocument, IWSBaseInterface
    {
        /// <summary>
        /// Key/value store shared with the host and other commands. This file reads the keys
        /// "Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID", "VersionEditing",
        /// "WorkSite.ApplicationMode", "brameZaensibility", "IManExt.NewVersionCmd.ShowProfile" and
        /// "ImportOriginalFileName". Most methods dereference it without a null check, so WSCache
        /// must be set before any save or check-in method runs.
        /// </summary>
        protected WSCache m_oWSCache = null;
        /// <summary>
        /// Passed to commands as "ParentWindow". Several paths leave it out when the host object is
        /// a Word Application.
        /// </summary>
        protected int m_hParentWnd;
        protected object m_applicationObject;
        protected bool m_bStatusChanged;
        protected LogEvent _logEvent = new LogEvent();
        protected FileUtil _fileUtil = new FileUtil();
        /// <summary>
        /// The file open in the host, set through ActiveFile. It is the source of every check-in,
        /// and most public methods return false straight away while it is null.
        /// </summary>
        protected IWSFile m_wsFile;
        /// <summary>
        /// Destination chosen by the GetFilePathFor... methods. After the location step, a null
        /// value means the user cancelled or nothing was created, and Execute reads this field to
        /// decide how to proceed.
        /// </summary>
        protected IWSFile m_wsNewFile;
        protected string m_sApplicationName;
        protected string m_sName;
        protected string m_sLabel;
        protected string m_sDescription;
        protected string m_sScreentip;
        protected string m_sSupertip;
        protected bool m_bEnabled;
        protected EnumApplicationMode _appMode;
        protected MiscUtil _miscUtil;

        protected bool m_bEnableSaveAsType;
        /// <summary>
        /// Index shared by m_saveAsTypes, m_saveAsTypeExtensions and the list that GetTypeExtMap
        /// returns for those extensions. The dialogs may change it, and those indexing paths need
        /// it to be in range for those arrays.
        /// </summary>
        protected int m_SaveAsTypesIndex;
        protected String m_sFileType;
        /// <summary>
        /// Display names of the native save-as formats, matched by position to
        /// m_saveAsTypeExtensions.
        /// </summary>
        protected string[] m_saveAsTypes;
        protected string[] m_saveAsTypeExtensions;

        protected bool m_checkDocumentVersionControlInfo;
        /// <summary>
        /// Set to true by browseSearchDlg_OnOK when this command itself checked out the document
        /// the user picked. The version paths then release that checkout through FileClose and
        /// reset the flag to false.
        /// </summary>
        protected bool m_checkInNecessary;
        protected NRTDocument m_selectedDocumentForNewVersion;
        protected bool m_bNoCmdUI;
        protected string[] m_ExportFixedFormats;
        protected object m_ActiveOfficeDocObject;
        protected int m_originalFormatSaveAsTypesIndex;
        protected bool m_bIsOperatingIn2007OrLater;
        /// <summary>
        /// Document returned by the file-save or new-version command when no-zero-byte creation is
        /// on, or when GetFilePathForNewDocument runs. CheckinNewDocument and CheckinNewVersion
        /// refuse to run while it is null, and CheckinNewDocument clears it after a commit that
        /// succeeds.
        /// </summary>
        protected IManDocument m_virtualDocument;
        /// <summary>
        /// Checkout path that CheckinNewVersion hands to FileClose once the new version is
        /// committed. SaveVersionWithCommand and SaveVersionWithCommand2 fill it only when both
        /// m_checkInNecessary and no-zero-byte creation are true.
        /// </summary>
        protected string m_docToReleaseAfterCreateNewVersion;

        /// <summary>
        /// Holds imEnumCheckinCancelled until a disposition is chosen. GetFilePathForCheckin and
        /// GetDocumentSaveAsOption open the save-as dialog only while it still has that value.
        /// </summary>
        protected EnumCheckinDisposition _enumFileCheckinType;
        protected EnumCheckinOption _enumCheckinOption;
        protected WSOptions _wsOptions;
        protected string m_helpFile;
        protected string m_helpID;
        /// <summary>
        /// Reset to false at the start of each DocumentDip and set to true when that method catches
        /// an exception. ImportDocument and SaveAsNewVersion read it right after the call to decide
        /// whether to return false.
        /// </summary>
        private bool m_documentDipFailed;

        /// <summary>
        /// Value that the save-as option dialog stores as its result when the user cancels.
        /// ShowSaveAsOption compares the returned disposition against it.
        /// </summary>
        const int imCancel = -1;

        public CheckinWSDocument()
        {
            m_bStatusChanged = false;
            m_bEnabled = true;
            _miscUtil = new MiscUtil();
            _enumFileCheckinType = EnumCheckinDisposition.imEnumCheckinCancelled;

            // Because of the DefaultMember("Name") attribute, COM callers that read the default
            // member get this ToString() value.
            m_sName = ToString();
            m_sScreentip = "";
            m_sLabel = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_WORKSITESAVEAS;
            m_sDescription = m_sSupertip = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_CHECKINWSDOC;
            m_checkDocumentVersionControlInfo = false;
            m_ExportFixedFormats = null;
        }

        #region IWSCommand

        public string ApplicationName
        {
            set { m_sApplicationName = value; }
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
        /// Host objects that IsValidApplication matches to "Project" or "Visio" skip every file
        /// test and return m_bEnabled directly. For any other host the command is disabled when
        /// there is no active file, when no file is open, when the host runs inside another
        /// container, when the file name is unusable, or in imSiteMinderScope mode.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    return m_bEnabled;

                if (m_wsFile == null)
                    return false;

                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;

                if (m_applicationObject == null)
                {
                    if (m_wsFile == null || m_wsFile.FullName == null)
                        return false;
                }

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

                // The existence test applies only when Path is non-empty. A file that has never
                // been saved (empty Path) stays enabled even though it is not on disk, while a
                // saved file that has since gone missing does not.
                if (m_wsFile.FullName == null || m_wsFile.Name.Length == 0 || (!File.Exists(m_wsFile.FullName) && m_wsFile.Path.Length > 0))
                    return false;

                if (_appMode == EnumApplicationMode.imSiteMinderScope)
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

        public object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        /// <summary>
        /// In imSiteMinderScope mode the command is hidden, and Enabled also returns false in that
        /// mode.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (_appMode == EnumApplicationMode.imSiteMinderScope)
                    return false;

                return true;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        /// <summary>
        /// The setter also writes the static MiscUtil.WSOptions, so static helpers see the same
        /// options. Because the field is static, the last instance to set it wins for all of them.
        /// </summary>
        public WSOptions WSOptions
        {
            get
            {
                return _wsOptions;
            }
            set
            {
                MiscUtil.WSOptions = _wsOptions = value;
            }
        }

        public bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }

        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }

            // A value that is not a WSCache makes the cast throw InvalidCastException. Null is
            // stored as null.
            set
            {
                m_oWSCache = (WSCache)value;
            }
        }
        #endregion

        #region IWSCheckinDocument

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

        public IWSFile ActiveFile
        {
            set { m_wsFile = value; }
        }

        public IWSFile WSNewFile
        {
            get { return m_wsNewFile; }
            set { m_wsNewFile = value; }
        }

        public bool EnableNativeSaveAsTypeSelection
        {
            set { m_bEnableSaveAsType = value; }
        }

        public int NativeSaveAsTypeIndex
        {
            get { return m_SaveAsTypesIndex; }
            set { m_SaveAsTypesIndex = value; }
        }

        public string[] NativeSaveAsTypes
        {
            set { m_saveAsTypes = value; }
        }

        public string NativeFileType
        {
            get { return m_sFileType; }
            set { m_sFileType = value; }
        }

        public string[] NativeSaveAsTypeExtensions
        {
            set { m_saveAsTypeExtensions = value; }
        }

        public bool NoCmdUI
        {
            set { m_bNoCmdUI = value; }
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

        public int OriginalNativeSaveAsTypeIndex
        {
            get { return m_originalFormatSaveAsTypesIndex; }
            set { m_originalFormatSaveAsTypesIndex = value; }
        }

        public bool IsOperatingInOffice2007OrLater
        {
            get { return m_bIsOperatingIn2007OrLater; }
            set { m_bIsOperatingIn2007OrLater = value; }
        }

        public bool CheckDocumentVersionControlInfo
        {
            set { m_checkDocumentVersionControlInfo = value; }
        }

        /// <summary>
        /// Returns 0 when the file name does not resolve to a document, and also when any exception
        /// occurs, because the empty catch swallows it. Other code here treats 1 and 2 as the
        /// values that restrict version editing.
        /// </summary>
        public virtual int GetDocumentVersionControlInfo(String strFileName)
        {
            int version = 0;
            try
            {
                IManDocument doc = MiscUtil.GetDocumentFromFilename(strFileName) as IManDocument;
                if (doc != null)
                {
                    version = _miscUtil.GetDocumentVersionControlInfo(doc);
                }
            }
            catch
            {
            }

            return version;
        }

        public object ActiveOfficeDocObject
        {
            set { m_ActiveOfficeDocObject = value; }
        }

        public string[] ExportFixedFormats
        {
            set { m_ExportFixedFormats = value; }
        }

        public IManDocument VirtualDocument
        {
            get { return m_virtualDocument; }
            set { m_virtualDocument = value; }
        }

        /// <summary>
        /// First step of the main path. It fixes the disposition (asking the user only if it is
        /// still imEnumCheckinCancelled) and then sends each disposition to its location routine,
        /// which fills m_wsNewFile. It returns false with Cancel still false when a check vetoes
        /// the save, and returns false with Cancel true when the user backs out.
        /// </summary>
        public virtual bool GetFilePathForCheckin(ref bool Cancel)
        {
            if (m_wsFile == null)
                return false;

            Cancel = false;

            // A disposition set earlier by the caller is kept as it is. Only the "not chosen"
            // value leads to GetSaveAsOption and its dialog.
            if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinCancelled)
            {
                FileSaveDisposition = GetSaveAsOption(ref Cancel);
            }

            if (Cancel == true)
                return false;

            if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinSaveAsNew)
                return GetNewDocumentSaveLocation(ref Cancel);

            // The new-version branch runs only in desktop mode. In portable or integrated mode
            // imEnumCheckinSaveAsVersion falls through every test and ends in the final return
            // false.
            if (_appMode == EnumApplicationMode.imDesktopMode && FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinSaveAsVersion)
            {
                Object cachedDocumentID = m_oWSCache.ItemByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");
                // Refuses the new version when three things are all true: the local file is
                // missing, policy forbids saving new documents as new versions, and no document ID
                // is cached.
                if (!File.Exists(m_wsFile.FullName) && !_miscUtil.AllowSaveNewDocumentsAsNewVersions() && cachedDocumentID == null)
                {
                    return false;
                }

                // "VersionEditing" acts as a one-shot marker. The first call that meets a
                // version-edit restriction adds it and returns false. The next call finds it,
                // removes it, skips the version-edit check and goes straight to
                // GetNewVersionSaveLocation.
                if (m_oWSCache.ItemByName("VersionEditing") != null)
                {
                    m_oWSCache.RemoveByName("VersionEditing");
                }
                else if (_fileUtil.IsWorkSiteDocument(m_wsFile.FullName) && _fileUtil.IsWorkSiteFileModified(m_wsFile.FullName) == 1)
                {
                    // The version-edit check runs only when the preserve-old-version setting is 0
                    // or 2. With setting 1 the code goes directly to the location step.
                    if (_miscUtil.GetPreserveOldVersionInfo() == 0 || _miscUtil.GetPreserveOldVersionInfo() == 2)
                    {

                        string documentID = _miscUtil.GetDocumentIDFromPRF(m_wsFile.FullName);
                        NRTDocument oNRTDocument = null;
                        // The server lookup differs by mode: desktop and integrated resolve the
                        // profile's document ID through the cache, and portable reads the local
                        // portable store by path. Any other mode leaves the document null, and no
                        // check is done.
                        switch (_appMode)
                        {
                            case EnumApplicationMode.imDesktopMode:
                            case EnumApplicationMode.imOfficeIntegratedMode:
                                oNRTDocument = _miscUtil.GetObjectByID(m_oWSCache, documentID) as NRTDocument;
                                break;
                            case EnumApplicationMode.imPortable:
                                oNRTDocument = MiscUtil.GetPortableDocumentFromPath(m_wsFile.FullName);
                                break;
                        }

                        if (oNRTDocument != null)
                        {
                            if (_miscUtil.GetDocumentVersionControlInfo(oNRTDocument as IManDocument) == 1/*GlobalConst.VERSIONEDIT_CATEGORY_NO_EDIT*/)
                            {
                                //Set the object in the cache if preserve version and version edit detected
                                m_oWSCache.Add("VersionEditing", 1);
                                // Returning false without setting Cancel lets the host see the
                                // refusal as something other than a user cancel, and the marker
                                // added on the line above makes the next attempt go ahead.
                                return false;
                            }
                        }
                    }
                }

                return GetNewVersionSaveLocation(ref Cancel);
            }

            // Move-and-save-as-new and replace-original keep the same local file, so the source
            // file object itself becomes the destination and no dialog is shown.
            if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinMoveAndSaveAsNew || FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinReplaceOriginal)
            {
                m_wsNewFile = m_wsFile;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prefers the mode cached under "WorkSite.ApplicationMode". When that entry is missing, it
        /// configures a WSSession with this command's host object, name, cache and parent window
        /// and returns that session's ApplicationMode. The result is not written back to the cache
        /// here.
        /// </summary>
        protected virtual EnumApplicationMode GetConnectMode()
        {
            Object connectMode = m_oWSCache.ItemByName("WorkSite.ApplicationMode");

            if (connectMode == null)
            {
                WSSession wsCn = new WSSession();

                //Initialize Call
                wsCn.ApplicationObject = m_applicationObject;
                wsCn.ApplicationName = m_sApplicationName;
                wsCn.WSCache = m_oWSCache;
                wsCn.ParentWindowHandle = m_hParentWnd;
                return wsCn.ApplicationMode;
            }

            return (EnumApplicationMode)connectMode;
        }

        /// <summary>
        /// Starts from the current disposition. When no document ID is cached and the file is not a
        /// document-management file or is read-only, it returns imEnumCheckinSaveAsNew without any
        /// dialog, but only if enhanced integration save is on, new documents may not become new
        /// versions, and the mode is not portable.
        /// </summary>
        protected virtual EnumCheckinDisposition GetSaveAsOption(ref bool Cancel)
        {
            EnumCheckinDisposition retEnum = FileSaveDisposition;
            if (m_oWSCache.ItemByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID") == null)
            {
                if (_fileUtil.IsWorkSiteDocument(m_wsFile.FullName) == false || m_wsFile.ReadOnly == true)
                {
                    //Save As/+ New should be the default always when merely performing a save operation on a non ws Nrl or a read only document
                    //when Never Create a New Version is on, instead of saving as a new nrl
                    if (WSApplication.GetWSApplication().EnhancedApplicationIntegrationSave && !_miscUtil.AllowSaveNewDocumentsAsNewVersions() && _appMode != EnumApplicationMode.imPortable)
                    {
                        retEnum = EnumCheckinDisposition.imEnumCheckinSaveAsNew;
                        return retEnum;
                    }
                }
            }

            // The dialog opens when no disposition is chosen yet, when enhanced integration open
            // is off, or always in portable mode. In any other case a preset disposition is
            // returned unchanged.
            if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinCancelled || _miscUtil.IsEnhancedApplicationIntegrationOpen() == false || _appMode == EnumApplicationMode.imPortable)
            {
                CheckinDisposition saveAsOption = ShowSaveAsOption(m_oWSCache, m_wsFile.FullName, m_wsFile.ReadOnly, ref Cancel);
                // On cancel the current disposition comes back unchanged, and the caller checks
                // Cancel before it uses the result.
                if (Cancel == true)
                    return FileSaveDisposition;
                // Maps the dialog's CheckinDisposition onto the add-in enum. A value with no
                // mapping here leaves retEnum at the current disposition.
                if (saveAsOption == CheckinDisposition.imCheckinSaveAsNewDocument)
                {
                    retEnum = EnumCheckinDisposition.imEnumCheckinSaveAsNew;
                }
                else if (saveAsOption == CheckinDisposition.imCheckinSaveAsNewVersion)
                {
                    retEnum = EnumCheckinDisposition.imEnumCheckinSaveAsVersion;
                }
                else if (saveAsOption == CheckinDisposition.imCheckinReplaceOriginal)
                {
                    retEnum = EnumCheckinDisposition.imEnumCheckinReplaceOriginal;
                }
            }

            return retEnum;
        }

        /// <summary>
        /// Decides which choices the save-as option dialog allows by writing enable flags into a
        /// ContextItems bag, runs the dialog, then reads back the choice, the chosen type index and
        /// the type name. The default result is imCheckinSaveAsNewDocument. The outer catch
        /// swallows every exception, so on failure the caller gets that default and Cancel keeps
        /// its incoming value.
        /// </summary>
        protected virtual CheckinDisposition ShowSaveAsOption(WSCache wsCache, string oFileName, bool readOnly, ref bool Cancel)
        {
            CheckinDisposition retValue = CheckinDisposition.imCheckinSaveAsNewDocument;

            try
            {
                ContextItems contextItems = new ContextItems();
                CustomizedCommand customizedCommand = new CustomizedCommand();
                // A customized command, if one is supplied, takes precedence. Otherwise the stock
                // SaveAsOptionCmd is used.
                ICommand saveAsOptionCommand = (ICommand)customizedCommand.GetSaveAsOptionCommand();

                if (saveAsOptionCommand == null)
                {
                    saveAsOptionCommand = new SaveAsOptionCmd();
                }

                NRTDocument oNRTDocument = null;
                // The document is first looked up from the cached document ID. If the file itself
                // is a document-management file, the ID in its profile then overrides that lookup,
                // so the local profile wins.
                Object docID = m_oWSCache.ItemByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");


                if (docID != null && !String.IsNullOrEmpty(docID.ToString()))
                {
                    oNRTDocument = _miscUtil.GetObjectByID(m_oWSCache, docID.ToString()) as NRTDocument;
                }
                if (_fileUtil.IsWorkSiteDocument(oFileName))
                {
                    string documentID = _miscUtil.GetDocumentIDFromPRF(oFileName);

                    switch (_appMode)
                    {
                        case EnumApplicationMode.imDesktopMode:
                        case EnumApplicationMode.imOfficeIntegratedMode:
                            oNRTDocument = _miscUtil.GetObjectByID(wsCache, documentID) as NRTDocument;
                            break;
                        case EnumApplicationMode.imPortable:
                            oNRTDocument = MiscUtil.GetPortableDocumentFromPath(oFileName);
                            break;
                    }
                }
                else if (docID == null)
                    oNRTDocument = null;

                // With no document there is nothing to lock against, so a new version counts as
                // permitted. Otherwise NewVersionPermittedByServerVersionEditing checks the
                // document's checkout path.
                bool newVersionPermittedByServerVersionEditing = false;
                if (oNRTDocument == null)
                    newVersionPermittedByServerVersionEditing = true;
                else
                    newVersionPermittedByServerVersionEditing = NewVersionPermittedByServerVersionEditing(wsCache, oNRTDocument.CheckoutPath);

                long newVersionCountCondition = 0;

                if (oNRTDocument == null)
                {
                    // && binds tighter than ||, so new version is disabled when (new-document
                    // versions are disallowed and no ID is cached) or when server version editing
                    // forbids it or the mode is portable or integrated. Example: allowed, ID
                    // cached, permitted, desktop gives false || false, so it stays enabled.
                    if (_miscUtil.AllowSaveNewDocumentsAsNewVersions() == false && docID == null
                        || (newVersionPermittedByServerVersionEditing == false || _appMode == EnumApplicationMode.imPortable || _appMode == EnumApplicationMode.imOfficeIntegratedMode))
                    {
                        this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableNewVersion, false);
                    }

                    // Replace-original needs an existing server document, so it is always disabled
                    // when none was found.
                    this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableReplaceOriginal, false);
                }
                else
                {
                    if (docID != null)
                    {
                        // When the file came in through a cached document ID, replace-original is
                        // disabled even though a document was found.
                        this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableReplaceOriginal, false);
                    }

                    NRTDocument[] oNRTDocuments = new NRTDocument[1];

                    oNRTDocuments[0] = oNRTDocument;
                    // The found document goes to the dialog as a one-element
                    // "SelectedNRTDocuments" array, the form the command reads its selection from.
                    this.SetContextItem(contextItems, "SelectedNRTDocuments", oNRTDocuments);

                    if (_appMode == EnumApplicationMode.imDesktopMode)
                        newVersionCountCondition = 0;

                    oNRTDocuments[0] = null;
                }

                if (readOnly)
                {
                    // A read-only file can never be replaced in place, so replace-original is
                    // disabled before the new-version rule is checked.
                    this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableReplaceOriginal, false);

                    // In desktop mode the nested test reduces to three cases that disable new
                    // version: policy disallows new-document versions, a document was found, or
                    // server version editing forbids it. Example: allowed, no document and
                    // permitted leaves new version enabled.
                    if (_appMode == EnumApplicationMode.imDesktopMode && (_miscUtil.AllowSaveNewDocumentsAsNewVersions() == false || (_miscUtil.AllowSaveNewDocumentsAsNewVersions() == true && oNRTDocument != null) || (_miscUtil.AllowSaveNewDocumentsAsNewVersions() == true && newVersionPermittedByServerVersionEditing == false)))
                    {
                        this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableNewVersion, false);
                    }
                }
                else if (oNRTDocument != null)
                {
                    if (_appMode == EnumApplicationMode.imDesktopMode)
                    {
                        // For a writable file in desktop mode, the extra limits apply only when
                        // preserve-old-version is 1 or when newVersionCountCondition exceeds 1.
                        if (_miscUtil.GetPreserveOldVersionInfo() == 1 || newVersionCountCondition > 1)
                        {

                            // Replace-original is disabled for a document with content (Size > 0).
                            // An empty server document can still be replaced.
                            if (oNRTDocument.Size > 0)
                                this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableReplaceOriginal, false);

                            bool docCheckedOutByMe = false;
                            // New version stays enabled only when the document is the latest
                            // version and IsCheckedOutByMe returns true for the ID in the local
                            // profile. && short-circuits, so a document that is not the latest
                            // never gets the checkout query.
                            if (!(oNRTDocument.IsLatestVersion == true && _miscUtil.IsCheckedOutByMe(wsCache, _miscUtil.GetDocumentIDFromPRF(oFileName), ref docCheckedOutByMe)))
                            {
                                this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableNewVersion, false);
                            }
                        }
                    }
                }

                if (oNRTDocument != null)
                {
                    if (_appMode == EnumApplicationMode.imDesktopMode || _appMode == EnumApplicationMode.imOfficeIntegratedMode)
                    {
                        IManDocument oMyIManDocument = (IManDocument)oNRTDocument;

                        // In desktop and integrated modes, a document whose rights deny the import
                        // operation cannot be replaced, because replacing its content counts as an
                        // import.
                        if (oMyIManDocument != null && !(oMyIManDocument).IsOperationAllowed(imDocumentOperation.imDocumentOperationImport))
                        {
                            this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableReplaceOriginal, false);
                        }
                    }
                }

                // A policy switch disables replace-original for Office 2007-or-later hosts,
                // whatever the document state.
                if (_miscUtil.Disable2007ReplaceOriginal() == true && m_bIsOperatingIn2007OrLater)
                    this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableReplaceOriginal, false);

                // The type selector is always shown. It is enabled only through
                // m_bEnableSaveAsType, and it is disabled for the replace-original choice.
                this.SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdShowSaveAsTypeOption, true);
                this.SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesArray, m_saveAsTypes);
                this.SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex, m_SaveAsTypesIndex);
                this.SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdEnableSaveAsTypeOption, m_bEnableSaveAsType);
                this.SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdEnableSaveAsTypeOptionReplaceOriginal, false);
                // Portable and integrated modes never offer new version here, which overrides any
                // enabling above.
                if (_appMode == EnumApplicationMode.imPortable || _appMode == EnumApplicationMode.imOfficeIntegratedMode)
                {
                    this.SetContextItem(contextItems, WSContextItems.g_bstrCheckInEnableNewVersion, false);
                }

                saveAsOptionCommand.Initialize(contextItems);

                this.SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdFileFormatForReplaceOriginal, m_originalFormatSaveAsTypesIndex);

                // Office windows are disabled while the modal dialog runs so the user cannot edit
                // the document underneath it. The re-enable is in a finally block, so an
                // exception from Execute does not leave them disabled.
                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    // Office windows are disabled around the modal Execute, and the finally block
                    // re-enables them even if Execute throws.
                    saveAsOptionCommand.Execute();
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                // The dialog returns its choice as an integer, and -1 (imCancel) means the user
                // cancelled.
                retValue = (CheckinDisposition)GetContextValue(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption);

                Cancel = ((int)retValue == imCancel);
                // Unboxing to int throws if the dialog did not store an index. The outer catch
                // then keeps the disposition already read, and Cancel keeps the value assigned
                // just above.
                m_SaveAsTypesIndex = (int)GetContextValue(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex);
                m_sFileType = (string)GetContextValue(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesString);
            }
            catch
            {

            }

            return retValue;
        }

        /// <summary>
        /// Gives replace-or-add semantics on ContextItems. It first removes any existing entry,
        /// ignoring the failure when the name is absent, and then adds the new value. If Add fails,
        /// the error is published, shown in a themed message box with the item name substituted for
        /// "%1", and logged, and the caller carries on.
        /// </summary>
        protected virtual void SetContextItem(ContextItems contextItems, string name, object value)
        {
            try
            {
                try
                {
                    contextItems.Remove(name);
                }
                catch
                {
                }

                contextItems.Add(name, value);
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_SETCONTEXTITEM.Replace("%1", name) + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
                _logEvent.LogErrorEvent(exc.ToString());
            }
        }

        /// <summary>
        /// Returns null for a missing item instead of throwing. Callers that unbox the result
        /// directly, such as (bool) or (int) casts, still throw on null, and their own catch blocks
        /// then apply.
        /// </summary>
        protected virtual object GetContextValue(ContextItems contextItems, string name)
        {
            Object rObject = null;

            try
            {
                rObject = contextItems.Item(name);
            }
            catch
            {
                rObject = null;
            }

            return rObject;
        }

        /// <summary>
        /// Permits a new version when the checkout path's profile ID maps to no document, when that
        /// document is checked out to the current user, or when its version-control info is
        /// anything other than 1 or 2. Any exception is published, shown and logged, and the method
        /// returns false.
        /// </summary>
        protected virtual bool NewVersionPermittedByServerVersionEditing(WSCache wsCache, string fileNameOfDocumentToCheck_)
        {
            bool newVersionPermitted = false;
            try
            {
                String documentIDFromPRFFile = _miscUtil.GetDocumentIDFromPRF(fileNameOfDocumentToCheck_);

                NRTDocument checkOutDocument = _miscUtil.GetObjectByID(wsCache, documentIDFromPRFFile) as NRTDocument;
                if (checkOutDocument != null)
                {
                    //allow new version if locked by me
                    if (_miscUtil.CheckedOutToCurrentUser(checkOutDocument))
                        newVersionPermitted = true;
                    else
                    {
                        int docVerInfo = _miscUtil.GetDocumentVersionControlInfo((IManDocument)checkOutDocument);
                        if (docVerInfo == 2 /*GlobalConst.VERSIONEDIT_NO_CATEGORY_NO_EDIT*/ || docVerInfo == 1/*GlobalConst.VERSIONEDIT_CATEGORY_NO_EDIT*/)
                        {
                            newVersionPermitted = false;
                        }
                        else
                        {
                            newVersionPermitted = true;
                        }
                    }
                }
                else
                    newVersionPermitted = true;
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_NEWVERSIONEDITING + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
                _logEvent.LogErrorEvent(exc.ToString());
            }

            return newVersionPermitted;
        }

        /// <summary>
        /// Resolves the application type for the chosen format, then delegates to
        /// SaveFileWithCommand, which writes the result into m_wsNewFile. When GetTypeExtMap
        /// returns null, the type stays empty and the save routines fall back to the host's own
        /// application type.
        /// </summary>
        protected virtual bool GetNewDocumentSaveLocation(ref bool Cancel)
        {
            String[] matchingSaveAsExtensions = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false/*must match all*/);

            String matchedApplicationType = "";
            if (matchingSaveAsExtensions != null)
                matchedApplicationType = matchingSaveAsExtensions[m_SaveAsTypesIndex];

            if (!SaveFileWithCommand(out m_wsNewFile, matchedApplicationType, ref Cancel))
                return false;

            return true;
        }

        /// <summary>
        /// Works on a fresh WSFile copy of the active file because SaveVersionWithCommand rewrites
        /// FullName to the new version's location. On success the chosen format index and type are
        /// copied back into this command and the copy becomes m_wsNewFile, while m_wsFile still
        /// names the original file.
        /// </summary>
        protected virtual bool GetNewVersionSaveLocation(ref bool Cancel)
        {
            IWSFile wsFile = new WSFile();
            wsFile.FullName = m_wsFile.FullName;
            wsFile.Object = m_wsFile.Object;

            String[] matchingSaveAsExtensions = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false/*must match all*/);
            // The index comes straight from m_SaveAsTypesIndex, so the mapped array must contain
            // that position.
            String matchedApplicationType = matchingSaveAsExtensions[m_SaveAsTypesIndex];

            if (!SaveVersionWithCommand(ref wsFile, false/*it is a control version*/, matchedApplicationType, ref Cancel))
                return false;

            m_SaveAsTypesIndex = wsFile.SelectedFileTypeIndex;
            m_sFileType = wsFile.FileType;

            m_wsNewFile = wsFile;
            return true;
        }

        protected virtual bool GetICommandImportDocument()
        {
            return false;
        }

        /// <summary>
        /// Picks one of four creation routes. Desktop or integrated mode with enhanced save uses
        /// EnhancedSaveAsNewManageDocument, or EnhancedSaveAsNewManageDocument2 when desktop mode
        /// has no-zero-byte creation on. Desktop without enhanced save uses the classic import.
        /// Portable mode creates a profile. A null result sets Cancel, and success also needs a
        /// non-empty Path.
        /// </summary>
        protected virtual bool SaveFileWithCommand(out IWSFile wsFile, string matchedApplicationType, ref bool Cancel )
        {
            wsFile = null;
            if (_appMode == EnumApplicationMode.imDesktopMode || _appMode == EnumApplicationMode.imOfficeIntegratedMode)
            {
                if (WSApplication.GetWSApplication().EnhancedApplicationIntegrationSave || _appMode == EnumApplicationMode.imOfficeIntegratedMode)
                {
                    if ((_appMode == EnumApplicationMode.imDesktopMode && _miscUtil.GetNoZeroByteCreation(_wsOptions)))
                    {
                        // m_virtualDocument is cleared first so that a virtual document left from
                        // an earlier run cannot be mistaken for this save's result.
                        m_virtualDocument = null;
                        EnhancedSaveAsNewManageDocument2(out wsFile, ref m_virtualDocument);
                    }
                    else
                        EnhancedSaveAsNewManageDocument(out wsFile);
                }
                else
                    SaveAsNewManageDocument(out wsFile, matchedApplicationType);
            }
            else if (_appMode == EnumApplicationMode.imPortable)
            {
                CreateNewDocumentProfile(out wsFile, matchedApplicationType);
            }

            if (wsFile == null)
                Cancel = true;

            if (wsFile != null)
            {
                if (!String.IsNullOrEmpty(wsFile.Path))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Portable mode only. It fills the new-profile command's context with the document type,
        /// the default database (when the "Portable"/"Default Database" option names a database of
        /// the portable session) and that session, runs the command, and turns the created
        /// document's NewDocumentLocation into the result file. Errors are shown and leave wsFile
        /// null. The finally block always restores Office windows and the cursor.
        /// </summary>
        protected virtual void CreateNewDocumentProfile(out IWSFile wsFile, string matchedApplicationType)
        {
            wsFile = null;

            try
            {
                if (_appMode == EnumApplicationMode.imPortable)
                {
                    MiscUtil.BeginWaitCursor();

                    ContextItems contextItems = new ContextItems();
                    SetContextItem(contextItems, "IManExt.CalledFromIntegration", true);

                    string strAppType = "";
                    // matchedApplicationType must not be null because Length is read from it. An
                    // empty string falls back to the type derived from the host application.
                    if (matchedApplicationType.Length > 0)
                        strAppType = matchedApplicationType;
                    else
                      strAppType = _miscUtil.GetApplicationType(m_applicationObject);

                    if (strAppType.Length > 0)
                        SetContextItem(contextItems, "IManExt.DocumentType", strAppType);

                    iPortable.NRTPortableSession session = (iPortable.NRTPortableSession)WSApplication.GetWSApplication().PortableSession;

                    string strDefaulttDatabase = _miscUtil.GetOptionValue("Portable", "Default Database", "");
                    string defaultDatabase = "";
                    if(strDefaulttDatabase.Length > 0)
                    {
                        foreach (iPortable.INRTDatabase db in ((iPortable.INRTSession)session).Databases)
                        {
                            // The option value is matched case-insensitively, but the context
                            // receives the database name as the session spells it. Example: option
                            // "db1" and session database "DB1" sends "DB1".
                            if (String.Equals(db.Name, strDefaulttDatabase, StringComparison.OrdinalIgnoreCase))
                            {
                                defaultDatabase = db.Name;
                                break;
                            }
                        }

                        if (defaultDatabase.Length > 0)
                            SetContextItem(contextItems, "IManExt.Import.DbName", defaultDatabase);
                    }

                    iPortable.NRTPortableSession[] portableSessions = new iPortable.NRTPortableSession[1];
                    portableSessions[0] = session;
                    SetContextItem(contextItems, "SelectedNRTSessions", portableSessions);

                    CustomizedCommand customizedCommand = new CustomizedCommand();
                    Com.Jaldenex.Worksite.iManExt.ICommand createNewDocumentProfileCommand = (Com.Jaldenex.Worksite.iManExt.ICommand)customizedCommand.GetPortableNewDocumentProfileCommand();

                    if (createNewDocumentProfileCommand == null)
                    {
                        createNewDocumentProfileCommand = new NewProfileCmd();
                    }

                    createNewDocumentProfileCommand.Initialize(contextItems);

                    // The wait cursor is ended before the modal profile dialog opens and started
                    // again after it closes, so the user sees a normal cursor while filling in the
                    // profile.
                    MiscUtil.EndWaitCursor();
                    MiscUtil.EnableOfficeWindows(false);
                    createNewDocumentProfileCommand.Execute();
                    MiscUtil.EnableOfficeWindows(true);
 
                    MiscUtil.BeginWaitCursor();

                    NRTDocument oNRTDocument = (NRTDocument)GetContextValue(contextItems, "IManExt.NewProfileCmd.NewDocument");
                    if (oNRTDocument != null)
                    {
                        wsFile = new WSFile();

                        iPortable.ICustomDocument customDocument = (iPortable.ICustomDocument)oNRTDocument;
                        if (customDocument != null)
                        {
                            wsFile.FullName = customDocument.NewDocumentLocation;
                        }
                        else
                            wsFile.FullName = "";
                        // The chosen format and index travel with the result file so that later
                        // save steps write the same native format.
                        wsFile.FileType = m_sFileType;
                        wsFile.SelectedFileTypeIndex = m_SaveAsTypesIndex;
                    }
                }
            }
            catch (Exception exc )
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_CREATENEWDOCPROFILE + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }
        }

        /// <summary>
        /// Classic import path for desktop mode without enhanced save. It prepares the import
        /// command, lets the user pick a destination, copies description, type and security from
        /// the original document when one exists, runs the import, then creates the local copy and
        /// carries the version flags and links over to it. If no destination is picked, or the
        /// import does not report "IManExt.Refresh", wsFile stays null and the caller treats that
        /// as a cancel.
        /// </summary>
        protected virtual void SaveAsNewManageDocument(out IWSFile wsFile, string matchedApplicationType)
        {
            wsFile = null;
            try
            {
                CustomizedCommand customizedCommand = new CustomizedCommand();
                ICommand importCommand = (ICommand)customizedCommand.GetImportCommand();

                if (importCommand == null)
                {
                    importCommand = new NewImportCmd();
                }

                ContextItems contextItems = new ContextItems();
            
                importCommand.Initialize(contextItems);

                SetContextItem(contextItems, "Office.Document", m_wsFile.Object);
                // The file's default description is only a starting value. When the original
                // document is found after the destination is picked, its server description
                // replaces it.
                SetContextItem(contextItems, "IManExt.Import.DocDescription", m_wsFile.DefaultDescription);

                String strAppType = "";
                if (matchedApplicationType.Length > 0)
                    strAppType = matchedApplicationType;
                else
                    strAppType = _miscUtil.GetApplicationType(m_applicationObject);

                if (strAppType.Length > 0)
                    SetContextItem(contextItems, "IManExt.Import.DocType", strAppType);

                (m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility).FireOnCreateNewProfile(importCommand);
                // The extension event is fired just before this line, and the cursor then goes
                // back to normal for the destination dialog. Both the event and this line
                // dereference cache entries without a null check.
                MiscUtil.EndWaitCursor();
                Object destinationObject = ShowDestinationObjectSelectionDialog();
                MiscUtil.BeginWaitCursor();

                if (destinationObject != null)
                {
                    SetContextItem(contextItems, "DestinationObject", destinationObject);

                    // Word hosts do not get "ParentWindow" here. Every other host passes
                    // m_hParentWnd so that the import dialog is owned by the host window.
                    if (!(m_applicationObject is Microsoft.Office.Interop.Word.Application))
                        SetContextItem(contextItems, "ParentWindow", m_hParentWnd);

                    SetContextItem(contextItems, "IManExt.CalledFromIntegration", true);
                    SetContextItem(contextItems, "IManExt.OpenCmd.NoCmdUI", false);                    
                    String documentID = _miscUtil.GetDocumentIDFromPRF(m_wsFile.FullName);
                    NRTDocument originalDocument = (NRTDocument)_miscUtil.GetObjectByID(m_oWSCache, documentID);
                    // When the file's profile ID resolves to a server document, that document
                    // supplies the description and, if no format was matched, the document type,
                    // so the new document inherits its metadata.
                    if (originalDocument != null)
                    {
                        // Security is copied only when the destination is a database and not a
                        // folder. A folder destination keeps its own security.
                        if (!(destinationObject is NRTFolder) && destinationObject is NRTDatabase)
                        {
                            SetContextItem(contextItems, "IManExt.Import.DuplicateOnlySecurityFromDoc", originalDocument);
                        }
                        SetContextItem(contextItems, "IManExt.Import.OriginalDocument", originalDocument);
                        SetContextItem(contextItems, "IManExt.Import.DocDescription", originalDocument.Description);
                        if (matchedApplicationType.Length == 0)
                        {
                            SetContextItem(contextItems, "IManExt.Import.DocType", originalDocument.Type.Name);
                        }
                    }

                    MiscUtil.EndWaitCursor();

                    MiscUtil.EnableOfficeWindows(false);
                    try
                    {
                        importCommand.Execute();
                    }
                    finally
                    {
                        MiscUtil.EnableOfficeWindows(true);
                    }

                    MiscUtil.BeginWaitCursor();
                    // Unboxing throws if the command did not store "IManExt.Refresh". The outer
                    // catch then shows the save-as-new error, and wsFile stays null.
                    if ((bool)GetContextValue(contextItems, "IManExt.Refresh"))
                    {
                        NRTDocument document = (NRTDocument)GetContextValue(contextItems, WSContextItems.g_bstrImportedDocument);
                        if (document != null)
                        {
                            // The original path is kept because the version flags and link info
                            // are copied from the old profile after wsFile points at the new
                            // location.
                            String checkedOutDocumentOrgID = m_wsFile.FullName; 

                            wsFile = new WSFile();
                            wsFile.FullName = (string)GetContextValue(contextItems, WSContextItems.g_bstrImportFileLocation);

                            IPortableUpdate portableUpdate = (IPortableUpdate)new PortableUpdate();
                            // Creates the local copy and profile of the imported document before
                            // this method writes flags and links into that profile.
                            portableUpdate.CreateLocalDocument(document, false);
                            if (_appMode == EnumApplicationMode.imOfficeIntegratedMode)
                            {
                                MiscUtil.SetOffSiteFlag((IManDocument)document);
                            }

                            wsFile.FileType = m_sFileType;
                            wsFile.SelectedFileTypeIndex = m_SaveAsTypesIndex;
                            // With preserve-old-version set to 1 in desktop mode, both the new
                            // profile and the original one have their new-version flag turned off.
                            if ((_miscUtil.GetPreserveOldVersionInfo() == 1/*preserve version information*/) && (_appMode == EnumApplicationMode.imDesktopMode))
                            {
                                _miscUtil.SetNewVersionFlagOff(wsFile.FullName, true, true);// set flag off for new PRF
                                _miscUtil.SetNewVersionFlagOff(checkedOutDocumentOrgID, false, true);
                            }

                            string[] linkInfo = null;
                            // Link info is carried from the old profile to the new one only when
                            // the old profile has any, and linkInfo stays null otherwise.
                            _miscUtil.ExtractLinksInfoFromPrfFile(checkedOutDocumentOrgID, ref linkInfo);

                            if (linkInfo != null)
                            {
                                _miscUtil.WriteLinksInfoToPrfFile(wsFile.FullName, linkInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_SAVEASNEWDOCUMENT + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
            finally
            {
                MiscUtil.EndWaitCursor();
            }
        }

        /// <summary>
        /// Puts a folder of originalDocument into the "DestinationObject" context item, but only
        /// when the session of destinationObject (or, when it is null, the document's own session)
        /// is on the same server as the document. A document filed in one folder uses that folder.
        /// Otherwise the last location stored in the checkout profile is matched against folder
        /// ObjectIDs. With no match, nothing is written and the command keeps its default.
        /// </summary>
        protected virtual void SetDestinationObject(Object destinationObject, NRTDocument originalDocument, ref ContextItems contextItems)
        {
            if (originalDocument == null)
                return;

            IManSession session = null;

            if (destinationObject != null)
            {
                // Folders and databases are followed up to their session. Any other object is used
                // as a session directly, and the as-cast leaves null for an unsupported type, in
                // which case nothing is set.
                if (destinationObject is IManFolder)
                    session = ((IManFolder)destinationObject).Database.Session;
                else if (destinationObject is IManDatabase)
                    session = ((IManDatabase)destinationObject).Session;
                else
                    session = destinationObject as IManSession;
            }
            else
                session = ((INRTDocument)originalDocument).Database.Session as IManSession;

            if (session != null)
            {
                IManDocument document = originalDocument as IManDocument;

                IManFolder destinationFolder = null;

                if (session.ServerName == document.Database.Session.ServerName)
                {
                    // A single folder is used without looking at the profile, because it is the
                    // only possible location.
                    if (document.Folders.Count == 1)
                    {
                        //if there is a single location to save to use it
                        destinationFolder = document.Folders.ItemByIndex(1);
                    }
                    else
                    {
                        string lastLocationToken = string.Empty;

                        //look at the prf file of the checked out document and find out the last place we saved it to
                        string lastLocation = string.Empty;
                        lastLocation = _miscUtil.GetLocationFromProfile(document.CheckoutPath);

                        if (!string.IsNullOrEmpty(lastLocation))
                        {
                            lastLocationToken = LastLocationToken(lastLocation);
                        }

                        if (!string.IsNullOrEmpty(lastLocationToken))
                        {
                            foreach (IManFolder imanFolder in document.Folders)
                            {
                                // Folder IDs are compared case-insensitively with the last
                                // backslash-separated part of the stored location.
                                if (imanFolder.ObjectID.Equals(lastLocationToken, StringComparison.OrdinalIgnoreCase))
                                {
                                    destinationFolder = imanFolder;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (destinationFolder != null)
                {
                    SetContextItem(contextItems, "DestinationObject", destinationFolder);
                }
            }
        }

        /// <summary>
        /// Returns the text after the last backslash. Split always returns at least one element, so
        /// the guard always passes. Example: "DB1\\Folders\\F42" gives "F42", "F42" with no
        /// backslash gives "F42", and a trailing backslash gives "".
        /// </summary>
        protected virtual string LastLocationToken(string strLocation)
        {
            string lastLocationToken = string.Empty;

            string[] arrayTokens = null;

            arrayTokens = strLocation.Split(new char[] {'\\'});
            if (arrayTokens.GetUpperBound(0) - arrayTokens.GetLowerBound(0) + 1 > 0)
            {
                lastLocationToken = arrayTokens[arrayTokens.GetUpperBound(0)];
            }

            return lastLocationToken;
        }

        /// <summary>
        /// Returns the destination for a new document: a folder, database or session, or null. The
        /// default ServerSelectionCmdClass is bypassed when its answer is certain: with no
        /// connected session it warns and returns null, and with exactly one connected session it
        /// returns that session without a dialog. A customized command always shows its dialog.
        /// Exceptions are shown and give null.
        /// </summary>
        protected virtual Object ShowDestinationObjectSelectionDialog()
        {
            Object destinationObject = null ;

            try
            {
                ContextItems contextItems = new ContextItems();

                NRTDMS dms = (NRTDMS)WSApplication.GetWSApplication().DMS;
                SetContextItem(contextItems, "NRTDMS", dms);
                SetContextItem(contextItems, "IManExt.CheckDBIsOperationAllowed", Com.Jaldenex.WorkSite.weldaVo.DatabaseOperation.NRTDatabaseOperationNone);
                CustomizedCommand customizedCommand = new CustomizedCommand();
                ICommand serverSelectionCommand = (ICommand)customizedCommand.GetBrowseFoldersCommand();

                if (serverSelectionCommand == null)
                {
                    serverSelectionCommand = new ServerSelectionCmd();
                }

                if (serverSelectionCommand is ServerSelectionCmdClass)
                {
                    int value = 0;
                    NRTSession pSess = null;
                    // Counts the connected sessions and remembers the last one seen. The
                    // remembered session is used only when the count is exactly 1.
                    foreach (NRTSession oSess in (INRTSessions)((INRTDMS3)dms).Sessions)
                    {
                        if (oSess.Connected)
                        {
                            ++value;
                            pSess = oSess;
                        }
                    }
                    if (value == 0)
                    {
                        MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NO_SESSIONS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else if (value == 1)
                    {
                        destinationObject = pSess;
                    }
                    else
                    {
                        serverSelectionCommand.Initialize(contextItems);                        
                        MiscUtil.EnableOfficeWindows(false);
                        try
                        {
                            serverSelectionCommand.Execute();
                        }
                        finally
                        {
                            MiscUtil.EnableOfficeWindows(true);
                        }
                        destinationObject = GetContextValue(contextItems, "DestinationObject");
                    }
                }
                else
                {
                    serverSelectionCommand.Initialize(contextItems);
                    MiscUtil.EnableOfficeWindows(false);
                    try
                    {
                        serverSelectionCommand.Execute();
                    }
                    finally
                    {
                        MiscUtil.EnableOfficeWindows(true);
                    }
                    destinationObject = GetContextValue(contextItems, "DestinationObject");
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_SELECTDESTINATIONOBJECT + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }

            return destinationObject;
        }

        /// <summary>
        /// Creates a new version of the document behind wsFile.FullName through the new-version
        /// command. On success it rewrites wsFile.FullName to the new version's local file, copies
        /// format, links and version flags, and returns true. A missing source document or a null
        /// command result returns false, and some of those cases set Cancel. Exceptions are shown
        /// and return false.
        /// </summary>
        protected virtual bool SaveVersionWithCommand(ref IWSFile wsFile, bool forceAutoversionAfterClose, string matchedApplicationType, ref bool Cancel)
        {
            bool retValue = false;
            try
            {
                ContextItems contextItems = new ContextItems();

                String documentIDFromPRFFile = _miscUtil.GetDocumentIDFromPRF(wsFile.FullName);

                NRTDocument oNRTDocument = (NRTDocument)_miscUtil.GetObjectByID(m_oWSCache, documentIDFromPRFFile);
                
                // A file whose profile looks like a server document but whose ID no longer
                // resolves gets an information message. The method returns false without setting
                // Cancel.
                if (oNRTDocument == null && _miscUtil.IsDocumentweldaVoLike(wsFile.FullName, false/*versionstamp not required*/))
                {
                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MSG_INFO11, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return retValue;
                }

                if (oNRTDocument == null)
                {
                    bool bDocumentLocked = false;
                    // A file not linked to any document gets one from
                    // CreateNewVersionFromNewDocument. A null result there is treated as a cancel.
                    oNRTDocument = CreateNewVersionFromNewDocument(out bDocumentLocked);
                }

                if (oNRTDocument == null)
                {
                    Cancel = true;
                    return false;
                }

                // No-zero-byte creation applies only in desktop mode with the option on. When it
                // is on, the command's result is kept in m_virtualDocument instead of a file being
                // created now.
                bool bNoZeroByteCreation = ((_appMode == EnumApplicationMode.imDesktopMode && _miscUtil.GetNoZeroByteCreation(_wsOptions)));
                SetContextItem(contextItems, "IManExt.NoZeroByteCreation", bNoZeroByteCreation);
                // The document is refreshed so that the new-version command sees current server
                // state, such as the checkout and latest-version status.
                oNRTDocument.Refresh();

                CustomizedCommand customizedCommand = new CustomizedCommand();
                ICommand newVersionCommand = (ICommand)customizedCommand.GetNewVersionCommand();

                if (newVersionCommand == null)
                {
                    newVersionCommand = new NewVersionCmd();
                }

                // A "show profile" preference in the cache is passed on to the command only when
                // one is present, so the command's own default applies otherwise.
                Object showProfile = m_oWSCache.ItemByName("IManExt.NewVersionCmd.ShowProfile");      
    
                if (showProfile != null)
                {
                    SetContextItem(contextItems, "IManExt.NewVersionCmd.ShowProfile", showProfile);
                }
                 
                SetContextItem(contextItems, "Office.Document", wsFile.Object);
                newVersionCommand.Initialize(contextItems);
                // The inverse of the show-profile setting: NoCmdUI is true when the profile should
                // not be shown.
                bool bNoCmdUI = !_miscUtil.ShowProfileforCheckinAsNewVersion();
                SetContextItem(contextItems, "IManExt.NewVersionCmd.NoCmdUI", bNoCmdUI);

                if (forceAutoversionAfterClose == true)
                {
                    SetContextItem(contextItems, "iManO2K.ForceAutoversionAfterClose", forceAutoversionAfterClose);
                }

                (m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility).FireOnCreateNewVersion(newVersionCommand);

                INRTSession session = ((INRTDocument)oNRTDocument).Database.Session;
                INRTSession[] sessions = new INRTSession[1];
                sessions[0] = session;
                SetContextItem(contextItems, "SelectedNRTSessions", sessions);
                SetContextItem(contextItems, "IManExt.NewVersion.Document", oNRTDocument);

                if (WSApplication.GetWSApplication().OffSiteDMS != null)
                    SetContextItem(contextItems, "OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS); 

                // As in the import path, Word hosts are not given a parent window handle.
                if (!(m_applicationObject is Microsoft.Office.Interop.Word.Application))
                    SetContextItem(contextItems, "ParentWindow", m_hParentWnd);

                if (!String.IsNullOrEmpty(matchedApplicationType))
                    SetContextItem(contextItems, "IManExt.Import.DocType", matchedApplicationType);

                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    newVersionCommand.Execute();
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                NRTDocument newVersionDocument = (NRTDocument)GetContextValue(contextItems, "IManExt.NewVersionCmd.Document");
                if (bNoZeroByteCreation)
                {
                    m_virtualDocument = newVersionDocument as IManDocument;
                }

                string checkedOutDocumentOrgID = string.Empty;

                if (newVersionDocument != null)
                {
                    Object documentID = (Object)m_oWSCache.ItemByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");
                    // The cached document ID moves to the new version only if an ID was already
                    // cached, so later calls act on the newest version and no ID is added where
                    // none was tracked.
                    if (documentID != null && !String.IsNullOrEmpty(documentID.ToString()))
                    {
                        m_oWSCache.Add("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID", newVersionDocument.ID);
                    }

                    checkedOutDocumentOrgID = wsFile.FullName;

                    if (bNoZeroByteCreation)
                    {
                        IManVirtualDocument virtualDocument = (object)m_virtualDocument as IManVirtualDocument;
                        if (virtualDocument != null && virtualDocument.IsVirtualDoc)
                        {
                            string dirPortable = MiscUtil.GetPortableDirectory();
                            string relativePath = string.Format(@"{0}\{1}\{2}_{3}.{4}", m_virtualDocument.Database.Name, m_virtualDocument.Database.Session.UserID, m_virtualDocument.Number, m_virtualDocument.Version,
                                m_virtualDocument.Type.ApplicationExtension.ToLowerInvariant());
                            if (string.IsNullOrEmpty(m_virtualDocument.Extension))
                            {
                                m_virtualDocument.SetAttributeByID(imProfileAttributeID.imAttrFileExtension, m_virtualDocument.Type.ApplicationExtension.ToLowerInvariant());
                            }
                            string checkoutPath = Path.Combine(dirPortable, relativePath);
                            wsFile.FullName = checkoutPath;
                            LogHelper.Debug(" CheckoutPath full " + checkoutPath);
                            _miscUtil.PortableUpdateProfile(m_virtualDocument);
                        }
                    }
                    else
                    {
                        // For a version created as a real file, the command reports where it
                        // placed the file.
                        wsFile.FullName = (string)GetContextValue(contextItems, WSContextItems.g_bstrNewVerFileLocation);
                    }

                    wsFile.FileType = m_sFileType;
                    wsFile.SelectedFileTypeIndex = m_SaveAsTypesIndex;
                    retValue = true;

                    string[] linkInfo = null;
                    // Links are read from the profile of the path that was checked out before
                    // wsFile.FullName was rewritten.
                    _miscUtil.ExtractLinksInfoFromPrfFile(checkedOutDocumentOrgID, ref linkInfo);

                    if (linkInfo != null)
                    {
                        _miscUtil.WriteLinksInfoToPrfFile(wsFile.FullName, linkInfo);
                    }

                    // Version flags are changed only for real files. A virtual document has no
                    // file on disk yet, so this step is skipped for it.
                    if (!bNoZeroByteCreation && _miscUtil.GetPreserveOldVersionInfo() == 1/*preserve version information*/)
                    {
                        _miscUtil.SetNewVersionFlagOff(wsFile.FullName, true/*force on preserve version*/, false/*no set readonly*/); // don't set flag off when the doc is virtual document.
                        _miscUtil.SetNewVersionFlagOff(checkedOutDocumentOrgID, false, true);
                    }

                    //if virtual document and CheckinNewVersion then need to save newVersionDocument off to check in
                    if (bNoZeroByteCreation && m_checkInNecessary)
                    {
                        m_docToReleaseAfterCreateNewVersion = ((NRTDocument)oNRTDocument).CheckoutPath;
                    }
                }
                else
                {
                    Cancel = true;
                }

                // Release 'new version' when failed to check in new version.
                if (m_virtualDocument == null && m_checkInNecessary)
                {
                    // After the checkout made by browseSearchDlg_OnOK is released, the result
                    // depends on the mode. Without no-zero-byte creation the real-file outcome
                    // (retValue) is returned. With it, false is returned, because
                    // m_virtualDocument being null means no version was created.
                    FileClose(((NRTDocument)oNRTDocument).CheckoutPath, true, true/*newVersionOrDocument*/);
                    m_checkInNecessary = false;

                    if (!bNoZeroByteCreation)
                        return retValue;

                    return false;
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_DOCNEWVERSION + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }

            return retValue;
        }

        /// <summary>
        /// Handler for the document browse dialog's OK button. It takes the first selected
        /// document. If that document is not checked out to the current user, it checks it out
        /// silently and sets m_checkInNecessary when that works. If the checkout fails, it clears
        /// the selection and sets CloseOnOK to false, so the dialog stays open for another choice.
        /// </summary>
        protected virtual void browseSearchDlg_OnOK(Object pMyInterface)
        {
            try
            {
                IManBrowseDlg3 pManBrowseDlg3 = (IManBrowseDlg3)pMyInterface;

                pManBrowseDlg3.CloseOnOK = true;

                object[] objs = (object[])((IManBrowseDlg)pMyInterface).SelectedObjects;
                if (objs.Length > 0)
                    m_selectedDocumentForNewVersion = (NRTDocument)objs[0];
                else
                    m_selectedDocumentForNewVersion = null;

                if (_miscUtil.CheckedOutToCurrentUser(m_selectedDocumentForNewVersion) == false)
                {
                    CheckOutForNewVersion(m_selectedDocumentForNewVersion);

                    if (_miscUtil.CheckedOutToCurrentUser(m_selectedDocumentForNewVersion) == true)
                    {
                        m_checkInNecessary = true;
                    }
                    else
                    {
                        m_checkInNecessary = false;
                        m_selectedDocumentForNewVersion = null;
                        pManBrowseDlg3.CloseOnOK = false;
                    }
                }
                else
                {
                    m_checkInNecessary = false;
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_SELECTDESTINATIONOBJECT + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
        }

        /// <summary>
        /// Checks the document out without the browse-options or version-conflict prompts. On
        /// failure the error message names the document as "number_version(database)", for example
        /// "1234_2(DB1)".
        /// </summary>
        protected virtual void CheckOutForNewVersion(NRTDocument documentToCheckOut)
        {
            try
            {
                ContextItems contextItems = new ContextItems();

                NRTDocument[] oNRTDocuments = new NRTDocument[1];
                oNRTDocuments[0] = documentToCheckOut;
                this.SetContextItem(contextItems, "SelectedNRTDocuments", oNRTDocuments);

                // by passes the browse options dialog if option is set to show dialog
                SetContextItem(contextItems, "IManExt.CheckoutCmd.NoCmdUI", true);

                // by passes the version conflict dialog if option is set to show dialog
                SetContextItem(contextItems, "IManExt.CheckoutCmd.NoVersionPrompts", true);

                CheckoutCmd checkoutCmdInstance = new CheckoutCmd();
                checkoutCmdInstance.Initialize(contextItems);
                checkoutCmdInstance.Execute();
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    StringBuilder documentString = new StringBuilder(documentToCheckOut.Number);
                    documentString.Append("_");
                    documentString.Append(documentToCheckOut.Version.ToString());
                    documentString.Append("(");
                    documentString.Append(documentToCheckOut.Database.Name);
                    documentString.Append(")");
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_CHECKOUTFORNEWVERSION.Replace("%1", documentString.ToString()) + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
        }

        protected virtual void browseSearchDlg_OnCancel(Object pMyInterface)
        {
            try
            {
                // Cancel clears any pending selection and lets the dialog close.
                m_selectedDocumentForNewVersion = null;
                IManBrowseDlg3 pManBrowseDlg3 = (IManBrowseDlg3)pMyInterface;
                pManBrowseDlg3.CloseOnOK = true;
            }
            catch(Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                WSMessageBox.Show(exc.GetType().ToString(), exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
            }
        }

        /// <summary>
        /// Enhanced save-as-new flow. It sends the type arrays, the format index, the host document
        /// and either the original document or a default description to the file-save command,
        /// fires the extension event, and runs the command. From the reported imported document it
        /// then builds wsFile. Unlike EnhancedSaveAsNewManageDocument2, this method has no catch
        /// around Execute or the result handling, so those exceptions reach the caller.
        /// </summary>
        protected virtual void EnhancedSaveAsNewManageDocument(out IWSFile wsFile)
        {
            wsFile = null;

            ContextItems contextItems = new ContextItems();

            SetContextItem(contextItems, "ParentWindow", m_hParentWnd);

            SetContextItem(contextItems, "NRTDMS", (NRTDMS)WSApplication.GetWSApplication().DMS);
            SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesArray, m_saveAsTypes);

            // Builds a type list that may hold extension wild cards. An empty entry at the chosen
            // index counts as a failed save, and that can lead to a type-map rebuild.
            String[] typesContainingExtWildCards = _miscUtil.GetNewTypeList(m_saveAsTypeExtensions);
            SetContextItem(contextItems, "IManExt2.FileSaveCmd.ApplicationTypesArray", typesContainingExtWildCards);

            SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex, m_SaveAsTypesIndex);
            SetContextItem(contextItems, "Office.Document", m_wsFile.Object);

            bool bNoZeroByteCreation = ((_appMode == EnumApplicationMode.imDesktopMode && _miscUtil.GetNoZeroByteCreation(_wsOptions)));
            SetContextItem(contextItems, "IManExt.NoZeroByteCreation", bNoZeroByteCreation);

            CustomizedCommand customizedCommand = new CustomizedCommand();
            ICommand fileSaveCommand = (ICommand)customizedCommand.GetEnhancedFileSaveCommand();

            if (fileSaveCommand == null)
            {
                fileSaveCommand = new IManFileSaveCmd();
            }

            String strAppType = _miscUtil.GetApplicationType(m_applicationObject);
            if (!String.IsNullOrEmpty(strAppType))
                SetContextItem(contextItems, "IManExt.Import.DocType", strAppType);

            NRTDocument workSiteDoc = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName);
            if (workSiteDoc != null)
            {
                SetContextItem(contextItems, "IManExt.Import.OriginalDocument", workSiteDoc);
                String strLocation = _miscUtil.GetLocationFromProfile(m_wsFile.FullName);
            }
            else
            {
                SetContextItem(contextItems, "IManExt.Import.DocDescription", m_wsFile.DefaultDescription);
            }

            object serverObject = null;
            if ((serverObject = WSApplication.GetWSApplication().OffSiteDMS) != null)
                SetContextItem(contextItems, "OffsiteDMS", serverObject);

            fileSaveCommand.Initialize(contextItems);
            (m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility).FireOnIManFileSave(fileSaveCommand);

            fileSaveCommand.Execute();

            NRTDocument newNRTDocument = null ;
            try
            {
                // A missing imported document (the lookup throws) counts as "nothing created". A
                // cached document ID moves to the new document only if an ID was already cached.
                newNRTDocument = (NRTDocument)contextItems.Item(WSContextItems.g_bstrImportedDocument);
                Object documentID = (Object)m_oWSCache.ItemByName("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID");
                if (documentID != null && !String.IsNullOrEmpty(documentID.ToString()))
                {
                    m_oWSCache.Add("Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID", newNRTDocument.ID);
                }
            }
            catch
            {
                newNRTDocument = null;
            }

            List<int> lstFailedSaveIndexes = new List<int>(); 
            try
            {
                // The command may report format indexes whose save failed. A missing item leaves
                // the list empty.
                int[] failedSaveIndexes = (int[])contextItems.Item("IManExt.SaveAsOptionCmd.FailedSaveIndexes");
                if (failedSaveIndexes != null)
                    lstFailedSaveIndexes.AddRange(failedSaveIndexes);
            }
            catch
            {
            }

            if (newNRTDocument != null)
            {
                String checkedOutDocumentOrgID = m_wsFile.FullName; 

                wsFile = new WSFile();
                // These unboxing casts need the command to report the chosen format. If an item is
                // missing, the exception leaves this method.
                wsFile.SelectedFileTypeIndex = (int)contextItems.Item(WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex);
                wsFile.FileType = (string)contextItems.Item(WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesString);
                
                String oEnhancedIModifiedFileName = ((INRTDocument)newNRTDocument).CheckoutPath;
                // String.Compare here is case-sensitive, so only an upper-case ".DOCX" extension
                // is rewritten. Example: "1234_1.DOCX" becomes "1234_1.docx", while ".Docx" and
                // ".docx" stay as they are.
                bool isDocxFile = String.Compare(Path.GetExtension(oEnhancedIModifiedFileName), ".DOCX") == 0;

                if( isDocxFile == true )
                    oEnhancedIModifiedFileName = Path.ChangeExtension(oEnhancedIModifiedFileName, ".docx");

                wsFile.FullName = oEnhancedIModifiedFileName;
                LogHelper.Debug(" CheckoutPath " + oEnhancedIModifiedFileName);
                // A virtual document only gets its profile updated. A real document gets a local
                // copy created through PortableUpdate, which, as the line below notes, also
                // refreshes the profile's last-used date.
                if (bNoZeroByteCreation)
                {
                    _miscUtil.PortableUpdateProfile(newNRTDocument as IManDocument);
                }
                else
                {
                    // Refresh profile to explicitly set last_used date.
                    IPortableUpdate portableUpdate = (IPortableUpdate)new PortableUpdate();
                    portableUpdate.CreateLocalDocument(newNRTDocument, false);
                    LogHelper.Debug("After local PRF created");
                }
                if (_appMode == EnumApplicationMode.imOfficeIntegratedMode)
                {
                    MiscUtil.SetOffSiteFlag((IManDocument)newNRTDocument);
                }

                if ((_miscUtil.GetPreserveOldVersionInfo() == 1/*Project Supports Lifecycle*/) && (_appMode == EnumApplicationMode.imDesktopMode))
                {
                    _miscUtil.SetNewVersionFlagOff(wsFile.FullName, true/*force on preserve version*/, false/*no set readonly*/);
                    _miscUtil.SetNewVersionFlagOff(checkedOutDocumentOrgID, false, true);
                }

                // The open location reported by the command is stored in the new profile, so a
                // later replace-original can find the folder again through SetDestinationObject.
                string newLocation = ((Object)contextItems.Item("IManExt2.DocOpenLocation")).ToString();
                _miscUtil.PutLocationInProfile(wsFile.FullName, newLocation);

                string[] linkInfo = null;
                _miscUtil.ExtractLinksInfoFromPrfFile(checkedOutDocumentOrgID, ref linkInfo);

                if (linkInfo != null)
                {
                    _miscUtil.WriteLinksInfoToPrfFile(((INRTDocument)newNRTDocument).CheckoutPath, linkInfo);
                }

                // Example: with types ["Word", "", "PDF"] and the user choosing index 1, the empty
                // entry adds index 1 to the failed list. An index past the end of the array is
                // ignored.
                if (typesContainingExtWildCards != null && wsFile.SelectedFileTypeIndex <= typesContainingExtWildCards.GetUpperBound(0) && String.IsNullOrEmpty(typesContainingExtWildCards[wsFile.SelectedFileTypeIndex]))
                {
                    lstFailedSaveIndexes.Add(wsFile.SelectedFileTypeIndex);
                }
            }

            // The type-map update depends on the global application mode (enumAppMode), not on
            // _appMode, and it runs only in desktop or portable mode.
            enumAppMode appMode = WSApplication.GetWSApplication().ApplicationMode;
            if (appMode == enumAppMode.imDesktopMode || appMode == enumAppMode.imPortable)
            {
                if(lstFailedSaveIndexes != null && lstFailedSaveIndexes.Count != 0 )
                    UpdateTypeMapOptions(lstFailedSaveIndexes);
            }
        }

        /// <summary>
        /// Sets the rebuild-type-map option when no list of ambiguous extensions exists, or when
        /// any failed index that is in range names an extension missing from that list (compared
        /// case-insensitively). Example: failures at index 0 with extension ".DOCX", and ambiguous
        /// list [".docx"], do not trigger a rebuild. Errors are shown and logged.
        /// </summary>
        protected virtual void UpdateTypeMapOptions(List<int> lstFailedSaveIndexes)
        {
            try 
            {
                bool bSetReBuildTypeMapOption = false;
                String[] ambigousExt = _miscUtil.GetExtWithAmbigousTypes();
                if (ambigousExt != null)
                {
                    List<String> lstAmbigousExtLowerCase = new List<string>();
                    foreach( String ext in ambigousExt )
                        lstAmbigousExtLowerCase.Add(ext.ToLower());

                    foreach (int intfailedSaveIdx in lstFailedSaveIndexes)
                    {
                        if (intfailedSaveIdx <= m_saveAsTypeExtensions.GetUpperBound(0) && !lstAmbigousExtLowerCase.Contains(m_saveAsTypeExtensions[ intfailedSaveIdx ].ToLower()))
                        {
                            bSetReBuildTypeMapOption = true;
                            break;
                        }
                    }
                }
                else
                    bSetReBuildTypeMapOption = true;

                if (bSetReBuildTypeMapOption)
                    _miscUtil.SetReBuildTypeMapOption(true);
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_UPDATETYPEMAPOPTIONS + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
                _logEvent.LogErrorEvent(exc.ToString());
            }
        }

        /// <summary>
        /// Runs ImportDocument, which checks the temp file into the destination document, and then
        /// any portable post-save step. When the check-in option is undo-checkout, it also deletes
        /// the leftover local file and refreshes the new file's profile. Returns whether the import
        /// succeeded.
        /// </summary>
        protected virtual bool SaveAsNewDocument(string sTempFile, string[] OleLinks)
        {
            bool bSaveAsNewdocumentSucceeded = false;

            if (ImportDocument(sTempFile))
            {
                bSaveAsNewdocumentSucceeded = true;
                if (_fileUtil.IsWorkSiteDocument(sTempFile))
                    _fileUtil.IsReadOnly(sTempFile);

                // Prefers the destination file when it exists on disk, and falls back to the
                // source file otherwise.
                String fileSavedAsLocation = (m_wsNewFile != null && System.IO.File.Exists(m_wsNewFile.FullName)) ? m_wsNewFile.FullName : m_wsFile.FullName;

                PostFileSave(fileSavedAsLocation);

                if (_enumCheckinOption == EnumCheckinOption.imEnumCheckinUndoCheckout) // Should be called only if user wants to close the docusment after checkin
                {
                    // The saved file is deleted only when it is the temp file itself, is not in
                    // use, and is not a document-management file. That keeps any managed local
                    // copy in place.
                    if (String.Compare(fileSavedAsLocation, sTempFile, true) == 0 && _fileUtil.IsFileInUse(fileSavedAsLocation) == false && _fileUtil.IsWorkSiteDocument(fileSavedAsLocation) == false)
                    {
                        System.IO.File.Delete(fileSavedAsLocation);
                    }
                    if (DownloadFile( ref fileSavedAsLocation, sTempFile))
                    {
                        if (m_wsNewFile == null)
                            m_wsNewFile = new WSFile();

                        m_wsNewFile.FullName = fileSavedAsLocation;

                        _miscUtil.WriteLinksInfoToPrfFile(m_wsNewFile.FullName, OleLinks);
                        _miscUtil.WriteLocalFileModTimeAndSizeToPRF(m_wsNewFile.FullName);
                    }
                }
            }

            return bSaveAsNewdocumentSucceeded;
        }

        protected virtual void PostFileSave(string strFileName)
        {
            if (_appMode == EnumApplicationMode.imPortable)
            {
                _miscUtil.PortablePostFileSave(strFileName);
            }
        }

        /// <summary>
        /// Returns false and keeps the temp file when the check-in in DocumentDip fails. Otherwise
        /// a non-WorkSite temp file is deleted and true is returned.
        /// </summary>
        protected virtual bool ImportDocument(string sTempPath)
        {
            // Needs m_wsNewFile to be non-null, because its FullName names the document to check
            // in.
            DocumentDip(this.m_wsNewFile.FullName, sTempPath, CheckinDisposition.imCheckinOverwriteOriginal);
            if (m_documentDipFailed)
                return false;
            if (sTempPath != null && _fileUtil.IsWorkSiteDocument(sTempPath) == false)
            {
                File.Delete(sTempPath);
            }
            
            return true;
        }

        /// <summary>
        /// Checks temporaryFileName (or fileName itself when no temp file is given) into the
        /// document behind fileName, keeping it checked out. Returns the path that now stands for
        /// the checked-in document, or "" when nothing applies. Portable mode returns "" without
        /// checking in. Any exception sets m_documentDipFailed and is published without a dialog.
        /// </summary>
        protected virtual string DocumentDip(string fileName, string temporaryFileName, CheckinDisposition checkinOption)
        {
            string retString = "";
            m_documentDipFailed = false;
            try
            {
                if (_appMode == EnumApplicationMode.imPortable)
                {
                    return retString;
                }

                Com.Jaldenex.WorkSite.weldaVo.NRTDocument oNRTDocument = MiscUtil.GetDocumentFromFilename(fileName);
                
                if (!String.IsNullOrEmpty(temporaryFileName))
                {
                    if (checkinOption == CheckinDisposition.imCheckinOverwriteOriginal)
                    {
                        object bstrError = null;
                        oNRTDocument.CheckInEx(temporaryFileName, CheckinDisposition.imCheckinOverwriteOriginal, CheckinOptions.imCheckinKeepCheckedOut, HistEvent.imHistEvCheckInNew, MiscUtil.GetStaticApplicationName(m_applicationObject), oNRTDocument.CheckoutComment, _miscUtil.GetMyComputerName(), ref bstrError);

                        // After the content is checked in from the temp file, a document that is
                        // still checked out (or any document in integrated mode) has its checkout
                        // path set back to fileName. Only integrated mode persists that change to
                        // the server through UpdateProfile.
                        if (oNRTDocument.CheckedOut || _appMode == EnumApplicationMode.imOfficeIntegratedMode)
                        {
                            if (oNRTDocument.CheckoutPath != fileName)
                            {
                                oNRTDocument.CheckoutPath = fileName;
                                if (_appMode == EnumApplicationMode.imOfficeIntegratedMode)
                                {
                                    object oError = null;
                                    oNRTDocument.UpdateProfile(ref oError);
                                }
                            }

                            MiscUtil.AddWorkSiteNRLtoRecentFiles(m_applicationObject, oNRTDocument as IManDocument);
                            retString = fileName;
                        }
                        else
                        {
                            // A document that is no longer checked out leaves its local file
                            // marked read-only, so it cannot be edited without a new checkout.
                            File.SetAttributes(fileName, FileAttributes.ReadOnly);
                            if (!oNRTDocument.IsOperationAllowed(DocumentOperation.imDocumentOperationCheckout))
                            {
                                System.Windows.Forms.MessageBox.Show("IDS_NO_CHECKOUT_ROLE");
                                System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NO_SESSIONS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                    }
                    else if (checkinOption == CheckinDisposition.imCheckinReplaceOriginal)
                    {
                        // Replace-original uses a check-in command instead of CheckInEx.
                        // Integrated mode prefers a customized command and falls back to the
                        // off-site command, while other modes always use the plain check-in
                        // command.
                        Com.Jaldenex.Worksite.iManExt.ICommand newVersionCommand = null ;

                        if (_appMode == EnumApplicationMode.imOfficeIntegratedMode)
                        {
                            CustomizedCommand customizedCommand = new CustomizedCommand();
                            newVersionCommand = customizedCommand.GetCheckinCommand(false) as Com.Jaldenex.Worksite.iManExt.ICommand;
                            if (newVersionCommand == null)
                            {
                                newVersionCommand = new Com.Jaldenex.Worksite.iManExt2.OffSiteCheckinCmdClass();
                            }
                        }
                        else
                        {
                            newVersionCommand = new Com.Jaldenex.Worksite.iManExt.CheckinCmdClass();
                        }

                        ContextItems contextItems = new ContextItems();
                        string tempCheckOutPath = oNRTDocument.CheckoutPath;

                        // The checkout path points at the temp file only while the command runs,
                        // and the line after Execute restores the original path. The command
                        // receives no UI, keep-checked-out, replace-original and no version
                        // editing.
                        oNRTDocument.CheckoutPath = temporaryFileName;

                        NRTDocument[] oNRTDocuments = new NRTDocument[1];
                        oNRTDocuments[0] = oNRTDocument;
                        this.SetContextItem(contextItems, "SelectedNRTDocuments", oNRTDocuments);

                        oNRTDocuments = null;

                        SetContextItem(contextItems, "IManExt.CheckinCmd.NoCmdUI", true);
                        SetContextItem(contextItems, "IManExt.CheckinCmd.CheckInOption", CheckinOptions.imCheckinKeepCheckedOut);
                        SetContextItem(contextItems, "IManExt.CheckinCmd.CheckInDisposition", CheckinDisposition.imCheckinReplaceOriginal);
                        SetContextItem(contextItems, WSContextItems.g_bstrCheckinVersionEditing, false);
                        SetContextItem(contextItems, "IManExt.OpenCmd.ReadOnly", true);

                        newVersionCommand.Initialize(contextItems);

                        MiscUtil.EnableOfficeWindows(false);
                        try
                        {
                            newVersionCommand.Execute();
                        }
                        finally
                        {
                            MiscUtil.EnableOfficeWindows(true);
                        }

                        oNRTDocument.CheckoutPath = tempCheckOutPath;

                        // The command reports success as "IManExt.Refresh". The original checkout
                        // path is returned only when that value is present and true, and every
                        // other outcome returns "".
                        bool? nIsRefresh = GetContextValue(contextItems, "IManExt.Refresh") as bool?;

                        if (nIsRefresh.HasValue)
                        {
                            if (nIsRefresh.Value)
                            {
                                retString = tempCheckOutPath;

                                MiscUtil.AddWorkSiteNRLtoRecentFiles(m_applicationObject, oNRTDocument as IManDocument);
                            }
                            else
                            {
                                retString = "";
                            }
                        }
                        else
                        {
                            retString = "";
                        }
                    }
                }
                else
                {
                    // With no temp file, the local file is checked in directly. The path is
                    // returned only if the document is still checked out afterwards.
                    object bstrError = null;
                    if(checkinOption == CheckinDisposition.imCheckinOverwriteOriginal)
                    {
                        oNRTDocument.CheckInEx(fileName, CheckinDisposition.imCheckinOverwriteOriginal, CheckinOptions.imCheckinKeepCheckedOut, HistEvent.imHistEvCheckInNew, MiscUtil.GetStaticApplicationName(m_applicationObject), oNRTDocument.CheckoutComment, _miscUtil.GetMyComputerName(), ref bstrError);
                        if (oNRTDocument.CheckedOut)
                        {
                            MiscUtil.AddWorkSiteNRLtoRecentFiles(m_applicationObject, oNRTDocument as IManDocument);

                            retString = fileName;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string exceptionMsg = exc.Message;
                m_documentDipFailed = true;
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
            }
                
            return retString;
        }

        protected virtual bool DownloadFile(ref string strLocation, string sTempFile)
        {
            bool retValue = false;
            return retValue;
        }

        #endregion

        #region IWSCheckinDocument 

        /// <summary>
        /// Second step of the main path. It checks in the content chosen by GetFilePathForCheckin,
        /// working from a ".tmp" copy when the local file is locked. Save-as-new imports into the
        /// new document, and save-as-version checks into the new version. Replace-original, or a
        /// disposition still "cancelled", runs the check-in command in desktop and integrated
        /// modes, or only fixes the profile type in portable mode.
        /// </summary>
        public virtual bool Execute(ref bool Cancel)
        {
            LogHelper.Debug("IWSCheckinDocument.Execute started");
            if (m_wsNewFile == null)
            {
                // Without a destination file, save-as-new cannot continue and returns false.
                // Save-as-version is changed into replace-original, so the content still reaches
                // the existing document.
                if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinSaveAsNew || FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinSaveAsVersion)
                {
                    if (FileSaveDisposition != EnumCheckinDisposition.imEnumCheckinSaveAsVersion) // don't change for import, only new version
                    {
                        return false;
                    }
                    FileSaveDisposition = EnumCheckinDisposition.imEnumCheckinReplaceOriginal;
                }
            }

            if (m_wsFile == null)
                return false;


            string filePathForCheckin = m_wsFile.FullName;
            LogHelper.Debug("IWSCheckinDocument.Execute filePathForCheckin = " + filePathForCheckin);

            if (!File.Exists(filePathForCheckin))
            {
                LogHelper.Debug("IWSCheckinDocument.Execute File does not exist");
                _logEvent.LogInformationEvent(filePathForCheckin + " does not exist on the local machine.");
                return false;
            }

            // When the caller asks for version-control checks, check-in continues only for a
            // document that is checked out to the current user and has version-control info 1. A
            // file that does not resolve to a document returns false.
            if (m_checkDocumentVersionControlInfo)
            {
                LogHelper.Debug("IWSCheckinDocument.Execute checkDocumentVersionControlInfo");

                IManDocument documentToCheck = MiscUtil.GetDocumentFromFilename(filePathForCheckin) as IManDocument;

                if (documentToCheck != null)
                {
                    if (_miscUtil.CheckedOutToCurrentUser(documentToCheck as NRTDocument) == false)
                    {
                        LogHelper.Debug("IWSCheckinDocument.Execute CheckedOutToCurrentUser = false");
                        return false;
                    }
                    else if (_miscUtil.GetDocumentVersionControlInfo(documentToCheck) != 1/*GlobalConst.VERSIONEDIT_CATEGORY_NO_EDIT*/)
                    {
                        LogHelper.Debug("IWSCheckinDocument.Execute DocumentVersionControlInfo != 1");
                        return false;
                    }
                }
                else
                {
                    LogHelper.Debug("IWSCheckinDocument.Execute documentToCheck == null");
                    return false;
                }
            }

            //save links into local variable first
            string[] linkInfo = null;
            // Links are read from the original profile before any temp copy exists, so that
            // SaveAsNewDocument can write them to the new file.
            _miscUtil.ExtractLinksInfoFromPrfFile(m_wsFile.FullName, ref linkInfo);

            // A file that is already a temp file is not copied again. In that case sTempFile stays
            // null, and the later steps run without a temp path.
            bool isAlreadyTempFile = _miscUtil.IsTempFile(filePathForCheckin);

            string sTempFile = null;

            if (!isAlreadyTempFile)
            {
                LogHelper.Debug("IWSCheckinDocument.Execute create a temp file");
                // A copy is made when the file is locked, or when there is no host object and the
                // option is undo-checkout. Otherwise the original path itself serves as the "temp"
                // path, and the later delete steps skip document-management files.
                if (_fileUtil.IsFileInUse(filePathForCheckin) || (m_applicationObject == null && _enumCheckinOption == EnumCheckinOption.imEnumCheckinUndoCheckout))
                {
                    LogHelper.Debug("IWSCheckinDocument.Execute file is in use && CheckinOption == KeepCheckedOut");

                    // The temp name replaces everything after the last dot with ".tmp", so the
                    // path must contain a dot. Example: "C:\\Docs\\1234_1.docx" becomes
                    // "C:\\Docs\\1234_1.tmp".
                    sTempFile = filePathForCheckin.Substring(0, filePathForCheckin.LastIndexOf("."));
                    sTempFile += ".tmp";

                    File.Copy(filePathForCheckin, sTempFile, true);
                    // The copy keeps the source's creation and write times, so later checks that
                    // compare file times treat it like the original.
                    File.SetCreationTime(sTempFile, File.GetCreationTime(filePathForCheckin));
                    File.SetLastWriteTime(sTempFile, File.GetLastWriteTime(filePathForCheckin));
                }
                else
                {
                    sTempFile = filePathForCheckin;
                }
            }

            LogHelper.Debug("IWSCheckinDocument.Execute import document");
            
            if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinSaveAsNew)
            {
                bool retValue = SaveAsNewDocument(sTempFile, linkInfo);
                LogHelper.Debug("IWSCheckinDocument.Execute SaveAsNewDocument returned = " + retValue.ToString());
                
                if(retValue)
                {
                    // The co-author step runs only after a save-as-new that succeeded.
                    CoAuthorImport();
                }

                return retValue;
            }
            else if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinSaveAsVersion)
            {
                String[] matchingSaveAsExtensions = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false/*must match all*/);
                // The format index must be in range for the mapped type list. The type is passed
                // to SaveAsNewVersion along with the temp path.
                String matchedApplicationType = matchingSaveAsExtensions[m_SaveAsTypesIndex];

                if (SaveAsNewVersion(sTempFile, linkInfo, false, matchedApplicationType, ref Cancel))
                {
                    LogHelper.Debug("IWSCheckinDocument.Execute SaveAsNewVersion returned true");
                    if (m_wsNewFile == null)
                        m_wsNewFile = new WSFile();
                }
                else
                {
                    LogHelper.Debug("IWSCheckinDocument.Execute SaveAsNewVersion returned false");
                    return false;
                }
            }
            else if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinReplaceOriginal || FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinCancelled)
            {
                // Replace-original runs in desktop and integrated modes. CheckinAsReplaceOriginal
                // may repoint m_wsFile through its ref parameter.
                if (_appMode == EnumApplicationMode.imDesktopMode || _appMode == EnumApplicationMode.imOfficeIntegratedMode)
                {
                    LogHelper.Debug("IWSCheckinDocument.Execute CheckinAsReplaceOriginal");
                    return CheckinAsReplaceOriginal(ref m_wsFile, sTempFile, ref Cancel );
                }
                else if (_appMode == EnumApplicationMode.imPortable)
                {
                    // Portable mode does not check in here. For Office 2007-or-later hosts it only
                    // rewrites the document type in the temp file's profile so that it matches the
                    // chosen format.
                    if (IsOperatingInOffice2007OrLater)
                    {
                        LogHelper.Debug("IWSCheckinDocument.Execute update document TYPE in PRF");
                        PortableUpdateDocumentType(sTempFile);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// After a save-as-new, and only when the cache holds an "ImportOriginalFileName" that
        /// IsOneDriveFile accepts, runs the co-author version command on the imported document. If
        /// the ProgID is not registered, GetTypeFromProgID returns null and CreateInstance throws.
        /// That exception, like any other here, is published and otherwise ignored.
        /// </summary>
        protected virtual void CoAuthorImport()
        {
            try
            {
                string originalFileName = m_oWSCache.ItemByName("ImportOriginalFileName") as string;

                if (String.IsNullOrEmpty(originalFileName))
                {
                    return;
                }

                if (!_miscUtil.IsOneDriveFile(originalFileName))
                {
                    return;
                }

                ICommand createCoAutoVersionCommand = Activator.CreateInstance(Type.GetTypeFromProgID("iManExtCoAuthor.CoAuthorOneDriveVerCmd")) as ICommand;

                //Initialize
                ContextItems contextItems = new ContextItems();
                // The command is initialized with an empty ContextItems, and the items are added
                // to the same bag afterwards, before Execute.
                createCoAutoVersionCommand.Initialize(contextItems);

                IManDocument importedDocument = MiscUtil.OnlineGetDocumentFromFilename(m_wsNewFile.FullName) as IManDocument;

                SetContextItem(contextItems, WSContextItems.g_bstrImportedDocument, importedDocument);
                SetContextItem(contextItems, "SelectedIManSession", importedDocument.Database.Session);
                if (WSApplication.GetWSApplication().OffSiteDMS != null)
                    SetContextItem(contextItems, "OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS); 

                SetContextItem(contextItems, "IManExt.Import.Filename", originalFileName);

                //Execute
                createCoAutoVersionCommand.Execute();
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
            }
        }

        /// <summary>
        /// Checks sTempFile into the document named by m_wsNewFile through DocumentDip. When that
        /// fails it returns false and leaves the temp file in place. Otherwise it deletes a temp
        /// file that is not a document-management file and returns true.
        /// </summary>
        protected virtual bool SaveAsNewVersion(string sTempFile, string[] OleLinks, bool forceAutoversionAfterClose, string matchedApplicationType, ref bool Cancel)
        {   
            DocumentDip(this.m_wsNewFile.FullName, sTempFile, CheckinDisposition.imCheckinOverwriteOriginal);
            if (m_documentDipFailed)
                return false;
            if (sTempFile != null && _fileUtil.IsWorkSiteDocument(sTempFile) == false)
            {
                File.Delete(sTempFile);
            }

            return true;
        }

        /// <summary>
        /// Replaces the content of the server document behind wsFile. A read-only file, a missing
        /// local file or an unknown document returns false, and the unknown-document case also
        /// shows a message. The work happens only when the document is checked out, the mode is
        /// integrated, or a desktop file came from off-site. Otherwise the method restores paths
        /// and returns true. Exceptions are shown and return false.
        /// </summary>
        protected virtual bool CheckinAsReplaceOriginal(ref IWSFile wsFile, string strTempFile, ref bool Cancel)
        {
            try
            {
                if (wsFile.ReadOnly == true)
                {
                    return false; // cannot check in read only document
                }

                IManDocument nativeDocument = MiscUtil.GetDocumentFromFilename(wsFile.FullName) as IManDocument;

                if (nativeDocument == null)
                {
                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MSG_INFO12.Replace("%1", m_wsFile.FullName).Replace("\\n\\n", System.Environment.NewLine), Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (!File.Exists(wsFile.FullName))
                {
                    return false;
                }

                bool bChangedTempFile = false;
                string oOrigFileName = null;
            
                // Off-site origin is checked only in desktop mode. Integrated mode always takes
                // this branch, even for a document that is not checked out.
                if (nativeDocument.CheckedOut || _appMode == EnumApplicationMode.imOfficeIntegratedMode || (_appMode == EnumApplicationMode.imDesktopMode && MiscUtil.OpenedFromOffSite(wsFile.FullName)))
                {
                    // The checkout path is pointed at the temp file only when the two paths
                    // differ, ignoring case. Only a ".tmp" file records the original path for
                    // restoring later, so a non-.tmp path stays in place afterwards.
                    if (!String.IsNullOrEmpty(strTempFile) && String.Compare(nativeDocument.CheckoutPath, strTempFile, StringComparison.OrdinalIgnoreCase /*File.Paths are not case sensitive*/) != 0)
                    {
                        if (String.Compare(Path.GetExtension(strTempFile), ".tmp", true) == 0)
                        {
                            oOrigFileName = nativeDocument.CheckoutPath;
                            bChangedTempFile = true;
                        }
                        nativeDocument.CheckoutPath = strTempFile;
                    }

                    if (IsOperatingInOffice2007OrLater)
                    {
                        // For Office 2007-or-later hosts the document type is re-derived from the
                        // local file's path, for example after a change of format. A null result
                        // keeps the current type.
                        IManDocumentType newDocumentType = nativeDocument.Database.GetDocumentTypeFromPath(wsFile.FullName);
                        if (newDocumentType != null)
                            nativeDocument.Type = newDocumentType;
                    }

                    DispatchWrapper[] dispatchdocs = new DispatchWrapper[1];
                    // DispatchWrapper makes the document go to the COM command as an IDispatch.
                    dispatchdocs[0] = new DispatchWrapper(nativeDocument);

                    ContextItems contextItems = new ContextItems();
                    contextItems.Add("SelectedNRTDocuments", dispatchdocs);
                    dispatchdocs[0] = null;

                    bool applicationType = MiscUtil.IsValidApplication(m_applicationObject, "PowerPoint");
                    // An indexable document always forces autoversion and marks the check-in as a
                    // new version. That sends it into the autoversion branch below.
                    if (nativeDocument.Indexable)
                    {
                        wsFile.ForceAutoversionAfterClose = true;
                        wsFile.NewVersionOrDocument = true;
                    }
                    contextItems.Add("IManExt.CheckinCmd.NoCmdUI", true);
                    contextItems.Add("IManExt.OpenCmd.Integration.ReadOnly", true);
                    contextItems.Add("IManExt.CalledFromIntegration", true);
                    contextItems.Add("IManExt.CheckinCmd.NewVersion", wsFile.NewVersionOrDocument);

                    // in off-Site mode
                    object serverObject = null;
                    if ((serverObject = WSApplication.GetWSApplication().OffSiteDMS) != null)
                        contextItems.Add("OffsiteDMS", serverObject);

                    imCheckinDisposition checkinDisposition = imCheckinDisposition.imCheckinReplaceOriginal;
                    // The autoversion branch runs for hosts matched as "PowerPoint" or when
                    // autoversion is forced. It needs non-empty content, preserve-old-version set
                    // to 1 or version-control info 1, and a file that is not a desktop off-site
                    // file.
                    if (applicationType || wsFile.ForceAutoversionAfterClose)
                    {
                        if (nativeDocument.Size > 0)
                        {
                            if (_miscUtil.GetPreserveOldVersionInfo() == 1/*Projects uses Lifecycle*/ || _miscUtil.GetDocumentVersionControlInfo(nativeDocument) == 1/*GlobalConst.VERSIONEDIT_CATEGORY_NO_EDIT*/)
                            {
                                if (_appMode != EnumApplicationMode.imDesktopMode || !MiscUtil.OpenedFromOffSite(wsFile.FullName))
                                {
                                    string oCheckoutPath = nativeDocument.CheckoutPath;
                                    // A document that is not the latest version cannot be
                                    // replaced, so the check-in disposition changes to saving a
                                    // new document.
                                    if (!nativeDocument.IsLatestVersion)
                                    {
                                        checkinDisposition = imCheckinDisposition.imCheckinSaveAsNewDocument;
                                    }
                                    else if (_miscUtil.IsNewVersionFlagOff(oCheckoutPath) == false)
                                    {
                                        // Autoversion on close applies only when the new-version
                                        // flag is still on and the host reports the file as
                                        // modified. Otherwise the original replace-original
                                        // disposition stays.
                                        if (_miscUtil.IsFileModified(m_applicationObject, oCheckoutPath))
                                        {
                                            if (_miscUtil.GetPreserveOldVersionInfo() == 1/*Projects uses Lifecycle*/ || nativeDocument.Indexable)
                                            {
                                                bool bNoCmdUI = !_miscUtil.ShowProfileforCheckinAsNewVersion();
                                                // Creates a new version. If one is created, it
                                                // copies the current file and its times and links to
                                                // the new location, checks that copy in through a
                                                // recursive call with no temp file and with
                                                // NewVersionOrDocument false, then releases the
                                                // original checkout through FileClose. The method
                                                // then returns true, whether or not a version was
                                                // created.
                                                string oNewFileName = SaveAsNewVersionDocument(oCheckoutPath, bNoCmdUI, wsFile.ForceAutoversionAfterClose, ref Cancel);
                                                if (!String.IsNullOrEmpty(oNewFileName))
                                                {
                                                    File.Copy(oCheckoutPath, oNewFileName, true);
                                                    File.SetCreationTime(oNewFileName, File.GetCreationTime(oCheckoutPath));
                                                    File.SetLastWriteTime(oNewFileName, File.GetLastWriteTime(oCheckoutPath));
                                                    CopyOLELinksIntoProfile(oCheckoutPath, oNewFileName);

                                                    IWSFile newWSFile = new WSFile();
                                                    newWSFile.FullName = oNewFileName;
                                                    newWSFile.NewVersionOrDocument = false;
                                                    //Check in the duplicated file first to keep same version number
                                                    CheckinAsReplaceOriginal(ref newWSFile, string.Empty, ref Cancel);
                                                    FileClose(oCheckoutPath, true, true /*newVersionOrDocument*/);       // release check out on autosave close
                                                }
                                                else if (applicationType & Cancel == true)
                                                {
                                                    // When the new-version step is cancelled in a host
                                                    // matched as "PowerPoint", the checkout file is
                                                    // reopened through ShellExecute.
                                                    NativeMethods.ShellExecute(new IntPtr(0), "open", oCheckoutPath, null, null, NativeMethods.ShowCommands.SW_SHOWNORMAL);
                                                }
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    contextItems.Add("IManExt.CheckinCmd.CheckInDisposition", checkinDisposition);
                    contextItems.Add("IManExt.CheckinCmd.CheckInOption", this.FileCheckinOption);

                    CustomizedCommand customizedCommand = new CustomizedCommand();
                    // A customized check-in command takes precedence. Otherwise integrated mode
                    // and off-site desktop files use the off-site command, indexable documents the
                    // non-integrated command, and the rest the plain command.
                    ICommand checkinCommand = customizedCommand.GetCheckinCommand(_appMode == EnumApplicationMode.imDesktopMode ? true : false) as ICommand;
                    bool offSiteMode = false ;
                    if (checkinCommand == null)
                    {
                        // offSiteMode is assigned only when the desktop half of the condition is
                        // evaluated. In integrated mode || short-circuits, so offSiteMode stays
                        // false.
                        if (_appMode == EnumApplicationMode.imOfficeIntegratedMode || ( _appMode == EnumApplicationMode.imDesktopMode && (offSiteMode = MiscUtil.OpenedFromOffSite(wsFile.FullName)) == true))
                            checkinCommand = new Com.Jaldenex.Worksite.iManExt2.OffSiteCheckinCmdClass();
                        else if (nativeDocument.Indexable)
                            checkinCommand = new Com.Jaldenex.Worksite.iManExt3.NonIntegratedCheckInCmdClass();
                        else
                            checkinCommand = new CheckinCmd();
                    }

                    if (checkinCommand == null)
                    {
                        if (bChangedTempFile)
                        {
                            if (nativeDocument.CheckedOut)
                                nativeDocument.CheckoutPath = oOrigFileName;
                        }

                        return false;
                    }

                    contextItems.Add("ParentWindow", m_hParentWnd);

                    // With a null destination, SetDestinationObject uses the document's own
                    // session and may add the folder the document was last saved to.
                    SetDestinationObject(null, nativeDocument as NRTDocument, ref contextItems);

                    // Local links are removed from the profile only when the host is matched as
                    // "PowerPoint", OLE linking is enabled and the host application is not
                    // visible.
                    if (applicationType && _miscUtil.IsOLELinkingEnabled() && !_miscUtil.IsApplicationVisible(m_applicationObject)/* Word Background Print */)
                    {
                        _miscUtil.RemoveLocalLinksFromPrfFile(wsFile.FullName);
                    }

                    if (_appMode == EnumApplicationMode.imDesktopMode)
                    {
                        INRTSession session = nativeDocument.Database.Session as INRTSession;
                        INRTSession[] sessions = new INRTSession[1];
                        sessions[0] = session;
                        SetContextItem(contextItems, "SelectedNRTSessions", sessions);
                    }

                    checkinCommand.Initialize(contextItems);
                    MiscUtil.EnableOfficeWindows(false);
                    try
                    {
                        checkinCommand.Execute();
                        // The document type is updated from the cached conversion result while
                        // windows are still disabled, right after the command has run.
                        UpdateDocumentTypeToMatchConvertedFileFormat(nativeDocument);
                    }
                    finally
                    {
                        MiscUtil.EnableOfficeWindows(true);
                    }

                    // For an ordinary desktop check-in that leaves the document checked out, the
                    // temp path is undone first. A host matched as "PowerPoint" with an indexable
                    // document gets a notice and falls through to the final return true. Every
                    // other case returns the command's "IManExt.Refresh" value, and unboxing
                    // throws if that item is missing.
                    if (_appMode != EnumApplicationMode.imOfficeIntegratedMode && !offSiteMode && nativeDocument.CheckedOut )
                    {
                        if (bChangedTempFile)
                        {
                            nativeDocument.CheckoutPath = oOrigFileName;
                        }

                        if (MiscUtil.IsValidApplication(m_applicationObject, "PowerPoint") && nativeDocument.Indexable)
                        {
                            MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_CANCELLEDPOWERPOINTCHECKIN.Replace("\\n", System.Environment.NewLine) , Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            return (bool)GetContextValue(contextItems, "IManExt.Refresh");
                        }
                    }
                }

                // This restore covers the paths that skip the return above. It applies only while
                // the document is still checked out.
                if (bChangedTempFile)
                {
                    if (nativeDocument.CheckedOut)
                        nativeDocument.CheckoutPath = oOrigFileName;
                }

                return true;
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_CHECKINREPLACEORIGINAL.Replace("%1", wsFile.FullName) + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the profile file, assigns the mapped type and saves the profile back to the file.
        /// </summary>
        protected virtual void PortableUpdateDocumentType(string fileName)
        {
            if (File.Exists(fileName))
            {
                string[] matchingSaveAsExtensions = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false);
                string strAppType = "";
                if (matchingSaveAsExtensions != null)
                    strAppType = matchingSaveAsExtensions[m_SaveAsTypesIndex];

                if (!String.IsNullOrEmpty(strAppType))
                {
                    ExProfileClass exProfile = new ExProfileClass();
                    exProfile.LoadFromFile(fileName, false);

                    string oldAppType = exProfile.Type;
                    exProfile.Type = strAppType;
                    exProfile.Save(false);
                }
            }
        }

        /// <summary>
        /// Releases or checks in a local file by running a WSFilehandler configured as a check-in
        /// attempt. It copies this command's mode, host, cache, options and format settings into
        /// the handler. UndoCheckout controls whether the checkout is dropped, and the handler's
        /// out flag is not used.
        /// </summary>
        protected virtual void FileClose(string strCheckoutPath, bool UndoCheckout, bool newVersionOrDocument)
        {
            bool newHandlerNotNeeded = false ;

            //close the document
            WSFilehandler objWSFilehandler = new WSFilehandler();
            WSFile checkinFile = new WSFile();
            checkinFile.FullName = strCheckoutPath;
            // The read-only state comes from the file on disk at the moment of the call, not from
            // any cached value.
            checkinFile.ReadOnly = _fileUtil.IsReadOnly(strCheckoutPath);
            checkinFile.UndoCheckout = UndoCheckout ;
            checkinFile.NewVersionOrDocument = newVersionOrDocument;
            objWSFilehandler.ActiveFile = checkinFile;

            //WSCheckOutAction
            objWSFilehandler.ApplicationMode = _appMode;
            objWSFilehandler.ApplicationName = m_sApplicationName;
            objWSFilehandler.ParentWindowHandle = m_hParentWnd;
            objWSFilehandler.ApplicationObject = m_applicationObject;
            objWSFilehandler.AttemptFileOperation = EnumAttemptFileOperation.imEnumAttemptCheckin;

            //WSFileOpenOptions
            objWSFilehandler.FileCheckinOption = EnumCheckinOption.imEnumCheckinNone;

            //WSNativeFormatSaveAsSelectionOptions
            objWSFilehandler.NativeSaveAsTypes = m_saveAsTypes;
            objWSFilehandler.EnableNativeSaveAsTypeSelection = m_bEnableSaveAsType;
            objWSFilehandler.NativeSaveAsTypeIndex = m_SaveAsTypesIndex;

            // WSOptions
            objWSFilehandler.WSCache = m_oWSCache;
            objWSFilehandler.WSOptions = _wsOptions;
            objWSFilehandler.StatusChanged = m_bStatusChanged;
            objWSFilehandler.Execute(ref newHandlerNotNeeded);
        }

        /// <summary>
        /// Creates a new version for the file at strCheckoutPath and returns the new local path, or
        /// "" when none was created. bNoUI is not passed on, because SaveVersionWithCommand reads
        /// the show-profile setting itself, and p sets autoversion-after-close.
        /// </summary>
        protected virtual string SaveAsNewVersionDocument(String strCheckoutPath, bool bNoUI, bool p, ref bool Cancel)
        {
            IWSFile wsFile = new WSFile();
            wsFile.FullName = strCheckoutPath;
            wsFile.ForceAutoversionAfterClose = p;
            if (SaveVersionWithCommand(ref wsFile, p, string.Empty, ref Cancel))
                return wsFile.FullName;

            return string.Empty;
        }

        /// <summary>
        /// Copies three kinds of link from the source profile to the destination one: committed
        /// links, uncommitted links and local links. Each kind is read by a 1-based index from 1 to
        /// its count, and a count of zero or a failed count skips that kind. Exceptions are
        /// published with the method name and otherwise ignored, so a partial copy is possible.
        /// </summary>
        protected virtual void CopyOLELinksIntoProfile(string strSourceFile, string strDestinationFile)
        {
            try
            {
                LinkProfileManager csServerPrfMgr = new LinkProfileManager();

                int numLinks = 0;

                if (csServerPrfMgr.GetLinkCount(strSourceFile, out numLinks) && numLinks > 0)
                {
                    string sDocPath;
                    string sDocExt;
                    bool bReadOnly;
                    for (int i = 1; i <= numLinks; i++)
                    {
                        csServerPrfMgr.GetLink(i, strSourceFile, out sDocPath, out sDocExt, out bReadOnly);
                        csServerPrfMgr.AddLink(strDestinationFile, sDocExt, sDocPath, bReadOnly);
                    }
                }

                int numUncommittedLinks = 0;

                if (csServerPrfMgr.GetUncommittedLinkCount(strSourceFile, out numUncommittedLinks) && numUncommittedLinks > 0)
                {
                    string sDocPath;
                    string sDocExt;
                    bool bReadOnly;
                    for (int i = 1; i <= numUncommittedLinks; i++)
                    {
                        csServerPrfMgr.GetUncommittedLink(i, strSourceFile, out sDocPath, out sDocExt, out bReadOnly);
                        csServerPrfMgr.AddUncommittedLink(strDestinationFile, sDocExt, sDocPath, bReadOnly);
                    }
                }

                LocalLinkProfileManager localLinkPrfMgr = new LocalLinkProfileManager();

                int numLocalLinks = 0;
                if (localLinkPrfMgr.GetLinkCount(strSourceFile, out numLocalLinks) && numLocalLinks > 0)
                {
                    string sDocExt;
                    bool bReadOnly;
                    for (int i = 1; i <= numLocalLinks; i++)
                    {
                        localLinkPrfMgr.GetLink(i, strSourceFile, out sDocExt, out bReadOnly);
                        localLinkPrfMgr.AddLink(strDestinationFile, sDocExt, bReadOnly);
                    }
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc, "CopyOLELinksIntoProfile");
            }
        }

        /// <summary>
        /// Reads the document type cached for this document's ObjectID after a format conversion.
        /// If that type differs from the current type name, it removes the cache entry and then
        /// updates the document's type attribute on the server. With no cached type, nothing
        /// changes.
        /// </summary>
        protected virtual void UpdateDocumentTypeToMatchConvertedFileFormat(Com.Jaldenex.WorkSite.weldaVo.IManDocument imanDoc)
        {
            Object newWorkSiteDocumentTypeAfterConvertion = m_oWSCache.ItemByName(imanDoc.ObjectID, "NewWorkSiteDocumentTypeAfterConvertion");

            if (newWorkSiteDocumentTypeAfterConvertion != null)
            {
                string strNewAppName = newWorkSiteDocumentTypeAfterConvertion.ToString();
                // CompareTo is a culture-sensitive comparison, and a result of 0 means the type
                // already matches, so nothing is changed.
                if (strNewAppName != null && strNewAppName.CompareTo(imanDoc.Type.Name) != 0)
                {
                    //Remove cached version
                    m_oWSCache.RemoveProtectedObjectByName(imanDoc.ObjectID, "NewWorkSiteDocumentTypeAfterConvertion");

                    //Change the document type
                    imanDoc.SetAttributeByID(imProfileAttributeID.imAttrType, strNewAppName);
                    imanDoc.Update();
                }
            }            
        }

        #endregion

        #region New document and version support

        /// <summary>
        /// Staged save-as-new, for desktop mode with enhanced save only. It creates the document
        /// through the file-save command without checking content in, storing the document in
        /// m_virtualDocument and its planned local path in m_wsNewFile. CheckinNewDocument later
        /// commits the content. A null file sets Cancel, and an empty Path returns false.
        /// </summary>
        public virtual bool GetFilePathForNewDocument(ref bool Cancel)
        {
            if (m_wsFile == null)
                return false;

            if ((this._appMode != Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.imDesktopMode))
                return false;

            if (WSApplication.GetWSApplication().EnhancedApplicationIntegrationSave == false)
                return false;

            FileSaveDisposition = EnumCheckinDisposition.imEnumCheckinSaveAsNew;
            m_wsNewFile = null;
            m_virtualDocument = null;
            EnhancedSaveAsNewManageDocument2(out m_wsNewFile, ref m_virtualDocument);
            if (m_wsNewFile == null)
            {
                Cancel = true;
                return false;
            }

            if (!String.IsNullOrEmpty(m_wsNewFile.Path))
                return true;
                        
            return false;
        }

        /// <summary>
        /// Runs the same file-save command setup as EnhancedSaveAsNewManageDocument, but it always
        /// builds the result path itself under the portable directory and returns the created
        /// document through newDocument. Every exception is swallowed. When one occurs, wsFile can
        /// stay null even though newDocument was already set.
        /// </summary>
        protected virtual void EnhancedSaveAsNewManageDocument2(out IWSFile wsFile, ref IManDocument newDocument)
        {
            wsFile = null;

            try
            {
                ContextItems contextItems = new ContextItems();

                SetContextItem(contextItems, "ParentWindow", m_hParentWnd);

                SetContextItem(contextItems, "NRTDMS", (NRTDMS)WSApplication.GetWSApplication().DMS);
                SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesArray, m_saveAsTypes);

                String[] typesContainingExtWildCards = _miscUtil.GetNewTypeList(m_saveAsTypeExtensions);
                SetContextItem(contextItems, "IManExt2.FileSaveCmd.ApplicationTypesArray", typesContainingExtWildCards);

                SetContextItem(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex, m_SaveAsTypesIndex);
                SetContextItem(contextItems, "Office.Document", m_wsFile.Object);

                bool bNoZeroByteCreation = (_appMode == EnumApplicationMode.imDesktopMode && _miscUtil.GetNoZeroByteCreation(_wsOptions) == true);

                // The no-zero-byte item is added only when it is true, so the command's default
                // applies otherwise.
                if (bNoZeroByteCreation)
                {
                    SetContextItem(contextItems, "IManExt.NoZeroByteCreation", bNoZeroByteCreation);
                }

                CustomizedCommand customizedCommand = new CustomizedCommand();
                ICommand fileSaveCommand = (ICommand)customizedCommand.GetEnhancedFileSaveCommand();

                if (fileSaveCommand == null)
                {
                    fileSaveCommand = new IManFileSaveCmd();
                }

                String strAppType = _miscUtil.GetApplicationType(m_applicationObject);
                if (!String.IsNullOrEmpty(strAppType))
                    SetContextItem(contextItems, "IManExt.Import.DocType", strAppType);

                NRTDocument workSiteDoc = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName);
                if (workSiteDoc != null)
                {
                    SetContextItem(contextItems, "IManExt.Import.OriginalDocument", workSiteDoc);
                    String strLocation = _miscUtil.GetLocationFromProfile(m_wsFile.FullName);
                }
                else
                {
                    SetContextItem(contextItems, "IManExt.Import.DocDescription", m_wsFile.DefaultDescription);
                }
                fileSaveCommand.Initialize(contextItems);

                (m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility).FireOnIManFileSave(fileSaveCommand);

                fileSaveCommand.Execute();

                try
                {
                    // A missing imported document (the lookup throws) leaves newDocument null, and
                    // then no local file description is built.
                    newDocument = (IManDocument)contextItems.Item(WSContextItems.g_bstrImportedDocument);
                }
                catch
                {
                    newDocument = null;
                }

                List<int> lstFailedSaveIndexes = new List<int>();
                try
                {
                    int[] failedSaveIndexes = (int[])contextItems.Item("IManExt.SaveAsOptionCmd.FailedSaveIndexes");
                    if (failedSaveIndexes != null)
                        lstFailedSaveIndexes.AddRange(failedSaveIndexes);
                }
                catch
                {
                }

                if (newDocument != null)
                {
                    String checkedOutDocumentOrgID = m_wsFile.FullName; 

                    wsFile = new WSFile();
                    wsFile.SelectedFileTypeIndex = (int)contextItems.Item(WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesIndex);
                    wsFile.FileType = (string)contextItems.Item(WSContextItems.g_bstrSaveAsOptionCmdSaveAsTypesString);
                    String oEnhancedIModifiedFileName;
                    String oDirPortable = MiscUtil.GetPortableDirectory();

                    string relativePath = string.Format(@"{0}\{1}\{2}_{3}.{4}", newDocument.Database.Name, newDocument.Database.Session.UserID,
                        newDocument.Number, newDocument.Version, newDocument.Type.ApplicationExtension);

                    oEnhancedIModifiedFileName = Path.Combine(oDirPortable, relativePath);

                    wsFile.FullName = oEnhancedIModifiedFileName;
                    LogHelper.Debug(" CheckoutPath " + oEnhancedIModifiedFileName);
                    _miscUtil.PortableUpdateProfile(newDocument);
                    if ((_miscUtil.GetPreserveOldVersionInfo() == 1/*Project Supports Lifecycle*/))
                    {
                        // With preserve-old-version set to 1 the new-version flag is turned off
                        // through SetNewVersionFlagOff2, and this happens in every mode.
                        _miscUtil.SetNewVersionFlagOff2(wsFile.FullName, true/*force on preserve version*/);
                    }
                    string newLocation = ((Object)contextItems.Item("IManExt2.DocOpenLocation")).ToString();
                    _miscUtil.PutLocationInProfile(wsFile.FullName, newLocation);

                    string[] linkInfo = null;
                    _miscUtil.ExtractLinksInfoFromPrfFile(checkedOutDocumentOrgID, ref linkInfo);

                    if (linkInfo != null)
                    {
                        _miscUtil.WriteLinksInfoToPrfFile(oEnhancedIModifiedFileName, linkInfo);
                    }

                    if ( typesContainingExtWildCards != null && wsFile.SelectedFileTypeIndex <= typesContainingExtWildCards.GetUpperBound(0) && String.IsNullOrEmpty(typesContainingExtWildCards[wsFile.SelectedFileTypeIndex]))
                    {
                        lstFailedSaveIndexes.Add(wsFile.SelectedFileTypeIndex);
                    }
                }

                // Failed format indexes update the type map here without the global
                // application-mode check used in EnhancedSaveAsNewManageDocument.
                if (lstFailedSaveIndexes != null && lstFailedSaveIndexes.Count != 0)
                    UpdateTypeMapOptions(lstFailedSaveIndexes);
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Commits the content staged by GetFilePathForNewDocument. It needs m_wsFile, m_wsNewFile
        /// and m_virtualDocument to be set, and the staged file to exist. A virtual document is
        /// created by checking in the file (into its target folder when one exists). A non-virtual
        /// document is overwritten. Pre-commit and post-commit events surround the commit.
        /// </summary>
        public virtual bool CheckinNewDocument(ref bool Cancel)
        {
            if (m_wsFile == null || m_wsNewFile == null)
                return false;

            if (m_virtualDocument == null)
                return false;

            string strCheckInPath = m_wsNewFile.FullName;

            if (!File.Exists(strCheckInPath))
            {
                _logEvent.LogInformationEvent(strCheckInPath + " does not exist on the local machine.");
                return false;
            }

            String sTempFile = null;

            // A locked file is copied to a ".tmp" file next to it, and the check-in reads that
            // copy. The checkout path is pointed back at the real file afterwards.
            if (_fileUtil.IsFileInUse(strCheckInPath))
            {
                sTempFile = strCheckInPath.Substring(0, strCheckInPath.LastIndexOf("."));
                sTempFile += ".tmp";

                File.Copy(strCheckInPath, sTempFile, true);
                File.SetCreationTime(sTempFile, File.GetCreationTime(strCheckInPath));
                File.SetLastWriteTime(sTempFile, File.GetLastWriteTime(strCheckInPath));
            }
            else
            {
                sTempFile = strCheckInPath;
            }

            IManDocument newDocument = null;

            try
            {
                brameZaensibility weldaVoAddins = m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility;
                IManVirtualDocument virtualDocument = m_virtualDocument as IManVirtualDocument;

                if (virtualDocument != null && virtualDocument.IsVirtualDoc)
                {
                    object newDocumentCopy = m_virtualDocument;
                    // The event receives the staged document and the field is reassigned from the
                    // same local variable afterwards. Any change the event makes to the document's
                    // properties therefore goes into the commit.
                    weldaVoAddins.FireNewDocumentPreCommit(this, newDocumentCopy);
                    m_virtualDocument = (IManDocument)newDocumentCopy;

                    IManFolder targetFolder = virtualDocument.TargetFolder;
                    // With a target folder, the folder-aware check-in reports an explicit result.
                    // A null result or Succeeded false logs number, version and folder and returns
                    // false.
                    if (targetFolder != null)
                    {
                        IManDocument3 weldavoDoc3 = (object)m_virtualDocument as IManDocument3;
                        var checkinResult = weldavoDoc3.CheckInExToFolderAsNewDocumentWithResults(
                            sTempFile, imCheckinOptions.imCheckinKeepCheckedOut, targetFolder,
                            imHistEvent.imHistEvCreateDocPrivate, MiscUtil.GetStaticApplicationName(m_applicationObject),
                            virtualDocument.CheckInCommentLocal, _miscUtil.GetMyComputerName());
                        if (checkinResult == null || !checkinResult.Succeeded)
                        {
                            LogHelper.Error(string.Format("Failed to check in new document {0}_{1} into {2}", m_virtualDocument.Number, m_virtualDocument.Version, targetFolder.ObjectID));
                            LogHelper.Error(checkinResult == null ? "unknown reason" : checkinResult.ErrorMessage);
                            return false;
                        }
                        newDocument = weldavoDoc3 as IManDocument;
                    }
                    else
                    {
                        object oError = null;
                        // Without a target folder the document is checked in as a new document. A
                        // null return is logged with the database ID and counts as failure.
                        newDocument = m_virtualDocument.CheckInEx(sTempFile, imCheckinDisposition.imCheckinSaveAsNewDocument,
                            imCheckinOptions.imCheckinKeepCheckedOut, imHistEvent.imHistEvCreateDocPrivate,
                            MiscUtil.GetStaticApplicationName(m_applicationObject), virtualDocument.CheckInCommentLocal,
                            _miscUtil.GetMyComputerName(), ref oError);
                        if (newDocument == null)
                        {
                            LogHelper.Error(string.Format("Failed to check in new document {0}_{1} into {2}", m_virtualDocument.Number, m_virtualDocument.Version, m_virtualDocument.Database.ObjectID));
                            return false;
                        }
                    }

                    _miscUtil.PortableUpdateProfile(m_virtualDocument);
                    weldaVoAddins.FireNewDocumentPostCommit(this, newDocument);
                }
                else
                {
                    // A document that is not virtual already exists, so its content is overwritten
                    // with an empty comment. The pre-commit event still fires, but the post-commit
                    // event does not.
                    object newDocumentCopy = m_virtualDocument;
                    weldaVoAddins.FireNewDocumentPreCommit(this, newDocumentCopy);
                    m_virtualDocument = (IManDocument)newDocumentCopy;

                    object oError = null;
                    newDocument = m_virtualDocument.CheckInEx(sTempFile, imCheckinDisposition.imCheckinOverwriteOriginal, 
                        imCheckinOptions.imCheckinKeepCheckedOut, imHistEvent.imHistEvCheckInNew, MiscUtil.GetStaticApplicationName(m_applicationObject), 
                        "", _miscUtil.GetMyComputerName(), ref oError);
                    if (newDocument == null)
                    {
                        return false;
                    }
                }

                // Rename checkout path back to original file name
                if (String.Compare(strCheckInPath, sTempFile, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    // When the check-in read a ".tmp" copy, the document's checkout path is set
                    // back to the real file name.
                    m_virtualDocument.CheckoutPath = strCheckInPath;
                }

                if ((_miscUtil.GetPreserveOldVersionInfo() == 1/*preserve version information*/) && (_appMode == EnumApplicationMode.imDesktopMode))
                {
                    _miscUtil.SetNewVersionFlagOff(strCheckInPath, true, true);// set flag off for new PRF
                    _miscUtil.SetNewVersionFlagOff(m_wsFile.FullName, false, true);
                }

                // Clearing the staged document means a second CheckinNewDocument call returns
                // false instead of committing twice.
                m_virtualDocument = null;
                return true;
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
            }

            return false;
        }

        /// <summary>
        /// Like GetSaveAsOption, but the early save-as-new rule needs only a non-managed or
        /// read-only file and disallowed new-document versions. It ignores the cached document ID,
        /// enhanced save and mode, and it opens the dialog only while the disposition is still
        /// "cancelled".
        /// </summary>
        public virtual EnumCheckinDisposition GetDocumentSaveAsOption(ref bool Cancel)
        {
            EnumCheckinDisposition retEnum = FileSaveDisposition;
            if (_fileUtil.IsWorkSiteDocument(m_wsFile.FullName) == false || m_wsFile.ReadOnly == true)
            {
                //Save As/+ New should be the default always when merely performing a save operation on a non ws Nrl or a read only document
                //when Never Create a New Version is on, instead of saving as a new nrl
                if (_miscUtil.AllowSaveNewDocumentsAsNewVersions() == false)
                {
                    retEnum = EnumCheckinDisposition.imEnumCheckinSaveAsNew;
                    return retEnum;
                }
            }

            if (FileSaveDisposition == EnumCheckinDisposition.imEnumCheckinCancelled)
            {
                CheckinDisposition saveAsOption = ShowSaveAsOption(m_oWSCache, m_wsFile.FullName, m_wsFile.ReadOnly, ref Cancel);
                if (Cancel == true)
                    return FileSaveDisposition;
                if (saveAsOption == CheckinDisposition.imCheckinSaveAsNewDocument)
                {
                    retEnum = EnumCheckinDisposition.imEnumCheckinSaveAsNew;
                }
                else if (saveAsOption == CheckinDisposition.imCheckinSaveAsNewVersion)
                {
                    retEnum = EnumCheckinDisposition.imEnumCheckinSaveAsVersion;
                }
                else if (saveAsOption == CheckinDisposition.imCheckinReplaceOriginal)
                {
                    retEnum = EnumCheckinDisposition.imEnumCheckinReplaceOriginal;
                }
            }
            return retEnum;
        }


        /// <summary>
        /// Replace-original without the autoversion logic. It runs in desktop mode only, for a
        /// writable, checked-out, non-indexable document whose local file exists, and otherwise
        /// returns false. A locked file is checked in through a ".tmp" copy, and the checkout path
        /// is restored afterwards. Exceptions are shown and return false.
        /// </summary>
        public virtual bool CheckinReplaceOriginal(ref bool Cancel)
        {
            try
            {
                if (m_wsFile.ReadOnly == true)
                {
                    return false; // cannot check in read only document
                }

                IManDocument nativeDocument = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName) as IManDocument;

                if (nativeDocument == null)
                {
                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MSG_INFO12.Replace("%1", m_wsFile.FullName).Replace("\\n\\n", System.Environment.NewLine), Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (!File.Exists(m_wsFile.FullName))
                {
                    return false;
                }

                bool bChangedTempFile = false;
                string oOrigFileName = null;

                // This should be run for Desktop only.
                if (_appMode != EnumApplicationMode.imDesktopMode)
                {
                    return false;
                }

                if (!nativeDocument.CheckedOut)
                    return false;
                else if (nativeDocument.Indexable)
                    return false;

                String strNewFileName = null;
                // Same temp-copy rule as Execute: "name.ext" becomes "name.tmp", so the path must
                // contain a dot.
                if (_fileUtil.IsFileInUse(m_wsFile.FullName))
                {
                    strNewFileName = m_wsFile.FullName.Substring(0, m_wsFile.FullName.LastIndexOf("."));
                    strNewFileName += ".tmp";
                    File.Copy(m_wsFile.FullName, strNewFileName, true);
                    File.SetCreationTime(strNewFileName, File.GetCreationTime(m_wsFile.FullName));
                    File.SetLastWriteTime(strNewFileName, File.GetLastWriteTime(m_wsFile.FullName));
                }
                else
                {
                    strNewFileName = m_wsFile.FullName;
                }

                if (String.Compare(nativeDocument.CheckoutPath, strNewFileName, StringComparison.OrdinalIgnoreCase /*File.Paths are not case sensitive*/) != 0)
                {
                    if (String.Compare(Path.GetExtension(strNewFileName), ".tmp", true) == 0)
                    {
                        oOrigFileName = nativeDocument.CheckoutPath;
                        bChangedTempFile = true;
                    }
                    nativeDocument.CheckoutPath = strNewFileName;
                }

                DispatchWrapper[] dispatchdocs = new DispatchWrapper[1];
                dispatchdocs[0] = new DispatchWrapper(nativeDocument);

                ContextItems contextItems = new ContextItems();
                contextItems.Add("SelectedNRTDocuments", dispatchdocs);
                dispatchdocs[0] = null;

                contextItems.Add("IManExt.CheckinCmd.NoCmdUI", true);
                contextItems.Add("IManExt.OpenCmd.Integration.ReadOnly", true);
                contextItems.Add("IManExt.CalledFromIntegration", true);
                contextItems.Add("IManExt.CheckinCmd.NewVersion", m_wsFile.NewVersionOrDocument);
                contextItems.Add("IManExt.CheckinCmd.CheckInDisposition", imCheckinDisposition.imCheckinReplaceOriginal);
                contextItems.Add("IManExt.CheckinCmd.CheckInOption", this.FileCheckinOption);

                CustomizedCommand customizedCommand = new CustomizedCommand();
                ICommand checkinCommand = customizedCommand.GetCheckinCommand(_appMode == EnumApplicationMode.imDesktopMode ? true : false) as ICommand;
                if (checkinCommand == null)
                {
                    checkinCommand = new CheckinCmd();
                }

                if (checkinCommand == null)
                {
                    if (bChangedTempFile)
                    {
                        if (nativeDocument.CheckedOut)
                            nativeDocument.CheckoutPath = oOrigFileName;
                    }

                    return false;
                }

                contextItems.Add("ParentWindow", m_hParentWnd);

                SetDestinationObject(null, nativeDocument as NRTDocument, ref contextItems);

                INRTSession session = nativeDocument.Database.Session as INRTSession;
                INRTSession[] sessions = new INRTSession[1];
                sessions[0] = session;
                SetContextItem(contextItems, "SelectedNRTSessions", sessions);

                checkinCommand.Initialize(contextItems);
                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    checkinCommand.Execute();
                    // The type update runs inside the try block so that windows are re-enabled
                    // only after it has finished.
                    UpdateDocumentTypeToMatchConvertedFileFormat(nativeDocument);
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                if (bChangedTempFile)
                {
                    nativeDocument.CheckoutPath = oOrigFileName;
                }

                return true;
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_CHECKINREPLACEORIGINAL.Replace("%1", m_wsFile.FullName) + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }

            return false;
        }

        /// <summary>
        /// Staged new version, for desktop mode with enhanced save only. The disposition is set to
        /// imEnumCheckinSaveAsNew, m_wsNewFile starts as a copy of the active path, and
        /// SaveVersionWithCommand2 rewrites it to the new version's location. On success the chosen
        /// format is kept for the commit in CheckinNewVersion.
        /// </summary>
        public virtual bool GetFilePathForNewVersion(ref bool Cancel)
        {
            if (m_wsFile == null)
                return false;

            if ((this._appMode != EnumApplicationMode.imDesktopMode))
                return false;

            if (WSApplication.GetWSApplication().EnhancedApplicationIntegrationSave == false)
                return false;

            FileSaveDisposition = EnumCheckinDisposition.imEnumCheckinSaveAsNew;
            m_virtualDocument = null;
            m_wsNewFile = new WSFile();
            m_wsNewFile.FullName = m_wsFile.FullName;

            String[] matchingSaveAsExtensions = _miscUtil.GetTypeExtMap(m_saveAsTypeExtensions, false/*must match all*/);
            // The type index must be in range for the mapped type array.
            String matchedApplicationType = matchingSaveAsExtensions[m_SaveAsTypesIndex];

            if (!SaveVersionWithCommand2(ref m_wsNewFile, false, matchedApplicationType, ref Cancel))
                return false;

            m_SaveAsTypesIndex = m_wsNewFile.SelectedFileTypeIndex;
            m_sFileType = m_wsNewFile.FileType;

            return true;
        }

        /// <summary>
        /// Variant of SaveVersionWithCommand for the staged flow. It rejects an unresolved
        /// document-management file using IsWorkSiteDocument, and it keeps the extension's case in
        /// the virtual path. When no new version comes back, it releases the checkout it made and
        /// sets Cancel. It uses SetNewVersionFlagOff2 and never touches the cached document ID.
        /// </summary>
        protected virtual bool SaveVersionWithCommand2(ref IWSFile wsFile, bool forceAutoversionAfterClose, string matchedApplicationType, ref bool Cancel)
        {
            try
            {
                String documentIDFromPRFFile = _miscUtil.GetDocumentIDFromPRF(wsFile.FullName);

                NRTDocument oNRTDocument = (NRTDocument)_miscUtil.GetObjectByID(m_oWSCache, documentIDFromPRFFile);

                if (oNRTDocument == null && _fileUtil.IsWorkSiteDocument(wsFile.FullName))
                {
                    MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MSG_INFO11, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return false;
                }

                if (oNRTDocument == null)
                {
                    bool bDocumentLocked = false;
                    oNRTDocument = CreateNewVersionFromNewDocument(out bDocumentLocked);
                }

                if (oNRTDocument == null)
                {
                    Cancel = true;
                    return false;
                }

                ContextItems contextItems = new ContextItems();

                CustomizedCommand customizedCommand = new CustomizedCommand();
                ICommand newVersionCommand = (ICommand)customizedCommand.GetNewVersionCommand();

                if (newVersionCommand == null)
                {
                    newVersionCommand = new NewVersionCmd();
                }

                // Unlike SaveVersionWithCommand, the host document and the no-zero-byte flag are
                // both placed in the context before Initialize.
                SetContextItem(contextItems, "Office.Document", wsFile.Object);
                bool bNoZeroByteCreation = (_appMode == EnumApplicationMode.imDesktopMode && _miscUtil.GetNoZeroByteCreation(_wsOptions) == true);
                SetContextItem(contextItems, "IManExt.NoZeroByteCreation", bNoZeroByteCreation);

                newVersionCommand.Initialize(contextItems);
                bool bNoCmdUI = !_miscUtil.ShowProfileforCheckinAsNewVersion();
                SetContextItem(contextItems, "IManExt.NewVersionCmd.NoCmdUI", bNoCmdUI);

                if (forceAutoversionAfterClose == true)
                {
                    SetContextItem(contextItems, "iManO2K.ForceAutoversionAfterClose", forceAutoversionAfterClose);
                }

                (m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility).FireOnCreateNewVersion(newVersionCommand);

                INRTSession session = ((INRTDocument)oNRTDocument).Database.Session;
                INRTSession[] sessions = new INRTSession[1];
                sessions[0] = session;
                SetContextItem(contextItems, "SelectedNRTSessions", sessions);
                SetContextItem(contextItems, "IManExt.NewVersion.Document", oNRTDocument);
                
                if (WSApplication.GetWSApplication().OffSiteDMS != null)
                    SetContextItem(contextItems, "OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS); 
                
                if (!(m_applicationObject is Microsoft.Office.Interop.Word.Application))
                    SetContextItem(contextItems, "ParentWindow", m_hParentWnd);

                if (!String.IsNullOrEmpty(matchedApplicationType))
                    SetContextItem(contextItems, "IManExt.Import.DocType", matchedApplicationType);

                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    newVersionCommand.Execute();
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                NRTDocument newVersionDocument = (NRTDocument)GetContextValue(contextItems, "IManExt.NewVersionCmd.Document");
                if (bNoZeroByteCreation)
                {
                    m_virtualDocument = newVersionDocument as IManDocument;
                }

                string checkedOutDocumentOrgID = string.Empty;

                if (newVersionDocument == null)
                {
                    // A checkout made by the browse dialog is released right away when no version
                    // was created, so it is not left behind.
                    if(m_checkInNecessary)
                    {
                        FileClose(((NRTDocument)oNRTDocument).CheckoutPath, true, true/*newVersionOrDocument*/);
                        m_checkInNecessary = false;
                    }

                    Cancel = true;
                    return false;
                }

                checkedOutDocumentOrgID = wsFile.FullName;

                IManVirtualDocument virtualDocument = m_virtualDocument as IManVirtualDocument;
                // A virtual version gets its path under the portable directory, with the profile
                // updated there. A real version uses the location the command reports.
                if (virtualDocument != null && virtualDocument.IsVirtualDoc)
                {
                    string dirPortable = MiscUtil.GetPortableDirectory();
                    string relativePath = string.Format(@"{0}\{1}\{2}_{3}.{4}", m_virtualDocument.Database.Name, m_virtualDocument.Database.Session.UserID,
                        m_virtualDocument.Number, m_virtualDocument.Version, m_virtualDocument.Type.ApplicationExtension);
                    string checkoutPath = Path.Combine(dirPortable, relativePath);
                    wsFile.FullName = checkoutPath;
                    _miscUtil.PortableUpdateProfile(m_virtualDocument);
                }
                else
                {
                    wsFile.FullName = (string)GetContextValue(contextItems, WSContextItems.g_bstrNewVerFileLocation);
                }

                wsFile.FileType = m_sFileType;
                wsFile.SelectedFileTypeIndex = m_SaveAsTypesIndex;

                string[] linkInfo = null;
                _miscUtil.ExtractLinksInfoFromPrfFile(checkedOutDocumentOrgID, ref linkInfo);

                if (linkInfo != null)
                {
                    _miscUtil.WriteLinksInfoToPrfFile(wsFile.FullName, linkInfo);
                }

                if (_miscUtil.GetPreserveOldVersionInfo() == 1/*preserve version information*/)
                {
                    _miscUtil.SetNewVersionFlagOff2(wsFile.FullName, true/*force on preserve version*/);
                }

                //if virtual document and CheckinNewVersion then need to save newVersionDocument off to check in
                if (m_checkInNecessary & bNoZeroByteCreation)
                {
                    // The checkout is released only after the virtual version is committed, so its
                    // path is kept for CheckinNewVersion.
                    m_docToReleaseAfterCreateNewVersion = ((NRTDocument)oNRTDocument).CheckoutPath;
                }

                return true;
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.ERROR_DOCNEWVERSION + System.Environment.NewLine, exc.GetType().ToString() + System.Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
            return false;
        }


        /// <summary>
        /// Commits the version staged by GetFilePathForNewVersion. A virtual document is checked in
        /// as a version and its profile is updated from the result. A non-virtual one is
        /// overwritten. It then releases the checkout recorded in
        /// m_docToReleaseAfterCreateNewVersion when m_checkInNecessary is set. m_virtualDocument is
        /// not cleared here.
        /// </summary>
        public virtual bool CheckinNewVersion(ref bool Cancel)
        {
            if (m_wsFile == null || m_wsNewFile == null)
                return false;

            if (m_virtualDocument == null)
                return false;

            string strCheckInPath = m_wsNewFile.FullName;

            if (!File.Exists(strCheckInPath))
            {
                _logEvent.LogInformationEvent(strCheckInPath + " does not exist on the local machine.");
                return false;
            }

            string[] linkInfo = null;
            _miscUtil.ExtractLinksInfoFromPrfFile(m_wsFile.FullName, ref linkInfo);

            String sTempFile = null;

            if (_fileUtil.IsFileInUse(strCheckInPath))
            {
                sTempFile = strCheckInPath.Substring(0, strCheckInPath.LastIndexOf("."));
                sTempFile += ".tmp";

                File.Copy(strCheckInPath, sTempFile, true);
                File.SetCreationTime(sTempFile, File.GetCreationTime(strCheckInPath));
                File.SetLastWriteTime(sTempFile, File.GetLastWriteTime(strCheckInPath));
            }
            else
            {
                sTempFile = strCheckInPath;
            }

            try
            {
                brameZaensibility weldaVoAddins = m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility;
                IManVirtualDocument virtualDocument = m_virtualDocument as IManVirtualDocument;

                if (virtualDocument != null && virtualDocument.IsVirtualDoc)
                {
                    object newDocumentCopy = m_virtualDocument;
                    weldaVoAddins.FireNewVersionPreCommit(this, newDocumentCopy);
                    m_virtualDocument = (IManDocument)newDocumentCopy;

                    object oError = null;
                    // A null result from CheckInEx is logged with number, version and database ID
                    // and returns false. The temp file and the recorded checkout stay as they are.
                    IManDocument checkInResults = m_virtualDocument.CheckInEx(sTempFile, imCheckinDisposition.imCheckinSaveAsVersion, 
                        imCheckinOptions.imCheckinKeepCheckedOut, imHistEvent.imHistEvNewVersion, MiscUtil.GetStaticApplicationName(m_applicationObject), 
                        "", _miscUtil.GetMyComputerName(), ref oError);
                    if (checkInResults == null)
                    {
                        LogHelper.Error(string.Format("Failed to check in new version {0}_{1} into {2}", m_virtualDocument.Number, m_virtualDocument.Version, m_virtualDocument.Database.ObjectID));
                        return false;
                    }

                    _miscUtil.PortableUpdateProfile(checkInResults);
                    weldaVoAddins.FireNewVersionPostCommit(this, checkInResults);
                }
                else
                {
                    // For a non-virtual document the new-document pre-commit event fires, not the
                    // new-version one, and no post-commit event follows.
                    object newDocumentCopy = m_virtualDocument;
                    weldaVoAddins.FireNewDocumentPreCommit(this, newDocumentCopy);
                    m_virtualDocument = (IManDocument)newDocumentCopy;

                    object oError = null;
                    if (m_virtualDocument.CheckInEx(sTempFile, imCheckinDisposition.imCheckinOverwriteOriginal, 
                            imCheckinOptions.imCheckinKeepCheckedOut, imHistEvent.imHistEvCheckInNew, 
                            MiscUtil.GetStaticApplicationName(m_applicationObject), "",
                            _miscUtil.GetMyComputerName(), ref oError) == null)
                    {
                        return false;
                    }
                }

                if (m_checkInNecessary)
                {
                    // Once the new version is committed, the checkout that the browse dialog made
                    // for it is released and the recorded path is cleared.
                    FileClose(m_docToReleaseAfterCreateNewVersion, true, true/*newVersionOrDocument*/);
                    m_docToReleaseAfterCreateNewVersion = string.Empty;
                    m_checkInNecessary = false;
                }

                // Rename checkout path back to original file name
                if (String.Compare(strCheckInPath, sTempFile, StringComparison.OrdinalIgnoreCase ) != 0)
                {
                    m_virtualDocument.CheckoutPath = strCheckInPath;
                }

                // With preserve-old-version set to 1 in desktop mode, the new-version flag is
                // turned off for both the committed file and the original active file.
                if ((_miscUtil.GetPreserveOldVersionInfo() == 1/*preserve version information*/) && (_appMode == EnumApplicationMode.imDesktopMode))
                {
                    _miscUtil.SetNewVersionFlagOff(strCheckInPath, true, true);// set flag off for new PRF
                    _miscUtil.SetNewVersionFlagOff(m_wsFile.FullName, false, true);
                }

                return true;
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.Io, exc);
            }
            return false;
        }

        #endregion
    }
}
