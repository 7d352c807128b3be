/*
 * Delegate matching _IPortableDocOpenDlgEvents.OnCancel's IDispatch argument; ComVisible(false)
 * omits it from COM exports.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IPortableDocOpenDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
