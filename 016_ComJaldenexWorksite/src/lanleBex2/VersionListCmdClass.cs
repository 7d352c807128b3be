/*
 * Wraps a creatable COM command coclass by its Guid, and every extern call is forwarded to the COM
 * object. Unlike the sibling command classes, it declares no event source interface.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
	[Guid("8A1C1805-74A5-46CB-8741-A8432523F38B"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
	public partial class VersionListCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, VersionListCmd
	{
		
		/// <summary>
		/// DispIds 15, 16 and 17 match those of the other command classes.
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
