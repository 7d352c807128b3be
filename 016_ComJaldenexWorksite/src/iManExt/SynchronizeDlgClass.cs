/*
 * Exposes a COM dialog object to managed code, created with new from the class registered under
 * the GUID, and raising events that managed handlers reach through _ISynchronizeDlgEvents_Event.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    
    
    /// <summary>
    /// Unlike the other classes in this set, this class is not partial, so Show is its only
    /// declared member.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ISynchronizeDlgEvents\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("C86A9757-0499-11D3-AD2A-00C04F6803D0")]
    public class SynchronizeDlgClass : Com.Jaldenex.Worksite.iManExt.ISynchronizeDlg, Com.Jaldenex.Worksite.iManExt.SynchronizeDlg, Com.Jaldenex.Worksite.iManExt._ISynchronizeDlgEvents_Event, Com.Jaldenex.Worksite.iManExt.INRTHelp {
        
        /// <summary>
        /// ParentWindow is passed as an int marked In under DispId 1; a caller holding the window
        /// as an IntPtr must convert it to int first.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show([System.Runtime.InteropServices.InAttribute()] int ParentWindow);
    }
}
