/*
 * Dispatch-only COM interface of three callbacks, each handed one object marshaled as IDispatch;
 * the Guid is the IID used when querying a COM object for it.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("B961C8D8-01F5-4C41-86C1-C0299D13C14C"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ISendOptionsDlgEvents
    {
        /// <summary>
        /// Calls arrive through IDispatch::Invoke by these DispIds, 1 to 3, not by member order, so
        /// renumbering breaks them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
