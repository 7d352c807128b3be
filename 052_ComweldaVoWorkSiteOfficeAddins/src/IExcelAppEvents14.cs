/*
 * Declares the IDispatch-based interface through which Excel delivers application-level events to
 * this program. A sink class implementing it receives calls for workbook, sheet, window, pivot
 * table, XML map and protected-view activity once it is advised on Excel's connection point. Calls
 * are matched by DispId, so member order does not matter, but each DispId must stay as declared
 * and unique. Only the ref VARIANT_BOOL Cancel parameters carry a value back to Excel. Enum-typed
 * arguments arrive as their underlying integers, and the strings arrive as BSTRs converted to
 * managed strings.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID is the IID that connection-point lookup uses, so it must match the event interface
    /// Excel exposes, or advising finds nothing. The DispIds below are all in hex: for example,
    /// 0xa34 is 2612 and 0x61d is 1565.
    /// </summary>
    [Guid("00024413-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExcelAppEvents14
    {
        /// <summary>
        /// Takes no arguments, so a handler learns nothing about which workbook or sheet was
        /// recalculated.
        /// </summary>
        [DispId(0xa34)]
        void AfterCalculate();
        /// <summary>
        /// Workbook events pass _Workbook, the interface behind Excel's Workbook objects,
        /// marshalled as a plain interface pointer.
        /// </summary>
        [DispId(0x61d)]
        void NewWorkbook([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb);
        [DispId(0xb5d)]
        void ProtectedViewWindowActivate([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw);
        /// <summary>
        /// The close reason arrives as an XlProtectedViewCloseReason enum. Setting Cancel to true
        /// is written back to Excel through the by-reference VARIANT_BOOL.
        /// </summary>
        [DispId(0xb5a)]
        void ProtectedViewWindowBeforeClose([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw, [In] XlProtectedViewCloseReason Reason, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0xb59)]
        void ProtectedViewWindowBeforeEdit([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0xb5e)]
        void ProtectedViewWindowDeactivate([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw);
        [DispId(0xb57)]
        void ProtectedViewWindowOpen([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw);
        [DispId(0xb5c)]
        void ProtectedViewWindowResize([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.ProtectedViewWindow Pvw);
        /// <summary>
        /// Sheet arguments are declared as a bare IDispatch object rather than a typed sheet
        /// interface. A handler must cast or late-bind before it can use any sheet member.
        /// </summary>
        [DispId(0x619)]
        void SheetActivate([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        /// <summary>
        /// Passes the sheet, the target Range and a by-reference Cancel. SheetBeforeRightClick
        /// below has the same shape.
        /// </summary>
        [DispId(0x617)]
        void SheetBeforeDoubleClick([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Range Target, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x618)]
        void SheetBeforeRightClick([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Range Target, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x61b)]
        void SheetCalculate([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [DispId(0x61c)]
        void SheetChange([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Range Target);
        [DispId(0x61a)]
        void SheetDeactivate([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [DispId(0x73e)]
        void SheetFollowHyperlink([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Interface)] Hyperlink Target);
        [DispId(0xb4f)]
        void SheetPivotTableAfterValueChange([In, MarshalAs(UnmanagedType.IDispatch)] object Sh, [In, MarshalAs(UnmanagedType.Interface)] PivotTable TargetPivotTable, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Range TargetRange);
        /// <summary>
        /// Takes the pivot table, a start and end pair and a by-reference Cancel.
        /// SheetPivotTableBeforeCommitChanges has the same signature, and
        /// SheetPivotTableBeforeDiscardChanges has the same pair but no Cancel, so it cannot return
        /// anything.
        /// </summary>
        [DispId(0xb50)]
        void SheetPivotTableBeforeAllocateChanges([In, MarshalAs(UnmanagedType.IDispatch)] object Sh, [In, MarshalAs(UnmanagedType.Interface)] PivotTable TargetPivotTable, [In] long ValueChangeStart, [In] long ValueChangeEnd, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0xb51)]
        void SheetPivotTableBeforeCommitChanges([In, MarshalAs(UnmanagedType.IDispatch)] object Sh, [In, MarshalAs(UnmanagedType.Interface)] PivotTable TargetPivotTable, [In] long ValueChangeStart, [In] long ValueChangeEnd, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0xb52)]
        void SheetPivotTableBeforeDiscardChanges([In, MarshalAs(UnmanagedType.IDispatch)] object Sh, [In, MarshalAs(UnmanagedType.Interface)] PivotTable TargetPivotTable, [In] long ValueChangeStart, [In] long ValueChangeEnd);
        [DispId(0x86d)]
        void SheetPivotTableUpdate([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Interface)] PivotTable Target);
        [DispId(0x616)]
        void SheetSelectionChange([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Range Target);
        [DispId(0x614)]
        void WindowActivate([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Window Wn);
        [DispId(0x615)]
        void WindowDeactivate([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Window Wn);
        [DispId(0x612)]
        void WindowResize([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Excel.Window Wn);
        [DispId(0x620)]
        void WorkbookActivate([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb);
        /// <summary>
        /// Success is by value, so this event only reports the outcome of the save and cannot
        /// change it.
        /// </summary>
        [DispId(0xb5f)]
        void WorkbookAfterSave([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.VariantBool)] bool Success);
        /// <summary>
        /// The export result is delivered as an XlXmlExportResult enum together with the URL
        /// string. WorkbookAfterXmlImport below carries an XlXmlImportResult and an IsRefresh flag
        /// instead of a URL.
        /// </summary>
        [DispId(0x8f5)]
        void WorkbookAfterXmlExport([In, MarshalAs(UnmanagedType.Interface)] _Workbook oWB, [In, MarshalAs(UnmanagedType.Interface)] XmlMap oMap, [In, MarshalAs(UnmanagedType.BStr)] string sUrl, [In] XlXmlExportResult Result);
        [DispId(0x8f3)]
        void WorkbookAfterXmlImport([In, MarshalAs(UnmanagedType.Interface)] _Workbook oWB, [In, MarshalAs(UnmanagedType.Interface)] XmlMap oMap, [In, MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, [In] XlXmlImportResult Result);
        [DispId(0x870)]
        void WorkbookPivotTableCloseConnection([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] PivotTable Target);
        [DispId(0x8f4)]
        void WorkbookBeforeXmlExport([In, MarshalAs(UnmanagedType.Interface)] _Workbook oWB, [In, MarshalAs(UnmanagedType.Interface)] XmlMap oMap, [In, MarshalAs(UnmanagedType.BStr)] string sUrl, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        /// <summary>
        /// IsRefresh is by value and only Cancel is by reference, so a handler can stop the import
        /// but cannot change whether it counts as a refresh.
        /// </summary>
        [DispId(0x8f2)]
        void WorkbookBeforeXmlImport([In, MarshalAs(UnmanagedType.Interface)] _Workbook oWB, [In, MarshalAs(UnmanagedType.Interface)] XmlMap oMap, [In, MarshalAs(UnmanagedType.BStr)] string sUrl, [In, MarshalAs(UnmanagedType.VariantBool)] bool IsRefresh, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x626)]
        void WorkbookAddinInstall([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb);
        [DispId(0x622)]
        void WorkbookBeforeClose([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x624)]
        void WorkbookBeforePrint([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        /// <summary>
        /// SaveAsUI is declared by value here, unlike Word's DocumentBeforeSave where it is by
        /// reference. Changing it in an Excel handler has no effect on the caller.
        /// </summary>
        [DispId(0x623)]
        void WorkbookBeforeSave([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.VariantBool)] bool SaveAsUI, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0xb60)]
        void WorkbookNewChart([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] Chart Ch);
        /// <summary>
        /// The new sheet arrives as a bare IDispatch object, the same as in the Sheet events above.
        /// </summary>
        [DispId(0x625)]
        void WorkbookNewSheet([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [DispId(0x627)]
        void WorkbookAddinUninstall([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb);
        [DispId(0x871)]
        void WorkbookPivotTableOpenConnection([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] PivotTable Target);
        /// <summary>
        /// All four arguments are inputs, including the Success flag, so this event is notification
        /// only.
        /// </summary>
        [DispId(0xa33)]
        void WorkbookRowsetComplete([In, MarshalAs(UnmanagedType.Interface)] _Workbook oWB, [In, MarshalAs(UnmanagedType.BStr)] string sDesciption, [In, MarshalAs(UnmanagedType.BStr)] string sSheet, [In, MarshalAs(UnmanagedType.VariantBool)] bool Success);
        [DispId(0x621)]
        void WorkbookDeactivate([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb);
        [DispId(0x61f)]
        void WorkbookOpen([In, MarshalAs(UnmanagedType.Interface)] _Workbook Wb);
        /// <summary>
        /// The sync type is an MsoSyncEventType enum from the shared Office library rather than an
        /// Excel type.
        /// </summary>
        [DispId(0x8f1)]
        void WorkbookSync([In, MarshalAs(UnmanagedType.Interface)] _Workbook oWB, [In] MsoSyncEventType SyncType);
    }
}
