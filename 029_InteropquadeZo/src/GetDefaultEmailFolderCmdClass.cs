/*
 * Declares a creatable COM class that forwards Initialize, Update and Execute to the COM object
 * the runtime creates from its GUID on construction.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("64A83497-3B22-4C01-94B6-EBC912975866")]
[ComImport]
public class GetDefaultEmailFolderCmdClass : ICommand, GetDefaultEmailFolderCmd, ICommand2
{
	/// <summary>
	/// DispIds 15, 16 and 17 number these calls for late-bound callers; the context goes in as an
	/// interface pointer.
	/// </summary>
	[DispId(15)]
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);

	[DispId(16)]
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Update();

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[DispId(17)]
	public virtual extern void Execute();
}
