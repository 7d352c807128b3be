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

    [Guid("AE1BD8E1-24E2-11D3-8163-00C04F81E113"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_ICommandEvents)), ComImport]
    public partial class AppLookupCmdClass : ICommand, AppLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// The ContextItems argument is passed in only and marshaled as a COM interface pointer
        /// rather than as IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        /// <summary>
        /// 0x10 and 0x11 are DispIds 16 and 17, continuing after Initialize's 15.
        /// </summary>
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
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
