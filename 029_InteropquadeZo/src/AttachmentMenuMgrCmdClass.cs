/*
 * Declares a COM class whose members all run in the COM object: constructing it makes the runtime
 * create that object from the class GUID, and each extern call is forwarded to it. The class
 * exposes the command sequence Initialize, Update and Execute, plus three callbacks that each
 * receive a single object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

[Guid("BB5E583D-3C6A-496E-B2B0-527DD24F8684")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComImport]
public class AttachmentMenuMgrCmdClass : ICommand, AttachmentMenuMgrCmd, ICommand2, ICommandCPSink
{
	/// <summary>
	/// DispIds 15 to 17 let late-bound callers reach Initialize, Update and Execute by number; the
	/// context argument is passed as an interface pointer.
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
	/// OnOK, OnCancel and OnInitDialog carry no DispId, and each receives its argument marshalled
	/// as an IDispatch pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

	[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
}
