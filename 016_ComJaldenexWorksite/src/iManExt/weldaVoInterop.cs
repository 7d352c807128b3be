/*
 * Declares managed classes that stand for COM objects from an external type library, plus two
 * enums for message-dialog buttons and icons. Each class is marked ComImport with a Guid used as
 * its CLSID, so `new` on it asks COM to create the registered object, and every extern
 * InternalCall method is forwarded by the runtime to that object instead of running managed code.
 * The command classes all take a ContextItems collection in Initialize and use DispIds 15, 16 and
 * 17 for Initialize, Update and Execute. Most of them also expose OnOK, OnCancel and OnInitDialog
 * callbacks that take an IDispatch argument. The dialog classes expose Show with an int parent
 * window, and two of them add attribute get and set by AttributeID. Where a class names a
 * ComSourceInterfaces source, .NET handlers attach through the matching _Event interface.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("BC0F70C7-03E0-11D3-AD29-00C04F6803D0")]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ILocalAppDlgEvents\0")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public partial class LocalAppDlgClass : ILocalAppDlg, LocalAppDlg, _ILocalAppDlgEvents_Event, INRTHelp {
        
        /// <summary>
        /// Returns void, so unlike MessageDlgClass.Show it reports no pressed button; the class
        /// names _ILocalAppDlgEvents as its event source, which .NET code subscribes to through
        /// _ILocalAppDlgEvents_Event.
        /// </summary>
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Show([InAttribute()] int ParentWindow);
    }

    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("F11825B1-CAA5-11D3-80E5-00C04F610E2C")]
    public partial class LocalGroupLookupCmdClass : ICommand, LocalGroupLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink {
        
        /// <summary>
        /// Context is passed as an interface pointer to the COM object. The DispIds 15, 16 and 17
        /// on Initialize, Update and Execute are the same in every command class here, so a
        /// late-bound caller can use one id per member whatever the class.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        /// <summary>
        /// Takes no arguments and returns nothing, so any state it changes lives inside the COM
        /// object.
        /// </summary>
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        /// <summary>
        /// A failing HRESULT from the COM side surfaces in .NET as an exception, usually
        /// COMException, rather than as a return code.
        /// </summary>
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// pMyInterface is marshaled as IDispatch, so the callee can reach it only through late
        /// binding. These three callbacks carry no DispId attribute here, unlike Initialize, Update
        /// and Execute.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("65EC5E4F-870F-11D3-80D3-00C04F610E2C")]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public partial class LocalUserLookupCmdClass : ICommand, LocalUserLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink {
        
        /// <summary>
        /// Has the same members and DispIds as LocalGroupLookupCmdClass but its own CLSID, so which
        /// COM object runs depends only on which class is instantiated.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        /// <summary>
        /// The attribute order differs from the sibling declarations, which has no effect: the
        /// DispId is still 16.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// Passing null for pMyInterface sends a null interface pointer to the COM object.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [GuidAttribute("A2FDCBFF-3DB2-11D5-813B-00C04F610E2C")]
    public partial class LogRuleEventsCmdClass : ICommand, LogRuleEventsCmd, _ICommandEvents_Event, ICommand2, ICommand3 {
        
        /// <summary>
        /// This class does not implement ICommandCPSink, so it declares no OnOK, OnCancel or
        /// OnInitDialog; only Initialize, Update and Execute are available.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }

    [ComImportAttribute()]
    [GuidAttribute("15F34276-3CEE-11D2-A6D8-0060083A942D")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    public partial class LoginCmdClass : ICommand, LoginCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink {
        
        /// <summary>
        /// Constructing this class goes through CoCreateInstance with the class Guid as CLSID. If
        /// that CLSID is not registered, the constructor throws COMException before Initialize can
        /// be called.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// Called with the dialog-side object as IDispatch. The callee sees only its late-bound
        /// members, not any managed type information.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// When a handler is added through _ILoginDlgEvents_Event, the runtime connects to the COM
    /// object's connection point for _ILoginDlgEvents and forwards its calls to that handler.
    /// </summary>
    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ILoginDlgEvents\0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [GuidAttribute("43DF9FAC-2D73-11D2-ACDE-00A0C970F49D")]
    public class LoginDlgClass : ILoginDlg, LoginDlg, _ILoginDlgEvents_Event, INRTHelp {
        
        /// <summary>
        /// The parameter is spelled ParentWnd here and ParentWindow in the other dialog classes, so
        /// callers that use named arguments must match each spelling.
        /// </summary>
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Show([InAttribute()] int ParentWnd);
    }

    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("87106975-DB20-11D3-AA9E-00C04F6803D1")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public partial class LogoffCmdClass : ICommand, LogoffCmd, ICommand2, ICommand3 {
        
        /// <summary>
        /// This class has no ComSourceInterfaces attribute and does not implement
        /// _ICommandEvents_Event, so unlike LoginCmdClass it exposes no events to subscribe to
        /// here.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }

    /// <summary>
    /// Button values combine as bit flags, as nrOKCancelButtons = nrCancelButton | nrOKButton
    /// shows. The enum has no [Flags] attribute, though, so ToString on a combination that matches
    /// no member, such as nrOKButton | nrHelpButton, prints a number instead of names.
    /// </summary>
    public enum MessageDlgButton {
        
        nrNoButtons = 0,
        
        nrOKButton = 1,
        
        nrYesButton = 2,
        
        nrYesAllButton = 4,
        
        nrRetryButton = 65536,
        
        nrIgnoreButton = 131072,
        
        nrContinueButton = 262144,
        
        nrSkipButton = 524288,
        
        nrNoButton = 16777216,
        
        nrNoAllButton = 33554432,
        
        nrCloseButton = 67108864,
        
        nrAbortButton = 134217728,
        
        nrCancelButton = 268435456,
        
        nrDetailsButton = 536870912,
        
        nrHelpButton = 1073741824,
        
        /// <summary>
        /// nrMaxButton equals nrHelpButton (1073741824, bit 30), the highest single-button bit in
        /// this enum.
        /// </summary>
        nrMaxButton = 1073741824,
        
        /// <summary>
        /// nrMaxDisplayedButtons is a count, not a button bit. Read as flags, 5 would mean
        /// nrYesAllButton (4) | nrOKButton (1).
        /// </summary>
        nrMaxDisplayedButtons = 5,
        
        /// <summary>
        /// 268435457 = nrCancelButton (268435456) + nrOKButton (1).
        /// </summary>
        nrOKCancelButtons = 268435457,
        
        /// <summary>
        /// 16777218 = nrNoButton (16777216) + nrYesButton (2).
        /// </summary>
        nrYesNoButtons = 16777218,
        
        /// <summary>
        /// 285212674 = 268435456 + 16777216 + 2, that is, the Cancel, No and Yes bits together.
        /// </summary>
        nrYesNoCancelButtons = 285212674,
        
        // Names other client libraries give the same buttons.
        MDBUT_OK = nrOKButton,
        /// <summary>
        /// These aliases share values with the nr members. A switch cannot list MDBUT_OK and
        /// nrOKButton as separate cases because that is a duplicate case label, and ToString on 1
        /// may return any of the names equal to 1.
        /// </summary>
        MDBUT_CANCEL = nrCancelButton,
        MessageDlgButtonOK = nrOKButton,
        Ok = nrOKButton,
        iMOK = nrOKButton,
        /// <summary>
        /// Details and iMDISPLAYMOREBUTTON both equal nrDetailsButton, 536870912 (bit 29).
        /// </summary>
        Details = nrDetailsButton,
        iMDISPLAYMOREBUTTON = nrDetailsButton,
    }

    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [GuidAttribute("31723ACE-2965-11D2-8BC8-00A0C970A730")]
    public partial class MessageDlgClass : IMessageDlg, MessageDlg, IMessageDlg2 {
        
        /// <summary>
        /// Returns the MessageDlgButton value reported by the COM object. Because several members
        /// share a value, test the result with == against a member rather than by its ToString
        /// text.
        /// </summary>
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern MessageDlgButton Show([InAttribute()] int ParentWnd);
        
        /// <summary>
        /// SpecialName marks set_OptionChecked and get_OptionChecked as accessors of an indexed
        /// OptionChecked property. C# cannot declare a named indexed property, so C# callers invoke
        /// these methods directly with the option index.
        /// </summary>
        [SpecialNameAttribute()]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void set_OptionChecked([InAttribute()] int index, [InAttribute()] bool pVal);
        
        /// <summary>
        /// Reads the per-index flag that set_OptionChecked writes. Nothing here checks index, so
        /// which range is accepted is up to the COM object.
        /// </summary>
        [SpecialNameAttribute()]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern bool get_OptionChecked([InAttribute()] int index);
    }

    /// <summary>
    /// The icons use distinct negative values and do not work as bit flags. For example,
    /// nrErrorIcon | nrWarningIcon is -1 | -2 = -1, which is just nrErrorIcon again.
    /// </summary>
    public enum MessageDlgIcon {
        
        nrNoIcon = 0,
        
        nrErrorIcon = -1,
        
        nrWarningIcon = -2,
        
        nrInformationIcon = -3,
        
        nrQuestionIcon = -4,
        
        nrDeleteIcon = -5,
        
        nrRecycleFileIcon = -6,
        
        nrRecycleFolderIcon = -7,
        
        nrRecycleMultipleIcon = -8,
        
        nrReplaceIcon = -9,
        
        /// <summary>
        /// nrIconCount is a positive 10, the number of members from nrNoIcon through nrReplaceIcon,
        /// and not an icon value itself.
        /// </summary>
        nrIconCount = 10,
        
        // Names other client libraries give the same icons.
        MDICON_INFORMATION = nrInformationIcon,
        /// <summary>
        /// Warning and iMWARNING both equal nrWarningIcon (-2), just as Error and iMERROR both
        /// equal nrErrorIcon (-1).
        /// </summary>
        Warning = nrWarningIcon,
        iMWARNING = nrWarningIcon,
        Error = nrErrorIcon,
        iMERROR = nrErrorIcon,
    }

    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("7D585357-3973-4533-9764-9E0286D0ABE9")]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public partial class NewMessageCmdClass : ICommand, NewMessageCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink {
        
        /// <summary>
        /// Uses the same command shape as the other ICommandCPSink classes, and its own CLSID
        /// decides which COM object receives Initialize, Update and Execute.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImportAttribute()]
    [GuidAttribute("1E6A8844-54C8-11D2-A6E2-0060083A942D")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    public partial class NewProfileCmdClass : ICommand, NewProfileCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink {
        
        /// <summary>
        /// Calling this after the wrapper has been released with Marshal.ReleaseComObject throws
        /// InvalidComObjectException instead of reaching the COM object.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// Also implements INewProfileExtra and INewProfileExtra2. Casting an instance to either one
    /// runs QueryInterface on the COM object and throws InvalidCastException if the object does not
    /// support that interface.
    /// </summary>
    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._INewProfileDlgEvents\0")]
    [GuidAttribute("1E6A8842-54C8-11D2-A6E2-0060083A942D")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class NewProfileDlgClass : INewProfileDlg, NewProfileDlg, _INewProfileDlgEvents_Event, INRTHelp, INewProfileExtra, INewProfileExtra2 {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Show([InAttribute()] int ParentWindow);
        
        /// <summary>
        /// The result is a VARIANT converted to object, so the caller casts or unboxes it by the
        /// attribute's type; an empty VARIANT arrives as null.
        /// </summary>
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
        
        /// <summary>
        /// newVal is sent as a VARIANT whose type follows the managed value, for example an int
        /// becomes VT_I4 and a string VT_BSTR. What flag means is defined by the COM object.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        public virtual extern void SetAttributeValueByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [InAttribute()] [MarshalAs(UnmanagedType.Struct)] object newVal, [InAttribute()] bool flag);
        
        /// <summary>
        /// Returns the attribute as a BSTR converted to string. Its DispId is 14 here but 11 in
        /// NewVersionDlgClass, so late-bound callers cannot use one id for both dialogs.
        /// </summary>
        [DispIdAttribute(14)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAttributeTextByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }

    [ComImportAttribute()]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [GuidAttribute("1E6A8848-54C8-11D2-A6E2-0060083A942D")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public partial class NewVersionCmdClass : ICommand, NewVersionCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink {
        
        /// <summary>
        /// Follows the same Initialize, Update and Execute DispIds as every other command class in
        /// this namespace.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// Shares DispIds 1, 5 and 6 for Show, GetAttributeByID and SetAttributeValueByID with
    /// NewProfileDlgClass, but it does not implement INewProfileExtra or INewProfileExtra2.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("1E6A8846-54C8-11D2-A6E2-0060083A942D")]
    [ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._INewVersionDlgEvents\0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class NewVersionDlgClass : INewVersionDlg, NewVersionDlg, _INewVersionDlgEvents_Event, INRTHelp {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Show([InAttribute()] int ParentWindow);
        
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
        
        /// <summary>
        /// Like the profile dialog's setter, this passes newVal as a VARIANT built from its managed
        /// type.
        /// </summary>
        [DispIdAttribute(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetAttributeValueByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [InAttribute()] [MarshalAs(UnmanagedType.Struct)] object newVal, [InAttribute()] bool flag);
        
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAttributeTextByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }

    [ComImportAttribute()]
    [GuidAttribute("A88DB6A5-67BB-11D3-80B6-00C04F610DBB")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public partial class O2KModeCmdClass : ICommand, O2KModeCmd, ICommand2, ICommand3 {
        
        /// <summary>
        /// Like LogoffCmdClass, this class declares no event source interface and does not
        /// implement ICommandCPSink, so Initialize, Update and Execute are its only members here.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }
}
