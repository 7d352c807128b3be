/*
 * Declares the managed views of a group of COM dispatch event interfaces raised by dialog and
 * command objects, along with delegate types whose parameter lists copy those of the event
 * methods. A COM source calls these methods through IDispatch::Invoke by DispId, so the interface
 * Guid and the DispId numbers bind a call to a member, not the method name or its position.
 * Arguments are marshalled either as an IDispatch reference or as a BSTR string, with an extra
 * AttributeID value in the OnChange members. The interfaces carry no managed code; a managed class
 * that implements one receives the incoming calls through the runtime.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    /// <summary>
    /// ComImport with InterfaceIsIDispatch means calls on this interface go through IDispatch by
    /// DispId rather than through vtable slots, so the declaration order of the members can change
    /// freely. The Guid must stay equal to the event interface identifier the COM source uses,
    /// because a connection point is looked up by that identifier.
    /// </summary>
    [ComImport, Guid("7583B929-3857-11D2-ACDF-00A0C970F49D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ILoginDlgEvents
    {
        /// <summary>
        /// InternalCall with MethodCodeType.Runtime marks the method as having no managed body, and
        /// the runtime supplies the dispatch. DispId 1 is the number the COM side invokes, so
        /// renumbering it would route OK notifications to a different member.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// pMyInterface is marshalled as an IDispatch pointer and arrives as a plain object. A
        /// handler reaches typed members by casting it to a COM interface the object supports; the
        /// cast performs a QueryInterface and throws InvalidCastException if the object does not
        /// support that interface.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// ComVisible(false) keeps this delegate out of any type library exported from the assembly.
    /// Its parameter list is identical to _ILoginDlgEvents.OnCancel, including the IDispatch
    /// marshalling, so a method that fits one fits the other.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ILoginDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ILoginDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ILoginDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Same dispatch pattern as the login events, extended with a change notification at DispId 4
    /// and a second initialisation notification at DispId 5. The bracketed attributes appear in a
    /// different order than on other interfaces, but attribute order has no effect.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("1E6A8843-54C8-11D2-A6E2-0060083A942D"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _INewProfileDlgEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// The field argument names which attribute changed as an AttributeID value; its
        /// marshalling follows the enum declared in the imported weldaVo namespace.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID field);
        /// <summary>
        /// PostOnInitDialog has its own DispId 5, distinct from OnInitDialog at 3. A C# class
        /// implementing this interface must supply both members even if it only acts on one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void PostOnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// field is the AttributeID enum from the weldaVo namespace. A C# enum variable can hold a
    /// number that matches none of its named members, so a handler that switches on field needs a
    /// default branch.
    /// </summary>
    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID field);

    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// This delegate has the same shape as the OnInitDialog delegate but is a separate type. An
    /// instance of one cannot be assigned where the other is expected, although the same method
    /// group converts to either.
    /// </summary>
    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_PostOnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// The version dialog events match the profile events up to DispId 4 with the same signatures
    /// but have no DispId 5. Each Guid names a separate interface, so an implementation of
    /// _INewProfileDlgEvents does not stand in for this one.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("1E6A8847-54C8-11D2-A6E2-0060083A942D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _INewVersionDlgEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// DispIds are scoped to one dispatch interface, so the 4 used here and in the profile and
        /// search interfaces refers to three independent members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID field);
    }

    [ComVisible(false)]
    public delegate void _INewVersionDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _INewVersionDlgEvents_OnChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID field);

    [ComVisible(false)]
    public delegate void _INewVersionDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _INewVersionDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Unlike the dialog interfaces, this one has no OnOK or OnInitDialog. Its DispIds 1 to 4 are
    /// PreOnOK, PostOnOK, OnCancel and DocumentBeforeOpen, and each takes the single IDispatch
    /// argument.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("C3469D75-5EBD-11D5-8145-00C04F610E2C")]
    public interface _IOpenCommandEvents
    {
        /// <summary>
        /// PreOnOK and PostOnOK are separate members with separate DispIds. The declaration fixes
        /// no order between them; any sequence comes from the COM source.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void PreOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void PostOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// DocumentBeforeOpen returns void and takes no by-reference parameter, so the call itself
        /// carries nothing back to the COM source.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void DocumentBeforeOpen([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComVisible(false)]
    public delegate void _IOpenCommandEvents_DocumentBeforeOpenEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IOpenCommandEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IOpenCommandEvents_PostOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IOpenCommandEvents_PreOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Uses the same DispId 1 to 3 layout and signatures as the login, security template,
    /// selection, synchronize and user-group security interfaces. Its Guid still makes it a
    /// distinct type, and the runtime does not treat one of these interfaces as another.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("3D534571-E6CC-11D2-A6EF-0060083A942D")]
    public interface _IPasswordChangeDlgEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComVisible(false)]
    public delegate void _IPasswordChangeDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IPasswordChangeDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IPasswordChangeDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// The only interface here whose later members take strings instead of the dialog object.
    /// DispIds 4 to 8 pass a single name marshalled as a BSTR, while DispIds 1 to 3 keep the
    /// IDispatch argument used by the other dialogs.
    /// </summary>
    [ComImport, Guid("7F08DE0B-C53B-11D3-AA85-00C04F6803D1"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IRegisterServerDlgEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// bstrName is marshalled from a BSTR. A null BSTR from the COM side arrives as a null
        /// string, so a handler should check it before use.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnAdd([MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnDelete([MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// OnLogon names its parameter bstrServerName while the neighbouring members use bstrName.
        /// The type and BSTR marshalling are the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void OnLogon([MarshalAs(UnmanagedType.BStr)] string bstrServerName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void OnLogoff([MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void OnProperties([MarshalAs(UnmanagedType.BStr)] string bstrName);
    }

    /// <summary>
    /// Delegate for OnAdd. Unlike the dialog-object delegates, it takes the BSTR-marshalled name
    /// string, matching DispId 4 of _IRegisterServerDlgEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnAddEventHandler([MarshalAs(UnmanagedType.BStr)] string bstrName);

    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnDeleteEventHandler([MarshalAs(UnmanagedType.BStr)] string bstrName);

    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnLogoffEventHandler([MarshalAs(UnmanagedType.BStr)] string bstrName);

    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnLogonEventHandler([MarshalAs(UnmanagedType.BStr)] string bstrServerName);

    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IRegisterServerDlgEvents_OnPropertiesEventHandler([MarshalAs(UnmanagedType.BStr)] string bstrName);

    /// <summary>
    /// Search dialog events share the four-member layout of the version dialog events, including
    /// OnChange with an AttributeID at DispId 4, but under a different Guid.
    /// </summary>
    [ComImport, Guid("740C51BB-4837-11D2-A6DD-0060083A942D"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ISearchDlgEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// The parameter order is part of the dispatch contract because arguments are matched by
        /// position. Swapping pMyInterface and field here would pair each incoming value with the
        /// wrong parameter type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID field);
    }

    [ComVisible(false)]
    public delegate void _ISearchDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISearchDlgEvents_OnChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID field);

    [ComVisible(false)]
    public delegate void _ISearchDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISearchDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Security template dialog events use the plain three-member layout, with OnOK, OnCancel and
    /// OnInitDialog each receiving the dialog object as IDispatch.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("A81AC2D4-F286-11D2-AD21-00C04F6803D0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ISecTemplateDlgEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComVisible(false)]
    public delegate void _ISecTemplateDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISecTemplateDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISecTemplateDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Selection dialog events again use DispIds 1 to 3 with one IDispatch argument. Because calls
    /// bind by DispId, only the numbers and argument types here need to agree with the COM source.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("1CB4BA3F-53EE-11D2-A6E2-0060083A942D")]
    public interface _ISelectionDlgEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComVisible(false)]
    public delegate void _ISelectionDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISelectionDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISelectionDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Synchronize dialog events follow the same three-member IDispatch layout. The DispIds, not
    /// the order of declaration, decide which member an incoming call reaches.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("C86A9756-0499-11D3-AD2A-00C04F6803D0")]
    public interface _ISynchronizeDlgEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComVisible(false)]
    public delegate void _ISynchronizeDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISynchronizeDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _ISynchronizeDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// User and group security dialog events use the same three DispIds as the other plain dialog
    /// interfaces, under their own Guid.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("5AECD6FB-7FE5-11D2-A6E4-0060083A942D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IUsrGrpSecurityDlgEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// Delegate with the OnCancel signature of _IUsrGrpSecurityDlgEvents. Like the other delegates
    /// here, ComVisible(false) hides it from exported type libraries.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IUsrGrpSecurityDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
