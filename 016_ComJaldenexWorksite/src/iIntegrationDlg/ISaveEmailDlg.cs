/*
 * Declares the dual COM interface of a save email dialog. Show takes the parent window as an int,
 * and Window returns an int.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("6A59C0D9-A14E-11D4-B969-00C04F093D23"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISaveEmailDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Show(int hParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int Window();
    }
}
