/*
 * Lets managed code create a native COM object and call its two methods that return strings.
 * IADFSLogin fixes the dual interface layout and dispatch ids, and ADFSLoginClass ties that
 * interface to a creatable class GUID. Calling new ADFSLoginClass() makes COM create the object,
 * and each call is forwarded to native code with the BSTR result turned into a managed string.
 */
namespace RenreDex
{
    /// <summary>
    /// Because of ComImport, the runtime maps these members onto the native vtable in declaration
    /// order after the IUnknown and IDispatch slots. Reordering or inserting members would send
    /// early-bound calls to the wrong function.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    [System.Runtime.InteropServices.GuidAttribute("2AF1502D-5170-402E-9DD7-A8D516AC6F98")]
    public interface IADFSLogin
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string Authenticate();
        
        /// <summary>
        /// FHidden only keeps this method out of type browsers, and it stays callable. Late-bound
        /// callers reach it through DispId 6, and bRpc is sent as a VARIANT_BOOL, -1 for true and 0
        /// for false.
        /// </summary>
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string RunAuthenticator([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool bRpc);
    }
    
    /// <summary>
    /// Wrapper object for the COM component with class id of {6C73480F-CC93-4160-AA2A-63F78F90A825}
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("6C73480F-CC93-4160-AA2A-63F78F90A825")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class ADFSLoginClass : IADFSLogin, ADFSLogin, IADFSLogin2
    {
        /// <summary>
        /// These extern InternalCall members have no managed body. The runtime routes each call to
        /// the COM object, and a null BSTR comes back as a null string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string Authenticate();
        
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string RunAuthenticator([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool bRpc);
    }
}
