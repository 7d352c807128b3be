using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt
{
	/// <summary>
	/// Declares no OnOK, OnInitDialog or OnCancel and does not implement ICommandCPSink, so unlike
	/// the others it takes no dialog callbacks; it only needs Initialize, then Update, then
	/// Execute.
	/// </summary>
	[Guid("69C5CC66-4E76-11D2-A6E1-0060083A942D")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class DeleteCmdClass : ICommand, DeleteCmd, _ICommandEvents_Event, ICommand2, ICommand3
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
	}
}
