/*
 * Wraps a creatable COM class: creating an instance makes the runtime create the COM object named
 * by the GUID, and every extern member simply forwards to it. It provides the Initialize, Update
 * and Execute command calls plus OnOK, OnCancel and OnInitDialog.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[ComImport]
[Guid("A1798E58-37AC-4529-8180-DF2522BC6C4A")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
public class EmailSaveCmdClass : ICommand, EmailSaveCmd, ICommand2, ICommandCPSink
{
	/// <summary>
	/// The three command calls carry DispIds 15 to 17 for late-bound access; Initialize receives
	/// the context as an interface pointer.
	/// </summary>
	[DispId(15)]
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[DispId(16)]
	public virtual extern void Update();

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[DispId(17)]
	public virtual extern void Execute();

	/// <summary>
	/// OnOK, OnCancel and OnInitDialog have no DispId and each gets one IDispatch argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
