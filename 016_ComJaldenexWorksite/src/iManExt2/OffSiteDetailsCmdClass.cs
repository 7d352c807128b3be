/*
 * Exposes a COM command object, created from the CLSID in its Guid, to managed code through
 * ICommand and ICommand2; that object executes each extern method. Events of _ICommandEvents
 * arrive through _ICommandEvents_Event. There are no dialog callbacks here, because ICommandCPSink
 * is not implemented.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComImport, Guid("4FAB29A8-5F8E-467A-B399-920683851FAA"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class OffSiteDetailsCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, OffSiteDetailsCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2
    {
        // Methods
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
    }
}
