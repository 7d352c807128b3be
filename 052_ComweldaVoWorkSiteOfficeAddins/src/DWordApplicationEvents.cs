/*
 * Declares the IDispatch-based event interface through which Word calls into this program. Each
 * method is one Word application event, and a sink class implementing the interface receives the
 * matching call once it is advised on Word's connection point. The interface type is
 * InterfaceIsIDispatch, so calls are matched by DispId, not by method name or declaration
 * position. Members may be reordered, but every DispId must stay unique and unchanged. Only the
 * ref VARIANT_BOOL parameters can carry a value back to Word; every other argument is input only.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Microsoft.Office.Interop.Word;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The host looks up the connection point by this GUID, so it must equal the IID of Word's
    /// application event interface, or no connection point is found. Hex and decimal DispIds are
    /// mixed below: for example, 0x1c is 28 and 0x20 is 32.
    /// </summary>
    [Guid("00020A01-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWordApplicationEvents
    {
        [DispId(4)]
        void DocumentOpen([In, MarshalAs(UnmanagedType.Interface)] _Document doc);
        /// <summary>
        /// Cancel is a by-reference VARIANT_BOOL, so setting it to true in the handler is written
        /// back into Word's argument. DocumentBeforePrint below follows the same pattern.
        /// </summary>
        [DispId(6)]
        void DocumentBeforeClose([In, MarshalAs(UnmanagedType.Interface)] _Document doc, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(7)]
        void DocumentBeforePrint([In, MarshalAs(UnmanagedType.Interface)] _Document doc, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        /// <summary>
        /// Both SaveAsUI and Cancel are by reference here, so a handler can change either flag and
        /// Word sees the new value.
        /// </summary>
        [DispId(8)]
        void DocumentBeforeSave([In, MarshalAs(UnmanagedType.Interface)] _Document doc, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool SaveAsUI, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(3)]
        void DocumentChange();
        /// <summary>
        /// This event and several below declare Document instead of _Document. Both marshal as a
        /// plain interface pointer; the choice only sets which managed type the handler is given.
        /// </summary>
        [DispId(0x1c)]
        void DocumentSync([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In] Microsoft.Office.Core.MsoSyncEventType SyncEventType);
        [DispId(0x10)]
        void EPostageInsert([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc);
        /// <summary>
        /// Only fCancel is by reference. fPrint and the integer and string arguments are inputs, so
        /// changing them inside the handler stays local. The two strings arrive as BSTRs converted
        /// to managed strings.
        /// </summary>
        [DispId(0x1d)]
        void EPostageInsertEx([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In] int cpDeliveryAddrStart, [In] int cpDeliveryAddrEnd, [In] int cpReturnAddrStart, [In] int cpReturnAddrEnd, [In] int xaWidth, [In] int yaHeight, [In, MarshalAs(UnmanagedType.BStr)] string bstrPrinterName, [In, MarshalAs(UnmanagedType.BStr)] string bstrPaperFeed, [In, MarshalAs(UnmanagedType.VariantBool)] bool fPrint, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool fCancel);
        [DispId(15)]
        void EPostagePropertyDialog([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc);
        [DispId(2)]
        void Quit();
        [DispId(0x11)]
        void MailMergeAfterMerge([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document DocResult);
        [DispId(0x12)]
        void MailMergeAfterRecordMerge([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc);
        [DispId(0x13)]
        void MailMergeBeforeMerge([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In] long StartRecord, [In] long EndRecord, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(20)]
        void MailMergeBeforeRecordMerge([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x15)]
        void MailMergeDataSourceLoad([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Handled);
        /// <summary>
        /// Handled is passed by value here, so assigning it in the handler does not reach Word.
        /// MailMergeDataSourceValidate2 below takes the same flag by reference.
        /// </summary>
        [DispId(0x16)]
        void MailMergeDataSourceValidate([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In, MarshalAs(UnmanagedType.VariantBool)] bool Handled);
        [DispId(30)]
        void MailMergeDataSourceValidate2([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Handled);
        [DispId(0x17)]
        void MailMergeWizardSendToCustom([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc);
        /// <summary>
        /// FromState and ToState arrive as plain ints, and Handled is again by value. No argument
        /// of this event can return a value to Word.
        /// </summary>
        [DispId(0x18)]
        void MailMergeWizardStateChange([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In] int FromState, [In] int ToState, [In, MarshalAs(UnmanagedType.VariantBool)] bool Handled);
        [DispId(1)]
        void Startup();
        [DispId(9)]
        void NewDocument([In, MarshalAs(UnmanagedType.Interface)] _Document doc);
        /// <summary>
        /// The protected-view events pass a ProtectedViewWindow instead of a document. In
        /// ProtectedViewWindowBeforeClose the close reason is a raw int, not an enum.
        /// </summary>
        [DispId(0x20)]
        void ProtectedBeforeEdit([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow protectedbeforeedit, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x23)]
        void ProtectedViewWindowActivate([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow PvWindow);
        [DispId(0x21)]
        void ProtectedViewWindowBeforeClose([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow protectedviewwindow, [In] int CloseReason, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(0x24)]
        void ProtectedViewWindowDeactivate([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow PvWindow);
        [DispId(0x1f)]
        void ProtectedViewWindowOpen([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow PvWindow);
        [DispId(0x22)]
        void ProtectedViewWindowSize([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow protectedviewwindow);
        [DispId(0x19)]
        void WindowSize([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Document Doc, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Window window);
        [DispId(11)]
        void WindowDeactivate([In, MarshalAs(UnmanagedType.Interface)] _Document doc, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Window wn);
        [DispId(10)]
        void WindowActivate([In, MarshalAs(UnmanagedType.Interface)] _Document doc, [In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Window wn);
        /// <summary>
        /// The right-click and double-click events pass the current Selection together with a
        /// by-reference Cancel flag.
        /// </summary>
        [DispId(13)]
        void WindowBeforeRightClick([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Selection sel, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(14)]
        void WindowBeforeDoubleClick([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Selection sel, [In, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel);
        [DispId(12)]
        void WindowSelectionChange([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Selection sel);
        [DispId(0x1a)]
        void XMLSelectionChange([In, MarshalAs(UnmanagedType.Interface)] Microsoft.Office.Interop.Word.Selection Sel, [In, MarshalAs(UnmanagedType.Interface)] XMLNode xmlOldnode, [In, MarshalAs(UnmanagedType.Interface)] XMLNode xmlNewNode, [In] long reason);
        [DispId(0x1b)]
        void XMLValidationError([In, MarshalAs(UnmanagedType.Interface)] XMLNode xmlNode);
    }
}
