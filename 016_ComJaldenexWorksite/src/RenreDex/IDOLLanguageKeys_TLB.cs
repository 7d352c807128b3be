/*
 * Exposes a native object through four calls. The first returns two VARIANT values and a default
 * type string through out parameters. The second returns a key string and a caption. The third
 * takes a key string, and the fourth returns a default key. IIDOLLanguageKeys fixes the dual
 * interface layout, and IDOLLanguageKeysClass makes it creatable by class GUID, with every call
 * forwarded to native code.
 */
namespace RenreDex
{
    /// <summary>
    /// Early-bound calls use vtable positions taken from this declaration order, while DispIds 1 to
    /// 4 serve only IDispatch callers. The four members must therefore stay in this order.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible) 
                | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))))]
    [System.Runtime.InteropServices.GuidAttribute("4BF23893-A2D4-48C8-A002-690D47063241")]
    public interface IIDOLLanguageKeys
    {
        /// <summary>
        /// All three results are out parameters and nothing is returned. idolTypes and idolCaptions
        /// arrive as VARIANTs converted to object. Their runtime type has to be checked before use:
        /// for example, a SAFEARRAY of VARIANTs from the native side becomes an object[].
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void GetAllValues([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] out object idolTypes, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] out object idolCaptions, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string defaultType);
        
        /// <summary>
        /// Returns one BSTR as the result and writes a second through caption. The caller must
        /// supply an out variable for caption even when only the key is needed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetLastSelectedKey([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string caption);
        
        /// <summary>
        /// langKey is passed in as a BSTR and nothing comes back. The only sign that the call
        /// failed is the exception raised from a failing HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void SetSelectedKey([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string langKey);
        
        /// <summary>
        /// Takes no input and returns the key as a BSTR converted to a managed string. A null BSTR
        /// from native code becomes null.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDefaultKey();
    }
    
    /// <summary>
    /// Wrapper object for the COM component with class id of {1321CAF7-B7BD-4E2E-9511-12D6048BA401}
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("1321CAF7-B7BD-4E2E-9511-12D6048BA401")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class IDOLLanguageKeysClass : IIDOLLanguageKeys, IDOLLanguageKeys
    {
        /// <summary>
        /// The class repeats each interface member with the same DispId and MarshalAs settings, so
        /// calls made directly on IDOLLanguageKeysClass reach the same native methods as calls
        /// through the interface. Changing a MarshalAs here changes how that method's arguments are
        /// converted on this path only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetAllValues([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] out object idolTypes, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] out object idolCaptions, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string defaultType);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string GetLastSelectedKey([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string caption);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetSelectedKey([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string langKey);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string GetDefaultKey();
    }
}
