/*
 * Wraps a creatable COM dialog coclass that raises _IDialogEvents. Attribute values are read and
 * written by AttributeID, and Show, ClearAll and both accessors all run inside the COM object.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
	[Guid("E4850457-2FF0-420B-B2E6-89F7491A53EC"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_IDialogEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
	public partial class WorkspaceSearchDlgClass : IWorkspaceSearchDlg, WorkspaceSearchDlg, _IDialogEvents_Event, Com.Jaldenex.Worksite.iManExt.INRTHelp
	{
		
		/// <summary>
		/// The parent window is passed as a 32-bit integer handle.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void Show([In] int ParentWindow);
		
		/// <summary>
		/// Returns a VARIANT as object, so the caller must check or cast its runtime type.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(6)]
		public virtual extern object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
		
		/// <summary>
		/// The new value is marshaled as a VARIANT, so any type that can become a VARIANT can be
		/// passed.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		public virtual extern void ClearAll();
	}
}
