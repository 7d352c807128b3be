/*
 * Declares a COM class backed entirely by the COM object that the runtime creates from its GUID on
 * construction; every extern method call is handed to that object. It carries the Initialize,
 * Update and Execute command calls and the OnOK, OnCancel and OnInitDialog callbacks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[Guid("C53D6EEA-7E63-4A51-9C0D-DFB0B684A503")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComImport]
public class FilingLocationCmdClass : ICommand, FilingLocationCmd, ICommand2, ICommandCPSink
{
	/// <summary>
	/// DispIds 15, 16 and 17 number Initialize, Update and Execute for late-bound callers; the
	/// context goes in as an interface pointer.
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

	/// <summary>
	/// The three callbacks take no DispId and receive their argument marshalled as IDispatch.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
