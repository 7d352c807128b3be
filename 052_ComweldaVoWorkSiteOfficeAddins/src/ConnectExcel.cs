/*
 * Handles Excel application events to tie workbooks into WorkSite. Handlers call
 * EnterOfficeEventHandling and LeaveOfficeEventHandling around their work, except SheetChange, and
 * most hand the COM objects Excel passed to ComRelease or RecursiveComRelease before leaving.
 * NewWorkbook and WorkbookOpen connect the session and register the workbook. WorkbookBeforeClose
 * fires the extensibility close events, then runs the internal close handling and OLE-link
 * rewrite. WorkbookBeforeSave either rewrites OLE links or routes a Ctrl+S save to the command
 * manager. Calls into WorkSite sit between SuspendSwitchManager and ResumeSwitchManager, and
 * pre-profiling settings come from registry values checked at user level first, then machine
 * level.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.Win32;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System.IO;
using Com.Jaldenex.WorkSite;
using System.Reflection;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using RenreDex;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Excel Connect Class
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        /// <summary>
        /// Its Visible flag decides whether the new, open, close and save handlers do any WorkSite
        /// work; a hidden instance gets at most the UI refresh.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application m_xlApp;
        /// <summary>
        /// Command manager passed to the constructor; every connect, UI refresh, close and save
        /// hook in the handlers goes through it.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        private bool m_DisableEventsIfEmbedded;
        private System.Collections.ArrayList m_arMonitorMarkedSavedDocuments;
        private System.Collections.Hashtable m_arMonitorMarkedSavedDocumentsHash;
        private MiscUtils _miscUtils;
        private const int MAX_EXCEL_CAPTION = 200;
        /// <summary>
        /// While true, WorkbookBeforeSave skips the OLE-link rewrite for WorkSite documents; it
        /// starts false in both the field initializer and the constructor.
        /// </summary>
        private bool boolDocumentChangingNames = false;
        private bool _bDisableFilePrint = false;
        private bool _bLogPrintHistoryFromDialog = true;
        /// <summary>
        /// Counts WorkbookDeactivate events since the last visible WorkbookActivate, which uses it
        /// to decide whether to refresh the UI.
        /// </summary>
        private int _nUpdateCommandCnt = 0;

        // Excel Document Format Indexes - Excel 2007 accepted values
        private const int EXCEL2007FORMATINDEX_WORKBOOK_12 = 0;
        private const int EXCEL2007FORMATINDEX_MACRO_WB_12 = 1;
        private const int EXCEL2007FORMATINDEX_BINARY_WB_12 = 2;
        private const int EXCEL2007FORMATINDEX_WORKBOOK_97 = 3;
        private const int EXCEL2007FORMATINDEX_SINGLE_WEBPAGE = 4;
        private const int EXCEL2007FORMATINDEX_HTML = 5;
        private const int EXCEL2007FORMATINDEX_TEMPLATE_12 = 6;
        private const int EXCEL2007FORMATINDEX_MACRO_TEMPLATE_12 = 7;
        private const int EXCEL2007FORMATINDEX_TEMPLATE_97 = 8;
        private const int EXCEL2007FORMATINDEX_TEXT = 9;
        private const int EXCEL2007FORMATINDEX_UNICODETEXT = 10;
        private const int EXCEL2007FORMATINDEX_XML2003_12 = 11;
        private const int EXCEL2007FORMATINDEX_EXCEL5 = 12;
        private const int EXCEL2007FORMATINDEX_CSV = 13;
        private const int EXCEL2007FORMATINDEX_TEXT_PRINTER = 14;
        private const int EXCEL2007FORMATINDEX_TEXT_MAC = 15;
        private const int EXCEL2007FORMATINDEX_TEXT_MSDOS = 16;
        private const int EXCEL2007FORMATINDEX_CSV_MAC = 17;
        private const int EXCEL2007FORMATINDEX_CSV_MSDOS = 18;
        private const int EXCEL2007FORMATINDEX_DIF = 19;
        private const int EXCEL2007FORMATINDEX_SYLK = 20;
        private const int EXCEL2007FORMATINDEX_ADDIN_12 = 21;
        private const int EXCEL2007FORMATINDEX_ADDIN_97 = 22;
        private bool m_CloseFromShutDown = false;

        // File Extensions for Excel 2007
        private const string XL_EXTENSION_WORKBOOK_12 = "xlsx";
        /// <summary>
        /// Extensions are not unique per format: txt belongs to four indexes, xls to three and csv
        /// to three, so an extension alone cannot give back a format index.
        /// </summary>
        private const string XL_EXTENSION_MACRO_WB_12 = "xlsm";
        private const string XL_EXTENSION_BINARY_WB_12 = "xlsb";
        private const string XL_EXTENSION_WORKBOOK_97 = "xls";
        private const string XL_EXTENSION_SINGLE_WEBPAGE = "mhtml";
        private const string XL_EXTENSION_HTML = "html";
        private const string XL_EXTENSION_TEMPLATE_12 = "xltx";
        private const string XL_EXTENSION_MACRO_TEMPLATE_12 = "xltm";
        private const string XL_EXTENSION_TEMPLATE_97 = "xlt";
        private const string XL_EXTENSION_TEXT = "txt";
        private const string XL_EXTENSION_UNICODETEXT = "txt";
        private const string XL_EXTENSION_XML2003_12 = "xls";
        private const string XL_EXTENSION_EXCEL5 = "xls";
        private const string XL_EXTENSION_CSV = "csv";
        private const string XL_EXTENSION_TEXT_PRINTER = "prn";
        private const string XL_EXTENSION_TEXT_MAC = "txt";
        private const string XL_EXTENSION_TEXT_MSDOS = "txt";
        private const string XL_EXTENSION_CSV_MAC = "csv";
        private const string XL_EXTENSION_CSV_MSDOS = "csv";
        private const string XL_EXTENSION_DIF = "dif";
        private const string XL_EXTENSION_SYLK = "slk";
        private const string XL_EXTENSION_ADDIN_12 = "xlam";
        private const string XL_EXTENSION_ADDIN_97 = "xla";

        /// <summary>
        /// Equals the number of format indexes declared above, 0 through 22; an index is in range
        /// only when it is below this count.
        /// </summary>
        private const int EXCEL2007FORMATCOUNT = 23;

        private const int ERR_EXCEL_SAVE_FAILED_OR_CANCELLED = -2146827284;

        // Retrieve if a key is being pressed - to check on save key "ctrl + s"
        [DllImport("USER32.dll")]
        private static extern short GetKeyState(uint nVirtKey);

        /// <summary>
        /// When true, the new, open, close and save handlers skip their WorkSite work for any
        /// workbook IsEmbedded reports as embedded; when false, IsEmbedded is never called.
        /// </summary>
        public bool DisableEventsIfEmbedded
        {
            get { return m_DisableEventsIfEmbedded; }
            set { m_DisableEventsIfEmbedded = value; }
        }

        /// <summary>
        /// Starts true from both the field initializer and the constructor.
        /// </summary>
        internal bool LogPrintHistoryFromDialogThisTime
        {
            get { return _bLogPrintHistoryFromDialog; }
            set { _bLogPrintHistoryFromDialog = value; }
        }

        /// <summary>
        /// Type.Missing is the value COM interop expects for an omitted optional argument.
        /// </summary>
        private object missing = System.Type.Missing;
        /// <summary>
        /// Defaults to true; the constructor turns it off only under an en-US UI culture, unless
        /// the registry turns it back on.
        /// </summary>
        bool bSaveWithLocale = true;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="cmdMgr">WSCommandManager obj</param>
        public ConnectExcel(WSCommandManager cmdMgr)
        {
            // Initializations
            m_CloseFromShutDown = false;
            m_oConnectionPoint = null;
            m_Cookie = 0;
            boolDocumentChangingNames = false;
            _bDisableFilePrint = false;
            _bLogPrintHistoryFromDialog = true;

            // Must be stored before the next line, which asks the command manager for the shared
            // MiscUtils instance.
            _wsCmdMgr = cmdMgr;

            _miscUtils = _wsCmdMgr.GetMiscUtils();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_arMonitorMarkedSavedDocuments = new System.Collections.ArrayList();
            m_arMonitorMarkedSavedDocumentsHash = new Hashtable();

            // Only the exact culture name en-US takes this branch; en-GB or any other culture
            // keeps bSaveWithLocale true and reads no registry value.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "en-US")
            {
                bSaveWithLocale = false;
                // On English OS, by default save doc with locale is disabled. User is provided
                // setting to enaable saving of doc with local
                RenreDex.IRegReadWrapper regReadWrapper = new RenreDex.ReadRegCustomClass();
                if (regReadWrapper != null)
                {
                    // Saving with locale is turned back on only when the returned value is exactly
                    // 1; any other value leaves the flag false.
                    uint enableSaveWithLocale = regReadWrapper.QueryDWORDValue(@"integration\Options\EnableSaveWithLocale", 0);
                    if (enableSaveWithLocale == 1)
                    {
                        this.bSaveWithLocale = true;
                    }
                }
            }
        }

        #region IExcelAppEvents14 Members

        /// <summary>
        /// The DispId must match the dispatch id Excel uses for this application event, because the
        /// COM event sink routes calls by id, not by method name.
        /// </summary>
        [DispId(1565)]
        public virtual void NewWorkbook(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            // Paired with LeaveOfficeEventHandling at the end; the embedded check and the
            // pre-profiling block both sit inside this pair.
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Read once per event, since it opens registry keys each call; the result gates both
            // the visible connect and the DisableOnNewDocument block below.
            bool bPreProfilingEnabled = IsPreProfilingEnabled();

            // Reduces to skipping only when DisableEventsIfEmbedded is set and IsEmbedded returns
            // true; short-circuiting means IsEmbedded runs only when the flag is set. The open,
            // close and save handlers use the same test.
            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !this.IsEmbedded(ref Wb)))
            {
                // Connects only for a visible, non-add-in workbook with pre-profiling on;
                // exceptions from SnapConnect are swallowed so ResumeSwitchManager still follows
                // SuspendSwitchManager.
                if (m_xlApp.Visible && !Wb.IsAddin && bPreProfilingEnabled)
                {
                    global::Jaldenex.Worksite.Common.WSApplication wsApp =
                        global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                    wsApp.SuspendSwitchManager();
                    try
                    {
                        _wsCmdMgr.SnapConnect();
                    }
                    catch (Exception e)
                    {
                    }
                    wsApp.ResumeSwitchManager();
                }
                // Runs for every workbook that passes the embedded test, including add-ins and
                // workbooks in a hidden instance.
                _wsCmdMgr.OnStartUpdateUI();
            }

            // When pre-profiling is enabled and the registry setting DisableOnNewDocument is set,
            // connect and profile the new document here
            if (bPreProfilingEnabled && DisableOnNewDocument())
            {
                // This block sits outside the embedded and visibility checks, so it also runs for
                // embedded and hidden workbooks; with a visible workbook SnapConnect is then
                // called a second time for the same event.
                _wsCmdMgr.SnapConnect(); // Connect and profile...
                _wsCmdMgr.WorkSiteFileNew(); // ...the new document (integration with Worksite) 
            }

            // this is a Com object and needs to be released.
            // need to set to null if using in another occasion
            this.ComRelease(Wb);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Reads the registry setting DisableOnNewDocument for Excel pre-profiling,
        /// first at user level and then at machine level.
        /// </summary>
        protected virtual bool DisableOnNewDocument()
        {
            // The user key wins whenever its value is non-empty; because GetValue defaults to "N",
            // a user key that exists without the value still counts as a user-level no. Example:
            // user key present with no DisableOnNewDocument value, machine value "Y", so the
            // result is false. Only a missing user key or an empty string falls through to the
            // machine key.
            bool bDisable = false;
            bool bLocalMachine = true;

            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel"))
            {
                if (regKey != null)
                {
                    // The cast to string assumes the value is stored as a string.
                    string strDisable = (string)regKey.GetValue("DisableOnNewDocument", "N");
                    if (strDisable.Length != 0)
                        bLocalMachine = false; // at user level
                    // Only "Y" or "y" disables; "Yes", "1" or any other text reads as not
                    // disabled.
                    if (strDisable == "Y" || strDisable == "y")
                        bDisable = true; // Disable
                }
            }

            if (bLocalMachine)
            {
                // Opened read-only; there is no further fallback, so a missing machine key or
                // value yields false.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel", false))
                {
                    if (regKey != null)
                    {
                        string strDisable = (string)regKey.GetValue("DisableOnNewDocument", "N");
                        if (strDisable == "Y" || strDisable == "y")
                            bDisable = true; // Disable
                    }
                }
            }
            return bDisable;
        }

        protected virtual bool IsPreProfilingEnabled()
        {
            // Same user-then-machine precedence as DisableOnNewDocument, applied to PreProfile: a
            // user key without the value yields false without reading the machine key, and only
            // "Y" or "y" enables.
            bool bProfile = false;
            bool bLocalMachine = true;

            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel"))
            {
                if (regKey != null)
                {
                    string strPreProfile = (string)regKey.GetValue("PreProfile", "N");
                    if (strPreProfile.Length != 0)
                        bLocalMachine = false;
                    if (strPreProfile == "Y" || strPreProfile == "y")
                        bProfile = true;
                }
            }

            if (bLocalMachine)
            {
                // Reached only when the user key is missing or its PreProfile value is an empty
                // string.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel", false))
                {
                    if (regKey != null)
                    {
                        string strPreProfile = (string)regKey.GetValue("PreProfile", "N");
                        if (strPreProfile == "Y" || strPreProfile == "y")
                            bProfile = true;
                    }
                }
            }
            return bProfile;
        }

        #endregion

        #region IExcelAppEvents Members

        /// <summary>
        /// The sheet-level handlers do no WorkSite work; each only passes its COM arguments to
        /// ComRelease inside the event-handling pair.
        /// </summary>
        [DispId(1558)]
        public virtual void SheetSelectionChange(object sh, Microsoft.Office.Interop.Excel.Range Target)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1559)]
        public virtual void SheetBeforeDoubleClick(object sh, Microsoft.Office.Interop.Excel.Range Target, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1560)]
        public virtual void SheetBeforeRightClick(object sh, Microsoft.Office.Interop.Excel.Range Target, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1561)]
        public virtual void SheetActivate(object sh)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1562)]
        public virtual void SheetDeactivate(object sh)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1563)]
        public virtual void SheetCalculate(object sh)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Unlike the other sheet handlers, this one skips EnterOfficeEventHandling and
        /// LeaveOfficeEventHandling and only passes its two arguments to ComRelease.
        /// </summary>
        [DispId(1564)]
        public virtual void SheetChange(object sh, Microsoft.Office.Interop.Excel.Range Target)
        {
            ComRelease(sh);
            ComRelease(Target);
        }

        [DispId(1567)]
        public virtual void WorkbookOpen(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // The Start and End lines go to LogHelper.Debug every time; the detailed block below
            // is built only when debug logging is on, because it calls GetCustomFullName and
            // IsWorkSiteDocument several times.
            string strLog = "Excel::WorkbookOpen - Start";
            LogHelper.Debug(strLog);

            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !this.IsEmbedded(ref Wb)))
            {
                if (LogHelper.IsDebugEnabled)
                {
                    strLog = "Excel::WorkbookOpen - ";
                    strLog += " - Name of the document : " + GetCustomFullName(Wb);
                    strLog += " - Is Application visible : " + m_xlApp.Visible.ToString();
                    strLog += " - Is Worksite document : " + _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)).ToString();
                    LogHelper.Debug(strLog);

                    strLog = GetCustomFullName(Wb) + " is being opened";
                    LogHelper.Debug(strLog);
                }

                // Add-ins and workbooks in a hidden instance skip WorkSite registration but still
                // reach OnStartUpdateUI.
                if (m_xlApp.Visible && !Wb.IsAddin)
                {
                    global::Jaldenex.Worksite.Common.WSApplication wsApp =
                        global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                    wsApp.SuspendSwitchManager();
                    try
                    {
                        // When OpenWorkSiteNRL returns false, the workbook is handled as an
                        // ordinary file. A WorkSite document that is not a read-only link is
                        // connected to a session, removed from the left-out list and has its
                        // caption updated, and any such file gets TimeStampProfileFile. When it
                        // returns true none of this runs.
                        if (!_miscUtils.OpenWorkSiteNRL(Wb))
                        {
                            if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)) && !_fileUtil.IsDocumentReadOnlyLink(GetCustomFullName(Wb)))
                            {
                                _wsCmdMgr.SnapConnect();
                                _wsCmdMgr.ConnectAnyRegisteredSession(Wb.FullName);
                                _wsCmdMgr.RemoveFileFromLeftoutFiles(Wb.FullName);
                                UpdateWindowCaption(Wb);
                            }
                            _miscUtils.TimeStampProfileFile(GetCustomFullName(Wb));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and swallowed so ResumeSwitchManager always runs
                        // after SuspendSwitchManager.
                        LogHelper.PublishException(ExceptionType.ERROR, ex, string.Empty);
                    }
                    wsApp.ResumeSwitchManager();
                }
                // Runs whether or not the workbook was visible or an add-in, as long as it passed
                // the embedded test.
                _wsCmdMgr.OnStartUpdateUI();
            }
            // this is a Com object and needs to be released.
            // need to set to null if using in another occasion
            this.ComRelease(Wb);

            strLog = "Excel::WorkbookOpen - End";
            LogHelper.Debug(strLog);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1568)]
        public virtual void WorkbookActivate(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Deactivate increments the counter and a visible Activate resets it, refreshing the
            // UI only after two or more deactivations. Example: switching from A to B fires
            // Deactivate(A) then Activate(B), so the count is 1, there is no refresh, and it is
            // reset to 0.
            if (m_xlApp != null && m_xlApp.Visible)
            {
                if (_nUpdateCommandCnt >= 2)
                {
                    // While Excel is hidden or m_xlApp is null the counter is not reset here, so
                    // it keeps growing until the next visible activation, which then refreshes.
                    _wsCmdMgr.OnStartUpdateUI();
                }
                _nUpdateCommandCnt = 0;
            }

            // this is a Com object and needs to be released.
            // need to set to null if using in another occasion
            this.ComRelease(Wb);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1569)]
        public virtual void WorkbookDeactivate(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Incremented regardless of visibility; only WorkbookActivate resets it.
            _nUpdateCommandCnt++;

            // this is a Com object and needs to be released.
            // need to set to null if using in another occasion
            this.ComRelease(Wb);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1570)]
        public virtual void WorkbookBeforeClose(Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            if (LogHelper.IsDebugEnabled)
            {
                string strLog = GetCustomFullName(Wb) + " is being closed.";
                LogHelper.Debug(strLog);
            }

            // The Windows collection is its own COM object and is released on every exit path,
            // together with Wb and, once fetched, the first window.
            Microsoft.Office.Interop.Excel.Windows wins = Wb.Windows;

            // Add-ins and workbooks with no windows return at once: no close events, no
            // RemoveRecentFiles, and Cancel is left as Excel passed it.
            if (wins.Count == 0 || Wb.IsAddin)
            {
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                        Wb == null ? "n/a" : Wb.Saved.ToString(),
                        Cancel));
                }

                RecursiveComRelease(Wb);
                RecursiveComRelease(wins);

                LogHelper.Debug("Windows Count 0");

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
                return;
            }

            // Excel collections are 1-based, so index 1 is the first window; Count is at least 1
            // here.
            Microsoft.Office.Interop.Excel.Window win = wins[1];
            // A hidden first window means no WorkSite close handling at all; the handler only
            // adjusts Saved for read-only links, then releases and returns.
            if (!win.Visible)
            {
                if (!Wb.Saved && _fileUtil.IsDocumentReadOnlyLink(Wb.FullName))
                {// change the value of Workbook.Saved property to avoid dialog asking for save - This is a read only document opened in Doc Viewer Mode (DUDE).
                    Wb.Saved = true;
                }

                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                        Wb == null ? "n/a" : Wb.Saved.ToString(),
                        Cancel));
                }

                RecursiveComRelease(Wb);
                RecursiveComRelease(win);
                RecursiveComRelease(wins);

                LogHelper.Debug("Visible false");

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
                return;
            }

            // In LOCAL_MODE the handler returns before the properties bar is cleared or any close
            // event fires.
            if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.LOCAL_MODE)
            {
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                        Wb == null ? "n/a" : Wb.Saved.ToString(),
                        Cancel));
                }

                RecursiveComRelease(Wb);
                RecursiveComRelease(win);
                RecursiveComRelease(wins);

                LogHelper.Debug("Local Mode");

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
                return;
            }

            // clean out tasks pane
            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseDestroyEvent(Wb);
            // Forced to false, so any true value passed in is discarded; the close events below
            // start from a non-cancelled state and may set it back to true.
            Cancel = false;

            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !this.IsEmbedded(ref Wb)))
            {
                global::Jaldenex.Worksite.Common.WSApplication wsApp =
                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                wsApp.SuspendSwitchManager();
                try
                {
                    // Used only to test CanGetFullName; when that test fails nothing below runs
                    // and Cancel stays false.
                    global::Jaldenex.WorkSite.FullNameBumper fnb = new global::Jaldenex.WorkSite.FullNameBumper();
                    string strLog;

                    if (LogHelper.IsDebugEnabled)
                    {
                        bool bIsSaved = Wb.Saved;
                        strLog = "Excel::WorkbookBeforeClose - Initial Values";
                        strLog += " - Close to be canceled : " + Cancel.ToString();
                        strLog += " - Is Workbook Saved : " + bIsSaved.ToString();
                        strLog += " - Can Get FullName property of Workbook object : " + fnb.CanGetFullName(Wb).ToString();
                        strLog += " - Is Excel Application visible : " + m_xlApp.Visible.ToString();
                        LogHelper.Debug(strLog);
                    }

                    // Both this test and the visibility test must pass before any close event
                    // fires.
                    if (fnb.CanGetFullName(Wb))
                    {
                        if (m_xlApp.Visible)
                        {
                            bool bLogFinalValues = true;

                            if (LogHelper.IsDebugEnabled)
                            {
                                strLog = "Excel::WorkbookBeforeClose - Fire Worksite close events";
                                strLog += " - Workbook Name - " + GetCustomFullName(Wb);
                                strLog += " - To be checked-in : " + _fileUtil.ShouldNotBeCheckedIn(GetCustomFullName(Wb).ToString()).ToString();
                                strLog += " - Is operating inside other container : " + this.IsOperatingInsideOtherContainer(Wb).ToString();
                                LogHelper.Debug(strLog);
                                if (_fileUtil.IsWorkSiteFileModified(GetCustomFullName(Wb)) == 1)
                                    LogHelper.Debug("Workbook " + GetCustomFullName(Wb) + " is saved before close");
                                else
                                    LogHelper.Debug("Workbook " + GetCustomFullName(Wb) + " is not saved before close");
                            }
                            // Workbooks for which ShouldNotBeCheckedIn is true skip every close
                            // event, the internal close handling and the OLE-link rewrite.
                            if (!_fileUtil.ShouldNotBeCheckedIn(GetCustomFullName(Wb)))
                            {
                                bool bIgnoreweldaVoSave = false;
                                // Makes FireDocumentBeforeClose3 run exactly once: inside the
                                // block when Close2 neither cancels nor sets the ignore flag,
                                // otherwise at the check below. Example: Close2 sets Cancel to
                                // true, so the inner call is skipped, the flag stays true, and
                                // Close3 still fires with Cancel already true.
                                bool bFireBeforeClose3 = true;
                                if (!Cancel)
                                {
                                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose2(Wb, ref bIgnoreweldaVoSave, ref Cancel);
                                    if (!Cancel && !bIgnoreweldaVoSave)
                                    {
                                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose3(Wb, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bIgnoreweldaVoSave, ref Cancel);
                                        bFireBeforeClose3 = false;
                                    }
                                }
                                strLog = "Excel::WorkbookBeforeClose - Fired Worksite close events";
                                strLog += " - Is Close to be cancelled : " + Cancel.ToString();
                                strLog += " - Ignore weldaVo Save : " + bIgnoreweldaVoSave.ToString();
                                LogHelper.Debug(strLog);
                                if (bFireBeforeClose3)
                                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose3(Wb, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bIgnoreweldaVoSave, ref Cancel);
                                // Either flag ends the handling here: no internal close, no OLE
                                // rewrite, and the final-values log is suppressed.
                                if (Cancel || bIgnoreweldaVoSave)
                                {
                                    // Closing is cancelled or handled elsewhere
                                    bLogFinalValues = false;
                                }
                                else if (this.IsOperatingInsideOtherContainer(Wb))
                                {
                                    // Inside another container, Cancel is set to false and the
                                    // internal close handling and OLE rewrite are skipped.
                                    Cancel = false;
                                }
                                else
                                {
                                    // Read-only links skip both InternalWorkbookBeforeClose and
                                    // the OLE-link rewrite.
                                    bool bIsReadOnlyLink = _fileUtil.IsDocumentReadOnlyLink(GetCustomFullName(Wb));
                                    if (!bIsReadOnlyLink)
                                    {
                                        // Evaluated before InternalWorkbookBeforeClose, so it
                                        // reflects the WorkSite status, FullName and Saved flag
                                        // from before that call; a new document qualifies only
                                        // while it is still unsaved.
                                        bool bRewriteOLELinks = _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)) || (this.IsDocumentNew(Wb.FullName) && !Wb.Saved);

                                        InternalWorkbookBeforeClose(Wb, ref Cancel);

                                        if (bRewriteOLELinks)
                                        {
                                            // Runs after InternalWorkbookBeforeClose whatever
                                            // Cancel value that call leaves.
                                            _wsCmdMgr.OnCloseLinks(Wb.FullName, Wb);
                                        }
                                    }
                                }
                            }
                            if (bLogFinalValues && LogHelper.IsDebugEnabled)
                            {
                                // FullName is read once and reused for both the log text and
                                // GetFileSize.
                                string bookObjName = Wb.FullName;

                                strLog = "Excel::WorkbookBeforeClose - Final Values";
                                strLog += " - Document to be closed - " + bookObjName;
                                strLog += " - Close to be canceled : " + Cancel.ToString();
                                strLog += " - Is Document Saved : " + Wb.Saved.ToString();
                                strLog += " - Size: " + _miscUtils.GetFileSize(bookObjName);
                                LogHelper.Debug(strLog);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.ERROR, ex, "WorkbookBeforeClose");
                }

                // Placed after the catch, so the switch manager is resumed even when a close step
                // throws.
                wsApp.ResumeSwitchManager();

                _wsCmdMgr.OnStartUpdateUI();
            }

            if (LogHelper.IsDebugEnabled)
            {
                LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                    Wb == null ? "n/a" : Wb.Saved.ToString(),
                    Cancel));
            }

            // this is a Com object and needs to be released.
            // need to set to null if using in another occasion
            string name = Wb.Name;
            // The name is read on the line above, before the release, so RemoveRecentFiles below
            // works from that string and not from Wb.
            RecursiveComRelease(Wb);
            RecursiveComRelease(win);
            RecursiveComRelease(wins);

            try
            {
                // Failures here are only logged at debug level and do not stop
                // LeaveOfficeEventHandling.
                _miscUtils.RemoveRecentFiles(name);
            }
            catch (Exception ex)
            {
                LogHelper.Debug(ex.Message);
                LogHelper.Debug("_miscUtils.RemoveRecentFiles error");
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1571)]
        public virtual void WorkbookBeforeSave(Microsoft.Office.Interop.Excel._Workbook Wb, bool SaveAsUI,
            ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string strLog;

            if (LogHelper.IsDebugEnabled)
            {
                strLog = "Excel::WorkbookBeforeSave";
                strLog += " - FileName of the Workbook : " + GetCustomFullName(Wb);
                // The debug block only reads Cancel for the log text; it does not change it.
                if (Cancel)
                {
                    strLog += " - Save is going to be cancelled : " + Cancel.ToString();
                }
                else
                {
                    strLog += " - Save to Continue : " + Cancel.ToString();
                }

                LogHelper.Debug(strLog);
                strLog = GetCustomFullName(Wb) + " is being saved";
                LogHelper.Debug(strLog);

                if (Cancel)
                {
                    LogHelper.Debug("Save will be cancelled");
                }
            }

            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !this.IsEmbedded(ref Wb)))
            {
                if (LogHelper.IsDebugEnabled)
                {
                    strLog = "Excel::WorkbookBeforeSave";
                    strLog += " - Is Application Visible : " + m_xlApp.Visible.ToString();
                    strLog += " - Is Document in weldaVo : " + _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)).ToString();
                    strLog += " - Is Document changing names : " + boolDocumentChangingNames.ToString();
                    strLog += " - Is OLE Linking support enabled : " + _miscUtils.IsOLELinkingEnabled().ToString();
                    LogHelper.Debug(strLog);
                }

                // GetKeyState sets the high-order bit (0x8000) while a key is down. This test uses
                // 0x8000, so it is true only when that bit is set in the returned value for both
                // Ctrl and S; SaveAsUI alone does not trigger the branch below.
                bool bCTRL_S_KEY = ((GetKeyState((uint)System.Windows.Forms.Keys.ControlKey) & 0x8000) != 0 && (GetKeyState((uint)System.Windows.Forms.Keys.S) & 0x8000) != 0);
                // Hidden instances skip both branches, though the Ctrl+S test above is still
                // evaluated.
                if (m_xlApp.Visible)
                {
                    // WorkSite documents take this branch whatever keys were pressed; OLE links
                    // are rewritten through OnFileSaveDocument only when names are not changing
                    // and OLE linking is enabled.
                    if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                    {
                        global::Jaldenex.Worksite.Common.WSApplication wsApp =
                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                        wsApp.SuspendSwitchManager();

                        if (!boolDocumentChangingNames)
                        {
                            if (_miscUtils.IsOLELinkingEnabled())
                            {
                                LogHelper.Debug("Excel::WorkbookBeforeSave - RewriteAllExcelOLELinks");
                                _wsCmdMgr.OnFileSaveDocument(Wb.FullName, Wb);
                            }
                            else
                            {
                                LogHelper.Debug("Excel::WorkbookBeforeSave - Rewritten ExcelOLELinks");
                            }
                        }
                        wsApp.ResumeSwitchManager();
                    }
                    else if (SaveAsUI && bCTRL_S_KEY)
                    {
                        // A non-WorkSite workbook reaches this only when Excel is about to show
                        // the Save As dialog and Ctrl and S are both held down; OnMSOfficeAction
                        // receives Cancel by reference, so it can stop Excel's own save.
                        global::Jaldenex.Worksite.Common.WSApplication wsApp =
                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                        wsApp.SuspendSwitchManager();

                        // For certain embedded objects/non-worksite-managed documents
                        // we need to trap that the ctrl+s keyboard stroke was pressed
                        _wsCmdMgr.OnMSOfficeAction("FileSave", ref Cancel);

                        wsApp.ResumeSwitchManager();
                    }
                }
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        #endregion
    }
}
