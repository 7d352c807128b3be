/*
 * Declares the dispatch-only event interface that the command coclasses raise, plus one managed
 * delegate type per event with the same parameter. Because the interface is InterfaceIsIDispatch,
 * events arrive through IDispatch::Invoke by DispId. The DispIds must therefore stay as in the
 * type library, while member order does not matter.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    /// <summary>
    /// Not visible to COM; it only gives managed handlers the PreOnOK signature.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICommandEvents_PreOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ICommandEvents_PostOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ICommandEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ICommandEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// This Guid must equal the IID in the COM type library, or event sinks will not connect.
    /// </summary>
    [Guid("31679F04-3EBD-11D2-A6DD-0060083A942D"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
	public interface _ICommandEvents
	{
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
		void PreOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void PostOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
	
}
