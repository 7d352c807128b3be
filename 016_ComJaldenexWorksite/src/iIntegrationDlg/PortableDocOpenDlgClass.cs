/*
 * Declares the creatable COM class of the portable document open dialog, implementing both
 * portable interface versions. The public extern Show and Window serve IPortableDualDocOpenDlg2.
 * The explicit implementations serve calls made through IPortableDualDocOpenDlg, so each interface
 * reaches the same COM object through its own slots. Every body is extern InternalCall, so the
 * runtime routes each call to the COM object.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	
	/// <summary>
	/// FCanCreate marks the class as creatable. ClassInterface None means no class interface is
	/// generated, so callers use the listed interfaces.
	/// </summary>
	[ComImport, Guid("26CC9577-C84C-11D2-8314-00A0C932328D"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iIntegrationDlg._IPortableDocOpenDlgEvents")]
    public class PortableDocOpenDlgClass : IPortableDualDocOpenDlg2, PortableDocOpenDlg, _IPortableDocOpenDlgEvents_Event, IPortableDualDocOpenDlg
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show(int ParentWnd);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Window();
        /// <summary>
        /// Explicit implementations can be reached only through a reference typed as
        /// IPortableDualDocOpenDlg, not through the class itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void iIntegrationDlg.IPortableDualDocOpenDlg.Show(int ParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int iIntegrationDlg.IPortableDualDocOpenDlg.Window();
        /// <summary>
        /// [param: In] on each setter marks the value as passed into the call only, with nothing
        /// copied back.
        /// </summary>
        extern bool iIntegrationDlg.IPortableDualDocOpenDlg.CloseOnOK { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        extern object iIntegrationDlg.IPortableDualDocOpenDlg.PortableSession { [return: MarshalAs(UnmanagedType.IDispatch)][MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.IDispatch)][MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        extern object iIntegrationDlg.IPortableDualDocOpenDlg.DocumentList { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)] get; [param: MarshalAs(UnmanagedType.Struct)][MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        extern bool iIntegrationDlg.IPortableDualDocOpenDlg.SingleSel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        extern object iIntegrationDlg.IPortableDualDocOpenDlg.CommandList { [return: MarshalAs(UnmanagedType.Struct)][MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Struct)][MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        extern object iIntegrationDlg.IPortableDualDocOpenDlg.CommandSelected { [return: MarshalAs(UnmanagedType.Struct)][MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Struct)][MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
    }
}
