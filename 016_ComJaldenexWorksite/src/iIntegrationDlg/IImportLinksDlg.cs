/*
 * Declares the dual COM interface of an import links dialog. Show takes the parent window as an
 * int, and Window returns an int.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport, Guid("917932D1-FFCF-11D5-BB9A-00C04F610D7A"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public partial interface IImportLinksDlg
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int Window();
    }
}
