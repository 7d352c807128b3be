/*
 * Wraps a creatable COM command coclass in the iManExt3 namespace, with the same shape as the
 * iManExt2 command classes that have dialog callbacks. It implements the iManExt command
 * interfaces and advertises an _ICommandEvents event source. Each extern InternalCall method
 * forwards to the COM object under this Guid.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt3
{
	[Guid("EBF70984-09D8-47B4-9D35-8D2F5D73B6B9"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_ICommandEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
	public partial class AppExitSyncCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, AppExitSyncCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
	{
		
		/// <summary>
		/// Uses the same DispIds, 15 to 17, as the iManExt2 command classes.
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
		
		/// <summary>
		/// Called with the dialog as an IDispatch pointer, and no DispId is given on the class.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
}
