/*
 * Declares managed proxies for native COM command and dialog objects, so .NET code can create them
 * and call into them. Each class carries ComImport and a GUID, so `new` creates the native object
 * by that CLSID. Each extern InternalCall member is forwarded by the runtime to the matching
 * member of an implemented interface, and the proxy holds no managed state of its own. Command
 * classes take a ContextItems object in Initialize and expose Update and Execute, and most also
 * take dialog callbacks. Dialog classes expose Show with a parent window value and attribute
 * access keyed by imProfileAttributeID. Events from the native objects arrive through the
 * _ICommandEvents or _IDialogEvents source interfaces and their _Event counterparts.
 */
namespace Com.Jaldenex.Worksite.iManExt2 {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("A64BB37D-9A41-4832-891C-3B937A0254FD")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManBrowseCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManBrowseCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// Context is marshaled as a COM interface pointer and marked In, so nothing is copied
        /// back. DispIds 15, 16 and 17 on these three members are the ids used when the command is
        /// called late-bound through IDispatch, and they must match the type library.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        /// <summary>
        /// Update takes and returns nothing, so any state it reads or changes lives in the native
        /// object behind this proxy.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        /// <summary>
        /// Because these members do not use PreserveSig, a failing HRESULT from the native Execute
        /// reaches the caller as a COMException rather than a return code.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
        
        /// <summary>
        /// OnOK has no DispId because it implements a member of ICommandCPSink and is reached
        /// through that interface's vtable. The argument is handed to native code as an IDispatch
        /// pointer, so the object passed must support late binding.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// OnCancel uses the same IDispatch marshaling as OnOK, so the same late-binding rule
        /// applies to its argument.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// OnInitDialog marshals its argument as IDispatch, like the other two callbacks.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("2431AB33-F6C6-4B9F-817E-5B56ED7AEEC7")]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable))]
    public partial interface IManBrowseDlg {
        
        /// <summary>
        /// For a dual interface, the order of members here fixes their vtable slots, so reordering
        /// or removing one makes calls land on the wrong native method. The DispIds 1, 4, 5 and 6
        /// are the type library's ids, and the gaps must not be renumbered.
        /// </summary>
        [DispIdAttribute(1)]
        void Show(int hwndParent);
        
        /// <summary>
        /// Text is marshaled as a BSTR that is allocated and freed by the marshaler, and a null
        /// string goes across as a null BSTR.
        /// </summary>
        [DispIdAttribute(4)]
        void SetWindowTitle([MarshalAsAttribute(UnmanagedType.BStr)] string text);
        
        /// <summary>
        /// Caption uses the same BSTR marshaling as SetWindowTitle.
        /// </summary>
        [DispIdAttribute(5)]
        void SetOkButtonCaption([MarshalAsAttribute(UnmanagedType.BStr)] string caption);
        
        /// <summary>
        /// Caption uses the same BSTR marshaling as SetWindowTitle.
        /// </summary>
        [DispIdAttribute(6)]
        void SetCancelButtonCaption([MarshalAsAttribute(UnmanagedType.BStr)] string caption);
    }
    
    /// <summary>
    /// IManBrowseDlg2 has its own GUID. Casting a COM object to it makes the runtime call
    /// QueryInterface, and the cast throws InvalidCastException if the object does not support it.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("2F827D66-5D6A-4168-9063-6652E294B46B")]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable))]
    public interface IManBrowseDlg2 {
        
        /// <summary>
        /// pSearchResults is marshaled as a bare IUnknown, so any COM object can be passed without
        /// the interop layer knowing its type. Its DispId of 1 is separate from IManBrowseDlg's
        /// Show, because ids are scoped per interface.
        /// </summary>
        [DispIdAttribute(1)]
        void ShowSearchResults([InAttribute()] [MarshalAsAttribute(UnmanagedType.IUnknown)] object pSearchResults, [InAttribute()] int hwndParent);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("36ABB580-9D98-4E48-97B3-5E66420165C8")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManCreateShortcutsCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManCreateShortcutsCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// Initialize, Update and Execute carry the same DispIds, 15 to 17, as on the other command
        /// classes, so late-bound callers can drive each command through the same ids.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
    }
    
    /// <summary>
    /// Only IManFileSaveDlgClass in this namespace lists IManDlgEventRouter, so calls made through
    /// this interface reach that dialog's native object.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("FF34ECA4-7407-4EAC-8BDB-0D913EF2E3C1")]
    [TypeLibTypeAttribute((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable))]
    public interface IManDlgEventRouter {
        
        /// <summary>
        /// As a dual interface, these four members keep their declared order for vtable calls and
        /// DispIds 1 to 4 for IDispatch calls.
        /// </summary>
        [DispIdAttribute(1)]
        void Route_OnOK();
        
        [DispIdAttribute(2)]
        void Route_OnCancel();
        
        [DispIdAttribute(3)]
        void Route_OnInitDialog();
        
