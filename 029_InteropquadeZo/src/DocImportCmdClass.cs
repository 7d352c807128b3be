/*
 * Declares a creatable COM class whose methods have no managed body: the runtime creates the COM
 * object from the class GUID when the class is constructed and routes every call to it. Besides
 * Initialize, Update and Execute, it exposes OnOK, OnCancel and OnInitDialog.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[Guid("D1AC618E-8434-429D-BA37-AF7F92E4C26A")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComImport]
public class DocImportCmdClass : ICommand, DocImportCmd, ICommand2, ICommandCPSink
{
	/// <summary>
	/// Initialize, Update and Execute carry DispIds 15, 16 and 17 so late-bound callers can invoke
	/// them by number.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[DispId(15)]
	public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] IContextItems Context);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[DispId(16)]
	public virtual extern void Update();

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[DispId(17)]
	public virtual extern void Execute();

	/// <summary>
	/// These three callbacks have no DispId and take their argument as an IDispatch pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
