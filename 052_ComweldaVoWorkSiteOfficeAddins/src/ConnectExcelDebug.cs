/*
 * Subclasses ConnectExcel so that every overridden Excel event handler and add-in operation writes
 * a LogHelper trace while behaving exactly as the base class does. Each override follows one
 * pattern: TraceEnter, then the base implementation with the same arguments, then TraceExit.
 * Members that return a value keep the result in a local so it can be logged before it is
 * returned. Where a parameter is passed by ref, its value is written into both the entry and the
 * exit trace, so a log shows what the base changed. A few workbook event handlers end by passing
 * the Excel objects they received to ComRelease, after all logging that reads them. No fields are
 * added, so all state lives in ConnectExcel.
 */
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
	/// <summary>
	/// No member adds logic of its own, so using this class in place of ConnectExcel changes only
	/// the trace output. A virtual member of the base with no override here runs without tracing.
	/// When base code calls another member overridden here, virtual dispatch sends the call into
	/// this class, so traces nest inside each other.
	/// </summary>
	public class ConnectExcelDebug : ConnectExcel
	{
		/// <summary>
		/// The base(cmdMgr) call runs before the body, so this enter and exit pair brackets only an
		/// empty body. It marks when construction finished rather than timing the base constructor.
		/// </summary>
		public ConnectExcelDebug(WSCommandManager cmdMgr) : 
			base(cmdMgr)
		{
			LogHelper.TraceEnter();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Excel raises application events through IDispatch by dispatch id, so each handler's
		/// DispId must stay equal to the id of the event it handles, otherwise Excel's call will
		/// not reach this method.
		/// </summary>
		[DispId(1565)]
		public override void NewWorkbook(_Workbook Wb)
		{
			LogHelper.TraceEnter();
			base.NewWorkbook(Wb);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The result is held in a local so TraceExit can print it, for example "return: True",
		/// before the same value is returned unchanged.
		/// </summary>
		protected override bool IsPreProfilingEnabled()
		{
			LogHelper.TraceEnter();
			bool result = base.IsPreProfilingEnabled();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		[DispId(1558)]
		public override void SheetSelectionChange(object sh, Range Target)
		{
			LogHelper.TraceEnter();
			base.SheetSelectionChange(sh, Target);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Cancel is logged on entry and on exit because the base may set it. A trace reading "ref
		/// Cancel: False" and then "ref Cancel: True" shows that the base suppressed Excel's
		/// default double-click action.
		/// </summary>
		[DispId(1559)]
		public override void SheetBeforeDoubleClick(object sh, Range Target, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			base.SheetBeforeDoubleClick(sh, Target, ref Cancel);
			LogHelper.TraceExit(string.Format("ref Cancel: {0}", Cancel));
		}

		/// <summary>
		/// Cancel is logged before and after the base call, as in the double-click handler, here
		/// for the right-click event.
		/// </summary>
		[DispId(1560)]
		public override void SheetBeforeRightClick(object sh, Range Target, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			base.SheetBeforeRightClick(sh, Target, ref Cancel);
			LogHelper.TraceExit(string.Format("ref Cancel: {0}", Cancel));
		}

		/// <summary>
		/// Handlers without an interesting argument log only entry and exit, so the trace records
		/// when the event fired and that the base returned. If the base throws, no exit line is
		/// written, because there is no try/finally around the call.
		/// </summary>
		[DispId(1561)]
		public override void SheetActivate(object sh)
		{
			LogHelper.TraceEnter();
			base.SheetActivate(sh);
			LogHelper.TraceExit();
		}

		[DispId(1562)]
		public override void SheetDeactivate(object sh)
		{
			LogHelper.TraceEnter();
			base.SheetDeactivate(sh);
			LogHelper.TraceExit();
		}

		[DispId(1563)]
		public override void SheetCalculate(object sh)
		{
			LogHelper.TraceEnter();
			base.SheetCalculate(sh);
			LogHelper.TraceExit();
		}

		[DispId(1564)]
		public override void SheetChange(object sh, Range Target)
		{
			LogHelper.TraceEnter();
			base.SheetChange(sh, Target);
			LogHelper.TraceExit();
		}

		[DispId(1567)]
		public override void WorkbookOpen(_Workbook Wb)
		{
			// Each property read has its own Wb == null test, so a null workbook yields
			// "Wb.FullName: n/a, is saved: n/a" instead of a NullReferenceException inside the
			// event handler. Saved is converted to text so both branches of each conditional are
			// strings.
			LogHelper.TraceEnter(string.Format("Wb.FullName: {0}, is saved: {1}", Wb == null ? "n/a" : Wb.FullName, Wb == null ? "n/a" : Wb.Saved.ToString()));
			base.WorkbookOpen(Wb);
			LogHelper.TraceExit();
		}

		[DispId(1568)]
		public override void WorkbookActivate(_Workbook Wb)
		{
			LogHelper.TraceEnter(string.Format("Wb.FullName: {0}", Wb == null ? "n/a" : Wb.FullName));
			base.WorkbookActivate(Wb);
			LogHelper.TraceExit();
		}

		[DispId(1569)]
		public override void WorkbookDeactivate(_Workbook Wb)
		{
			LogHelper.TraceEnter(string.Format("Wb.FullName: {0}", Wb == null ? "n/a" : Wb.FullName));
			base.WorkbookDeactivate(Wb);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The close handler logs the workbook's name, dirty flag and Cancel before the base runs,
		/// then logs the dirty flag and Cancel again afterwards. The trace therefore shows whether
		/// the base saved the workbook or vetoed the close.
		/// </summary>
		[DispId(1570)]
		public override void WorkbookBeforeClose(_Workbook Wb, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("Wb.FullName: {0}, is saved: {1}, ref Cancel: {2}", Wb == null ? "n/a" : Wb.FullName, Wb == null ? "n/a" : Wb.Saved.ToString(), Cancel));
			base.WorkbookBeforeClose(Wb, ref Cancel);
			// text starts empty and is always set to either the Saved value or "n/a" before it is
			// logged.
			string text = string.Empty;
			// Reading Saved after the base has run is wrapped in a catch-all. If the property read
			// throws, the trace prints "n/a" and the handler goes on to ComRelease instead of
			// letting the exception leave the event.
			try
			{
				text = Wb == null ? "n/a" : Wb.Saved.ToString();
			}
			catch
			{
				text = "n/a";
			}
			LogHelper.TraceExit(string.Format("After WorkbookBeforeClose File is Saved: {0}, ref Cancel: {1}", text, Cancel));
			// ComRelease comes last, after every read of Wb in this method, so no property of Wb
			// is touched once it has been handed over.
			ComRelease(Wb);
		}

		/// <summary>
		/// Saved is read before and after the base, so a trace shows whether the base changed the
		/// workbook's dirty state, for instance "is saved:False" on entry and "File is saved:True"
		/// on exit. SaveAsUI and Cancel are logged to show whether Excel asked for the Save As
		/// dialog and whether the base vetoed the save.
		/// </summary>
		[DispId(1571)]
		public override void WorkbookBeforeSave(_Workbook Wb, bool SaveAsUI, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("Wb.FullName: {0}, is saved:{1}, SaveAsUI: {2}, ref Cancel: {3}", Wb == null ? "n/a" : Wb.FullName, Wb == null ? "n/a" : Wb.Saved.ToString(), SaveAsUI, Cancel));
			base.WorkbookBeforeSave(Wb, SaveAsUI, ref Cancel);
			LogHelper.TraceExit(string.Format("File is saved:{0}, ref Cancel: {1}", Wb == null ? "n/a" : Wb.Saved.ToString(), Cancel));
			// The workbook goes to ComRelease only after the exit trace has read Wb.Saved.
			ComRelease(Wb);
		}

		[DispId(1572)]
		public override void WorkbookBeforePrint(_Workbook Wb, ref bool Cancel)
		{
			// The print handler uses the same entry and exit pattern as the save handler. It logs
			// whether the base changed the dirty flag or cancelled printing, then releases Wb.
			LogHelper.TraceEnter(string.Format("Wb.FullName: {0}, is saved:{1}, ref Cancel: {2}", Wb == null ? "n/a" : Wb.FullName, Wb == null ? "n/a" : Wb.Saved.ToString(), Cancel));
			base.WorkbookBeforePrint(Wb, ref Cancel);
			LogHelper.TraceExit(string.Format("File is saved: {0}, ref Cancel: {1}", Wb == null ? "n/a" : Wb.Saved.ToString(), Cancel));
			ComRelease(Wb);
		}

		[DispId(1573)]
		public override void WorkbookNewSheet(_Workbook Wb, object sh)
		{
			LogHelper.TraceEnter();
			base.WorkbookNewSheet(Wb, sh);
			LogHelper.TraceExit();
		}

		[DispId(1574)]
		public override void WorkbookAddinInstall(_Workbook Wb)
		{
			LogHelper.TraceEnter();
			base.WorkbookAddinInstall(Wb);
			LogHelper.TraceExit();
		}

		[DispId(1575)]
		public override void WorkbookAddinUninstall(_Workbook Wb)
		{
			LogHelper.TraceEnter();
			base.WorkbookAddinUninstall(Wb);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The Window argument of the window events is passed on to the base but never logged.
		/// </summary>
		[DispId(1554)]
		public override void WindowResize(_Workbook Wb, Window Wn)
		{
			LogHelper.TraceEnter();
			base.WindowResize(Wb, Wn);
			LogHelper.TraceExit();
		}

		[DispId(1556)]
		public override void WindowActivate(_Workbook Wb, Window Wn)
		{
			LogHelper.TraceEnter();
			base.WindowActivate(Wb, Wn);
			LogHelper.TraceExit();
		}

		[DispId(1557)]
		public override void WindowDeactivate(_Workbook Wb, Window Wn)
		{
			LogHelper.TraceEnter();
			base.WindowDeactivate(Wb, Wn);
			LogHelper.TraceExit();
		}

		[DispId(1854)]
		public override void SheetFollowHyperlink(object sh, Hyperlink Target)
		{
			LogHelper.TraceEnter();
			base.SheetFollowHyperlink(sh, Target);
			LogHelper.TraceExit();
		}

		[DispId(2157)]
		public override void SheetPivotTableUpdate(object sh, PivotTable Target)
		{
			LogHelper.TraceEnter();
			base.SheetPivotTableUpdate(sh, Target);
			LogHelper.TraceExit();
		}

		[DispId(2160)]
		public override void WorkbookPivotTableCloseConnection(_Workbook Wb, PivotTable Target)
		{
			LogHelper.TraceEnter();
			base.WorkbookPivotTableCloseConnection(Wb, Target);
			LogHelper.TraceExit();
		}

		[DispId(2161)]
		public override void WorkbookPivotTableOpenConnection(_Workbook Wb, PivotTable Target)
		{
			LogHelper.TraceEnter();
			base.WorkbookPivotTableOpenConnection(Wb, Target);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// SyncType is passed through without being logged; only the call itself is traced.
		/// </summary>
		[DispId(2289)]
		public override void WorkbookSync(_Workbook oWB, MsoSyncEventType SyncType)
		{
			LogHelper.TraceEnter();
			base.WorkbookSync(oWB, SyncType);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// MarshalAs(UnmanagedType.VariantBool) marshals IsRefresh and Cancel as COM VARIANT_BOOL
		/// values, which match this event's dispatch signature. The same attribute appears on the
		/// bool parameters of the newer events below.
		/// </summary>
		[DispId(2290)]
		public override void WorkbookBeforeXmlImport(_Workbook oWB, XmlMap oMap, string sUrl, [MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{
			LogHelper.TraceEnter();
			base.WorkbookBeforeXmlImport(oWB, oMap, sUrl, IsRefresh, ref Cancel);
			LogHelper.TraceExit();
		}

		[DispId(2291)]
		public override void WorkbookAfterXmlImport(_Workbook oWB, XmlMap oMap, [MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, XlXmlImportResult Result)
		{
			LogHelper.TraceEnter();
			base.WorkbookAfterXmlImport(oWB, oMap, IsRefresh, Result);
			LogHelper.TraceExit();
		}

		[DispId(2292)]
		public override void WorkbookBeforeXmlExport(_Workbook oWB, XmlMap oMap, string sUrl, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{
			LogHelper.TraceEnter();
			base.WorkbookBeforeXmlExport(oWB, oMap, sUrl, ref Cancel);
			LogHelper.TraceExit();
		}

		[DispId(2293)]
		public override void WorkbookAfterXmlExport(_Workbook oWB, XmlMap oMap, string sUrl, XlXmlExportResult Result)
		{
			LogHelper.TraceEnter();
			base.WorkbookAfterXmlExport(oWB, oMap, sUrl, Result);
			LogHelper.TraceExit();
		}

		[DispId(2611)]
		public override void WorkbookRowsetComplete(_Workbook oWB, string sDesciption, string sSheet, [MarshalAs(UnmanagedType.VariantBool)] bool Success)
		{
			LogHelper.TraceEnter();
			base.WorkbookRowsetComplete(oWB, sDesciption, sSheet, Success);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// AfterCalculate carries no arguments, so its trace only marks when the event fired.
		/// </summary>
		[DispId(2612)]
		public override void AfterCalculate()
		{
			LogHelper.TraceEnter();
			base.AfterCalculate();
			LogHelper.TraceExit();
		}

		[DispId(2895)]
		public override void SheetPivotTableAfterValueChange([MarshalAs(UnmanagedType.IDispatch)] object Sh, PivotTable TargetPivotTable, Range TargetRange)
		{
			LogHelper.TraceEnter();
			base.SheetPivotTableAfterValueChange(Sh, TargetPivotTable, TargetRange);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Unlike the double-click and right-click handlers, the pivot-table handlers that take ref
		/// Cancel do not log it. A veto by the base is not visible in their trace.
		/// </summary>
		[DispId(2896)]
		public override void SheetPivotTableBeforeAllocateChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, PivotTable TargetPivotTable, long ValueChangeStart, long ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{
			LogHelper.TraceEnter();
			base.SheetPivotTableBeforeAllocateChanges(Sh, TargetPivotTable, ValueChangeStart, ValueChangeEnd, ref Cancel);
			LogHelper.TraceExit();
		}

		[DispId(2897)]
		public override void SheetPivotTableBeforeCommitChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, PivotTable TargetPivotTable, long ValueChangeStart, long ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{
			LogHelper.TraceEnter();
			base.SheetPivotTableBeforeCommitChanges(Sh, TargetPivotTable, ValueChangeStart, ValueChangeEnd, ref Cancel);
			LogHelper.TraceExit();
		}

		[DispId(2898)]
		public override void SheetPivotTableBeforeDiscardChanges([MarshalAs(UnmanagedType.IDispatch)] object Sh, PivotTable TargetPivotTable, long ValueChangeStart, long ValueChangeEnd)
		{
			LogHelper.TraceEnter();
			base.SheetPivotTableBeforeDiscardChanges(Sh, TargetPivotTable, ValueChangeStart, ValueChangeEnd);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Protected view events receive a ProtectedViewWindow rather than a workbook, and none of
		/// these handlers logs anything about it.
		/// </summary>
		[DispId(2903)]
		public override void ProtectedViewWindowOpen(ProtectedViewWindow Pvw)
		{
			LogHelper.TraceEnter();
			base.ProtectedViewWindowOpen(Pvw);
			LogHelper.TraceExit();
		}

		[DispId(2905)]
		public override void ProtectedViewWindowBeforeEdit(ProtectedViewWindow Pvw, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{
			LogHelper.TraceEnter();
			base.ProtectedViewWindowBeforeEdit(Pvw, ref Cancel);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Reason and Cancel are forwarded to the base without appearing in the trace.
		/// </summary>
		[DispId(2906)]
		public override void ProtectedViewWindowBeforeClose(ProtectedViewWindow Pvw, XlProtectedViewCloseReason Reason, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{
			LogHelper.TraceEnter();
			base.ProtectedViewWindowBeforeClose(Pvw, Reason, ref Cancel);
			LogHelper.TraceExit();
		}

		[DispId(2908)]
		public override void ProtectedViewWindowResize(ProtectedViewWindow Pvw)
		{
			LogHelper.TraceEnter();
			base.ProtectedViewWindowResize(Pvw);
			LogHelper.TraceExit();
		}

		[DispId(2909)]
		public override void ProtectedViewWindowActivate(ProtectedViewWindow Pvw)
		{
			LogHelper.TraceEnter();
			base.ProtectedViewWindowActivate(Pvw);
			LogHelper.TraceExit();
		}

		[DispId(2910)]
		public override void ProtectedViewWindowDeactivate(ProtectedViewWindow Pvw)
		{
			LogHelper.TraceEnter();
			base.ProtectedViewWindowDeactivate(Pvw);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Success and the dirty flag are logged only on entry, since this event reports a save
		/// that has already finished. The workbook is passed to ComRelease after the exit trace.
		/// </summary>
		[DispId(2911)]
		public override void WorkbookAfterSave(_Workbook Wb, [MarshalAs(UnmanagedType.VariantBool)] bool Success)
		{
			LogHelper.TraceEnter(string.Format("Wb.FullName: {0}, is saved: {1} successful: {2}", Wb == null ? "n/a" : Wb.FullName, Wb == null ? "n/a" : Wb.Saved.ToString(), Success));
			base.WorkbookAfterSave(Wb, Success);
			LogHelper.TraceExit();
			ComRelease(Wb);
		}

		/// <summary>
		/// Both COM objects this event supplies, the workbook and the new chart, are handed to
		/// ComRelease after the base handler and the exit trace have run.
		/// </summary>
		[DispId(2912)]
		public override void WorkbookNewChart(_Workbook Wb, Chart Ch)
		{
			LogHelper.TraceEnter();
			base.WorkbookNewChart(Wb, Ch);
			LogHelper.TraceExit();
			ComRelease(Wb);
			ComRelease(Ch);
		}

		/// <summary>
		/// The link and insert operations take an IWSFile and an EnumAttemptFileOperation value.
		/// They are traced without logging either argument.
		/// </summary>
		internal override void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			LogHelper.TraceEnter();
			base.ImportLinks(wsFile, enumAttemptFileOperation);
			LogHelper.TraceExit();
		}

		internal override void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			LogHelper.TraceEnter();
			base.ReplaceLinks(wsFile, enumAttemptFileOperation);
			LogHelper.TraceExit();
		}

		internal override void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			LogHelper.TraceEnter();
			base.InsertLink(wsFile, enumAttemptFileOperation);
			LogHelper.TraceExit();
		}

		internal override void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			LogHelper.TraceEnter();
			base.InsertHyperLink(wsFile, enumAttemptFileOperation);
			LogHelper.TraceExit();
		}

		internal override void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			LogHelper.TraceEnter();
			base.EditLinks(wsFile, enumAttemptFileOperation);
			LogHelper.TraceExit();
		}

		internal override void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			LogHelper.TraceEnter();
			base.InsertLinkAsIcon(wsFile, enumAttemptFileOperation);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// SetupConnection receives the Excel Application passed to the base, and its trace marks
		/// when the connection was set up. RemoveConnection below marks the matching removal.
		/// </summary>
		public override void SetupConnection(Microsoft.Office.Interop.Excel.Application app)
		{
			LogHelper.TraceEnter();
			base.SetupConnection(app);
			LogHelper.TraceExit();
		}

		public override void RemoveConnection()
		{
			LogHelper.TraceEnter();
			base.RemoveConnection();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// ComRelease is overridden without tracing, so the releases at the end of the workbook
		/// handlers add no lines to the log. It still forwards to the base, so the release itself
		/// happens.
		/// </summary>
		internal override void ComRelease(object o)
		{
			base.ComRelease(o);
		}

		/// <summary>
		/// oWB is formatted directly, so the trace shows the object's ToString text, or nothing
		/// after the colon when oWB is null, because string.Format renders a null argument as
		/// empty. Comparing the entry and exit lines shows whether the base replaced or cleared the
		/// reference.
		/// </summary>
		protected override bool IsEmbedded(ref _Workbook oWB)
		{
			LogHelper.TraceEnter(string.Format("ref oWB: {0}", oWB));
			bool result = base.IsEmbedded(ref oWB);
			LogHelper.TraceExit(string.Format("return: {0}, ref oWB: {1}", result, oWB));
			return result;
		}

		/// <summary>
		/// Dispose is traced like the other members; the base implementation decides what is
		/// released.
		/// </summary>
		public override void Dispose()
		{
			LogHelper.TraceEnter();
			base.Dispose();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// e is formatted with its ToString on both sides, so the log reflects any replacement the
		/// base makes to the callback passed by ref.
		/// </summary>
		protected override void ConnectExcel_CommandButtonClick(object sender, ref WorkSiteCommandExecuteCallback e)
		{
			LogHelper.TraceEnter(string.Format("ref e: {0}", e));
			base.ConnectExcel_CommandButtonClick(sender, ref e);
			LogHelper.TraceExit(string.Format("ref e: {0}", e));
		}

		/// <summary>
		/// Cancel is logged around the base call. When the base close path runs through this
		/// method, the log gives an inner view of the close decision inside the trace of
		/// WorkbookBeforeClose.
		/// </summary>
		protected override void InternalWorkbookBeforeClose(_Workbook Wb, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			base.InternalWorkbookBeforeClose(Wb, ref Cancel);
			LogHelper.TraceExit(string.Format("ref Cancel: {0}", Cancel));
		}

		/// <summary>
		/// All four ref values are printed in the same order on entry and exit, so a pair of lines
		/// can be compared field by field. Wb prints as its ToString text, or as empty text when
		/// null.
		/// </summary>
		protected override void ActiveModeFileCloseHelper(ref bool CanExcelClose, ref bool IsWorkbookSaved, ref _Workbook Wb, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref CanExcelClose: {0}, ref IsWorkbookSaved: {1}, ref Wb: {2}, ref Cancel: {3}", CanExcelClose, IsWorkbookSaved, Wb, Cancel));
			base.ActiveModeFileCloseHelper(ref CanExcelClose, ref IsWorkbookSaved, ref Wb, ref Cancel);
			LogHelper.TraceExit(string.Format("ref CanExcelClose: {0}, ref IsWorkbookSaved: {1}, ref Wb: {2}, ref Cancel: {3}", CanExcelClose, IsWorkbookSaved, Wb, Cancel));
		}

		/// <summary>
		/// Wb here is a Workbook rather than a _Workbook, matching the base signature. The three
		/// ref values are logged the same way as in the helper above.
		/// </summary>
		protected override void LocalSaveCurrentWorkbook(ref bool CanExcelClose, ref bool IsWorkbookSaved, ref Workbook Wb)
		{
			LogHelper.TraceEnter(string.Format("ref CanExcelClose: {0}, ref IsWorkbookSaved: {1}, ref Wb: {2}", CanExcelClose, IsWorkbookSaved, Wb));
			base.LocalSaveCurrentWorkbook(ref CanExcelClose, ref IsWorkbookSaved, ref Wb);
			LogHelper.TraceExit(string.Format("ref CanExcelClose: {0}, ref IsWorkbookSaved: {1}, ref Wb: {2}", CanExcelClose, IsWorkbookSaved, Wb));
		}

		/// <summary>
		/// Wb is passed by value here and is not logged; only the two flags and Cancel appear in
		/// the trace.
		/// </summary>
		protected override void SaveDirtyWorkbooks(ref bool CanExcelClose, ref bool bSavedDoc, _Workbook Wb, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref CanExcelClose: {0}, ref bSavedDoc: {1}, ref Cancel: {2}", CanExcelClose, bSavedDoc, Cancel));
			base.SaveDirtyWorkbooks(ref CanExcelClose, ref bSavedDoc, Wb, ref Cancel);
			LogHelper.TraceExit(string.Format("ref CanExcelClose: {0}, ref bSavedDoc: {1}, ref Cancel: {2}", CanExcelClose, bSavedDoc, Cancel));
		}

		protected override void FileSaveOnClose(_Workbook Wb, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			base.FileSaveOnClose(Wb, ref Cancel);
			LogHelper.TraceExit(string.Format("ref Cancel: {0}", Cancel));
		}

		/// <summary>
		/// File name, format and check flag are passed through unlogged, so only the call
		/// boundaries appear in the trace.
		/// </summary>
		protected override void SaveAsExcelWorkbookWithFormatChecks(Workbook Wb, string strFileName, XlFileFormat lFileFormat, bool boolPerformExcelFormatChecks)
		{
			LogHelper.TraceEnter();
			base.SaveAsExcelWorkbookWithFormatChecks(Wb, strFileName, lFileFormat, boolPerformExcelFormatChecks);
			LogHelper.TraceExit();
		}

		protected override void CorporateFileCloseHelper(ref bool CanExcelClose, ref bool isWorkbookSaved, ref _Workbook Wb, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref CanExcelClose: {0}, ref isWorkbookSaved: {1}, ref Wb: {2}, ref Cancel: {3}", CanExcelClose, isWorkbookSaved, Wb, Cancel));
			base.CorporateFileCloseHelper(ref CanExcelClose, ref isWorkbookSaved, ref Wb, ref Cancel);
			LogHelper.TraceExit(string.Format("ref CanExcelClose: {0}, ref isWorkbookSaved: {1}, ref Wb: {2}, ref Cancel: {3}", CanExcelClose, isWorkbookSaved, Wb, Cancel));
		}

		/// <summary>
		/// Only the ref Workbook is logged; the two flags that steer the base are passed through
		/// without appearing in the trace.
		/// </summary>
		protected override void RequestCloseBasedOnDocStatus(ref _Workbook Workbook, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose_)
		{
			LogHelper.TraceEnter(string.Format("ref Workbook: {0}", Workbook));
			base.RequestCloseBasedOnDocStatus(ref Workbook, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
			LogHelper.TraceExit(string.Format("ref Workbook: {0}", Workbook));
		}

		protected override void SaveExcelWorkbookWithFormatChecks(_Workbook objWorkbookToSave_, XlFileFormat xlFileFormat, bool boolPerformFormatChecks_)
		{
			LogHelper.TraceEnter();
			base.SaveExcelWorkbookWithFormatChecks(objWorkbookToSave_, xlFileFormat, boolPerformFormatChecks_);
			LogHelper.TraceExit();
		}

		protected override bool WarnOfMultipleSheetIncompatibilities(_Workbook objWorkbookToCheck_, XlFileFormat lngPreviousFormat_)
		{
			LogHelper.TraceEnter();
			bool result = base.WarnOfMultipleSheetIncompatibilities(objWorkbookToCheck_, lngPreviousFormat_);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// lngFormatToSave_ is an enum, so it prints by member name when the value is defined and
		/// as a number otherwise. Entry and exit values that differ show that the base chose
		/// another save format.
		/// </summary>
		protected override bool WarnOfLatestFormat(_Workbook objWorkbookToSave_, ref XlFileFormat lngFormatToSave_)
		{
			LogHelper.TraceEnter(string.Format("ref lngFormatToSave_: {0}", lngFormatToSave_));
			bool result = base.WarnOfLatestFormat(objWorkbookToSave_, ref lngFormatToSave_);
			LogHelper.TraceExit(string.Format("return: {0}, ref lngFormatToSave_: {1}", result, lngFormatToSave_));
			return result;
		}

		/// <summary>
		/// The returned name is logged exactly as the base produced it. A null and an empty result
		/// both print as nothing after the colon.
		/// </summary>
		protected override string GetCustomFullName(_Workbook objWorkbookForFullName)
		{
			LogHelper.TraceEnter();
			string result = base.GetCustomFullName(objWorkbookForFullName);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		protected override bool IsDocumentNew(string strFileName)
		{
			LogHelper.TraceEnter();
			bool result = base.IsDocumentNew(strFileName);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// The property getter is traced like the methods, so each read of GetActiveWorkbook writes
		/// one entry and exit pair.
		/// </summary>
		internal override object GetActiveWorkbook
		{
			get
			{
				LogHelper.TraceEnter();
				object result = base.GetActiveWorkbook;
				LogHelper.TraceExit(string.Format("return: {0}", result));
				return result;
			}
		}

		/// <summary>
		/// Each of the three EnableSaveActiveWorkbook overloads is traced separately. If one base
		/// overload calls another, the log shows the nested pair.
		/// </summary>
		internal override int EnableSaveActiveWorkbook()
		{
			LogHelper.TraceEnter();
			int result = base.EnableSaveActiveWorkbook();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override int EnableSaveActiveWorkbook(_Workbook wb)
		{
			LogHelper.TraceEnter();
			int result = base.EnableSaveActiveWorkbook(wb);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// excptnCode is logged before and after the call so the trace shows the value the base
		/// wrote back.
		/// </summary>
		internal override int EnableSaveActiveWorkbook(_Workbook wb, ref int excptnCode)
		{
			LogHelper.TraceEnter(string.Format("ref excptnCode: {0}", excptnCode));
			int result = base.EnableSaveActiveWorkbook(wb, ref excptnCode);
			LogHelper.TraceExit(string.Format("return: {0}, ref excptnCode: {1}", result, excptnCode));
			return result;
		}

		internal override bool FileReadOnly(string filePathToCheck)
		{
			LogHelper.TraceEnter();
			bool result = base.FileReadOnly(filePathToCheck);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// CancelDefault is logged around the call so the trace shows whether the base changed it
		/// while opening the files.
		/// </summary>
		internal override void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		/// <summary>
		/// The target file name is logged on entry. The exit trace has no arguments, and the
		/// boolean result is returned without being printed.
		/// </summary>
		internal override bool SaveWorkbookCopyAs(object objWorkbook, string newFileName)
		{
			LogHelper.TraceEnter(string.Format("newFileName: {0}", newFileName));
			bool result = base.SaveWorkbookCopyAs(objWorkbook, newFileName);
			LogHelper.TraceExit();
			return result;
		}

		/// <summary>
		/// Disconnection and shutdown are traced like the other members. Their order in the log
		/// follows the order in which they are called.
		/// </summary>
		internal override void OnDisconnection()
		{
			LogHelper.TraceEnter();
			base.OnDisconnection();
			LogHelper.TraceExit();
		}

		internal override void OnBeginShutdown()
		{
			LogHelper.TraceEnter();
			base.OnBeginShutdown();
			LogHelper.TraceExit();
		}

		protected override void ClearAllObjects()
		{
			LogHelper.TraceEnter();
			base.ClearAllObjects();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Arrays are formatted by their type name, so extensions and result print as
		/// System.String[] rather than their contents, or as empty text when null. The index and
		/// the flag print as a number and as True or False, and that is where a change by the base
		/// shows.
		/// </summary>
		internal override string[] GetExcelWorkbookSaveAsTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
		{
			LogHelper.TraceEnter(string.Format("ref extensions: {0}, ref lSaveAsTypesIndex: {1}, ref bEnableSaveAsType: {2}", extensions, lSaveAsTypesIndex, bEnableSaveAsType));
			string[] result = base.GetExcelWorkbookSaveAsTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
			LogHelper.TraceExit(string.Format("return: {0}, ref extensions: {1}, ref lSaveAsTypesIndex: {2}, ref bEnableSaveAsType: {3}", result, extensions, lSaveAsTypesIndex, bEnableSaveAsType));
			return result;
		}

		/// <summary>
		/// The int printed here is the format value the base returns for the given
		/// lSaveAsTypesIndex and fileType.
		/// </summary>
		internal override int GetExcelWorkBookSaveFormat(int lSaveAsTypesIndex, string fileType)
		{
			LogHelper.TraceEnter();
			int result = base.GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, fileType);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool CancelNoneNativeFileTypeSave(int FileSaveAsType, string strFileName)
		{
			LogHelper.TraceEnter();
			bool result = base.CancelNoneNativeFileTypeSave(FileSaveAsType, strFileName);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// NoDocumentOpenedMeg is passed through without being logged; only the returned count is
		/// traced.
		/// </summary>
		internal override int GetWorkbooksCount(string NoDocumentOpenedMeg)
		{
			LogHelper.TraceEnter();
			int result = base.GetWorkbooksCount(NoDocumentOpenedMeg);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool IsOperatingInsideOtherContainer()
		{
			LogHelper.TraceEnter();
			bool result = base.IsOperatingInsideOtherContainer();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool IsOperatingInsideOtherContainer(_Workbook Wb)
		{
			LogHelper.TraceEnter();
			bool result = base.IsOperatingInsideOtherContainer(Wb);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			LogHelper.TraceEnter();
			base.InsertPicture(wsFile, enumAttemptFileOperation);
			LogHelper.TraceExit();
		}

		internal override bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// oFile is an out parameter, so it is logged only after the base has assigned it. A null
		/// value is written as the word null rather than left empty. strFileName likewise appears
		/// only in the exit trace.
		/// </summary>
		internal override void GetActiveDocumentFullName(ref string strFileName, out object oFile)
		{
			LogHelper.TraceEnter();
			base.GetActiveDocumentFullName(ref strFileName, out oFile);
			LogHelper.TraceExit(string.Format("strFileName: {0}, out oFile : {1}", strFileName, oFile == null ? "null" : oFile.ToString()));
		}

		internal override string GetDocumentFullNameFromObject(object doc)
		{
			LogHelper.TraceEnter();
			string result = base.GetDocumentFullNameFromObject(doc);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override string GetFirstOpenWorkSiteWorkbookName()
		{
			LogHelper.TraceEnter();
			string result = base.GetFirstOpenWorkSiteWorkbookName();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override string GetActiveDocumentDefaultDescription()
		{
			LogHelper.TraceEnter();
			string result = base.GetActiveDocumentDefaultDescription();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override void UpdateWindowCaption(_Workbook Wb)
		{
			LogHelper.TraceEnter();
			base.UpdateWindowCaption(Wb);
			LogHelper.TraceExit();
		}

		internal override bool IsActiveDocumentIn2007Format()
		{
			LogHelper.TraceEnter();
			bool result = base.IsActiveDocumentIn2007Format();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override void OnPrintPreview(ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnPrintPreview(ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		internal override object GetOfficeObjectByFileName(string fileName)
		{
			LogHelper.TraceEnter();
			object result = base.GetOfficeObjectByFileName(fileName);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
		{
			LogHelper.TraceEnter();
			bool result = base.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		protected override bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
		{
			LogHelper.TraceEnter();
			bool result = base.IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		protected override bool IsAutoRecoveryTurnedOn()
		{
			LogHelper.TraceEnter();
			bool result = base.IsAutoRecoveryTurnedOn();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// The int result is printed as a plain number; what each value means is decided by the
		/// base.
		/// </summary>
		internal override int IsActiveDocument(object workbook)
		{
			LogHelper.TraceEnter();
			int result = base.IsActiveDocument(workbook);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// OnFileSave takes CancelDefault and handled by ref but logs neither, so its trace shows
		/// only that the call ran.
		/// </summary>
		internal override void OnFileSave(ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.OnFileSave(ref CancelDefault, ref handled);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The save helpers from here on log only their boolean result; the ref flags they may
		/// change are not printed.
		/// </summary>
		internal override bool SaveBlankToWorkSite(Workbook document, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveBlankToWorkSite(document, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveLocalToWorkSite(Workbook document, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveLocalToWorkSite(document, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// The longer overloads also carry the current WSFile, the check-in document and the
		/// save-as index. They are traced independently of the short overloads, so nested pairs
		/// appear if one calls the other.
		/// </summary>
		internal override bool SaveLocalToWorkSite(Workbook document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveWorkSiteAsNewDocument(Workbook document, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveWorkSiteAsNewDocument(document, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveWorkSiteAsNewDocument(Workbook document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveWorkSiteAsNewVersion(Workbook document, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveWorkSiteAsNewVersion(document, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveWorkSiteAsNewVersion(Workbook document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveWorkSiteReplaceOriginal(Workbook document, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveWorkSiteReplaceOriginal(document, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool SaveWorkSiteReplaceOriginal(Workbook document, bool bSaveDoc, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveWorkSiteReplaceOriginal(document, bSaveDoc, wsCheckinDoc, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override bool IsProtectedViewActivated()
		{
			LogHelper.TraceEnter();
			bool result = base.IsProtectedViewActivated();
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// OnFileSaveAs forwards both ref flags untraced, like OnFileSave.
		/// </summary>
		internal override void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.OnFileSaveAs(ref CancelDefault, ref handled);
			LogHelper.TraceExit();
		}

		internal override void SaveWorkSiteDocumentAs(Workbook document, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.SaveWorkSiteDocumentAs(document, ref CancelDefault, ref handled);
			LogHelper.TraceExit();
		}

		internal override void SaveLocalDocumentAs(Workbook document, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.SaveLocalDocumentAs(document, ref CancelDefault, ref handled);
			LogHelper.TraceExit();
		}

		internal override bool SaveLocalAsNewVersion(Workbook document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// The close members below follow the same plain pattern: CancelClose and handled are
		/// forwarded by ref but not logged.
		/// </summary>
		internal override void OnCloseDocument(_Workbook Doc, ref bool CancelClose, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.OnCloseDocument(Doc, ref CancelClose, ref handled);
			LogHelper.TraceExit();
		}

		internal override bool IsDocumentVisible(_Workbook Doc)
		{
			LogHelper.TraceEnter();
			bool result = base.IsDocumentVisible(Doc);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		internal override void CloseBlankDocument(_Workbook Doc, ref bool CancelClose, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.CloseBlankDocument(Doc, ref CancelClose, ref handled);
			LogHelper.TraceExit();
		}

		internal override void CloseReadonlyDocument(_Workbook Doc, ref bool CancelClose, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
			LogHelper.TraceExit();
		}

		internal override void CloseWorkSiteDocument(_Workbook Doc, ref bool CancelClose, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
			LogHelper.TraceExit();
		}

		internal override void CloseModifiedWorkSiteDocument(_Workbook Doc, ref bool CancelClose, ref bool handled)
		{
			LogHelper.TraceEnter();
			base.CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The boolean result of the save is logged, while the file name and format passed in are
		/// not.
		/// </summary>
		internal override bool SaveDocumentAs(Workbook document, string NewFileName, int fileFormat)
		{
			LogHelper.TraceEnter();
			bool result = base.SaveDocumentAs(document, NewFileName, fileFormat);
			LogHelper.TraceExit(string.Format("return: {0}", result));
			return result;
		}

		/// <summary>
		/// Like every other override, this one only adds entry and exit tracing around the base
		/// call.
		/// </summary>
		internal override void OnPostActionConvert()
		{
			LogHelper.TraceEnter();
			base.OnPostActionConvert();
			LogHelper.TraceExit();
		}
	}
}
