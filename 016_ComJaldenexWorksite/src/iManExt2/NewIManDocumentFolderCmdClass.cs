/*
 * Wraps a COM command object for managed callers: the methods have no managed body, so the runtime
 * forwards each call to the COM class registered under the Guid on the type. Commands come through
 * ICommand and ICommand2, and dialog callbacks come through ICommandCPSink. Events from
 * _ICommandEvents reach managed handlers through _ICommandEvents_Event.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("16B1CFAC-B4C3-4059-B303-01901742864D"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class NewIManDocumentFolderCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, NewIManDocumentFolderCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        /// <summary>
        /// 0x10 is 16, one past Initialize's DispId 15; late-bound IDispatch calls find Update by
        /// this number, so it must match the COM type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
