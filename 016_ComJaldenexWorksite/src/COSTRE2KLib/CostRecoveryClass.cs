/*
 * Declares a creatable COM class wrapper. Because the class is marked ComImport with a Guid,
 * creating it with new asks COM for an instance of that class ID. Every member is extern with
 * InternalCall, so the runtime sends each call to that COM object instead of running managed code.
 * The class has no class interface of its own, so callers reach it through ICostRecovery, whose
 * dispatch IDs 1 to 4 it repeats.
 */
namespace COSTRE2KLib
{
    /// <summary>
    /// This Guid is the class ID that COM activates. It differs from the interface ID on
    /// ICostRecovery, and a change to either breaks creation or the cast to the interface.
    /// </summary>
    [
        System.Runtime.InteropServices.Guid("F6C24581-7476-11D5-8137-00C04F790E87"),
        System.Runtime.InteropServices.ComImport,
        System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
        System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)
    ]
    public class CostRecoveryClass : COSTRE2KLib.ICostRecovery, COSTRE2KLib.CostRecovery
    {
        #region Methods

        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(1),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        public virtual extern void              InstallHook();
        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(2),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        public virtual extern void              UninstallHook();
        /// <exclude/>
        [System.Runtime.InteropServices.DispId(3)]
        public virtual extern object NRTDMS { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
        /// <exclude/>
        [
            System.Runtime.InteropServices.DispId(4),
            System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)
        ]
        public virtual extern void              SetDocInfo           ([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string caption, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string session);

        #endregion
    }
}
