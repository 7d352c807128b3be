/*
 * Handles Excel application events for the add-in's Excel connection. Many handlers do nothing but
 * pass the COM arguments Excel supplies to ComRelease or RecursiveComRelease. Every handler except
 * the empty AfterCalculate calls EnterOfficeEventHandling first and LeaveOfficeEventHandling
 * before each exit whenever _wsCmdMgr is set, so the two calls stay paired on all return paths.
 * The print, window-deactivate and protected-view open, edit and close handlers skip embedded
 * workbooks when m_DisableEventsIfEmbedded is set. Otherwise they hand WorkSite documents to the
 * command manager, and the print, open and edit paths suspend the application's switch manager
 * around that work. State kept between calls lives in fields such as _bDisableFilePrint,
 * _nUpdateCommandCnt and bSaveWithLocale.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Jaldenex.Worksite.Common;
using Extensibility;
using Res = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources;
using System.Windows.Forms;
using System.Diagnostics;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {        
        #region IExcelAppEvents14 Members

        /// <summary>
        /// Excel calls this before printing Wb, and Cancel is Excel's flag to stop the print. The
        /// handler returns early when print logging is disabled or, with Excel visible, when the
        /// workbook sits in another container or is not a WorkSite document. Otherwise it asks the
        /// command manager whether it handles the print job. Depending on that answer and the
        /// extensibility hooks, it lets Excel print, cancels the print, or calls FilePrintOut
        /// itself.
        /// </summary>
        [DispId(1572)]
        public virtual void WorkbookBeforePrint(Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                // The null checks let the handler run while _wsCmdMgr is null, without entering or
                // leaving event handling.
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            
            // The handling runs unless m_DisableEventsIfEmbedded is set and IsEmbedded reports Wb
            // as embedded. When the flag is false, IsEmbedded is never called because the ||
            // short-circuits.
            if ((m_DisableEventsIfEmbedded == false) || ((m_DisableEventsIfEmbedded == true) && (!IsEmbedded(ref Wb))))
            {
                // With print logging off nothing else happens. The switch manager has not been
                // suspended yet, and this return also skips the ResumeSwitchManager call at the
                // end of the method.
                if (!_miscUtils.IsEnablePrintLogging())
                {
                    if (_wsCmdMgr != null)
                    {
                        _wsCmdMgr.LeaveOfficeEventHandling();
                    }
                    return ;
                }

                // When Excel is not visible, the whole print decision is skipped and control drops
                // straight to the ResumeSwitchManager call and the reset of _bDisableFilePrint.
                if (m_xlApp.Visible)
                {
                    // Cancel is cleared before the container and WorkSite checks, so both early
                    // returns below let Excel carry on printing.
                    Cancel = false;
                    if (IsOperatingInsideOtherContainer(Wb))
                    {
                        if (_wsCmdMgr != null)
                        {
                            _wsCmdMgr.LeaveOfficeEventHandling();
                        }
                        return ;
                    }

                    if (!_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                    {
                        if (_wsCmdMgr != null)
                        {
                            _wsCmdMgr.LeaveOfficeEventHandling();
                        }
                        return ;
                    }

                    try
                    {
                        // When the command manager refuses file operations, the user hears a beep,
                        // _bDisableFilePrint is cleared and the method returns. The switch manager
                        // has not been suspended on this path.
                        if (_wsCmdMgr.ShouldAllowFileOperation() == false)
                        {
                            Console.Beep();
                            _bDisableFilePrint = false;
                            if (_wsCmdMgr != null)
                            {
                                _wsCmdMgr.LeaveOfficeEventHandling();
                            }
                            return ;
                        }

                        // The switch manager stays suspended until the ResumeSwitchManager call
                        // after the try block. That call still runs when an exception is caught
                        // here.
                        WSApplication.GetWSApplication().SuspendSwitchManager();
                        if (Wb == null)
                        {
                            // A null Wb only produces a warning box. The %1 placeholder in
                            // IDS_NO_ACTIVE_DOCUMENT_PRINT is replaced with the workbook label.
                            System.Windows.Forms.MessageBox.Show(Res.IDS_NO_ACTIVE_DOCUMENT_PRINT.Replace("%1", Res.IDS_WORKBOOK), Res._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            _wsCmdMgr.SnapConnect();
                            bool bLogPrintHistory = true;
                            bool bShowPrintDlg = true;
                            // The print dialog is offered only while _bDisableFilePrint is clear.
                            // The field is reset to false at the end of this method's handled
                            // path.
                            if (_bDisableFilePrint)
                            {
                                bShowPrintDlg = false;
                            }
                            else
                            {
                                bShowPrintDlg = true;
                            }

                            // Builds the workbook's full path. For example, Path "C:\Docs",
                            // separator "\" and Name "Book1.xlsx" give "C:\Docs\Book1.xlsx", while
                            // an empty Path leaves just "Book1.xlsx". The separator comes from
                            // Wb.Application rather than a fixed character.
                            string pszEditPath = "";

                            // Fix 5946 - Excel Need special handling here to get the proper full path
                            if (!String.IsNullOrEmpty(Wb.Path))
                            {
                                pszEditPath = Wb.Path + Wb.Application.PathSeparator + Wb.Name;
                            }
                            else
                            {
                                pszEditPath = Wb.Name;
                            }

                            // When the command manager says it need not handle the job,
                            // bLogPrintHistory, which it receives by ref, picks the outcome. True
                            // lets Excel print and sets _bDisableFilePrint; false cancels the
                            // print.
                            if (_wsCmdMgr.IsHandlePrintJobRequired(Wb, bShowPrintDlg, ref bLogPrintHistory) == false)
                            {
                                //Fix 5073(temporary)
                                if (bLogPrintHistory)
                                {
                                    _bDisableFilePrint = true;
                                    Cancel = false;
                                }
                                else
                                {
                                    Cancel = true;
                                }
                            }
                            else
                            {
                                // Both extensibility hooks receive the same two ref flags, so the
                                // second hook sees what the first one set and can overwrite it.
                                // fAllowPrintLogging and fCancelAction then drive the outcome
                                // below.
                                bool fCancelAction = false;
                                bool fAllowPrintLogging = false;
                                _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint(Wb, ref fAllowPrintLogging, ref fCancelAction);
                                _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint2(Wb, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref fAllowPrintLogging, ref fCancelAction);
                                // On Excel 2010 or later, the command manager prints the file
                                // itself with 0 as the copies argument. Forcing fAllowPrintLogging
                                // to true keeps the second FilePrintOut below from running. For
                                // example, with hooks that leave both flags false and
                                // _bDisableFilePrint clear, Excel 2010 gives one FilePrintOut call
                                // with 0 and Cancel false, while an older version reaches the
                                // FilePrintOut further down instead.
                                if (MiscUtils.IsExcel2010OrLater(m_xlApp))
                                {
                                    fAllowPrintLogging = true;
                                    _wsCmdMgr.FilePrintOut(pszEditPath, 0);
                                }

                                // Whenever logging is allowed, _bLogPrintHistoryFromDialog is
                                // cleared. Cancel is cleared here only while _bDisableFilePrint is
                                // off.
                                if (fAllowPrintLogging)
                                {
                                    _bLogPrintHistoryFromDialog = false;
                                    //Fix 5073(temporary)
                                    if (!_bDisableFilePrint)
                                    {
                                        Cancel = false;
                                    }
                                }

                                // The hooks' cancel request is checked after the Cancel = false
                                // just above, so it wins over that assignment.
                                if (fCancelAction)
                                {
                                    Cancel = true;
                                }
                                else if ((!_bDisableFilePrint) && (!fAllowPrintLogging))
                                {
                                    // This branch is reached only when neither the hooks nor the
                                    // Excel 2010 path allowed logging and _bDisableFilePrint is
                                    // clear. The copy count is 0 when PrintPreviewOverride returns
                                    // 1. Otherwise it is whatever Excel returns for the
                                    // GET.DOCUMENT(50) macro, converted with Convert.ToInt32.
                                    int printCopies;
                                    if (_miscUtils.PrintPreviewOverride() == 1)  // Disabled Excel Print
                                    {
                                        printCopies = 0;
                                    }
                                    else
                                    {
                                        printCopies = Convert.ToInt32(m_xlApp.ExecuteExcel4Macro("GET.DOCUMENT(50)"));
                                    }
                                    _wsCmdMgr.FilePrintOut(pszEditPath, printCopies);
                                }
                            }
                        }
                    }
                    catch { }
                }

                // Runs on every handled path that did not return early, including when Excel is
                // not visible or an exception was caught. It clears _bDisableFilePrint, so a value
                // set above does not outlast this call.
                WSApplication.GetWSApplication().ResumeSwitchManager();
                _bDisableFilePrint = false;
            }
            // This call matches the EnterOfficeEventHandling at the top. Each early return above
            // repeats it, and any return added to this method needs it too.
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }        
        
        /// <summary>
        /// Only releases the workbook and the new sheet. The sheet arrives as object because Excel
        /// can pass either a worksheet or a chart sheet.
        /// </summary>
        [DispId(1573)]
        public virtual void WorkbookNewSheet(Microsoft.Office.Interop.Excel._Workbook Wb, object sh)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Wb);
            ComRelease(sh);        

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Does nothing with the installed add-in workbook beyond passing it to ComRelease inside
        /// the event-handling bracket.
        /// </summary>
        [DispId(1574)]
        public virtual void WorkbookAddinInstall(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Wb);
            
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one passes the workbook to RecursiveComRelease rather
        /// than ComRelease.
        /// </summary>
        [DispId(1575)]
        public virtual void WorkbookAddinUninstall(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            RecursiveComRelease(Wb);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }
        
        /// <summary>
        /// Only releases the workbook and the resized window.
        /// </summary>
        [DispId(1554)]
        public virtual void WindowResize(Microsoft.Office.Interop.Excel._Workbook Wb, Microsoft.Office.Interop.Excel.Window Wn)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Wb);
            ComRelease(Wn);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Notifies the properties bar by calling RaiseActivateEvent with the activated workbook.
        /// This call happens before ComRelease is applied to Wb and Wn.
        /// </summary>
        [DispId(1556)]
        public virtual void WindowActivate(Microsoft.Office.Interop.Excel._Workbook Wb, Microsoft.Office.Interop.Excel.Window Wn)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseActivateEvent(Wb);

            ComRelease(Wb);
            ComRelease(Wn);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }        
        
        /// <summary>
        /// Adds one to _nUpdateCommandCnt for each deactivation of a workbook that passes the
        /// embedded-workbook filter. An embedded workbook with the flag set is released without
        /// counting.
        /// </summary>
        [DispId(1557)]
        public virtual void WindowDeactivate(Microsoft.Office.Interop.Excel._Workbook Wb, Microsoft.Office.Interop.Excel.Window Wn)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            if ((m_DisableEventsIfEmbedded == false) || ((m_DisableEventsIfEmbedded == true) && (!IsEmbedded(ref Wb))))
            {
                ++_nUpdateCommandCnt;
            }

            ComRelease(Wb);
            ComRelease(Wn);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// The hyperlink, pivot, sync, XML and rowset handlers from here down take no action of
        /// their own. They release each COM argument they receive, and any ref Cancel flag they get
        /// is left as Excel passed it.
        /// </summary>
        [DispId(1854)]
        public virtual void SheetFollowHyperlink(object sh, Microsoft.Office.Interop.Excel.Hyperlink Target)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2157)]
        public virtual void SheetPivotTableUpdate(object sh, Microsoft.Office.Interop.Excel.PivotTable Target)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(sh);
            ComRelease(Target);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }        

        [DispId(2160)]
        public virtual void WorkbookPivotTableCloseConnection(Microsoft.Office.Interop.Excel._Workbook Wb, Microsoft.Office.Interop.Excel.PivotTable Target)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Wb);
            ComRelease(Target);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2161)]
        public virtual void WorkbookPivotTableOpenConnection(Microsoft.Office.Interop.Excel._Workbook Wb, Microsoft.Office.Interop.Excel.PivotTable Target)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Wb);
            ComRelease(Target);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Releases only the workbook; the sync event type is an enum and needs no release.
        /// </summary>
        [DispId(2289)]
        public virtual void WorkbookSync(Microsoft.Office.Interop.Excel._Workbook oWB, Microsoft.Office.Core.MsoSyncEventType SyncType)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(oWB);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Cancel is a VARIANT_BOOL marshalled by ref, so leaving it unchanged lets the import
        /// proceed unless Excel already set it.
        /// </summary>
        [DispId(2290)]
        public virtual void WorkbookBeforeXmlImport(Microsoft.Office.Interop.Excel._Workbook oWB, Microsoft.Office.Interop.Excel.XmlMap oMap, string sUrl, [MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(oWB);
            ComRelease(oMap);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2291)]
        public virtual void WorkbookAfterXmlImport(Microsoft.Office.Interop.Excel._Workbook oWB, Microsoft.Office.Interop.Excel.XmlMap oMap, [MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, Microsoft.Office.Interop.Excel.XlXmlImportResult Result)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(oWB);
            ComRelease(oMap);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2292)]
        public virtual void WorkbookBeforeXmlExport(Microsoft.Office.Interop.Excel._Workbook oWB, Microsoft.Office.Interop.Excel.XmlMap oMap, string sUrl, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(oWB);
            ComRelease(oMap);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2293)]
        public virtual void WorkbookAfterXmlExport(Microsoft.Office.Interop.Excel._Workbook oWB, Microsoft.Office.Interop.Excel.XmlMap oMap, string sUrl, Microsoft.Office.Interop.Excel.XlXmlExportResult Result)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(oWB);
            ComRelease(oMap);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Releases only the workbook; the description and sheet name arrive as plain strings.
        /// </summary>
        [DispId(2611)]
        public virtual void WorkbookRowsetComplete(Microsoft.Office.Interop.Excel._Workbook oWB, string sDesciption, string sSheet, [MarshalAs(UnmanagedType.VariantBool)] bool Success)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(oWB);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Has an empty body, so this handler does not call EnterOfficeEventHandling or
        /// LeaveOfficeEventHandling.
        /// </summary>
        [DispId(2612)]
        public virtual void AfterCalculate()
        {
        }

        /// <summary>
        /// Releases all three COM arguments: the sheet, the pivot table and the changed range.
        /// </summary>
        [DispId(2895)]
        public virtual void SheetPivotTableAfterValueChange([MarshalAs(UnmanagedType.IDispatch)] object Sh, Microsoft.Office.Interop.Excel.PivotTable TargetPivotTable, Microsoft.Office.Interop.Excel.Range TargetRange)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Sh);
            ComRelease(TargetPivotTable);
            ComRelease(TargetRange);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2896)]
        public virtual void SheetPivotTableBeforeAllocateChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, Microsoft.Office.Interop.Excel.PivotTable TargetPivotTable, long ValueChangeStart, long ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Sh);
            ComRelease(TargetPivotTable);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2897)]
        public virtual void SheetPivotTableBeforeCommitChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, Microsoft.Office.Interop.Excel.PivotTable TargetPivotTable, long ValueChangeStart, long ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Sh);
            ComRelease(TargetPivotTable);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2898)]
        public virtual void SheetPivotTableBeforeDiscardChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, Microsoft.Office.Interop.Excel.PivotTable TargetPivotTable, long ValueChangeStart, long ValueChangeEnd)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Sh);
            ComRelease(TargetPivotTable);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// When a visible protected-view window opens on a WorkSite document after startup, the
        /// command manager connects and opens the document through OnOpenDocument. The window
        /// caption is then set to the returned title with a protected-view tag. Before
        /// IsStartupCompleted returns true, only the window release happens.
        /// </summary>
        [DispId(2903)]
        public virtual void ProtectedViewWindowOpen(Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            // Wb is read from the window and released only inside this branch, so the Workbook
            // property is never touched before startup completes.
            if (_wsCmdMgr.IsStartupCompleted())
            {
                Microsoft.Office.Interop.Excel._Workbook Wb = Pvw.Workbook;
                
                if ((m_DisableEventsIfEmbedded == false) || ((m_DisableEventsIfEmbedded == true) && (!IsEmbedded(ref Wb))))
                {
                    //IsVisible = true --> it's a visual PVW, and not showPreview case
                    if (Pvw.Visible)
                    {
                        // The document counts as inside a container if
                        // IsOperatingInsideOtherContainer says so or the command manager runs in
                        // inside-container mode. In either case the window is left alone.
                        bool bInsideContainer = (IsOperatingInsideOtherContainer(Wb) == true) || (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.WSAPPLICATIONMODE_INSIDE_WORKSITECONTAINER);

                        if (!bInsideContainer && _fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                        {
                            string strModifiedTitle;
                            WSApplication.GetWSApplication().SuspendSwitchManager();
                            try
                            {
                                // Connection failures are logged and not rethrown, so
                                // OnOpenDocument still runs after a failed SnapConnect or
                                // ConnectAnyRegisteredSession.
                                _wsCmdMgr.SnapConnect();
                                _wsCmdMgr.ConnectAnyRegisteredSession(Wb.FullName);
                            }
                            catch (Exception exp)
                            {
                                LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, exp, string.Empty);                                
                            }

                            // OnOpenDocument returns the title for the window. A null or empty
                            // result leaves Excel's caption unchanged.
                            strModifiedTitle = _wsCmdMgr.OnOpenDocument(GetCustomFullName(Wb), Wb, false);                            
                            if (!string.IsNullOrEmpty(strModifiedTitle))
                            {
                                // The tag is appended before the length check, so truncation to
                                // MAX_EXCEL_CAPTION cuts the tag first. A title already at the
                                // limit loses the whole suffix, including the opening bracket.
                                strModifiedTitle = strModifiedTitle + " [" +  Res.IDS_PROTECTED_VIEW + "]";
                                if (strModifiedTitle.Length > MAX_EXCEL_CAPTION)
                                {
                                    strModifiedTitle = strModifiedTitle.Substring(0, MAX_EXCEL_CAPTION);
                                }
                                Pvw.Caption = strModifiedTitle;
                            }
                            WSApplication.GetWSApplication().ResumeSwitchManager();
                        }
                    }
                }
                ComRelease(Wb);
            }

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Excel calls this when the user asks to edit a workbook shown in protected view. For a
        /// WorkSite document, EditWSProtectedFile decides through the ref Cancel whether editing
        /// goes ahead. If it does, the caption is refreshed from a new OnOpenDocument title with no
        /// protected-view tag appended.
        /// </summary>
        [DispId(2905)]
        public virtual void ProtectedViewWindowBeforeEdit(Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            Microsoft.Office.Interop.Excel._Workbook Wb = Pvw.Workbook;

            // A Cancel already true on entry is only logged. The handler still runs and passes
            // that value on to EditWSProtectedFile.
            if (Cancel == true)
            {
                LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
            }

            if ((m_DisableEventsIfEmbedded == false) || ((m_DisableEventsIfEmbedded == true) && (!IsEmbedded(ref Wb))))
            {
                //IsVisible = true --> it's a visual PVW, and not showPreview case
                if (Pvw.Visible)
                {
                    bool bSkipEdit = false;
                    try
                    {
                        // Inside-container and unknown connection modes skip all WorkSite
                        // handling. They set bSkipEdit, which stops the ResumeSwitchManager call
                        // below because no suspend happened on that path.
                        if ((_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.WSAPPLICATIONMODE_INSIDE_WORKSITECONTAINER) || (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.WSAPPLICATIONMODE_UNKNOWN))
                        {                        
                            bSkipEdit = true;
                        }
                        else if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                        {
                            // A session with no connected documents is connected first, passing
                            // the workbook's full name to ConnectAnyRegisteredSession before the
                            // edit request.
                            if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.WSAPPLICATIONMODE_NOT_CONNECTED_NODOCS)
                            {
                                _wsCmdMgr.SnapConnect();
                                _wsCmdMgr.ConnectAnyRegisteredSession(Wb.FullName);                                
                            }
                            WSApplication.GetWSApplication().SuspendSwitchManager();
                            _wsCmdMgr.EditWSProtectedFile(Wb.FullName, Wb, ref Cancel);
                            // Only when EditWSProtectedFile left Cancel false is the new title
                            // applied, after being cut to MAX_EXCEL_CAPTION characters.
                            if(!Cancel)
                            {
                                string strModifiedTitle;
                                strModifiedTitle = _wsCmdMgr.OnOpenDocument(GetCustomFullName(Wb), Wb, false);
                                if (!string.IsNullOrEmpty(strModifiedTitle))
                                {
                                    if (strModifiedTitle.Length > MAX_EXCEL_CAPTION)
                                    {
                                        strModifiedTitle = strModifiedTitle.Substring(0, MAX_EXCEL_CAPTION);
                                    }
                                    Pvw.Caption = strModifiedTitle; 
                                }
                            }
                        }
                    }
                    catch (COMException comEx)
                    {
                        // COM exceptions and other exceptions are handled the same way. Each is
                        // logged, then shown in a WSMessageBox with its type, message and full
                        // stack trace inside an EnableThemingInScope block.
                        LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, comEx, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(comEx.GetType().ToString(), comEx.Message, ExceptionHelper.GetCompleteStackTrace(comEx));
                        }
                    }
                    catch (Exception exp)
                    {
                        LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, exp, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(exp.GetType().ToString(), exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
                        }
                    }
                    if (!bSkipEdit)
                    {
                        WSApplication.GetWSApplication().ResumeSwitchManager();
                    }
                }
            }

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// When a visible protected-view window of a read-only WorkSite document closes outside any
        /// container, the document's path goes on the command manager's shutdown cleanup list
        /// together with the close reason.
        /// </summary>
        [DispId(2906)]
        public virtual void ProtectedViewWindowBeforeClose(Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw, Microsoft.Office.Interop.Excel.XlProtectedViewCloseReason Reason, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            Microsoft.Office.Interop.Excel._Workbook Wb = Pvw.Workbook;

            // A null workbook skips every check, but the window is still released.
            if(Wb != null)
            {
                if (Cancel == true)
                {
                    LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
                }

                if ((m_DisableEventsIfEmbedded == false) || ((m_DisableEventsIfEmbedded == true) && (!IsEmbedded(ref Wb))))
                {
                    //IsVisible = true --> it's a visual PVW, and not showPreview case
                    if (Pvw.Visible && !IsOperatingInsideOtherContainer(Wb) && (_wsCmdMgr.GetConnectionMode() != EnumApplicationMode.WSAPPLICATIONMODE_INSIDE_WORKSITECONTAINER))
                    {
                        // Only read-only WorkSite documents are queued. A writable workbook, or a
                        // file outside WorkSite, is left alone.
                        if ((_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb))) && (Wb.ReadOnly)) //Fix#11020
                        {
                            // (int)Reason passes the XlProtectedViewCloseReason value as its
                            // underlying integer.
                            _wsCmdMgr.AddFileToCleanupOnShutdownList(GetCustomFullName(Wb), (int)Reason);
                        }
                    }
                }
            }

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2908)]
        public virtual void ProtectedViewWindowResize(Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2909)]
        public virtual void ProtectedViewWindowActivate(Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        [DispId(2910)]
        public virtual void ProtectedViewWindowDeactivate(Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// After a successful save while bSaveWithLocale is set, the workbook is saved again in
        /// place with SaveAs, keeping its full name and access mode.
        /// </summary>
        [DispId(2911)]
        public virtual void WorkbookAfterSave(Microsoft.Office.Interop.Excel._Workbook Wb, [MarshalAs(UnmanagedType.VariantBool)] bool Success)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            // Needs all three conditions: Success true, bSaveWithLocale set and m_xlApp present. A
            // failed save triggers nothing here.
            if (Success && bSaveWithLocale && null != m_xlApp)
            {
                // Alerts are turned off so that overwriting the same path does not prompt. If
                // SaveAs throws, the error is logged and both the flag and DisplayAlerts are restored.
                m_xlApp.DisplayAlerts = false;
                // Clearing the flag before SaveAs means that if SaveAs raises this event again,
                // the condition above is false and no second SaveAs starts.
                bSaveWithLocale = false;
                // This value is the twelfth SaveAs argument, Local, so Excel saves using its local
                // language settings. FileFormat and the other optional arguments are passed as
                // missing.
                object notprompforformat = true;
                try
                {
                    Wb.SaveAs(Wb.FullName, missing, missing, missing, missing, missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, missing, missing, missing, missing, notprompforformat);
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, exp, string.Empty);
                }
                finally
                {
                    bSaveWithLocale = true;
                    m_xlApp.DisplayAlerts = true;
                }
            }
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Only calls EnterOfficeEventHandling and LeaveOfficeEventHandling.
        /// </summary>
        [DispId(2912)]
        public virtual void WorkbookNewChart(Microsoft.Office.Interop.Excel._Workbook Wb, Microsoft.Office.Interop.Excel.Chart Ch)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }            

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }
        #endregion

        /// <summary>
        /// Returns without any action when wsFile is null, when Excel has no open workbook, or when
        /// wsFile.FullName does not exist on disk.
        /// </summary>
        internal virtual void ImportLinks(Com.weldaVo.WorkSiteAddinInterfaces.IWSFile wsFile, Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (null == wsFile)
                return;

            if (m_xlApp.Workbooks.Count == 0)
                return;

            if (File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException comEx)
                {
                    // Errors are logged first and then shown to the user with the full stack
                    // trace. The theming scope is disposed once the box closes.
                    LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, comEx, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(comEx.GetType().ToString(), comEx.Message, ExceptionHelper.GetCompleteStackTrace(comEx));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, exp, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exp.GetType().ToString(), exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same guards as ImportLinks: a null file, no open workbooks, or a path missing
        /// on disk ends the call.
        /// </summary>
        internal virtual void ReplaceLinks(Com.weldaVo.WorkSiteAddinInterfaces.IWSFile wsFile, Com.weldaVo.WorkSiteAddinInterfaces.EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (null == wsFile)
                return;

            if (m_xlApp.Workbooks.Count == 0)
                return;

            if (File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException comEx)
                {
                    // Handles COM exceptions the same way as other exceptions: it logs the error,
                    // then shows it in a WSMessageBox under EnableThemingInScope.
                    LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, comEx, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(comEx.GetType().ToString(), comEx.Message, ExceptionHelper.GetCompleteStackTrace(comEx));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.EXCEPTIONTYPE_ALL_ERROR, exp, string.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exp.GetType().ToString(), exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }
    }
}
