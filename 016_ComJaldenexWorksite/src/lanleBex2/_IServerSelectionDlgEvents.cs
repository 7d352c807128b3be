/*
 * Declares a dispatch-only event interface whose three events, OnOK, OnCancel and OnInitDialog,
 * each pass the dialog as an IDispatch pointer. It also declares managed delegate types of
 * matching signature that are hidden from COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComVisible(false)]
    public delegate void _IServerSelectionDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IServerSelectionDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IServerSelectionDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [Guid("F91BAE4C-AD5C-4010-999E-2B4F7D6F7B49"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IServerSelectionDlgEvents
    {
        /// <summary>
        /// Delivered through IDispatch::Invoke by DispId 1, so the DispId must stay in line with
        /// the COM type library. The method's position in the interface does not affect dispatch.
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
