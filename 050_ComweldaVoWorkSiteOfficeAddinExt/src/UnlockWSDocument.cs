/*
 * Implements the WorkSite undo-checkout command for an Office host. The host supplies the file,
 * application object, cache, options and mode through write-only properties, then queries Enabled
 * and Visible and calls Execute. Execute checks its inputs and goes through UnlockDocument to
 * OnlineUndoCheckout, which runs the WorkSite unlock command with a context that carries the
 * document. Only when that reports success does Execute re-save the open Word document or Excel
 * workbook into the temp folder under the file's name, and offline files then get portable
 * cleanup. Errors are logged, shown in a message box and returned as false.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using Outlook = Microsoft.Office.Interop.Outlook;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// This is a COM visible class that implements the IWSFileHandler interface.
    /// This is the WorkSite Undo Checkout command.
    /// </summary>

    [ComVisible(true)]
    [Guid("AB93CD38-83B0-4549-B951-385BDF3DC2C0")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.UnlockWSDocument")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class UnlockWSDocument : IWSFileHandler, IWSBaseInterface
    {
        /// <summary>
        /// Cache passed in by the host through WSCache; Execute refuses to run while it is null,
        /// and OnlineUndoCheckout hands it to the checked-out-by-me test.
        /// </summary>
        private WSCache m_oWSCache = null;
        private IWSFile m_wsFile;
        private int m_hParentWnd = 0;
        private object m_applicationObject = null;
        private bool m_bStatusChanged = false;

        bool m_bEnabled;        
        string m_Caption;
        WSOptions _wsOptions;
        EnumApplicationMode _appMode;
        global::Jaldenex.Worksite.Common.WSApplication _wsApp;
        bool m_bNoCmdUI;

        string _imageFile;
        string m_sMask;
        FileUtil _fileUtil; 
        MiscUtil _miscUtil;
        /// <summary>
        /// Decides which files Execute accepts: only EnabledOnWorkSiteDocument and
        /// EnabledOnOfflineFile proceed. The first also requires the document to be checked out by
        /// the current user, and the second triggers portable cleanup after the local save.
        /// </summary>
        EnumAttemptFileOperation m_enumAttFileOps;
        /// <summary>
        /// Base of the application-defined window message range; NotifyClient posts WM_USER + 1,
        /// which is 0x0401.
        /// </summary>
        const uint WM_USER = 0x0400;
             
        public UnlockWSDocument()
        {
            m_bEnabled = true;
            m_Caption = LocalizableResources.CTL_UNLOCK_CAPTION;
            _appMode = EnumApplicationMode.UndefinedMode;
            // Shared WSApplication whose DMS, when present, is added to the unlock command's
            // context.
            _wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            m_bNoCmdUI = false;
            _imageFile = "unlock.bmp";
            m_sMask = "unlock_mask.bmp";
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            // With this default, Execute works on WorkSite documents until the host sets another
            // value.
            m_enumAttFileOps = EnumAttemptFileOperation.EnabledOnWorkSiteDocument;

            // ToString is not overridden, so the name is the full type name, the same text as the
            // ProgId.
            m_sName = ToString();

            m_sLabel = LocalizableResources.LABEL_UNDOCHECKOUT;

            // New properties
            m_sDescription = "";
            m_sScreentip = "";
            m_sSupertip = "";
        }
        
        #region IWSFileHandler Members

        /// <summary>
        /// Set WorkSite File
        /// </summary>
        public IWSFile ActiveFile
        {
            // Must be set before Enabled or Execute is used, since both return false while it is
            // null.
            set { m_wsFile = value; }
        }
        /// <summary>
        /// Set NoCmdUI property
        /// </summary>
        public bool NoCmdUI
        {
            set
            {
                m_bNoCmdUI = value;
            }
        }

        /// <summary>
        /// Set the attempt file operation enum
        /// </summary>
        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }

        #endregion

        #region IWSCommandBar2 Members

        /// <summary>
        /// Properties from IWSCommandBar2
        /// </summary>
        string m_sName;
        public string Name
        {
            get { return m_sName; }
        }

        public string Caption
        {
            get
            {
                return m_Caption;
            }
        }

        /// <summary>
        /// Set focus fle must be valid
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Project and Visio hosts skip every file check below and get the stored flag
                // directly.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    return m_bEnabled;
                
                if (null == m_wsFile) 
                    return false;
                
                //No files opened, return false
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                    return false;
                
                //WorkSite Check Out and Undo Check out command should disable in Backstage/Preview/WebView modes.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

                // Last check: FileUtil must recognise the file's full path as a WorkSite document,
                // and only then does the stored flag decide.
                if (!_fileUtil.IsWorkSiteDocument(m_wsFile.FullName))
                    return false;

                return m_bEnabled;
            }
        }

        public string Image
        {
            get
            {
                return _imageFile;
            }
        }

        public string Mask
        {
            get
            {
                return m_sMask;
            }
        }

        string m_sApplicationName;
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }

        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }
        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        public bool Visible
        {
            // Hidden only in OfflineMode; UndefinedMode, the constructor default, still shows the
            // command.
            get { if (_appMode == EnumApplicationMode.OfflineMode)
                    return false;
                return true;
            }
        }

        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            // Also writes the static MiscUtil.WSOptions, so MiscUtil's static helpers see the same
            // options as this command.
            set { _wsOptions = value; MiscUtil.WSOptions = value; }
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
            set { m_bStatusChanged  = value; }      
        }

        public object WSCache
        {
            get { return m_oWSCache; }
            // The cast throws InvalidCastException for any object that is not a WSCache; null is
            // accepted and makes Execute return false.
            set { m_oWSCache = (WSCache)value; }
        }

        /// <summary>
        /// Non visible execute (for private call)
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            // Execute needs both the file and the cache, and returns false without any message if
            // either is missing.
            if (null == m_wsFile) return false;
            if (null == m_oWSCache) return false;

            // Any other AttemptFileOperation value makes the command return false before anything
            // is unlocked.
            if (m_enumAttFileOps != EnumAttemptFileOperation.EnabledOnWorkSiteDocument &&
                m_enumAttFileOps != EnumAttemptFileOperation.EnabledOnOfflineFile) 
                return false;


            try
            {
                string sFn = m_wsFile.FullName;
                // An empty full name means there is no active document, so the user is told and
                // nothing is unlocked.
                if (string.IsNullOrEmpty(sFn))
                {
                    System.Windows.Forms.MessageBox.Show("No Active Document to unlock",
                                                         LocalizableResources.IDS_INTEGRATION_OFFICE,
                                                         MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // The local copy is only made when the undo checkout reports success; a false
                // result makes the command report false.
                if (UnlockDocument())
                {
                    // Temp target is the system temp path plus the WorkSite file's name; for
                    // example, temp folder T\ and name Report.docx give T\Report.docx. Any
                    // existing file at that path is removed through MiscUtil before the save.
                    string tt = Path.GetTempPath() + m_wsFile.Name;
                    MiscUtil.DeleteWorkSiteFileStatic(tt, true, true);
                    Word::_Application wdApp = null;
                    Excel::_Application xlApp = null;
                    object missing = System.Type.Missing;
                    // Holds false and is passed in the AddToRecentFiles position of both SaveAs
                    // and Documents.Open, so the temp copy is not added to Word's recent files.
                    object bTrue = false;
                    // This is reached after the undo checkout has already succeeded; the throw
                    // lands in the catch below, which logs and reports an unlock error.
                    if (null == m_applicationObject)
                        throw new Exception("");

                    object netTT = tt;
                    //Word
                    if (m_applicationObject is Word::Application)
                    {
                        wdApp = m_applicationObject as Word::Application;
                        // Saves only when MiscUtil finds the active document reachable; otherwise
                        // Word is left as it is and the command still returns true.
                        if (MiscUtil.IsActiveDocumentAccessible(wdApp as Word::Application))
                        {
                            ((Word::_Document)wdApp.ActiveDocument).SaveAs(ref netTT,
                                     ref missing, ref missing, ref missing,
                                     ref bTrue, ref missing, ref missing, ref missing,
                                     ref missing, ref missing, ref missing, ref missing,
                                     ref missing, ref missing, ref missing, ref missing);
                            // After SaveAs the document's Name is the temp file's name, so the
                            // window caption follows it.
                            wdApp.ActiveWindow.Caption = wdApp.ActiveDocument.Name;

                            // Doing this to avoid the save prompt
                            // Cannot make it visible due to the Word preview issues
                            try
                            {
                                // Only Word 2000 gets the close-with-save and the reopen from the
                                // temp path; any failure there is swallowed, so the completed
                                // unlock still returns true.
                                if (MiscUtil.IsWord2000(wdApp as Word::Application))
                                {
                                    object oWdSaveOptions = Word::WdSaveOptions.wdSaveChanges;
                                    ((Word::_Document)wdApp.ActiveDocument).Close(ref oWdSaveOptions, ref missing, ref missing);
                                    wdApp.Documents.Open(ref netTT, ref missing, ref missing, ref bTrue, ref missing, ref missing, ref missing,
                                                        ref missing, ref missing,ref missing, ref missing, ref missing, ref missing, 
                                                        ref missing, ref missing, ref missing);
                                }
                            }
                            catch
                            {
                            }
                            
                        }
                    }
                        //Excel
                    else if (m_applicationObject is Excel::Application)
                    {
                        xlApp = m_applicationObject as Excel::Application;
                        // Excel is touched only when a workbook is open, and SaveAs keeps the
                        // access mode unchanged with xlNoChange.
                        if (xlApp.Workbooks.Count > 0)
                        {
                            ((Excel::_Workbook)xlApp.ActiveWorkbook).SaveAs(netTT,
                                                        missing, missing, missing,
                                                        missing, missing, Excel::XlSaveAsAccessMode.xlNoChange,
                                                         missing, missing, missing,
                                                        missing, missing);

                            xlApp.ActiveWindow.Caption = xlApp.ActiveWorkbook.Name;
                        }

                    }

                    // Offline files get portable cleanup on their original full name, after the
                    // local save.
                    if (m_enumAttFileOps == EnumAttemptFileOperation.EnabledOnOfflineFile)
                    {
                        MiscUtil.DoPortableCleanup(sFn);
                    }

                }
                else
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception above, including the null-application throw, is logged as managed
                // and shown with the file's path in place of %1, and the command returns false.
                LogHelper.PublishException(ExceptionType.Managed, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        LocalizableResources.ERROR_DOCUNLOCK.Replace("%1", m_wsFile.FullName) + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }

                return false;
            }
        }


        //Code for Undo Checkout
        private bool UnlockDocument()
        {
            // Only OnlineMode and MobileMode can unlock, and both take the same online path.
            // UndefinedMode, the constructor default, and any other mode show an information
            // message and return false.
            switch (_appMode)
            {                
                case EnumApplicationMode.OnlineMode:
                    return OnlineUndoCheckout();
                case EnumApplicationMode.MobileMode:
                    return MobileUndoCheckout();
                default:
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO28, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
            }
        }

        private bool MobileUndoCheckout()
        {
            // Mobile mode runs exactly the online undo checkout.
            return OnlineUndoCheckout();
        }

        /// <summary>
        /// Online undo checkout code
        /// </summary>
        private bool OnlineUndoCheckout()
        {
            string fileName = m_wsFile.FullName;
            Com.Jaldenex.Worksite.iManExt.UnlockCmd worksiteUnlockCmd = null;
            
            // The wait cursor starts here; paths inside the try rely on the finally block to end
            // it.
            MiscUtil.BeginWaitCursor();

            if (String.IsNullOrEmpty(fileName))
                return false;
            //try to use custom command first
            CustomizedCommand custc = new CustomizedCommand();
            // A customized undo-checkout command from CustomizedCommand takes priority; when none
            // is returned, the stock UnlockCmdClass is created.
            worksiteUnlockCmd = (Com.Jaldenex.Worksite.iManExt.UnlockCmd)custc.GetUndoCheckoutCommand();
            if (null == worksiteUnlockCmd)
                worksiteUnlockCmd = new Com.Jaldenex.Worksite.iManExt.UnlockCmdClass();

            Com.Jaldenex.Worksite.iManExt.ContextItems c = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            // wsci is built over the same ContextItems object c that Initialize receives; entries
            // are added through wsci, and the result is read back from it after Execute.
            global::Jaldenex.Worksite.Common.WSContextItems wsci = new global::Jaldenex.Worksite.Common.WSContextItems(c);
            worksiteUnlockCmd.Initialize(c);
           
            try
            {
                // Maps the local file name back to a WorkSite document; when none is found, the
                // user is told and no command runs.
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument apiFile = MiscUtil.OnlineGetPrintingDocumentFromFilename(fileName);
                if (apiFile == null)
                {
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO29.Replace("%1", fileName), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    MiscUtil.EndWaitCursor();
                    return false;
                }
                // For WorkSite documents, IsCheckedOutByMe must succeed; a false answer returns
                // false without a message, and the finally block restores the windows and the
                // cursor.
                if (m_enumAttFileOps == EnumAttemptFileOperation.EnabledOnWorkSiteDocument)
                {
                    bool bOfflineChangesDelete = false;
                    if (!_miscUtil.IsCheckedOutByMe(m_oWSCache, apiFile as Com.Jaldenex.WorkSite.weldaVo.IManDocument, ref bOfflineChangesDelete))
                        return false;
                }

                // The command receives a one-element array holding the document, a flag marking
                // the call as coming from an integration, and the DMS and offsite DMS when they
                // exist.
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] docs = new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[1];
                docs[0] = apiFile;
                wsci.Add("SelectedNRTDocuments", docs);
                wsci.Add("IManExt.CalledFromIntegration", true);
                if (null != _wsApp.DMS)
                    wsci.Add("IMANDMS", _wsApp.DMS);

                Object objOffsiteDMS = null;

                if ((objOffsiteDMS = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS) != null)
                    wsci.Add("OffsiteDMS", objOffsiteDMS);

                MiscUtil.EndWaitCursor();
                //Disable windows (except the active one) to avoid user not waiting until complete checkout.
                MiscUtil.EnableOfficeWindows(false);
                worksiteUnlockCmd.Execute();
                MiscUtil.EnableOfficeWindows(true);
                // The command reports through the IManExt.Refresh item, and that boolean decides
                // whether Execute re-saves the document. If the item cannot be read as a bool, the
                // exception is caught and the method returns false.
                return (bool)wsci.Item("IManExt.Refresh");
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Unmanaged, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        LocalizableResources.ERROR_DOCUNLOCK.Replace("%1", m_wsFile.FullName) + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            finally
            {
                // Re-enables the Office windows and ends the wait cursor on every exit from the
                // try, including early returns and exceptions.
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }

            return false;
        }

        /// <summary>
        /// Posts string p as a global atom in a WM_USER + 1 message to the window of class
        /// NRTWindow. It is skipped when no such window exists or the process name contains
        /// outlook.exe. If posting fails, nothing will receive the atom, so it is deleted here.
        /// </summary>
        private void NotifyClient(string p)
        {
            IntPtr hwnd = NativeMethods.FindWindow("NRTWindow", null);
            if (!hwnd.Equals(System.IntPtr.Zero) && !Process.GetCurrentProcess().ProcessName.ToLower().Contains("outlook.exe"))
            {
                ushort atom = NativeMethods.GlobalAddAtom(p);
                if (atom > 0)
                {
                    if (!NativeMethods.PostMessage(hwnd, WM_USER + 1, 0, atom))
                        NativeMethods.GlobalDeleteAtom(atom);
                }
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

        private string m_helpFile = null;
        private string m_helpID = null;

        //New properties
        private string m_sLabel;
        /// <summary>
        /// Description, screen tip and supertip are set to empty in the constructor and have no
        /// setters.
        /// </summary>
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        public string Label
        {
            get
            {
                return m_sLabel;
            }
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

        
    }
}
