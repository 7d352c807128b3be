/*
 * Gives managed code a handle on a COM command class identified by its Guid; constructing it asks
 * COM to create that object. Each extern method hands its arguments to the COM object instead of
 * running managed code. It implements the same command and sink interfaces as the other command
 * wrappers here, and raises the _ICommandEvents events through _ICommandEvents_Event.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), Guid("85630BD7-F9DA-4A27-8441-210857357552"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public partial class NewIManDocumentSearchFolderCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, NewIManDocumentSearchFolderCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        /// <summary>
        /// pMyInterface is marshaled as an IDispatch pointer, not as a typed interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }
}
