/*
 * Exposes a COM command registered under its Guid to managed code through ICommand and ICommand2,
 * with Initialize, Update and Execute at DispIds 15, 16 and 17. Each method is extern and runs in
 * the COM object. It has no dialog callbacks, and _ICommandEvents events are surfaced through
 * _ICommandEvents_Event.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("30984682-CD9C-44BD-B836-E1AF22A4377D"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), ClassInterface(ClassInterfaceType.None), ComImport]
    public partial class OpenNewExcelFileCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, OpenNewExcelFileCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2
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
