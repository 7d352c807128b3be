/*
 * Maps the creatable COM coclass whose CLSID is in the Guid attribute to a .NET class, so new
 * creates the COM object. Its extern methods are forwarded by the runtime to that object. No class
 * interface is produced, so callers go through the listed interfaces, and _ICommandEvents is its
 * event source.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    [Guid("740C51BC-4837-11D2-A6DD-0060083A942D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class SearchCmdClass : ICommand, SearchCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Context travels as a COM interface pointer. Dispatch IDs 15, 16 and 17 belong to this
        /// method and the next two.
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
        /// The argument of each of these three handlers is marshaled as IDispatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
    }
}
