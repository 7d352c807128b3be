/*
 * Receives Excel application events through COM dispatch IDs and hands the ones that matter to the
 * shared WSCommandManager, which does the connecting, profiling, link rewriting and close-time
 * work. Every handler except SheetChange brackets its work between EnterOfficeEventHandling and
 * LeaveOfficeEventHandling, and releases each COM argument Excel passed in before returning. The
 * new, open, close and save handlers suspend the switch manager around command-manager calls and
 * resume it afterwards. They skip their main work for embedded workbooks when
 * DisableEventsIfEmbedded is set. Handlers read m_xlApp, so it must reference the running Excel
 * application before events are delivered.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;
using Excel = Microsoft.Office.Interop.Excel;

using WS = Jaldenex.Worksite.Common;
using System.IO;
using System.Collections;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System.Runtime.InteropServices.ComTypes;
using Com.Jaldenex.WorkSite;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    [ClassInterface(ClassInterfaceType.None)]
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        #region Private Member Variables and Constants

        /// <summary>
        /// The Excel application whose Visible flag decides whether the new, open, close and save
        /// handlers call into the command manager at all.
        /// </summary>
        Excel.Application m_xlApp;
        /// <summary>
        /// Command manager that every handler reports to; the constructor asks it for _miscUtils at
        /// once, so it must be non-null when this object is created.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        /// <summary>
        /// COM connection point for the event interface and the advise cookie that identifies this
        /// sink on it; the constructor starts them unconnected, as null and 0.
        /// </summary>
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        /// <summary>
        /// Type.Missing, the value passed for optional COM parameters that should take Excel's
        /// default.
        /// </summary>
        private object missing = Type.Missing;

        /// <summary>
        /// When true, handlers call IsEmbedded on each workbook and skip their main work for
        /// embedded ones; when false, IsEmbedded is never called.
        /// </summary>
        private bool m_DisableEventsIfEmbedded;
        private ArrayList m_arMonitorMarkedSavedDocuments;
        private Hashtable m_arMonitorMarkedSavedDocumentsHash;
        private MiscUtils _miscUtils;
        private const int MAX_EXCEL_CAPTION = 200;
        /// <summary>
        /// While true, WorkbookBeforeSave skips the OLE link rewrite for documents that
        /// IsWorkSiteDocument accepts.
        /// </summary>
        bool boolDocumentChangingNames;
        /// <summary>
        /// Starts true and is changed only in the constructor, and only for the en-US UI culture.
        /// </summary>
        private bool bSaveWithLocale = true;
        private bool _bDisableFilePrint;
        private bool _bLogPrintHistoryFromDialog;
        /// <summary>
        /// Counts WorkbookDeactivate events since the last visible WorkbookActivate; two or more
        /// trigger a UI refresh on the next visible activation.
        /// </summary>
        private int _nUpdateCommandCnt;

        //Excel 2007 Constants lifted from the Excel 12 Library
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
        private bool m_CloseFromShutDown; //Bug 164303 & Bug 487615
        // Excel 2007 XL Extensions
        private const string XL_EXTENSION_WORKBOOK_12 = "xlsx";
        /// <summary>
        /// File extensions paired by name with the format indices above; several formats share one
        /// extension (txt for four formats, xls for three, csv for three), so an extension alone
        /// cannot identify the format.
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
        /// Number of format indices: 23 covers 0 through EXCEL2007FORMATINDEX_ADDIN_97 at 22.
        /// </summary>
        private const int EXCEL2007FORMATCOUNT = 23;

        //HRESULT ERROR code Values returned when Excel Save
        //failed or cancelled
        private const int ERR_EXCEL_SAVE_FAILED_OR_CANCELLED = -2146827284;
        #endregion //(Private Member Variables and Constants)

        #region DLL Import
        /// <summary>
        /// GetKeyState returns a short whose high bit (0x8000) is set while the given virtual key
        /// is down; WorkbookBeforeSave tests two keys this way.
        /// </summary>
        [DllImport("USER32.dll", EntryPoint = "GetKeyState")]
        private static extern short GetKeyState(uint nVirtKey);
        #endregion //(DLL Import)

        #region Public Interface Member Variables, Constants, and Accessors
        /// <summary>
        /// Read by the new, open, close and save handlers on each event, so a change affects only
        /// events delivered afterwards.
        /// </summary>
        public bool DisableEventsIfEmbedded
        {
            get { return m_DisableEventsIfEmbedded; }
            set { m_DisableEventsIfEmbedded = value; }
        }

        internal bool LogPrintHistoryFromDialogThisTime
        {
            set { _bLogPrintHistoryFromDialog = value; }
            get { return _bLogPrintHistoryFromDialog; }
        }
        #endregion //(Public Interface Member Variables, Constants, and Accessors)

        #region Constructor
        /// <summary>
        /// The save-with-locale flag stays true for every UI culture except en-US; for en-US it
        /// becomes false unless the registry DWORD EnableSaveWithLocale reads exactly 1. Example:
        /// culture de-DE gives true without reading the registry; en-US with the value 0 or 2 gives
        /// false; en-US with 1 gives true.
        /// </summary>
        public ConnectExcel(WSCommandManager cmdMgr)
        {
            m_CloseFromShutDown = false; //Bug 164303 & Bug 487615

            // Initialize event pointer.
            m_oConnectionPoint = null;
            m_Cookie = 0;
            boolDocumentChangingNames = false;
            _bDisableFilePrint = false;
            _bLogPrintHistoryFromDialog = true;

            _wsCmdMgr = cmdMgr;
            // The command manager is dereferenced here, so a null cmdMgr throws during
            // construction.
            _miscUtils = _wsCmdMgr.GetMiscUtils();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_arMonitorMarkedSavedDocuments = new ArrayList();
            m_arMonitorMarkedSavedDocumentsHash = new Hashtable();

            //Defect#349246: save with locale issue affects only on US machine

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "en-US")
            {
                //By Default for US Inglish version to be ignored, the registry setting is required
                bSaveWithLocale = false;
                //Over ride it if the Registry Setting is true
                RenreDex.IRegReadWrapper regWrapper = new RenreDex.ReadRegCustomClass();
                if (regWrapper != null)
                {
                    uint nSaveWithLocale = regWrapper.QueryDWORDValue("integration\\Options\\EnableSaveWithLocale", 0);
                    // Only 1 enables it; any other value, including the default 0 passed to the
                    // query, leaves the flag false.
                    if (nSaveWithLocale == 1)
                    {
                        bSaveWithLocale = true;
                    }
                }
            }

        }
        #endregion (Constructor)

        #region Office Events

        //Excel Event Handlers
        [DispId(1565)] // Event --> NewWorkbook
        public virtual void NewWorkbook(Excel._Workbook Wb)
        {
            // The new-workbook flow: when events are not suppressed for an embedded workbook, a
            // visible, non-add-in workbook with pre-profiling enabled triggers a connect attempt,
            // and the UI state is refreshed in either case.
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Read once up front because the same setting gates both the connect step below and
            // the later file-new step.
            bool bIsPreProfilingEnabled = IsPreProfilingEnabled();

            // With the flag off this is true without calling IsEmbedded; with it on, only
            // workbooks IsEmbedded rejects pass.
            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
            {
                if ((m_xlApp.Visible && !Wb.IsAddin) && bIsPreProfilingEnabled)
                {
                    WS.WSApplication wsApp = WS.WSApplication.GetWSApplication();
                    wsApp.SuspendSwitchManager();
                    // Connect failures are swallowed so the switch manager is still resumed and
                    // the UI refresh still runs.
                    try
                    {
                        _wsCmdMgr.SnapConnect();
                    }
                    catch
                    {
                    }
                    wsApp.ResumeSwitchManager();
                }

                // Runs for every workbook that passed the embedded check, including hidden ones
                // and add-ins.
                _wsCmdMgr.OnStartUpdateUI();
            }

            //PROFILING FIX to make this change removed here and moved to the NewDocumenConfig.
            if (bIsPreProfilingEnabled && this.DisableOnNewDocument())
            {
                // Outside the embedded check, so it runs whenever pre-profiling is on and
                // DisableOnNewDocument answers true, whatever the visibility or embedding; it
                // connects and then starts the file-new command.
                _wsCmdMgr.SnapConnect();
                _wsCmdMgr.WorkSiteFileNew();
            }

            // Wb is released after its last use; nothing below touches it.
            ComRelease(Wb);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Decides from the registry whether a new workbook goes straight to the file-new command.
        /// The per-user key is read first, and when it exists with a non-empty value string the
        /// per-machine key is not consulted. Only an exact "Y" or "y" counts as yes. Example: user
        /// value "y" gives true; user key missing and machine value "Y" gives true; user value
        /// "Yes" gives false and the machine key is skipped.
        /// </summary>
        protected virtual bool DisableOnNewDocument()
        {
            //Default is always to profile 
            bool bReturnValue = false;
            // Assume the machine key applies until a non-empty user value is found.
            bool bGlobalEncountered = true;
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel"))
            {
                if (key != null)
                {
                    string strRegValue = key.GetValue("DisableOnNewDocument", "N") as string;
                    // A missing value comes back as the default "N", whose length is 1, so an
                    // existing user key alone hides the machine key; only an empty string falls
                    // through to it.
                    if (strRegValue.Length > 0)
                        bGlobalEncountered = false;
                    // Case-sensitive exact match against the two accepted spellings; anything
                    // else, including "N", leaves the result false.
                    if ((new System.Collections.ArrayList { "Y", "y" }).Contains(strRegValue))
                        bReturnValue = true;
                }
            }

            if (bGlobalEncountered)
            {
                // Opened read-only and used only when the user key is absent or holds an empty
                // string.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel", false))
                {
                    if (key != null)
                    {
                        string strRegValue = key.GetValue("DisableOnNewDocument", "N") as string;
                        if ((new System.Collections.ArrayList { "Y", "y" }).Contains(strRegValue))
                            bReturnValue = true;
                    }
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Same user-then-machine lookup as DisableOnNewDocument, applied to the PreProfile value;
        /// returns false when neither key exists or neither holds "Y" or "y".
        /// </summary>
        protected virtual bool IsPreProfilingEnabled()
        {
            bool bReturnValue = false;
            bool bGlobalEncountered = true;
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel"))
            {
                if (key != null)
                {
                    string strRegValue = key.GetValue("PreProfile", "N") as string;
                    if (strRegValue.Length > 0)
                        bGlobalEncountered = false;
                    if ((new System.Collections.ArrayList { "Y", "y" }).Contains(strRegValue))
                        bReturnValue = true;
                }
            }

            if (bGlobalEncountered)
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration\Preprofiling\Excel", false))
                {
                    if (key != null)
                    {
                        string strRegValue = key.GetValue("PreProfile", "N") as string;
                        if ((new System.Collections.ArrayList { "Y", "y" }).Contains(strRegValue))
                            bReturnValue = true;
                    }
                }
            }
            return bReturnValue;
        }

        [DispId(1558)] // Event --> SheetSelectionChange
        public virtual void SheetSelectionChange(object sh, Excel.Range Target)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // The handler does no work of its own beyond releasing the sheet and range references
            // Excel passes in.
            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1559)] // Event --> SheetBeforeDoubleClick
        public virtual void SheetBeforeDoubleClick(object sh, Excel.Range Target, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Cancel is left unchanged, so Excel's double-click proceeds as normal.
            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1560)] // Event --> SheetBeforeRightClick
        public virtual void SheetBeforeRightClick(object sh, Excel.Range Target, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Same release-only pattern; Cancel is left unchanged, so the right-click proceeds as
            // normal.
            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1561)] // Event --> SheetActivate
        public virtual void SheetActivate(object sh)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1562)] // Event --> SheetDeactivate
        public virtual void SheetDeactivate(object sh)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1563)] // Event --> SheetCalculate
        public virtual void SheetCalculate(object sh)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sh);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }


        [DispId(1564)] // Event --> SheetChange
        public virtual void SheetChange(object sh, Excel.Range Target)
        {
            // Unlike the other sheet handlers, this one does not call EnterOfficeEventHandling or
            // LeaveOfficeEventHandling; it only releases its arguments.
            ComRelease(sh);
            ComRelease(Target);
        }



        [DispId(1567)] // Event --> WorkbookOpen
        public virtual void WorkbookOpen(Excel._Workbook Wb)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string strDebugMessage = "Excel::WorkbookOpen - Start";
            LogHelper.Debug(strDebugMessage);

            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
            {
                if (LogHelper.IsDebugEnabled)
                {
                    strDebugMessage = "Excel::WorkbookOpen - ";
                    strDebugMessage = strDebugMessage + " - Name of the document : " + GetCustomFullName(Wb);
                    strDebugMessage = strDebugMessage + " - Is Application visible : " + m_xlApp.Visible.ToString();
                    strDebugMessage = strDebugMessage + " - Is Worksite document : " + _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)).ToString();
                    LogHelper.Debug(strDebugMessage);
                    strDebugMessage = GetCustomFullName(Wb) + " is being opened";
                    LogHelper.Debug(strDebugMessage);
                }

                // Add-ins and workbooks opened in a hidden Excel instance get no open processing,
                // though the UI refresh below still runs for them.
                if (m_xlApp.Visible && !Wb.IsAddin)
                {
                    WS.WSApplication wsApp = WS.WSApplication.GetWSApplication();
                    wsApp.SuspendSwitchManager();
                    try
                    {
                        //don't need any more stuff if it is an NRL 
                        if (!_miscUtils.OpenWorkSiteNRL(Wb))
                        {
                            //Bug 164303 & Bug 487615 & 619158
                            if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)) && !_fileUtil.IsDocumentReadOnlyLink(GetCustomFullName(Wb)))
                            {
                                // Only for files IsWorkSiteDocument accepts that are not read-only
                                // links: connect, register the workbook with any matching session,
                                // drop it from the left-out file list, then refresh the window
                                // caption.
                                _wsCmdMgr.SnapConnect();
                                _wsCmdMgr.ConnectAnyRegisteredSession(Wb.FullName);
                                _wsCmdMgr.RemoveFileFromLeftoutFiles(Wb.FullName);
                                UpdateWindowCaption(Wb);
                            }

                            // Runs for every workbook OpenWorkSiteNRL did not handle, whether or
                            // not it passed the check above.
                            _miscUtils.TimeStampProfileFile(GetCustomFullName(Wb));
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in the open steps is logged and the switch manager is still
                        // resumed.
                        LogHelper.PublishException(ExceptionType.Combined, e, string.Empty);
                    }
                    wsApp.ResumeSwitchManager();
                }

                //WD14: #2087233 Consider all the contents of the Options dialog
                _wsCmdMgr.OnStartUpdateUI();
            }

            // Released whether or not the main work ran.
            ComRelease(Wb);

            strDebugMessage = "Excel::WorkbookOpen - End";
            LogHelper.Debug(strDebugMessage);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(1568)] // Event --> WorkbookActivate
        public virtual void WorkbookActivate(Excel._Workbook Wb)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // A refresh is requested only when at least two deactivations have built up. Example:
            // switching from workbook A to B gives one deactivation, so no refresh and the count
            // resets to 0; two deactivations with no visible activation in between (count 2)
            // trigger OnStartUpdateUI. While Excel is hidden the count is neither checked nor
            // reset.
            if ((null != m_xlApp) && m_xlApp.Visible)
            {
                if (_nUpdateCommandCnt >= 2)
                {
                    _wsCmdMgr.OnStartUpdateUI();
                }
                _nUpdateCommandCnt = 0;
            }

            ComRelease(Wb);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }


        [DispId(1569)] // Event --> WorkbookDeactivate
        public virtual void WorkbookDeactivate(Excel._Workbook Wb)
        {


            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Incremented on every deactivation, visible or not; WorkbookActivate reads and resets
            // it.
            _nUpdateCommandCnt++;

            ComRelease(Wb);
            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }


        [DispId(1570)] // Event --> WorkbookBeforeClose
        public virtual void WorkbookBeforeClose(Excel._Workbook Wb, ref bool Cancel)
        {
            // Add-ins, workbooks without windows, hidden windows and stand-alone mode leave early.
            // Otherwise extensions are told of the close and, unless they cancel or ignore the
            // save, InternalWorkbookBeforeClose and the link-close step run. Each exit path
            // releases Wb and the window objects it obtained and leaves event handling.
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            string strDebugMessage;

            if (LogHelper.IsDebugEnabled)
            {
                strDebugMessage = GetCustomFullName(Wb) + " is being closed.";
                LogHelper.Debug(strDebugMessage);
            }

            //-------------------------------
            // Excel treats an *.xla added
            // into the Excel Add-ins dialog
            // with a Workbook object that
            // has a Windows object, dated
            // as of the 07-05-2006 (build 2966)
            // build. This is just a hack
            // around it which is the difference
            // between this build and the previous
            // build.
            //-------------------------------
            Excel.Windows windows = Wb.Windows;
            // An add-in, or a workbook reported with no windows, gets only the trace and the
            // release.
            if (windows.Count == 0 || Wb.IsAddin)
            {
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                        (Wb == null ? "n/a" : Wb.Saved.ToString()), Cancel));
                }

                // The Windows collection was obtained by this handler, so it is released here
                // along with Wb.
                RecursiveComRelease(Wb);
                RecursiveComRelease(windows);

                LogHelper.Debug("Windows Count 0");

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();

                return;
            }

            // COM collections are 1-based, so index 1 is the first window; only its visibility is
            // tested.
            Excel.Window window = windows[1] as Excel.Window;

            if (!window.Visible)
            {
                //Stop the prompts for closing SessionManager related documents
                if (Wb.Saved == false && _fileUtil.IsDocumentReadOnlyLink(Wb.FullName))
                {
                    // Marking a read-only link as saved keeps Excel from asking to save changes
                    // when the hidden window closes.
                    Wb.Saved = true;
                }

                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                        (Wb == null ? "n/a" : Wb.Saved.ToString()), Cancel));
                }

                RecursiveComRelease(Wb);
                RecursiveComRelease(window);
                RecursiveComRelease(windows);

                LogHelper.Debug("Visible false");

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();

                return;
            }

            //no closing of documents if local.
            if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.kApplicationStandAloneMode)
            {
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                        (Wb == null ? "n/a" : Wb.Saved.ToString()), Cancel));
                }

                RecursiveComRelease(Wb);
                RecursiveComRelease(window);
                RecursiveComRelease(windows);

                LogHelper.Debug("Local Mode");

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();

                return;
            }
            // Raised before any close decision, so the properties bar hears of the close even if
            // extensions later cancel it.
            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseDestroyEvent(Wb);

            // Any Cancel value set earlier is discarded here, so the extension calls below always
            // start from a close that is going ahead.
            Cancel = false;

            // For embedded workbooks with events suppressed, only the destroy event and the Cancel
            // reset above apply.
            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
            {
                // Suspended here and resumed after the try/catch, so an exception inside still
                // reaches the resume.
                WS.WSApplication.GetWSApplication().SuspendSwitchManager();
                try
                {
                    //CORE : change Bumper for this object type  

                    FullNameBumper bumper = new FullNameBumper();

                    if (LogHelper.IsDebugEnabled)
                    {
                        bool bIsDocumentSaved = Wb.Saved;
                        strDebugMessage = "Excel::WorkbookBeforeClose - Initial Values";
                        strDebugMessage = strDebugMessage + " - Close to be canceled : " + Cancel.ToString();
                        strDebugMessage = strDebugMessage + " - Is Workbook Saved : " + bIsDocumentSaved.ToString();
                        strDebugMessage = strDebugMessage + " - Can Get FullName property of Workbook object : " + bumper.CanGetFullName(Wb).ToString();
                        strDebugMessage = strDebugMessage + " - Is Excel Application visible : " + m_xlApp.Visible.ToString();
                        LogHelper.Debug(strDebugMessage);
                    }

                    //Validate if the incoming object "Wb" is a Worksite document and also
                    //if the Window is visible
                    //CORE : 1.  fix for Middleware integration Custom Object - Cannot get the FullName and throws the Exception. 
                    //visible is true if opened through dialog boxes
                    //if not visible, perform default save
                    if (true == bumper.CanGetFullName(Wb) && m_xlApp.Visible)
                    {
                        if (LogHelper.IsDebugEnabled)
                        {
                            strDebugMessage = "Excel::WorkbookBeforeClose - Fire Worksite close events";
                            strDebugMessage = strDebugMessage + " - Workbook Name - " + GetCustomFullName(Wb);
                            strDebugMessage = strDebugMessage + " - To be checked-in : " + _fileUtil.ShouldNotBeCheckedIn(GetCustomFullName(Wb).ToString()).ToString();
                            strDebugMessage = strDebugMessage + " - Is operating inside other container : " + IsOperatingInsideOtherContainer(Wb).ToString();
                            LogHelper.Debug(strDebugMessage);

                            // IsWorkSiteFileModified returning 1 is logged as saved before close;
                            // any other value as not saved.
                            if (_fileUtil.IsWorkSiteFileModified(GetCustomFullName(Wb)) == 1)
                            {
                                LogHelper.Debug("Workbook " + GetCustomFullName(Wb) + " is saved before close");
                            }
                            else
                            {
                                LogHelper.Debug("Workbook " + GetCustomFullName(Wb) + " is not saved before close");
                            }
                        }

                        // Set when extensions cancel the close or ask to ignore the save, which
                        // also suppresses the final debug summary.
                        bool bSkipFinalValues = false;

                        // Files ShouldNotBeCheckedIn accepts skip every extension call and the
                        // close path; only the final debug summary runs for them.
                        if (!_fileUtil.ShouldNotBeCheckedIn(GetCustomFullName(Wb)))
                        {
                            bool bIgnoreIManSave = false;
                            // Cancel was reset to false above, so Close2 always fires; Close3 then
                            // fires once: directly when Close2 leaves both flags clear, otherwise
                            // through this flag afterwards, carrying the flags Close2 returned.
                            bool bSkipCall3 = true;

                            if (!Cancel)
                            {
                                _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose2(Wb, ref bIgnoreIManSave, ref Cancel);
                                if (!Cancel && !bIgnoreIManSave)
                                {
                                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose3(Wb, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bIgnoreIManSave, ref Cancel);
                                    bSkipCall3 = false;
                                }
                            }

                            strDebugMessage = "Excel::WorkbookBeforeClose - Fired Worksite close events";
                            strDebugMessage = strDebugMessage + " - Is Close to be cancelled : " + Cancel.ToString();
                            strDebugMessage = strDebugMessage + " - Ignore weldaVo Save : " + bIgnoreIManSave.ToString();

                            LogHelper.Debug(strDebugMessage);

                            // Reached only when Close2 cancelled the close or asked to ignore the
                            // save, so Close3 still sees that outcome.
                            if (bSkipCall3)
                            {
                                _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose3(Wb, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bIgnoreIManSave, ref Cancel);
                            }

                            // Either flag ends the processing here: the close is left as the
                            // extensions decided.
                            if (!(Cancel || bIgnoreIManSave))
                            {
                                // Inside another container the close proceeds with no save or link
                                // handling.
                                if (IsOperatingInsideOtherContainer(Wb))
                                {
                                    Cancel = false;
                                }
                                else
                                {
                                    //Bug 150993; don't call weldaVo write when the file is protected
                                    //some documents remain open on protection error and tried to save them again
                                    //IfProtectedView() is basicallyo for Proctected View Excel and should not stop the Save if check out is true
                                    bool bPreventFileSave = _fileUtil.IsDocumentReadOnlyLink(GetCustomFullName(Wb));

                                    if (false == bPreventFileSave)
                                    {
                                        // Captured before InternalWorkbookBeforeClose so the test
                                        // uses the name and Saved state from before that call.
                                        // Example: if IsDocumentNew reports true for an unsaved
                                        // workbook, the result is false || (true && true) = true,
                                        // so OnCloseLinks runs even though IsWorkSiteDocument is
                                        // false.
                                        bool bIsOldWorkSiteDocument = _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)) || (this.IsDocumentNew(Wb.FullName) && !Wb.Saved);

                                        InternalWorkbookBeforeClose(Wb, ref Cancel);
                                        //HACK to make integration work with Excel 12 - SendMail in processing datatable#946333
                                        //Bug 725454
                                        //_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)) alone is false for new weldaVo documents
                                        //but this is invalid as it may / will mean that Checkin event will not get called for new documents
                                        //for Controled autosave or Checkin prompt settings
                                        //Having this check will mean that the Document will never get Checked in (on Save) as the
                                        //IsWorkSiteDocument will return faulse as newly created weldaVo Documents will not have the Customproperty Set
                                        if (bIsOldWorkSiteDocument)
                                        {
                                            _wsCmdMgr.OnCloseLinks(Wb.FullName, Wb);
                                        }
                                    }

                                    //End Bug 150993
                                }
                            }
                            else
                            {
                                bSkipFinalValues = true;
                            }
                        }

                        // Reads Wb.FullName once into a local and logs the file size through
                        // _miscUtils.
                        if (!bSkipFinalValues && LogHelper.IsDebugEnabled)
                        {
                            string strDocName = Wb.FullName;
                            strDebugMessage = "Excel::WorkbookBeforeClose - Final Values";
                            strDebugMessage = strDebugMessage + " - Document to be closed - " + strDocName;
                            strDebugMessage = strDebugMessage + " - Close to be canceled : " + Cancel.ToString();
                            strDebugMessage = strDebugMessage + " - Is Document Saved : " + Wb.Saved.ToString();
                            strDebugMessage = String.Concat(strDebugMessage, " - Size: ", _miscUtils.GetFileSize(strDocName));

                            LogHelper.Debug(strDebugMessage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the close flow is logged, the switch manager is resumed and
                    // the UI refreshed; Cancel keeps whatever value it had reached.
                    LogHelper.PublishException(ExceptionType.Combined, ex, "WorkbookBeforeClose");
                }

                WS.WSApplication.GetWSApplication().ResumeSwitchManager();

                //WD14: #2087233 Consider all the contents of the Options dialog
                _wsCmdMgr.OnStartUpdateUI();
            }

            if (LogHelper.IsDebugEnabled)
            {
                LogHelper.TraceExit(String.Format("File is Saved: {0}, ref Cancel: {1}",
                    (Wb == null ? "n/a" : Wb.Saved.ToString()), Cancel));
            }

            // The name is read before the release because Wb is not used afterwards;
            // RemoveRecentFiles gets only this string.
            string strWorkBookName = Wb.Name;
            RecursiveComRelease(Wb);
            RecursiveComRelease(window);
            RecursiveComRelease(windows);

            // Errors here are only logged, so a failed recent-files cleanup does not stop the
            // handler from leaving event handling.
            try
            {
                _miscUtils.RemoveRecentFiles(strWorkBookName);
            }
            catch (Exception ex)
            {
                LogHelper.Debug(ex.Message);

                LogHelper.Debug("_miscUtils.RemoveRecentFiles error");
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }



        [DispId(1571)] // Event --> WorkbookBeforeSave
        public virtual void WorkbookBeforeSave(Excel._Workbook Wb, bool SaveAsUI, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Acts on saves only when Excel is visible: for documents IsWorkSiteDocument accepts
            // it may rewrite OLE links through OnFileSaveDocument; for other workbooks, with
            // SaveAsUI and boolEvent both true, the save is handed to the FileSave command.
            string strDebugMessage;

            if (LogHelper.IsDebugEnabled)
            {
                strDebugMessage = "Excel::WorkbookBeforeSave";

                strDebugMessage = strDebugMessage + " - FileName of the Workbook : " + GetCustomFullName(Wb);

                // Cancel is only read here for logging; it is not changed by this block.
                if (Cancel)
                    strDebugMessage = strDebugMessage + " - Save is going to be cancelled : " + Cancel.ToString();
                else
                    strDebugMessage = strDebugMessage + " - Save to Continue : " + false.ToString();

                LogHelper.Debug(strDebugMessage);
                strDebugMessage = GetCustomFullName(Wb) + " is being saved";
                LogHelper.Debug(strDebugMessage);

                if (Cancel)
                    LogHelper.Debug("Save will be cancelled");
            }



            if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
            {
                if (LogHelper.IsDebugEnabled)
                {
                    strDebugMessage = "Excel::WorkbookBeforeSave";
                    strDebugMessage = strDebugMessage + " - Is Application Visible : " + m_xlApp.Visible.ToString();
                    strDebugMessage = strDebugMessage + " - Is Document in weldaVo : " + _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)).ToString();
                    strDebugMessage = strDebugMessage + " - Is Document changing names : " + boolDocumentChangingNames.ToString();
                    strDebugMessage = strDebugMessage + " - Is OLE Linking support enabled : " + _miscUtils.IsOLELinkingEnabled().ToString();
                    LogHelper.Debug(strDebugMessage);
                }

                // Both key states must have the high (key-down) bit set for this to be true. The value is
                // used only for workbooks that are not server documents, where it decides,
                // together with SaveAsUI, whether the save is handed to the FileSave command.
                bool boolEvent = (GetKeyState(17) & 0x8000) != 0 && (GetKeyState(83) & 0x8000) != 0;

                if (m_xlApp.Visible)
                {
                    // The test uses GetCustomFullName, while OnFileSaveDocument receives
                    // Wb.FullName.
                    if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                    {
                        //gag the events to update the Word OLE links to operate on the new file name
                        WS.WSApplication wsApp = WS.WSApplication.GetWSApplication();
                        // The switch manager stays suspended for the whole branch, including when
                        // no rewrite happens.
                        wsApp.SuspendSwitchManager();

                        //bug 603286 added condition if document is newly profiled (is renamed => boolDocumentChangingNames set to true)
                        //then call to rewrite excel OLE links must be skipped
                        //(old comment: has to do with the fact that on update method document name is set and not checked)
                        if (!boolDocumentChangingNames)
                        {
                            // With OLE linking disabled only a log line is written and no links
                            // change.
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
                    else if (SaveAsUI && boolEvent)
                    {
                        //OnFileSaveDocument does not work for new documents
                        //call a redirected command of File Save-->SaveInWorkSite
                        //note: this come from SendMailRecipients Metadata handling; not from Save or Save As
                        //normal path

                        //Import the Document through the File>Save Command
                        WS.WSApplication wsApp = WS.WSApplication.GetWSApplication();
                        wsApp.SuspendSwitchManager();
                        // Cancel is passed by reference, so the FileSave command decides whether
                        // Excel's own save continues.
                        _wsCmdMgr.OnMSOfficeAction("FileSave", ref Cancel);
                        wsApp.ResumeSwitchManager();
                    }
                }
            }


            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }



        #endregion (Message Handlers)

    }
}
