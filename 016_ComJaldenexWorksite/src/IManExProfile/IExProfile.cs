/*
 * Declares the managed view of a COM profile object, so that calls such as LoadProfile,
 * GetAdditionalProp or Save go straight to the native implementation, since no member here has a
 * managed body. There is no InterfaceType attribute, so the interface binds as dual. Early-bound
 * calls use the vtable slot that declaration order gives, and late-bound calls use the DispIds.
 * Values typed object cross as VARIANTs, strings as BSTRs and DateTime values as OLE DATE. The
 * caller chooses the order of calls, and no order is enforced here.
 */
namespace Com.Jaldenex.Worksite.IManExProfile
{
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("0AE655D7-1406-4BDC-A2CF-00133AA6B21E")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial interface IExProfile
    {
        
        /// <summary>
        /// Keep the members in this order: with dual binding, moving or inserting one shifts every
        /// later vtable slot and sends early-bound calls to the wrong native method. If a C# caller
        /// leaves out bEcho, Type.Missing is passed, and it reaches the callee as a VARIANT marked
        /// as a missing argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Save([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object bEcho);
        
        [System.Runtime.InteropServices.DispIdAttribute(61)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetAdditionalProp([In] [MarshalAs(UnmanagedType.BStr)] string propName, [In] [MarshalAs(UnmanagedType.Struct)] object propVal, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object grpName);
        
        [System.Runtime.InteropServices.DispIdAttribute(62)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LoadProfile([In] [MarshalAs(UnmanagedType.Interface)] IManDocument pDoc, [In] int loadMode);
        
        /// <summary>
        /// propVal is [In][Out] by ref, so the caller's value travels to the native side and the
        /// variable then holds whatever that side writes back; C# needs it assigned before the
        /// call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(63)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetAdditionalProp([In] [MarshalAs(UnmanagedType.BStr)] string propName, [In] [Out] [MarshalAs(UnmanagedType.Struct)] ref object propVal, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object grpName);
        
        [System.Runtime.InteropServices.DispIdAttribute(64)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LoadFromFile([In] [MarshalAs(UnmanagedType.BStr)] string fileName, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object bCreateProfile);
        
        [System.Runtime.InteropServices.DispIdAttribute(65)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Delink([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object bForceDelete);
        
        [System.Runtime.InteropServices.DispIdAttribute(66)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateDocAttributes([In] [MarshalAs(UnmanagedType.Interface)] IManDocument pDoc);

        /// <summary>
        /// The VARIANT that comes back is unboxed into an object whose runtime type depends on what
        /// the native side put in it, so the caller must check or convert it before use.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(67)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetProfileField([In] imProfileAttributeID AttrID);
        
        /// <summary>
        /// Both outputs are out parameters, so any value the caller held in them before the call is
        /// replaced.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(68)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroupProps([In] [MarshalAs(UnmanagedType.BStr)] string grpName, [MarshalAs(UnmanagedType.Struct)] out object propNames, [MarshalAs(UnmanagedType.Struct)] out object propValues);
        
        [System.Runtime.InteropServices.DispIdAttribute(69)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CopyExProfile([In] [MarshalAs(UnmanagedType.BStr)] string bstrDestExProfile);
        
        /// <summary>
        /// A DateTime crosses as an OLE DATE, which has no field for DateTime.Kind, so a Utc value
        /// and a Local value with the same clock reading arrive identical.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(70)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPrfLastWriteTime([In] System.DateTime lastWriteTime);
        
        /// <summary>
        /// The result is rebuilt from a DATE, so its DateTime.Kind does not carry the Utc in the
        /// method name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(71)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        System.DateTime GetPrfLastWriteTimeUtc();
        
        [System.Runtime.InteropServices.DispIdAttribute(72)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        System.DateTime GetPrfCreationTimeUtc();
        
        /// <summary>
        /// The bool comes back from a VARIANT_BOOL, which is the default form of bool for COM
        /// interface members.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(73)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool ProfileExists([In] [MarshalAs(UnmanagedType.BStr)] string fileName);
        
        [System.Runtime.InteropServices.DispIdAttribute(75)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        System.DateTime GetPrfLastWriteTime();
        
        [System.Runtime.InteropServices.DispIdAttribute(76)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPrfCreationTime([In] System.DateTime creationTime);
    }
}
