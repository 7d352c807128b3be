/*
 * Dispatch-only COM interface of three callbacks, each handed one object marshaled as IDispatch;
 * the Guid is the IID used when querying a COM object for it.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("6529C8CD-8A89-11D5-AB6D-00C04F6803D1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IConfigCommonDlgEvents
    {
        /// <summary>
        /// Calls arrive through IDispatch::Invoke by these DispIds, 1 to 3, not by member order, so
        /// renumbering breaks them.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
