/*
 * Receives Excel application events for ConnectExcel through their COM dispatch IDs and passes the
 * few that matter to the command manager held in _wsCmdMgr. When _wsCmdMgr is set, each bracketed
 * handler calls EnterOfficeEventHandling first and LeaveOfficeEventHandling last, and many
 * handlers do nothing in between except pass their event arguments to ComRelease. Printing,
 * protected-view open, edit and close, saving, and window activation and deactivation carry real
 * logic. That logic is usually gated by the embedded-workbook filter, window visibility and
 * IsWorkSiteDocument, and the switch manager is suspended around the command-manager calls.
 * Instance flags such as _bDisableFilePrint and bSaveWithLocale carry state between handlers and
 * between nested firings of the same event.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.IO;

    using Com.jaldenex.worksite;
    using Jaldenex.Worksite.Common;
    using System.Runtime.InteropServices;

    using Com.weldaVo.QuickCheckIn;
    using Microsoft.Win32;
    using Com.weldaVo.WorkSiteLib;
 
    using Office = Microsoft.Office.Core;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Excel = Microsoft.Office.Interop.Excel;
    using Com.weldaVo.WorkSiteOfficeAddins.Properties;

    using Com.weldaVo.WorkSiteAddinInterfaces;

        public partial class ConnectExcel : IExcelAppEvents14, IDisposable
        {
            #region IExcelAppEvents

            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookBeforePrint event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Cancel"></param>
            [DispId(1572)]
            public virtual void WorkbookBeforePrint(Excel._Workbook Wb, ref bool Cancel)
            {
                // Marks entry into Office event handling. Each early return below calls
                // LeaveOfficeEventHandling itself, and every other path reaches the final Leave
                // call, so a normal exit never leaves the pair unbalanced.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // The test equals !m_DisableEventsIfEmbedded || !IsEmbedded(ref Wb), so it fails
                // only when embedded filtering is on and the workbook is embedded. Example: with
                // the filter on and an embedded workbook it evaluates false || (true && false), so
                // all print logic is skipped and only the final Leave runs. With the filter off,
                // short-circuiting means IsEmbedded is never called.
                if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
                {
                    // When print logging is turned off, the handler exits without touching Cancel,
                    // so Excel prints normally and no print is correlated or recorded.
                    if (!_miscUtils.IsEnablePrintLogging())
                    {
                        if (_wsCmdMgr != null)
                            _wsCmdMgr.LeaveOfficeEventHandling();
                        return;
                    }

                    // Only a visible Excel instance is processed. For a hidden instance, control
                    // drops straight through to the Finally label below.
                    if (m_xlApp.Visible == true)
                    {
                        // Cancel is reset to false first, so every later branch starts from
                        // allowing the print. Only the specific branches below set it to true.
                        Cancel = false;
                        // Workbooks hosted in another container are left alone. This return
                        // happens before SuspendSwitchManager, so there is nothing to resume.
                        if (IsOperatingInsideOtherContainer(Wb))
                        {
                            if (_wsCmdMgr != null)
                                _wsCmdMgr.LeaveOfficeEventHandling();
                            return;
                        }

                        // Only files that _fileUtil recognises through GetCustomFullName are
                        // handled further. Any other workbook prints with Cancel still false and
                        // nothing logged.
                        if (!(_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb))))
                        {
                            if (_wsCmdMgr != null)
                                _wsCmdMgr.LeaveOfficeEventHandling();
                            return;
                        }

                        // Exceptions thrown from here on are caught by the catch below and
                        // ignored. Control then continues at the Finally label, so the switch
                        // manager is still resumed.
                        try
                        {
                            // If the command manager refuses the file operation, the user hears a
                            // beep, _bDisableFilePrint is cleared and the method exits with Cancel
                            // still false. This return comes before SuspendSwitchManager, so
                            // skipping the Finally label leaves nothing unresumed.
                            if (!_wsCmdMgr.ShouldAllowFileOperation())
                            {
                                Console.Beep();
                                _bDisableFilePrint = false;
                                if (_wsCmdMgr != null)
                                    _wsCmdMgr.LeaveOfficeEventHandling();
                                return;
                            }

                            ((WSApplication)WSApplication.GetWSApplication()).SuspendSwitchManager();

                            // For a null workbook the warning text has %1 replaced by the workbook
                            // wording. The goto then reaches Finally so the switch manager
                            // suspended just above is resumed.
                            if (Wb == null)
                            {
                                MessageBox.Show(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_PRINT.Replace("%1", LocalizableResources.IDS_WORKBOOK), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                goto Finally;
                            }
                           
                            // SnapConnect runs only after the switch manager is suspended, and
                            // before the print-job check and the extensibility events in this
                            // call.
                            _wsCmdMgr.SnapConnect();
                            bool bShowWSDialog = true;
                            // nNoTSPDisplay ends up as the inverse of _bDisableFilePrint and is
                            // passed to IsHandlePrintJobRequired, which can also change
                            // bShowWSDialog by reference.
                            bool nNoTSPDisplay = true;
                            // If we dont want to get the print dialog twice
                            // we can do this 
                            if (_bDisableFilePrint == true)
                                nNoTSPDisplay = false;
                            else
                                nNoTSPDisplay = true;

                            // Builds the full path from Path, the application's PathSeparator and
                            // Name. Example: Path C:\Docs, separator \ and Name Book1.xlsx give
                            // C:\Docs\Book1.xlsx. An unsaved workbook has an empty Path, so only
                            // its Name, such as Book1, is used. This string is what FilePrintOut
                            // receives below.
                            string strFullName = "";
                            if (!String.IsNullOrEmpty(Wb.Path))
                                strFullName = Wb.Path + ((Excel._Application)Wb.Application).PathSeparator + Wb.Name;
                            else
                                strFullName = Wb.Name;

                            // When the command manager reports that it need not handle the job,
                            // bShowWSDialog decides the result. True leaves Cancel false so
                            // Excel's own print goes ahead; false cancels the print. Both outcomes
                            // jump to Finally, which resumes the switch manager and clears
                            // _bDisableFilePrint again.
                            if (!_wsCmdMgr.IsHandlePrintJobRequired(Wb, nNoTSPDisplay, ref bShowWSDialog))
                            {
                                if (bShowWSDialog == true)
                                {
                                    // User is choosing to print TSP and didnt show our dialog
                                    _bDisableFilePrint = true;
                                    Cancel = false;                             
                                }
                                else
                                    Cancel = true;

                                goto Finally;
                            }

                            // These two flags are shared by both extensibility calls below. The
                            // second call starts from whatever the first one set, so a listener on
                            // either can request third-party printing or cancellation.
                            bool bShow3PartyPrint = false;
                            bool bCancel = false;

                            _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint(Wb, ref bShow3PartyPrint, ref bCancel);
                            _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint2(Wb, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bShow3PartyPrint, ref bCancel);
                            // On Excel 2010 or later the print is recorded here with a page count
                            // of 0, and bShow3PartyPrint is forced true. As a result, the
                            // page-counting branch further down never runs for these versions.
                            if (MiscUtils.IsExcel2010OrLater(m_xlApp))
                            {
                                //Excel apparently handles calling us - correlate print events for logging since they dont fire the right event - plus we cant pass cancel
                                bShow3PartyPrint = true;
                                _wsCmdMgr.FilePrintOut(strFullName, 0);
                            }

                            // _bLogPrintHistoryFromDialog is cleared whenever third-party printing
                            // is in effect, which includes every Excel 2010 or later call. Cancel
                            // is forced back to false only while _bDisableFilePrint is unset.
                            if (bShow3PartyPrint == true)
                            {
                                _bLogPrintHistoryFromDialog = false;
                                if (_bDisableFilePrint == false)
                                    Cancel = false;
                            }

                            // A cancel request from any extensibility listener overrides the
                            // earlier Cancel = false, even when bShow3PartyPrint was also set. The
                            // goto then skips the page-count logging.
                            if (bCancel == true)
                            {
                                Cancel = true;
                                goto Finally;
                            }

                            // An API user will always do global overrides - perform corellation for UI Print
                            if (_bDisableFilePrint == false && bShow3PartyPrint == false)
                            {
                                int nPages = 0;
                                // nPages stays 0 when PrintPreviewOverride returns 1. Otherwise
                                // the result of the GET.DOCUMENT(50) Excel 4 macro is converted to
                                // int and used as the page count. Example: an override value of 1
                                // leads to FilePrintOut(strFullName, 0).
                                if (_miscUtils.PrintPreviewOverride() != 1)
                                    nPages = (int)Convert.ChangeType(m_xlApp.ExecuteExcel4Macro("GET.DOCUMENT(50)"), typeof(int));
                                _wsCmdMgr.FilePrintOut(strFullName, nPages);
                            }
                        }
                        catch
                        {
                            // do nothing
                        }
                    }
                // This label is reached by the goto jumps, by falling out of the visible branch
                // and after the catch. On each of those paths it resumes the switch manager and
                // clears _bDisableFilePrint.
                Finally:
                    ((WSApplication)WSApplication.GetWSApplication()).ResumeSwitchManager();
                    _bDisableFilePrint = false;
                }

                // Final Leave for every path that did not return early, including those that went
                // through the Finally label.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookNewSheet event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="sh"></param>
            [DispId(1573)]
            public virtual void WorkbookNewSheet(Excel._Workbook Wb, object sh)
            {
                // Beyond the enter/leave bracket, this event only passes the workbook and the new
                // sheet to ComRelease.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                ComRelease(Wb);
                ComRelease(sh);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookAddinInstall event
            /// </summary>
            /// <param name="Wb"></param>
            [DispId(1574)]
            public virtual void WorkbookAddinInstall(Excel._Workbook Wb)
            {
                // No action is taken for an add-in install; the add-in workbook is only passed to
                // ComRelease.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                ComRelease(Wb);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookAddinUninstall event
            /// </summary>
            /// <param name="Wb"></param>
            [DispId(1575)]
            public virtual void WorkbookAddinUninstall(Excel._Workbook Wb)
            {
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Unlike the other handlers here, the uninstalled workbook goes to
                // RecursiveComRelease rather than ComRelease.
                RecursiveComRelease(Wb);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
           
            /// <summary>
            /// Event handler for IExcelAppEvents::WindowResize event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Wn"></param>
            [DispId(1554)]
            public virtual void WindowResize(Excel._Workbook Wb, Excel.Window Wn)
            {
                // Window resizing needs no work; both the workbook and the window are handed to
                // ComRelease.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                ComRelease(Wb);
                ComRelease(Wn);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WindowActivate event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Wn"></param>
            [DispId(1556)]
            public virtual void WindowActivate(Excel._Workbook Wb, Excel.Window Wn)
            {
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // The workbook is passed to the properties bar's activate event before ComRelease
                // runs on it. The raise must stay ahead of the release calls.
                _wsCmdMgr.GetWSPropertiesBarEvent().RaiseActivateEvent(Wb);

                // Release references to COM objects
                ComRelease(Wb);
                ComRelease(Wn);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WindowDeactivate event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Wn"></param>
            [DispId(1557)]
            public virtual void WindowDeactivate(Excel._Workbook Wb, Excel.Window Wn)
            {
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Same embedded filter as in WorkbookBeforePrint. Only when it passes does a
                // window deactivation add one to _nUpdateCommandCnt; the arguments are released
                // either way.
                if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
                {
                    _nUpdateCommandCnt += 1;
                }

                // Release references to COM objects
                ComRelease(Wb);
                ComRelease(Wn);
                   
                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::SheetFollowHyperlink event
            /// </summary>
            /// <param name="sh"></param>
            /// <param name="Target"></param>
            [DispId(1854)]
            public virtual void SheetFollowHyperlink(object sh, Excel.Hyperlink Target)
            {
                // Following a hyperlink is not acted on. The sheet and the hyperlink are only
                // handed to ComRelease.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(sh);
                ComRelease(Target);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();

            }
            /// <summary>
            /// Event handler for IExcelAppEvents::SheetPivotTableUpdate event
            /// </summary>
            /// <param name="sh"></param>
            /// <param name="Target"></param>
            [DispId(2157)]
            public virtual void SheetPivotTableUpdate(object sh, Excel.PivotTable Target)
            {
                // A pivot table update needs no work here. Both the sheet and the pivot table go
                // to ComRelease.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();


                // Release references to COM objects
                ComRelease(sh);
                ComRelease(Target);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookPivotTableCloseConnection event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Target"></param>
            [DispId(2160)]
            public virtual void WorkbookPivotTableCloseConnection(Excel._Workbook Wb, Excel.PivotTable Target)
            {
                // Closing a pivot connection is not tracked. The workbook and the pivot table are
                // only released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(Wb);
                ComRelease(Target);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookPivotTableOpenConnection event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Target"></param>
            [DispId(2161)]
            public virtual void WorkbookPivotTableOpenConnection(Excel._Workbook Wb, Excel.PivotTable Target)
            {
                // Opening a pivot connection is handled exactly like closing one: only the
                // arguments are released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();


                // Release references to COM objects
                ComRelease(Wb);
                ComRelease(Target);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookSync event
            /// </summary>
            /// <param name="oWB"></param>
            /// <param name="SyncType"></param>
            [DispId(2289)]
            public virtual void WorkbookSync(Excel._Workbook oWB, Office.MsoSyncEventType SyncType)
            {
                // The SyncType value is not read; only the workbook is passed to ComRelease.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(oWB);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookBeforeXmlImport event
            /// </summary>
            /// <param name="oWB"></param>
            /// <param name="oMap"></param>
            /// <param name="sUrl"></param>
            /// <param name="IsRefresh"></param>
            /// <param name="Cancel"></param>
            [DispId(2290)]
            public virtual void WorkbookBeforeXmlImport(Excel._Workbook oWB, Excel.XmlMap oMap, string sUrl, [MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
            {
                // Cancel is never changed here, so the XML import proceeds as Excel decided. sUrl
                // and IsRefresh are not read.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(oWB);
                ComRelease(oMap);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookAfterXmlImport event
            /// </summary>
            /// <param name="oWB"></param>
            /// <param name="oMap"></param>
            /// <param name="IsRefresh"></param>
            /// <param name="Result"></param>
            [DispId(2291)]
            public virtual void WorkbookAfterXmlImport(Excel._Workbook oWB, Excel.XmlMap oMap, [MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, Excel.XlXmlImportResult Result)
            {
                // The import result is not inspected. Only the workbook and the XML map are
                // released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(oWB);
                ComRelease(oMap);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookBeforeXmlExport event
            /// </summary>
            /// <param name="oWB"></param>
            /// <param name="oMap"></param>
            /// <param name="sUrl"></param>
            /// <param name="Cancel"></param>
            [DispId(2292)]
            public virtual void WorkbookBeforeXmlExport(Excel._Workbook oWB, Excel.XmlMap oMap, string sUrl, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
            {
                // Cancel is left as received, so the export is never blocked by this handler.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();


                // Release references to COM objects
                ComRelease(oWB);
                ComRelease(oMap);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookAfterXmlExport event
            /// </summary>
            /// <param name="oWB"></param>
            /// <param name="oMap"></param>
            /// <param name="sUrl"></param>
            /// <param name="Result"></param>
            [DispId(2293)]
            public virtual void WorkbookAfterXmlExport(Excel._Workbook oWB, Excel.XmlMap oMap, string sUrl, Excel.XlXmlExportResult Result)
            {
                // The export result and target URL are not used. Only the COM arguments are
                // released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(oWB);
                ComRelease(oMap);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookRowsetComplete event
            /// </summary>
            /// <param name="oWB"></param>
            /// <param name="sDesciption"></param>
            /// <param name="sSheet"></param>
            /// <param name="Success"></param>
            [DispId(2611)]
            public virtual void WorkbookRowsetComplete(Excel._Workbook oWB, string sDesciption, string sSheet, [MarshalAs(UnmanagedType.VariantBool)] bool Success)
            {
                // Rowset completion is not acted on, whatever the Success value. Only the workbook
                // is released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(oWB);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::AfterCalculate event
            /// </summary>
            [DispId(2612)]
            public virtual void AfterCalculate()
            {
                //  nothing to do
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::SheetPivotTableAfterValueChange event
            /// </summary>
            /// <param name="Sh"></param>
            /// <param name="TargetPivotTable"></param>
            /// <param name="TargetRange"></param>
            [DispId(2895)]
            public virtual void SheetPivotTableAfterValueChange([MarshalAs(UnmanagedType.IDispatch)] object Sh, Excel.PivotTable TargetPivotTable, Excel.Range TargetRange)
            {
                // All three COM arguments, including the changed range, go to ComRelease.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(Sh);
                ComRelease(TargetPivotTable);
                ComRelease(TargetRange);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::SheetPivotTableBeforeAllocateChanges event
            /// </summary>
            /// <param name="Sh"></param>
            /// <param name="TargetPivotTable"></param>
            /// <param name="ValueChangeStart"></param>
            /// <param name="ValueChangeEnd"></param>
            /// <param name="Cancel"></param>
            [DispId(2896)]
            public virtual void SheetPivotTableBeforeAllocateChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, Excel.PivotTable TargetPivotTable,
                                                                    long ValueChangeStart, long ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
            {
                // Cancel and the change bounds are not read. Only the sheet and the pivot table
                // are released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(Sh);
                ComRelease(TargetPivotTable);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::SheetPivotTableBeforeCommitChanges event
            /// </summary>
            /// <param name="Sh"></param>
            /// <param name="TargetPivotTable"></param>
            /// <param name="ValueChangeStart"></param>
            /// <param name="ValueChangeEnd"></param>
            /// <param name="Cancel"></param>
            [DispId(2897)]
            public virtual void SheetPivotTableBeforeCommitChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, Excel.PivotTable TargetPivotTable,
                                                                    long ValueChangeStart, long ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
            {
                // Same as the allocate handler: Cancel and the bounds are left alone, and the two
                // COM arguments are released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(Sh);
                ComRelease(TargetPivotTable);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::SheetPivotTableBeforeDiscardChanges event
            /// </summary>
            /// <param name="Sh"></param>
            /// <param name="TargetPivotTable"></param>
            /// <param name="ValueChangeStart"></param>
            /// <param name="ValueChangeEnd"></param>
            [DispId(2898)]
            public virtual void SheetPivotTableBeforeDiscardChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, Excel.PivotTable TargetPivotTable, long ValueChangeStart, long ValueChangeEnd)
            {
                // Discarded pivot changes need no work. The sheet and the pivot table are
                // released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Release references to COM objects
                ComRelease(Sh);
                ComRelease(TargetPivotTable);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::ProtectedViewWindowOpen event
            /// </summary>
            /// <param name="Pvw"></param>
            [DispId(2903)]
            public virtual void ProtectedViewWindowOpen(Excel.ProtectedViewWindow Pvw)
            {
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Protected-view windows that open before startup finishes are not processed. Only
                // Pvw is released, because Wb is never fetched on that path.
                if (_wsCmdMgr.IsStartupCompleted())
                {

                    // Wb comes from the window and is released on every path inside this block:
                    // either at the early goto or at the ComRelease after the filters.
                    Excel._Workbook Wb = Pvw.Workbook;

                    if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
                    {
                        if (Pvw.Visible)
                        {
                            // Hosted workbooks and the Both connection mode skip all processing.
                            // Wb must be released here because the goto jumps past the release
                            // further down.
                            if (IsOperatingInsideOtherContainer(Wb) ||
                                _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enApplicationModeBoth)
                            {
                                ComRelease(Wb);

                                goto Finally;
                            }

                            // Only recognised documents get a session and a caption. Any other
                            // file falls through to the Wb release.
                            if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                            {
                                ((WSApplication)WSApplication.GetWSApplication()).SuspendSwitchManager();

                                // Connection failures are logged and then ignored, so that
                                // OnOpenDocument and the caption update still run.
                                try
                                {
                                    _wsCmdMgr.SnapConnect();
                                    _wsCmdMgr.ConnectAnyRegisteredSession(Wb.FullName);
                                }
                                catch (Exception e)
                                {
                                    LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                                }

                                // OnOpenDocument returns the text used for the window caption. A
                                // null or empty result leaves the caption as Excel set it.
                                string strWSDocPath = _wsCmdMgr.OnOpenDocument(GetCustomFullName(Wb), Wb, false);

                                if (!String.IsNullOrEmpty(strWSDocPath))
                                {
                                    // The protected-view label is appended before the length
                                    // check, so a long path loses the label first. Example: if the
                                    // path alone is already MAX_EXCEL_CAPTION characters long, the
                                    // Substring cuts off the whole appended label.
                                    strWSDocPath += " [" + LocalizableResources.IDS_PROTECTED_VIEW + "]";

                                    if (strWSDocPath.Length > MAX_EXCEL_CAPTION)
                                        strWSDocPath = strWSDocPath.Substring(0, MAX_EXCEL_CAPTION);
                                    Pvw.Caption = strWSDocPath;
                                }

                                
                                ((WSApplication)WSApplication.GetWSApplication()).ResumeSwitchManager();
                            }
                        }
                    }
                    // Releases the workbook on each path that did not take the early goto,
                    // including when the filter or a hidden window skipped the work.
                    ComRelease(Wb);
                }
            // Pvw itself is released on every path, including when startup had not completed.
            Finally:
                ComRelease(Pvw);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::ProtectedViewWindowBeforeEdit event
            /// </summary>
            /// <param name="Pvw"></param>
            /// <param name="Cancel"></param>
            [DispId(2905)]
            public virtual void ProtectedViewWindowBeforeEdit(Excel.ProtectedViewWindow Pvw, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
            {
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                
                Excel._Workbook Wb = Pvw.Workbook;

                // A Cancel that arrives already true is only logged. Processing continues, and
                // EditWSProtectedFile receives that value by reference.
                if (Cancel)
                {
                    LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
                }

                if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
                {
                    if (Pvw.Visible)
                    {
                        try
                        {
                            // In the Both and ServerOnly modes nothing is done. The goto leaves
                            // the try before SuspendSwitchManager, so skipping ResumeSwitchManager
                            // keeps suspend and resume balanced.
                            if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enApplicationModeBoth ||
                                _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enApplicationModeServerOnly)
                            {
                                goto Finally;// already editing server document in protected view; who cares
                            }
                            if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                            {
                                // Only in NoServerSession mode are SnapConnect and
                                // ConnectAnyRegisteredSession called before editing. Other modes
                                // that reach this point go straight to the edit call.
                                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enApplicationModeNoServerSession)
                                {
                                    _wsCmdMgr.SnapConnect();
                                    _wsCmdMgr.ConnectAnyRegisteredSession(Wb.FullName);
                                }

                                ((WSApplication)WSApplication.GetWSApplication()).SuspendSwitchManager();

                                // EditWSProtectedFile may set Cancel through the reference. When
                                // it does, Excel keeps the window in protected view and the
                                // caption is not refreshed.
                                _wsCmdMgr.EditWSProtectedFile(Wb.FullName, Wb, ref Cancel);
                                if (!Cancel)
                                {
                                    // The caption is rebuilt from OnOpenDocument without the
                                    // protected-view label that ProtectedViewWindowOpen appends,
                                    // and is truncated to MAX_EXCEL_CAPTION characters in the same
                                    // way.
                                    string strWSDocPath = _wsCmdMgr.OnOpenDocument(GetCustomFullName(Wb), Wb, false);

                                    if (!String.IsNullOrEmpty(strWSDocPath))
                                    {
                                        if (strWSDocPath.Length > MAX_EXCEL_CAPTION)
                                            strWSDocPath = strWSDocPath.Substring(0, MAX_EXCEL_CAPTION);
                                        Pvw.Caption = strWSDocPath;
                                    }
                                }
                            }
                        }
                        catch (COMException e)
                        {
                            // A COM failure is logged and then shown to the user with its type,
                            // message and full stack trace. The dialog appears inside a theming
                            // scope that is disposed when it closes.
                            LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                            using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                            {
                                WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                            }
                        }
                        catch (Exception e)
                        {
                            // Any other exception is reported the same way. Neither catch
                            // rethrows, so ResumeSwitchManager below still runs.
                            LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                            using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                            {
                                WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                            }
                        }

                        ((WSApplication)WSApplication.GetWSApplication()).ResumeSwitchManager();
                    }
                }
                
            // Reached by the goto or after the visible branch. Pvw is released and the enter/leave
            // bracket is closed.
            Finally:
                ComRelease(Pvw);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();

            }
            /// <summary>
            /// Event handler for IExcelAppEvents::ProtectedViewWindowBeforeClose event
            /// </summary>
            /// <param name="Pvw"></param>
            /// <param name="Reason"></param>
            /// <param name="Cancel"></param>
            [DispId(2906)]
            public virtual void ProtectedViewWindowBeforeClose(Excel.ProtectedViewWindow Pvw, Excel.XlProtectedViewCloseReason Reason, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
            {
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // This handler checks Wb for null before using it. A null workbook skips straight
                // to releasing Pvw.
                Excel._Workbook Wb = Pvw.Workbook;
                if (Wb != null)
                {
                    // An already-set Cancel is only logged; nothing in this handler changes it, so
                    // the close always proceeds as Excel decided.
                    if (Cancel)
                    {
                        LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
                    }
                    
                    if (!m_DisableEventsIfEmbedded || (m_DisableEventsIfEmbedded && !IsEmbedded(ref Wb)))
                    {
                        if (Pvw.Visible == true)
                        {
                            // Same exclusions as ProtectedViewWindowOpen: hosted workbooks and the
                            // Both connection mode are ignored.
                            if (!IsOperatingInsideOtherContainer(Wb) &&
                                 _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.enApplicationModeBoth)
                            {
                                // Only read-only recognised documents are queued. The close reason
                                // enum is passed as its integer value to the cleanup list.
                                if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)) && Wb.ReadOnly)
                                    _wsCmdMgr.AddFileToCleanupOnShutdownList(GetCustomFullName(Wb), (int) Reason);
                            }
                        }
                    }
                }
                // Pvw is passed to ComRelease on every path through this handler.
                ComRelease(Pvw);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::ProtectedViewWindowResize event
            /// </summary>
            /// <param name="Pvw"></param>
            [DispId(2908)]
            public virtual void ProtectedViewWindowResize(Excel.ProtectedViewWindow Pvw)
            {
                // Resizing a protected-view window needs no work; the window is only released.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Nothing to do
                ComRelease(Pvw);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::ProtectedViewWindowActivate event
            /// </summary>
            /// <param name="Pvw"></param>
            [DispId(2909)]
            public virtual void ProtectedViewWindowActivate(Excel.ProtectedViewWindow Pvw)
            {
                // Activation of a protected-view window is not tracked; only the release happens.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Nothing to do
                ComRelease(Pvw);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling(); 

            }
            /// <summary>
            /// Event handler for IExcelAppEvents::ProtectedViewWindowDeactivate event
            /// </summary>
            /// <param name="Pvw"></param>
            [DispId(2910)]
            public virtual void ProtectedViewWindowDeactivate(Excel.ProtectedViewWindow Pvw)
            {
                // Deactivation is handled the same way as activation: the window is released and
                // nothing else happens.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // Nothing to do

                ComRelease(Pvw);

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookAfterSave event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Success"></param>
            [DispId(2911)]
            public virtual void WorkbookAfterSave(Excel._Workbook Wb, [MarshalAs(UnmanagedType.VariantBool)] bool Success)
            {
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();

                // The re-save runs only after a successful save, while bSaveWithLocale is set and
                // an application reference exists. Example: Success false skips the block entirely
                // and leaves alerts and the flag untouched.
                if (Success && bSaveWithLocale == true && m_xlApp != null)
                {
                    // Alerts are turned off so that Excel does not show the overwrite prompt for
                    // the SaveAs onto the same path.
                    m_xlApp.DisplayAlerts = false;
                    // Clearing the flag first matters. The SaveAs below raises WorkbookAfterSave
                    // again, and the nested call then fails the condition instead of saving once
                    // more.
                    bSaveWithLocale = false;
                    // Fix for excel-comma inserted in numeric-constant issue 
                    // Re-save the document with locale
                    object oLocaleID = true;
                    try
                    {
                        // Saves to the same FullName with the access mode unchanged and true as
                        // the final Local argument, so the file is written using Excel's local
                        // language settings. All other options are passed as missing.
                        Wb.SaveAs(Wb.FullName, missing, missing, missing, missing, missing, Excel.XlSaveAsAccessMode.xlNoChange, missing, missing, missing, missing, oLocaleID);
                    }
                    catch (Exception e)
                    {
                        // A failed re-save is only logged. The first save had already succeeded,
                        // so the file on disk is still the one Excel wrote.
                        LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                    }
                    finally
                    {
                        // The flag and alerts are restored whether or not SaveAs succeeds.
                        bSaveWithLocale = true;
                        m_xlApp.DisplayAlerts = true;
                    }
                }

                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }
            /// <summary>
            /// Event handler for IExcelAppEvents::WorkbookNewChart event
            /// </summary>
            /// <param name="Wb"></param>
            /// <param name="Ch"></param>
            [DispId(2912)]
            public virtual void WorkbookNewChart(Excel._Workbook Wb, Excel.Chart Ch)
            {
                // No work is done for a new chart; the handler only enters and leaves event
                // handling.
                if (_wsCmdMgr != null)
                    _wsCmdMgr.EnterOfficeEventHandling();


                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
            }

            #endregion

            #region Methods that can be called by automation scripts

            internal virtual void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
                // A null file gives nothing to import, so the call returns silently.
                if (wsFile == null)
                    return;

                // With no workbook open in Excel there is no target for the links, so the method
                // returns.
                if (m_xlApp.Workbooks.Count == 0)
                    return;

                // Further work happens only when the file's FullName exists on disk. A missing
                // file returns without any message.
                if (File.Exists(wsFile.FullName))
                {
                    try
                    {
                    }
                    catch (COMException e)
                    {
                        // Failures are logged and shown in the same themed message box used by the
                        // protected-view handlers.
                        LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                        using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                        }

                    }
                    catch (Exception e)
                    {
                        LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                        using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                        }
                    }
                }
            }

            internal virtual void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
            {
                // A null file ends the call silently, as in ImportLinks.
                if (wsFile == null)
                    return;

                // Returns when no workbook is open, since there is nothing whose links could be
                // replaced.
                if (m_xlApp.Workbooks.Count == 0)
                    return;

                // Continues only when the file named by FullName exists on disk. Otherwise the
                // method returns without reporting anything.
                if (File.Exists(wsFile.FullName))
                {

                    try
                    {
                    }
                    catch (COMException e)
                    {
                        // COM failures are logged and shown with type, message and stack trace.
                        // The catch below reports any other exception in the same way.
                        LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                        using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.PublishException(ExceptionType.Error, e, string.Empty);
                        using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                        }
                    }
                }
            }
            #endregion 
    }
}
