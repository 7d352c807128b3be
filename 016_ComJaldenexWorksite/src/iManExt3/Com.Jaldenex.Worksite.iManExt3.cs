/*
 * Declares managed proxies for COM command and dialog objects so .NET code can create and call
 * them through the runtime's COM interop instead of through managed code. Each class marked
 * ComImport has its Guid used as the CLSID, so `new` on it asks COM to create the object, and each
 * `extern` InternalCall member is forwarded by the runtime to the matching member of the COM
 * object. The command classes share one pattern: Initialize takes a ContextItems interface, and
 * Update and Execute take nothing. Several commands also expose event interfaces and dialog
 * callbacks. The dialog classes pair a dual interface with a coclass whose Show takes a parent
 * window handle as an int.
 */
namespace Com.Jaldenex.Worksite.iManExt3
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.Worksite.iManExt;

    [ComImport, Guid("1AF220C5-8F11-4AA0-8D1E-3CF15E39D084"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public partial class CommonLoginCmdClass : ICommand, CommonLoginCmd, ICommand2
    {
        /// <summary>
        /// The ContextItems argument is marshaled as a COM interface pointer in the
        /// caller-to-callee direction only, so changes the COM side makes to the reference are not
        /// copied back. DispId 15 is the number IDispatch callers use for this member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        /// <summary>
        /// Every command class in this namespace uses the same three DispIds: 15 for Initialize,
        /// 0x10 (16) for Update and 0x11 (17) for Execute. Late-bound callers depend on those
        /// numbers, so they must stay equal to the ones in the COM type library.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
        /// <summary>
        /// The body lives in the COM object. MethodImplOptions.InternalCall together with `extern`
        /// lets the runtime route the call through the COM interface that this class member
        /// implements.
        /// </summary>
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("B5D4510C-BF3D-46F8-B171-51106B8D7CCC"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class ConnectServersCmdClass : ICommand, ConnectServersCmd, ICommand2
    {
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
    }

    /// <summary>
    /// Only the IConnectServersDlg members are declared on this coclass, so Cleanup and Show are
    /// the two calls a managed client can make on it. It is not partial and has no event source.
    /// </summary>
    [ComImport, Guid("F3F73455-2722-426D-99BA-B64AD0497DFF"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ConnectServersDlgClass : IConnectServersDlg, ConnectServersDlg
    {
        /// <summary>
        /// Cleanup has DispId 4 and Show has DispId 1, the same numbers as on IConnectServersDlg.
        /// Late-bound and early-bound calls therefore reach the same COM members.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cleanup();
        /// <summary>
        /// hwndParent is the handle of the owning window, passed as a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show(int hwndParent);
    }

    [ComImport, Guid("C4592770-841D-46E9-A68F-3B6F64568D67"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0"), ClassInterface(ClassInterfaceType.None)]
    public partial class FixShortcutCmdClass : ICommand, FixShortcutCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// Unlike CommonLoginCmdClass, this command also names _ICommandEvents as a COM event
        /// source, and it implements ICommandCPSink, whose dialog callbacks follow.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        /// <summary>
        /// The dialog callbacks have no DispId here. How they are called comes from their
        /// declaration on ICommandCPSink. The argument is marshaled as an IDispatch pointer, so the
        /// COM side receives a late-bound interface to the object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// OnInitDialog, OnOK and OnCancel carry the same IDispatch argument and map to the sink
        /// interface by name and signature. Changing a signature breaks that mapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImport, Guid("7E2AE126-3926-42E4-B5E6-978DD54F3DD8"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0")]
    public partial class FreezeDocumentCmdClass : ICommand, FreezeDocumentCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// FDual | FDispatchable marks this as a dual interface, callable through its vtable or through
    /// IDispatch. Vtable calls follow the order in which members are declared, so Cleanup must stay
    /// before Show. Reordering the members would send calls to the wrong COM slot.
    /// </summary>
    [ComImport, Guid("D7E9C6E7-6046-43E9-BB9C-C9CFE18555A7"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IConnectServersDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Cleanup();
        /// <summary>
        /// The DispId 1 and 4 gap shows that DispIds need not follow declaration order. Only the
        /// vtable order is fixed by the position of the members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Show(int hwndParent);
    }

    /// <summary>
    /// This dialog interface declares a single member, Show, with DispId 1. That matches the other
    /// one-member dialog interfaces below.
    /// </summary>
    [ComImport, Guid("41CBC5EB-7CEF-4A1E-AA23-56EE9B7C3671"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IOffSiteSynchDlg
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hwndParent);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("A8772BCC-EBB0-4233-87AB-704386B4DFBE")]
    public interface IOffsiteSyncOptionsDlg
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hwndParent);
    }

    /// <summary>
    /// No coclass in this namespace lists IServerConnectionDlg, so it is only reachable through a
    /// COM object obtained elsewhere and cast to it.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("5EDBE95F-5DE8-4E79-AAA2-7C4584936F92")]
    public interface IServerConnectionDlg
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hwndParent);
    }

    [ComImport, Guid("F4081D27-444B-45F7-B250-B2F685365380"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._INewOpenCommandEvents\0")]
    public partial class NewOpenCmdClass : ICommand, NewOpenCmd, _INewOpenCommandEvents_Event, ICommand2
    {
        /// <summary>
        /// This command raises _INewOpenCommandEvents instead of _ICommandEvents and does not
        /// implement ICommandCPSink, so it has no dialog callbacks.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        /// <summary>
        /// Update is declared before Execute here, unlike in the other commands. This is harmless
        /// because, with ClassInterfaceType.None, class members map to interface slots by
        /// signature, not by their order in the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0"), Guid("49E23456-184C-40F5-B5D1-492FD36722D9")]
    public partial class NonIntegratedCheckInCmdClass : ICommand, NonIntegratedCheckInCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// The DispId 15, 0x11 and 0x10 values match every other command, so a caller can drive any
        /// of these commands through IDispatch with the same numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("CBB1E569-E1B2-46EE-BC0F-415138FDB40E"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0")]
    public partial class OffSiteExportCmdClass : ICommand, OffSiteExportCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// It has the same surface as FixShortcutCmdClass: the three ICommand members plus the
        /// three ICommandCPSink callbacks. Only the CLSID and the command interface name differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("EDFB4B06-CF24-4D72-9309-FA022F0F2D68"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0")]
    public partial class OffSiteSyncCmd2Class : ICommand, OffSiteSyncCmd2, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// The Guid on this class is the CLSID that `new OffSiteSyncCmd2Class()` passes to COM. A
        /// wrong value makes creation fail with a COM class-not-registered error.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>
    /// This is the only class here that sources _IDialogEvents. Through _IDialogEvents_Event,
    /// adding a .NET handler subscribes to the COM object's connection point for those events.
    /// </summary>
    [ComImport, Guid("E79BEE10-5FFF-47EC-9B73-FE269C822735"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._IDialogEvents\0")]
    public class OffSiteSynchDlgClass : IOffSiteSynchDlg, OffSiteSynchDlg, _IDialogEvents_Event
    {
        /// <summary>
        /// The class implements IOffSiteSynchDlg, so this Show maps to that interface's single
        /// member with DispId 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show(int hwndParent);
    }

    [ComImport, Guid("6FADB428-E1F3-4B72-BDC1-64B86E4AA8C0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class OffsiteSyncOptionsCmdClass : ICommand, OffsiteSyncOptionsCmd, ICommand2
    {
        /// <summary>
        /// This command has no event source and no ICommandCPSink, so it exposes only Initialize,
        /// Execute and Update.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
    }

    /// <summary>
    /// FCanCreate lets clients instantiate the coclass directly. Show is its only declared member.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("2221B892-8085-4986-BFAA-9005E77B6819"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class OffsiteSyncOptionsDlgClass : IOffsiteSyncOptionsDlg, OffsiteSyncOptionsDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show(int hwndParent);
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("A3F8C45F-5593-4F8F-8304-DD1823EF436B"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._IProtectedOpenCommandEvents\0")]
    public partial class ProtectedOpenCmdClass : ICommand, ProtectedOpenCmd, _IProtectedOpenCommandEvents_Event, ICommand2
    {
        /// <summary>
        /// The ComSourceInterfaces string ends with "\0" because the attribute takes a
        /// null-separated list of event interface type names. Here it names one interface,
        /// _IProtectedOpenCommandEvents.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
    }

    [ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0"), ClassInterface(ClassInterfaceType.None), Guid("53CBC093-F7B6-4656-9AF1-666349C1513A"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class ResolveLinkCmdClass : ICommand, ResolveLinkCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// It uses the standard command DispIds, and the sink callbacks below map through
        /// ICommandCPSink, as in the other classes that implement it.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0"), Guid("1D32E47F-1EDA-48A7-80F4-170F7A69353D"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class SendLatestVerCmdClass : ICommand, SendLatestVerCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// This class follows the same six-member pattern as ResolveLinkCmdClass. Any member added
        /// here must also exist, with the same signature, on an interface the class lists, or
        /// interop cannot bind it.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        /// <summary>
        /// The IDispatch marshaling on pMyInterface means a managed caller passing a .NET object
        /// must make it COM-visible so the runtime can produce an IDispatch pointer for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
