using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt
{
	/// <summary>
	///    A dialog based command.
	/// </summary>
	[Guid("C985EC46-7A82-11D2-A6E4-0060083A942D")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class Custom9LookupCmdClass : ICommand, Custom9LookupCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
	{
		// Stub for method Execute
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern  void Execute();

		// Stub for method Initialize
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern  void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);

		// Stub for method Update
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern  void Update();

		// Stub for method OnCancel
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern  void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		// Stub for method OnInitDialog
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern  void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

		// Stub for method OnOK
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern  void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
}
