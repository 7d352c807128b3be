/*
 * Declares managed wrappers for COM classes that are implemented outside this code: two file
 * selection dialogs, six command objects, the dispatch interface the dialogs name as their event
 * source, and delegate types for those events. Each class is marked ComImport, so constructing one
 * asks COM to create the object whose class ID is in its Guid attribute. Each extern method call
 * is forwarded to that COM object instead of running managed code. The dialogs take a context
 * through SetContextItems and are opened with Show. The commands take a context through Initialize
 * and expose Update and Execute. The dialogs receive OnOK, OnCancel and OnInitDialog as events
 * through _ISelectFilesDlgEvents, while every command class declares those three methods directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace Interop.quadeZo
{
	/// <summary>
	/// The source interface is named by its full managed type name, and the list ends with an extra
	/// \0 after the \0 that closes each entry, so renaming or moving _ISelectFilesDlgEvents means
	/// changing this string too. The Guid is the class ID COM uses to create the dialog, so
	/// changing it points creation at a different COM class.
	/// </summary>
	[ComSourceInterfaces("Interop.quadeZo._ISelectFilesDlgEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("A0BE0F42-92A3-4492-9B0B-CAD5414C66CE")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class SelectFilesDlgClass : ISelectFilesDlg, SelectFilesDlg, _ISelectFilesDlgEvents_Event
    {
        /// <summary>
        /// The context object crosses to COM as a plain interface pointer of type IContextItems,
        /// not as IDispatch. DispId 1 is the number a late-bound caller uses to reach this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void SetContextItems([In][MarshalAs(UnmanagedType.Interface)] IContextItems pCntextItems);
        /// <summary>
        /// ParentWindow is passed to COM unchanged as a 32-bit integer. DispId 2 is this method's
        /// dispatch number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Show([In] int ParentWindow);
    }
    /// <summary>
    /// Has the same members, dispatch numbers and event source as SelectFilesDlgClass. The two
    /// wrappers differ only in the class ID they create and the coclass interface they list.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("Interop.quadeZo._ISelectFilesDlgEvents\0\0")]
    [Guid("73CA6516-F9E5-428C-A4E8-CEA4D8959697")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class SelectSingleFileDlgClass : ISelectFilesDlg, SelectSingleFileDlg, _ISelectFilesDlgEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void SetContextItems([In][MarshalAs(UnmanagedType.Interface)] IContextItems pCntextItems);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Show([In] int ParentWindow);
    }
    /// <summary>
    /// ClassInterfaceType.None stops the runtime from generating a class interface, so callers
    /// reach the object only through the interfaces listed after the class name. Every command
    /// class in this file has this same member layout and differs only in its Guid and its named
    /// coclass interface.
    /// </summary>
    [Guid("830E6BE1-93BB-4ED2-82DB-EC7A50697615")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class SaveAttachmentsCmdClass : ICommand, SaveAttachmentsCmd, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// Initialize, Update and Execute use DispIds 15, 16 and 17 in every command class, so a
        /// late-bound caller can drive any of these commands with one set of numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void Execute();

        /// <summary>
        /// Unlike the three methods above, these carry no DispId attribute. Their argument is
        /// marshalled as IDispatch, so any object passed in must support IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
    /// <summary>
    /// Only the Guid and the listed coclass interface differ from SaveAttachmentsCmdClass, and the
    /// Guid alone decides which COM command gets created.
    /// </summary>
    [Guid("5590BD95-CC25-43F8-B03B-A133F8EA22F4")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class SaveAttsAsVersCmdClass : ICommand, SaveAttsAsVersCmd, ICommand2, ICommandCPSink
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);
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
    /// <summary>
    /// Creates a different COM object through its own Guid, with the same command member layout as
    /// the other command classes.
    /// </summary>
    [Guid("A23FF389-69B7-49A4-9706-6EA34C85E6CE")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class SelectAttachsCmdClass : ICommand, SelectAttachsCmd, ICommand2, ICommandCPSink
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);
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
    /// <summary>
    /// Uses the same command members and dispatch numbers as the other command classes, and its own
    /// class ID.
    /// </summary>
    [Guid("511098D0-AA03-4C27-A0D6-6C0809C255F3")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class ViewChangeCmdClass : ICommand, ViewChangeCmd, ICommand2, ICommandCPSink
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);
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
    /// <summary>
    /// Uses the same command members and dispatch numbers as the other command classes, and its own
    /// class ID.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("FC2ECDAF-7164-4066-ABD6-6FF9D8C9035B")]
    [ComImport]
    public class WhereFiledCmdClass : ICommand, WhereFiledCmd, ICommand2, ICommandCPSink
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);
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
    /// <summary>
    /// Uses the same command members and dispatch numbers as the other command classes, and its own
    /// class ID.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("C51057C0-A4B2-4E9A-9F6D-5B230DEFCB77")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class WorkSitePropertiesClass : ICommand, WorkSiteProperties, ICommand2, ICommandCPSink
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);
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
    /// <summary>
    /// This is a dispatch-only interface, so calls arrive through IDispatch::Invoke and are matched
    /// by DispIds 1, 2 and 3, not by the order of the methods. A managed sink must therefore keep
    /// these numbers.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("513240D1-2824-4DA0-A705-55C4B1ABBC1F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface _ISelectFilesDlgEvents
	{
        /// <summary>
        /// DispId 1 is the number under which the dialog's OK event is delivered. The argument is
        /// an object reached through IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}

	/// <summary>
	/// Handler types for the three events, one for each method of _ISelectFilesDlgEvents, each
	/// taking the same single IDispatch-marshalled argument. ComVisible(false) keeps them out of
	/// anything exported to COM.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISelectFilesDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	/// <summary>
	/// Matches OnCancel, DispId 2, and receives the same kind of argument as the OnOK handler.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISelectFilesDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	/// <summary>
	/// Matches OnInitDialog, DispId 3. The handler receives the object passed with the event as a
	/// plain object.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISelectFilesDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
