/*
 * Wraps a native object that answers named queries with either a 32-bit unsigned number or a
 * string. ReadRegCustomClass is the creatable class and IRegReadWrapper is the dual interface it
 * exposes. Each query passes the value name together with a default chosen by the caller. The
 * runtime forwards the call to the COM object, marshaling names and defaults as BSTRs and the
 * numeric result as a plain uint.
 */
namespace RenreDex
{
    /// <summary>
    /// Wrapper object for the COM component with class id of {D3536CE8-A303-4CDF-A997-96BA4F4F2286}
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D3536CE8-A303-4CDF-A997-96BA4F4F2286")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class ReadRegCustomClass : IRegReadWrapper, ReadRegCustom, IRegReadSpecialized
    {
        /// <summary>
        /// The number crosses as a raw 32-bit unsigned integer with no marshaling attribute. A
        /// native 0xFFFFFFFF therefore arrives as 4294967295, not -1, and casting it to int without
        /// unchecked handling can overflow.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern uint QueryDWORDValue([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrValueName, [System.Runtime.InteropServices.In()] uint dwDefaultValue);
        
        /// <summary>
        /// The name and the default both travel as BSTRs, and the result comes back as a BSTR
        /// converted to a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string QueryStringValue([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrValueName, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDefaultValue);
    }
    
    /// <summary>
    /// This interface is declared after the class that implements it, which C# allows. The runtime
    /// finds it on the COM object by its GUID. Its dispatch ids 1 and 2 match the class members, so
    /// late-bound and early-bound callers reach the same native methods.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    [System.Runtime.InteropServices.GuidAttribute("56982A5B-0A43-4C3E-9F55-60C821E91F0D")]
    public interface IRegReadWrapper
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        uint QueryDWORDValue([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrValueName, [System.Runtime.InteropServices.In()] uint dwDefaultValue);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryStringValue([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrValueName, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrDefaultValue);
    }
}
