/*
 * Exposes a creatable COM command coclass, identified by its Guid, to managed callers. Each extern
 * InternalCall method is served by the COM object, not by managed code. Events come through
 * _ICommandEvents, and the dialog callbacks OnOK, OnCancel and OnInitDialog take the dialog as an
 * IDispatch pointer.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
	[Guid("EBA1D1D6-4F33-4BBF-A7E8-97F1ACF81059"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_ICommandEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
	public partial class WorkspaceSearchCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, WorkspaceSearchCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
	{
		
		/// <summary>
		/// The [In] context is marshaled as an interface pointer, so a null here reaches the COM
		/// side as a null pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
		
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
}
