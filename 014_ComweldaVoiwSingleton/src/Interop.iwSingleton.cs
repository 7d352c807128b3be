/*
 * Declares managed wrappers that let .NET code create and call COM authentication components. Each
 * ComImport class is created by the runtime as the COM object registered under its Guid, and its
 * extern methods run no managed code: calls are forwarded to the COM object through the matching
 * interface. The interfaces are dual, so callers can reach members by vtable slot or by DispId
 * through IDispatch. Strings cross the boundary as BSTRs. ADFSAuthClass names _IADFSAuthEvents as
 * its event source, and the sink helper implements that interface on the managed side.
 */
namespace Com.weldaVo.iwSingleton
{
    using System;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FHidden keeps the type out of type-library browsers. ClassInterface None means COM sees only
    /// the interfaces the class implements, not a generated class interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IADFSAuthEvents_SinkHelper : _IADFSAuthEvents
    {
        /// <summary>
        /// This public field can be read and written by any caller. The constructor zeroes it,
        /// although an int field already starts at zero.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Because the constructor is internal, only code in this assembly can create the helper.
        /// </summary>
        internal _IADFSAuthEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// The string form of ComSourceInterfaces is a null-separated list of event interface names
    /// that ends in a double null. Here it lists only _IADFSAuthEvents.
    /// </summary>
    [ComImport, Guid("3E879CDE-5B2A-4D07-B4B8-04AE4DD56989")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("Com.weldaVo.iwSingleton._IADFSAuthEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ADFSAuthClass : IADFSAuth, ADFSAuth, _IADFSAuthEvents_Event
    {
        // Methods
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Execute([In] int callingProcId);
    }

    [ComImport, Guid("400B4A08-30FA-4D1D-8458-FD4321D91366"), ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CommonAuth2Class : ICommonAuth2, CommonAuth2
    {
        // Methods
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Execute([In] int callingProcId);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string SilentExecute([In] int callingProcId);
        /// <summary>
        /// DispIds need not be consecutive, but each must match the id the COM type publishes.
        /// Late-bound callers dispatch by that number, so changing 16 would send calls to the wrong
        /// member or to none.
        /// </summary>
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void LogoutApplicationAsync([In] int callingProcId, [In, MarshalAs(UnmanagedType.BStr)] string appToken);
    }

    [ComImport, Guid("E278C076-6F35-48FB-B98D-A0BFD3047915"), ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CommonAuthClass : ICommonAuth, CommonAuth
    {
        // Methods
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Execute([In] int callingProcId);
    }

    [ComImport, Guid("E8C726A9-1DD3-419A-B01D-88A7149478EA")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
    public interface IADFSAuth
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string Execute([In] int callingProcId);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
    [Guid("6A8E4BE7-B293-4B11-8973-066517E54652")]
    public interface ICommonAuth
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string Execute([In] int callingProcId);
    }

    /// <summary>
    /// In a ComImport interface, member order defines the vtable slots. Reordering or inserting
    /// members would shift every later early-bound call onto the wrong method.
    /// </summary>
    [ComImport, Guid("37ADCE85-F0A2-438F-93A5-0AA515CC92E0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
    public interface ICommonAuth2
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string Execute([In] int callingProcId);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string SilentExecute([In] int callingProcId);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        void LogoutApplicationAsync([In] int callingProcId, [In, MarshalAs(UnmanagedType.BStr)] string appToken);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible), Guid("0D926E94-3C68-44FF-8F9D-C807AE4081A5")]
    public interface IWebExtensionAuth
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
        string Execute([In] int callingProcId);
    }

    /// <summary>
    /// Members are listed alphabetically, not by value. Only the numbers carry meaning when a value
    /// crosses to or from COM, so renumbering breaks callers and reordering does not.
    /// </summary>
    [Guid("B923447D-8D1F-4DE0-8664-7936F4767904")]
    public enum LOGINTYPE
    {
        Auto = 7,
        Kerberos = 3,
        Network = 2,
        NonTrusted = 6,
        OAuth2 = 8,
        Saml = 4,
        Trusted = 5,
        Undefined = 0,
        Virtual = 1
    }

    /// <summary>
    /// Creating this class with new makes the runtime instantiate the COM class registered under
    /// this Guid. If no such class is registered, creation fails with a COMException.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("3A7594F9-B632-4F89-9F5F-0307CD8307F9"), ComImport]
    public class WebExtensionAuthClass : IWebExtensionAuth, WebExtensionAuth
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Execute([In] int callingProcId);
    }
}
