/*
 * Wraps a creatable COM coclass, found by its CLSID, whose extern methods the runtime forwards to
 * the COM object; _ISearchDlgEvents is declared as its event source. The methods pass values in
 * and out as VARIANTs keyed by AttributeID, imProfileAttributeID or imFullTextSearchLocation
 * values. They return OCX objects as IDispatch pointers and a count as a 16-bit short.
 */
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.Worksite.iManExt
{
    [Guid("740C51BA-4837-11D2-A6DD-0060083A942D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ISearchDlgEvents\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]public class SearchDlgClass : ISearchDlg, SearchDlg, _ISearchDlgEvents_Event, INRTHelp, ISearchDlgExtra
    {
        
        [DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] int ParentWindow);
        [DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern short GetOCXCounts();
        /// <summary>
        /// pstr is passed by reference as a BSTR but marked [In]. It is marshaled inward only, so a
        /// change made by the COM side does not reach the caller's variable. The result returns as
        /// an IDispatch pointer.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern Object GetOCXByName([In, MarshalAs(UnmanagedType.BStr)] ref String pstr);
        /// <summary>
        /// The result comes back as a VARIANT and is unwrapped to whatever .NET type it holds, so
        /// callers must cast it.
        /// </summary>
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern Object GetAttributeByID([In] AttributeID AttributeNumber);
        /// <summary>
        /// newVal is wrapped in a VARIANT, and flag uses the default COM bool layout, VARIANT_BOOL.
        /// The Ex and FullText setters below follow the same pattern.
        /// </summary>
        [DispId(13)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetAttributeValueByID([In] AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] Object newVal, [In] bool flag);
        [DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ClearAll();
        [DispId(18)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetAttributeValueByIDEx([In] imProfileAttributeID id, [In, MarshalAs(UnmanagedType.Struct)] Object newVal, [In] bool flag);
        [DispId(19)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetFullTextOptionsByID([In] imFullTextSearchLocation id, [In, MarshalAs(UnmanagedType.Struct)] Object newVal, [In] bool flag);
    }
}
