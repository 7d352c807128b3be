/*
 * Wraps the COM message-log coclass; constructing iManMsgLogClass creates the object with this
 * GUID. Its extern methods forward to that object through the runtime. It exposes IiManMsgLog and
 * two further interfaces, and declares no event source.
 */
namespace Com.Jaldenex.Worksite.iManLog {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport()]
    [GuidAttribute("F2E2DB38-076A-4416-A235-5557249F7065")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public partial class iManMsgLogClass : IiManMsgLog, iManMsgLog, IiManMsgLogEx {
        
        /// <summary>
        /// The dispatch ids repeat those of IiManMsgLog and must stay identical. The DateTime
        /// argument crosses COM as an OLE Automation DATE.
        /// </summary>
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void WriteMessageToLog([MarshalAs(UnmanagedType.BStr)] string bstrMessage, [MarshalAs(UnmanagedType.BStr)] string bstrCategory, System.DateTime time, short nCurSeverity);
        
        [DispIdAttribute(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize();
        
        [DispIdAttribute(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Uninitialize();
        
        /// <summary>
        /// Omits the time argument and keeps the short severity.
        /// </summary>
        [DispIdAttribute(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void WriteMessageToLog2([MarshalAs(UnmanagedType.BStr)] string bstrMessage, [MarshalAs(UnmanagedType.BStr)] string bstrCategory, short nCurSeverity);
        
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void WriteMessageToLog3([MarshalAs(UnmanagedType.BStr)] string bstrMessage, [MarshalAs(UnmanagedType.BStr)] string bstrCategory);
    }
}
