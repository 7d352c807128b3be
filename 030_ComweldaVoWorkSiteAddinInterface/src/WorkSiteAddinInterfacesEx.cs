/*
 * Declares how managed code reaches a COM component through interop: no member here has a managed
 * body, so each call is forwarded by the runtime to the COM object. brameZaensibilityClass is
 * created by its CLSID when constructed with new, implements the six members of _brameZaensibility
 * under the same DispIds, and names __brameZaensibility2 as its event source. The delegates fix
 * the signatures of the handlers for those events. brameZaensibility1 is a separate dual interface
 * for attaching and detaching a dispatch sink. GUIDs, DispIds, member order and marshalling must
 * match the component.
 */
namespace Com.weldaVo.WorkSiteAddinInterfacesEx
{
    /// <summary>
    /// Because the interface is ComImport, its GUID is the interface ID requested from the object.
    /// The dual layout puts members in vtable slots in declaration order after the IDispatch
    /// methods, so reordering, inserting or removing a member shifts every later slot and breaks
    /// early-bound calls, while late-bound calls go by DispId.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("44C3F04E-4F7A-40D8-8DDD-60391F8C113D")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _brameZaensibility
    {
        /// <summary>
        /// The path goes out as a BSTR, and the result comes back as a COM interface pointer
        /// wrapped for use as NRTDocument. A null pointer from the component arrives as null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743810)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        Com.Jaldenex.WorkSite.weldaVo.NRTDocument GetDocumentFromPath([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr), System.Runtime.InteropServices.In] string strDocFilename);

        /// <summary>
        /// Nothing is passed or returned, so a failure can only come back as an HRESULT, which the
        /// runtime turns into a thrown exception.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743811)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Connect();

        /// <summary>
        /// The method isn't PreserveSig, so the returned BSTR is the hidden out-value and becomes
        /// the managed string, while a failing HRESULT becomes an exception instead of a return
        /// value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743812)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string PreventModeSwitch();

        /// <summary>
        /// Unlike PreventModeSwitch, this variant returns nothing, so a caller gets no string from
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743813)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PreventModeSwitch2();

        /// <summary>
        /// The In attribute makes the string one-way, so the component receives it as a BSTR and
        /// nothing it does to the value flows back.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743814)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AllowModeSwitch([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr), System.Runtime.InteropServices.In] string strOperationToken);

        [System.Runtime.InteropServices.DispId(1610743815)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AllowModeSwitch2();
    }

    /// <summary>
    /// Handlers of this type get no arguments, so unlike the before-print handler they see no
    /// document and have no flag to cancel with. ComVisible(false) keeps the delegate out of what
    /// is exposed to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void __brameZaensibility2_BeforePrintDialogEventHandler();

    /// <summary>
    /// IgnoreWeldaVoClose and Cancel are passed by reference in both directions. A handler signals
    /// its decision by writing to them, and the caller reads them back after the handler returns.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void __brameZaensibility2_DocumentBeforeClose2EventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct), System.Runtime.InteropServices.In] object Doc, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool IgnoreWeldaVoClose, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool Cancel);

    /// <summary>
    /// This has the same in/out contract as the close handler, with IgnoreWeldaVoPrint and Cancel
    /// written back to the caller.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void __brameZaensibility2_DocumentBeforePrintEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct), System.Runtime.InteropServices.In] object Doc, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool IgnoreWeldaVoPrint, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool Cancel);

    /// <summary>
    /// Also parameterless: a handler is told that the event happened but receives no data and
    /// passes none back.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void __brameZaensibility2_OnSwitchConnectModeEventHandler();

    /// <summary>
    /// Unlike _brameZaensibility, this interface lacks FHidden, and its DispIds start at 1, so
    /// late-bound callers reach SetSink and UnSetSink by those numbers.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("71BAF7B7-8A57-46F4-AA61-1085F0E948F3")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface brameZaensibility1
    {
        /// <summary>
        /// The argument is marshalled as an IDispatch pointer, so the component can reach it only
        /// through late-bound dispatch, whatever its managed type.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSink([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object source);

        /// <summary>
        /// It takes no argument, so nothing at the call says which sink is meant.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnSetSink();
    }

    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.ComSourceInterfaces("Com.weldaVo.WorkSiteAddinInterfacesEx.__brameZaensibility2\0\0")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("5A978F20-69C3-11D5-9F0C-00C04F093CD7")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public partial class brameZaensibilityClass : _brameZaensibility, brameZaensibility, __brameZaensibility2_Event
    {
        /// <summary>
        /// Each extern method here mirrors a member of _brameZaensibility with the same DispId
        /// and marshalling. InternalCall with extern means the runtime forwards the call to the COM
        /// object. A signature or attribute that diverges from the interface would break the call
        /// dispatch.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743810)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern Com.Jaldenex.WorkSite.weldaVo.NRTDocument GetDocumentFromPath([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr), System.Runtime.InteropServices.In] string strDocFilename);

        [System.Runtime.InteropServices.DispId(1610743811)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Connect();

        /// <summary>
        /// Because the member is virtual and extern, a call through a class reference and a call
        /// through _brameZaensibility both end at the same COM method.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743812)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string PreventModeSwitch();

        [System.Runtime.InteropServices.DispId(1610743813)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void PreventModeSwitch2();

        /// <summary>
        /// This keeps the BStr and In marshalling of the interface member. Changing either here
        /// alone would make the class route and the interface route marshal the token differently.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743814)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AllowModeSwitch([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr), System.Runtime.InteropServices.In] string strOperationToken);

        [System.Runtime.InteropServices.DispId(1610743815)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AllowModeSwitch2();
    }
}
