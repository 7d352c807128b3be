/*
 * Declares a dispatch-only event interface with OnOK, OnCancel and OnInitDialog, each carrying the
 * dialog as an IDispatch pointer. A ComVisible(false) delegate type for each event lets managed
 * code handle them. Calls arrive by DispId through IDispatch::Invoke.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComVisible(false)]
    public delegate void _IDbSelectionDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IDbSelectionDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IDbSelectionDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [Guid("6D69EB72-1C20-4A89-9D7B-8E892F116120"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IDbSelectionDlgEvents
    {
        /// <summary>
        /// DispIds 1 to 3 bind these events, and renumbering them would route an event to the wrong
        /// handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
	
}
