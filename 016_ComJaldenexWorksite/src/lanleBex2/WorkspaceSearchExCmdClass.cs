using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.lanleBex2
{
	/// <summary>
	/// Lists ICommand2 but not ICommandCPSink, and declares no OnOK, OnCancel or OnInitDialog
	/// members. Events still arrive through _ICommandEvents_Event.
	/// </summary>
	[Guid("61C23465-6D2E-4052-AE80-9DEB67FC2A28"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_ICommandEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
	public class WorkspaceSearchExCmdClass : Com.Jaldenex.Worksite.lanleBex.ICommand, WorkspaceSearchExCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.lanleBex.ICommand2
	{
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.lanleBex.ContextItems Context);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern void Update();
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern void Execute();
	}
}
