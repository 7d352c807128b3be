/*
 * Declares managed wrappers that let .NET code create and call COM classes. Each class is a
 * ComImport shell whose Guid is the CLSID, and because each type carries FCanCreate, `new` on it
 * asks COM to create that object. Every method is extern with an InternalCall body, so the runtime
 * routes each call through the COM interface the class implements and runs no managed code.
 * Command classes share one Initialize, Update and Execute layout, and dialog classes expose a
 * single Show. Classes that name a source interface let callers attach handlers to COM events
 * through the matching _..._Event interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using stdole;

namespace Com.Jaldenex.Worksite.iManExt2 {
	[ComImport]
	[Guid("F2A12DE2-A27F-4FCF-A025-8C822A5CACA9")]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class OpenNewPptFileCmdClass : ICommand, OpenNewPptFileCmd, _ICommandEvents_Event, ICommand2 {
		/// <summary>
		/// Receives the ContextItems collection as a direct COM interface pointer rather than
		/// through IDispatch.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		/// <summary>
		/// DispId 16 recurs on every command class here, so a late-bound caller reaches Update by
		/// the same id whichever command it holds.
		/// </summary>
		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		/// <summary>
		/// Nothing is returned, so a failing HRESULT from the COM side reaches managed callers as a
		/// COMException.
		/// </summary>
		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();
	}
	[ComImport]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
	[Guid("F2FEB46B-157C-40B8-A081-2F999592545E")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class OpenNewWordFileCmdClass : ICommand, OpenNewWordFileCmd, _ICommandEvents_Event, ICommand2 {
		/// <summary>
		/// Same signature and DispId as OpenNewPptFileCmdClass.Initialize, so both commands can be
		/// driven by the same calling code.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		/// <summary>
		/// DispId 17 matches Execute on every other command class in the namespace.
		/// </summary>
		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();
	}
	[ComImport]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("DDCA7C7E-F6D8-4A86-B67F-371D0B2D027E")]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class OpenURLCmdClass : ICommand, OpenURLCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
		/// <summary>
		/// Besides the command members, this class implements ICommandCPSink, whose three dialog
		/// callbacks follow Execute.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();

		/// <summary>
		/// Carries no DispId, unlike the three ICommand members above.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		/// <summary>
		/// The dialog-side object arrives as an IDispatch pointer, so its members are reached by
		/// late binding.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		/// <summary>
		/// Same IDispatch parameter marshaling as OnOK and OnCancel.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
	/// <summary>
	/// A dialog wrapper rather than a command: it implements no ICommand and raises the events
	/// declared in _IPickOneDateDlgEvents.
	/// </summary>
	[ComImport]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IPickOneDateDlgEvents\0")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("83A4AD99-4D3B-4109-9237-49B7451BBF79")]
	public class PickOneDateDlgClass : IPickOneDateDlg, PickOneDateDlg, _IPickOneDateDlgEvents_Event {
		/// <summary>
		/// The parent window is passed by value as an int handle.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Show([In] int ParentWindow);
	}
	/// <summary>
	/// Same shape as PickOneDateDlgClass, with its own event source interface.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("8EE8A115-347C-4805-B839-F8168D7F653C")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IPickTwoDatesDlgEvents\0")]
	public class PickTwoDatesDlgClass : IPickTwoDatesDlg, PickTwoDatesDlg, _IPickTwoDatesDlgEvents_Event {
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Show([In] int ParentWindow);
	}
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
	[Guid("3F4E9E46-2355-4C26-847B-91C6E87E9C4B")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class PortableDbSelCmdClass : ICommand, PortableDbSelCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
		/// <summary>
		/// Implements the same five interfaces as OpenURLCmdClass, so it has the same command
		/// members and dialog callbacks.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();

		/// <summary>
		/// No DispId, like the other ICommandCPSink callbacks.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
	/// <summary>
	/// Dialog wrapper whose events come from _IPortableDbSelDlgEvents.
	/// </summary>
	[ComImport]
	[Guid("4EA09651-CB99-4E52-ABEE-6174BFA28E85")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IPortableDbSelDlgEvents\0")]
	public class PortableDbSelDlgClass : IPortableDbSelDlg, PortableDbSelDlg, _IPortableDbSelDlgEvents_Event {
		/// <summary>
		/// Show keeps DispId 1, like most dialog wrappers here.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Show([In] int ParentWindow);
	}
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("4B557B9F-9354-4D68-A187-E308776E0497")]
	public partial class RelatedDocListCmdClass : ICommand, RelatedDocListCmd {
		/// <summary>
		/// Implements only ICommand and its own interface, with no ICommand2, no sink and no event
		/// source, so no handlers can be attached to it.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();
	}
	/// <summary>
	/// Has no event source and a single method, so callers get no notifications from it.
	/// </summary>
	[Guid("2466C6A5-58EB-493C-9DDA-D47FCB93F809")]
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class ReplaceLinkClass : IReplaceLink, ReplaceLink {
		/// <summary>
		/// Both paths go over as BSTRs and newVal as IDispatch. Because the method is void, its
		/// result shows up only as side effects or as a COMException.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReplaceLinks([In][MarshalAs(UnmanagedType.BStr)] string CompoundFilePath, [In][MarshalAs(UnmanagedType.BStr)] string IniFilePath, [In][MarshalAs(UnmanagedType.IDispatch)] object newVal);
	}
	/// <summary>
	/// Implements ISearchDescriptor and its own interface, with no event source.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("5975120D-AD1A-4277-B02E-66CDB8FDC05C")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class SearchDescriptorClass : ISearchDescriptor, SearchDescriptor {
		/// <summary>
		/// DispId -512 is the standard OLE id for a Font property. The let_ name with SpecialName
		/// marks this as the by-value property setter, so callers assign an IFontDisp from stdole.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(-512)]
		public virtual extern void let_Font([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")] IFontDisp ppFont);

		/// <summary>
		/// Explicit DispIds 3 and 4 fix these callbacks' dispatch ids.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		/// <summary>
		/// Also receives the AttributeID value, passed as its enum.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID attrID);
	}
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
	[Guid("953C6CB7-1AA8-4769-8C94-B5D9E79F68F5")]
	public partial class ServerSelectionCmdClass : ICommand, ServerSelectionCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
		/// <summary>
		/// Same command layout and DispIds as the other command classes.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();

		/// <summary>
		/// ICommandCPSink callback without a DispId.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
	/// <summary>
	/// Dialog wrapper whose events come from _IServerSelectionDlgEvents.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("4E1AEE0A-FD8F-4916-ACD7-D56D9A6D83B9")]
	[ComImport]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IServerSelectionDlgEvents\0")]
	public class ServerSelectionDlgClass : IServerSelectionDlg, ServerSelectionDlg, _IServerSelectionDlgEvents_Event {
		/// <summary>
		/// Takes the parent window handle as an int.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Show([In] int ParentWindow);
	}
	[ComImport]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("2E2F9015-B73D-4978-9626-391235951311")]
	public partial class ShortcutPropertiesCmdClass : ICommand, ShortcutPropertiesCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
		/// <summary>
		/// Same five interfaces and member layout as ServerSelectionCmdClass.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();

		/// <summary>
		/// The dialog object arrives as IDispatch.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
	/// <summary>
	/// Names no source interface, so unlike the other dialog wrappers it exposes no events to
	/// subscribe to.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("F4CDFB85-852C-4860-8D26-ECA05B99D4B5")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class ShortcutPropertiesDlgClass : IShortcutPropertiesDlg, ShortcutPropertiesDlg {
		/// <summary>
		/// The parameter lacks [In] and is named hwndParent. An int passed by value marshals the
		/// same way either way.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Show(int hwndParent);
	}
	/// <summary>
	/// Dialog wrapper whose events come from _ISimpleDocListDlgEvents.
	/// </summary>
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ISimpleDocListDlgEvents\0")]
	[Guid("4BCE4F34-EB3E-4F04-A7A3-ADA50E20AADE")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class SimpleDocListDlgClass : ISimpleDocListDlg, SimpleDocListDlg, _ISimpleDocListDlgEvents_Event {
		/// <summary>
		/// Show uses DispId 4 here instead of 1 as on the other dialogs, so late-bound code must
		/// use this id for this class.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Show([In] int ParentWindow);
	}
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("E46A889E-6FBA-4680-A2D7-2E1410B6699C")]
	public partial class SubscribeCmdClass : ICommand, SubscribeCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
		/// <summary>
		/// Same command layout, dialog callbacks and event source as the other ICommandCPSink
		/// commands.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Execute();

		/// <summary>
		/// No DispId is declared for the sink callbacks.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
	/// <summary>
	/// Implements both ITypeExtMapMan and ITypeExtMapMan2 and has no event source.
	/// </summary>
	[Guid("CA20CE2B-D49F-475E-BBEB-FE3A77B3DD73")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class TypeExtMapManClass : ITypeExtMapMan, TypeExtMapMan, ITypeExtMapMan2 {
		/// <summary>
		/// Database goes in as IDispatch. extensionList and the result travel as VARIANTs (Struct
		/// on object), so the caller receives a plain object and must check its runtime type before
		/// casting.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object GetTypeList([In][MarshalAs(UnmanagedType.IDispatch)] object Database, [In][MarshalAs(UnmanagedType.Struct)] object extensionList);

		/// <summary>
		/// Having two parameters, this overloads System.Object.GetType rather than hiding it, so a
		/// parameterless GetType() call still returns the .NET type. The extension goes in as a
		/// BSTR, and a string comes back.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetType([In][MarshalAs(UnmanagedType.IDispatch)] object Database, [In][MarshalAs(UnmanagedType.BStr)] string extension);

		/// <summary>
		/// Same parameter and return marshaling as GetTypeList, but with no DispId attribute.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object ReBuildAndGetTypeList([In][MarshalAs(UnmanagedType.IDispatch)] object Database, [In][MarshalAs(UnmanagedType.Struct)] object extensionList);

		/// <summary>
		/// Takes only the database and returns a VARIANT whose contents the caller must inspect.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern object GetExtWithMultipleTypes([In][MarshalAs(UnmanagedType.IDispatch)] object Database);
	}
}
