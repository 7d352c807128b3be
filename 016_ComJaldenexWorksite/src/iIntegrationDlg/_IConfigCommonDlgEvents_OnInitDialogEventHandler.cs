/*
 * Delegate matching _IConfigCommonDlgEvents.OnInitDialog's IDispatch argument; ComVisible(false)
 * omits it from COM exports.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IConfigCommonDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
