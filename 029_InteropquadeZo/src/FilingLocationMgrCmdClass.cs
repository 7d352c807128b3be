/*
 * Gives managed code a creatable COM class: construction makes the runtime create the COM object
 * identified by the GUID, and each extern call on the instance is passed through to it. It has the
 * Initialize, Update and Execute command calls plus three callbacks taking one object each.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("8EAF5B86-BCED-4C9E-AAC8-A8D339ACB270")]
public class FilingLocationMgrCmdClass : ICommand, FilingLocationMgrCmd, ICommand2, ICommandCPSink
{
	/// <summary>
	/// Initialize, Update and Execute are numbered 15 to 17 for late-bound calls, with the context
	/// passed as an interface pointer.
	/// </summary>
	[DispId(15)]
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);

	[DispId(16)]
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Update();

	[DispId(17)]
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Execute();

	/// <summary>
	/// OnOK, OnCancel and OnInitDialog carry no DispId and marshal their argument as IDispatch.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
