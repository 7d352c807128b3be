/*
 * Wraps the COM server-connection dialog, whose Show opens it under a caller-supplied parent
 * window. The dialog reports OK, cancel and init through _IServerConnectionDlgEvents.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [GuidAttribute("FA988D12-3EF3-4E36-BB16-5CCB6CE82CF9")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._IServerConnectionDlgEvents\0")]
    public class ServerConnectionDlgClass : IServerConnectionDlg, ServerConnectionDlg, _IServerConnectionDlgEvents_Event, INRTHelp {
        
        /// <summary>
        /// The parent window handle is passed as an int at dispatch id 1.
        /// </summary>
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Show(int hwndParent);
    }
}
