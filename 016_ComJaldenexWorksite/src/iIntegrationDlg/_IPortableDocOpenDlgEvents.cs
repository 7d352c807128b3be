/*
 * Dispatch-only COM interface of three callbacks, each handed one object marshaled as IDispatch;
 * the Guid is the IID used when querying a COM object for it.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("59DCE383-01E6-11D4-8152-00C04F610D7A"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IPortableDocOpenDlgEvents
    {
        /// <summary>
        /// Calls arrive through IDispatch::Invoke by these DispIds, 1 to 3, not by member order, so
        /// renumbering any of them breaks them.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
