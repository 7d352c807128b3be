/*
 * Maps a creatable COM coclass, found by its CLSID, to a .NET class whose extern methods the
 * runtime forwards to the COM object. Unlike the other command classes shown, it declares no event
 * source and no OK, Cancel or dialog handlers.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    [Guid("C96AD43F-6268-11D3-80D9-00C04F610D7A")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public partial class RSDMSCmdClass : ICommand, RSDMSCmd, ICommand2, ICommand3
    {
        /// <summary>
        /// Context is marshaled as a COM interface pointer under dispatch ID 15.
        /// </summary>
        [DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ContextItems Context);
        [DispId(16)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        /// <summary>
        /// Execute passes nothing across; a failure HRESULT becomes an exception.
        /// </summary>
        [DispId(17)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }
}
