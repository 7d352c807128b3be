/*
 * Declares managed wrappers for COM command objects. Each class is marked ComImport with a CLSID,
 * so constructing it with new asks COM to create that object. Each extern InternalCall member
 * forwards to the matching method on that COM object. Every class exposes Initialize, Update and
 * Execute with dispatch ids 15, 16 and 17. Most classes also list _ICommandEvents as an event
 * source and implement ICommandCPSink, which adds OnOK, OnCancel and OnInitDialog. AppModeCmdClass
 * and CommandClass have neither and carry only the three command members.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("EF76573D-EE0B-11D3-AAAF-00C04F6803D1")]
public partial class AppModeCmdClass : ICommand, AppModeCmd, ICommand2, ICommand3
{
    /// <summary>
    /// ContextItems crosses to the COM object as an interface pointer rather than as a managed
    /// reference, and [In] marks it as passed into the call only. This class lists no
    /// ComSourceInterfaces and no ICommandCPSink, so it exposes no _ICommandEvents events and no
    /// sink methods.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    /// <summary>
    /// Update takes and returns nothing, so its effect can only be seen through the state of the
    /// COM object or of objects it already holds.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    /// <summary>
    /// Late-bound callers reach these members through IDispatch by dispatch id, so 15, 16 and 17
    /// must keep matching the ids the COM type exposes. Renaming the method does not affect such
    /// callers, but changing the id does.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();
}

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
[ClassInterface(ClassInterfaceType.None)]
[Guid("3BE31C58-7293-11D3-AA2B-00C04F6803D1")]
public partial class AttachDocCmdClass : ICommand, AttachDocCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    /// <summary>
    /// Unlike AppModeCmdClass, this class lists _ICommandEvents in ComSourceInterfaces, whose
    /// string is a null-terminated list of source interface names. Subscribing to an event of
    /// _ICommandEvents_Event makes the runtime connect a sink to that COM connection point.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    /// <summary>
    /// The three sink members carry no DispId and take the other side's object as an IDispatch
    /// pointer, so whatever is passed must be usable through late binding.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// OnCancel has the same argument shape as OnOK, and the call is forwarded in the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// As with every extern member here, there is no managed body to step into; the call goes
    /// straight to the COM object.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("C985EC2A-7A82-11D2-A6E4-0060083A942D")]
[ClassInterface(ClassInterfaceType.None)]
public partial class AuthorLookupCmdClass : ICommand, AuthorLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    /// <summary>
    /// This class has the same members, dispatch ids and sink methods as AttachDocCmdClass. Only
    /// the CLSID differs, so new creates a different COM object behind the same managed shape.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[Guid("53C371BC-88ED-11D4-8105-00C04F610E2C")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
public partial class BrowseFoldersCmdClass : ICommand, BrowseFoldersCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    /// <summary>
    /// This class is declared like the ones above; the order of its attributes differs, but
    /// attribute order has no effect on interop.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[Guid("714A4B94-1849-11D3-AD2D-00C04F6803D0")]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public partial class CheckedoutInfoCmdClass : ICommand, CheckedoutInfoCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    /// <summary>
    /// The Guid is what selects the COM class, so copying this declaration for another command
    /// needs a different CLSID, not just a different class name.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
[Guid("740C51C0-4837-11D2-A6DD-0060083A942D")]
public partial class CheckinCmdClass : ICommand, CheckinCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    /// <summary>
    /// Initialize, Update and Execute use the same ids 15 to 17 as in every other command class
    /// here, so one late-bound caller can drive any of them the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("66835EC1-EB8C-11D2-BFF6-00C04F6803E0")]
public partial class CheckinPortableCmdClass : ICommand, CheckinPortableCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    /// <summary>
    /// OnOK, OnCancel and OnInitDialog appear only in the classes that implement ICommandCPSink,
    /// and they have the same signatures in each.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[Guid("740C51B8-4837-11D2-A6DD-0060083A942D")]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public partial class CheckoutCmdClass : ICommand, CheckoutCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[Guid("C985EC30-7A82-11D2-A6E4-0060083A942D")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
[ClassInterface(ClassInterfaceType.None)]
public partial class ClassLookupCmdClass : ICommand, ClassLookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
{
    /// <summary>
    /// This is the last class with the event and sink members, and its layout matches
    /// AttachDocCmdClass.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("62F8CCF8-3C71-11D2-8B38-00A0C970A730")]
[ClassInterface(ClassInterfaceType.None)]
public partial class CommandClass : ICommand, Command, ICommand2, ICommand3
{
    /// <summary>
    /// CommandClass has the plain shape of AppModeCmdClass: no event source and no sink, only these
    /// three members with ids 15 to 17.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    public virtual extern void Update();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern void Execute();
}
