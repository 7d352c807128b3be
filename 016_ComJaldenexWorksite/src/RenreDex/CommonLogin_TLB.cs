/*
 * Gives managed code a creatable wrapper for a native object whose interface has the same shape as
 * IADFSLogin but its own interface and class GUIDs. ICommonLogin declares the layout. Constructing
 * CommonLoginClass makes COM create the class by its GUID, and the runtime forwards Authenticate
 * and RunAuthenticator to it, converting the returned BSTRs to strings.
 */
namespace RenreDex
{
    /// <summary>
    /// The runtime uses this GUID when it queries the COM object for the interface. A cast from
    /// CommonLoginClass to ICommonLogin therefore throws InvalidCastException if the native object
    /// does not expose that interface ID.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    [System.Runtime.InteropServices.GuidAttribute("AD7CD8ED-E100-4FB8-BC43-E4D98FA329E3")]
    public interface ICommonLogin
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string Authenticate();
        
        /// <summary>
        /// A late-bound caller must pass dispatch id 6, not 2, for this method. The gap in ids does
        /// not change its vtable slot, which follows declaration order.
        /// </summary>
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string RunAuthenticator([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool bRpc);
    }
    
    /// <summary>
    /// Wrapper object for the COM component with class id of {FC640E5C-E87F-4752-9C9D-97EEF5F800B7}
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("FC640E5C-E87F-4752-9C9D-97EEF5F800B7")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class CommonLoginClass : ICommonLogin, CommonLogin, ICommonLogin2
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string Authenticate();
        
        /// <summary>
        /// As with every extern member here, the runtime turns a failing HRESULT from the native
        /// call into a managed exception instead of returning it.
        /// </summary>
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string RunAuthenticator([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool bRpc);
    }
}
