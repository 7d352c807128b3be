/*
 * Managed wrapper for a COM command registered under its Guid; Initialize, Update and Execute are
 * forwarded to that object under DispIds 15, 16 and 17. Unlike several other command wrappers
 * here, it does not implement ICommandCPSink, so it has no OnOK, OnCancel or OnInitDialog
 * callbacks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), ComImport, Guid("C725C071-2C58-4565-A15D-8D282DACE8B9"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class OffSiteCheckinCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, OffSiteCheckinCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
    }
}
