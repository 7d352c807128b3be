/*
 * Delegate for the OnOK event. ComVisible false hides it from COM, and its argument arrives as
 * IDispatch.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg {
    using System.Runtime.InteropServices;
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IAddToFavoritesDlgEvents_OnOKEventHandler([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
}
