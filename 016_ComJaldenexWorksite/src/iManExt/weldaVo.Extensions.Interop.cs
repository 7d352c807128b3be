#pragma warning disable 1591

namespace Com.Jaldenex.Worksite.iManExt
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    /// <summary>
    /// TypeLibType FCanCreate marks the class as creatable by clients, and no ComSourceInterfaces
    /// is given, so no event interface is declared for this class.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("ACCEA35B-2D24-417D-AB5E-26E5CCB609E4"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class OfflineProgressDlgClass : IOfflineProgressDlg, OfflineProgressDlg
    {
        /// <summary>
        /// SpecialName together with the same DispId 2 as get_Clip makes this pair the put and get
        /// halves of one Clip property. The value crosses as a VARIANT passed by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(2)]
        public virtual extern void set_Clip([In, MarshalAs(UnmanagedType.Struct)] ref object retval);
        /// <summary>
        /// The VARIANT returned through DispId 2 arrives boxed as object, so callers must cast it
        /// to the type they expect.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(2)]
        public virtual extern object get_Clip();
        /// <summary>
        /// DispIds 2 and 8 through 13 match those of ProgressDlgClass below. Late-bound code using
        /// those ids therefore reaches the same-named member on either class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern void Create([In] int ParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern void Destroy();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern void Show([In] int Delay);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern void Hide();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern void Pause();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern void Continue();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void ResetProgressBar();
        /// <summary>
        /// 0x10 is 16 and 0x11 is 17, so ResetLastMode and SetCurrentMode follow ResetProgressBar
        /// at 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void ResetLastMode([In] int Mode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void SetCurrentMode([In] int Mode);
        /// <summary>
        /// 0x16 is decimal 22. The message string is marshalled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        public virtual extern void AppendDetailMessage([In, MarshalAs(UnmanagedType.BStr)] string Message);
    }

    [ComImport, Guid("701450F7-610F-464F-BB2D-75B59639884A"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    public partial class OpenNewFileCmdClass : ICommand, OpenNewFileCmd, _ICommandEvents_Event, ICommand2, ICommand3
    {
        /// <summary>
        /// Every command class in this file uses DispIds 15, 16 and 17 for Initialize, Update and
        /// Execute, so late-bound callers can use the same ids for any of them. The context is
        /// passed as a COM interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }


    [Guid("E7A3DADC-521E-11D2-A6E1-0060083A942D"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IOpenCommandEvents\0"), ClassInterface(ClassInterfaceType.None), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class OpenCmdClass : ICommand, OpenCmd, _IOpenCommandEvents_Event, ICommand2, ICommand3
    {
        /// <summary>
        /// Unlike the other command classes, which declare _ICommandEvents as their event source,
        /// this one declares _IOpenCommandEvents. Handlers must therefore match that interface's
        /// events.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }

    [ClassInterface(ClassInterfaceType.None), Guid("7DBAB451-F905-11D2-A6F6-0060083A942D"), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public partial class OpenROCmdClass : ICommand, OpenROCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
        /// <summary>
        /// These three ICommandCPSink methods carry no DispId, unlike Initialize, Update and
        /// Execute. Each receives its argument marshalled as an IDispatch pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ClassInterface(ClassInterfaceType.None), Guid("C985EC2C-7A82-11D2-A6E4-0060083A942D"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), ComImport]
    public partial class OperatorLookupCmdClass : ICommand, OperatorLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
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

    [Guid("1F20A1C7-E6C5-11D2-A6EF-0060083A942D"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), ComImport]
    public partial class PasswordChangeCmdClass : ICommand, PasswordChangeCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {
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
    /// This dialog class raises events through _IPasswordChangeDlgEvents and exposes a single Show
    /// method at DispId 1, which takes the parent window as an int.
    /// </summary>
    [Guid("8B01E039-E6D1-11D2-A6EF-0060083A942D"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IPasswordChangeDlgEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public class PasswordChangeDlgClass : IPasswordChangeDlg, PasswordChangeDlg, _IPasswordChangeDlgEvents_Event, INRTHelp
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
    }


    /// <summary>
    /// The ids here (Show 1, GetAttributeByID 5, SetAttributeValueByID 8, GetAttributeTextByID 11)
    /// match PortableProfileDlgClass, which also implements IEditProfileDlg.
    /// </summary>
    [Guid("EA6EFF81-B793-11D2-8312-00A0C932328D"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IEditProfileDlgEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public class PortableEditProfileDlgClass : IEditProfileDlg, PortableEditProfileDlg, _IEditProfileDlgEvents_Event, INRTHelp
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
        /// <summary>
        /// The attribute value comes back as a VARIANT boxed in object. GetAttributeTextByID
        /// returns the same attribute as a BSTR string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID AttributeNumber);
        /// <summary>
        /// newVal is marshalled as a VARIANT, so any boxed value can be passed; flag is passed
        /// through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern string GetAttributeTextByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }

    /// <summary>
    /// This class implements INewProfileDlg, and its ids differ from the edit dialogs:
    /// SetAttributeValueByID is 6 instead of 8, and GetAttributeTextByID is 14 instead of 11.
    /// Late-bound code cannot reuse the edit dialogs' ids for this class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._INewProfileDlgEvents\0"), Guid("8624F441-BF83-11D2-8313-00A0C932328D"), ComImport]
    public class PortableNewProfileDlgClass : INewProfileDlg, PortableNewProfileDlg, _INewProfileDlgEvents_Event, INRTHelp
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern string GetAttributeTextByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }


    /// <summary>
    /// It shares the interface, event source and DispIds of PortableEditProfileDlgClass but has its
    /// own class id, so new creates a different COM class.
    /// </summary>
    [Guid("66835EC3-EB8C-11D2-BFF6-00C04F6803E0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IEditProfileDlgEvents\0"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class PortableProfileDlgClass : IEditProfileDlg, PortableProfileDlg, _IEditProfileDlgEvents_Event, INRTHelp
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show([In] int ParentWindow);
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID AttributeNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern string GetAttributeTextByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }


    /// <summary>
    /// Each method takes or returns interface pointers from the weldaVo namespace, and no event
    /// source is declared for this class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("3F252008-E304-11D2-BFF6-00C04F6803E0"), ComImport]
    public class PortableUpdateClass : IPortableUpdate, PortableUpdate
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void WriteCaptions([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.WorkSite.weldaVo.INRTDatabase db);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void WriteForms([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.WorkSite.weldaVo.INRTDatabase db);
        /// <summary>
        /// The returned interface pointer is wrapped as an NRTDocument object. The path crosses as
        /// a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern Com.Jaldenex.WorkSite.weldaVo.NRTDocument GetDocumentFromPath([In, MarshalAs(UnmanagedType.BStr)] string docPath);
        /// <summary>
        /// Two results come back from one call: the attribute value as a boxed VARIANT, and
        /// docExists through the out parameter.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern object GetDocAttributeFromPath([In, MarshalAs(UnmanagedType.BStr)] string docPath, [In] Com.Jaldenex.WorkSite.weldaVo.AttributeID attrID, out bool docExists);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void MoveToEcho([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.WorkSite.weldaVo.NRTDocument doc);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void CreateLocalDocument([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.WorkSite.weldaVo.NRTDocument pDoc, [In] bool bEcho);
        /// <summary>
        /// The bool result is the only value returned; the database is passed in as an INRTDatabase
        /// interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern bool AreDocumentsCheckedout([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.WorkSite.weldaVo.INRTDatabase pDatabase);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern void UpdateDocumentProfile([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.WorkSite.weldaVo.NRTDocument pDoc, [In] bool bEcho);
    }

    [ClassInterface(ClassInterfaceType.None), Guid("64EE6948-4F1E-11D2-A6E1-0060083A942D"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0"), ComImport]
    public partial class PrintCmdClass : ICommand, PrintCmd, _ICommandEvents_Event, ICommand2, ICommand3
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }


    /// <summary>
    /// The members have implicit values starting at 0 and rising by one.
    /// </summary>
    public enum ProgressDlgClip
    {
        nrNoClip,
        nrCopyClip,
        nrRecycleClip,
        nrDeleteClip,
        /// <summary>
        /// At position 4 this value equals the number of members declared before it.
        /// </summary>
        nrClipCount
    }

    /// <summary>
    /// It exposes the Clip property and the Create through Continue methods with the same DispIds
    /// as OfflineProgressDlgClass, but declares none of that class's methods at DispIds 15, 16, 17
    /// or 22.
    /// </summary>
    [Guid("31723AD0-2965-11D2-8BC8-00A0C970A730"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComImport]
    public class ProgressDlgClass : IProgressDlg, ProgressDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(2)]
        public virtual extern void set_Clip([In, MarshalAs(UnmanagedType.Struct)] ref object retval);
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(2)]
        public virtual extern object get_Clip();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern void Create([In] int ParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern void Destroy();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern void Show([In] int Delay);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern void Hide();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern void Pause();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern void Continue();
    }
}
