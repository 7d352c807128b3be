/*
 * Binds a COM command class, identified by its Guid, to the ICommand, ICommand2 and ICommandCPSink
 * interfaces so managed code can create it and call it directly. No method has a managed body; the
 * runtime marshals each call to the COM object. ClassInterface None means only the listed
 * interfaces are exposed, and the _ICommandEvents source interface is surfaced as managed events.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("6E3C43D8-84B8-4660-BF88-A2F72BF0E704")]
    public partial class NewImportCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, NewImportCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        // Methods
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        /// <summary>
        /// Like OnOK and OnInitDialog, this takes its argument as an IDispatch pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }
}
