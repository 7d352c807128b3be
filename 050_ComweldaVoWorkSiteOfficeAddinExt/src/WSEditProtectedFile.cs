/*
 * Decides whether the active file can be opened for editing and, when run, turns it into a list of
 * files for the caller to open. Enabled checks the host application, the active file and the mode
 * in a fixed order. Execute puts the same file through a longer chain of checks before asking
 * MiscUtil for a checked-out copy. The host sets ActiveFile, ApplicationObject, ApplicationMode
 * and ParentWindowHandle before either runs. Execute fills m_aFiles, which SelectedFiles exposes,
 * and may recompute the mode when an OnSnapConnect handler is attached, which changes what Enabled
 * and Visible report afterwards.
 */
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Jaldenex.Worksite.Common;
using iManExt.WorkSite.Interop;
using System;
using System.IO;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class WSEditProtectedFile : IWSFilesHandler
    {
        /// <summary>
        /// Used only by Execute, to test the local path for a WorkSite document and to ask whether
        /// the file is in use before checkout.
        /// </summary>
        private FileUtil _fileUtil = new FileUtil();
        /// <summary>
        /// Used only when the active file's path is missing on disk.
        /// </summary>
        private LogEvent logEvent = new LogEvent();

        #region Constructor & Destructor
        /// <summary>
        /// Starts enabled, with no parent window and mode NONE; the name is whatever ToString()
        /// returns, and every display string starts empty.
        /// </summary>
        public WSEditProtectedFile()
        {
            m_bEnabled = true;
            m_hParentWnd = 0;
            m_bStatusChanged = false;
            _miscUtil = new MiscUtil();
            _appMode = EnumApplicationMode.NONE;
            m_sName = ToString();
            m_sLabel = m_sDescription = "";
            m_sScreentip = "";
            m_sSupertip = "";
        }
        #endregion

        #region IWSBaseInterface Members

        public string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        public string Name { get { return m_sName; } }

        public string Caption
        {
            get { return null; }
        }

        public virtual bool Enabled
        {
            get
            {
                // In Project the stored flag is returned before any file check, so the command can
                // be enabled even with no active file.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project"))
                {
                    return m_bEnabled;
                }

                // From here on an active file is required, and it is dereferenced by the checks
                // below.
                if (m_wsFile == null)
                {
                    return false;
                }

                // A host reporting no opened files disables the command.
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;

                if (m_applicationObject == null)
                {
                    if (m_wsFile == null || m_wsFile.FullName == null)
                    {
                        return false;
                    }
                }

                // Running inside another container disables the command.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                // A missing file disables the command only when Path is non-empty: a file with an
                // empty Path and a FullName absent from disk passes, while the same missing file
                // with a non-empty Path returns false.
                if (m_wsFile.FullName == null || m_wsFile.Name.Length == 0 || (!File.Exists(m_wsFile.FullName) && m_wsFile.Path.Length > 0))
                {
                    return false;
                }
                // BLM mode both disables the command here and hides it through Visible.
                if (_appMode == EnumApplicationMode.BLM)
                {
                    return false;
                }
                return m_bEnabled;
            }
        }

        public string Image { get { return null; } }

        public string Mask { get { return null; } }

        public object ApplicationObject { set { m_applicationObject = value; } }

        public int ParentWindowHandle { set { m_hParentWnd = value; } }

        public bool Visible
        {
            get
            {
                // Hidden only in BLM mode; every other mode, NONE included, shows it.
                if (_appMode == EnumApplicationMode.BLM)
                {
                    return false;
                }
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
                // Also assigned to MiscUtil.WSOptions, which is reached through the type rather
                // than through _miscUtil, so the value is not kept to this handler alone.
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
            get { return m_oWSCache; }
            // The cast throws InvalidCastException for any non-null value that is not a WSCache.
            set { m_oWSCache = (WSCache)value; }
        }

        public string Label { get { return m_sLabel; } }

        public string Description { get { return m_sDescription; } }

        public string Screentip { get { return m_sScreentip; } }

        public string Supertip { get { return m_sSupertip; } }

        /// <summary>
        /// Returns true only when checkout yields an output path; every other exit returns false,
        /// and Cancel is set only when LocalMode has no connection.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            if (m_wsFile == null)
            {
                return false;
            }

            // Reusing and clearing the list makes SelectedFiles show only this run; the null-file
            // return above happens before the clear and leaves the previous list untouched.
            if (m_aFiles == null)
            {
                m_aFiles = new WSFiles();
            }
            else
            {
                m_aFiles.Clear();
            }

            string strFilePath = m_wsFile.FullName;

            if (!File.Exists(strFilePath))
            {
                logEvent.LogInformationEvent(strFilePath + " does not exist on the local machine.");
                return false;
            }

            if (!_fileUtil.IsWorkSiteDocument(strFilePath))
            {
                return false;
            }


            // The mode is recomputed only when a handler is attached, and only after the event is
            // raised; otherwise the value set through ApplicationMode is used as is.
            if (OnSnapConnect != null)
            {
                OnSnapConnect(this, null);
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
            }

            // Only LocalMode and PARALLEL go on to checkout.
            if (_appMode != EnumApplicationMode.LocalMode && _appMode != EnumApplicationMode.PARALLEL)
            {
                return false;
            }

            // This is the only exit that sets Cancel, telling the caller to abandon the operation.
            if (_appMode == EnumApplicationMode.LocalMode && !WSApplication.GetWSApplication().Connected)
            {
                Cancel = true;
                return false;
            }


            IManDocument nrtDoc = MiscUtil.GetDocumentFromFilename(strFilePath) as IManDocument;
            if (nrtDoc == null)
                return false;

            // Refreshed before CheckedOut, Locked and InUseBy are read below.
            nrtDoc.Refresh();

            // A file with changes in the host shows the protected message and stops before any
            // checkout.
            if (_miscUtil.IsFileModified(m_applicationObject, strFilePath))
            {
                MessageBox.Show(LocalizableResources.IDS_PROTECTED_MSG, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (nrtDoc.CheckedOut || nrtDoc.Locked)
            {
                // A document already checked out to the current user ends quietly; for anyone else
                // the warning puts the holder's name in place of "%1".
                if (_miscUtil.CheckedOutToCurrentUser(nrtDoc as NRTDocument))
                    return false;
                String strMsg = "";
                IManUser checkedOutUser = nrtDoc.InUseBy;
                if (checkedOutUser != null)
                    strMsg = LocalizableResources.IDS_PROTECTEDVIEW_WARNING.Replace("%1", checkedOutUser.Name);
                MessageBox.Show(strMsg, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            bool bFileInUse = _fileUtil.IsFileInUse(strFilePath);

            bool bCheckout = false;
            bool bCheckedout = false;

            bool bLocalMode = true;
            IManDocument newDocument;

            // bCheckout is passed by ref and newDocument comes back as an out value; an empty or
            // null path from this call sends control to the read-only fallback below.
            string outFilePath = _miscUtil.CheckoutToPortableDirectory(nrtDoc, ref bCheckout,
                                    out newDocument, null, false, true, bFileInUse, bCheckedout, m_hParentWnd, bLocalMode);

            if (bLocalMode && newDocument != null)
            {
                // This warning about another holder does not stop the method; control still goes
                // on to the output-path check.
                if (newDocument.CheckedOut || newDocument.Locked)
                {
                    if (!_miscUtil.CheckedOutToCurrentUser(newDocument as NRTDocument))
                    {
                        IManUser checkedOutUser = newDocument.InUseBy;
                        if (checkedOutUser != null)
                            MessageBox.Show(LocalizableResources.IDS_PROTECTEDVIEW_WARNING.Replace("%1", checkedOutUser.Name), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            // A non-empty output path is the only success: it becomes the single entry in
            // SelectedFiles.
            if (!string.IsNullOrEmpty(outFilePath))
            {

                WSFile wsOutFile = new WSFile();
                wsOutFile.FullName = outFilePath;
                m_aFiles.Add(wsOutFile);

                return true;
            }

            string strOutLocalPath = strFilePath;
            WSFile wsReadOnlyFile = new WSFile();

            // If the local file is gone, a read-only copy is requested from the portable directory
            // instead.
            if (!File.Exists(strOutLocalPath))
            {
                strOutLocalPath = _miscUtil.GetReadOnlyFileinPortableDirectory(nrtDoc, _miscUtil.DocFolderLocation, bLocalMode);
            }

            wsReadOnlyFile.FullName = strOutLocalPath;
            wsReadOnlyFile.ReadOnly = true;
            // SetAttributes replaces all existing attributes with ReadOnly alone.
            File.SetAttributes(wsReadOnlyFile.FullName, System.IO.FileAttributes.ReadOnly);

            m_aFiles.Add(wsReadOnlyFile);

            // The result is false even though SelectedFiles now holds the read-only entry, so a
            // caller learns of that copy only through SelectedFiles.
            return false;
        }


        public string HelpFile { get { return m_helpFile; } set { m_helpFile = value; } }

        public string HelpID { get { return m_helpID; } set { m_helpID = value; } }

        #endregion

        #region IWSFilesHandler Members

        public IWSFile ActiveFile
        {
            set { m_wsFile = value; }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }

        public IWSFiles SelectedFiles { get { return m_aFiles; } }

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
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private IWSFile m_wsFile;
        private object m_applicationObject;
        private bool m_bEnabled;
        private bool m_bStatusChanged;
        private WSOptions _wsOptions;
        private MiscUtil _miscUtil;
        private EnumApplicationMode _appMode;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private string m_helpFile, m_helpID, m_sApplicationName;
        private string m_sName, m_sLabel, m_sDescription, m_sScreentip, m_sSupertip;
        /// <summary>
        /// Created on the first Execute that gets past the null-file check; until then
        /// SelectedFiles returns null.
        /// </summary>
        private WSFiles m_aFiles;
        #endregion
    }
}
