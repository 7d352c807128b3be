/*
 * Declares the event interface of an add to favorites dialog as dispatch-only. The COM object
 * calls its handlers through IDispatch::Invoke using DispIds 1 to 3, not vtable slots, so the
 * DispIds must match the COM side.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("85D0B2E5-86CE-49EA-889F-C70B3C3A6128"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IAddToFavoritesDlgEvents
    {
        /// <summary>
        /// Each event passes one object as an IDispatch pointer.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
