/*
 * Declares a creatable COM class whose three command calls, Initialize, Update and Execute, are
 * forwarded to the COM object that the runtime creates from the GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[ClassInterface(ClassInterfaceType.None)]
[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("65B6166A-C81E-40B2-83E1-3920E0D3FFCD")]
public class FolderSelectionCmdClass : ICommand, FolderSelectionCmd, ICommand2
{
	/// <summary>
	/// DispIds 15 to 17 number these calls for late-bound callers; the context is passed as an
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
