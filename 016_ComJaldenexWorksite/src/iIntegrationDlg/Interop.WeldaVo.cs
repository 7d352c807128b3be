/*
 * Declares managed views of COM dialog objects so that .NET code can create them, set their
 * properties and call them. The interfaces describe dual vtable and IDispatch layouts that share a
 * Show call taking an int and a Window call returning an int. The two ComImport classes stand for
 * creatable COM classes: constructing one makes the runtime activate the COM object by the class
 * GUID and wrap it in a runtime callable wrapper. Every method and accessor is extern with
 * InternalCall, so no body runs in managed code. The runtime forwards each call to the COM object
 * through the vtable slot or dispatch ID declared here.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Because the runtime builds a ComImport interface's vtable only from members declared in that
    /// interface, in declaration order, base members are redeclared here with new. Show and Window
    /// take the first two slots after the IDispatch methods, so reordering or inserting members
    /// shifts every later slot and sends calls to the wrong native function. The GUID is the
    /// interface ID used in QueryInterface. If the object does not support it, casting the wrapper
    /// to this interface throws InvalidCastException.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0F2CDBB6-43CA-4A6E-B101-F690045334CF")]
    [TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface IDocListDlg2 : Com.Jaldenex.Worksite.iIntegrationDlg.IDocListDlg {
        
        /// <summary>
        /// Carries the same dispatch ID 1 as IDocListDlg.Show; the int argument is passed by value
        /// as 32 bits.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        new void Show(int hParentWnd);
        
        /// <summary>
        /// The int comes back through the out-parameter behind the HRESULT. A failing HRESULT from
        /// the object is raised by the runtime as a managed exception rather than returned.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        new int Window();
    }
    
    /// <summary>
    /// Because of ComImport and the GUID, new FavoritesDlgClass() asks COM to create the object
    /// registered under that class ID; if nothing is registered, creation throws a COMException.
    /// ClassInterfaceType.None means no class interface is generated, so callers go through the
    /// implemented interfaces. The ComSourceInterfaces string is a null-terminated list of event
    /// interface names, which the runtime uses to connect managed event handlers to the object's
    /// connection points. The trailing \0 ends the list; further names would be separated by \0.
    /// </summary>
    [TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [GuidAttribute("C95CA55E-3DFC-4311-B7DF-FCB4AD3741FA")]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iIntegrationDlg._IFavoritesDlgEvents\0")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComImportAttribute()]
    public class FavoritesDlgClass : IDualFavoritesDlg, FavoritesDlg, _IFavoritesDlgEvents_Event {
        
        /// <summary>
        /// Public virtual extern, so code holding the class type can call Show directly. As a
        /// public member, it also implicitly implements any matching Show of an implemented
        /// interface that is not implemented explicitly.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        public virtual extern void Show(int ParentWnd);
    }
    
    /// <summary>
    /// Same two-member shape as IAddToFavoritesDlg and IDualAdvancedOptionsDlg, but each has its
    /// own GUID. The runtime therefore queries the object for a different interface each time, and
    /// a successful cast to one says nothing about the others.
    /// </summary>
    [GuidAttribute("FD81CBE9-8A88-11D5-AB6D-00C04F6803D1")]
    [ComImportAttribute()]
    [TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface IConfigCommonDlg {
        
        /// <summary>
        /// DispId 1 is used for calls made through IDispatch, while vtable calls use the
        /// declaration's position. Both must stay unchanged for either path to reach the right
        /// native method.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void Show(int hParentWnd);
        
        /// <summary>
        /// Declared second, so it occupies the second slot after the IDispatch methods.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        int Window();
    }
    
    /// <summary>
    /// Only the GUID distinguishes this interface from IConfigCommonDlg. Changing it makes the cast
    /// from the COM wrapper fail, even though the member layout is identical.
    /// </summary>
    [GuidAttribute("8722388E-D253-43AD-8AF1-47CB7BD12C5E")]
    [ComImportAttribute()]
    [TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface IAddToFavoritesDlg {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void Show(int hParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        int Window();
    }
    
    /// <summary>
    /// Differs from the previous two only in its GUID and in the Show parameter name. Calls through
    /// this declaration pass arguments by position, so the name plays no part in marshaling.
    /// </summary>
    [GuidAttribute("D813851B-0012-11D4-AAC0-00C04F6803D1")]
    [ComImportAttribute()]
    [TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface IDualAdvancedOptionsDlg {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void Show(int ParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        int Window();
    }
    
    /// <summary>
    /// Beyond Show and Window, this interface declares properties, several of them write-only or
    /// read-only. Each accessor takes a vtable slot in declaration order, so new members belong
    /// after CancelButtonCaption with a new dispatch ID.
    /// </summary>
    [GuidAttribute("9C7DA825-0ACD-11D6-BBA1-00C04F610D7A")]
    [ComImportAttribute()]
    [TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface IDocListDlg {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void Show(int hParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        int Window();
        
        /// <summary>
        /// bool is marshaled as VARIANT_BOOL by default in COM interop, so true crosses as -1 and
        /// false as 0. Get and set share DispId 3, as a property get and put do under IDispatch.
        /// </summary>
        [DispIdAttribute(3)]
        bool CloseOnOK {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [DispIdAttribute(3)]
            set;
        }
        
        /// <summary>
        /// Write-only: with no getter, the list cannot be read back through this interface.
        /// MarshalAs(Struct) passes the object as a VARIANT converted by its runtime type; for
        /// example, a managed object[] becomes a SAFEARRAY of VARIANTs and null becomes an empty
        /// VARIANT.
        /// </summary>
        [DispIdAttribute(4)]
        object DocumentList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            [DispIdAttribute(4)]
            set;
        }
        
        /// <summary>
        /// Read-only: the getter returns a VARIANT that the runtime unwraps into a managed object.
        /// An empty VARIANT comes back as null, and an array comes back as a managed array whose
        /// element type follows the SAFEARRAY. Callers therefore need to check for null and cast.
        /// </summary>
        [DispIdAttribute(5)]
        object DocumentSelectedList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispIdAttribute(5)]
            get;
        }
        
        /// <summary>
        /// String setters marshal as BSTR: the runtime allocates the BSTR for the call and frees it
        /// afterwards, and a null string is passed as a null BSTR. None of the text properties of
        /// this interface has a getter.
        /// </summary>
        [DispIdAttribute(6)]
        string Caption {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispIdAttribute(6)]
            set;
        }
        
        [DispIdAttribute(7)]
        string Message {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispIdAttribute(7)]
            set;
        }
        
        /// <summary>
        /// DispIds 6 through 9 run in declaration order, like the slots these setters occupy.
        /// </summary>
        [DispIdAttribute(8)]
        string OkButtonCaption {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispIdAttribute(8)]
            set;
        }
        
        [DispIdAttribute(9)]
        string CancelButtonCaption {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispIdAttribute(9)]
            set;
        }
    }
    
    /// <summary>
    /// Activated by its class GUID in the same way as FavoritesDlgClass, and linked to events
    /// through the source interface named in ComSourceInterfaces. One wrapper answers to every
    /// interface version listed. Calls through an IDualDocOpenDlg to IDualDocOpenDlg4 reference
    /// reach the explicit implementations below, and the runtime forwards each through that
    /// interface's own IID and slots.
    /// </summary>
    [TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [GuidAttribute("60C28083-6218-11D2-9051-00A0C975AA49")]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iIntegrationDlg._IDocOpenDlgEvents\0")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComImportAttribute()]
    public class DocOpenDlgClass : IDualDocOpenDlg5, DocOpenDlg, _IDocOpenDlgEvents_Event, IDualDocOpenDlg, IDualDocOpenDlg2, IDualDocOpenDlg3, IDualDocOpenDlg4 {
        
        /// <summary>
        /// The public Show and Window serve callers holding the class type. They also implicitly
        /// implement matching members of the listed interfaces that are not implemented explicitly
        /// below.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        public virtual extern void Show(int hParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        public virtual extern int Window();
        
        /// <summary>
        /// A C# class must implement every member of each interface it lists. Each explicit block
        /// therefore repeats the full member list of one interface version, even where signatures
        /// coincide with other versions.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern void IDualDocOpenDlg.Show(int hParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern int IDualDocOpenDlg.Window();
        
        /// <summary>
        /// Same VARIANT_BOOL marshaling as the other bool properties: -1 for true, 0 for false.
        /// </summary>
        extern bool IDualDocOpenDlg.CloseOnOK {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Both accessors use UnmanagedType.IDispatch, so the value crosses as an IDispatch pointer
        /// rather than a VARIANT. The setter needs an object that can be exposed through IDispatch,
        /// such as a COM wrapper. The getter returns such a wrapper, or null for a null pointer.
        /// </summary>
        extern object IDualDocOpenDlg.NRTDMS {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        
        /// <summary>
        /// Unlike IDocListDlg.DocumentList, this property has both accessors, so the list can be
        /// read back. Both directions use VARIANT conversion, with null mapping to an empty
        /// VARIANT.
        /// </summary>
        extern object IDualDocOpenDlg.DocumentList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern bool IDualDocOpenDlg.SingleSel {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg.CommandList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// A plain 32-bit int passed by value. The managed side does no range check, so any bound
        /// on the value is left to the COM object.
        /// </summary>
        extern int IDualDocOpenDlg.CommandSelected {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// The IDualDocOpenDlg2 block repeats every IDualDocOpenDlg member and adds
        /// ShowContainedDocuments, AdvancedOptions and Caption, matching that version's longer
        /// member list.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern void IDualDocOpenDlg2.Show(int hParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern int IDualDocOpenDlg2.Window();
        
        extern bool IDualDocOpenDlg2.CloseOnOK {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg2.NRTDMS {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        
        extern object IDualDocOpenDlg2.DocumentList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern bool IDualDocOpenDlg2.SingleSel {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg2.CommandList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern int IDualDocOpenDlg2.CommandSelected {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Marshaled as IDispatch even though AdvancedOptions next to it uses a VARIANT. The two
        /// properties therefore accept different kinds of value, and a value that suits one may
        /// fail to marshal for the other.
        /// </summary>
        extern object IDualDocOpenDlg2.ShowContainedDocuments {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        
        extern object IDualDocOpenDlg2.AdvancedOptions {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Write-only BSTR, first appearing with IDualDocOpenDlg2. A caller holding only an
        /// IDualDocOpenDlg reference cannot set it.
        /// </summary>
        extern string IDualDocOpenDlg2.Caption {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The IDualDocOpenDlg3 block keeps all version-2 members and adds FilterAppType.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern void IDualDocOpenDlg3.Show(int hParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern int IDualDocOpenDlg3.Window();
        
        extern bool IDualDocOpenDlg3.CloseOnOK {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg3.NRTDMS {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        
        extern object IDualDocOpenDlg3.DocumentList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern bool IDualDocOpenDlg3.SingleSel {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg3.CommandList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern int IDualDocOpenDlg3.CommandSelected {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg3.ShowContainedDocuments {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        
        extern object IDualDocOpenDlg3.AdvancedOptions {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern string IDualDocOpenDlg3.Caption {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Write-only BSTR with no getter, so the value set here cannot be read back through any
        /// interface version shown.
        /// </summary>
        extern string IDualDocOpenDlg3.FilterAppType {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The IDualDocOpenDlg4 block adds IManContentList and DefaultLocation to the version-3
        /// members.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern void IDualDocOpenDlg4.Show(int hParentWnd);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern int IDualDocOpenDlg4.Window();
        
        extern bool IDualDocOpenDlg4.CloseOnOK {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg4.NRTDMS {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        
        extern object IDualDocOpenDlg4.DocumentList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern bool IDualDocOpenDlg4.SingleSel {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg4.CommandList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern int IDualDocOpenDlg4.CommandSelected {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        extern object IDualDocOpenDlg4.ShowContainedDocuments {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        
        extern object IDualDocOpenDlg4.AdvancedOptions {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        extern string IDualDocOpenDlg4.Caption {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        extern string IDualDocOpenDlg4.FilterAppType {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Read-only VARIANT: the caller receives whatever managed type the runtime converts it
        /// into, or null for an empty VARIANT.
        /// </summary>
        extern object IDualDocOpenDlg4.IManContentList {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
        
        /// <summary>
        /// The only string property in these declarations with both accessors. Both directions use
        /// BSTR, and on get the runtime converts the returned BSTR into a managed string and frees
        /// it.
        /// </summary>
        extern string IDualDocOpenDlg4.DefaultLocation {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
