/*
 * Delegate matching _ISaveEmailDlgEvents.OnOK's IDispatch argument; ComVisible(false) omits it
 * from COM exports.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _ISaveEmailDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
