/*
 * Binds a creatable COM command coclass into managed code. The class is ComImport and each method
 * is an extern InternalCall, so every call goes to the COM object registered under the Guid and no
 * managed code runs. No class interface is generated, and events are raised through
 * _ICommandEvents.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
	[Guid("22B831B6-A744-4AAF-9BB7-80F946CE9A2E"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_ICommandEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
	public partial class UserPreferencesCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, UserPreferencesCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink
	{
		
		/// <summary>
		/// Context is passed in as a COM interface pointer.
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
		
		/// <summary>
		/// No DispId is given here. With ClassInterfaceType.None, COM callers reach it only through
		/// an interface the class implements.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
}
