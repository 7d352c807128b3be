/*
 * Wraps a native object with a single call that takes a moniker string and returns a COM object
 * through IDispatch. ITmpMobileWrap declares that call, and TmpMobileWrapClass makes it creatable
 * by class GUID, forwarding the call to native code.
 */
namespace RenreDex
{
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    [System.Runtime.InteropServices.GuidAttribute("8D47755B-27D9-40F6-978F-90BBC07E0F76")]
    public interface ITmpMobileWrap
    {
        /// <summary>
        /// The result is marshaled as an IDispatch pointer and surfaces as an object. Callers need
        /// late binding, such as dynamic, or a cast to an interface the object supports. That cast
        /// queries the object and throws InvalidCastException if the interface is absent. A null
        /// pointer comes back as null.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetObjectByID([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMoniker);
    }
    
    /// <summary>
    /// Wrapper object for the COM component with class id of {82FD663C-8415-494E-9898-FFEDAD5C231C}
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("82FD663C-8415-494E-9898-FFEDAD5C231C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class TmpMobileWrapClass : ITmpMobileWrap, TmpMobileWrap
    {
        /// <summary>
        /// bstrMoniker crosses as a BSTR, and a failing HRESULT from the native lookup is raised as
        /// a managed exception instead of returning an object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern object GetObjectByID([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMoniker);
    }
}
