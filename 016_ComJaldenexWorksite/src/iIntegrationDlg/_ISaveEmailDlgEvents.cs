/*
 * Dispatch-only COM interface of three callbacks, each handed one object marshaled as IDispatch;
 * the Guid is the IID used when querying a COM object for it.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("6A59C0DB-A14E-11D4-B969-00C04F093D23")]
    public interface _ISaveEmailDlgEvents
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
