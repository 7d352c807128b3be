/*
 * Forwards calls on a COM command object, found by the Guid on the type, through ICommand,
 * ICommand2 and ICommandCPSink; no method here runs managed code. Update and Execute use DispIds
 * 0x10 and 0x11, that is 16 and 17, right after Initialize's 15. The OnOK, OnCancel and
 * OnInitDialog callbacks receive their argument as an IDispatch pointer, and events from
 * _ICommandEvents are exposed as managed events.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("DB03DCCC-A7C4-4D42-BE43-FBDD4A358018")]
    public partial class OffSitePurgeCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, OffSitePurgeCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }
}
