/*
 * Wraps a creatable COM command coclass by its Guid and advertises _ICommandEvents as its event
 * source. Unlike WorkspaceSearchCmdClass, it implements no ICommandCPSink and declares only the
 * three command methods.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
	[Guid("61C23465-6D2E-4052-AE80-9DEB67FC2A28"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_ICommandEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
	public partial class WorkspaceSearchExCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, WorkspaceSearchExCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2
	{
		
		/// <summary>
		/// Uses the same DispIds, 15 to 17, as the other command classes.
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
	}
}
