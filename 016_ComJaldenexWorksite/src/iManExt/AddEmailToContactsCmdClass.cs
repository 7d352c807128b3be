/*
 * Creatable COM class whose extern methods forward each call to the COM object instead of running
 * managed code; ClassInterfaceType.None exposes it only through the interfaces it lists, and
 * _ICommandEvents is named as its event source.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("1D346DD3-54A5-11D7-BBE7-00C04F610D7A"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces(typeof(_ICommandEvents)), ClassInterface(ClassInterfaceType.None)]
    public partial class AddEmailToContactsCmdClass : ICommand, AddEmailToContactsCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// The ContextItems argument is passed in only and marshaled as a COM interface pointer
        /// rather than as IDispatch.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        /// <summary>
        /// 0x10 and 0x11 are DispIds 16 and 17, continuing after Initialize's 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
        /// <summary>
        /// These three take one object marshaled as IDispatch, the same shape as the dialog event
        /// callbacks.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
