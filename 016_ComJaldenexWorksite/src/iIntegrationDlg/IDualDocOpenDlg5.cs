/*
 * Declares version 5 of the dual document open dialog interface, on top of IDualDocOpenDlg4 and
 * under its own interface ID.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	
	[ComImport]
	[Guid("6AD1062A-996D-4F4A-B974-179C8609B137")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IDualDocOpenDlg5 : IDualDocOpenDlg4
    {
        /// <summary>
        /// Show and Window are the only members declared here. They keep DispIds 1 and 2.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Show(int hParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        new int Window();
    }
}
