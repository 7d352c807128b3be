/*
 * Exposes a COM dialog object to managed code: constructing the class with new creates the COM
 * object registered under the GUID, and managed handlers reach the events it raises through
 * _ISelectionDlgEvents_Event.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ISelectionDlgEvents\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("1CB4BA3E-53EE-11D2-A6E2-0060083A942D")]
    public partial class SelectionDlgClass : Com.Jaldenex.Worksite.iManExt.ISelectionDlg, Com.Jaldenex.Worksite.iManExt.SelectionDlg, Com.Jaldenex.Worksite.iManExt._ISelectionDlgEvents_Event, Com.Jaldenex.Worksite.iManExt.ISelectionDlg2, Com.Jaldenex.Worksite.iManExt.INRTHelp {
        
        /// <summary>
        /// The runtime supplies the body and forwards the call to the COM object; a caller holding
        /// the parent window as an IntPtr must convert it to int first.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show([System.Runtime.InteropServices.InAttribute()] int ParentWindow);
    }
}
