/*
 * Declares a dispatch-only event interface with OnOK, OnCancel and OnInitDialog at DispIds 1 to 3.
 * It has the same shape as _IDbSelectionDlgEvents but its own Guid, plus a ComVisible(false)
 * delegate per event for managed handlers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
	[ComVisible(false)]
	public delegate void _IPortableDbSelDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[ComVisible(false)]
	public delegate void _IPortableDbSelDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[ComVisible(false)]
	public delegate void _IPortableDbSelDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Sinks connect by this Guid, so a handler written for _IDbSelectionDlgEvents will not receive
    /// these events.
    /// </summary>
    [Guid("93248A37-D756-4742-93FC-0B7595B57AAA"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
	public interface _IPortableDbSelDlgEvents
	{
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
