/*
 * Declares .NET wrappers for COM classes, plus an enum and a COM interface, so managed code can
 * create those objects by the CLSID in each Guid attribute and call them directly. The extern
 * InternalCall methods have no body: the runtime forwards each call to the matching method of the
 * underlying COM object through the interfaces the class lists. The command classes share one
 * shape: Initialize with a ContextItems object, Update, Execute, and OnOK, OnCancel and
 * OnInitDialog taking an IDispatch pointer. The dialog classes expose Show with a parent window
 * value, and some add attribute or search-string accessors. Events come back through the source
 * interface named in each ComSourceInterfaces attribute, whose trailing \0 ends the list of
 * interface names.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using Com.Jaldenex.WorkSite.weldaVo;

    [ComImport, Guid("5BBA3693-44FE-11D7-BBE1-00C04F610D7A"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    public partial class GenerateEmailCmdClass : ICommand, GenerateEmailCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Dispatch ID 15 lets late-bound callers reach this method by number. MarshalAs Interface
        /// passes Context as a plain COM interface pointer rather than as IDispatch, and In makes
        /// it flow into the call only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        /// <summary>
        /// Update and Execute take and return nothing, so any input they use must already be held
        /// by the COM object. Their dispatch IDs 0x10 and 0x11 are 16 and 17, directly after
        /// Initialize's 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();

        /// <summary>
        /// Because there is no return value or PreserveSig, a failing HRESULT from the COM side
        /// surfaces only as a managed exception thrown by the interop layer, so callers need
        /// try/catch rather than a result check.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();

        /// <summary>
        /// Unlike the three methods above, OnOK, OnCancel and OnInitDialog carry no DispId here.
        /// pMyInterface is handed over as an IDispatch pointer, so whatever object is passed must
        /// be reachable from COM through IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("FAB05276-EC51-11D2-AD20-00C04F6803D0"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    public partial class ExportCmdClass : ICommand, ExportCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Same members, dispatch IDs and event interface as GenerateEmailCmdClass. Only the CLSID
        /// and the ExportCmd interface differ, so these identical calls reach a different COM
        /// class.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [Guid("FAB05275-EC51-11D2-AD20-00C04F6803D0"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IDialogEvents\0"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public partial class ExportDlgClass : IExportDlg, ExportDlg, _IDialogEvents_Event, INRTHelp
    {
        /// <summary>
        /// ParentWindow is a 32-bit int, so a window handle goes across by its numeric value.
        /// Events from this dialog arrive on _IDialogEvents, not on the _ICommandEvents interface
        /// the command classes use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("0AC2DF63-23F8-11D3-AD2F-00C04F6803D0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    public partial class EditSearchParamCmdClass : ICommand, EditSearchParamCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Follows the same command pattern, with dispatch IDs 15, 16 and 17 for Initialize, Update
        /// and Execute. Changing an ID here would make late-bound calls reach a different member or
        /// fail.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();

        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// Profile dialog wrapper that, besides Show, reads and writes attributes keyed by AttributeID,
    /// using VARIANT values for data and a BSTR for text. It implements six interfaces, so one
    /// instance can be cast to any of them.
    /// </summary>
    [Guid("1E6A883E-54C8-11D2-A6E2-0060083A942D"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IEditProfileDlgEvents\0")]
    public class EditProfileDlgClass : IEditProfileDlg, EditProfileDlg, _IEditProfileDlgEvents_Event, IEditProfileExtra, IEditProfileDlg2, INRTHelp
    {
        /// <summary>
        /// Same int handle convention as the other Show methods. Dispatch IDs on this class are 1,
        /// 5, 8 and 11, so the gaps belong to members not declared on the class itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
        /// <summary>
        /// Struct marshaling on the return means the COM side hands back a VARIANT, which the
        /// runtime turns into a boxed .NET value. For example, a VT_I4 arrives as an int, and an
        /// empty VARIANT arrives as null, so callers must test for null before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([In] AttributeID AttributeNumber);
        /// <summary>
        /// newVal is packed into a VARIANT according to its runtime type: passing 5 gives VT_I4 and
        /// passing "5" gives VT_BSTR, so the type the caller picks decides what the COM side
        /// receives. flag crosses as a VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern void SetAttributeValueByID([In] AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        /// <summary>
        /// Unlike GetAttributeByID, this returns the attribute as text: the BSTR result becomes a
        /// managed string, so callers get a string even for non-text attributes.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAttributeTextByID([In] AttributeID field);
    }

    [Guid("1CB4BA3C-53EE-11D2-A6E2-0060083A942D"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public partial class FindListCmdClass : ICommand, FindListCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Another command wrapper with the same six-method surface. A maintainer adding members
        /// should match DispIds to the COM interface, not to neighbouring classes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// Find-list dialog wrapper whose search strings are added and removed by integer index. Its
    /// events come through _IFindListDlgEvents.
    /// </summary>
    [Guid("1CB4BA3A-53EE-11D2-A6E2-0060083A942D"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IFindListDlgEvents\0"), ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class FindListDlgClass : IFindListDlg, FindListDlg, _IFindListDlgEvents_Event, INRTHelp
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
        /// <summary>
        /// Which index values are accepted, and what happens on an out-of-range or duplicate
        /// position, is decided on the COM side; nothing in this wrapper checks them, so a bad
        /// index shows up only as an exception from the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void AddSearchString([MarshalAs(UnmanagedType.BStr)] string bstrSearchString, int index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern void DeleteSearchString(int index);
        /// <summary>
        /// hWnd is a plain int, as with ParentWindow in Show, so a handle must fit in 32 bits to
        /// pass through unchanged.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindNext(int hWnd);
    }

    [Guid("65EC5E4C-870F-11D3-80D3-00C04F610E2C"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), ComImport]
    public partial class ExternalUserLookupCmdClass : ICommand, ExternalUserLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Same command shape; Initialize must receive a ContextItems object that the COM side can
        /// use through its interface pointer.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();

        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), Guid("72BE67DF-7124-11D3-AA29-00C04F6803D1")]
    public partial class GroupLookupCmdClass : ICommand, GroupLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Same command members and IDs; only the CLSID and the GroupLookupCmd interface set this
        /// class apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ClassInterface(ClassInterfaceType.None), Guid("8B1D59EA-4F14-11D2-A6E1-0060083A942D"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    public partial class HistoryCmdClass : ICommand, HistoryCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Same command members and IDs as the other Cmd classes; HistoryDlgClass below is the
        /// matching dialog wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// History dialog wrapper with Show as its only declared member. Its events come through
    /// _IHistoryDlgEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IHistoryDlgEvents\0"), Guid("8B1D59E8-4F14-11D2-A6E1-0060083A942D"), ComImport]
    public class HistoryDlgClass : IHistoryDlg, HistoryDlg, _IHistoryDlgEvents_Event, INRTHelp
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
    }

    /// <summary>
    /// Also implements IFolderACLObject, so the same dialog object can be reached through that
    /// interface as well as the dialog and help interfaces.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("A91E7B5E-A4C1-11D2-A6E8-0060083A942D"), ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IFolderACLDlgEvents\0")]
    public class FolderACLDlgClass : IFolderACLDlg, FolderACLDlg, _IFolderACLDlgEvents_Event, INRTHelp, IFolderACLObject
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), Guid("A91E7B60-A4C1-11D2-A6E8-0060083A942D")]
    public partial class FolderACLCmdClass : ICommand, FolderACLCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Command wrapper paired in CLSID range with FolderACLDlgClass above. Its member layout is
        /// identical to the other command classes.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("F11825AE-CAA5-11D3-80E5-00C04F610E2C"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), ComImport]
    public partial class ExternalGroupLookupCmdClass : ICommand, ExternalGroupLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        /// <summary>
        /// Same command shape as ExternalUserLookupCmdClass, with its own CLSID and the
        /// ExternalGroupLookupCmd interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// Unlike every other class here, it names no ComSourceInterfaces, so no event interface is
    /// declared for it. Attributes are keyed by imProfileAttributeID from the weldaVo namespace
    /// rather than by AttributeID.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("6C206135-1A17-482D-B3B7-996B89F2EA55")]
    public class FakeCallingObjClass : IFakeCallingObj, FakeCallingObj, IFakeCallingObjHwnd
    {
        /// <summary>
        /// Returns a VARIANT converted to a boxed value, with null for an empty VARIANT, as in
        /// EditProfileDlgClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([In] imProfileAttributeID id);
        /// <summary>
        /// Takes the same argument pattern as EditProfileDlgClass.SetAttributeValueByID, but here
        /// the key type is imProfileAttributeID.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAttributeValueByID([In] imProfileAttributeID id, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
    }

    /// <summary>
    /// The explicit values fix the integers that cross the COM boundary, so reordering the members
    /// does not change what is sent. Any other int cast to this type compiles but has no named
    /// member.
    /// </summary>
    public enum FindDirection
    {
        nrFindForward = 0,
        nrFindBackward = 1
    }

    /// <summary>
    /// Hidden, dual and non-extensible: callers can reach Start and End through the vtable or
    /// through dispatch IDs 1 and 2. IDispatch calls are limited to the members listed.
    /// </summary>
    [ComImport, Guid("99C7044B-CE1F-11D5-8185-00C04F610E2C"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICancelable
    {
        /// <summary>
        /// Start takes no argument and returns nothing, so it only signals the implementing object.
        /// Without a PreserveSig attribute, a failure HRESULT becomes an exception.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Start();
        /// <summary>
        /// Succeeded crosses as a VARIANT_BOOL, so true travels as -1 and false as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void End([In] bool Succeeded);
    }
}
