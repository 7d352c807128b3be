/*
 * Managed proxy for a COM command whose implementation lives in the class registered under its
 * Guid; every method is extern and runs in the COM object. Initialize, Update and Execute carry
 * DispIds 15, 16 and 17. The OnOK, OnCancel and OnInitDialog callbacks belong to ICommandCPSink,
 * and _ICommandEvents events are exposed as managed events.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), Guid("FAD88C56-7F0A-4D8D-AEE2-A08F7F334812"), ClassInterface(ClassInterfaceType.None), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class NewIManTabCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, NewIManTabCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        // Methods
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        /// <summary>
        /// 0x11 is 17; the DispId must match the COM type for calls made by dispatch identifier to
        /// reach Execute.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }
}
