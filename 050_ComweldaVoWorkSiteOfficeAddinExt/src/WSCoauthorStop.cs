/*
 * Ends co-authoring of the active WorkSite document from inside Word, Excel or PowerPoint. The
 * host first pushes state through the setters (ApplicationObject, ActiveFile, WSCache,
 * ApplicationMode, ParentWindowHandle, WSOptions), then reads Enabled to grey the ribbon button
 * and calls Execute when it is clicked. Execute runs PreconditionCheck, which resolves the
 * document or returns null after a warning. It then calls CoauthorStop, which asks for
 * confirmation, closes the open copy, runs an external co-author check-in command, and reopens the
 * new version in the same host. SetContextItem and GetContextValue wrap the ContextItems bag that
 * carries inputs to that command and reads its output.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Jaldenex.Worksite.Common;

using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;


namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// COM registration: a fixed Guid and ProgId, and no generated class interface, so COM clients
    /// reach the object only through the interfaces it implements. Name is marked as the default
    /// member.
    /// </summary>
    [ComVisible(true)]
    [Guid("1A21352F-7A2D-4835-88CF-3B92DDC40FED")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCoauthorStop")]
    [ClassInterface(ClassInterfaceType.None)]
    [System.Reflection.DefaultMember("Name")]
    public class WSCoauthorStop : IWSFileHandler, IWSBaseInterface, IWSCommandNotifications
    {
        #region >>> Constructor and Destructor <<<

        /// <summary>
        /// Defaults leave the button enabled and visible. The mode starts as NOTSTARTED, which
        /// Enabled accepts, so the button can light up before the host reports a mode.
        /// </summary>
        public WSCoauthorStop()
        {
            m_bEnabled = true;
            m_hParentWnd = 0;
            m_bVisible = true;
            m_sCaption = null;
            m_sImage = null;
            m_sMask = null;
            m_bStatusChanged = false;
            m_bNoCmdUI = false;
            _miscUtil = new MiscUtil();
            _appMode = EnumApplicationMode.NOTSTARTED;

            // ToString is not overridden here, so Name holds the type's full name, for example
            // "Com.weldaVo.WorkSiteOfficeAddinExt.WSCoauthorStop".
            m_sName = ToString();

            // ribbon stuff
            m_sLabel = LocalizableResources.LABEL_COAUTHOR_STOP;
            // The screentip stays empty, while Description and Supertip share one localized
            // string.
            m_sScreentip = "";
            m_sDescription = m_sSupertip = 
                LocalizableResources.SUPERTIP_COAUTHOR_STOP;
        }


        #endregion


        #region >>> Fields <<<      
        /// <summary>
        /// Required by PreconditionCheck and passed to IsCoauthoredByMe. It is set through the
        /// WSCache property, whose cast throws InvalidCastException for any object that is not a
        /// WSCache.
        /// </summary>
        private WSCache m_oWSCache;
        /// <summary>
        /// Window handle handed to the check-in command as "ParentWindow" and to the checkout of
        /// the new version.
        /// </summary>
        private int m_hParentWnd;
        /// <summary>
        /// The active file. Enabled returns false and PreconditionCheck warns when it is null. Its
        /// FullName identifies the co-authored copy, and its Object is cast to the host's document
        /// type when closing.
        /// </summary>
        private IWSFile m_wsFile;
        /// <summary>
        /// Host application object, tested by name to pick the Word, Excel or PowerPoint code paths
        /// and cast to that host's Application when reopening.
        /// </summary>
        private object m_applicationObject;

        /// <summary>
        /// Base enabled flag, returned by Enabled only after every host and document check passes.
        /// Nothing in this class changes it after construction.
        /// </summary>
        private bool m_bEnabled;
        private bool m_bVisible; 
        /// <summary>
        /// Set true after a successful Execute. The host can read and reset it through
        /// StatusChanged.
        /// </summary>
        private bool m_bStatusChanged;
        private string m_sCaption;
        private string m_sImage;
        private string m_sMask;
        private bool m_bNoCmdUI;
        private WSOptions _wsOptions;
        private MiscUtil _miscUtil;
        private EnumApplicationMode _appMode;

        private EnumAttemptFileOperation m_enumAttFileOps;
        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;

        readonly FileUtil _fileUtil = new FileUtil();
        readonly LogEvent _logEvent = new LogEvent();        
        #endregion
        
         
        #region >>> Properties <<<

        public string Name
        {
            get { return m_sName; }
        }

        public string Caption
        {
            get
            {
                return m_sCaption;
            }
        }

        /// <summary>
        /// Each check returns false as soon as it fails, in order: Project or Visio host, no active
        /// file, no open files, document hosted in another container, file not co-authored, and
        /// wrong mode. Only then is m_bEnabled returned.
        /// </summary>
        public bool Enabled
        {
            get
            {
                //
                // disable button if Project or Visio is active
                //
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    return false;
                }

                if (m_wsFile == null)
                {
                    return false;
                }

                // is there any opened files
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                {
                    return false;
                }

                // disable this button if the current document is in Email/Save As Dialog/Open Dialog
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                // FullName is tested for null first, so IsCoauthoredFile is never called with null
                // here.
                if (m_wsFile.FullName == null || !MiscUtil.IsCoauthoredFile(m_wsFile.FullName))
                {
                    return false;
                }

                // Only ONLINE and NOTSTARTED pass; OFFLINE, for example, greys the button.
                // PreconditionCheck is stricter and accepts ONLINE alone, so Execute in NOTSTARTED
                // mode ends with the unreachable-server warning.
                if (_appMode != EnumApplicationMode.ONLINE && _appMode != EnumApplicationMode.NOTSTARTED)
                {
                    return false;
                }

                return m_bEnabled;
            }
        }

        public string Image
        {
            get
            {
                return m_sImage;
            }
        }

        public string Mask
        {
            get
            {
                return m_sMask;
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
                m_hParentWnd = value;
            }
        }

        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
        }

        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            // Writes both the static MiscUtil.WSOptions and the field, so the static MiscUtil
            // helpers see the same options as this instance.
            set { MiscUtil.WSOptions = _wsOptions = value; }
        }

        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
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
                // Stores the cache by casting, so passing any other type throws here instead of
                // later.
                m_oWSCache = (WSCache)value;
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

        // ribbon stuff
        #region >>> Label/Description/Screentip/Supertip <<<

        private string m_sLabel;

        public string Label
        {
            get { return m_sLabel; }
        }

        private string m_sDescription;

        public string Description
        {
            get { return m_sDescription; }
        }

        private string m_sScreentip;

        public string Screentip { get { return m_sScreentip; } }

        private string m_sSupertip;

        public string Supertip { get { return m_sSupertip; } }

        #endregion >>> Label/Description/Screentip/Supertip <<<


        #region Main Method
        /// <summary>
        /// Returns true only when the preconditions pass, the user confirms and CoauthorStop
        /// finishes. Exceptions from either step are logged, shown in a details dialog and turned
        /// into a false return, so none reach the COM caller.
        /// </summary>
        public virtual bool Execute(ref bool Cancel)
        {
            try
            {
                // precondition test
                IManDocument manDoc = PreconditionCheck();
                if (manDoc == null)
                {
                    return false;
                }

                // execute the Co-Authoring Stop command
                CoauthorStop(manDoc, ref Cancel);
                // Cancel is set by CoauthorStop when the user answers No. The method then returns
                // false without marking the status changed.
                if (Cancel)
                {
                    return false;
                }

                // Marks a state change so the host can refresh command states, since the document
                // was closed and replaced.
                m_bStatusChanged = true;

                return true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.Message, exp);
                using (new EnableThemingInScope(true))
                {
                    // The %1 placeholder in the resource text is replaced with the active file's
                    // full path. The details panes show the exception type, its message and the
                    // complete stack trace.
                    WSMessageBox.Show(
                        LocalizableResources.ERROR_COAUTHOR_START.Replace("%1", m_wsFile.FullName) + Environment.NewLine,
                        exp.GetType() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }

            return false;
        }

        #endregion

        #region >>> IWSFile Member <<<

        public IWSFile ActiveFile
        {
            set
            {
                m_wsFile = value;
            }
        }

        #endregion

        #region >>> IWSBaseInterface Member <<<
        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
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
        #endregion

        #region >>> IWSBaseInterface Event Handle <<<
        /// <summary>
        /// Both accessors are empty, so subscribing stores nothing and no handler is ever called
        /// through this event.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add { }

            remove { }
        }

        /// <summary>
        /// Raised by PreconditionCheck with a null EventArgs, once the file is known to be
        /// co-authored and before the mode check.
        /// </summary>
        public event EventHandler OnSnapConnect;

        #endregion



        /// <summary>
        /// check if current document is co-authored by the current user
        /// and WorkSite is running online
        /// </summary>
        /// <returns></returns>
        private IManDocument PreconditionCheck()
        {
            // Stays null on every failed check, and the caller treats null as "stop". A null file,
            // a wrong mode, an unresolved document or a document not co-authored by the user shows
            // a warning box. A missing cache or a file that is not co-authored only writes a debug
            // log.
            IManDocument manDoc = null; // outward

            //
            // add this check for WorkSite handler under DropBox/Share/Box mode
            //
            if (m_wsFile == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT,
                    LocalizableResources._WORKSITE,
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }
            
            //
            // Make sure only co-authored documents are eligible to run this
            //
            if (m_oWSCache == null)
            { 
                LogHelper.Debug("Execute(): return false, reason: wsCache is null");
                return null;
            }

            if (!MiscUtil.IsCoauthoredFile(m_wsFile.FullName))
            {
                LogHelper.Debug("Execute(): return false, reason: not a co-authored document");
                return null;
            }

            // Subscribers are notified before the online test, so they run even when that test
            // then rejects the command.
            if (OnSnapConnect != null)
                OnSnapConnect(this, null);

            //
            // Is WorkSite running in online or offline mode
            //
            if (_appMode != EnumApplicationMode.ONLINE)
            {
                // Any mode other than ONLINE, including NOTSTARTED, stops here with a warning.
                MessageBox.Show(
                        LocalizableResources.IDS_SERVER_UNREACHABLE,
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogHelper.Debug("Execute(): return false, reason: worksite not running in online mode");
                return null;
            }

            //
            // retrieve document info from active file
            //
            try
            {                   
                LogHelper.Debug(string.Format("resolve WorkSite document object from file name {0}", m_wsFile.FullName));
                // Maps the local co-authored file path back to its WorkSite document; a null
                // result means no match was found.
                manDoc = _miscUtil.GetDocumentFromCoauthoredFilename(m_wsFile.FullName);
                if (manDoc == null)
                {
                    MessageBox.Show(
                        LocalizableResources.ERROR_GETDOCFROMID.Replace("%1", m_wsFile.FullName),
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    LogHelper.Debug("Execute(): return false, reason: cannot resolve worksite document");
                    return null;
                }

                //
                // make sure the document is co-authored by current user
                //
                if (!_miscUtil.IsCoauthoredByMe(m_oWSCache, manDoc))
                {
                    // Rejects documents co-authored by someone else, checked against the cached
                    // session data in m_oWSCache.
                    MessageBox.Show(
                        LocalizableResources.ERROR_NOTCOAUTHOREDBYME,
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    LogHelper.Debug("Execute(): return false, reason: document not checked out by me");
                    return null;
                }
            }
            catch (Exception exp)
            {
                // Lookup failures are logged. Because the mode was ONLINE just above, this
                // normally shows the generic warning and returns null. The fall-through to
                // returning manDoc is taken only if _appMode changed during the try.
                LogHelper.PublishException(ExceptionType.Message, exp);

                if (_appMode == EnumApplicationMode.ONLINE)
                {
                    MessageBox.Show(
                        LocalizableResources.IDS_MSG2,
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }

            // Reached with a non-null document only when it was resolved and confirmed as
            // co-authored by the current user.
            return manDoc;
        }
        
        /// <summary>
        /// The steps must run in order: confirm, close the local copy, run the check-in command,
        /// and then open the version it produced. The host type decides both how the document is
        /// closed and how the new file is opened.
        /// </summary>
        private void CoauthorStop(IManDocument manDoc, ref bool Cancel)
        {
            if (DialogResult.No ==
                System.Windows.Forms.MessageBox.Show(
                LocalizableResources.Q_COAUTHOR_CLOSEDOCUMENT,
                LocalizableResources._WORKSITE,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // Tells Execute the user declined, so it returns false without treating this as an
                // error.
                Cancel = true;
                return;
            }

            // Host type is computed once and reused for closing and reopening, so both use the
            // same application.
            bool isWord = MiscUtil.IsValidApplication(m_applicationObject, "Word");
            bool isExcel = MiscUtil.IsValidApplication(m_applicationObject, "Excel");
            bool isPowerPoint = MiscUtil.IsValidApplication(m_applicationObject, "PowerPoint");

            //
            // Close the document
            //
            if (isWord)
            {
                // All three Close arguments are left as Type.Missing, so Word's own defaults
                // govern saving, format and routing.
                Word._Document objOpenDoc = m_wsFile.Object as Word._Document;
                object saveChanges = Type.Missing;
                object originalFormat = Type.Missing;
                object routeDocument = Type.Missing;
                objOpenDoc.Close(ref saveChanges, ref originalFormat, ref routeDocument);
            }
            else if (isExcel)
            {
                // Close is called through _Workbook because Workbook exposes both a Close method
                // and a Close event. The COM reference is then released, since the workbook is no
                // longer used.
                Excel.Workbook xlObj = m_wsFile.Object as Excel.Workbook;
                ((Excel._Workbook)xlObj).Close(Type.Missing, Type.Missing, Type.Missing);
                MiscUtil.ComReleaseStatic(xlObj);                
            }
            else if (isPowerPoint)
            {
                PowerPoint.Presentation obj = m_wsFile.Object as PowerPoint.Presentation;
                // PowerPoint's Close takes no arguments.
                obj.Close();
            }
            else
            {
                // Any other host throws, and Execute catches it and shows the error. By this point
                // the user has already confirmed.
                throw new NotSupportedException();
            }

            //
            // Stop authoring
            //
            ICommand cmd = Activator.CreateInstance(Type.GetTypeFromProgID("IManExtCoAuthor.CoAuthorCheckinCmd")) as ICommand;
            // The check-in command is created from its ProgID. The "as" cast yields null when the
            // object does not implement ICommand, which is reported as not supported.
            if (cmd == null)
            {
                throw new NotSupportedException("failed to create co-authoring stop command");
            }

            // Each named input the check-in command reads is set through SetContextItem, which
            // replaces any earlier value under the same name.
            ContextItems contextItems = new ContextItems();
            SetContextItem(contextItems, "NRTDMS", manDoc.Database.Session.DMS);
            SetContextItem(contextItems, "SelectedIManSession", manDoc.Database.Session);
            SetContextItem(contextItems, "ParentWindow", m_hParentWnd);
            SetContextItem(contextItems, "IManExt.CalledFromIntegration", true);
            SetContextItem(contextItems, "ApplicationName", _miscUtil.GetApplicationName(m_applicationObject));
            SetContextItem(contextItems, "IManExt.PreserveOldVersion", _miscUtil.GetPreserveOldVersionInfo());
            // The off-site DMS entry is added only when the application has one, so the command
            // never receives a null value for it.
            if (WSApplication.GetWSApplication().OffSiteDMS != null)
            {
                SetContextItem(contextItems, "OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
            }

            // The command expects an array of selected documents, here holding just this one. The
            // "as" cast leaves the element null if manDoc is not an NRTDocument.
            NRTDocument[] docs = new NRTDocument[1];
            docs[0] = manDoc as NRTDocument;
            SetContextItem(contextItems, "SelectedNRTDocuments", docs);

            // Initialize must come before Execute so the command sees the context items.
            cmd.Initialize(contextItems);
            cmd.Execute();

            //
            // Open the new file
            //
            IManDocument newVersionDoc = GetContextValue(contextItems, "IManExt.NewVersionCmd.Document") as IManDocument;
            // The command reports the new version under "IManExt.NewVersionCmd.Document". If that
            // is missing or not an IManDocument, nothing is reopened and the method ends with the
            // original closed.
            if (newVersionDoc != null)
            {
                bool createdPDF = false;
                IManDocument pdfDoc = null;
                // Checks the new version out to a local folder and returns the path to open. The
                // PDF outputs are ignored here.
                string filenameToOpen = _miscUtil.CheckoutToPortableDirectory(
                    newVersionDoc, ref createdPDF, out pdfDoc, "", false, false, false, false, m_hParentWnd, false);

                if (isWord)
                {
                    if (isWord)
                    {
                        // Only FileName is supplied to Documents.Open; the other fifteen
                        // parameters are Type.Missing, so Word uses its defaults.
                        Word.Application wordApp = m_applicationObject as Word.Application;
                        Word.Documents documents = wordApp.Documents;
                        object missing = Type.Missing;
                        object newFileName = filenameToOpen;
                        object fileFormat = Type.Missing;
                        documents.Open(
                            ref newFileName, ref missing, ref fileFormat, ref missing, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    }
                }
                else if (isExcel)
                {
                    Excel.Application excelApp = m_applicationObject as Excel.Application;
                    Excel.Workbooks workbooks = excelApp.Workbooks;
                    Excel.Workbook xlObj =
                            workbooks.Open(
                                filenameToOpen, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    // The opened workbook stays open in Excel; only this managed COM reference to
                    // it is released.
                    MiscUtil.ComReleaseStatic(xlObj);
                }
                else if (isPowerPoint)
                {
                    PowerPoint.Application powerApp = m_applicationObject as PowerPoint.Application;
                    PowerPoint.Presentations presentations = powerApp.Presentations;
                    // Arguments are FileName, ReadOnly false, Untitled false and WithWindow true,
                    // so the presentation opens editable in a visible window.
                    presentations.Open(
                        filenameToOpen, Office.MsoTriState.msoFalse,
                        Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue);                                
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// set a context item for a IManExt command
        /// </summary>
        /// <param name="contextItems"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        private void SetContextItem(ContextItems contextItems, string name, object value)
        {
            // Removes any existing entry and then adds the new one, so each name holds only the
            // latest value. A failed removal, such as for a name not yet present, is ignored. A
            // failed add is logged, shown and written to the event log but not rethrown, so
            // CoauthorStop continues without that item.
            try
            {
                try
                {
                    contextItems.Remove(name);
                }
                catch
                {
                    //swallow this
                }
                contextItems.Add(name, value);
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.Message, exp);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        LocalizableResources.ERROR_SETCONTEXTITEM.Replace("%1", name) + Environment.NewLine,
                        exp.GetType() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
                _logEvent.LogErrorEvent(exp.ToString());
            }
        }

        /// <summary>
        /// Returns null both when the name is absent and when the lookup throws, so callers cannot
        /// tell a missing item from one stored as null.
        /// </summary>
        private object GetContextValue(ContextItems contextItems, string name)
        {
            object value = null;

            try
            {
                value = contextItems.Item(name);
            }
            catch
            {
                //swallow this
                value = null;
            }

            return value;
        }
    }
}
