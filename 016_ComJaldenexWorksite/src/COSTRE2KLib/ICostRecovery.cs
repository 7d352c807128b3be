/*
 * Declares the COM interface that CostRecoveryClass implements: two parameterless calls, a
 * write-only NRTDMS property that takes any object marshaled as IDispatch, and SetDocInfo, which
 * sends its three strings as BSTRs.
 */
namespace COSTRE2KLib
{
    /// <summary>
    /// The flags mark the interface as dual and dispatchable, so it can be called through the
    /// vtable or through IDispatch by the DispIds below. With no InterfaceType attribute the
    /// runtime treats it as dual and binds members to vtable slots in declaration order, including
    /// the NRTDMS setter. Members must therefore not be reordered or inserted.
    /// </summary>
    [
        System.Runtime.InteropServices.ComImport,
        System.Runtime.InteropServices.Guid("F6C24580-7476-11D5-8137-00C04F790E87"),
        System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)
    ]
    public interface ICostRecovery
    {
        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(1),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        void InstallHook();
        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(2),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        void UninstallHook();
        /// <exclude/>
        [System.Runtime.InteropServices.DispId(3)]
        object NRTDMS { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(4),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        void SetDocInfo           ([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string caption, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string session);
    }
}