        /// <summary>
        /// The field is an enum value passed by value and marshaled as its underlying integer, so
        /// the native side receives only the number.
        /// </summary>
        [DispIdAttribute(4)]
        void Route_OnChange([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("34A9F9E9-8450-4F8B-9EAF-35122E4B44AC")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManDocumentSearchFolderCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManDocumentSearchFolderCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// This command class has the same member set, DispIds and ICommandCPSink callbacks as the
        /// browse command, so the same calling pattern applies.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("87599170-41C3-45B8-AF28-E19BB5EA1DE1")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManEditWorkspaceCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManEditWorkspaceCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// The edit-workspace command follows the same Initialize, Update and Execute layout with
        /// DispIds 15 to 17.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("3A14291A-5E6B-40FF-9EB5-27C98B084456")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._IDialogEvents))]
    public partial class IManEditWorkspaceDlgClass : IIManEditWorkspaceDlg, IManEditWorkspaceDlg, _IDialogEvents_Event, Com.Jaldenex.Worksite.iManExt.INRTHelp {
        
        /// <summary>
        /// The result comes back as a VARIANT and is converted to an object whose CLR type follows
        /// the variant type. For example, a BSTR becomes a string, a VT_I4 becomes an int, and
        /// VT_EMPTY becomes null.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID);
        
        /// <summary>
        /// NewVal is marshaled as a VARIANT whose type is chosen from the CLR type of the object
        /// passed, so passing a long instead of an int changes the variant type the native side
        /// sees. Under COM interop, flag is marshaled as a VARIANT_BOOL.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        public virtual extern void SetAttributeValueByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] object newVal, [InAttribute()] bool flag);
        
        /// <summary>
        /// Show here has DispId 4, unlike DispId 1 on IManBrowseDlg and DispId 2 on the file-open
        /// and file-save dialogs, so late-bound callers cannot reuse one id across dialogs.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(4)]
        public virtual extern void Show([InAttribute()] int ParentWindow);
        
        /// <summary>
        /// The returned BSTR is copied into a managed string and then freed by the marshaler. The
        /// DispId is 11.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(11)]
        [return: MarshalAsAttribute(UnmanagedType.BStr)]
        public virtual extern string GetAttributeTextByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attrID);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("76EAB4EC-85CA-43C2-BB2D-C77956C30024")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManEmailDuplicateDetectCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManEmailDuplicateDetectCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2 {
        
        /// <summary>
        /// This class does not list ICommandCPSink, so it declares only these three members and has
        /// no OnOK, OnCancel or OnInitDialog callbacks.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
    }
    
    [ComImportAttribute()]
    [GuidAttribute("EE701CEB-2591-46DF-BCD4-08C7DC981F1F")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManFileOpenCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManFileOpenCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// The file-open command repeats the command layout, with DispIds 15 to 17 and the three
        /// ICommandCPSink callbacks below.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("0CA6E0BE-BE2E-47BE-8CD9-27C69E594D20")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._IDialogEvents))]
    public partial class IManFileOpenDlgClass : IIManFileOpenDlg, IManFileOpenDlg, _IDialogEvents_Event {
        
        /// <summary>
        /// Show has DispId 2 here, the same id as the file-save dialog's Show. The window value
        /// travels as a plain int.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        public virtual extern void Show(int hwndParent);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("F2984223-2B6C-4594-9088-B320835F3E7B")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManFileSaveCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManFileSaveCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// The file-save command follows the same command layout, with DispIds 15 to 17.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("E542FDFC-F2F4-48A8-832C-098C8DD8CF72")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._IDialogEvents))]
    public partial class IManFileSaveDlgClass : IIManFileSaveDlg, IManFileSaveDlg, _IDialogEvents_Event, IIManFileSaveDlg2, IIManFileSaveDlg3, ICommandEventSink, IImportCmdExtraEventSink, IManDlgEventRouter, IIManFileSaveDlgAddnlInfo, IIManFileSaveDlgAddnlInfo2 {
        
        /// <summary>
        /// IManFileSaveDlgClass lists ten interfaces. Casting an instance to any one of them
        /// triggers a QueryInterface on the native object, and each extern member below forwards
        /// through whichever interface it implements.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        public virtual extern void Show(int hwndParent);
        
        /// <summary>
        /// The DispId here is 13, not 2 as on the edit-workspace dialog. Each DispId is only
        /// meaningful within its own interface. The VARIANT and VARIANT_BOOL marshaling is the
        /// same.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(13)]
        public virtual extern void SetAttributeValueByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID id, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] object newVal, [InAttribute()] bool flag);
        
        /// <summary>
        /// The VARIANT result is converted to a CLR object by variant type, as in the workspace
        /// dialog's GetAttributeByID, but under DispId 15.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field);
        
        /// <summary>
        /// This class declares PreOnOK and PostOnOK in place of a single OnOK, and each receives
        /// its argument as an IDispatch pointer.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PreOnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PostOnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// OnCancel keeps the same IDispatch marshaling as the command classes' callbacks.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// PostOnInitDialog is declared beside OnInitDialog with the same IDispatch argument.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PostOnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Route_OnOK implements the IManDlgEventRouter member with DispId 1 and takes no
        /// arguments.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnOK();
        
        /// <summary>
        /// Route_OnCancel implements the router member with DispId 2.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnCancel();
        
        /// <summary>
        /// Route_OnInitDialog implements the router member with DispId 3.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnInitDialog();
        
        /// <summary>
        /// Route_OnChange implements the router member with DispId 4. The field is passed as the
        /// enum's integer value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnChange([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field);
    }
    
    [ComImportAttribute()]
    [GuidAttribute("31AD6E82-4C42-449F-8343-7133DBDE352A")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute(typeof(Com.Jaldenex.Worksite.iManExt2._ICommandEvents))]
    public partial class IManMoveContentsCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, IManMoveContentsCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// The move-contents command repeats the command layout, with DispIds 15 to 17 and
        /// ICommandCPSink callbacks.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        public virtual extern void Execute();
        
        /// <summary>
        /// As on the other command classes, the dialog callbacks below take IDispatch arguments and
        /// have no DispIds.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// OnInitDialog forwards through ICommandCPSink's vtable like its siblings.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAsAttribute(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
