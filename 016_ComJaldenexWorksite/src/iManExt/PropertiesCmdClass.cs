/*
 * Wraps a creatable COM coclass, identified by the CLSID in the Guid attribute, so constructing
 * this class creates the COM object. Each extern method has no managed body: the runtime forwards
 * the call to the object. No class interface is generated, so callers work through the listed
 * interfaces, and the class declares _ICommandEvents as the object's event source.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    [Guid("5C65DA6C-9154-11D2-A6E6-0060083A942D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public partial class PropertiesCmdClass : ICommand, PropertiesCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        
        /// <summary>
        /// The ContextItems argument is marshaled as a COM interface pointer. DispId 15 is the
        /// number late-bound callers pass to IDispatch for this method.
        /// </summary>
        [DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ContextItems Context);
        [DispId(16)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [DispId(17)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        /// <summary>
        /// These three handlers take their argument as an IDispatch pointer. Unlike the methods
        /// above, they carry no DispId here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
    }
}
