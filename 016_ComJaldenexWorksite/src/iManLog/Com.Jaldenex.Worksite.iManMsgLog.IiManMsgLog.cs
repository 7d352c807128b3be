/*
 * Declares the COM message-log contract and the flag values for its columns. The interface is
 * dual: early-bound callers use vtable slots, and late-bound callers use dispatch ids. Messages
 * can be written with an explicit time and severity, with severity only, or with neither.
 */
namespace Com.Jaldenex.Worksite.iManLog {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Each value is a distinct bit, so columns combine with OR: nrLogDateTime | nrLogSeverity is
    /// 3, and all four together make 15.
    /// </summary>
    public enum Columns {
        
        nrLogDateTime = 1,
        
        nrLogSeverity = 2,
        
        nrLogModuleName = 4,
        
        /// <summary>
        /// Shares the value 8 with Tid, so Enum.ToString and parsing of 8 may produce either name.
        /// </summary>
        nrLogProcessThreadID = 8,
        
        // Name other client libraries give the same column.
        Tid = nrLogProcessThreadID,
    }
    
    [ComImport()]
    [TypeLibTypeAttribute((System.Int16)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable))]
    [GuidAttribute("8F198F6A-B845-4647-A280-E30647D55D8A")]
    public partial interface IiManMsgLog {
        
        /// <summary>
        /// Because the interface is dual, vtable slots follow declaration order. These methods must
        /// keep their order even though late binding uses ids 5, 6, 7, 8 and 11.
        /// </summary>
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void WriteMessageToLog([MarshalAs(UnmanagedType.BStr)] string bstrMessage, [MarshalAs(UnmanagedType.BStr)] string bstrCategory, System.DateTime time, short nCurSeverity);

        [DispIdAttribute(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Initialize();
        
        [DispIdAttribute(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Uninitialize();
        
        /// <summary>
        /// The same write without a time argument; severity is still passed as a short.
        /// </summary>
        [DispIdAttribute(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void WriteMessageToLog2([MarshalAs(UnmanagedType.BStr)] string bstrMessage, [MarshalAs(UnmanagedType.BStr)] string bstrCategory, short nCurSeverity);
        
        /// <summary>
        /// Takes only message and category, with no time or severity.
        /// </summary>
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void WriteMessageToLog3([MarshalAs(UnmanagedType.BStr)] string bstrMessage, [MarshalAs(UnmanagedType.BStr)] string bstrCategory);
    }
}
