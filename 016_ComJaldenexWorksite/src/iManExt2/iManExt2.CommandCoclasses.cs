/*
 * Declares managed wrappers for COM command objects, dialogs and callback interfaces, so .NET code
 * can create them with new and call into their native implementations. Each ComImport class is
 * bound to a COM class by its Guid, and every extern InternalCall method is forwarded by the
 * runtime to the COM object, so none of them has a managed body. ClassInterfaceType.None means no
 * class interface is generated; calls go through the interfaces each class lists. The command
 * classes share Initialize, Update and Execute at DispIds 15, 16 and 17. The dialog interfaces
 * take their parent window as an int and read or write profile attributes keyed by an attribute-ID
 * enum.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("68D0AB74-0F7B-4428-97FA-3C49D408FF54"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
    public partial class AddShortcutsCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, AddShortcutsCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        /// <summary>
        /// DispId 15 is the dispatch number late-bound callers use, so it has to match the type
        /// library. Context is marshaled in one direction only, as an interface pointer.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        /// <summary>
        /// DispId(16) is the same value as the 0x10 on the sibling classes. Only the notation
        /// differs, so all command classes expose Update at the same number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
        public virtual extern void Update();
        /// <summary>
        /// Execute takes and returns nothing. A result can reach managed code only through the
        /// _ICommandEvents source named on the class.
        /// </summary>
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        /// <summary>
        /// This member has no DispId of its own, so its dispatch number comes from the interface it
        /// implements. pMyInterface goes across as an IDispatch pointer, so the object passed must
        /// support IDispatch or be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// Takes the same IDispatch argument as OnOK.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// Takes the same IDispatch argument as OnOK and OnCancel.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), Guid("65C93665-1BD7-4516-96A4-6AD9F2F88A43"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public partial class AddToFavoritesCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, AddToFavoritesCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        /// <summary>
        /// Uses the same 15/16/17 numbering as AddShortcutsCmdClass. Changing an id here alone
        /// would make late-bound calls reach a different member than on the other command classes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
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

    [ComImport, Guid("C1A9E3B5-04F7-468F-A56C-23100589768C"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class AddToSubscriptionFolderCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, AddToSubscriptionFolderCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        /// <summary>
        /// This class has the same interface list and members as the two classes above it; only its
        /// Guid differs.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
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

    [ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), Guid("77871445-D09A-4062-9406-8FDC650241E0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class DbSelectionCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, DbSelectionCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2
    {
        /// <summary>
        /// DbSelectionCmdClass does not implement ICommandCPSink, which is why it has no OnOK,
        /// OnCancel or OnInitDialog members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }

    /// <summary>
    /// This dialog class raises _IDbSelectionDlgEvents rather than the command events. It is not
    /// partial, so all of its members have to be declared here.
    /// </summary>
    [ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IDbSelectionDlgEvents\0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("77FD7B3E-A3CF-4EBB-AC64-6AF91DE6730B")]
    public class DbSelectionDlgClass : IDbSelectionDlg, DbSelectionDlg, _IDbSelectionDlgEvents_Event, Com.Jaldenex.Worksite.iManExt.INRTHelp
    {
        /// <summary>
        /// The parent window travels as a 32-bit int, not IntPtr, so callers convert their window
        /// handle before calling.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] int ParentWindow);
    }

    [ComImport, Guid("B9F5E4EC-E81C-422B-B051-459CC16577D4"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
    public partial class FavoritesCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, FavoritesCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        /// <summary>
        /// FavoritesCmdClass repeats the full command shape, including the sink callbacks.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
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

    [ComImport, Guid("1ED9F99C-1372-4AD2-B812-CC12B361EA77"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class FolderPathCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, FolderPathCmd, Com.Jaldenex.Worksite.iManExt.ICommand2
    {
        /// <summary>
        /// No ComSourceInterfaces attribute appears here, so this class offers no events to
        /// subscribe to. It also does not implement ICommandCPSink.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("5FE36E93-864C-488D-ABAD-553F4FC5DB6F"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), ClassInterface(ClassInterfaceType.None)]
    public partial class FolderSearchCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, FolderSearchCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
    {
        /// <summary>
        /// The attribute order differs from the classes above, but the ids are the same 15, 16 and
        /// 17.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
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
    /// Unlike DbSelectionDlgClass, this dialog class names no event source, so a caller can only
    /// show it.
    /// </summary>
    [ComImport, Guid("67E4D3C4-C601-4095-BA0F-8C3074189BFF"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class FolderSearchDlgClass : IFolderSearchDlg, FolderSearchDlg, Com.Jaldenex.Worksite.iManExt.INRTHelp
    {
        /// <summary>
        /// Show is at DispId 1, as in IFolderSearchDlg, which this class implements.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] int ParentWindow);
    }

    /// <summary>
    /// This is a dual interface, callable both through IDispatch and directly through its vtable.
    /// OnOK is split into PreOnOK (id 1) and PostOnOK (id 2), so a sink gets two callbacks for the
    /// OK step.
    /// </summary>
    [ComImport, Guid("B0A2C20D-15A0-4CDB-9207-317DA33CF992"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface ICommandEventSink
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void PreOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void PostOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// OnCancel here has its own DispId 3, unlike the undecorated OnCancel on the command
        /// classes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// This is the interface behind DbSelectionDlgClass.Show, at the same DispId 1.
    /// </summary>
    [ComImport, Guid("EB51120B-1089-4C94-A2AB-552AB3351D16"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IDbSelectionDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Show([In] int ParentWindow);
    }

    /// <summary>
    /// This is the interface behind FolderSearchDlgClass.Show.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("10E87819-12C7-4F08-BF6E-D25CC09386F6")]
    public interface IFolderSearchDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Show([In] int ParentWindow);
    }

    /// <summary>
    /// The gaps in the ids 1, 2, 4 and 11 follow the type library. Each number is bound per member,
    /// so none may be renumbered.
    /// </summary>
    [Guid("BA426B17-31EA-4705-8690-63F7BC6C4FCC"), ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IIManEditWorkspaceDlg
    {
        /// <summary>
        /// The result is a VARIANT unboxed to object, so callers cast it to the type the attribute
        /// holds.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID);
        /// <summary>
        /// For COM interface methods a bool parameter marshals as VARIANT_BOOL by default. newVal
        /// is packed into a VARIANT, like the value GetAttributeByID returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        /// <summary>
        /// Show comes after the attribute accessors in DispId order, at id 4, and takes the parent
        /// window as an int.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void Show([In] int ParentWindow);
        /// <summary>
        /// The BStr return arrives as a managed string and the native string is released by the
        /// marshaler. This gives the text form of an attribute, where GetAttributeByID gives its
        /// raw value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)][return: MarshalAs(UnmanagedType.BStr)]
        string GetAttributeTextByID([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID);
    }

    /// <summary>
    /// This dialog exposes only Show, and at DispId 2 rather than 1.
    /// </summary>
    [ComImport, Guid("D9AAC5A1-A955-47DE-9634-C8FC7F1762E4"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IIManFileOpenDlg
    {
        /// <summary>
        /// The parameter has no [In], but an int passed by value only ever goes in.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hwndParent);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("B23B4CD0-B289-4F83-969D-2A44D6B1B718")]
    public partial interface IIManFileSaveDlg
    {
        /// <summary>
        /// Show again uses DispId 2, as on the open dialog.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hwndParent);
        /// <summary>
        /// The setter is at id 13 and the getter at id 15. The order of arguments matches the edit
        /// dialog: ID, value, flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID id, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        /// <summary>
        /// Returns a VARIANT unboxed to object, as the edit dialog's getter does.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)][return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field);
    }

    /// <summary>
    /// Attributes here are keyed by AttributeID, not imProfileAttributeID, so the IDs used with the
    /// edit and save dialogs cannot be passed here without conversion.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("9BEC5687-88E3-4E44-8E4E-D7A71FD57CFE")]
    public interface IIManNewWorkspaceDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Show([In] int ParentWindow);
        /// <summary>
        /// The getter is at id 4 here, where the edit dialog puts Show.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)][return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
        /// <summary>
        /// The argument order matches the other setters, with the bool marshaled as VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        /// <summary>
        /// Like the edit dialog's text getter, this returns a BSTR as a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)][return: MarshalAs(UnmanagedType.BStr)]
        string GetAttributeTextByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }

    /// <summary>
    /// This dual callback interface has a single member.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("5E50DA5E-5A36-46D4-9257-0FBD3747ABC5")]
    public interface IImportCmdExtraEventSink
    {
        /// <summary>
        /// The argument reaches the sink as an IDispatch pointer, like the other callback
        /// arguments.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void PostOnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
